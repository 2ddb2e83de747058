// Stand-in for Unity's Ray (UnityEngine): a normalized direction (the origin is not kept: nothing reads it).
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Direction = direction.normalized;
        }

        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
    }
}
