using System;

namespace NITE
{
    public class SteadyEventArgs : EventArgs
    {
        int id;
        float stdDev;

        public SteadyEventArgs(int id, float stdDev)
        {
            this.id = id;
            this.stdDev = stdDev;
        }

        public int ID { get { return id; } }

        public float StdDev { get { return stdDev; } }
    }
}
