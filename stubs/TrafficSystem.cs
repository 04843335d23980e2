// Stands in for the traffic system asset: a spawner puts one copy of each of its vehicle prefabs at its own place
// and keeps them; the pedestrian walker is only turned on and off.
using System.Collections.Generic;
using UnityEngine;

public class TrafficSystemVehicleSpawner : MonoBehaviour
{
    public GameObject[] vehiclePrefabs;
    public List<GameObject> runTimeVehiclesSpawned = new List<GameObject>();

    void Start()
    {
        foreach (GameObject vehicle in vehiclePrefabs)
        {
            runTimeVehiclesSpawned.Add(Instantiate(vehicle, transform.position, transform.rotation));
        }
    }
}

public class PedestrianObject : MonoBehaviour
{
}
