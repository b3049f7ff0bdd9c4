/*
 * Each LateUpdate places the camera at a fixed world offset from the Player found in Start,
 * whatever way the player faces.
 */
using UnityEngine;

/// <summary>
/// 相机跟随玩家, 在玩家后方 distance, 上方 height
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public float distance = 2.5f;
    public float height = 1.5f;
    Transform player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void LateUpdate()
    {
        transform.position = player.position + new Vector3(0, height, -distance);
    }
}
