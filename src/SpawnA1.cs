/*
 * Every frame spawns a copy of anm1 at a random offset from t while fewer than maxAmount active
 * objects are tagged a1, refilling as they are destroyed.
 */
using UnityEngine;

public class SpawnA1 : MonoBehaviour
{
    public int maxAmount = 20;
    public GameObject anm1;
    public Transform t;
    float x;
    float y;
    float z;

    // Update is called once per frame
    void Update()
    {
        InsObj(anm1, t);
    }

    public void InsObj(GameObject go ,Transform t)
    {
        // With int arguments x and z fall in -320..319 and y in 0..5.
        x = Random.Range(-320, 320);
        y = Random.Range(0, 6);
        z = Random.Range(-320, 320);
        if(GameObject.FindGameObjectsWithTag("a1").Length < maxAmount)
            Instantiate(go , t.position + new Vector3(x , y,z), Quaternion.identity);
    }
}
