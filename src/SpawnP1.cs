/*
 * Each frame, tries to spawn one copy of p1 at a random offset around t, but only while fewer than
 * maxAmount objects tagged rdCollider exist.
 */
using UnityEngine;

public class SpawnP1 : MonoBehaviour {

    public GameObject p1;

    public Transform t;

    private float x;

    private float y;

    private float z;

    public int maxAmount = 50;

    void Update()
    {
        InsObj(p1, t);
    }

    public void InsObj(GameObject go, Transform t) 
    {
        // The integer overload of Random.Range excludes its maximum, so x and z fall in -400..399
        // and y in 0..2.
        x = Random.Range(-400, 400);
        y = Random.Range(0, 3);
        z = Random.Range(-400, 400);

        if (GameObject.FindGameObjectsWithTag("rdCollider").Length < maxAmount)
            Instantiate(go, t.position + new Vector3(x, y, z), Quaternion.identity);
    }
}
