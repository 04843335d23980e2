using UnityEngine;


public class CheckIfGrounded : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
  
    }
}
