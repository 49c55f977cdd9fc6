using OpenNI;

namespace NITE
{
    #region Event Argument Classes
    /// <summary>
    /// Holds parameters for OnHandCreate and OnHandUpdate and OnHandDestroy events.
    /// </summary>
    public class HandEventArgs : System.EventArgs
    {
        private HandPointContext hand;

        /// <summary>
        /// OnHand event argument class.
        /// </summary>
        /// <param name="hand">.</param>
        public HandEventArgs(HandPointContext hand) { this.hand = hand; }


        public HandPointContext Hand { get { return hand; } }
    }
    #endregion Event Argument Classes

    /// <summary>
    /// Event data for a hand event that also carries a focus point: the hand, and the position
    /// passed with it.
    /// </summary>
    public class HandFocusEventArgs : System.EventArgs
    {
        private HandPointContext hand;
        private Point3D focus;


        public HandFocusEventArgs(HandPointContext hand, Point3D focus)
        {
            this.hand = hand;
            this.focus = focus;
        }


        public HandPointContext Hand { get { return hand; } }


        public Point3D Focus { get { return focus; } }
    }

    /// <summary>
    /// Holds the id of a point, for OnPointDestroy and the PointArea events.
    /// </summary>
    public class IdEventArgs : System.EventArgs
    {
        /// <summary>
        /// The id is passed through as the native side reports it and is not checked here.
        /// </summary>
        private int id;

        public IdEventArgs(int id) { this.id = id; }

        public int ID { get { return id; } }
    }

    /// <summary>
    /// Holds parameters for OnPointCreate and OnPointUpdate and OnPointDestroy events.
    /// </summary>
    public class HandIdEventArgs : System.EventArgs
    {
        private HandPointContext hand;
        private int id;

        /// <summary>
        /// OnHandId event argument class.
        /// </summary>
        /// <param name="hand">The current Hand.</param>
        /// <param name="id">Unique id for each hand created or destroyed by the SessionGenerator, 
        /// id for each updated hand.</param>
        public HandIdEventArgs(HandPointContext hand, int id)
        {
            this.hand = hand;
            this.id = id;
        }

        public HandPointContext Hand { get { return hand; } }

        public int ID { get { return id; } }
    }
}
