using System;

namespace NITE
{
    public class Index2EventArgs : EventArgs
    {
        private readonly int indexX;
        private readonly int indexY;

        public Index2EventArgs(int indexX, int indexY)
        {
            this.indexX = indexX;
            this.indexY = indexY;
        }

        public int IndexX
        {
            get { return indexX; }
        }

        public int IndexY
        {
            get { return indexY; }
        }
    }
}
