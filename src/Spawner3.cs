using UnityEngine;

/// <summary>
/// Every frame, while t is assigned, spawns a copy of bld3 at a random offset from t until
/// maxAmount active objects are tagged bld3.
/// </summary>
public class Spawner3 : MonoBehaviour
{
    public int maxAmount = 20;
    public GameObject bld3;
    public Transform t;
    float x;
    float y;
    float z;
    // Update is called once per frame
    void Update () {
		if(t)InsObj(bld3 , t);
	}

    public void InsObj(GameObject go ,Transform t)
    {
        // With int arguments x and z fall in -320..319 and y in 0..5.
        x = Random.Range(-320, 320);
        y = Random.Range(0, 6);
        z = Random.Range(-320, 320);
        if(GameObject.FindGameObjectsWithTag("bld3").Length < maxAmount)
            Instantiate(go , t.position + new Vector3(x , y,z), Quaternion.identity);
    }
}
