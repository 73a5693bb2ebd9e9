// Stand-in for the car-controller package's car: its tuning and its speed in km/h.
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RCC_CarControllerV3 : MonoBehaviour
{
    public float maxspeed = 100f;
    public float engineTorque = 500f;
    public float maxEngineRPM = 7000f;

    public float speed
    {
        get { return GetComponent<Rigidbody>().velocity.magnitude * 3.6f; }
    }

    public void RestartParametrs()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
