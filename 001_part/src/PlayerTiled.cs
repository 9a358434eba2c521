using UnityEngine;

/// <summary>
/// Loops a run of grid cells endlessly without sending any messages.
/// </summary>
public class PlayerTiled : MonoBehaviour {

  public int rowNumber; // Zero Indexed
  public int colNumber; // Zero Indexed
  public int colCount = 4;
  public int rowCount = 4;
  public int totalCells = 4;
  public int fps = 10;

  private Vector2 offset;

  void Update() {
    SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
  }

  void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, 
      int colNumber, int totalCells, int fps) {
    int index = (int)(Time.time * fps);
    // Repeat when exhausting all cells
    index = index % totalCells;

    // Size of every cell
    float sizeX = 1.0f / colCount;
    float sizeY = 1.0f / rowCount;
    var auxSize = new Vector2(sizeX, sizeY);

    // split into horizontal and vertical index
    var uIndex = index % colCount;
    var vIndex = index / colCount;

    // build offset
    // v coordinate is the bottom of the image in opengl so we need to invert.
    float offsetX = (uIndex + colNumber) * auxSize.x;
    // With colCount 4, totalCells 8 and index 5, uIndex is 1 and vIndex is 1, so the second column
    // one row below rowNumber is shown.
    float offsetY = (1.0f - auxSize.y) - (vIndex + rowNumber) * auxSize.y;
    var auxOffset = new Vector2(offsetX, offsetY);

    renderer.material.SetTextureOffset("_MainTex", auxOffset);
    renderer.material.SetTextureScale("_MainTex", auxSize);
  }
}
