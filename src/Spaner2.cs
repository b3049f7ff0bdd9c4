/*
 * Each frame, while t is assigned, picks a random offset from t and spawns a copy of bld2 there if
 * fewer than maxAmount active objects carry the bld2 tag.
 */
using UnityEngine;

public class Spaner2 : MonoBehaviour
{
    public int maxAmount = 20;
    public GameObject bld2;
    public Transform t;
    float x;
    float y;
    float z;
    // Update is called once per frame
    void Update()
    {
        if(t)InsObj(bld2 , t);
    }

    public void InsObj(GameObject go ,Transform t)
    {
        // Integer Random.Range excludes its max: x and z run from -320 to 319, and y from 0 to 5.
        x = Random.Range(-320, 320);
        y = Random.Range(0, 6);
        z = Random.Range(-320, 320);
        if(GameObject.FindGameObjectsWithTag("bld2").Length < maxAmount) 
            Instantiate(go , t.position + new Vector3(x , y,z), Quaternion.identity);
    }
}
