using System;

namespace NITE
{
    public class Index2DirectionEventArgs : EventArgs
    {
        private readonly int indexX;
        private readonly int indexY;
        private readonly Direction direction;

        public Index2DirectionEventArgs(int indexX, int indexY, Direction direction)
        {
            this.indexX = indexX;
            this.indexY = indexY;
            this.direction = direction;
        }

        public int IndexX
        {
            get { return indexX; }
        }

        public int IndexY
        {
            get { return indexY; }
        }

        public Direction Direction
        {
            get { return direction; }
        }
    }
}
