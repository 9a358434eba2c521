using UnityEngine;

/// <summary>
/// Shows the coin balance once, at Start. Unlike StoreManager, it does not refresh it each frame.
/// </summary>
public class StoreMaster : MonoBehaviour 
{
	//Gui elements
	public TextMesh userCoins;

	private GameManager _gameManager;
	
	private SaveStoreUpgrade ssu;

	private storeicon si;

	// Use this for initialization
	void Start () 
	{
		int myCoins=PlayerPrefs.GetInt("coins");
		userCoins.text="$ "+myCoins.ToString();
		si=GameObject.Find("CAMERA STORE").GetComponent<storeicon>();
	}


	// Update is called once per frame
	void Update () {

	}
}//Fin clase
