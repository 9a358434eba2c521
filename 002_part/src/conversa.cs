/*
 * Reveals dialogue lines in a GUIText one character at a time after a collider enters the trigger.
 * On Fire1, Update completes a scrolling line, starts the next line's Scrolling coroutine, or
 * after the last line clears the text and stops talking. Both share positionLine and
 * textIsScrolling, which end a running coroutine early.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class conversa : MonoBehaviour
{
public GUIText talkText;
public string[] lines;
public int speedText;
public int percentage;
private int size;
private bool talk;
private bool textIsScrolling;
private bool next = true;
private int positionLine;

public virtual void Start () 
{	
	//10 = 10% en relacion a la resolucion de 1920*1200
	
	size = Screen.width / 100 * percentage;

	talkText.pixelOffset = new Vector2(size,size);
}

public virtual void Update () 
{
	if(talk == true && Input.GetButtonDown("Fire1")){                                                                                           	
		if(textIsScrolling==true){
			Debug.Log("entre al if");
			talkText.text = lines[positionLine];
			// Clearing the flag makes the running coroutine stop at its next step instead of
			// overwriting the full line.
			textIsScrolling = false;
		}else 
		if(positionLine < lines.Length-1){
			Debug.Log("entre a la primera parte del else");
			positionLine = positionLine + 1;
			StartCoroutine(Scrolling());
		}else
		{
			Debug.Log("entre a la ultima parte del else");
			positionLine = 0;
			talkText.text = "";
			talk =false;
		}  			
	}
}

public virtual IEnumerator Scrolling() {
	textIsScrolling = true;

	int startLine = positionLine;
	string display = "";

	for (int i=0; i < lines[positionLine].Length; ++i) {

		Debug.Log("next"+ next);
    	Debug.Log("scroll"+ textIsScrolling);
    	Debug.Log("pos"+ positionLine);
    	Debug.Log("star"+ startLine);

		if(textIsScrolling==true && positionLine == startLine){ //que esa presionando continuar, que la linea del texto sea igual a la primera
		Debug.Log("mmmmmmmmm");
		Debug.Log("esto significa"+ lines[positionLine][i]);
		display += lines[positionLine][i];
		talkText.text = display;
		// speedText is characters per second, and zero or less gives a zero wait.
		yield return new WaitForSeconds(speedText > 0 ? 1f/speedText : 0f);
		}else{

		
		yield break;
		} 
	}
	// A coroutine left behind by a newer line leaves the flag to that line's coroutine.
	if(positionLine == startLine){
		textIsScrolling = false;
	}
}

public virtual void OnTriggerEnter(Collider obj){

	talk = true;
	positionLine = 0;
	StartCoroutine(Scrolling());	
}

}
