// Stand-in for the ETC touch-control asset: buttons and joysticks found by their object's name.
// The host holds a button (Host.Hold) and drags a joystick's thumb (Host.Drag).
using UnityEngine;
using UnityEngine.UI;

public class ETCButton : MonoBehaviour
{
    public bool visible = true;

    // A visible mask Button lying on this one takes the touch instead.
    internal Button Mask => System.Array.Find(GetComponentsInChildren<Button>(), Host.CanTap);
    internal bool Pressable => visible && gameObject.activeInHierarchy && Mask == null;
}

// While visible and its thumb is off centre, it moves its target along the thumb (x,y to world x,z).
public class ETCJoystick : MonoBehaviour
{
    public bool visible = true;
    public RectTransform thumb;
    public Transform target;
    public float speed = 3f;

    void Update()
    {
        Vector2 p = thumb.anchoredPosition;
        if (visible && target != null && (p.x != 0 || p.y != 0))
            target.Translate(new Vector3(p.x, 0, p.y).normalized * speed * Time.deltaTime);
    }
}

public static class ETCInput
{
    public static ETCButton GetControlButton(string name) => GameObject.Find(name)?.GetComponent<ETCButton>();
    public static ETCJoystick GetControlJoystick(string name) => GameObject.Find(name)?.GetComponent<ETCJoystick>();
    public static bool GetButton(string name) => Host.Held(name) && Pressed(name);
    public static bool GetButtonDown(string name) => Host.Down(name) && Pressed(name);

    static bool Pressed(string name)
    {
        ETCButton button = GetControlButton(name);
        return button != null && button.Pressable;
    }
}
