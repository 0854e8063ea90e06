// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// Mono host-side fix for a lost wake-up in Mono's net.tcp listener (TcpChannelListener): its accept callback
// queues a new client (field "accepted_clients") and sets only the first event in "accept_handles" (none if
// the acceptor adds its event a moment later); the client then waits in the queue and the caller hangs in
// its preamble until the next connection comes. Every few hundred ms this wakes the acceptors when clients
// are queued. It also keeps the listener's list of accepted channels (field "accepted_channels") empty: Mono
// compares each new client's address with every channel in it, and a channel whose socket is closing, or a change
// to the list during that compare, throws there and the new client is dropped, so its caller hangs in its
// preamble. The list serves nothing else that the stand-in needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.Threading;

namespace RcardServer
{
    internal sealed class AcceptNudger : IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private readonly Timer _timer;
        private readonly object _listener;

        private AcceptNudger(object listener)
        {
            _listener = listener;
            _timer = new Timer(_ => Nudge(), null, 250, 250);
        }

        /// <summary>Starts nudging the host's net.tcp listener (null when it is not Mono's).</summary>
        public static AcceptNudger Start(ServiceHost host)
        {
            foreach (var dispatcher in host.ChannelDispatchers)
            {
                for (object l = dispatcher.Listener; l != null; l = l.GetType().GetField("inner_listener", Any)?.GetValue(l))
                {
                    if (l.GetType().GetField("accepted_clients", Any) != null)
                    {
                        var channels = l.GetType().GetField("accepted_channels", Any);
                        channels?.SetValue(l, Activator.CreateInstance(typeof(NoChannels<>).MakeGenericType(channels.FieldType.GetGenericArguments())));
                        return new AcceptNudger(l);
                    }
                }
            }

            return null;
        }

        private void Nudge()
        {
            try
            {
                var queued = (ICollection)_listener.GetType().GetField("accepted_clients", Any).GetValue(_listener);
                var waiting = (IList)_listener.GetType().GetField("accept_handles", Any).GetValue(_listener);
                if (queued.Count > 0)
                {
                    // All of them: the callback sets only the first, which may be one whose acceptor has given up.
                    foreach (var e in new ArrayList(waiting))
                    {
                        ((EventWaitHandle)e).Set();
                    }
                }
            }
            catch (Exception)
            {
                // The lists change under us (an acceptor took its event away): next time.
            }
        }

        public void Dispose() => _timer.Dispose();

        // A list of accepted channels that keeps none.
        private sealed class NoChannels<T> : SynchronizedCollection<T>
        {
            protected override void InsertItem(int index, T item)
            {
            }
        }
    }
}
