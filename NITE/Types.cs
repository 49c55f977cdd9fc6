/*
 * Plain value types and enumerations shared across the wrapper. Circle and HandPointContext are
 * mutable structs whose properties only read and write private fields, so a default instance holds
 * zero in every field and assigning one copies all its values.
 */
using OpenNI;

namespace NITE
{
    /// <summary>
    /// A circle given by its center and radius.
    /// </summary>
    public struct Circle
    {
        private Point3D center;
        private float radius;

        public Point3D Center
        {
            get { return center; }
            set { center = value; }
        }

        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }
    }

    /// <summary>
    /// The state of a single tracked hand point.
    /// </summary>
    public struct HandPointContext
    {
        private Point3D position;
        private int id;
        private int userID;
        private float time;
        private float confidence;

        public Point3D Position
        {
            get { return position; }
            set { position = value; }
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public int UserID
        {
            get { return userID; }
            set { userID = value; }
        }

        public float Time
        {
            get { return time; }
            set { time = value; }
        }

        public float Confidence
        {
            get { return confidence; }
            set { confidence = value; }
        }
    }

    /// <summary>
    /// Explicit numbers fix each member's integer value, so casting 2 to Axis gives Z and 3 gives
    /// Illegal.
    /// </summary>
    public enum Axis
    {
        X = 0,
        Y = 1,
        Z = 2,
        Illegal = 3,
    }

    public enum Direction
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3,
        Backward = 4,
        Forward = 5,
        Illegal = 6,
    }

    /// <summary>
    /// Unlike Axis and Direction, Illegal is 0 here, so default(NoCircleReason) and any unset field
    /// read as Illegal, whereas default(Axis) is X.
    /// </summary>
    public enum NoCircleReason
    {
        Illegal = 0,
        NoInput = 1,
        BadPoints = 2,
        Manual = 3,
    }
}
