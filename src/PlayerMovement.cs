using UnityEngine;

/// <summary>
/// Human control for the four colored players, picking input axes by object name; disables itself
/// when an AI is also attached.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    string xAxis, RStickX, RStickY, jump, dash, triName;
    string playerColor;
    string lastHit;
    GameObject pointer;
    Rigidbody2D rigid;
    float jumpPower = 400;
    bool inAir, inAirDash;
    bool hasJumped, hasDashed;
    bool isStunned;
    public bool stunned;
    float stunTimer;
    float timeStamp;
    float cooldown;
    int flashIndex;
    float flashTimer;
    Color color;

    // Use this for initialization
    void Start()
    {
        // The name must be one of the four colors, or the input names and pointer stay null and
        // Update fails.
        switch (name)
        {
            case "Blue":
                xAxis = "Horizontal1";
                RStickX = "RStickX1";
                RStickY = "RStickY1";
                jump = "Jump1";
                dash = "Dash1";
                triName = "Blue Triangle";
                break;

            case "Red":
                xAxis = "Horizontal2";
                RStickX = "RStickX2";
                RStickY = "RStickY2";
                jump = "Jump2";
                dash = "Dash2";
                triName = "Red Triangle";
                break;

            case "Green":
                xAxis = "Horizontal3";
                RStickX = "RStickX3";
                RStickY = "RStickY3";
                jump = "Jump3";
                dash = "Dash3";

                triName = "Green Triangle";
                break;
            case "Yellow":
                xAxis = "Horizontal4";
                RStickX = "RStickX4";
                RStickY = "RStickY4";
                jump = "Jump4";
                dash = "Dash4";
                triName = "Yellow Triangle";
                break;
            default:
                Debug.Log("There is a player script on something that's not a player");
                break;
        }

        rigid = gameObject.GetComponent<Rigidbody2D>();
        pointer = GameObject.Find(triName);
        color = gameObject.GetComponent<Renderer>().material.color;
        if (gameObject.GetComponent<AI>())
        {
            enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(stunned)
        {
            isStunned = true;
            flashIndex = 0;
            stunned = false;
            Debug.Log(" Player Stunned!");
        }
        FlashColor();
        // Blue aims with the mouse cursor object; the others aim with their right stick, Y
        // inverted to match screen up.
        if (name == "Blue") //This pointer controls the player pointer rotation
        {
            pointer.transform.position = transform.position+new Vector3(0,0,-1);
            pointer.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 1), GameObject.Find("Cursor").transform.position - transform.position); //this math calculates the rotation in the scene view and sets the players pointer
            pointer.transform.Translate(Vector2.up, Space.Self);
        }
        else
        {
            pointer.transform.position = transform.position +(new Vector3(0,0, -1));
            pointer.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 1), (new Vector3(Input.GetAxis(RStickX), -Input.GetAxis(RStickY), -1)).normalized); //this math calculates the rotation in the scene view and sets the players pointer

            pointer.transform.Translate(Vector2.up, Space.Self);
        }
        // Input is ignored while the spin is at or beyond 500 either way or while stunned.
        if (rigid.angularVelocity < 500 && rigid.angularVelocity > -500 && !isStunned)
        {
            rigid.AddTorque(Input.GetAxis(xAxis) * (Time.deltaTime) * -500);
            rigid.AddForce(Vector2.left * Input.GetAxis(xAxis) * (Time.deltaTime * -500)); //However the velocity is still changeable in the air
        }
        if (!rigid.IsTouchingLayers())
        {
            inAirDash = true;
            if (timeStamp < Time.time - 0.3f) //used so the player doesnt get multi jumps from clipping terrian and also so they can get dashes leaving the ground
            {
                inAir = true;
            }
        }
        // Ground jumps are unlimited; only a jump made 0.3 s or more after leaving the ground uses
        // up hasJumped.
        if (Input.GetButtonDown(jump) && !hasJumped && !isStunned)
        {
            rigid.velocity = new Vector2(rigid.velocity.x, 0); //sets velocity to 0 so the jump is consistant
            rigid.AddForce(Vector2.up * jumpPower);
            if (inAir)
            {
                hasJumped = true; // sets hasJumped to true in the air
            }
        }
        // The dash trigger counts past 0.3; dashes are spaced 1.5 s apart and one made off the
        // ground uses up hasDashed.
        if (Input.GetAxis(dash) > .3f && !hasDashed && cooldown < Time.time && !isStunned)
        {
            rigid.AddForce(50 * (pointer.transform.position - transform.position).normalized, ForceMode2D.Impulse);
            cooldown = Time.time + 1.5f;
             if (inAirDash)
             {
                hasDashed = true; // sets hasDashed to true in the air
             }
        }

        // Drag 5 for the first 0.5 s after a dash slows the body after the impulse.
        if (cooldown - 1 > Time.time)
        {
            rigid.drag = 5;
        }
        else
        {
            rigid.drag = 0;
        }

        if (transform.position.y < -50) //if falls below 50, destroy game object and instantiate explosion
        {
            pointer.GetComponent<RespawnScript>().dead = true;
            GameObject explosion = Instantiate(Resources.Load("DeathExplosion"), transform.position, Quaternion.LookRotation(new Vector3(0, 0, 1), -transform.position)) as GameObject;
            explosion.GetComponent<ParticleSystem>().startColor = color;
            Camera.main.GetComponent<CameraShake>().shakeIntesity = 0.5f; //Camera shake ripple
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// Any contact becomes the name credited if this body falls next.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col)
    {
        lastHit = col.gameObject.name;
        pointer.GetComponent<RespawnScript>().killer = lastHit;
        
    }

    void OnCollisionStay2D(Collision2D col)
    {
        inAir = false; // used to reset the avilibilty of double jumps when grounded
        hasJumped = false;
        hasDashed = false;
        timeStamp = Time.time;
    }

    /// <summary>
    /// Every 0.1 s flashIndex advances; even indices white, odd base color; stun clears at 7, about
    /// 0.7 s.
    /// </summary>
    void FlashColor()
    {
        if (Time.time > flashTimer)
        {
            flashTimer = Time.time + .1f;
            flashIndex += 1;
        }
        else if (flashIndex == 0 || flashIndex == 2 || flashIndex == 4 || flashIndex == 6)
        {
            gameObject.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.white * 1);
            gameObject.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
        }
        else
        {
            gameObject.GetComponent<Renderer>().material.SetColor("_EmissionColor", color);
            gameObject.GetComponent<Renderer>().material.SetColor("_Color", color);
        }
        if (flashIndex >= 7)
        {
            isStunned = false;
        }
    }
}
