/*
 * Spins a coin around its vertical axis and keeps it no more than 1.8 units above the ground below
 * it. The coin is removed when it is 150 or more units from the player, when it sits over an
 * object tagged "water" or "no", or when it sits under "water". Touching the player or a "car"
 * adds to the stored gold and calls the player's GetGoldSound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldRot : MonoBehaviour
{
    Controller player;
    public float speed = 30;

    // Start is called before the first frame update
    void Start()
    {
        player = ALNOZO.FDT<Controller>("Player");
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.localEulerAngles += new Vector3(0, speed * Time.deltaTime, 0);

        if(Vector3.Distance(transform.position, player.transform.position) >= 150)
        {
            Destroy(gameObject);
        }

        RaycastHit hit;
        if(Physics.Raycast(transform.position, -Vector3.up,out hit))
        {
            if(Vector3.Distance(transform.position,hit.point) >= 1.8f)
            {
                // This only lowers the coin; a coin closer than 1.8 to the ground keeps its
                // height.
                transform.position = hit.point + new Vector3(0, 1.8f, 0);
            }

            if (hit.transform.tag == "water" || hit.transform.tag == "no")
            {
                Destroy(gameObject);
            }
        }

        RaycastHit hitUp;
        if(Physics.Raycast(transform.position, Vector3.up, out hitUp))
        {
            if(hitUp.transform.tag == "water")
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Player")
        {
            other.transform.GetComponent<Controller>().GetGoldSound();
            // The reward is the stored "DT" value plus one, so DT = 2 adds 3 gold, and a missing
            // DT key gives 1.
            ALNOZO.PaySuccess("Golds", PlayerPrefs.GetInt("DT") + 1);
            Destroy(gameObject);
        }
        if (other.transform.tag == "car")
        {
            ALNOZO.PaySuccess("Golds", PlayerPrefs.GetInt("DT") + 1);
            player.GetGoldSound();

            Destroy(gameObject);
        }
    }
}
