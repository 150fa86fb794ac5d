/*
 * Drives the rider's rigidbody through a race. Update turns touch or Space input into held, tracks
 * airtime and casts a ray down for the ground normal. FixedUpdate applies forward impulses, in-air
 * flips, height-scaled gravity and the boost timers. Collision callbacks for objects tagged Ground
 * and Ramp set the floor, ramp, inAir and impulse flags that choose which forces FixedUpdate
 * applies. Game flow arrives through GameController, DeathCheck and store events hooked in
 * OnEnable: GameStart and ResetPlayer restore a clean state, dead starts a crash that ends by
 * raising OnCrash, and ChangeItem swaps in the chosen bike and rider prefabs.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public delegate void PlayerEvent();

    public static event PlayerEvent OnCrash;

    public static event PlayerEvent OnRequestGameStart;

    public static event PlayerEvent OnPickup;

    #region Private
    [SerializeField] private Rigidbody rb;

    /// <summary>
    /// Variable para que los controles funcXionen
    /// </summary>
    [SerializeField] private bool held;

    [SerializeField] private bool inAir;

    [SerializeField] private bool upsideDown;

    /// <summary>
    /// True while touching a Ramp; FixedUpdate then pushes with CurrBoost instead of CurrSpeed and
    /// adds a half-boost push even when nothing is held.
    /// </summary>
    [SerializeField] private bool impulse;

    /// <summary>
    /// Doubles the ground push while set; Boost sets it, BoostEnd and ResetPlayer clear it.
    /// </summary>
    [SerializeField] private bool boost;
    /// <summary>
    /// Makes the EndPos trigger start the end coroutine once per race; GameStart clears it again.
    /// </summary>
    [SerializeField] private bool scoreCalled;
    [SerializeField] private bool ramp;
    [SerializeField] private bool floor;

    /// <summary>
    /// Set in Update once the bike rises above y 8 and cleared by any Ground or Ramp contact;
    /// together with CanBoost and Perfect it fires Boost.
    /// </summary>
    public bool beenInAir;
    public bool Perfect;

    public bool Crash;

    /// <summary>
    /// Objeto que hará la rotación
    /// </summary>
    [SerializeField] private Transform objectToMove;

    /// <summary>
    /// Holds the y Euler angle before and after one flip step and their difference, used to count
    /// full rotations.
    /// </summary>
    [SerializeField] private float angledif;

    [SerializeField] private float angle1;

    [SerializeField] private float angle2;

    public Color gold, blue;

    public GameObject PerfParticlePos;
    public GameObject ParticlePos;

    #region Effects
    [SerializeField] private GameObject tireSmoke;
    [SerializeField] private GameObject smoke;
    [SerializeField] private GameObject speedLines;
    [SerializeField] private GameObject flames;
    [SerializeField] private GameObject PerfectLandingT;
    [SerializeField] private GameObject PerfectLandingP;
    [SerializeField] private GameObject LandingP;
    #endregion

    public GameObject currentModel;
    public GameObject currentRiderModel;

    /// <summary>
    /// Seconds left before another Boost is allowed; FixedUpdate counts it down and sets CanBoost
    /// once it reaches zero or below.
    /// </summary>
    private float CanBoostTime;

    private float boostTime;
    private Vector3 _revivePosition;
    #endregion

    #region Private2
    private Vector3 colNormal;

    /// <summary>
    /// Position at the previous physics step, used to measure speed.
    /// </summary>
    public Vector3 lastPosition;
    #endregion

    #region Serializables
    /// <summary>
    /// Angle stuff
    /// </summary>
    [SerializeField] private float angleSpeed = 5.0f;
    /// <summary>
    /// Posición del chasis
    /// </summary>
    [SerializeField] private Transform modelSpawnPos;
    [SerializeField] private Transform modelRiderSpawnPos;

    /// <summary>
    /// Lista de modelos disponibles
    /// </summary>
    [SerializeField] private GameObject[] BikeModels;
    [SerializeField] private GameObject[] RiderModels;

    [SerializeField] private Material GameMat;

    /// <summary>
    /// Offset del suelo
    /// </summary>
    [SerializeField] private float groundDistOffset = 0.2f;
    #endregion

    [SerializeField] private TextMeshProUGUI speedT;


    public Color finalColour;
    public bool CanBoost = true;
   /// <summary>
   /// Ground normal from the last downward raycast that hit; it keeps its old value when the ray
   /// hits nothing.
   /// </summary>
   Vector3 toUpPos = Vector3.zero;
    /// <summary>
    /// Rotation the bike eases toward while Crash is set; dead replaces it with offsets added to
    /// the current Euler angles.
    /// </summary>
    Quaternion targetAngle = Quaternion.Euler(6.099f, -28.179f, -78.773f);
    

    public Vector3 RevivePosition { get { return _revivePosition; } }

    private void Awake()
    {
        // GameController.Instance must already exist here, since this runs before OnEnable.
        transform.position = GameController.Instance._playerStartingPosition.position;
    }

    private void OnEnable()
    {
        GameController.OnStart += GameStart;
        GameController.OnReset += ResetPlayer;
        GameController.OnLose += dead;
        DeathCheck.OnCrash += dead;
        StoreItemController.OnSelect += ChangeItem;
        UnlockedPopUp.change += ChangeItem;
        // Calling ChangeItem on enable spawns the saved bike and rider at once instead of waiting
        // for a store event.
        ChangeItem();

    }

    private void OnDisable()
    {
        GameController.OnStart -= GameStart;
        GameController.OnReset -= ResetPlayer;
        GameController.OnLose -= dead;
        UnlockedPopUp.change -= ChangeItem;
        DeathCheck.OnCrash -= dead;
        StoreItemController.OnSelect -= ChangeItem;
    }

    /// <summary>
    /// First contact with Ground or Ramp counts as a landing: it spawns landing particles under
    /// ParticlePos, resets the rotation counter and clears beenInAir. On a Ramp gravity is switched
    /// off so the ramp push carries the bike, and OnCollisionExit switches it back on.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            Instantiate(LandingP, ParticlePos.transform.position, transform.rotation, ParticlePos.transform);
            RotationManager.Instance.ResetRotation();
            floor = true;
            inAir = false;
            impulse = false;
            beenInAir = false;

        }

        if (col.gameObject.tag == "Ramp")
        {
            Instantiate(LandingP, ParticlePos.transform.position, transform.rotation, ParticlePos.transform);
            RotationManager.Instance.ResetRotation();
            ramp = true;
            inAir = false;
            impulse = true;
            rb.useGravity = false;
            beenInAir = false;
        }
    }

    /// <summary>
    /// Reasserts the contact flags every physics step, so flags cleared when one collider is left
    /// are set again while another collider with the same tag is still touching.
    /// </summary>
    void OnCollisionStay(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            floor = true;
            inAir = false;
            impulse = false;
            beenInAir = false;
        }

        if (col.gameObject.tag == "Ramp")
        {
            ramp = true;
            inAir = false;
            impulse = true;
            beenInAir = false;
        }
    }

    private void OnCollisionExit(Collision col)
    {
        if (col.gameObject.tag == "Ground")
        {
            floor = false;
            impulse = false;
        }

        if (col.gameObject.tag == "Ramp")
        {
            ramp = false;
            impulse = false;
            rb.useGravity = true;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        switch (col.tag)
        {
            case "EndPos":
                // scoreCalled stops a second EndPos contact from starting end again.
                if (!scoreCalled)
                {
                    StartCoroutine("end");
                    scoreCalled = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Looks up the prefab whose name equals the saved choice; on a match the current model is
    /// destroyed and the prefab spawned under its spawn transform. If no name matches, the current
    /// model stays.
    /// </summary>
    void ChangeItem()
    {
        
        string Bike = PersistenceEngine.Instance.ChosenItem;
        for (int i = 0; i < BikeModels.Length; i++)
        {
            if(Bike == BikeModels[i].name)
            {
                Destroy(currentModel);
                currentModel = Instantiate(BikeModels[i], modelSpawnPos);
            }
        }

        string Rider = PersistenceEngine.Instance.ChosenRider;
        for (int i = 0; i < RiderModels.Length; i++)
        {
            if (Rider == RiderModels[i].name)
            {
                Destroy(currentRiderModel);
                currentRiderModel = Instantiate(RiderModels[i], modelRiderSpawnPos);
            }
        }

    }

    internal void GameReset()
    {
        ResetPlayer();
    }

    void ResetPlayer()
    {
        boost = false;
        inAir = false;
        upsideDown = false;

        smoke.SetActive(false);

        transform.eulerAngles = Vector3.zero;

        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        transform.rotation = Quaternion.identity;
        

        // Only a non-crash reset drops the bike to y 0.1 at its current x and z; this check must
        // come before Crash is cleared below.
        if (!Crash)
        {
            transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);
        }

        transform.rotation = Quaternion.identity;




        rb.isKinematic = false;

        Crash = false;

        boost = false;

        speedLines.SetActive(false);
        PerfectLandingT.SetActive(false);
        flames.SetActive(false);


        // GameMat is a shared material asset, so blacking its emission affects every renderer
        // using it.
        GameMat.SetColor("_EmissionColor", Color.black);

        // Resetting lastPosition keeps the first speed reading after a reset from counting the
        // jump to the new position.
        lastPosition = transform.position;
    }

    /// <summary>
    /// Leaves the menu, re-enables physics and re-arms the EndPos trigger, then runs the full
    /// ResetPlayer.
    /// </summary>
    void GameStart()
    {
        beenInAir = false;
        CanvasController.Instance.InMainMenu = false;

        rb.isKinematic = false;

        scoreCalled = false;

        GameController.Instance._raceOver = false;

        ResetPlayer();
    }

    void RaceEnd()
    {
        GameController.Instance._raceOver = false;
    }

    /// <summary>
    /// Reached from GameController.OnLose and DeathCheck.OnCrash; it stops the bike, shows smoke
    /// and hands off to the crash coroutine.
    /// </summary>
    void dead()
    {
        targetAngle = Quaternion.Euler(transform.eulerAngles.x + 6.099f, transform.eulerAngles.y + -35.179f, transform.eulerAngles.z + -78.773f);
        Crash = true;
        smoke.SetActive(true);

        rb.isKinematic = false;

        rb.velocity = Vector3.zero;
        StartCoroutine("crash");
    }


    private void Update()
    {
        if (GameController.Instance.Playing)
        {
            // Perfect is never set true inside this class, so a boost here depends on it being set
            // from outside.
            if (beenInAir && CanBoost && Perfect)
            {
                Boost();
                beenInAir = false;
            }

            if (transform.position.y > 8)
            {
                beenInAir = true;
            }

            #region Switch flow methods
            // held is true while any touch exists and false on the frame the first touch ends;
            // Space works the same way. Since this runs only while playing, held otherwise keeps
            // its last value.
            if (Input.touchCount > 0)
            {
                held = true;
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    held = false;
                
            }

            if (Input.GetKey(KeyCode.Space))
            {
                held = true;
            }

            if (Input.GetKeyUp(KeyCode.Space))
            {
                held = false;
            }
            #endregion

            if (!inAir && GameController.Instance._playing)
            {
                tireSmoke.SetActive(true);
            }

            // inAir turns true once neither floor nor ramp contact remains; only the collision
            // callbacks set it false again.
            if (!floor && !ramp)
            {
                inAir = true;
            }

            if (!held)
            {
                tireSmoke.SetActive(false);
                RotationManager.Instance.ResetRotation();
            }
        }

        #region Ground Rotation
        RaycastHit hit;

        Vector3 targetPos = objectToMove.position;

        // Ray from the bike's origin straight down; its hit normal is what FixedUpdate tilts
        // objectToMove toward.
        if (Physics.Raycast(gameObject.transform.position, -Vector3.up, out hit))
        {
            targetPos = hit.point + Vector3.up * 0.1f;

            

            toUpPos = hit.normal;


        }
        #endregion
    }

    private void FixedUpdate()
    {
        if (Crash)
        {
            // Inside FixedUpdate Time.deltaTime is the fixed step, so at 0.02 s each step covers
            // 10% of the remaining turn toward targetAngle.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetAngle, Time.deltaTime*5);
        }

        if (GameController.Instance._playing)
        {
            // Speed is the distance covered in one physics step, shown times 100 and rounded: 0.25
            // units per step displays "  25 Mph".
            float speed = (transform.position - lastPosition).magnitude;

            lastPosition = transform.position;

            speedT.text = "  " + Mathf.RoundToInt(speed * 100)+" Mph";

            #region X-Flow
            if (!inAir)
            {
                // Pushes act along world +Z, not the bike's facing, and are applied as impulses
                // every physics step.
                if (held)
                {
                    if (impulse)
                    {
                        rb.AddForce(Vector3.forward * UpgradeManager.Instance.CurrBoost, ForceMode.Impulse);
                    }

                    if (!impulse)
                    {
                        if (boost)
                        {
                            rb.AddForce(Vector3.forward * UpgradeManager.Instance.CurrSpeed*2, ForceMode.Impulse);
                        }
                        else
                        {
                            rb.AddForce(Vector3.forward * UpgradeManager.Instance.CurrSpeed, ForceMode.Impulse);
                        }
                    }

                }

                // On a ramp half of CurrBoost is added every step whether or not input is held, so
                // with CurrBoost 10 a held ramp push totals 15 per step.
                if (impulse)
                {
                    rb.AddForce(Vector3.forward * (UpgradeManager.Instance.CurrBoost / 2), ForceMode.Impulse);

                }


                
                if (!upsideDown && !inAir && floor)
                {
                    // Moves objectToMove's up toward the ground normal by an angleSpeed *
                    // deltaTime fraction, 10% per step with 5 and 0.02; this runs only on Ground,
                    // not on ramps.
                    objectToMove.up = Vector3.Slerp(objectToMove.up, toUpPos, angleSpeed * Time.deltaTime);
                }
            }
            #endregion

            #region Y-Flow
            if (inAir)
            {
                ProcessDynamicGravity();

                tireSmoke.SetActive(false);

                // Flips happen only above y 2: holding spins the bike at 400 degrees per second
                // about the world left axis, while letting go zeroes the rotation count and keeps
                // a slow 100 degrees per second turn.
                if (transform.position.y > 2)
                {
                    if (held && !floor && !ramp)
                    {
                        angle1 = gameObject.transform.rotation.eulerAngles.y;

                        transform.RotateAround(transform.position, Vector3.left, 400 * Time.deltaTime);

                        angle2 = gameObject.transform.rotation.eulerAngles.y;

                        angledif = angle2 - angle1;

                        // A rise of 179 or more in the y Euler angle within one step counts as one
                        // rotation; an equal drop is not counted.
                        if (angledif >= 179)
                        {
                            RotationManager.Instance.RotationCounter();
                        }
                    }
                    else
                    {
                        RotationManager.Instance.rotations = 0;

                        transform.RotateAround(transform.position, Vector3.left, 100 * Time.deltaTime);
                    }


                }

            }
            #endregion

            #region Boost
            if (CanBoostTime > 0)
            {
                CanBoostTime -= Time.deltaTime;
            }
            if(CanBoostTime <= 0)
            {
                CanBoost = true;
            }

            if (boostTime > 0) //Mientras el tiempo de cuánto tiempo estará el boost activo sea mayor que 0:
            {
                boostTime -= Time.deltaTime;

                // Once less than 2 of the 3 boost seconds remain, the Perfect Landing effect is
                // switched on again every step.
                if (boostTime < 2)
                {
                    PerfectLandingT.SetActive(true);   //Activar partículas de "Perfect Landing"
                }
            }
            

            // boostTime sits at or below zero whenever no boost runs, so BoostEnd runs every such
            // step and clears Perfect each time.
            if (boostTime <= 0)
            {
                BoostEnd();    //Desactivar efectos visuales.
            }
            #endregion
        }

        // After the race ends and outside the menu, CurrSpeed of velocity is added along +Z each
        // step, regardless of mass.
        if (GameController.Instance._raceOver && CanvasController.Instance.InMainMenu == false)
        {

            rb.AddForce(Vector3.forward * UpgradeManager.Instance.CurrSpeed, ForceMode.VelocityChange);
        }

        if(CanvasController.Instance.InMainMenu == true)
        {
            // Making the body kinematic in the menu freezes it against physics.
            rb.isKinematic = true;
        }
    }

    /// <summary>
    /// Anti-slingshot mechanism.
    /// </summary>
    void ProcessDynamicGravity()
    {
        float minGravity = 12.0f;
        float maxGravity = 35.0f;
        float reducer = 0.05f;

        // Gravity grows with height and is clamped to 12..35: at y 10 it is 12 * 1.5 = 18, at or
        // below y 0 it stays 12, and it reaches 35 near y 38. It sets the global Physics.gravity,
        // which keeps its last value after landing.
        Physics.gravity = -Vector3.up * Mathf.Clamp(minGravity * (1 + rb.position.y * reducer), minGravity, maxGravity);
    }

    public void Boost() //Boost activado
    {
        boost = true;

        CanBoost = false;

        // The boost lasts 3 seconds and the cooldown 4, leaving one second after a boost ends
        // before another may start.
        Instantiate(PerfectLandingP, PerfParticlePos.transform.position, transform.rotation, PerfParticlePos.transform);

        boostTime = 3f;   //El tiempo que durará el boost activado estará en 3 segundos.
        CanBoostTime = 4f; //El tiempo que el jugador tiene que esperar para volver a activar el boost estará en 4 segundos.

        speedLines.SetActive(true);   //Activar Partículas de "Líneas de Velocidad"
        PerfectLandingT.SetActive(true);   //Activar partículas de "Perfect Landing"
        flames.SetActive(true);
    }

    public void BoostEnd()
    {
        Perfect = false;
        boost = false;
        speedLines.SetActive(false); //Desactivar Partícula "Líneas de Velocidad"   
        PerfectLandingT.SetActive(false);    //Desactivar partícula "Perfect Landing"
        flames.SetActive(false);
    }

    IEnumerator end()
    {
        // Stops play at once, then waits a second before GameController ends the race.
        GameController.Instance._playing = false;

        yield return new WaitForSeconds(1f);

        GameController.Instance.RaceEnd();
    }

    IEnumerator crash()
    {
        // Going kinematic freezes the bike where it crashed, and FixedUpdate keeps turning it
        // toward targetAngle during the half-second wait before OnCrash is raised.
        rb.isKinematic = true;
        yield return new WaitForSeconds(0.5f);
        OnCrash();
    }
}
