using UnityEngine;

[System.Serializable]
public class Billboard : MonoBehaviour {

	private Vector3 v;
	
	private Quaternion oldRot;
	
	void Awake()
	{
		oldRot = transform.localRotation;
	}

	//The game object with this script attatched will always point towards the camera
	//Useful for HUD elements
	void Update () {
		
		//Look at camera (position in space is subtracted from camera to find relative position  
		v = Camera.main.transform.position - transform.position;
		
		// Points the local forward axis at Camera.main every frame. This needs a camera tagged
		// MainCamera.
		transform.LookAt(Camera.main.transform);
	}
}
