// Stands in for Realistic Car Controller: the car controller's speed (km/h, from how far the car moved in a frame),
// getting out of the car, the shared settings and the car camera's target.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float speed;
    Vector3 lastPosition;

    void Start()
    {
        lastPosition = transform.position;
    }

    void Update()
    {
        if (Time.deltaTime > 0)
        {
            speed = Vector3.Distance(transform.position, lastPosition) / Time.deltaTime * 3.6f;
        }
        lastPosition = transform.position;
    }

    public void GetOutOfCar()
    {
        enabled = false;
        speed = 0;
    }
}

public class RCC_Settings
{
    public static RCC_Settings Instance = new RCC_Settings();
    public bool useSteeringWheelForSteering;
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
}
