/*
 * Drives a computer-controlled ball toward the nearest other Player-tagged object. Each frame it
 * finds the players again, aims its pointer triangle at the target, and rolls and pushes toward
 * it. It jumps when the target is above and dashes along the pointer when within 7 units.
 * Collision callbacks restore the air jump and dash and pass the last object touched to the
 * pointer's RespawnScript. Falling below y -50 marks the pointer dead, spawns a colored explosion,
 * shakes the camera and destroys this ball.
 */
using UnityEngine;

public class AI : MonoBehaviour
{
    GameObject[] players;
    GameObject pointer;
    Rigidbody2D rigid;
    bool inAir, inAirDash;
    bool hasJumped, hasDashed;
    float jumpPower = 400;
    public bool stunned;
    bool isStunned;
    float targetDist;
    float cooldown;
    float jumpCooldown;
    float timeStamp;
    float stunTimer;
    int flashIndex;
    float flashTimer;
    string lastHit;
    Color color;

    // Use this for initialization
    void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        // The pointer is found by this object's name plus " Triangle", so a ball named Red uses
        // Red Triangle.
        pointer = GameObject.Find(name + " Triangle");
        rigid = gameObject.GetComponent<Rigidbody2D>();
        // FlashColor restores this cached color after each white flash, and the death explosion is
        // tinted with it.
        color = gameObject.GetComponent<Renderer>().material.color;
    }

    // Update is called once per frame
    void Update()
    {
        // stunned is a one-shot request set from outside; it becomes isStunned and restarts the
        // flash count at 0.
        if (stunned)
        {
            isStunned = true;
            flashIndex = 0;
            stunned = false;
            Debug.Log("Stunned!");
        }
        FlashColor();
        // Players are looked up every frame so respawned or destroyed balls are picked up.
        players = GameObject.FindGameObjectsWithTag("Player");
        GameObject target = NearestPlayer(); //target is the nearest player
        if (target)
        {
            targetDist = (target.transform.position - transform.position).magnitude;
        }
        if (pointer && target)
        {
            pointer.transform.position = transform.position;
            // The pointer's up axis faces the target, so the Translate below puts it one unit
            // toward the target and the dash follows that direction.
            pointer.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, 1), -(transform.position - target.transform.position));
        }
        pointer.transform.Translate(Vector3.up);

        // Drive is skipped while spin is 500 or more either way, which caps rolling speed.
        if (target && rigid.angularVelocity < 500 && rigid.angularVelocity > -500 && !isStunned)
        {
            // The ball only chases when the target is no more than 4 units below it.
            if (target.transform.position.y - transform.position.y > -4)
            {
                if (transform.position.x - target.transform.position.x > 0)
                {
                    rigid.AddTorque((Time.deltaTime) * 500);
                }
                else
                {
                    rigid.AddTorque((Time.deltaTime) * -500);
                }
                // Horizontal push toward the target is scaled by deltaTime, for example 500 *
                // 0.016 = 8 per frame at 60 fps.
                rigid.AddForce(new Vector2((target.transform.position.x - transform.position.x), 0).normalized * (Time.deltaTime * 500));

            }
        }
        // A dash counts as airborne at once, but a jump only after 0.3 s without contact, so brief
        // bounces do not use the air jump.
        if (!rigid.IsTouchingLayers())
        {
            inAirDash = true;
            if (timeStamp < Time.time - 0.3f)
            {
                inAir = true;
            }
        }
        if (target)
        {
            if (target.transform.position.y - transform.position.y > 2 && !hasJumped && jumpCooldown < Time.time && !isStunned)
            {
                jumpCooldown = Time.time + 0.5f;
                // Vertical velocity is zeroed first so the jump height does not depend on falling
                // speed.
                rigid.velocity = new Vector2(rigid.velocity.x, 0);
                rigid.AddForce(Vector2.up * jumpPower);
                // Ground jumps leave hasJumped false; one air jump is allowed until the next
                // contact.
                if (inAir)
                {
                    hasJumped = true;
                }
            }
        }
        if (targetDist < 7 && !hasDashed && cooldown < Time.time && !isStunned) //dash when near a player
        {
            rigid.AddForce(50 * (pointer.transform.position - transform.position).normalized, ForceMode2D.Impulse);
            cooldown = Time.time + 1.5f;
            if (inAirDash)
            {
                hasDashed = true;
            }
        }

        // Drag is 5 for the first 0.5 s after a dash, since cooldown is set 1.5 s ahead; a dash at
        // t=10 gives drag until t=10.5.
        if (cooldown - 1 > Time.time)
        {
            rigid.drag = 5;
        }
        else
        {
            rigid.drag = 0;
        }

        if (transform.position.y < -50)
        {
            pointer.GetComponent<RespawnScript>().dead = true;
            GameObject explosion = Instantiate(Resources.Load("DeathExplosion"), transform.position, Quaternion.LookRotation(new Vector3(0, 0, 1), -transform.position)) as GameObject;
            explosion.GetComponent<ParticleSystem>().startColor = color;
            Camera.main.GetComponent<CameraShake>().shakeIntesity = 0.5f;
            Destroy(gameObject);
       
        }
    }

    /// <summary>
    /// Returns the closest non-null player other than itself by straight distance, or null if there
    /// is none.
    /// </summary>
    GameObject NearestPlayer()
    {
        float closestDist = 1000000000f;
        GameObject closestPlayer = null;

        for (int i = 0; i < players.Length; i++)
        {
            RaycastHit2D info = Physics2D.Raycast(transform.position, (transform.position - players[i].transform.position).normalized, 5);
            Debug.DrawRay(transform.position, (players[i].transform.position - transform.position));
            if (players[i])
            {
                if ((players[i].transform.position - transform.position).magnitude < closestDist && players[i] != gameObject)
                {
                    closestDist = (players[i].transform.position - transform.position).magnitude;
                    closestPlayer = players[i];
                }
            }
        }
        return closestPlayer;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Any collision, including terrain, becomes the recorded killer.
        lastHit = col.gameObject.name;
        pointer.GetComponent<RespawnScript>().killer = lastHit;
    }

    void OnCollisionStay2D(Collision2D col)
    {
        inAir = false;
        hasJumped = false;
        hasDashed = false;
        timeStamp = Time.time;
    }

    /// <summary>
    /// flashIndex rises every 0.1 s; between steps even indices show white and odd ones the cached
    /// color, and the stun ends at index 7.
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
