/*
 * Registers animations with the ListSprite on the same object during Awake and forwards play
 * requests to it. The arrays are read in parallel by index up to names.Length, so each must be at
 * least that long.
 */
using UnityEngine;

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
		for (int i = 0; i < names.Length; i++) {
			listAnim.SetListSprite(Sprites[i],Row[i],names[i],numImgs[i],fps[i],endRow[i],cols[i],rows[i]);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void printVal() {
		listAnim.printVal ();
	}

	public void setAnimation(GameObject theChar, string name,AnimDirection direction)
	{
		listAnim.SetAnim (theChar, name);
	}
}
