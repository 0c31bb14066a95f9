/*
 * Starts this particle system's emission at its parent's speed times 100, then lowers it by 5000
 * per second and detaches from the parent once it reaches zero.
 */
using UnityEngine;

public class Gibs : MonoBehaviour
{
    ParticleSystem system;

	// Use this for initialization
	void Start ()
    {
        system = gameObject.GetComponent<ParticleSystem>();
        if (transform.parent)
        {
            system.emissionRate = transform.parent.GetComponent<Rigidbody2D>().velocity.magnitude * 100;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        system.emissionRate -= Time.deltaTime * 5000;
        if(system.emissionRate<=0)
        {
            transform.parent = null;
        }
	}
}
