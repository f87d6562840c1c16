/*
 * Keeps border positions in static fields shared across scenes; setting the upper Y mirrors it to
 * the lower Y, so 300 gives -300.
 */
using UnityEngine;

public static class MaingameUiUtility {
	private static float activeBorderUpPosY = 0;
	private static float  activeBorderDownPosY;
	private static float activeBorderPosX;

	public static void setActiveBorderDefaultPosY(float posY) {

		activeBorderUpPosY = posY;
		activeBorderDownPosY = -posY;

	}

	public static float getActiveBorderUpPosY() {
		return activeBorderUpPosY;
	}

	public static float getActiveBorderDownPosY() {
		return activeBorderDownPosY;
	}

	public static float getActiveBorderPosX() {
		return activeBorderPosX;
	}



	
}
