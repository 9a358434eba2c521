/*
 * Loading screen. A previous scene stores a scene name in the static LoadScene holder; on Start
 * this scene begins loading it asynchronously with activation held back, then clears the name.
 * Each OnGUI pass draws a progress bar and scales the loading image from the operation's progress.
 * Once progress reaches 0.9, where a held-back load pauses, it removes any ad banner, starts the
 * attack animation and allows the scene to activate.
 */
using UnityEngine;
using System.Collections;

public static class LoadScene
{
    static string scene2Load;
 
	//Set scene to load
    public static void SetScene(string sc)
    {
        scene2Load = sc;
    }
	
	// Get scene
    public static string GetScene()
    {
        return scene2Load;
    }
}

public class IntermedioBehaviour : MonoBehaviour {

	public string level2Load;
    public float timeB4Loading = 0;

    public AdManager admanager;

    public AsyncOperation loadScene;

    public GUIText text;

	

    public GUITexture loadTexture;

	GameObject animatedSprite;

    void OnGUI()
    {
        if (loadScene != null)
        {
			
			System.GC.Collect();//trying to fix crash at loading.
			Rect MyRect = new Rect(-64, -29, 147, (loadScene.progress * Screen.width / 10));
			Debug.Log("MyRect " + MyRect);
			loadTexture.GetComponent<ImgManager>().sizePercentY = loadScene.progress * Screen.width / 16;
            GUI.Box(new Rect(0, Screen.height - 40, (loadScene.progress * Screen.width), 40), string.Empty);
			Debug.Log("Valor " + loadScene.progress);
			
        }

        if (loadScene != null)
        {
            if (loadScene.progress >= .9f)
            {
                //Tags for ads, in case a mobile// Comment this if you don´t have ads.
                if (AdManager.haveBanner())
                {
                    //Special EGO plugin call.
                    AdManager.DeleteBanner();
                }

				
				StartCoroutine("Animations");
				StartCoroutine("Delay");
				
            }
        }

    }
    // Use this for initialization
    void Start()
    {
		//Alway true
        Application.runInBackground = true;
        animatedSprite = GameObject.Find("AnimatedSprite");


        // The name is read before it is cleared, so any later use of this loader needs the name
        // set again.
        loadScene = Application.LoadLevelAsync(LoadScene.GetScene());
        LoadScene.SetScene(null);
        loadScene.allowSceneActivation = false;
		readyProcess = true;
    }
    
	//Play the loading animation
    IEnumerator Animations()
    {
        yield return new WaitForSeconds(0.1f);
        animatedSprite.GetComponent<tk2dSpriteAnimator>().Play("nice_basic_attack1");
    }

    /// <summary>
    /// The body runs on the first step of StartCoroutine, so activation is granted at once rather
    /// than after a delay.
    /// </summary>
    IEnumerator Delay()
    {
        if (loadScene != null)
        {
            //Load scene
            loadScene.allowSceneActivation = true;
        }
		return null;
    }

    public bool readyProcess;
}
