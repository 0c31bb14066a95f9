/*
 * Jitters the camera each LateUpdate by a random x/y offset up to shakeIntesity, which other
 * scripts set and which decays by one per second, clamped to 0 to 1.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public bool startShake;
    public float shakeIntesity;
    int index;

    Vector3 startPos;

    void LateUpdate()
    {

        if (startShake)
        {
            startPos = transform.position;
            startShake = false;
        }
        shakeIntesity -= (Time.deltaTime);
        shakeIntesity = Mathf.Clamp(shakeIntesity,0,1);
        RandomLerp();
}
    void RandomLerp()
    {
        transform.position = Vector3.Lerp(startPos, transform.position + new Vector3(Random.Range(-shakeIntesity, shakeIntesity), Random.Range(-shakeIntesity, shakeIntesity), -10),1);
    }
}
