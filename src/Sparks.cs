/*
 * Destroys this spark effect after 5 s and stops its emission once it is unparented or once 1 s
 * has passed since Start.
 */
using UnityEngine;

public class Sparks : MonoBehaviour
{
    float startTime;
	// Use this for initialization
	void Start ()
    {
        Destroy(gameObject,5);
        startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(!transform.parent)
        {
            var sparkSystem = gameObject.GetComponent<ParticleSystem>().emission;
            sparkSystem.rate = 0;
        }
        if(Time.time>startTime+1)
        {
            var sparkSystem = gameObject.GetComponent<ParticleSystem>().emission;
            sparkSystem.rate = 0;
        }
	}
}
