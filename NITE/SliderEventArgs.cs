/*
 * Holds four immutable event argument types: an item index, an index with a direction, a float
 * value, and a direction alone. Each is filled once in its constructor and exposed through
 * read-only properties.
 */
using System;

namespace NITE
{
    public class IndexEventArgs: EventArgs
    {
        Int32 item;

        public IndexEventArgs(Int32 item)
        {
            this.item = item;
        }

        public Int32 Item { get { return item; } }
    }

    public class IndexDirectionEventArgs : EventArgs
    {
        Int32 item;
        Direction direction;

        public IndexDirectionEventArgs(Int32 item, Direction direction)
        {
            this.item = item;
            this.direction = direction;
        }

        public Int32 Item { get { return item; } }
        /// <summary>
        /// This property is named SelectionDirection here, while DirectionEventArgs exposes the
        /// same kind of value under the name Direction.
        /// </summary>
        public Direction SelectionDirection { get { return direction; } }
    }

    public class ValueEventArgs: EventArgs
    {
        float value;

        public ValueEventArgs(float value)
        {
            this.value = value;
        }

        public float Value { get { return value; } }
    }

    public class DirectionEventArgs: EventArgs
    {
        Direction direction;

        public DirectionEventArgs(Direction direction)
        {
            this.direction = direction;
        }

        public Direction Direction { get { return direction; } }
    }
}
