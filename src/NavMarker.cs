using UnityEngine;

public class NavMarker : MonoBehaviour
{
    void DestroySelf()
    {
        // This is never called in the code shown, so it may be wired up from an animation event or
        // a message.
        Destroy(gameObject);
    }
}
