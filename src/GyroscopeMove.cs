/*
 * Rotates the object every frame, after normal updates, to follow the device gyroscope's attitude
 * with its y component zeroed.
 */
using UnityEngine;

public class GyroscopeMove : MonoBehaviour
{
    private Gyroscope gyroscope;
    private Quaternion quatMult;
    private Quaternion quatMap;

    // Use this for initialization
    void Start()
    {
        gyroscope = Input.gyro;
        gyroscope.enabled = true;
        // (0,0,1,0) is a 180-degree turn about z, multiplied on the right of the mapped attitude.
        quatMult = new Quaternion(0, 0, 1, 0);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        quatMap = new Quaternion(gyroscope.attitude.x, 0, gyroscope.attitude.z, gyroscope.attitude.w);
        Quaternion quatFinal = quatMap * quatMult;
        transform.localRotation = quatFinal;
    }
}
