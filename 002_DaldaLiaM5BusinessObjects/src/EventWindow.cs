namespace DaldaLia.M5.BusinessObjects
{
    /// <summary>
    /// Defines an event window.
    /// </summary>
    public class EventWindow : BusinessObject
    {
        /// <summary>
        /// The id of the eventwindow.
        /// </summary>
        public int PkEventWindow { get; set; }

        /// <summary>
        /// The name of the eventwindow.
        /// </summary>
        public string EventWindowName { get; set; }

        /// <summary>
        /// The type of the eventwindow.
        /// </summary>
        public int EventWindowType { get; set; }

        /// <summary>
        /// The behavior of the eventwindow.
        /// </summary>
        public int Behavior { get; set; }

        /// <summary>
        /// The and/or.
        /// </summary>
        public int AndOr { get; set; }

        /// <summary>
        /// PK_EVENT_WINDOW_ADMIN_REF
        /// </summary>
        public int PkEventWindowAdminRef { get; set; }

        /// <summary>
        /// The bitmask.
        /// </summary>
        public int BitMask { get; set; }

        /// <summary>
        /// Show as tab.
        /// </summary>
        public int ShowAsTab { get; set; }
    }
}
