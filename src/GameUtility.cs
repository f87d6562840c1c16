/*
 * Static helpers for 2D direction vectors, random numbers, angles from the origin, lookups of
 * children by name, including inactive ones, and English number words.
 */
using System;
using UnityEngine;

public static class GameUtility  {


	/// <summary>
	/// The z component is always 0, so only the x and y difference counts.
	/// </summary>
	public static Vector3 getDirection(Vector3 from, Vector3 to) {
		return new Vector3(to.x - from.x, to.y - from.y, 0);
	}

	public static Vector2 getDirection(Vector2 from, Vector2 to) {
		return new Vector2(to.x - from.x, to.y - from.y);
	}

	/// <summary>
	/// One shared generator serves both System.Random helpers below.
	/// </summary>
	static System.Random rnd = new System.Random();

	/// <summary>
	/// Note the max-then-min argument order; NextDouble is in [0, 1), so the result lies in [min,
	/// max), e.g. max 5, min 2, sample 0.5 gives 3.5.
	/// </summary>
	public static float getRandomFloatValue(float maxValue,float minValue) {
		double range = (double) maxValue - (double) minValue;
		double sample = rnd.NextDouble();
		double scaled = (sample * range) + minValue;
		
		return (float) scaled;
	}



	/// <summary>
	/// Next excludes its upper bound, so adding 1 makes maxValue reachable.
	/// </summary>
	public static int getRandomIntValue(int maxValue, int minValue) {
		return rnd.Next(minValue, maxValue + 1);
	}

	public static int randomInclusiveMinExclusiveMax (int min, int max) {
		int positiveRange = max - min; 
		// Equal bounds return max at once, which also avoids a modulo by zero.
		if (positiveRange == 0) {
			return max;
		}
		// Random.value can be exactly 1; the modulo turns range back into 0, e.g. min 2, max 5,
		// value 0.7 gives 2 + 2 = 4.
		int randomExclusiveRange = (int) (UnityEngine.Random.value * positiveRange) % positiveRange;
		return (min + randomExclusiveRange);
	}



	/// <summary>
	/// Range is widened by 1 so max itself can come out, e.g. min 1, max 3, value 0.9 gives 1 + 2 =
	/// 3.
	/// </summary>
	public static int randomInclusiveMinMax (int min, int max) {
		int positiveRange = max - min + 1;
		int randomInclusiveRange = (int) (UnityEngine.Random.value * positiveRange) % positiveRange;
		return (min + randomInclusiveRange);
	}

	public static float getAngleFromZeroPointVector(Vector2 targetPoint) {
		
		float angle = 0;
		
		// For x < 0 this adds 360 to the atan2 angle, e.g. (-1, -1) gives -135 + 360 = 225.
		if (targetPoint.x < 0) {
			angle = 360 - Mathf.Atan2 (targetPoint.y, targetPoint.x) * Mathf.Rad2Deg * -1;
		} else {
			// For x >= 0 the atan2 angle is returned as is, in degrees from -90 to 90.
			angle = Mathf.Atan2 (targetPoint.y, targetPoint.x) * Mathf.Rad2Deg;
		}
		return angle;
	}


	/// <summary>
	/// Passing true includes inactive objects, and the parent itself is in the list; the first name
	/// match wins and null means none.
	/// </summary>
	public static GameObject findInactiveGameObjectInChildren(GameObject parentGameObject, string gameObjectName) {
		Transform[] children = parentGameObject.GetComponentsInChildren<Transform>(true);
		
		foreach (Transform child in children) {
			if (child.gameObject.name == gameObjectName) {
				return child.gameObject;
			}
		}
		return null;
	}


	/// <summary>
	/// Same search as above, but only objects carrying a T are checked.
	/// </summary>
	public static T findInactiveComponentInChildren<T>(GameObject parentGameObject, string gameObjectName) where T : Component {

		T[] children = parentGameObject.GetComponentsInChildren<T>(true);
		
		foreach (T child in children) {
			if (child.gameObject.name == gameObjectName) {
				return child;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Matching is exact and case-sensitive for "one" to "twenty"; any other string, null included,
	/// gives 0.
	/// </summary>
	public static int convertNumberStringToInt(string numberString) {
		if (numberString == "one") {
			return 1;
		} else if (numberString == "two") {
			return 2;
		} else if (numberString == "three") {
			return 3;
		} else if (numberString == "four") {
			return 4;
		} else if (numberString == "five") {
			return 5;
		} else if (numberString == "six") {
			return 6;
		} else if (numberString == "seven") {
			return 7;
		} else if (numberString == "eight") {
			return 8;
		} else if (numberString == "nine") {
			return 9;
		} else if (numberString == "ten") {
			return 10;
		} else if (numberString == "eleven") {
			return 11;
		} else if (numberString == "twelve") {
			return 12;
		} else if (numberString == "thirteen") {
			return 13;
		} else if (numberString == "fourteen") {
			return 14;
		} else if (numberString == "fifteen") {
			return 15;
		} else if (numberString == "sixteen") {
			return 16;
		} else if (numberString == "seventeen") {
			return 17;
		} else if (numberString == "eighteen") {
			return 18;
		} else if (numberString == "nineteen") {
			return 19;
		} else if (numberString == "twenty") {
			return 20;
		}

		return 0;
	}
}
