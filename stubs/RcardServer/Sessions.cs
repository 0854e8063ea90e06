// Stand-in for the access-control server (not the real server): a small host written from this
// project's client code (006) so the client can be run and tested without the real server.
//
// Client sessions, keyed by their access token (a guid handed out by GetToken/GetUserToken). A session
// outlives its connection: a later connection resumes it by sending the token again.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DaldaLia.M5.DataAccessContract.DataObjects;
using DaldaLia.M5.RcardService;
using static DaldaLia.M5.DataAccessContract.M5ApplicationId;

namespace RcardServer
{
    public class Session
    {
        public string Token { get; set; }
        public M5Application ApplicationId { get; set; }
        public int Language { get; set; }

        /// <summary>The operator logged on with this session, or null before logon.</summary>
        public Operator Operator { get; set; }

        /// <summary>For a user (web user) session: the user's key.</summary>
        public int PkUser { get; set; }

        public bool EventsSubscribed { get; set; }
        public bool AsyncEventsSubscribed { get; set; }
        public bool AsyncWorkSubscribed { get; set; }
        public bool AttendanceSubscribed { get; set; }

        /// <summary>Async work results not yet fetched with GetAsyncEvents.</summary>
        public List<AsyncServerEvent> AsyncEvents { get; } = new List<AsyncServerEvent>();

        /// <summary>The callback channel of the session's latest connection.</summary>
        public IRcardServiceCallback Callback { get; set; }
    }

    /// <summary>Raised for a call that needs a logged-on session; its text contains "login" (what clients look for).</summary>
    public class SessionException : ApplicationException
    {
        public SessionException(string message) : base(message)
        {
        }
    }

    public class Sessions
    {
        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The session of a known token, else a new one.</summary>
        public Session GetOrCreate(string token, out bool resumed)
        {
            if (!string.IsNullOrEmpty(token) && _sessions.TryGetValue(token, out var s))
            {
                resumed = true;
                return s;
            }

            resumed = false;
            s = new Session { Token = Guid.NewGuid().ToString() };
            _sessions[s.Token] = s;
            return s;
        }

        public Session Find(string token)
        {
            return !string.IsNullOrEmpty(token) && _sessions.TryGetValue(token, out var s) ? s : null;
        }

        /// <summary>The logged-on session of a token; fails (with "login" in the text) for any other.</summary>
        public Session Require(string token)
        {
            var s = Find(token);
            if (s == null)
            {
                throw new SessionException("Unknown or ended session: login required.");
            }

            if (s.Operator == null)
            {
                throw new SessionException("Not logged on: login required.");
            }

            return s;
        }

        public void End(Session s)
        {
            _sessions.TryRemove(s.Token, out _);
            s.Operator = null;
        }

        public int CountLoggedOn(Operator op)
        {
            var n = 0;
            foreach (var s in _sessions.Values)
            {
                if (s.Operator == op)
                {
                    n++;
                }
            }

            return n;
        }

        public ICollection<Session> All => _sessions.Values;
    }
}
