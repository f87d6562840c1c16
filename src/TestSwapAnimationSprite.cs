/*
 * Swaps this object's Animator controller on each button press, cycling through controllers loaded
 * from Resources by character number.
 */
using UnityEngine;

public class TestSwapAnimationSprite : MonoBehaviour 
{
	/// <summary>
	/// Starts at 3, so the first press loads char4 and the second wraps around to char1.
	/// </summary>
	private int nextCharacter = 3;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void swapAnimator(int charIndex)
	{
		Animator anim = GetComponent<Animator>();

		Debug.Log("load animations/test/char" + charIndex);
		RuntimeAnimatorController controller =  Resources.Load<RuntimeAnimatorController>("animations/test/char" + charIndex);

		anim.runtimeAnimatorController = controller;

		// Releases assets that are no longer referenced, which can include the controller just
		// replaced.
		Resources.UnloadUnusedAssets();
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(0, 0, 200, 100), "swap"))
		{
			onChangeAnimationClicked();
		}

	}

	public void onChangeAnimationClicked()
	{
		nextCharacter++;
		if(nextCharacter > 4)
		{
			nextCharacter = 1;
		}

		Debug.Log("nextCharacter=" + nextCharacter);

		swapAnimator(nextCharacter);

	}
}
