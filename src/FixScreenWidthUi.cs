/*
 * Recomputes UIRoot's manual height each frame so the UI always spans targetWidth units across.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class FixScreenWidthUi : MonoBehaviour {

	private UIRoot 	mRoot;
	public int 		targetWidth = 768;
	
	// Use this for initialization
	void Awake () {
		mRoot = GetComponent<UIRoot>();
	}
	
	void Update() {

		// Example: 768 on a 1080x1920 portrait screen gives 768 x 1.778 ≈ 1365.
		mRoot.manualHeight = Mathf.RoundToInt(targetWidth * (Screen.height / (float)Screen.width));

	}

}
