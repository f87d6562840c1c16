/*
 * Holds the main and UI cameras in static fields for point conversion, and toggles the tweens on
 * labels; setCamera must run before any conversion or getMainCamera call.
 */
using UnityEngine;

public static class UiUtility {
	private static Camera uiCamera;
	private static Camera mainCamera = null;

	public static void setCamera(Camera main, Camera ui) {
		mainCamera = main;
		uiCamera = ui;
	}

	/// <summary>
	/// CAMERATYPE.MAIN uses the main camera; any other value uses the UI camera.
	/// </summary>
	public static Vector3 getScreenPointToWorldPoint(Vector3 screenPoint, CAMERATYPE camera) {
		if (camera == CAMERATYPE.MAIN) {
			return mainCamera.ScreenToWorldPoint(screenPoint);
		}

		return uiCamera.ScreenToWorldPoint(screenPoint);
	}

	public static Vector3 getWorldPointToScreenPoint(Vector3 worldPoint, CAMERATYPE camera) {
		if (camera == CAMERATYPE.MAIN) {
			return mainCamera.WorldToScreenPoint(worldPoint);
		}

		return uiCamera.WorldToScreenPoint(worldPoint);
	}

	public static Camera getMainCamera() {
		return mainCamera;
	}

	/// <summary>
	/// Disables every UITweener on the label's object, stopping their updates; a null label is
	/// ignored, and enableLabelTweens undoes it.
	/// </summary>
	public static void pauseLabelTweens(UILabel gameObject) {
		if (gameObject != null) {
			UITweener[] tweens = gameObject.GetComponents<UITweener>();
			for (int i = 0; i < tweens.Length; ++i)
			{
				tweens[i].enabled = false;
			}
		}
	}

	public static void enableLabelTweens(UILabel gameObject) {
		if (gameObject != null) {
			UITweener[] tweens = gameObject.GetComponents<UITweener>();
			for (int i = 0; i < tweens.Length; ++i)
			{
				tweens[i].enabled = true;
			}
		}
	}


}
