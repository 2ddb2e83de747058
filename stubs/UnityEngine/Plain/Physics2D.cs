// Stand-in for Unity's Physics2D and RaycastHit2D (UnityEngine): no physics world, so every cast hits nothing.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        /// <summary>
        /// Always null here, unlike Unity, where it is the collider that was hit, so every hit
        /// converts to false.
        /// </summary>
        public Collider2D collider { get { return null; } }
        public Vector2 point { get; set; }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return default(RaycastHit2D);
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return new RaycastHit2D[0];
        }

        public static int LinecastNonAlloc(Vector2 start, Vector2 end, RaycastHit2D[] results, int layerMask = DefaultRaycastLayers)
        {
            return 0;
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return default(RaycastHit2D);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return new RaycastHit2D[0];
        }
    }
}
