/*
 * Every frame spawns a copy of anm2 at a random offset from t while fewer than maxAmount active
 * objects are tagged a2, refilling as they are destroyed.
 */
using UnityEngine;

public class SpawmA2 : MonoBehaviour
{
    public int maxAmount = 50;
    public GameObject anm2;
    public Transform t;
    float x;
    float y;
    float z;

    // Update is called once per frame
    void Update()
    {
        InsObj(anm2, t);
    }

    public void InsObj(GameObject go ,Transform t)
    {
        // With int arguments x and z fall in -320..319 and y in 0..5.
        x = Random.Range(-320, 320);
        y = Random.Range(0, 6);
        z = Random.Range(-320, 320);
        if(GameObject.FindGameObjectsWithTag("a2").Length < maxAmount)
            Instantiate(go , t.position + new Vector3(x , y,z), Quaternion.identity);
    }
}
