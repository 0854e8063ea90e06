using System;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Given when a async server event was received.
    /// </summary>
    public class AsyncServerEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Gets the param.
        /// </summary>
        public int Param { get; private set; }

        /// <summary>
        /// Gets the error.
        /// </summary>
        public int Error { get; private set; }

        /// <summary>
        /// Gets the text information.
        /// </summary>
        public string TextInfo { get; private set; }

        /// <summary>
        /// Gets the time the event was received.
        /// </summary>
        public DateTime ReceivedDateTime { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncServerEventArgs"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="param">The param.</param>
        /// <param name="error">The error.</param>
        /// <param name="textInfo">The text information.</param>
        public AsyncServerEventArgs(int id, int param, int error, string textInfo)
        {
            // Values are kept exactly as passed, with no range or null check. Error is not turned
            // into an exception here, so handlers have to inspect it themselves.
            this.Id = id;
            this.Param = param;
            this.Error = error;
            this.TextInfo = textInfo;
            // Stamped with local time when this object is built on the client. It is not a time
            // supplied by the server.
            this.ReceivedDateTime = DateTime.Now;
        }
    }
}
