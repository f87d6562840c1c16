using UnityEngine;

public class ScrollableItemSoundPlayer : MonoBehaviour {

	private bool soundPlayed;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// you only know you are the one that is selected after you passly a threshold
		if (Mathf.Abs(transform.position.x) > 0.1f) {
			if (!soundPlayed) {
				SoundManager.getSingleton().playSoundEffect("05 SfxButton");
				soundPlayed = true;
			}
		} else {
			soundPlayed = false;
		}
	}
}
