/*
 * Keeps a tk2d-animated character turned toward the object tagged Player once a conversation is
 * ready, and passes the end of a conversation on to another object. Start plays the first clip.
 * ReadyToConversation plays the second clip and sets the ready flag, which Update reads before
 * flipping the sprite. EndConversation clears that flag, so the facing freezes.
 */
using UnityEngine;
using System.Collections;

public class PrivateRabbit : MonoBehaviour
{

    public string[] animaciones;
    public float speed;
    private string direction = "right";

    private tk2dSpriteAnimator animator;
    private tk2dSprite sprite;
    GameObject player;
    bool ready;
    bool end;
    public float timeToDead;
    public bool activeLines;
    public GameObject momLine;

    void Start()
    {
        sprite = GetComponentInChildren<tk2dSprite>();
        animator = GetComponentInChildren<tk2dSpriteAnimator>();
        animator.Play(animaciones[0]);
    }

    void Update()
    {

        if (!player)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        float playerX = player.transform.position.x;
        float rabbitX = gameObject.transform.position.x;
        if (playerX < rabbitX && ready)
        {
            // Negating the absolute value makes the flip idempotent: a scale.x of 2 or -2 both
            // become -2, so repeated frames keep the same facing.
            float aux = -Mathf.Abs(sprite.scale.x);
            sprite.scale = new Vector3(aux, sprite.scale.y, sprite.scale.z);
            direction = "left";
        }
        else if (playerX > rabbitX && ready)
        {
            sprite.scale = new Vector3(Mathf.Abs(sprite.scale.x), sprite.scale.y, sprite.scale.z);
            direction = "right";
        }
    }

    public void ReadyToConversation()
    {
        animator.Play(animaciones[1]);
        ready = true;

    }
    public void StartConversation()
    {

    }

    public void EndConversation()
    {
        ready = false;
        end = true;
        Debug.Log("antes");
        if (activeLines)
        {
            Debug.Log("DEspues " + momLine.name);
            // DontRequireReceiver keeps SendMessage from logging an error when momLine has no
            // OnMachine handler.
            momLine.SendMessage("OnMachine", SendMessageOptions.DontRequireReceiver);
        }
    }

    IEnumerator DeadCharacter()
    {
        yield return new WaitForSeconds(timeToDead);
        player.GetComponentInChildren<tk2dSpriteAnimator>().Resume();
        Destroy(gameObject);
    }
}
