using System;

namespace NITE
{
public class IndexDirectionEventArgs : EventArgs
{
    private readonly int item;
    private readonly Direction direction;
    
    public IndexDirectionEventArgs(int item, Direction direction)
    {
        this.item = item;
        this.direction = direction;
    }

    public int Item
    {
        get { return item; }
    }

    public Direction SelectionDirection
    {
        get { return direction; }
    }
}
}
