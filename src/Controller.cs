/*
 * Drives a player character in Unity. Each frame it reads keyboard keys and on-screen buttons,
 * moves the transform while the run button is held, picks footstep audio from the stick, ground
 * and vehicle state, and shows equipment models according to a stored preference. Start puts the
 * player at one of five spawn points, caches components and scene objects, and shows or hides the
 * shop masks from stored purchase flags. Collisions with tagged objects add credits through a
 * helper, push the other body away and play a matching sound. Public methods for pause, resume,
 * menu and sound are exposed for UI buttons, and pausing works through Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class Controller : MonoBehaviour {
    Animator anm;
    Image moveThumb,joyStick;
    /// <summary>
    /// Refreshed at the start of every Update from animator layer 0.
    /// </summary>
    public AnimatorStateInfo info;
    Swimming swim;
    VeicleControll car;
    bool isMove;
    public bool isRun,isStickMove;
    bool isStartAtk, isAtking;
    public Sprite on;
    public Sprite off;
    bool isSoundOn = true;
    /// <summary>
    /// Seconds that have passed since the current attack began; once it reaches atk_e_timer (1.2
    /// s), the attack ends and it resets to zero.
    /// </summary>
    float atk_s_timer;
    float atk_e_timer = 1.2f;
    public GameObject jumper,gun,sword,sheild,gotoshop;
    AudioSource ad;
    AudioSource walkAd;
    public AudioClip get, flyPenguin, flyHaiShi, jumperSound, mood, stone, pLaugh, bomb,atk,didi;
    public Button carMask, jumperMask, soundControll;
    public Transform[] startPos;
    public Image pauseBG;
    /// <summary>
    /// Called from Pause, and from Start whenever the payment singleton's isHeiBao value is
    /// anything other than "0".
    /// </summary>
    public void ShowGiftAndAD()
    {
        LorbetraPay.Instance.u3dToJava_msg("100", null, null);
        CN_Manager.ShowNotice(-1);
    }
    public void Pause()
    {
        ShowGiftAndAD();
        pauseBG.transform.localScale = Vector3.one;
        // Setting Time.timeScale to zero makes Time.deltaTime zero, so the movement and the attack
        // timer in Update stop advancing.
        Time.timeScale = 0;
    }
    public void Resume()
    {
        Time.timeScale = 1;
        pauseBG.transform.localScale =Vector3.zero;
    }
    public void BackToMenu()
    {
        // Time.timeScale carries over between scenes, so it is reset here; otherwise a call made
        // while paused would open a frozen menu.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }
    private void Start()
    {
        // The integer overload of Random.Range excludes its upper bound, so r is 0 to 4, and
        // startPos needs at least five entries.
        int r = Random.Range(0, 5);
        transform.position = startPos[r].position;
        QualitySettings.SetQualityLevel(0, true);
        QualitySettings.vSyncCount = 0;
        anm = GetComponent<Animator>();
        moveThumb = ALNOZO.FD<Image>("moveThumb");
        joyStick = ALNOZO.FD<Image>("moveJoyStick");
        swim = GetComponent<Swimming>();
        ad = GetComponent<AudioSource>();
        car = ALNOZO.FDT<VeicleControll>("car");
        walkAd = ALNOZO.FD<AudioSource>("RootMotion");
        // The flag must be exactly the string "true". A missing key returns an empty string, which
        // leaves the mask at full scale so that clicking it spawns gotoshop.
        if (PlayerPrefs.GetString("hasBuyXueqiao") == "true")
        {
            carMask.transform.localScale = Vector3.zero;
        }
        else {
            carMask.transform.localScale = Vector3.one;
        }
        if (PlayerPrefs.GetString("hasBuyJumper") == "true")
        {
            jumperMask.transform.localScale = Vector3.zero;
        }
        else
        {
            jumperMask.transform.localScale = Vector3.one;
        }
        carMask.onClick.AddListener(delegate
        {
            Instantiate(gotoshop);
        });
        jumperMask.onClick.AddListener(delegate {
            Instantiate(gotoshop);
        });
        if (LorbetraPay.Instance.isHeiBao != "0")
        {
            ShowGiftAndAD();
        }
        pauseBG.transform.localScale = Vector3.zero;
    }
    private void Update()
    {
        // EquipDetect runs first, then the animator state is sampled, then jumper, attack and
        // vehicle input are handled, and movement and footsteps come last.
        EquipDetect();
        info=anm.GetCurrentAnimatorStateInfo(0);
        JumperControll();
        Attack();
        VeicleControll();
        if (Input.GetKey(KeyCode.LeftShift) || ETCInput.GetButton("runBt")){
            isRun = true;
            anm.SetBool("run", true);
            // The thumb offset becomes a unit direction, and Translate applies it in local space.
            // For example, a thumb at (30, 40) gives (0.6, 0.8), which moves 3 units/s on local x
            // and 4 on local z. A centered thumb yields a zero vector, so there is no movement.
            Vector3 dir = (moveThumb.transform.localPosition - Vector3.zero).normalized;
            transform.Translate(new Vector3(dir.x, 0, dir.y) * 5 * Time.deltaTime);
        }
        else
        {
            isRun = false;
            anm.SetBool("run", false) ;
        }
        // The stick counts as moving when the thumb's anchored position is off center on either
        // axis.
        if(moveThumb.rectTransform.anchoredPosition.x != 0 || moveThumb.rectTransform.anchoredPosition.y != 0)
        {
            isStickMove = true;
        }
        else
        {
            isStickMove = false;
        }
        // Footsteps play only while the stick moves, either Swimming ground check passes, and the
        // player is not on the car. Pitch is 0.7 when walking and 1.7 when running, and any other
        // state stops the sound.
        if (isStickMove && (swim.IsGroundMethod() || swim.isGround) && !car.isOnCar && !isRun)
        {
            ALNOZO.PlaySound(walkAd);
            walkAd.pitch = 0.7f;
        }
        else if (isStickMove && (swim.IsGroundMethod() || swim.isGround) && !car.isOnCar && isRun)
        {
            ALNOZO.PlaySound(walkAd);
            walkAd.pitch = 1.7f;
        }
        else
        {
            walkAd.Stop();
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        // Tags a1 and a2 award credits and a push only while running, but their sounds further
        // down play on any contact.
        if (collision.transform.tag == "a1" || collision.transform.tag == "a2")
        {
            if (isRun)
            {
                // The award is the stored DT plus one. With DT at 2 this gives 3, and the ragdoll
                // branch doubles it to 6.
                ALNOZO.PaySuccess("Credits", PlayerPrefs.GetInt("DT") + 1);
                anm.SetTrigger("behit");
                Vector3 dir = collision.transform.position - transform.position;
                collision.transform.GetComponent<Rigidbody>().AddForceAtPosition(dir.normalized * 50, collision.transform.position, ForceMode.VelocityChange);

            }
        }
        // The check uses the root object's tag, so a hit on any child part counts. The root's
        // Animator is switched off and every child Rigidbody is unfrozen and made non-kinematic,
        // so physics takes over before the impulse is applied.
        if (collision.transform.root.gameObject.tag=="rdCollider")
        {
            ALNOZO.PaySuccess("Credits", (PlayerPrefs.GetInt("DT") + 1)*2);
            ALNOZO.PlaySoundOneShot(ad, pLaugh);
            collision.transform.root.gameObject.GetComponent<RagDollControll>().canBeDes = true;
            collision.transform.root.gameObject.GetComponent<Animator>().enabled = false;
            for (int i = 0; i < collision.transform.root.gameObject.GetComponentsInChildren<Rigidbody>().Length; i++)
            {
                collision.transform.root.gameObject.GetComponentsInChildren<Rigidbody>()[i].constraints = RigidbodyConstraints.None;
                collision.transform.root.gameObject.GetComponentsInChildren<Rigidbody>()[i].isKinematic = false;
            }
            Vector3 dir = collision.transform.position - transform.position;
            // ForceMode.Impulse takes mass into account, unlike the VelocityChange pushes used for
            // the other tags.
            collision.transform.GetComponent<Rigidbody>().AddForceAtPosition(dir.normalized * 30, collision.transform.position, ForceMode.Impulse);

        }
        if (collision.transform.tag == "bld1" || collision.transform.tag == "bld2" || collision.transform.tag == "bld3" || collision.transform.tag == "bld4" || collision.transform.tag == "bld5")
        {
            if (isRun)
            {
                ALNOZO.PaySuccess("Credits", (PlayerPrefs.GetInt("DT") + 1));
                Vector3 dir = collision.transform.position - transform.position;
                collision.transform.GetComponent<Rigidbody>().AddForceAtPosition(dir.normalized * 10, collision.transform.position, ForceMode.VelocityChange);
            }
        }
        if (collision.transform.tag == "jumperin")
        {
            ALNOZO.PlaySoundOneShot(ad, jumperSound);
            // AddForce with the default ForceMode.Force applies the 600 units of upward force
            // during a single physics step.
            transform.GetComponent<Rigidbody>().AddForce(Vector3.up * 600);
        }
        if (collision.transform.tag == "a1")
        {
            ALNOZO.PlaySoundOneShot(ad, flyPenguin);
        }
        if (collision.transform.tag == "a2")
        {
            ALNOZO.PlaySoundOneShot(ad, flyHaiShi);
        }
        // bld4 is left out here because it gets the stone sound below.
        if (collision.transform.tag == "bld1" || collision.transform.tag == "bld2" || collision.transform.tag == "bld3" || collision.transform.tag == "bld5")
        {
            ALNOZO.PlaySoundOneShot(ad, mood);
        }
        if (collision.transform.tag == "bld4")
        {
            ALNOZO.PlaySoundOneShot(ad, stone);
        }
    }
    void Attack()
    {
        // Once an attack starts, isAtking stays true for 1.2 seconds of scaled time. New attack
        // presses are ignored while attacking or running.
        if (isStartAtk) {
            isAtking = true;
            atk_s_timer += Time.deltaTime;
            if(atk_s_timer >= atk_e_timer)
            {
                isAtking = false;
                isStartAtk = false;
                atk_s_timer = 0;
            }
        }
        if (ETCInput.GetButtonDown("atkBt") && !isAtking && !isRun)
        {
            ALNOZO.PlaySoundOneShot(ALNOZO.FD<AudioSource>("atkSound"),atk);
            isStartAtk = true;
            if (!isAtking)
            {
                anm.SetTrigger("atk");
            }
        }
    }
    void JumperControll()
    {
        if (Input.GetKeyDown(KeyCode.T)|| ETCInput.GetButtonDown("jumperBtw"))
        {
            // Only one object tagged "jumper" is kept. The first press creates it, and later
            // presses move it to the world offset (3, 0.4, 3) from the player.
            if (GameObject.FindGameObjectWithTag("jumper") == null)
            {
                Instantiate(jumper, transform.position + new Vector3(3, 0.4f, 3), Quaternion.identity);
            }
            else
            {
                GameObject.FindGameObjectWithTag("jumper").transform.position = transform.position+new Vector3(3,0.4f,3);
            }
        }
    }
    void VeicleControll()
    {
        if (Input.GetKeyDown(KeyCode.Y)|| ETCInput.GetButtonDown("callCar"))
        {
            ALNOZO.PlaySoundOneShot(ALNOZO.FD<AudioSource>("didi"), didi);
            // The car is teleported to the world offset (1, 2, -1) from the player rather than
            // driven there.
            ALNOZO.FDT<Transform>("car").position = transform.position + new Vector3(1, 2, -1);
        }
    }
    public void GetGoldSound()
    {
        // The pickup sound is skipped while any clip is playing on this source, so rapid pickups
        // do not stack.
        if (!ad.isPlaying) {
            ad.PlayOneShot(get);
        }
    }
    public void SoundControllInGame()
    {
        if(isSoundOn == true)
        {
            isSoundOn = false;
            soundControll.image.sprite = off;
            // AudioListener.volume is global, so the toggle silences every audio source in the
            // scene, not only this object's.
            AudioListener.volume = 0;
        }
        else
        {
            isSoundOn = true;
            soundControll.image.sprite = on;
            AudioListener.volume = 1;
        }
    }
    void EquipDetect()
    {
        // Runs every frame from stored prefs. "none" or an empty value hides all three models, and
        // an unrecognized value leaves the previous models as they were. The stored value "shield"
        // maps to the field sheild.
        if (PlayerPrefs.GetString("NowEquip") == "none" || PlayerPrefs.GetString("NowEquip") == "")
        {
            gun.SetActive(false);
            sheild.SetActive(false);
            sword.SetActive(false);
        }
        if (PlayerPrefs.GetString("NowEquip") == "gun")
        {
            gun.SetActive(true);
            sheild.SetActive(false);
            sword.SetActive(false);
        }
        if (PlayerPrefs.GetString("NowEquip") == "sword")
        {
            gun.SetActive(false);
            sheild.SetActive(false);
            sword.SetActive(true);
        }
        if (PlayerPrefs.GetString("NowEquip") == "shield")
        {
            gun.SetActive(false);
            sheild.SetActive(true);
            sword.SetActive(false);
        }
    }
}
