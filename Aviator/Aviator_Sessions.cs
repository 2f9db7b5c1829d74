/*
 * Keeps the sessions in a dictionary keyed by session key, with every method's access taken under
 * one lock. Without the pro version, at most one session can be registered.
 */
using System;
using System.Collections.Generic;

namespace Aviator
{
    public static class Aviator_Sessions
    {
        private static object _lock = new object();
        public static Dictionary<String, Aviator_Session> _sessionList = new Dictionary<String, Aviator_Session>();


        public static Boolean AddSession(Aviator_Session s)
        {

            lock (_lock)
            {
                // With versionPro any number of sessions is accepted; otherwise only when the list
                // is empty. A duplicate key, or a refused session, returns false.
                if ((AviatorConfig.versionPro) || (!AviatorConfig.versionPro && _sessionList.Count == 0)){
                    if (!_sessionList.ContainsKey(s.key))
                    {
                        _sessionList.Add(s.key, s);
                        return true;
                    }
                }
            }
            return false;
        }

        public static Aviator_Session GetSession(String key)
        {
            lock (_lock)
            {
                // A null or empty key, or one not registered, yields null.
                if (!String.IsNullOrEmpty(key))
                {
                    if (_sessionList.ContainsKey(key))
                        return _sessionList[key];
                }
            }
            return null;
        }

        /// <summary>
        /// Empties each session's data but leaves every session registered under its key.
        /// </summary>
        public static void ClearAllSessions()
        {
            lock (_lock)
            {
                foreach (var session in _sessionList.Values)
                {
                    session.ClearSession();
                }
            }

        }
    }
}
