/*
 * Each frame, while t is assigned, spawns one bld6 copy at a random offset around t until
 * maxAmount objects tagged bld6 exist.
 */
using UnityEngine;

public class Spawner6 : MonoBehaviour {

    public GameObject bld6;

    public Transform t;

    private float x;

    private float y;

    private float z;

    public int maxAmount = 20;

    void Update()
    {
        if (t)
        {
            InsObj(bld6, t);
        }
    }

    public void InsObj(GameObject go, Transform t) 
    {
        // Integer Random.Range excludes the maximum, giving x and z in -320..319 and y in 0..5.
        x = Random.Range(-320, 320);
        y = Random.Range(0, 6);
        z = Random.Range(-320, 320);

        // The cap counts only objects tagged bld6, so spawning stops only if the spawned copies
        // carry that tag.
        if (GameObject.FindGameObjectsWithTag("bld6").Length < maxAmount)
            Instantiate(go, t.position + new Vector3(x, y, z), Quaternion.identity);
    }

}
