/*
 * Once the enemy on this object drops to zero life, spawns each instanceEnemy at the marker with
 * the same index in positionToInstantiate. The new enemy takes the marker's parent, and the marker
 * is destroyed. All of this happens in one frame. Spawned enemies target the player, or
 * alternativePlayer when this enemy has startObjAttack set. They are then enabled and given
 * distanceToAttack.
 */
using UnityEngine;

public class EnemySurprise : MonoBehaviour {
	public GameObject[] instanceEnemy;
	public GameObject[] positionToInstantiate;
	public float distanceToAttack = 50;
    private int ammount;
	private ChickenBehaviour life;
	private int lif;
    private bool end;
    private int count;
	private GameObject player;
    public GameObject alternativePlayer;
	
	// Use this for initialization
	void Start () {
		// Read once in Start, so positionToInstantiate needs at least this many entries.
		ammount = instanceEnemy.Length;
	}
	
	// Update is called once per frame
	void Update () {
		lif =  GetComponent<EnemyBehaviour>().enemyLife;
		// end becomes true when count reaches ammount, so the spawn runs only once.
		if(lif <= 0 && !end)
		{
			while(count < ammount)
            {
				player= GameObject.FindWithTag("Player");

				GameObject enemy =(GameObject)Instantiate(instanceEnemy[count], positionToInstantiate[count].transform.position,Quaternion.identity);
				enemy.transform.parent = positionToInstantiate[count].transform.parent;
				Destroy(positionToInstantiate[count].gameObject);
                    // startObjAttack is cleared before SetObjective and set only after it, because
                    // SetObjective ignores new objectives while it is true.
                    if(!GetComponent<EnemyBehaviour>().startObjAttack)
                    {
                        enemy.GetComponent<EnemyBehaviour>().startObjAttack = false;
                        enemy.SendMessage("SetObjective",player, SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        enemy.SendMessage("SetObjective",alternativePlayer, SendMessageOptions.DontRequireReceiver);
                        enemy.GetComponent<EnemyBehaviour>().startObjAttack = true;
                    }

				MonoBehaviour[] mb = enemy.GetComponents<MonoBehaviour>();
				foreach( MonoBehaviour m in mb)
				{
					m.enabled = true;
				}
				if(enemy.GetComponent<NavMeshAgent>())
				{
					enemy.GetComponent<NavMeshAgent>().enabled = true;
				}
				if(enemy.audio)
				{
					enemy.audio.enabled = true;
				}
				if(enemy.GetComponentInChildren<Renderer>())
				{
					enemy.GetComponentInChildren<Renderer>().enabled = true;
				}
				if(enemy.GetComponentInChildren<Projector>())
				{
					enemy.GetComponentInChildren<Projector>().enabled = true;
				}
				if(enemy.GetComponent<EnemyBehaviour>())
				{
					enemy.GetComponent<EnemyBehaviour>().distanceToReact = distanceToAttack;
				}

				
				
				count++;
				if(count == ammount)
				{
					end = true;
				}
		     }
		}
	}
}
