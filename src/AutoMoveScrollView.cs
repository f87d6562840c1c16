/*
 * Scrolls content upward at moveSpeed units per second by raising this object and lowering
 * scrollView's clip offset by the same frame-scaled step, e.g. 100 x 0.02 s = 2 units.
 */
using UnityEngine;

public class AutoMoveScrollView : MonoBehaviour {

	public 	UIPanel 		scrollView;
	public 	float 			moveSpeed = 100;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		Vector2 offset = scrollView.clipOffset;
		scrollView.clipOffset = new Vector2(offset.x, offset.y -  Time.deltaTime * moveSpeed);

		Vector3 localPosition = this.gameObject.transform.localPosition;
		this.gameObject.transform.localPosition  = new Vector3(localPosition.x, localPosition.y +  Time.deltaTime * moveSpeed, localPosition.z);
	}
}
