/*
 * Each frame with no cached player, looks for the Player-tagged object. Once one is found, it
 * spawns the Resources prefab Enemys/enemyName at referencia under mom, aimed at that player. The
 * cache blocks further spawns until that player is destroyed.
 */
using UnityEngine;

public class PruebaCargar : MonoBehaviour
{
    public string scene;
    public Transform sceneRef;
    public Transform referencia;
    public string enemyName;
    public GameObject mom;

    private GameObject player;

    private void Update()
    {
        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            // Nothing spawns until a player exists.
            if (!player) return;
            GameObject enemy = Instantiate(Resources.Load("Enemys/"+enemyName, typeof(GameObject)), referencia.position, Quaternion.identity) as GameObject;
            enemy.transform.parent = mom.transform;
            enemy.GetComponent<EnemyBehaviour>().objective = GameObject.FindGameObjectWithTag("Player");
        }
    }
}
