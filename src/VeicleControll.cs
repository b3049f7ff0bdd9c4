/*
 * Lets the player board and drive a vehicle. Each frame Update decides whether the driving
 * thumbstick image is displaced. It shows the board button when a Player-tagged collider is within
 * 1.5 units and a saved purchase flag is set, and sets isOnCar when that button is pressed.
 * DriveCheck then either pins the player to the seat and switches camera and joysticks to driving,
 * or restores the walking settings. The engine sound plays only while boarded with the stick
 * moved. Collisions pass credit values from the saved DT to ALNOZO.PaySuccess, play sounds and
 * knock tagged objects away, and water sends the vehicle to a reset point.
 */
using UnityEngine;
using UnityEngine.UI;

public class VeicleControll : MonoBehaviour {

    private ETCButton driveBt;

    bool isDriving;

    private Transform player;

    private Transform drivePos;

    private ETCJoystick driveJS;

    private ETCJoystick moveJS;

    private ETCButton downCar;

    private CameraFollow cam;

    private Transform reset;

    private Image carThumb;

    public bool isOnCar = false;

    public GameObject pop;

    private AudioSource ad;

    private Controller con;

    public AudioClip downCarSound;

    private AudioSource myad;

    void Start() {
        driveBt = ETCInput.GetControlButton("DriveBt");
        player = ALNOZO.FDT<Transform>("Player");
        drivePos = ALNOZO.FD<Transform>("drivePos");
        driveJS = ETCInput.GetControlJoystick("CarJS");
        downCar = ETCInput.GetControlButton("DownCar");
        cam = Camera.main.GetComponent<CameraFollow>();
        driveJS.visible = false;
        downCar.visible = false;
        moveJS = ETCInput.GetControlJoystick("moveJoyStick");
        driveBt.visible = false;
        reset = ALNOZO.FD<Transform>("reset");
        ad = ALNOZO.FDT<AudioSource>("Player");
        con = player.GetComponent<Controller>();
        myad = GetComponent<AudioSource>();
        carThumb = ALNOZO.FD<Image>("carThumb");
    }

    void Update () {
        // Any nonzero anchored offset of the carThumb image counts as driving input, which here
        // only controls the engine sound.
        if(carThumb.GetComponent<RectTransform>().anchoredPosition.x != 0 || carThumb.GetComponent<RectTransform>().anchoredPosition.y != 0){
            isDriving = true;

        }
        else{
            isDriving = false;
        }
        // The radius matches the 1.5 distance check below.
        Collider[] inRangeObjs = Physics.OverlapSphere(transform.position,1.5f);
        // Hidden unless the player is found in range below.
        driveBt.visible = false;
		foreach (Collider col in inRangeObjs) {
			if (col.transform.tag == "Player") {
				// Boarding also requires isOnCar false and the saved string hasBuyXueqiao equal to
				// "true".
				if (Vector3.Distance(col.transform.position, transform.position) <= 1.5f && !isOnCar && PlayerPrefs.GetString("hasBuyXueqiao") == "true") {
					driveBt.visible = true;
					if (ETCInput.GetButtonDown("DriveBt")) {
						isOnCar = true;
					} 
				} else {
					driveBt.visible = false;
				}
			}
		}
        // Runs after the boarding check so a press this frame already places the player in the
        // seat.
        DriveCheck();
        if (isDriving && isOnCar)
        {
            ALNOZO.PlaySound(myad);
        }
        else
        {
            myad.Stop();
        }
    }

    void DriveCheck() 
    {
        if (isOnCar)
        {
            cam.distance = 5;
            cam.height = 3;
            // Making the player kinematic keeps physics from moving it while its position is
            // copied to drivePos every frame.
            player.position = drivePos.position;
            player.GetComponent<Rigidbody>().isKinematic = true;
            moveJS.visible = false;
            driveJS.visible = true;
            downCar.visible = true;
            if (ETCInput.GetButtonDown("DownCar"))
            {
                ALNOZO.PlaySoundOneShot(ad,downCarSound);
                downCar.visible = false;
                // Clearing isOnCar lets the next DriveCheck restore the walking camera, joystick
                // and physics.
                isOnCar = false;
            }
            // Slerp clamps its fraction to 1, so the vehicle simply takes the player's rotation.
            transform.rotation = Quaternion.Slerp(Quaternion.identity, player.rotation, 2);
        }
        else
        {
            cam.distance = 2.5f;
            cam.height = 1.5f;
            moveJS.visible = true;
            driveJS.visible = false;
            player.GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag == "a1" || collision.transform.tag == "a2")
        {
            // The credit value is saved DT plus 1; with DT 2 that is 3, and ragdoll and bld6 hits
            // pass double, 6.
            ALNOZO.PaySuccess("Credits",PlayerPrefs.GetInt("DT") + 1);
            Vector3 dir = collision.transform.position - transform.position;
            // VelocityChange adds 60 units per second along the line from vehicle to object,
            // ignoring the object's mass.
            collision.transform.GetComponent<Rigidbody>().AddForceAtPosition(dir.normalized*60, collision.transform.position, ForceMode.VelocityChange);
        }

        // Ragdolls are recognised by the root object's tag, since the hit collider may be any
        // child bone.
        if (collision.transform.root.gameObject.tag == "rdCollider")
        {
            ALNOZO.PlaySoundOneShot(ad, con.pLaugh);
            ALNOZO.PaySuccess("Credits",2 * (PlayerPrefs.GetInt("DT") + 1));
            collision.transform.root.gameObject.GetComponent<RagDollControll>().canBeDes = true;
            collision.transform.root.gameObject.GetComponent<Animator>().enabled = false;
            // Disabling the animator and freeing every child rigidbody lets the ragdoll fall loose
            // before the impulse is applied.
            Rigidbody[] bones = collision.transform.root.gameObject.GetComponentsInChildren<Rigidbody>();

            foreach (Rigidbody bone in bones)
            {
                bone.constraints = RigidbodyConstraints.None;
                bone.isKinematic = false;
            }
            Vector3 dir = collision.transform.position - transform.position;
            collision.transform.GetComponent<Rigidbody>().AddForceAtPosition(dir.normalized * 60, collision.transform.position, ForceMode.Impulse);
        }

        if (collision.transform.tag == "bld6")
        {
            ALNOZO.PlaySoundOneShot(ad, con.bomb);
            ALNOZO.PaySuccess("Credits",2 * (PlayerPrefs.GetInt("DT") + 1));
            // The parent's Bomber is flagged before the hit object itself is destroyed.
            collision.transform.GetComponentInParent<Bomber>().canDes = true;
            Destroy(collision.transform.gameObject);
        }

        if (collision.transform.tag == "a1")
        {
            ALNOZO.PlaySoundOneShot(ad, con.flyPenguin);
        }

        if (collision.transform.tag == "a2")
        {
            ALNOZO.PlaySoundOneShot(ad, con.flyHaiShi);
        }

        if (collision.transform.tag == "jumper")
        {
            ALNOZO.PlaySoundOneShot(ad,con.jumperSound);
        }

        if (collision.transform.tag == "bld1" || collision.transform.tag == "bld2" || collision.transform.tag == "bld3" || collision.transform.tag == "bld5")
        {
            ALNOZO.PaySuccess("Credits",PlayerPrefs.GetInt("DT") + 1);
            ALNOZO.PlaySoundOneShot(ad,con.mood);
        }

        if (collision.transform.tag == "bld4")
        {
            ALNOZO.PaySuccess("Credits",PlayerPrefs.GetInt("DT") + 1);
            ALNOZO.PlaySoundOneShot(ad,con.stone);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "water")
        {
            // Driving into water puts the vehicle back at the reset point and spawns an instance
            // of pop.
            transform.position = reset.position;
            Instantiate(pop);
        }
    }

}
