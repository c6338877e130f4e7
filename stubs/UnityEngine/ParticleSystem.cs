// Stand-in for Unity's ParticleSystem (UnityEngine): keeps its start colour, start size and shape; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        float m_ShapeArc = 360f;
        Vector3 m_ShapeRotation;

        public Color startColor { get; set; } = Color.white;

        public MainModule main => new MainModule(this);
        public ShapeModule shape => new ShapeModule(this);

        /// <summary>
        /// These four do nothing in this stub; in Unity they start, stop, clear and emit particles.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void Clear() { }
        public void Emit(int count) { }

        // Like Unity's modules, a copy of the struct reads and writes the particle system itself.
        public struct MainModule
        {
            readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxGradient startColor
            {
                get => new MinMaxGradient(m_System.startColor);
                set => m_System.startColor = value.color;
            }

            public MinMaxCurve startSize
            {
                get => m_System.m_StartSize;
                set => m_System.m_StartSize = value;
            }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system) { m_System = system; }

            public float arc
            {
                get => m_System.m_ShapeArc;
                set => m_System.m_ShapeArc = value;
            }

            public Vector3 rotation
            {
                get => m_System.m_ShapeRotation;
                set => m_System.m_ShapeRotation = value;
            }
        }

        /// <summary>
        /// Only a constant is kept; Unity's MinMaxCurve also has a mode, curves and two constants
        /// for a random range.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        /// <summary>
        /// Only one colour is kept, and setting startColor keeps only that colour; Unity's
        /// MinMaxGradient also has a mode, gradients and two colours.
        /// </summary>
        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
