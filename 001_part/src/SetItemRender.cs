/*
 * Shows the renderer of an ItemRegular or ItemGeneral object while it stays inside this trigger,
 * and hides it on exit.
 */
using UnityEngine;

public class SetItemRender : MonoBehaviour {
	public bool renderTrue;

	void OnTriggerStay(Collider obj)
	{
		if(obj.name=="ItemRegular" || obj.name=="ItemGeneral")
		{
			obj.renderer.enabled=true;
		}
	}

	void OnTriggerExit(Collider obj)
	{
		if(obj.name=="ItemRegular" || obj.name=="ItemGeneral")
		{
			obj.renderer.enabled=false;
		}
	}
}
