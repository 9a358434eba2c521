/*
 * When a Player-tagged collider enters, this shows or hides the manager's box counter and
 * production lines according to isOn, then destroys itself.
 */
using UnityEngine;

public class ActiveBoxCount : MonoBehaviour {

    public bool isOn;
    public GameObject manager;

    void OnTriggerEnter(Collider obj){

        if (obj.gameObject.tag == "Player"){

            manager.GetComponent<BoxCount>().GUIEnable(isOn);
            manager.GetComponent<BoxCount>().OnLines(isOn);
            Destroy(this.gameObject);
        }
    }
}
