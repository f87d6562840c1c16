/*
 * Starts loading the scene "testSwapAtlas" in the background with activation held back, and shows
 * localized progress in loadLabel. Once loading reaches the held point, it points referenceAtlas
 * at the HD or SD atlas prefab from Resources and activates the scene on the next key press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneAndAtlas : MonoBehaviour {
    public UIAtlas referenceAtlas;
    private string sdAtlas = "textures/test/sdAtlas";
    private string hdAtlas = "textures/test/hdAtlas";
    public UILabel loadLabel;
    private AsyncOperation async = null;
    private float progress = 0.0f;
    public bool loadHD = true;

    private void swapTexture()
    {
        GameObject texture = Resources.Load<GameObject>(loadHD ? hdAtlas : sdAtlas);
        referenceAtlas.replacement = texture.GetComponent<UIAtlas>();
    }

	// Use this for initialization 
	void Start () {
	    async = SceneManager.LoadSceneAsync("testSwapAtlas");
        async.allowSceneActivation = false;
	}

    public void onButtonClicked()
    {
        Resources.UnloadUnusedAssets();
    }

    private void Update()
    {
        if (async != null)
        {
            progress = async.progress;
            // With allowSceneActivation false, Unity's progress stops at 0.9 rather than 1, so 0.9
            // counts as loaded. This branch, including the atlas swap, runs again on every frame
            // until a key is pressed.
            if (progress >= 0.9f)
            {
                progress = 1f;
                swapTexture();
            
                loadLabel.text = Localization.Get("loadDone");
                if (Input.anyKeyDown)
                {
                    async.allowSceneActivation = true;
                }
            }
            else
            {
                // The "P" format shows the fraction as a percentage, so 0.45 becomes about 45
                // percent.
                loadLabel.text = Localization.Get("loading") + progress.ToString("P");
            }
        }
    }
}
