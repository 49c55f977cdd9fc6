using System;

namespace NITE
{
    public class Value2EventArgs : EventArgs
    {
        private readonly float valueX;
        private readonly float valueY;

        public Value2EventArgs(float valueX, float valueY)
        {
            this.valueX = valueX;
            this.valueY = valueY;
        }

        public float ValueX
        {
            get { return valueX; }
        }

        public float ValueY
        {
            get { return valueY; }
        }
    }
}
