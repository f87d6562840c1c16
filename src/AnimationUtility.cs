/*
 * Builds legacy AnimationClips at runtime from position keys and adds them to obj's Animation
 * component under animationName, first removing any clip already stored under that name.
 * moveObjectOnRoute keys local position and rotation along a list of points spaced timeEachPoint
 * apart. moveObjectToPoint keys only local position between two points. Both return the clip
 * without playing it, and obj must carry an Animation component.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationUtility {

	public static AnimationClip moveObjectOnRoute (GameObject obj, List<Vector3> route, 
	                                                float timeEachPoint, string animationName) {

		int routeCount = route.Count;

		// An empty route returns null before any clip is removed or added.
		if (routeCount == 0) {
			return null;  
		}

		AnimationCurve moveCurveX = new AnimationCurve(); 
		AnimationCurve moveCurveY = new AnimationCurve(); 
		AnimationCurve moveCurveZ = new AnimationCurve();

		AnimationCurve rotCurveX = new AnimationCurve();
		AnimationCurve rotCurveY = new AnimationCurve();
		AnimationCurve rotCurveZ = new AnimationCurve();
		AnimationCurve rotCurveW = new AnimationCurve();




		if (obj.GetComponent<Animation>()[animationName]!=null)
		{
			obj.GetComponent<Animation>().RemoveClip(animationName);
		}

		AnimationClip moveClip = new AnimationClip ();

		// Runtime SetCurve is supported only for legacy clips, and the Animation component plays
		// legacy clips.
		moveClip.legacy = true;  //remeber to set its legacy true


		Vector3 targetPoint = Vector3.zero;

		// beginRoute is the index keyed in each pass, one ahead of the loop item, so keys start at
		// route[1] and the last pass adds nothing; with 3 points and timeEachPoint 0.5, route[1]
		// is keyed at 0 and route[2] at 0.5.
		int beginRoute = 1;

		float timePoint = 0;

		Vector3 currentPoint = Vector3.zero;


		foreach (Vector3 routePoint in route) {
			if (beginRoute < routeCount) {

				targetPoint = route[beginRoute];

				Quaternion rotation;
				// currentPoint holds the previously keyed point; while it is still zero, as on the
				// first key, the rotation is identity.
				if (currentPoint == Vector3.zero) {
					rotation = Quaternion.identity;
				} else {
					Vector3 newPoint = targetPoint - currentPoint;
					// Rotates the up axis toward the step from the previous key to this one, then
					// forces the Euler y angle to zero so only x and z tilt remain.
					rotation = Quaternion.FromToRotation(Vector3.up, newPoint);

					if (rotation.eulerAngles.y != 0) {
						rotation.eulerAngles = new Vector3(rotation.eulerAngles.x, 0, rotation.eulerAngles.z);
					}

				}

				currentPoint = targetPoint;

				rotCurveX.AddKey(timePoint, rotation.x);
				rotCurveY.AddKey(timePoint, rotation.y);
				rotCurveZ.AddKey(timePoint, rotation.z);
				rotCurveW.AddKey(timePoint, rotation.w);


				moveCurveX.AddKey(timePoint,targetPoint.x);		//setting curve for X
				moveCurveY.AddKey(timePoint,targetPoint.y);		//setting curve for Y
				moveCurveZ.AddKey(timePoint,targetPoint.z);		//setting curve for Z

				timePoint += timeEachPoint;



			}



			beginRoute++;

		}


		//Adding those curves into animationClip with target relativePath and property name
		moveClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", moveCurveX);
		moveClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", moveCurveY);	
		moveClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", moveCurveZ);



		moveClip.SetCurve(string.Empty, typeof(Transform), "localRotation.z", rotCurveZ);
		moveClip.SetCurve(string.Empty, typeof(Transform), "localRotation.x", rotCurveX);
		moveClip.SetCurve(string.Empty, typeof(Transform), "localRotation.y", rotCurveY);
		moveClip.SetCurve(string.Empty, typeof(Transform), "localRotation.w", rotCurveW);


		// Adjusts the quaternion keys so neighbours don't flip sign and rotation interpolates the
		// short way round.
		moveClip.EnsureQuaternionContinuity();

		obj.GetComponent<Animation>().AddClip(moveClip, animationName);  //add animationClip into model animation

		return moveClip;

	}

	/// <summary>
	/// Keys startPoint at time 0 and endPoint at time, so the clip lasts time seconds; rotation is
	/// not animated.
	/// </summary>
	public static AnimationClip moveObjectToPoint (GameObject obj, Vector3 startPoint, Vector3 endPoint, string animationName, float time) {

		AnimationCurve moveCurveX = new AnimationCurve(); 
		AnimationCurve moveCurveY = new AnimationCurve(); 
		AnimationCurve moveCurveZ = new AnimationCurve();  


		moveCurveX.AddKey(0, startPoint.x);		//setting curve for X
		moveCurveY.AddKey(0, startPoint.y);		//setting curve for Y
		moveCurveZ.AddKey(0, startPoint.z);		//setting curve for Z

		moveCurveX.AddKey(time, endPoint.x);		//setting curve for X
		moveCurveY.AddKey(time, endPoint.y);		//setting curve for Y
		moveCurveZ.AddKey(time, endPoint.z);		//setting curve for Z

		if (obj.GetComponent<Animation>()[animationName]!=null)
		{
			obj.GetComponent<Animation>().RemoveClip(animationName);
		}
		
		AnimationClip moveClip = new AnimationClip();

		moveClip.legacy = true;  //remeber to set its legacy true

		moveClip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", moveCurveX);
		moveClip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", moveCurveY);	
		moveClip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", moveCurveZ);

		obj.GetComponent<Animation>().AddClip(moveClip, animationName);  //add animationClip into model animation


		return moveClip;
		
	}
}
