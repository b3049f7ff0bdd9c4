using UnityEngine;

public class GoldSpawner : MonoBehaviour
{
    Transform player;
    public GameObject gold;
    float x = 0, y = 0, z = 0;
    // Start is called before the first frame update
    void Start()
    {
        player = ALNOZO.FDT<Transform>("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // The cap of 100 counts only objects tagged "gold". At most one coin spawns per frame.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("gold");
        
        // The int overload excludes the maximum, so offsets run from -600 to 599.
        x = Random.Range(-600, 600);
        y = Random.Range(0f, 0.1f);
        z = Random.Range(-600, 600);
        if (gos.Length < 100)
        {
            InsGold();
        }
    }

    void InsGold()
    {
        Instantiate(gold, player.transform.position + new Vector3(x, y, z), Quaternion.identity);
    }
}
