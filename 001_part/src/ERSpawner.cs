using UnityEngine;

/// <summary>
/// Passes a target and audio settings down to every enemy under this spawner.
/// </summary>
public class ERSpawner : MonoBehaviour {
    public GameObject objective;
    public float distanceFromPlayer = 10f;

	// Use this for initialization
	void Start () {
    }

	// Update is called once per frame
	void Update () {
	}

    public void SetSpawnObjective(GameObject obj)
    {
        objective = obj;
        SetChildren(objective);
    }

    //Call in children the message to get the objective and others variables
    public void SetChildren(GameObject obj)
    {
        // No DontRequireReceiver option, so Unity logs an error for any child without a
        // SetObjective receiver.
        gameObject.BroadcastMessage("SetObjective", obj);
    }

    public void SetAudio(bool active)
    {
        SetAudioChild(active);
    }

    //Call children the message to enable/disable audio component
    public void SetAudioChild(bool act)
    {
        // Unlike SetChildren, children without SetAudioEnabled are skipped without an error.
        gameObject.BroadcastMessage("SetAudioEnabled", act, SendMessageOptions.DontRequireReceiver);
    }
}
