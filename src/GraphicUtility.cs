/*
 * Treats any screen taller than 1366 pixels as high definition.
 */
using UnityEngine;


public class GraphicUtility {

	public static int defaultSdHeight = 1024;
	public static int defaultHdHeight = 2048;

	public static bool isHighDefinitionScreen() {
		if (Screen.height > 1366) {
			return true;
		}

		return false;
	}
}
