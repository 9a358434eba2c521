using System.Collections.Generic;
using UnityEngine;

public class PlayerInputs : MonoBehaviour {
  public static PlayerInputs SharedInstance;          // read: SaveStoreUpgrade.cs:49
  public GameManager _gameManager;                    // read: ClickCarrot.cs:184,244 (._gameManager.ShowCarrot(false))
  public List<GameObject> carrots;                    // .Count, [i].name, .RemoveAt(0)
  public List<GameObject> secundaryCarrots;           // .RemoveAt(0)
  public List<GameObject> weapons;                    // .Count, [i] get/set (GameObject), .name
  public List<GameObject> weapons2;                   // .Count, [i] get/set, .name, .GetComponent<BasicWeaponBehaviour>()
  public bool isAttack, isDie, isHurt, isIdle, isJump, isRangeAttack, inStairs; // read only
  public bool activateRunner;                         // read + write (Runner.cs)
  public string lookingDirection;                     // "left"/"right": read 12, write 4
  public string stairOri;                             // write only (Stairs.cs:22,28)
  public int pathState;                               // read: != 1
  public float speed;                                 // read: Input.GetAxisRaw(..) * pi.speed
  public float currentSpeedX;                         // read into float
  public GameObject plataform;                        // write only (Runner.cs:53,99)
  public int getWeaponDamage() => 0;                  // 23 calls, result assigned to int
  public float GetCarrotTime() => 0;                  // ClickCarrot.cs:118 -> float field
  public void AssingRange() {}
  public void AssingWeapon() {}
  public void CancelAttack() {}
  public void DestroyCarrot() {}
  public void GetBasicCarrot() {}
  public void RemoveWeapon() {}
  public void UnparentRunner() {}
  public void UpdateUpgrade() {}
  public void setMachete() {}
  public void setPunch() {}
}
