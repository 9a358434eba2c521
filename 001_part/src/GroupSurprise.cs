using UnityEngine;

/// <summary>
/// The spawn counts in rounds must sum to instanceEnemy.Length, which is matched one-to-one with
/// positionToInstantiate.
/// </summary>
public class GroupSurprise : MonoBehaviour {
	
	//Group of Enemies that spawn by wave when player gets close
	
	//array for indicate ho many enemies spawn in each round
	public int[] rounds;
	//array for indicate the enemies you want to instantiate
	public GameObject[] instanceEnemy;
	//array for indicate the positions in which the enemies will spawn
	public GameObject[] positionToInstantiate;
	public float distanceToAttack= 50;
	int ammountOfEnemy;
	int ammountOfPositions;
	InvisibleAreaBehaviour search;
	int childCounter;
	bool end;
	int count;
	int counterRounds;
	int total;
	GameObject player;
	// Use this for initialization
	void Start () {
		ammountOfEnemy = instanceEnemy.Length;
		ammountOfPositions = positionToInstantiate.Length;
	}
	
	// Update is called once per frame
	void Update () {
		childCounter = GetComponent<InvisibleAreaBehaviour>().childCounter;
		// Spawns only when the area's childCounter equals the number of spawn positions; each
		// Update runs at most one full round.
		if(childCounter==positionToInstantiate.Length && counterRounds<rounds.Length && !end)
		{
			while(count<rounds[counterRounds])
			{
				if(player == null)
				{
					player = GameObject.FindWithTag("Player");
				}
				GameObject inst = Instantiate(instanceEnemy[total],positionToInstantiate[total].transform.position,Quaternion.identity)as GameObject;
				// Enemies are parented to the spawn point's parent so they outlive the spawn
				// points destroyed later.
				inst.transform.parent = positionToInstantiate[total].transform.parent;
				inst.SendMessage("SetObjective",player,SendMessageOptions.DontRequireReceiver);
				// Spawned prefabs may arrive with components disabled; every behaviour, agent,
				// audio, renderer and projector is switched on.
				MonoBehaviour[] behaviours = inst.GetComponents<MonoBehaviour>();
				foreach(MonoBehaviour behaviour in behaviours)
				{
					behaviour.enabled = true;
				}
				if(inst.GetComponent<NavMeshAgent>())
				{
					inst.GetComponent<NavMeshAgent>().enabled=true;
				}
				if(inst.audio){
					inst.audio.enabled=true;
				}
				if(inst.GetComponentInChildren<Renderer>())
				{
					inst.GetComponentInChildren<Renderer>().enabled=true;
				}
				if(inst.GetComponentInChildren<Projector>())
				{
					inst.GetComponentInChildren<Projector>().enabled=true;
				}
				if(inst.GetComponent<EnemyBehaviour>())
				{
					inst.GetComponent<EnemyBehaviour>().distanceToReact = distanceToAttack;
				}
				count ++;
				total ++;
				// After the last enemy, every used spawn point is destroyed and end stops all
				// further rounds.
				if(total == ammountOfEnemy)
				{
					end = true;
					for(int i=0;i<total;i++)
					{
						Destroy(positionToInstantiate[i].gameObject);
					}
				}
				childCounter = GetComponent<InvisibleAreaBehaviour>().childCounter;
			}
			count =0;
			counterRounds ++;
		}
	}
}
