// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// Mono host-side fix for the Mono client's Close(): a Mono duplex net.tcp client waits a fixed minute in
// Close() whatever the host does. It fails fast when the host, in the same write as its reply to the last
// call of a connection, sends a .NET Message Framing Fault record (which ends the client's receive loop
// quietly) and then resets the TCP connection at once (connect(fd, AF_UNSPEC) on Linux), so the client's
// End record write fails and Close() falls through to Abort(). Mono's host channel
// (TcpDuplexSessionChannel: fields "client" and "frame"; the frame manager writes through its field "s")
// is reached by reflection. Only used after calls that end a connection (GetServerInfo, Logoff, LogoffUser, a refused Logon,
// GetRcardSystems and a first GetServiceVersion, which come on the client's temporary channel) and on connections left idle
// (CloseIdle).
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.Text;

namespace RcardServer
{
    internal static class ConnectionCloser
    {
        private const string FaultString = "http://schemas.microsoft.com/ws/2006/05/framing/faults/ConnectionDispatchFailed";

        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        // Host channels already wrapped, keyed by the channel object.
        private static readonly ConditionalWeakTable<object, CloseAfterReplyStream> Wrapped = new ConditionalWeakTable<object, CloseAfterReplyStream>();

        [DllImport("libc", EntryPoint = "connect", SetLastError = true)]
        private static extern int SysConnect(int fd, byte[] address, int length);

        /// <summary>The host channel (transport) of the current operation, or null.</summary>
        public static object CurrentTransportChannel()
        {
            var channel = OperationContext.Current?.Channel;
            return channel == null ? null : FindTcpChannel(channel, 0);
        }

        /// <summary>
        /// True when the connection of the given host channel has been armed or reset (no more callbacks on it).
        /// </summary>
        public static bool IsClosing(object transport)
        {
            return transport != null && Wrapped.TryGetValue(transport, out var s) && (s.Armed || s.Dead);
        }

        /// <summary>
        /// Arms the current call's connection: its next write (the reply) carries a framing Fault record and the
        /// connection is reset right after it. Does nothing off Mono or when the channel can't be reached.
        /// </summary>
        public static bool CloseAfterReply()
        {
            if (!IsMono)
            {
                return false;
            }

            var tcp = CurrentTransportChannel();
            if (tcp == null)
            {
                return false;
            }

            LetClientReadAhead();
            return Arm(tcp);
        }

        /// <summary>
        /// Ends an idle connection at once: the one-way tick sent on its callback channel carries the framing Fault
        /// record and the reset follows, so the client's later Close() falls through to Abort(). Mono only.
        /// </summary>
        public static void CloseIdle(object transport, DaldaLia.M5.RcardService.IRcardServiceCallback callback)
        {
            if (!IsMono || transport == callback || ((ICommunicationObject)callback).State != CommunicationState.Opened || !Arm(transport))
            {
                return;
            }

            try
            {
                lock (callback)
                {
                    callback.SystemTimeTick(DateTime.Now);
                }
            }
            catch (Exception)
            {
                // The client had already gone: nothing left to close.
            }
        }

        // Wraps the host channel's frame stream (once) and arms it: its next write ends the connection.
        private static bool Arm(object tcp)
        {
            try
            {
                var client = tcp.GetType().GetField("client", Any)?.GetValue(tcp) as TcpClient;
                var frame = tcp.GetType().GetField("frame", Any)?.GetValue(tcp);
                var streamField = frame?.GetType().GetField("s", Any);
                if (client == null || streamField == null)
                {
                    return false;
                }

                lock (Wrapped)
                {
                    if (!Wrapped.TryGetValue(tcp, out var wrapper))
                    {
                        var inner = (Stream)streamField.GetValue(frame);
                        wrapper = new CloseAfterReplyStream(inner, client.Client);
                        streamField.SetValue(frame, wrapper);
                        Wrapped.Add(tcp, wrapper);
                    }

                    client.NoDelay = true;
                    wrapper.Armed = true;
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("RcardServer: close-after-reply not set up: " + ex);
                return false;
            }
        }

        // Mono's client sleeps 50 ms before each read: a one-way tick read first makes the client sleep while the
        // reply, the fault record and the reset arrive, so its End record write fails and Close() returns at once.
        private static void LetClientReadAhead()
        {
            try
            {
                var cb = OperationContext.Current?.GetCallbackChannel<DaldaLia.M5.RcardService.IRcardServiceCallback>();
                if (cb == null || ((ICommunicationObject)cb).State != CommunicationState.Opened)
                {
                    return;
                }

                lock (cb)
                {
                    cb.SystemTimeTick(DateTime.Now);
                }

                System.Threading.Thread.Sleep(20);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("RcardServer: tick before close not sent: " + ex.Message);
            }
        }

        // Walks the channel's fields (a few levels deep) to Mono's TcpDuplexSessionChannel.
        private static object FindTcpChannel(object o, int depth)
        {
            if (o == null || depth > 4)
            {
                return null;
            }

            if (RemotingServices.IsTransparentProxy(o))
            {
                // The callback channel Mono gives the operation context is a proxy: look in its real proxy.
                o = RemotingServices.GetRealProxy(o);
            }

            if (o.GetType().Name == "TcpDuplexSessionChannel")
            {
                return o;
            }

            for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Any | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string) ||
                        !(typeof(System.ServiceModel.Channels.IChannel).IsAssignableFrom(f.FieldType) || f.FieldType.Name.EndsWith("ContextChannel")))
                    {
                        continue;
                    }

                    var found = FindTcpChannel(f.GetValue(o), depth + 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        private static byte[] FaultRecord()
        {
            var text = Encoding.UTF8.GetBytes(FaultString);
            var ms = new MemoryStream();
            ms.WriteByte(0x08);
            var len = text.Length;
            while (len >= 0x80)
            {
                ms.WriteByte((byte)(len | 0x80));
                len >>= 7;
            }

            ms.WriteByte((byte)len);
            ms.Write(text, 0, text.Length);
            return ms.ToArray();
        }

        /// <summary>Stands between Mono's frame manager and the network stream of one host connection.</summary>
        private sealed class CloseAfterReplyStream : Stream
        {
            private readonly Stream _inner;
            private readonly Socket _socket;

            public CloseAfterReplyStream(Stream inner, Socket socket)
            {
                _inner = inner;
                _socket = socket;
            }

            public volatile bool Armed;
            public volatile bool Dead;

            public override void Write(byte[] buffer, int offset, int count)
            {
                if (Dead)
                {
                    throw new IOException("The connection was closed by the server.");
                }

                if (!Armed)
                {
                    _inner.Write(buffer, offset, count);
                    return;
                }

                var fault = FaultRecord();
                var all = new byte[count + fault.Length];
                Buffer.BlockCopy(buffer, offset, all, 0, count);
                Buffer.BlockCopy(fault, 0, all, count, fault.Length);
                Dead = true;
                Armed = false;
                _inner.Write(all, 0, all.Length);
                _inner.Flush();
                Reset();
            }

            private void Reset()
            {
                try
                {
                    // sockaddr with sa_family AF_UNSPEC (0): dissolves the association, the peer gets a reset.
                    SysConnect(_socket.Handle.ToInt32(), new byte[16], 16);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("RcardServer: reset failed: " + ex.Message);
                    _socket.LingerState = new LingerOption(true, 0);
                    _socket.Close();
                }
            }

            public override void Flush()
            {
                if (!Dead)
                {
                    _inner.Flush();
                }
            }

            public override int Read(byte[] buffer, int offset, int count) => _inner.Read(buffer, offset, count);
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override bool CanRead => _inner.CanRead;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        }
    }
}
