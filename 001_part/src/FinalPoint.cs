using UnityEngine;

/// <summary>
/// At the level end it updates the checkpoint, unlocks the level, resets, sets the next scene,
/// clears the scene and loads Store2.
/// </summary>
public class FinalPoint : MonoBehaviour
{


    GameManager search;

    public string NameNextLevel = "name"; 


	void Start () {

    }
	
	
	void Update () {

        

		
	}

    public void OnTriggerEnter(Collider obj)
    {

        Debug.Log("sssss" +obj.gameObject.name); 
        // The match depends on the exact name, including the space before "(Clone)".
        if (obj.gameObject.name == "Player (Clone)")
        {
            // A GameManager must be on the object named Main Camera.
            search = GameObject.Find("Main Camera").GetComponent<GameManager>();
            search.checkPointUpdate();
            search.UnlockLevel();
            if (obj.gameObject.tag == "Player")
            {

                search.ResetLevel();
                LoadScene.SetScene(NameNextLevel); 
                object[] obj2 = FindObjectsOfType(typeof(GameObject));
                Debug.Log("Obj " + obj2.Length);
                // Marks this object to outlive the load, yet the loop below destroys it: only "Main Camera" stays until the load.
                DontDestroyOnLoad(this);


                for (int i = 0; i < obj2.Length; i++)
                {
                    if (((GameObject)obj2[i]).name == "puntofinal" || ((GameObject)obj2[i]).name != "Main Camera")
                    {
                        Destroy(((GameObject)obj2[i]));
                    }
                }
                System.GC.Collect();

                Resources.UnloadUnusedAssets();

                Application.LoadLevel("Store2");

            }
        }
    }
}
