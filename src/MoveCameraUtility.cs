/*
 * Drives the main camera from static state as a follow-and-zoom camera. initial accepts a target
 * only when none is set, restarts the zoom clock and takes the camera from UiUtility, so
 * UiUtility.setCamera must run first. moveCameraUpdate, called each frame, places the camera
 * within bounds that widen over time while the view shrinks. resetCameraOrthographicSize restores
 * size and bounds and clears the target so the next initial call takes effect.
 */
using UnityEngine;

public static class MoveCameraUtility {
	public static Transform target = null;

	public static float distance = 10.0F;
	public static float height = 10.0F;
	public static float heightDamping = 2.0F;
	public static float rotationDamping = 0.6F;

	private static float defaultOrthographicSize = 2.22f;
	private static float zoomRangeMax = 1.0f;

	private static float zoomVelocity = 3;
	private static float zoomRange = 1.0f;
	private static float zoomTime = 0;

	private static float maxCameraPosX = 0.6f;
	private static float currentMaxCameraPosX = 0;

	private static float maxCameraPosY = 1f;
	private static float currentMaxCameraPosY = 0;

	private static float cameraMoveRateFactorX = 0.01f;
	private static float cameraMoveRateFactorY = 0.01f;
	private static float distanceToChangeTarget = 0.05f;
	
	private static Camera mainCamera = null;


	public static void initial(Transform targetTranForm) {

		if (target == null) {
			target = targetTranForm;
			zoomTime = 0;
			mainCamera = UiUtility.getMainCamera();
		}
	}

	public static void changeTarget(Transform targetTranForm) {
		target = targetTranForm;
	}


	public static void moveCameraUpdate() {

		if (target != null) {

			if (GamePlay.getLastHitMob() != null) {

				Vector3 lastHit = new Vector3(GamePlay.getLastHitMob().transform.position.x, GamePlay.getLastHitMob().transform.position.y, 0);
				// This local shadows the static distance field; the camera switches to the last
				// hit mob once the target is within 0.05 units of it.
				float distance = Vector3.Distance(target.transform.position, lastHit);

				if (distance < distanceToChangeTarget) {
					if (target != GamePlay.getLastHitMob().transform) {
						MoveCameraUtility.changeTarget(GamePlay.getLastHitMob().transform);
					}
					
				}
			}



			Vector3 position = target.position;



			// The bound grows by 3 x zoomTime x 0.01 per call up to 0.6 and starts at 0, so the
			// first frame puts the camera at x = 0; positions beyond the bound snap to the nearer
			// edge.
			currentMaxCameraPosX += zoomVelocity * zoomTime * cameraMoveRateFactorX;
			if (currentMaxCameraPosX > maxCameraPosX) {
					currentMaxCameraPosX = maxCameraPosX;
			}

			if (position.x < -currentMaxCameraPosX || position.x > currentMaxCameraPosX) {

				if (position.x < 0) {
					position.x = -currentMaxCameraPosX;
				} else {
					position.x = currentMaxCameraPosX;
				}
			}

			currentMaxCameraPosY += zoomVelocity * zoomTime * cameraMoveRateFactorY;
			if (currentMaxCameraPosY > maxCameraPosY) {
				currentMaxCameraPosY = maxCameraPosY;
			}

			if (position.y < -currentMaxCameraPosY || position.y > currentMaxCameraPosY) {
				
				if (position.y < 0) {
					position.y = -currentMaxCameraPosY;
				} else {
					position.y = currentMaxCameraPosY;
				}
			}


			// The camera also takes the target's z.
			mainCamera.transform.position = position;


			// Size follows 2.22 - 3 x zoomTime and is applied only while above 1.0: at zoomTime
			// 0.4 it is 1.02, and after that the last applied value stays.
			zoomRange = defaultOrthographicSize - (zoomVelocity * zoomTime);
			if (zoomRange > zoomRangeMax) {
					mainCamera.orthographicSize = zoomRange;
			}
		

			zoomTime += Time.deltaTime;
		}
	}

	public static void resetCameraOrthographicSize () {
		if (mainCamera != null) {
				mainCamera.orthographicSize = defaultOrthographicSize;
				currentMaxCameraPosX = 0;
				currentMaxCameraPosY = 0;

				target = null;
		} else {
			Debug.LogWarning("resetCameraOrthographicSize : maincamera = null");
		}
	}

}
