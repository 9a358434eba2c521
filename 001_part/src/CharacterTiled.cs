using UnityEngine;

/// <summary>
/// Steps the material's texture offset through a grid of cells on a sheet, starting at colNumber
/// and auxRow.
/// </summary>
public class CharacterTiled : MonoBehaviour {
		
	public int rowNumber;
	public int colNumber;

    public string AnimName;

    public int auxRow;

    public int EndRow;

	public int colCount = 4;
	public int rowCount = 4;
	public int totalCells = 4;
	public int fps = 10;
	
	Vector2 offset;
	
	bool sw = true;
	GameObject go;
	InputManager im;
PlayerInputs pi;

	void Start () {		
        auxRow = rowNumber;
	}
	
	void Update () {
        SetSpriteAnimation(colCount,rowCount,colNumber,totalCells,fps);
	}
	
	void SetSpriteAnimation (int colCount ,int rowCount ,int colNumber,int totalCells,int fps) 
	{
		

			// Calculate index
			int index = (int)(Time.time * fps);

            // Repeat when exhausting all cells
            index = index % totalCells;
		
			// Size of every cell
			float sizeX = 1.0f / colCount;
			float sizeY = 1.0f / rowCount;
			Vector2 size =  new Vector2(sizeX,sizeY);
			
			// split into horizontal and vertical index
			var uIndex = index % colCount;
			var vIndex = index / colCount;

			// build offset
			// v coordinate is the bottom of the image in opengl so we need to invert.
			float offsetX = (uIndex+colNumber) * size.x;
			// Texture v starts at the bottom, so rows are counted down from the top: with 4 rows,
			// row 0 has offset 0.75 and row 1 has 0.5.
			float offsetY = (1.0f - size.y) - (vIndex+auxRow) * size.y;
			Vector2 offset = new Vector2(offsetX,offsetY);
			
			renderer.material.SetTextureOffset ("_MainTex", offset);
			renderer.material.SetTextureScale  ("_MainTex", size);

        // sw makes the row change happen once per pass over the cells rather than on every frame
        // of that cell.
        if (uIndex == colCount-1 && index ==  totalCells -2 && sw == true)
        {
            
            if (auxRow == EndRow)
            {
                auxRow = rowNumber;
                index = 0;
            }
            else
                auxRow = auxRow + 1;
            
            sw = false;
        }
        // sw stays false while this frame's cell is the one that turned the row (index may be 0 now).
        if (vIndex * colCount + uIndex == totalCells-2)
        {
           
        }

        else
            sw = true;

	}
	
	
}
