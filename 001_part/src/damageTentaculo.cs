/*
 * Holds only a damagePower value, 2 unless set per object.
 */
using UnityEngine;

public class damageTentaculo : MonoBehaviour {
	
	public int damagePower = 2;
	
}
