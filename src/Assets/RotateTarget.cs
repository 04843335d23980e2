/*
 * Each frame, turns the parent to face the Player-tagged object and spins this object 360°/s about
 * its local z axis.
 */
using UnityEngine;

public class RotateTarget : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        this.transform.parent.LookAt(GameObject.FindGameObjectWithTag("Player").transform);
        this.transform.Rotate(new Vector3(0f, 0f, 360f) * Time.deltaTime);
    }
}
