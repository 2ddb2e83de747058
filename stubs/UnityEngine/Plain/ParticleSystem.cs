// Stand-in for Unity's ParticleSystem (UnityEngine): play state and the module values set on it are kept (modules write through to the system as in Unity); no particles are simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_Loop = true;
        private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        private bool m_EmissionEnabled = true;
        private Vector3 m_ShapeRotation;
        private readonly Dictionary<int, MinMaxCurve> m_CustomData = new Dictionary<int, MinMaxCurve>();
        private readonly Dictionary<int, Sprite> m_SheetSprites = new Dictionary<int, Sprite>();

        /// <summary>
        /// Stays true after Play until Stop, even with loop off, unlike Unity, where a non-looping
        /// system stops playing once its duration and particles are done.
        /// </summary>
        public bool isPlaying { get; private set; }

        public ParticleSystem()
        {
        }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public CustomDataModule customData { get { return new CustomDataModule(this); } }
        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.isPlaying = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.isPlaying = false;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool loop
            {
                get { return m_System.m_Loop; }
                set { m_System.m_Loop = value; }
            }

            public MinMaxGradient startColor
            {
                get { return m_System.m_StartColor; }
                set { m_System.m_StartColor = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled
            {
                get { return m_System.m_EmissionEnabled; }
                set { m_System.m_EmissionEnabled = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system)
            {
                m_System = system;
            }

            public Vector3 rotation
            {
                get { return m_System.m_ShapeRotation; }
                set { m_System.m_ShapeRotation = value; }
            }
        }

        public struct CustomDataModule
        {
            private readonly ParticleSystem m_System;

            internal CustomDataModule(ParticleSystem system)
            {
                m_System = system;
            }

            public void SetVector(ParticleSystemCustomData stream, int component, MinMaxCurve curve)
            {
                m_System.m_CustomData[(int)stream * 4 + component] = curve;
            }

            public MinMaxCurve GetVector(ParticleSystemCustomData stream, int component)
            {
                MinMaxCurve curve;
                m_System.m_CustomData.TryGetValue((int)stream * 4 + component, out curve);
                return curve;
            }
        }

        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem m_System;

            internal TextureSheetAnimationModule(ParticleSystem system)
            {
                m_System = system;
            }

            public void SetSprite(int index, Sprite sprite)
            {
                m_System.m_SheetSprites[index] = sprite;
            }

            public Sprite GetSprite(int index)
            {
                Sprite sprite;
                m_System.m_SheetSprites.TryGetValue(index, out sprite);
                return sprite;
            }
        }

        /// <summary>
        /// Holds only a constant, unlike Unity's MinMaxCurve, which also has a mode, curves and a
        /// min/max range; MinMaxGradient likewise holds only one colour.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant { get; set; }

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }

            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }
    }
}
