using System;

namespace NITE
{
public class DirectionEventArgs : EventArgs
{
    private readonly Direction direction;
    
    public DirectionEventArgs(Direction direction)
    {
        this.direction = direction;
    }

    public Direction Direction
    {
        get { return direction; }
    }
}
}
