using System;

namespace DaldaLia.M5.RcardService.Proxy
{
    /// <summary>
    /// Given when a work info was received.
    /// </summary>
    public class WorkInfoEventArgs : EventArgs
    {

        /// <summary>
        /// Gets the id of the request associated with this callback.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Gets the work type.
        /// </summary>
        public int WorkType { get; private set; }

        /// <summary>
        /// Gets the error.
        /// </summary>
        public int Error { get; private set; }

        /// <summary>
        /// Gets or sets Param1
        /// </summary>
        public int Param1 { get; private set; }

        /// <summary>
        /// Gets or sets Param2
        /// </summary>
        public int Param2 { get; private set; }

        /// <summary>
        /// Gets or sets Param3
        /// </summary>
        public int Param3 { get; private set; }

        /// <summary>
        /// Gets or sets Param4
        /// </summary>
        public int Param4 { get; private set; }
        
        /// <summary>
        /// Gets the text information .
        /// </summary>
        public string TextInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkInfoEventArgs"/> class.
        /// </summary>
        /// <param name="id">The id of the request.</param>
        /// <param name="workType">The work type.</param>
        /// <param name="error">The error.</param>
        /// <param name="param1">Param1</param>
        /// <param name="param2">Param2</param>
        /// <param name="param3">Param3</param>
        /// <param name="param4">Param4</param>
        /// <param name="textInfo">The text information.</param>
        public WorkInfoEventArgs(int id, int workType, int error, int param1, int param2, int param3, int param4, string textInfo)
        {
            // Values are stored as received, with no range check and no interpretation of Error or
            // Param1 to Param4. Unlike AsyncServerEventArgs, no receive time is recorded, so
            // handlers needing one must take it themselves.
            this.Id = id;
            this.WorkType = workType;
            this.Error = error;
            this.Param1 = param1;
            this.Param2 = param2;
            this.Param3 = param3;
            this.Param4 = param4;
            // TextInfo is stored without a null check and may be null. Handlers should not assume
            // a string.
            this.TextInfo = textInfo;
        }
    }
}
