/*
 * Tracks the boxes the player must handle and shows how many remain. In is21 mode it counts live
 * children each frame; otherwise it steps through the stage thresholds fed by RemoveBox, removing
 * a wall and stopping a line at each stage.
 */
using UnityEngine;

public class BoxCount : MonoBehaviour {

    int childCount;
    public bool is21;
    public GameObject boxWall;

    public int[] stages;

    public GameObject[] boxWalls;
    public GameObject[] productionLines;

    public GameObject newPrivateRabbit;

    [HideInInspector]
    public int index;
    [HideInInspector]
    public bool isValid;

    public GUITexture img;
    public GUIText x;
    public GUIText num;

    public void OnLines(bool sw)
    {
        for (int i = 0; i < productionLines.Length; i++)
        {
            productionLines[i].GetComponent<TransporLine>().OnLine(sw);
        }
    }

	// Update is called once per frame
	void Update () {
        if (is21)
        {
            Is21();
        }
        else
        {
            // With stages {3,5}, the third RemoveBox destroys boxWalls[0], stops
            // productionLines[0], moves to index 1 and resets the count, so the display shows 5.
            // boxWalls and productionLines are indexed in step with stages.
            if (index < stages.Length && childCount >= stages[index])
            {
                Destroy(boxWalls[index]);
                productionLines[index].GetComponent<TransporLine>().produce2 = false;

                if (index < stages.Length)
                {
                    index++;
                }

                childCount = 0;
            }

            if (index < stages.Length)
            {
                num.text = (stages[index] - childCount).ToString();
            }
            else
            {
                num.text = "0";
                GUIEnable(false);
                return;
            }
        }

	}

    void Is21()
    {
        childCount = 0;

        foreach (Transform child in gameObject.transform)
        {
            childCount ++;
        }

        num.text = childCount.ToString();

        // Once no children remain, the rabbit takes the position of the object named Temporal
        // regaña, that object is deactivated, and the wall is destroyed.
        if (childCount == 0)
        {
      
			GameObject temp = GameObject.Find("Temporal regaña");
			if(temp!=null)
			{
				newPrivateRabbit.transform.position=temp.transform.position;
				temp.SetActive(false);
			}
            GUIEnable(false);
            Destroy(boxWall);
        }
    }

    public void RemoveBox()
    {
        childCount++;
    }

    public void GUIEnable(bool sw){
        img.enabled = sw;
        x.enabled = sw;
        num.enabled = sw;
    }
}
