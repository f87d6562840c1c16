/*
 * Fades the credits panel in and out. OnEnable sets the panel's alpha to zero and starts a frame
 * counter. Update advances that counter and starts the alpha tween on the second frame. Escape
 * leaves toward the main menu, and the tween's finish callback swaps the panels.
 */
using UnityEngine;

public class CreditEventListener : MonoBehaviour {

    
    public GameObject creditPanel;
    public GameObject mainMenuPanel;
    
    GameObject nextMenu;
    private int enableFlag;
    
    
    // Use this for initialization
    void Start()
    {
        
    }


    // Update is called once per frame
    void Update()
    {
        // The counter goes from 1 to 2 on the first frame and from 2 to 3 on the second, so
        // fade-in starts once and the counter stays at 3.
        if(enableFlag == 2)
        {
            onEnterThisMenu();
        }
        if (enableFlag < 3)
        {
            enableFlag++;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            onLeaveThisMenu(mainMenuPanel);
        }
    }

	void OnEnable()
	{
        enableFlag = 1;
        //Init alpha
        UIPanel panel = creditPanel.GetComponent<UIPanel>();
        panel.alpha = 0.0f;
	}
	
	void onEnterThisMenu()
	{
		TweenAlpha tween = creditPanel.GetComponent<TweenAlpha>();
		tween.PlayForward();
		tween.SetOnFinished(onFinishedFadeIn);
	}
	
	public void onLeaveThisMenu(GameObject nextMenu)
	{
		// The fade-out finishes later, and onFinishedFadeOut activates whatever menu is stored
		// here.
		this.nextMenu = nextMenu;
		TweenAlpha tween = creditPanel.GetComponent<TweenAlpha>();
		tween.PlayReverse();
		tween.SetOnFinished(onFinishedFadeOut);
		
		// Transform.Find returns null for a missing path, so .gameObject would then throw.
		GameObject settingsUiWidget = creditPanel.transform.Find("SettingsUiWidget/optionMenuEventListener").gameObject;
        OptionMenuEventListener optionMenuEventListener = settingsUiWidget.GetComponent<OptionMenuEventListener>();
        optionMenuEventListener.onLeaveThisMenu();
	}
	
	void onFinishedFadeIn()
	{
		
		
	}
	
	void onFinishedFadeOut()
	{
		creditPanel.SetActive(false);
        enableFlag = 0;
		nextMenu.SetActive(true);
	}
}
