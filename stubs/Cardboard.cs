// Stand-in for the Cardboard VR SDK (global namespace): there is no headset here. The host sets
// Triggered and Tilted for one frame; the head's gaze is the ray along its forward.
using UnityEngine;

public class Cardboard
{
    public static readonly Cardboard SDK = new Cardboard();
    public bool Triggered;
    public bool Tilted;
}

public class CardboardHead : MonoBehaviour
{
    public Ray Gaze => new Ray(transform.position, transform.forward);
}

public class StereoController : MonoBehaviour
{
    /// <summary>The head this camera sits under.</summary>
    public CardboardHead Head
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.GetComponent<CardboardHead>()) return t.GetComponent<CardboardHead>();
            return null;
        }
    }
}

public class BaseVRDevice
{
    static readonly BaseVRDevice device = new BaseVRDevice();
    public bool vrBackButtonEnabled = true;

    public static BaseVRDevice GetDevice() => device;
    public void SetVRBackButtonEnabled(bool enabled) => vrBackButtonEnabled = enabled;
}
