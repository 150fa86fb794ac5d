/*
 * Drives a computer-controlled racing bike with a Rigidbody. Collision callbacks keep the inAir
 * and impulse flags current from objects tagged Ground or Ramp. Update samples the ground normal
 * under the bike with a downward raycast, and FixedUpdate uses the flags and that normal to tilt
 * objectToMove and push the body forward with a normal or boosted velocity change. AIDifficulty is
 * hooked to GameController.OnStart while the bike is enabled and rolls its speed and handling for
 * the race. Dead stops the body, and from then on FixedUpdate eases it toward a fixed pose instead
 * of driving it.
 */
using UnityEngine;

public class AIBike : MonoBehaviour {
    
    [Space(10)]
    [Header("Audio")]

    [SerializeField] Rigidbody rb;
    [SerializeField] bool inAir = false;
    [SerializeField] bool upsideDown;
    [SerializeField] bool impulse = false;

    [SerializeField] bool canMove;
    [SerializeField] float speed;
    [SerializeField] float boost;

    [SerializeField] Transform objectToMove;
    [SerializeField] float angleSpeed = 5f;
    [SerializeField] float groundDistOffset = 0.2f;

    [SerializeField] GameObject smoke;
    [SerializeField] GameObject dirt;
    /// <summary>
    /// Ground normal from the last raycast hit; it starts as zero and keeps its old value whenever
    /// the ray finds nothing.
    /// </summary>
    Vector3 toUpPos = Vector3.zero;

    Vector3 colNormal;

    /// <summary>
    /// Fixed rotation that a dead bike is eased toward in FixedUpdate.
    /// </summary>
    private Quaternion targetAngle = Quaternion.Euler(6.099f, -28.179f, -78.773f);

    bool dead;

    private void OnEnable()
    {
        GameController.OnStart += AIDifficulty;
        dead = false;
        smoke.SetActive(false);
    }

    private void OnDisable()
    {
        GameController.OnStart -= AIDifficulty;
    }
    /// <summary>
    /// Touching ground marks the bike grounded at normal speed, while a ramp also arms the boost
    /// for as long as contact lasts.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            inAir = false;
            impulse = false;
        }
        if (col.gameObject.tag == "Ramp")
        {
            inAir = false;
            impulse = true;
        }

    }

    void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            inAir = false;
            impulse = false;
        }
        if (col.gameObject.tag == "Ramp")
        {
            inAir = false;
            impulse = true;
        }
    }

    /// <summary>
    /// Leaving either surface marks the bike airborne and drops the boost, so impulse is true only
    /// between touching a Ramp and leaving it or touching Ground.
    /// </summary>
    void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            inAir = true;
            impulse = false;

        }
        if (col.gameObject.tag == "Ramp")
        {
            inAir = true;
            impulse = false;

        }

    }

    private void Update()
    {
        RaycastHit hit;
        Vector3 targetPos = objectToMove.position;

        // The ray is cast straight down in world space from the bike's origin, with no length
        // limit.
        if (Physics.Raycast(gameObject.transform.position, -Vector3.up, out hit))
        {
            targetPos = hit.point + (Vector3.up * .1f);
            toUpPos = hit.normal;
        }
    }

    void FixedUpdate()
    {

        // Time.deltaTime inside FixedUpdate returns the fixed step, so with a 0.02 s step each
        // tick closes 10% of the remaining turn.
        if (dead)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, targetAngle, Time.deltaTime * 5);
        }
        else
        {
            if (GameController.Instance.Playing)
            {
                if (!inAir)
                {
                   
                    dirt.SetActive(true);

                    // With upsideDown set, a grounded bike neither aligns nor accelerates; only
                    // the dirt effect turns on.
                    if (!upsideDown)
                    {
                       
                        objectToMove.up = Vector3.Slerp(objectToMove.up, toUpPos, angleSpeed * Time.deltaTime);

                        if (GameController.Instance.Playing)
                        {
                            if (!impulse)
                            {
                                // VelocityChange ignores mass and adds the full amount to velocity
                                // along world +z, so with speed 10 the z velocity rises by 10
                                // units/s on every tick the bike is grounded.
                                rb.AddForce(Vector3.forward * speed, ForceMode.VelocityChange);

                            }
                            else
                            {
                                rb.AddForce(Vector3.forward * boost, ForceMode.VelocityChange);
                            }
                        }

                    }
                }
                if (inAir)
                {
                    dirt.SetActive(false);

                    // High in the air the bike pitches at 500 degrees per second about its x axis;
                    // below y 2 it instead levels out toward the last ground normal.
                    if (transform.position.y > 2)
                    {
                        transform.Rotate(500 * -Time.deltaTime, 0, 0);
                    }
                    else
                    {
                        objectToMove.up = Vector3.Slerp(objectToMove.up, toUpPos, angleSpeed * Time.deltaTime);

                    }
                }
            }

        }
    }

    public void Dead()
    {
        // Velocities and rotation are zeroed before dead is set, so the lerp in FixedUpdate starts
        // from an upright pose, and speed 0 stops any forward push until AIDifficulty runs again.
        transform.eulerAngles = Vector3.zero;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        transform.rotation = Quaternion.identity;
        speed = 0;
        dead = true;
        smoke.SetActive(true);
    }

    void AIDifficulty()
    {
        // The int overload excludes the upper bound, giving a whole number from 4 to 7.
        angleSpeed = Random.Range(4, 8);
        groundDistOffset = Random.Range(0.1f, 0.4f);

        // bonus speed for staying atop the podium - max of 25% speed boost
        float multiplier = 1f;
        // Each race without a bike upgrade adds 5%: 3 races give 1.15, and 5 or more hit the 1.25
        // cap.
        if (PersistenceEngine.Instance.RacesWithoutUpgradingBike > 0)
        {
            multiplier = Mathf.Min(1f + (PersistenceEngine.Instance.RacesWithoutUpgradingBike * 0.05f), 1.25f);
        }

        // Example: CurrSpeed 10, a roll of 1.0 and multiplier 1.15 give speed 11.5 and boost
        // 17.25, since boost is always 1.5 times speed.
        speed = UpgradeManager.Instance.CurrSpeed * (Random.Range(0.8f, 1.05f) * multiplier);
        boost = speed * 1.5f;
    }
}
