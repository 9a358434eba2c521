/*
 * Registers each player animation with the ListSprite on the same object at Awake, then plays
 * animations by name while facing a character left or right through the sign of its x scale.
 */
using UnityEngine;
public class PlayerAnimator : MonoBehaviour
{		
	//Player animations
	public Texture2D[] img;
	public int[] Row;
	public string[] names;
	public int[] numImgs;
	public int[] fps;
	public int[] endRow;
	public int[] cols;
	public int[] rows;
	private ListSprite listAnim;
	void Awake ()
	{
		listAnim = GetComponent<ListSprite> ();
		// names drives the loop, so every other array needs at least names.Length entries; entry i
		// of each array describes the same animation.
		for(int i=0; i<(names.Length); i++){
			listAnim.SetListSpritePlayer(img[i], Row[i], names[i], numImgs[i], fps[i], endRow[i], cols[i], rows[i]);
		}
	}
	
	/// <summary>
	/// left makes the x scale negative and right makes it positive, however often either is called.
	/// </summary>
	public void setAnimationCharacter (GameObject theChar, string name, string direction)
	{
		if (direction == "left") {
			theChar.transform.localScale = new Vector3 (-Mathf.Abs(theChar.transform.localScale.x), theChar.transform.localScale.y, theChar.transform.localScale.z);
		} else if (direction == "right") {
			theChar.transform.localScale = new Vector3 (Mathf.Abs(theChar.transform.localScale.x), theChar.transform.localScale.y, theChar.transform.localScale.z);
		}
		listAnim.SetAnimPlayer (theChar, name);
	}
	

	
}
