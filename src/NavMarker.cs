using UnityEngine;

public class NavMarker : MonoBehaviour
{
    void DestroySelf()
    {
        // No script calls this, so it may be wired up from an animation event or a message.
        Destroy(gameObject);
    }
}
