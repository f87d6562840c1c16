using UnityEngine;

public class EnableObject : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// These act on this component's own object. Once it is inactive, its Update no longer runs.
	/// </summary>
	public void enableObject() {
		this.gameObject.SetActive(true);
	}

	public void disableObject() {
		this.gameObject.SetActive(false);
	}
}
