using UnityEngine;

/// <summary>
/// Places the wheel mesh from a raycast along the collider's suspension and spins it from the
/// collider's rpm.
/// </summary>
[System.Serializable]
public class WheelAlignment_Script : MonoBehaviour
{

/*
This script places the wheel according to the length of the suspension and if there is no ground to hit it stops the wheel at the lowest point of the suspension. 
It also stores the rotation value that it applies to the wheel and if the wheel is on the ground or not.
*/
    
    public WheelCollider CorrespondingCollider;
    public GameObject SlipPrefab;
    public ParticleEmitter slipEmitter;
    
    private float RotationValue = 0.0f;
    private bool onGround = true;
    private WheelHit CorrespondingGroundHit;
    [System.NonSerialized]
    public static Vector3 moveDist = new Vector3(0, 0, 0);


    void Update()
    {
        onGround = false;
        if(slipEmitter)
            slipEmitter.emit = false;

        RaycastHit hit;
        Vector3 wheelPosition = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center); // center
        
        Vector3 oldPosition = transform.position;
        // The ray spans suspension plus radius, so it still reaches the ground at full extension.
        if(Physics.Raycast(wheelPosition, -CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius))
        {   
            // The wheel centre sits one radius above the hit point.
            transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);     
            onGround = true;   
        }
        else
        {
            // With no ground hit, the wheel hangs at full suspension extension.
            transform.position = wheelPosition - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
        }
        
        // moveDist is static and shared by every wheel, so the last wheel updated sets it. Only
        // horizontal movement is kept.
        moveDist = oldPosition - transform.position;
        moveDist.y = 0;
        
        transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);
        // rpm * 6 converts revolutions per minute to degrees per second (360 / 60).
        RotationValue += CorrespondingCollider.rpm * 6 * Time.deltaTime;    
                    
        WheelHit groundHit;
        CorrespondingCollider.GetGroundHit(out groundHit);
        //this condition if comparing the slip values to 2 degrees with emits in the particle
        if(Mathf.Abs(groundHit.sidewaysSlip) > 2)
        {
            if(slipEmitter)
                slipEmitter.emit = true;
        }
    }

    public float GetRotationValue()
    {
        return RotationValue;
    }
    
    public bool IsOnGround()
    {
        return onGround;
    }
}
