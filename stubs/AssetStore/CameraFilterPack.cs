// Stand-in for the Camera Filter Pack asset's filter components (global namespace) that the scripts switch on and off: plain, they draw nothing.
using UnityEngine;

public class CameraFilterPack_TV_CompressionFX : MonoBehaviour
{
    public float Parasite = 1f;
}

public class CameraFilterPack_FX_Glitch1 : MonoBehaviour
{
}

public class CameraFilterPack_FX_GlitchNoColor : MonoBehaviour
{
}

public class CameraFilterPack_Film_ColorPerfection : MonoBehaviour
{
}

public class CameraFilterPack_TV_Old_Movie_2 : MonoBehaviour
{
}

public class CameraFilterPack_OldFilm_Cutting1 : MonoBehaviour
{
}

public class CameraFilterPack_AAA_SuperHexagon : MonoBehaviour
{
}

public class CameraFilterPack_AAA_SuperComputer : MonoBehaviour
{
}
