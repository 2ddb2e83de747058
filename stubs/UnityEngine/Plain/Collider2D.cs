// Stand-in for Unity's colliders (UnityEngine): Collider2D and its shapes keep offset, size, radius and paths as set; nothing collides.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        // Centred on the offset point in world space; its size is the shape's extent scaled by the object.
        public Bounds bounds
        {
            get
            {
                // Rotation is ignored, and a PolygonCollider2D's points add nothing because its
                // extent stays zero; Unity gives the world box around the rotated shape.
                Vector2 s = ShapeSize;
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(s.x * System.Math.Abs(scale.x), s.y * System.Math.Abs(scale.y), 0f));
            }
        }

        internal virtual Vector2 ShapeSize
        {
            get { return new Vector2(0f, 0f); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        public BoxCollider2D()
        {
        }

        internal override Vector2 ShapeSize
        {
            get { return size; }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        public CircleCollider2D()
        {
        }

        internal override Vector2 ShapeSize
        {
            get { return new Vector2(radius * 2f, radius * 2f); }
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);

        public CapsuleCollider2D()
        {
        }

        internal override Vector2 ShapeSize
        {
            get { return size; }
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        private readonly List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };

        public PolygonCollider2D()
        {
        }

        public int pathCount
        {
            get { return paths.Count; }
            set
            {
                while (paths.Count > value && paths.Count > 0)
                {
                    paths.RemoveAt(paths.Count - 1);
                }
                while (paths.Count < value)
                {
                    paths.Add(new Vector2[0]);
                }
            }
        }

        public Vector2[] GetPath(int index)
        {
            return (Vector2[])paths[index].Clone();
        }

        public void SetPath(int index, Vector2[] points)
        {
            paths[index] = (Vector2[])points.Clone();
        }
    }

    public class Collider : Component
    {
        public Collider()
        {
        }
    }

    public class Collision2D
    {
    }
}
