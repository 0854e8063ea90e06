/*
 * Event data for an asynchronous server reply, holding its id, parameter, error code and text. The
 * time is stamped on construction.
 */
using System;

namespace DaldaLia.M5.DataAccessContract {

    public class AsyncServerEventArgs : EventArgs {

        public AsyncServerEventArgs(int id, int param, int error, string textInfo) {

            Id = id;
            Param = param;
            Error = error;
            TextInfo = textInfo;
            // Taken from the local clock when these args are built, not from the server.
            ReceivedDateTime = DateTime.Now;
        }

        public int Id { get; private set; }

        public int Param { get; private set; }

        public int Error { get; private set; }

        public string TextInfo { get; private set; }

        public DateTime ReceivedDateTime { get; private set; }
    }
}
