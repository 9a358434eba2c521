using UnityEngine;

/// <summary>
/// Animates a cell range of a sprite-sheet grid on this renderer's material and tells the parent
/// object when an attack or hurt clip reaches its last cell.
/// </summary>
public class PlayerSpriteManager : MonoBehaviour {

  public int rowNumber; // Zero Indexed
  public int colNumber; // Zero Indexed
  public int colCount = 4;
  public int rowCount = 4;
  public string AnimName;
  public int totalCells = 4;
  public int fps = 10;
  
  private Vector2 offset;

  GameObject go;
  InputManager im;
  PlayerInputs pi;
  public int EndRow;
  public int auxRow;
  bool sw=true;
  void Start() {
    auxRow = rowNumber;

    // The parent must carry InputManager and PlayerInputs, so this component has to sit on a child
    // object.
    go = this.transform.parent.gameObject;
    im = go.GetComponent<InputManager>();
    pi = go.GetComponent<PlayerInputs>();
  }

  void Update() {
    SetSpriteAnimation(colCount, rowCount, colNumber, totalCells, fps);
  }
  void SetSpriteAnimation(int colCount, int rowCount, int colNumber,
      int totalCells, int fps) {
    // The frame comes from global time, so every instance with the same fps shows the same frame;
    // the modulo below keeps it within totalCells.
    int index = (int)(Time.time * fps);
    // anim se activa en hit, jump y throw
    // para que cuando le des un golpe, no se pueda mover.
    if (AnimName == "attack" || AnimName == "jumpa" ||AnimName == "attack2" ||AnimName == "attack3" ||AnimName == "attack4") {
      im.isAnim = true;
    }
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
    // Rows are counted from the top of the sheet: with rowCount 4, auxRow 1 and vIndex 0, offsetY
    // = 0.75 - 0.25 = 0.5.
    float offsetY = (1.0f - auxSize.y) - (vIndex + auxRow) * auxSize.y;
    var auxOffset = new Vector2(offsetX, offsetY);

    renderer.material.SetTextureOffset("_MainTex", auxOffset);
    renderer.material.SetTextureScale("_MainTex", auxSize);

    // Atacar
    if (uIndex == colCount - 1 && index == totalCells - 2 && sw) {
        
        if (auxRow == EndRow) {
            auxRow = rowNumber;
            index = 0;
            
        } else {
            auxRow += 1; 
        }
        sw = false;
    }
    // The last cell ends the clip. Attack-type names send stopAttack and "hurt" sends EndHurt, and
    // input is released in either case. The index stays on this cell for a whole 1/fps period, so
    // the message repeats on every Update in that time.
    if (index == totalCells - 1) {
      if (AnimName == "attack" || AnimName == "jumpa" ||AnimName == "attack2" ||AnimName == "attack3" ||AnimName == "attack4") {
          if (go) {
              go.SendMessage("stopAttack");
              index = 0;

          }
      } else if (AnimName == "hurt") {
          if (go) {
              go.SendMessage("EndHurt");
              index = 0;
              auxRow = 0;
          }
      }
      im.isAnim = false;
    }
    else if (vIndex * colCount + uIndex != totalCells - 2)
    {
        // sw is re-armed once the cell that turned the row and the last cell are left.
        sw = true;
    }
  }
}
