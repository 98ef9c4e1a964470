/*
 * Makes this object trail the static trans smoothly. While bReady is set, Update pushes the
 * target's position and rotation into ten-entry rolling buffers and averages them, and LateUpdate
 * applies the result, tilted ten degrees about local x.
 */
using UnityEngine;
using System.Collections;


public class CameraFollow : MonoBehaviour 
{
	public static Transform trans;
	private Vector3 curAvgPos;
	private Quaternion curAvgRot;
	private ArrayList frames = new ArrayList();
	private ArrayList framesRot = new ArrayList();
	public static bool bReady = false;
	
	void Start()
	{
		// Starts both buffers with zero vectors and identity rotations, so early averages are
		// pulled toward the origin: one sample at (10,0,0) averages to (1,0,0).
		for(int i=0; i<10; ++i)
		{
			frames.Add(new Vector3(0f,0f,0f));
			framesRot.Add(Quaternion.identity);
		}
	}
	
	void Update()
	{
		if(bReady)
		{
			curAvgPos = UpdatePositionAverage();
			curAvgRot = UpdateRotationAverage();
		}
	}
	
	void LateUpdate()
	{
		if(bReady)
		{
			transform.position = curAvgPos;
			transform.rotation = curAvgRot;
			transform.Rotate(10f,0f,0f);
		}
	}
	
	
	Vector3 UpdatePositionAverage()
	{
		
		// Removing the oldest entry before adding the newest keeps the count at ten.
		frames.RemoveAt(0);
		frames.Add(trans.position);
		
		Vector3 avg = new Vector3(0f,0f,0f);
		for(int i=0; i<frames.Count; ++i)
		{
			avg	+= (Vector3)frames[i];
		}
		avg.x /= frames.Count;
		avg.y /= frames.Count;
		avg.z /= frames.Count;
		// Offsets the average 1.5 units behind the target and 0.5 above it, along the target's
		// current axes.
		avg -= trans.forward*1.5f;
		avg += trans.up*0.5f;
		
		return avg;
	}
	
	
	Quaternion UpdateRotationAverage()
	{
		
		framesRot.RemoveAt(0);
		framesRot.Add(trans.rotation);
		
		Quaternion avg = Quaternion.identity;
		Quaternion quat = Quaternion.identity;
		for(int i=0; i<frames.Count; ++i)
		{
			 quat = (Quaternion)framesRot[i];
			avg.x+=quat.x;
			avg.y+=quat.y;
			avg.z+=quat.z;
			avg.w+=quat.w;
		}
		avg.x /= framesRot.Count;
		avg.y /= framesRot.Count;
		avg.z /= framesRot.Count;
		avg.w /= framesRot.Count;
		
		return avg;
	}	

}
