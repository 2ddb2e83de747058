// Stand-in for Unity's Screen and Cursor (UnityEngine): a 1920x1080 display unless SetResolution changes it; keeps fullScreen and the cursor state.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        private static int refreshRate = 60;
        public static bool fullScreen { get; set; } = true;

        /// <summary>
        /// Always these two modes, unlike Unity, which lists the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 1280, height = 720, refreshRate = 60 },
                    new Resolution { width = 1920, height = 1080, refreshRate = 60 }
                };
            }
        }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height, refreshRate = refreshRate }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.fullScreen = fullscreen;
            if (preferredRefreshRate > 0)
            {
                refreshRate = preferredRefreshRate;
            }
        }
    }

    public sealed class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
