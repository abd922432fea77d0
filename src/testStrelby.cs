/*
 * Logs this object's name to the console whenever it collides with something.
 */
using UnityEngine;

public class testStrelby : MonoBehaviour
{
	void Start ()
    {
	}
	
	void Update ()
    {
		
	}

    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log(name);
    }
}
