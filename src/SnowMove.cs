/*
 * Moves the object down 50 units per second, wrapping its local height from -2000 back to 2000.
 */
using UnityEngine;

public class SnowMove : MonoBehaviour {
    void Update () {
        transform.Translate(Vector3.down * 50.0f * Time.deltaTime);
        if (transform.localPosition.y <= -2000)
        {
            transform.localPosition = new Vector3(0,2000,0);
        }
    }
}
