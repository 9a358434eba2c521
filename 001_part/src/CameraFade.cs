using UnityEngine;

/// <summary>
/// Fades the camera's view out to fadeColor (FadeEnd) and back in (FadeStart) over fadeTime seconds,
/// drawing fadeTexture over the whole screen with the current alpha.
/// </summary>
public class CameraFade : MonoBehaviour
{
	public Texture2D fadeTexture;
	public Color fadeColor = Color.black;
	public float fadeTime = 0.5f;

	[HideInInspector]
	public float alpha = 0f;
	private float targetAlpha = 0f;

	void Awake () {
		//Sin textura se usa un pixel blanco teñido con fadeColor
		if(fadeTexture == null) {
			fadeTexture = new Texture2D(1, 1);
			fadeTexture.SetPixel(0, 0, Color.white);
			fadeTexture.Apply();
		}
	}

	void Update () {
		alpha = Mathf.MoveTowards(alpha, targetAlpha, Time.deltaTime / fadeTime);
	}

	void OnGUI () {
		if(alpha > 0f) {
			GUI.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
			GUI.color = Color.white;
		}
	}

	//La vista aparece desde fadeColor
	public void FadeStart() {
		targetAlpha = 0f;
	}

	//La vista se funde a fadeColor
	public void FadeEnd() {
		targetAlpha = 1f;
	}
}
