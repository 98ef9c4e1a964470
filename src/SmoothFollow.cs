/*
 * Keeps the camera behind and above a target, easing its yaw and height toward the target's each
 * frame rather than snapping.
 */
using UnityEngine;
 
// Place the script in the Camera-Control group in the component menu
[AddComponentMenu("Camera-Control/Smooth Follow")]
[System.Serializable]
public class SmoothFollow : MonoBehaviour 
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    
    void LateUpdate()
    {
        // With no target assigned, the camera is left where it is.
        if(!target)
            return;
            
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;
                
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;
                    
        // The lerp factor is damping times frame time: 3 × 1/60 s moves 5% of the remaining angle
        // per frame. LerpAngle takes the short way around 360°.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
                    
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);            
                
        transform.position = target.position;
                
        // Steps back along the eased yaw only, so the target's pitch and roll do not tilt the
        // offset.
        transform.position -= currentRotation * Vector3.forward * distance;  
                    
        // Replaces the height with the eased one before aiming at the target.
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt (target);
        
    }
}
