/*
 * Runs the player's water and jump behaviour. One fixed water height splits movement into over,
 * on-surface and under states, taken from trigger contact with objects tagged water and from the
 * player's y position. Each frame Update refreshes animator info, water state, fog and jump
 * timing, then swaps the on-screen buttons between a swimming set and a land set and sets the walk
 * animation. Q/E or the down/up buttons sink or rise the player at 4 units per second with heavy
 * drag, and rising is clamped at the water height. Collisions with Map objects track grounding,
 * and a downward raycast gates walking and jumping.
 */
using UnityEngine;

public class Swimming : MonoBehaviour {

    public bool isGround = true;
    private Rigidbody rb;

    private Animator anm;

    public AudioClip jumpSound;

    public AudioClip toucgWaterSound;

    public bool isOnWaterSurface;

    public bool isUnderWater;

    private bool isOverWater;

    public float lenth = 0.3f;

    private bool isStayAtWaterSurface;

    private AnimatorStateInfo info;

    private Transform player;

    private Controller controll;

    private ETCButton callJumperBt;

    private ETCButton atk;

    private ETCButton callCarBt;

    public bool isWalk;

    private bool isJumping;

    private VeicleControll car;

    private Transform water1;

    private Transform water3;

    private ETCButton upBt;

    private ETCButton downBt;

    private ETCButton jumpbt;

    private bool isStartJump;

    /// <summary>
    /// A single height shared by the water tops, the over/under test, the fog test and the rise
    /// clamp; changing it moves all of them together.
    /// </summary>
    private float curCollideWaterHeight = 26.8f;

    public float jump_timer_start;

    /// <summary>
    /// After a jump starts, further jumps are blocked until jump_timer_start has gathered this many
    /// seconds.
    /// </summary>
    private float jump_timer_end = 1.5f;

    public bool canMove = true;
    // Use this for initialization
    void Start()
    {
        water1 = ALNOZO.FD<Transform>("WaterTop1");
        water3 = ALNOZO.FD<Transform>("WaterTop3");
        // Both water tops are moved to the water height so they sit at the same level the state
        // checks use.
        water1.position = new Vector3(water1.position.x,curCollideWaterHeight,water1.position.z);
        water3.position = new Vector3(water3.position.x, curCollideWaterHeight, water3.position.z);
        rb = GetComponent<Rigidbody>();
        anm = GetComponent<Animator>();
        player = GetComponent<Transform>();
        controll = GetComponent<Controller>();
        upBt = ETCInput.GetControlButton("up");
        jumpbt = ETCInput.GetControlButton("jumpBt");
        downBt = ETCInput.GetControlButton("down");
        callCarBt = ETCInput.GetControlButton("callCar");
        callJumperBt = ETCInput.GetControlButton("jumperBtw");
        atk = ETCInput.GetControlButton("atkBt");
        car = ALNOZO.FDT<VeicleControll>("car");
        upBt.visible = false;
        downBt.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Read before Jump so its check for a playing jump state uses this frame's layer 0 info.
        info = anm.GetCurrentAnimatorStateInfo(0);
        // Water state is refreshed first because fog, the button sets and Jump all read it.
        UnderOrOverWater();
        UnderWaterFog();
        JumpTimer();
        Jump();
        if (isOnWaterSurface || isUnderWater)
        {
            upBt.visible = true;
            downBt.visible = true;
            callCarBt.visible = false;
            callJumperBt.visible = false;
            atk.visible = false;
            jumpbt.visible = false;
        }
        else
        {
            atk.visible = true;
            upBt.visible = false;
            downBt.visible = false;
            callCarBt.visible = true;
            callJumperBt.visible = true;
            jumpbt.visible = true;
        }

        // Walking needs canMove, a moved stick on Controller and the ground raycast; otherwise the
        // walk animation is turned off.
        if (canMove && GetComponent<Controller>().isStickMove && IsGroundMethod())
        {
            isWalk = true;
        }
        else
        {
            isWalk = false;
        }
        
        if (isWalk)
        {
            anm.SetBool("walk",true);
        }
        else
        {
            anm.SetBool("walk", false);
        }

        if (Input.GetKey(KeyCode.Q) || ETCInput.GetButton("down"))
        {
            // High drag damps the rigidbody's own motion while Translate moves the player
            // directly.
            rb.drag = 100;
            transform.Translate(-Vector3.up * 4.0f * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.E) || ETCInput.GetButton("up"))
        {
            // Below the water height the player rises; at or above it, y is snapped back to the
            // water height.
            if (transform.position.y < curCollideWaterHeight)
            {
                rb.drag = 100;
                transform.Translate(Vector3.up * 4.0f * Time.deltaTime);
            }
            else
                transform.position = new Vector3(transform.position.x,curCollideWaterHeight,transform.position.z);
        }

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "Map")
        {
            // Landing on a Map object while over water ends the swim animation.
            if (isOverWater)
            {
                anm.SetBool("swim", false);
            }
            isGround = true;
        }
    }
    void OnCollisionStay(Collision collision)
    {
        if (collision.transform.tag == "Map")
        {
            if (isOverWater)
            {
                // Resting on ground over water clears the water drag so normal physics returns.
                rb.drag = 0;
                anm.SetBool("swim", false);
            }
            isGround = true;
        }
    }
    void OnCollisionExit(Collision collision)
    {
        if (collision.transform.tag == "Map")
        {
            isGround = false;
        }
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("water"))
        {
            ALNOZO.PlaySoundOneShot(transform.GetComponent<AudioSource>(),toucgWaterSound);
            // Entering water snaps the player to the surface height and sets the flag that makes
            // UnderOrOverWater report on-surface.
            transform.position = new Vector3(transform.position.x,curCollideWaterHeight,transform.position.z);
            rb.drag = 100;
            anm.SetBool("swim", true);
            anm.SetBool("walk", false);
            isStayAtWaterSurface = true;
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.transform.CompareTag("water"))
        {
            anm.SetBool("swim", true);
            isStayAtWaterSurface = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "water")
        {
            // Leaving the surface: tell over from under by where the player now is.
            isStayAtWaterSurface = false;
            UnderOrOverWater();
            if (isOverWater)
            {
                rb.drag = 0;
            }
            if (isUnderWater)
            {
                rb.drag = 100;
                anm.SetBool("swim", true);
            }
        }
    }

    void UnderWaterFog()
    {
        if (isUnderWater)
        {
            // Under water, fog shows only while the main camera is below the water height;
            // otherwise density is 0.
            if (Camera.main.transform.position.y < curCollideWaterHeight)
            {
                RenderSettings.fogDensity = 0.025f;
            }
            else
            {
                RenderSettings.fogDensity = 0;
            }
        }
        else
        {
            RenderSettings.fogDensity = 0;
        }
    }

    void UnderOrOverWater()
    {
        // At exactly the water height neither height branch runs, so the earlier over/under flags
        // stay unless the surface flag applies.
        if (transform.position.y < curCollideWaterHeight)//UNDER
        {
            isUnderWater = true;
            isOverWater = false;
            isOnWaterSurface = false;
        }

        if (transform.position.y > curCollideWaterHeight)//OVER
        {
            isOverWater = true;
            isUnderWater = false;
            isOnWaterSurface = false;
        }

        // Surface contact overrides both height tests.
        if (isStayAtWaterSurface)//ON
        {
            isOnWaterSurface = true;
            isOverWater = false;
            isUnderWater = false;
        }
    }

    void JumpTimer()
    {
        if (isStartJump)
        {
            // Example: at 60 frames per second about 90 frames pass before the count reaches 1.5
            // and is reset to 0.
            jump_timer_start += Time.deltaTime;
            isJumping = true;

            if (jump_timer_start >= jump_timer_end)
            {
                isJumping = false;
                jump_timer_start = 0;
                isStartJump = false;
            }
        }
    }

    public bool IsGroundMethod()
    {
        Vector3 pos = player.position;
        RaycastHit hit;
        // The ray reaches half the capsule height plus lenth; with lenth 0.3 and height 2 it
        // checks 1.3 units down from the player's position.
        if (Physics.Raycast(pos, -Vector3.up, out hit, lenth + GetComponent<CapsuleCollider>().height / 2))
        {
            return true;
        }
        return false;
    }

    void Jump()
    {
        // A jump needs ground below, no surface contact, no jump state playing, a fresh jumpBt
        // press, an expired timer and the player not on the car.
        if (IsGroundMethod() && !isOnWaterSurface && !info.IsName("jump") && ETCInput.GetButtonDown("jumpBt") && !isJumping && !car.isOnCar)
        {
            isStartJump = true;
            // Running jumps push with 350 instead of 250.
            if (controll.isRun)
            {
                ALNOZO.PlaySoundOneShot(ALNOZO.FD<AudioSource>("Penguin_SLP"), jumpSound);
                rb.AddForce(Vector3.up * 350);
                anm.SetTrigger("jump");
            }
            else
            {
                ALNOZO.PlaySoundOneShot(ALNOZO.FD<AudioSource>("Penguin_SLP"), jumpSound);
                rb.AddForce(Vector3.up * 250);
                anm.SetTrigger("jump");
            }

        }
    }
}
