// Stand-in for UnityEngine's WWW (the Unity engine is not available here): a real HTTP GET on a
// background task; the game polls isDone each frame (see StandIn.HttpFetch.PollDone).
using System;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        readonly StandIn.HttpFetch m_Fetch;

        public WWW(string url)
        {
            m_Fetch = new StandIn.HttpFetch("GET", url, 0);
        }

        public bool isDone
        {
            get { return m_Fetch.PollDone(); }
        }

        // Null while running and after success (read before isDone by the callers, so it waits too).
        public string error
        {
            get
            {
                if (!m_Fetch.PollDone())
                {
                    return null;
                }
                if (m_Fetch.Error != null)
                {
                    return m_Fetch.Error;
                }
                return m_Fetch.StatusCode >= 400 ? m_Fetch.StatusCode + " " + m_Fetch.Reason : null;
            }
        }

        public string text
        {
            get { return m_Fetch.Done && m_Fetch.Body != null ? Encoding.UTF8.GetString(m_Fetch.Body) : string.Empty; }
        }

        public void Dispose()
        {
            m_Fetch.Abort();
        }
    }
}
