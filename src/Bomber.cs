/*
 * Destroys its own object in the first Update that finds canDes set.
 */
using UnityEngine;

public class Bomber : MonoBehaviour
{
    // 被撞或被攻击后设为 true, 炸弹随即消失
    public bool canDes;

    void Update()
    {
        if (canDes)
        {
            Destroy(gameObject);
        }
    }
}
