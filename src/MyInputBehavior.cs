/*
 * Keeps one object alive across scene loads and passes its Unity lifecycle and mouse events to the
 * static MyInputCS. It also records the assigned camera's starting position, rotation and field of
 * view.
 */
using System;
using UnityEngine;
	
	public class MyInputBehavior : MonoBehaviour {
		public Camera cam;
		
		public static Action doLateInput;
		public Vector3 originalPos;
		public Quaternion originalRotation;
		public float originalFOV;

		
		void Awake( ) {
            DontDestroyOnLoad (this);
			MyInputCS.Awake();
			MyInputCS.SetCamera(cam);
			originalPos = cam.transform.position;
			originalRotation = cam.transform.rotation;
			originalFOV = cam.fieldOfView;
		}
		
		void Start( ) {	
			MyInputCS.Start();
		}
						
		void LateUpdate( ) {	
			// An optional hook that runs each frame before MyInputCS.Update.
			if ( doLateInput != null ) doLateInput();
			MyInputCS.Update();
		}				
		
		void OnMouseDown() {
			MyInputCS.OnMouseDown();
		}
		void OnMouseDrag() {
			MyInputCS.OnMouseDrag();
		}
		void OnMouseUp() {
			MyInputCS.OnMouseUp();
		}																				
	}
