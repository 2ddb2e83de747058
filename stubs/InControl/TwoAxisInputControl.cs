// Stand-in for InControl's TwoAxisInputControl (InControl): an X/Y direction with Up/Down/Left/Right parts; Filter copies another direction (no smoothing).
using System;

namespace InControl
{
    public class TwoAxisInputControl
    {
        public float StateThreshold;

        public float X { get; private set; }
        public float Y { get; private set; }

        public OneAxisInputControl Up { get; } = new OneAxisInputControl();
        public OneAxisInputControl Down { get; } = new OneAxisInputControl();
        public OneAxisInputControl Left { get; } = new OneAxisInputControl();
        public OneAxisInputControl Right { get; } = new OneAxisInputControl();

        public bool State
        {
            get { return Math.Sqrt(X * X + Y * Y) > StateThreshold; }
        }

        // Degrees clockwise from up, in [0, 360).
        public float Angle
        {
            get
            {
                float a = (float)(Math.Atan2(X, Y) * 180.0 / Math.PI);
                return a < 0f ? a + 360f : a;
            }
        }

        public void Set(float x, float y)
        {
            X = x;
            Y = y;
            Up.threshold = Down.threshold = Left.threshold = Right.threshold = StateThreshold;
            Up.SetValue(Math.Max(0f, y));
            Down.SetValue(Math.Max(0f, -y));
            Left.SetValue(Math.Max(0f, -x));
            Right.SetValue(Math.Max(0f, x));
        }

        /// <summary>
        /// deltaTime is ignored; InControl uses it to smooth the values by Sensitivity.
        /// </summary>
        public void Filter(TwoAxisInputControl twoAxisInputControl, float deltaTime)
        {
            Set(twoAxisInputControl.X, twoAxisInputControl.Y);
        }
    }
}
