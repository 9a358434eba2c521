/*
 * Acts as a level-end trigger. When an object named "Player (Clone)" enters, it updates the
 * checkpoint and unlocks a level through the GameManager on "Main Camera". If that object is also
 * tagged Player, it resets the level and passes NameNextLevel to LoadScene. It then destroys every
 * scene object not named "Main Camera", frees memory and loads "Store2".
 */
using UnityEngine;

public class FinalPoint : MonoBehaviour
{


    GameManager gameManager;

    public string NameNextLevel = "name"; 


	void Start () {

    }
	
	
	void Update () {

        

		
	}

    public void OnTriggerEnter(Collider obj)
    {

        Debug.Log("sssss" +obj.gameObject.name); 
        if (obj.gameObject.name == "Player (Clone)")
        {
            // The GameManager is looked up again each time the trigger fires, not cached in Start.
            gameManager = GameObject.Find("Main Camera").GetComponent<GameManager>();
            gameManager.checkPointUpdate();
            gameManager.UnlockLevel();
            if (obj.gameObject.tag == "Player")
            {

                gameManager.ResetLevel();
                LoadScene.SetScene(NameNextLevel); 
                object[] allObjects = FindObjectsOfType(typeof(GameObject));
                Debug.Log("Obj " + allObjects.Length);
                // Marks this object to outlive the load, yet the loop below destroys it: only "Main Camera" stays until the load.
                DontDestroyOnLoad(this);


                for (int i = 0; i < allObjects.Length; i++)
                {
                    if (((GameObject)allObjects[i]).name == "puntofinal" || ((GameObject)allObjects[i]).name != "Main Camera")
                    {
                        Destroy(((GameObject)allObjects[i]));
                    }
                }
                System.GC.Collect();

                Resources.UnloadUnusedAssets();

                Application.LoadLevel("Store2");

            }
        }
    }
}
