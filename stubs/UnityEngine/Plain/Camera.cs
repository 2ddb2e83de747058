// Stand-in for Unity's Camera (UnityEngine): keeps its settings; maps screen and world points as a plain orthographic view of the Screen around its position; renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Vector3 velocity { get; set; }

        public Camera()
        {
        }

        // The first enabled camera whose GameObject is tagged "MainCamera"; null when there is none.
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // World units per screen pixel: the view is 2 * orthographicSize units high.
        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(p.x + (position.x - Screen.width * 0.5f) * u, p.y + (position.y - Screen.height * 0.5f) * u, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((position.x - p.x) / u + Screen.width * 0.5f, (position.y - p.y) / u + Screen.height * 0.5f, position.z - p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane)), Vector3.forward);
        }
    }
}
