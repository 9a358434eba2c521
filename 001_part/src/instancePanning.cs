/*
 * Loads the "paneo" scene additively and hands this object's images, types and speeds to the
 * Panning on CameraPanning. It then starts that Panning and destroys itself. The lookup is tried
 * in Start and, until it succeeds, every frame in Update, which also disables player input.
 */
using UnityEngine;

public class instancePanning : MonoBehaviour 
{
	public Texture2D[] images;
	public int[] panningType;
	public float[] panningSpeed;
	
	private GameObject scene;
	private GameObject mainCamera;
	
	void Start()
	{
		Application.LoadLevelAdditive("paneo");
		scene = GameObject.Find("CameraPanning");
		if(scene != null)
		{
			// The copies run over images.Length, so panningType and panningSpeed need at least
			// that many entries.
			scene.GetComponent<Panning>().images = new Texture2D[images.Length];
			scene.GetComponent<Panning>().panningType = new int[panningType.Length];
			scene.GetComponent<Panning>().panningSpeed = new float[panningSpeed.Length];
			for(int i = 0; i < images.Length; i ++)
			{
				scene.GetComponent<Panning>().images[i] = images[i];
				scene.GetComponent<Panning>().panningType[i] = panningType[i];
				scene.GetComponent<Panning>().panningSpeed[i] = panningSpeed[i];
			}
			scene.GetComponent<Panning>().Begin();
			Destroy(gameObject);
		}
	}
	
	void Update ()
	{
		if(scene != null && scene.GetComponent<Panning>() != null)
		{
			GameObject.FindWithTag("Player").GetComponent<PlayerInputs>().enabled = false;
			scene.GetComponent<Panning>().images = new Texture2D[images.Length];
			scene.GetComponent<Panning>().panningType = new int[panningType.Length];
			scene.GetComponent<Panning>().panningSpeed = new float[panningSpeed.Length];
			for(int i = 0; i < images.Length; i ++)
			{
				scene.GetComponent<Panning>().images[i] = images[i];
				scene.GetComponent<Panning>().panningType[i] = panningType[i];
				scene.GetComponent<Panning>().panningSpeed[i] = panningSpeed[i];
			}
			scene.GetComponent<Panning>().Begin();
			Destroy(gameObject);
		}
		else
		{
			// The search repeats each frame until CameraPanning exists.
			scene = GameObject.Find("CameraPanning");

		}
	}

	

}
