/*
 * Handles a ball's collision effects. Hitting another player pushes this ball away and shakes the
 * camera, and a fast hit adds gibs and stuns the other ball. Striking an obstacle fast adds
 * sparks, plus a sound at higher speed. speed comes from the last LateUpdate, so the callbacks see
 * the speed before the impact. Sparks are parented to this ball, follow its speed while contact
 * lasts and are released on exit.
 */
using UnityEngine;

public class PlayerScoring : MonoBehaviour
{
    CameraShake shakeScript;
    public GameObject sparksPrefab;
    public GameObject gibsPrefab;
    Rigidbody2D rigid;
    GameObject sparks, gibs;
    Vector2 velocityVector;
    float colForce = 200f, impactReductionModifier = 5;
    float speed;
    public AudioSource concrete;
    // Use this for initialization
    void Start()
    {
        // Only names outside the four colors do anything here, which is to log.
        switch (name)
        {
            case "Blue":
                break;

            case "Red":
                break;

            case "Green":
                break;
            case "Yellow":
                break;
            default:
                Debug.Log("There is a player script on something that's not a player");
                break;
        }
        shakeScript = Camera.main.GetComponent<CameraShake>();
        rigid = gameObject.GetComponent<Rigidbody2D>();
        // The integer Random.Range excludes its maximum, so spawn x is -10 to 9 and y is 7 to 9.
        transform.position = new Vector3(Random.Range(-10,10),Random.Range(7,10), 0);
    }

    void OnCollisionEnter2D(Collision2D col)
    {

        if (col.gameObject.tag == "Player")
        {
            // The push away from the other ball is scaled by 200 / 5 = 40 times the current speed;
            // 1 unit apart at speed 10 gives 400.
            rigid.AddForce((transform.position - col.transform.position) * colForce / impactReductionModifier * rigid.velocity.magnitude);

            if (speed > 1 && speed < 40)
            {
                // For example, speed 20 gives 0.1 * 20 / 5 = 0.4 shake.
                shakeScript.shakeIntesity = 0.1f * speed / impactReductionModifier; //makes camera shake according to the speed
            }
            if (speed > 5)
            {
                // Gibs are parented to the struck ball so Gibs can read that ball's velocity.
                gibs = Instantiate(gibsPrefab, col.transform.position, Quaternion.LookRotation(col.transform.position - transform.position), col.transform) as GameObject; //creates gibs on contact, the object is the gameobject you landed on
                if (col.gameObject.GetComponent<AI>())
                {
                    col.gameObject.GetComponent<AI>().stunned = true;
                }
                if (col.gameObject.GetComponent<PlayerMovement>())
                {
                    col.gameObject.GetComponent<PlayerMovement>().stunned = true;
                }
                switch (col.gameObject.name)
                {
                    case "Blue":
                        gibs.GetComponent<ParticleSystem>().startColor = Color.cyan;
                        break;
                    case "Red":
                        gibs.GetComponent<ParticleSystem>().startColor = new Color(1f, 0.33f, 0f);
                        break;
                    case "Green":
                        gibs.GetComponent<ParticleSystem>().startColor = new Color(0f, 1f, 0.42f);
                        break;
                    case "Yellow":
                        gibs.GetComponent<ParticleSystem>().startColor = Color.yellow;
                        break;
                    default:
                        Debug.Log("Not real");
                        break;
                }
            }
        }

        if (col.gameObject.tag == "Obstacle" && speed > 6)
        {
            if (speed > 10)
            {
                concrete = gameObject.GetComponent<AudioSource>();
                concrete.Play();
            }
            // For example, speed 8 gives an emission rate of 800 and a start speed of 80.
            sparks = Instantiate(sparksPrefab, col.contacts[0].point, Quaternion.LookRotation(new Vector3(0, 0, 1), rigid.velocity), transform) as GameObject; //creates sparks on contact, attached to this object
            var sparkSystem = sparks.GetComponent<ParticleSystem>().emission;
            sparkSystem.rate = speed * 100;
            sparks.GetComponent<ParticleSystem>().startSpeed = speed*10;
        }
    }
    void OnCollisionStay2D(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Player") && sparks)
        {
            var sparkSystem = sparks.GetComponent<ParticleSystem>().emission;
            // While contact lasts, the emission rate follows speed and is capped at 1000.
            sparkSystem.rate = Mathf.Clamp(speed * 100, 0, 1000);
            sparks.GetComponent<ParticleSystem>().startSpeed = speed;
        }
    }
    void OnCollisionExit2D(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Player") && sparks)
        {
            Destroy(sparks, 1);
            // Unparenting lets Sparks zero the emission during the final second before
            // destruction.
            sparks.transform.parent = null;
        }
    }
    void LateUpdate()
    {
        // These values are sampled after physics, for the next frame's collisions.
        speed = rigid.velocity.magnitude;
        velocityVector = rigid.velocity;
    }
}
