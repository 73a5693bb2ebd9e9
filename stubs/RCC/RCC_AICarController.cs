// Stand-in for the car-controller package's driver: while it has a target the car turns to it and
// drives at it, speeding up by the engine's torque up to the car's maxspeed; without one it slows down.
using UnityEngine;

[RequireComponent(typeof(RCC_CarControllerV3))]
public class RCC_AICarController : MonoBehaviour
{
    public Transform targetChase;

    void FixedUpdate()
    {
        RCC_CarControllerV3 car = GetComponent<RCC_CarControllerV3>();
        Rigidbody body = GetComponent<Rigidbody>();
        float v = body.velocity.magnitude;
        float step = car.engineTorque / 50f * Time.deltaTime;
        if (targetChase)
        {
            Vector3 to = targetChase.position - transform.position;
            transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0f, to.z));
            v = System.Math.Min(v + step, car.maxspeed / 3.6f);
        }
        else
        {
            v = System.Math.Max(v - step, 0f);
        }
        body.velocity = transform.forward * v;
    }

    public void RestartParametrs()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
