/*
 * Spins the attached RectTransform each frame by SpeedVector, taken as Euler degrees per second
 * about each axis.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIRotateIndicator : MonoBehaviour
{
    public Vector3 SpeedVector;
    private RectTransform rt;

    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    void Update()
    {
        rt.Rotate(SpeedVector * Time.deltaTime);
    }
}
