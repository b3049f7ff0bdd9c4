/*
 * Reacts to this collider's hits by the other object's tag. While the parent Controller's info is
 * in the "atk" state, it calls ALNOZO.PaySuccess with "Credits" and pushes, frees or destroys the
 * hit object. Separately, and whether attacking or not, some tags play a clip from con through ad,
 * both fetched in Start. Each tag test is its own if, so one collision can both score and play a
 * sound.
 */
using UnityEngine;

public class PenguinAtk : MonoBehaviour
{
    public int Credits;
    private AudioSource ad;
    private Controller con;

    // Use this for initialization
    void Start()
    {
        ad = ALNOZO.FDT<AudioSource>("Player");
        con = ALNOZO.FDT<Controller>("Player");
    }

    private void OnCollisionEnter(Collision collision)
    {
        // An a1 or a2 body earns 1 credit, sets the parent Animator's behit trigger and gets an
        // instant velocity change of 50. The push runs along the normalized line from this object
        // to the hit one, so its strength does not depend on distance.
        if (collision.transform.tag == "a1" || collision.transform.tag == "a2")
        {
            if (GetComponentInParent<Controller>().info.IsName("atk"))
            {
                ALNOZO.PaySuccess("Credits", 1);
                GetComponentInParent<Animator>().SetTrigger("behit");
                Vector3 dir = collision.transform.position - transform.position;
                collision.transform.GetComponent<Rigidbody>().AddForceAtPosition(dir.normalized * 50, collision.transform.position, ForceMode.VelocityChange);
            }

        }
        // The root's tag is tested, so hitting any child bone of a ragdoll counts. Setting
        // canBeDes makes RagDollControll destroy that ragdoll 6 seconds later.
        if (collision.transform.root.gameObject.tag == "rdCollider")
        {
            if (GetComponentInParent<Controller>().info.IsName("atk"))
            {
                ALNOZO.PaySuccess("Credits", 2);
                collision.transform.root.gameObject.GetComponent<RagDollControll>().canBeDes = true;
                // The Animator is turned off so it stops posing the bones and physics takes over.
                collision.transform.root.gameObject.GetComponent<Animator>().enabled = false;
                // The bones start kinematic with rotation frozen; free them so they fall and take the push.
                foreach (Rigidbody bone in collision.transform.root.gameObject.GetComponentsInChildren<Rigidbody>())
                {
                    bone.constraints = RigidbodyConstraints.None;
                    bone.isKinematic = false;
                }
                Vector3 dir = collision.transform.position - transform.position;
                collision.transform.GetComponent<Rigidbody>().AddForceAtPosition(dir.normalized * 30, collision.transform.position, ForceMode.VelocityChange);
            }
        }
        // bld1 to bld5 only score 1 and get a push of 10; nothing is destroyed.
        if (collision.transform.tag == "bld1" || collision.transform.tag == "bld2" || collision.transform.tag == "bld3" || collision.transform.tag == "bld4" || collision.transform.tag == "bld5")
        {
            if (GetComponentInParent<Controller>().info.IsName("atk"))
            {
                ALNOZO.PaySuccess("Credits", 1);
                Vector3 dir = collision.transform.position - transform.position;
                collision.transform.GetComponent<Rigidbody>().AddForceAtPosition(dir.normalized * 10, collision.transform.position, ForceMode.VelocityChange);
            }

        }
        if (collision.transform.tag == "bld6")
        {
            if (GetComponentInParent<Controller>().info.IsName("atk"))
            {
                ALNOZO.PlaySoundOneShot(ad, con.bomb);
                ALNOZO.PaySuccess("Credits", 2);
                // For bld6, the parent Bomber gets canDes and the hit object is removed. The
                // Player then gets an explosion force of 1000 with radius 4, centred on its own
                // position.
                collision.transform.GetComponentInParent<Bomber>().canDes = true;
                Destroy(collision.transform.gameObject);
                GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>().AddExplosionForce(1000, GameObject.FindGameObjectWithTag("Player").transform.position, 4);
            }
        }
        //音效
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
            ALNOZO.PlaySoundOneShot(ad, con.jumperSound);
        }
        // bld4 uses the stone clip instead, and bld6 has no clip here; its bomb sound plays only
        // in the attack branch above.
        if (collision.transform.tag == "bld1" || collision.transform.tag == "bld2" || collision.transform.tag == "bld3" || collision.transform.tag == "bld5")
        {
            ALNOZO.PlaySoundOneShot(ad, con.mood);
        }
        if (collision.transform.tag == "bld4")
        {
            ALNOZO.PlaySoundOneShot(ad, con.stone);
        }
    }
}
