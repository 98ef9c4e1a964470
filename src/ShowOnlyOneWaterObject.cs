/*
 * Shows one of two water renderers: entering this object's trigger shows the near one and hides
 * the far one, and leaving reverses it; Awake applies the starting state.
 */
using UnityEngine;

[System.Serializable]
public class ShowOnlyOneWaterObject : MonoBehaviour {
	
	public GameObject nearWaterObject;
	public GameObject farWaterObject;
	
	public bool near = false;
	
	public virtual void  Awake (){
		UpdateVisibility();
	}
	
	// ENTER TRIGGER
	public virtual void  OnTriggerEnter (){
		near = true;
		UpdateVisibility();
	}
	
	// EXIT TRIGGER
	public virtual void  OnTriggerExit (){
		near = false;
		UpdateVisibility();
	}
	
	// UPDATE VISIBILITY
	public virtual void  UpdateVisibility (){
		nearWaterObject.renderer.enabled = near;
		farWaterObject.renderer.enabled = !near;
	}
}
