/*
 * A homing hand enemy that, on every physics step, faces its target and slides toward it on x and
 * z while keeping its own height. It destroys itself after timeToLive. When a named player attack
 * hits it, it is retagged DamageAll and retargets jake. It then explodes on touching jake, or
 * explodes at once on touching Player (Clone).
 */
using UnityEngine;
using System.Collections;

public class hand : EnemyBehaviour
{
	private GameObject player;
	private GameObject jake;
	private bool attackEnemy;
	private float checkingDistanceX;
    public float timeToLive = 3f;

    void Start()
    {
		StartCoroutine ("Boom");
		player = GameObject.FindWithTag ("Player");
		jake = GameObject.Find ("jake");
    }

    void FixedUpdate()
    {
		// Retries the lookup on every step until a Player-tagged object exists.
		if(player == null)
		{
			player = GameObject.FindWithTag ("Player");
		}

		else
		{
			checkingDistanceX = gameObject.transform.position.x - player.transform.position.x;

			// Flips localScale.x so the sprite faces the target. Example: the hand at x 2 with the
			// target at x 5 gives -3, so scale.x becomes negative, and it becomes positive when
			// the target is to the left.
			if(checkingDistanceX <= 0)
			{
				if (gameObject.transform.localScale.x > 0) {
					gameObject.transform.localScale = new Vector3 (-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
				}
			}

			else if(checkingDistanceX > 0)
			{
				if (gameObject.transform.localScale.x < 0) {
					gameObject.transform.localScale = new Vector3 (-gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
				}
			}


			// The step is 0.05 units per FixedUpdate.
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, new Vector3 (player.transform.position.x, gameObject.transform.position.y, player.transform.position.z), 0.05f);
		}
	}

	void OnTriggerEnter(Collider obj)
	{
		if(obj.gameObject.name == "Hit(Clone)" || obj.gameObject.name == "Bullet(Clone)" || obj.gameObject.name == "HitMachete(Clone)")
		{
			gameObject.tag = ("DamageAll");
			player = jake;
		}

		else if(obj.gameObject.name == "Player (Clone)")
		{
			Instantiate (explosion, gameObject.transform.position, Quaternion.identity);
			Destroy (gameObject);
		}

		else if(obj.gameObject.name == "jake" || obj.gameObject.name == "jake(Clone)")
		{
			if(gameObject.tag == "DamageAll")
			{
				Instantiate (explosion, gameObject.transform.position, Quaternion.identity);
				Destroy (gameObject);
			}
		}
	}
    public IEnumerator Boom()
    {
        yield return new WaitForSeconds (timeToLive);
        Destroy (gameObject);
    }

    public override void InitiateFMS()
    {
        
    }
    public override void ReactionWhenHitsPlayer()
    {

    }
}
