// Stand-in for the car-controller package's camera: it follows the player's car.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public Vector3 offset = new Vector3(0f, 5f, -10f);
    GameObject playerCar;

    public void SetPlayerCar(GameObject car)
    {
        playerCar = car;
    }

    void LateUpdate()
    {
        if (playerCar)
        {
            transform.position = playerCar.transform.position + playerCar.transform.rotation * offset;
            transform.rotation = playerCar.transform.rotation;
        }
    }
}
