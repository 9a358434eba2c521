/*
 * Handles a purchase: Plus stores the price and enables or disables the "comprar" button, and
 * GetCoins later takes that total from the saved coins.
 */
using UnityEngine;

public class Shopping : MonoBehaviour
{
	[HideInInspector]
	public int total;
	[HideInInspector]
	public int coins; 
	GameObject c;
	
	public void GetCoins ()
	{
		
		coins = PlayerPrefs.GetInt("coins");
		Debug.Log ("coins"+coins+"total "+total);
		// With 100 coins and total 30, 70 is saved; with too few coins nothing changes, and GetInt
		// gives 0 for a missing key.
		if (coins >= total) 
		{
			coins -= total;
			PlayerPrefs.SetInt("coins", coins);
			c = GameObject.Find("Main Camera");
			if (c != null)
			{
				c.GetComponent<GUIBehaviour>();
				c.GetComponent<GUIBehaviour>().ammountOfCoins = coins;
			}
		}
		
	}
	
	public void Plus(int price)
	{
		
		total = price;
		int coins= PlayerPrefs.GetInt("coins");
		if (coins >= total)
		{
			GameObject.Find("comprar").SendMessage("SetEnable",SendMessageOptions.DontRequireReceiver);
		}else{
			
			GameObject.Find("comprar").SendMessage("SetDisable",SendMessageOptions.DontRequireReceiver);
		}
		Debug.Log ("total"+total);
	}
	public void ResetTotal(){
		total = 0;
	}
	
}
