using UnityEngine;

/// <summary>
/// 相机跟随玩家, 在玩家后方 distance, 上方 height
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public float distance = 2.5f;
    public float height = 1.5f;

    void LateUpdate()
    {
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        transform.position = player.position + new Vector3(0, height, -distance);
    }
}
