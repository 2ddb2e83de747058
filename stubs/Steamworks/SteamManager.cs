// Stand-in for Steamworks.NET's SteamManager sample script (global namespace): Steam is never running here, so Initialized is always false.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized
    {
        get { return false; }
    }
}
