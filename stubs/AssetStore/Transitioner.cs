// Stand-in for the asset-store screen-transition component (Transitioner, global namespace): plain, it covers and uncovers nothing.
using UnityEngine;

public class Transitioner : MonoBehaviour
{
    // The last transitioner to wake, as in the asset.
    public static Transitioner Instance;

    void Awake()
    {
        Instance = this;
    }

    public void TransitionOutWithoutChangingScene()
    {
    }

    public void TransitionInWithoutChangingScene()
    {
    }
}
