using UnityEngine;

public class DetectMap : MonoBehaviour
{
    /// <summary>
    /// canDrop is never set back to true, so the root stops for good at the first "Map" hit.
    /// </summary>
    bool canDrop = true;
    public float dis = 0.5f;

    // Update is called once per frame
    void Update()
    {
        Debug.DrawRay(transform.position, Vector3.down * dis, Color.red); // 本体下面
        RaycastHit hit;
        if(Physics.Raycast(transform.position , Vector3.down , out hit , dis)) // 射线
        {
            if(hit.transform.tag == "Map")
            {
                canDrop = false;
            }
        }
        if(canDrop)
        {
            // It drops 5 units per second until within dis of a Map-tagged surface.
            transform.root.Translate(Vector3.down * 5 *Time.deltaTime); // 如果没有的话 就向下
        }

    }
}
