using UnityEngine;

/// <summary>
/// Copies the inspector arrays into the ListSprite on the same object, one entry per name.
/// </summary>
public class GenericAnimator : MonoBehaviour {

	public Texture2D[] Sprites;
	public int[] Row;
	public string[] names;
	public int[] numImgs;
	public int[] fps;
	public int[] endRow;
	public int[] cols;
	public int[] rows;

	private ListSprite listAnim;

	// Use this for initialization
	void Awake () {
		listAnim = GetComponent<ListSprite> ();
		// Every array is indexed by the names index, so each must be at least as long as names.
		for (int i = 0; i < names.Length; i++) {
			Texture2D tempSprite = Sprites[i];
			int rowTemp = Row[i];
			string tempName = names[i];
			int tempNumImgs = numImgs[i];
			int tempFPS = fps[i];
			int tempEndRow = endRow[i];
			int tempCols = cols[i];
			int tempRows = rows[i];
			listAnim.SetListSprite(tempSprite,rowTemp,tempName,tempNumImgs,tempFPS,tempEndRow,tempCols,tempRows);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void printVal() {
		listAnim.printVal ();
	}

	/// <summary>
	/// direction is not used; only the name selects the animation.
	/// </summary>
	public void setAnimation(GameObject theChar, string name,AnimDirection direction)
	{
		listAnim.SetAnim (theChar, name);
	}
}
