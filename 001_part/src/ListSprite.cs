/*
 * Keeps animation records as eight-item ArrayLists in a fixed order: name, texture, start row,
 * cell count, fps, end row, columns, rows. It copies a chosen record into a character's sprite
 * component. lista feeds CharacterTiled through SetAnim, and listaPlayer feeds PlayerSpriteManager
 * through SetAnimPlayer. Each of those first fetches its component from the given object.
 */
using UnityEngine;
using System.Collections;

public class ListSprite: MonoBehaviour {

	private CharacterTiled tiled;
	private PlayerTiled pt;
	PlayerSpriteManager psm;
	CharacterTiled ct;


	public ArrayList lista = new ArrayList(); //All stored animations are on this var
	public ArrayList listaPlayer = new ArrayList();

	public void SetListSprite(Texture2D img, int row, string name, int num, int fps, int endRow, int cols, int rows)
	{
		ArrayList temp = new ArrayList(); // saves each animation information

		temp.Add(name);
		temp.Add(img);
		temp.Add(row);
		temp.Add(num);
		temp.Add(fps);
		temp.Add(endRow);
		temp.Add(cols);
		temp.Add(rows);
		
		lista.Add(temp);
	}

	public void SetListSpritePlayer(Texture2D img, int row, string name, int num, int fps, int endRow, int cols, int rows)
	{
		ArrayList temp = new ArrayList(); // saves each animation information
		
		temp.Add(name);
		temp.Add(img);
		temp.Add(row);
		temp.Add(num);
		temp.Add(fps);
		temp.Add(endRow);
		temp.Add(cols);
		temp.Add(rows);
		
		listaPlayer.Add(temp);
	}

	public void printVal()
	{
		foreach(var  obj in lista) {
			ArrayList entry = obj as ArrayList;
			foreach (var  field in entry) {
				MonoBehaviour.print(field.ToString());
			}
		}
	}

	public void SetAnim(GameObject player, string name){
	
		clean (player);
		foreach(var  obj in lista) {
			ArrayList entry = obj as ArrayList;
			foreach (var  field in entry) {
				// A record is chosen when any of its fields, not only the name, prints as name. If
				// several records match, each is applied in list order and the last one wins.
				if(field.ToString() == name)
				{
					// Index 8 does not exist and matches no branch; indexes 7 down to 1 copy the
					// numbers and the texture, so the field order in SetListSprite must stay as it
					// is.
					for (int z = 8; z > 0; z--) {
						if(z==1)
						{
							Texture2D sprite = (Texture2D)entry[z];
							// Setting the texture on sharedMaterial changes it for every renderer
							// that uses that material.
							player.renderer.sharedMaterial.SetTexture("_MainTex",sprite);
						}
						if(z==2)
						{
							int val = (int) entry[z];
							ct.rowNumber = val;
							ct.auxRow = val;
						}
						if(z==3)
						{
							ct.totalCells = (int) entry[z];
						}
						if(z==4)
						{
							ct.fps = (int) entry[z];
						}
						if(z==5)
						{
							ct.EndRow = (int) entry[z];
						}
						if(z==6)
						{
							ct.colCount = (int) entry[z];
						}
						if(z==7)
						{
							ct.rowCount = (int) entry[z];
						}
					}
				}
			}
		}
	}
	
	void clean(GameObject player){
		ct = player.GetComponent<CharacterTiled>();
	}


	public void SetAnimPlayer(GameObject player, string name){
		
		cleanPlayer (player);
		foreach(var  obj in listaPlayer) {
			ArrayList entry = obj as ArrayList;
			foreach (var  field in entry) {
				if(field.ToString() == name)
				{
					for (int z = 8; z > 0; z--) {
						if(z==1)
						{
							Texture2D sprite = (Texture2D)entry[z];
							player.renderer.sharedMaterial.SetTexture("_MainTex",sprite);
						}
						if(z==2)
						{
							int val = (int) entry[z];
							psm.rowNumber = val;
							psm.auxRow = val;
						}
						if(z==3)
						{
							psm.totalCells = (int) entry[z];
						}
						if(z==4)
						{
							psm.fps = (int) entry[z];
						}
						if(z==5)
						{
							psm.EndRow = (int) entry[z];
						}
						if(z==6)
						{
							psm.colCount = (int) entry[z];
						}
						if(z==7)
						{
							psm.rowCount = (int) entry[z];
						}
					}
					// Only the player path records the chosen animation name.
					psm.AnimName = name;
				}
			}
		}
	}
	
	void cleanPlayer(GameObject player){
		psm = player.GetComponent<PlayerSpriteManager>();
	}
}
