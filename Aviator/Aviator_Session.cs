/*
 * Holds the state of one client session: a numeric id, a random key, a thread-safe user-data map,
 * and lists of mapped airports, runways, ILS, VOR/DME and custom data refs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Aviator
{
    public class Aviator_Session
    {
        /// <summary>
        /// Shared by all instances: ids start at 1 and grow by one per construction.
        /// </summary>
        private static Int32 counter = 0;
        public Boolean isToRefreshSession { get; set; }
        public Int32 id { get; set; }
        public String key { get; set; }
        public ConcurrentDictionary<String, object> userData = new ConcurrentDictionary<String, object>();
        public List<String> mappedAirports { get; set; }
        public List<String> mappedRunways { get; set; }
        public List<String> mappedIls { get; set; }
        public List<String> mappedVorDme { get; set; }
        public List<String> customDataRefs { get; set; }

        public Aviator_Session()
        {
            counter++;
            id = counter;
            // The "N" format gives 32 hex digits without hyphens; Aviator_Sessions uses this key
            // to look the session up.
            key = Guid.NewGuid().ToString("N");
            isToRefreshSession = true;
            mappedAirports = new List<String>();
            mappedRunways = new List<String>();
            mappedIls = new List<String>();
            mappedVorDme = new List<String>();
            customDataRefs = new List<String>();
        }

        /// <summary>
        /// customDataRefs is not cleared here.
        /// </summary>
        public void ClearMapCache()
        {
            mappedAirports.Clear();
            mappedRunways.Clear();
            mappedIls.Clear();
            mappedVorDme.Clear();
        }

        /// <summary>
        /// Keeps id, key and customDataRefs, and marks the session for refresh again.
        /// </summary>
        public void ClearSession()
        {
            isToRefreshSession = true;
            ClearMapCache();
            userData.Clear();
        }
    }
}
