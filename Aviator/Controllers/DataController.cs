using DevExtreme.AspNet.Mvc;
using DevExtreme.AspNet.Data;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using Aviator.Models;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;

namespace Aviator.Controllers
{
    /// <summary>
    /// This controller provides the APIs for every combo-box, grid, and other resource used by the DevExtreme controls.
    /// </summary>
    public class DataController : BaseController
    {
        private object _lock = new object();

        /// <summary>
        /// This is a load rows for the grid function for the list of the airports.
        /// </summary>
        [HttpGet]
        public object GetAirportList(DataSourceLoadOptions loadOptions)
        {
            try
            {
                using (var dataContext = new aviatorContext())
                {
                    // The table is materialized, so the load options filter, sort and page in
                    // memory, and nothing reads from the context after it is disposed.
                    var _airports = dataContext.Airports.ToList<Airports>();
                    return DataSourceLoader.Load(_airports, loadOptions);
                }
            }
            catch (Exception general)
            {
                AviatorLogger.LogException(general, "DataController GetAirportList", "ERROR");
            }

            // Any failure returns null, which the client receives as an empty response rather than
            // an error status.
            return null;

        }
        [HttpGet]
        public JsonResult XPViews()
        {
            AviatorLogger.Log("XPViews initialization", "INFO");
            // Define the base directory where the data file is located
            string logPath = Path.GetDirectoryName(AviatorLogger.log_path);
            // Construct the full path to the xpviews.data file
            string filePath = Path.Combine(logPath, "xpviews.data");

            // Check if the specified file exists
            if (System.IO.File.Exists(filePath))
            {
               
                string json_list = string.Empty;
                try
                {
                    AviatorLogger.Log("XPViews data loaded from: " + filePath, "INFO");
                    // Read the file, skipping comment lines
                    var lines = System.IO.File.ReadAllLines(filePath);
                    // Non-empty lines are joined with no separator, so a JSON token must not be
                    // split across lines. Only whole lines starting with "--" or "//" (after
                    // leading spaces) are dropped; a comment after JSON on the same line stays in
                    // and breaks parsing.
                    json_list = string.Join("", lines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());

                    // Deserialize the JSON string to an object
                    object jsonobject = JsonConvert.DeserializeObject(json_list);

                    // Filter elements where 'enabled' is true
                    var result = ((IEnumerable)jsonobject).Cast<dynamic>()
                                       .Where(item => (bool)item.enabled);

                    // The Where is deferred, so the enabled casts run only when the result is
                    // serialized, after this method returns. An element without a boolean
                    // "enabled" fails there, not in the catch below.
                    return Json(result);
                }
                catch(Exception xpe)
                {
                    AviatorLogger.LogException(xpe, "DataController XPViews", "ERROR");

                }

            }
            else
            {
                AviatorLogger.Log("XPViews data file NOT FOUND: " + filePath, "INFO");
            }
            // Reached when the file is missing, empty (the deserialized null makes Cast throw) or
            // not valid JSON; the client then receives a JSON null.
            return Json(null);

        }
        [HttpGet]
        public object Music(DataSourceLoadOptions loadOptions)
        {
            AviatorLogger.Log("Music stations initialization", "INFO");
            // Define the base directory where the data file is located
            string logPath = Path.GetDirectoryName(AviatorLogger.log_path);
            // Construct the full path to the music.data file
            string file_path = Path.Combine(logPath, "music.data");

            // Check if the specified file exists
            if (System.IO.File.Exists(file_path))
            {

                try
                {
                    AviatorLogger.Log("Music stations data loaded from: " + file_path, "INFO");
                    // Read the entire content of the file
                    var lines = System.IO.File.ReadAllLines(file_path);

                    // Filter out comments and empty lines
                    List<object> list = new List<object>();
                    var index = 0;
                    // Stations before any genre line fall under "Misc".
                    var category = "Misc";
                    foreach (string line in lines)
                    {
                        try
                        {
                            // A genre line sets the category for every station after it until the
                            // next genre line. Only the text between the first and second "=" is
                            // kept, so "--Genre=Jazz" gives "Jazz". "--Genre=" alone throws on
                            // genres[1]; the line is skipped and the category stays unchanged.
                            if (!string.IsNullOrEmpty(line.Trim()) && line.Trim().StartsWith("--Genre="))
                            {
                                string[] genres = line.Split("=",StringSplitOptions.RemoveEmptyEntries);
                                category = genres[1];
                            }

                            // Genre lines also start with "--", so this test keeps them from being
                            // read as stations.
                            if (!string.IsNullOrEmpty(line.Trim())  && !line.Trim().StartsWith("--"))
                            {
                                // A station line is "Name|url"; parts after the second are
                                // ignored. A line with no "|" throws on parts[1] and is skipped.
                                string[] parts = line.Split("|", StringSplitOptions.RemoveEmptyEntries);
                                dynamic obj = new ExpandoObject();
                                obj.Name = parts[0];
                                obj.url = parts[1];
                                obj.index = index;
                                obj.Category = category;
                                list.Add(obj);
                                // Incremented only after a station is added, so failed lines leave
                                // no gap: index is the 0-based position among the loaded stations.
                                index++;
                            }
                        }
                        catch (Exception ex)
                        {
                            AviatorLogger.Log("DataController Music station data error: " + line, "INFO");
                            AviatorLogger.LogException(ex, "DataController Music", "ERROR");
                        }
                    }
                    // Load the data with the specified load options    
                    return DataSourceLoader.Load(list, loadOptions); 
                }
                catch (Exception xpe)
                {
                    AviatorLogger.LogException(xpe, "DataController Music", "ERROR");

                }

            }
            else
            {
                AviatorLogger.Log("Music stations data file NOT FOUND: " + file_path, "INFO");
            }
            return Json(null);

        }

        [HttpGet]
        public JsonResult Maps()
        {
            AviatorLogger.Log("Maps initialization", "INFO");
            // Define the base directory where the data file is located
            string logPath = Path.GetDirectoryName(AviatorLogger.log_path);
            // Construct the full path to the maps.data file
            string filePath = Path.Combine(logPath, "maps.data");

            // Check if the specified file exists
            if (System.IO.File.Exists(filePath))
            {

                string json_list = string.Empty;
                try
                {
                    AviatorLogger.Log("Maps data loaded from: " + filePath, "INFO");
                    // Read the file, skipping comment lines
                    var lines = System.IO.File.ReadAllLines(filePath);
                    json_list = string.Join("", lines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());

                    // Deserialize the JSON string to an object
                    object jsonobject = JsonConvert.DeserializeObject(json_list);

                    // Filter elements where 'enabled' is true
                    var result = ((IEnumerable)jsonobject).Cast<dynamic>()
                                       .Where(item => (bool)item.enabled);

                    return Json(result);
                }
                catch (Exception xpe)
                {
                    AviatorLogger.LogException(xpe, "DataController Maps data", "ERROR");

                }

            }
            else
            {
                AviatorLogger.Log("XPViews data file NOT FOUND: " + filePath, "INFO");
            }
            return Json(null);

        }
        [ProRequirement()]
        [HttpGet]
        public JsonResult WeatherPresets()
        {
            AviatorLogger.Log("WeatherPresets initialization", "INFO");
            // Define the base directory where the data file is located
            string logPath = Path.GetDirectoryName(AviatorLogger.log_path);
            // Construct the full path to the weather.data file
            string filePath = Path.Combine(logPath, "weather.data");

            // Check if the specified file exists
            if (System.IO.File.Exists(filePath))
            {

                string json_list = string.Empty;
                try
                {
                    AviatorLogger.Log("WeatherPresets data loaded from: " + filePath, "INFO");
                    // Read the file, skipping comment lines
                    var lines = System.IO.File.ReadAllLines(filePath);
                    json_list = string.Join("", lines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());

                    // Deserialize the JSON string to an object
                    object jsonobject = JsonConvert.DeserializeObject(json_list);

                    // Filter elements where 'enabled' is true
                    var result = ((IEnumerable)jsonobject).Cast<dynamic>()
                                       .Where(item => (bool)item.enabled);

                    return Json(result);
                }
                catch (Exception xpe)
                {
                    AviatorLogger.LogException(xpe, "DataController WeatherPresets", "ERROR");

                }

            }
            else
            {
                AviatorLogger.Log("WeatherPresets data file NOT FOUND: " + filePath, "INFO");
            }
            return Json(null);

        }



        [ProRequirement()]
        [HttpGet]
        public JsonResult PlaneViews()
        {
            var views = XPlaneConnector.XPInterface.GetThisPlaneViews();

            if (views != null)
            {
                // Hides the pilot, copilot and cockpit views, whatever their case. Like the other
                // filters, this runs during serialization, and a view with a null name fails
                // there.
                var filteredViews = ((IEnumerable)views).Cast<dynamic>()
                    .Where(item => ((string)item.name).ToLower() != "pilot" && ((string)item.name).ToLower() != "copilot" && ((string)item.name).ToLower() != "cockpit");

                return Json(filteredViews);
            }
            else
            {
                return Json(null);
            }


        }
        [ProRequirement()]
        [HttpGet]
        public JsonResult PlaneAddView(string id, bool deleteView = false)
        {
            // The same call adds the view or, when deleteView is true, deletes it.
            XPlaneConnector.XPInterface.ThisPlaneViewsAdd(id, deleteView);
            return Json(true);
        }

        [ProRequirement()]
        [HttpGet, HttpPost, HttpDelete]
        public void PlaneDeleteView(string id = null)
        {
            // extract the view key from the posted form, or from the id of a request without one
            string key = Request.HasFormContentType ? (string)Request.Form["key"] : id;
            XPlaneConnector.XPInterface.ThisPlaneViewsAdd(key, true);
        }

        [ProRequirement()]
        [HttpGet]
        public JsonResult WeatherPreset(string id, bool deletePreset = false)
        {
            // The same call adds the preset or, when deletePreset is true, deletes it.
            XPlaneConnector.XPInterface.WeatherPresets(id, deletePreset);
            return Json(true);
        }

        /// <summary>
        /// The active aircraft's switch items; with an id, only the items of that panel (tab_name).
        /// </summary>
        [HttpGet]
        public JsonResult SwitchesData(string id = null)
        {
            var switches = XPlaneConnector.XPInterface.activeSwitches;
            if (switches == null || string.IsNullOrEmpty(id))
            {
                return Json(switches ?? new object[0]);
            }
            return Json(((IEnumerable)switches).Cast<dynamic>().Where(item => (string)item.tab_name == id).ToArray());
        }

        /// <summary>
        /// retrieve active map content for all the active maps dialogs
        /// </summary>
        /// <returns>the active maps loaded with the given load options</returns>
        [HttpGet]
        public object ActiveMaps(DataSourceLoadOptions loadOptions)
        {
            return DataSourceLoader.Load(AviatorConfig.activeMaps, loadOptions);
        }


        /// <summary>
        /// remove special characters from file names and returns a filename string valid for the OS
        /// </summary>
        /// <param name="name">the initial file name</param>
        /// <returns>return a valid file name for the OS</returns>
        private string MakeValidFileName(string name)
        {
            // The invalid characters are escaped so they can sit inside a regex character class.
            string invalidChars = System.Text.RegularExpressions.Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()));
            // The first alternative replaces trailing dots, along with any invalid characters just
            // before them, with one "_". The second replaces each run of invalid characters with
            // one "_". On Windows "a:b?.." becomes "a_b_".
            string invalidRegStr = string.Format(@"([{0}]*\.+$)|([{0}]+)", invalidChars);

            return System.Text.RegularExpressions.Regex.Replace(name, invalidRegStr, "_");
        }

        [HttpGet]
        public object GetRouteWaypoints(DataSourceLoadOptions loadOptions)
        {
            try
            {
                // The route file is in a "route" folder next to the database, not next to the log
                // like the other data files.
                string path = System.IO.Path.Combine(Path.GetDirectoryName(Aviator.Models.aviatorContext.database_path), "route", "route.fms");

                if (System.IO.File.Exists(path))
                {
                    dynamic theseWaypoints = XPlaneFiles.FMSLoad(path);
                    var retList = new List<RouteWaypoint>();
                    var counter = 0;
                    foreach (var thisWaypoint in theseWaypoints.waypoints)
                    {
                        // Incremented before use, so ids start at 1 and follow file order, giving
                        // the grid a unique key per row.
                        counter++;
                        retList.Add(new RouteWaypoint()
                        {
                            id = counter,
                            type = thisWaypoint.type,
                            identifier = thisWaypoint.id,
                            via = thisWaypoint.via,
                            altitude = thisWaypoint.altitude,
                            latitude = thisWaypoint.latitude,
                            longitude = thisWaypoint.longitude,
                            metadata = thisWaypoint.metadata
                        });

                    }

                    return DataSourceLoader.Load(retList, loadOptions);

                }
            }
            catch (Exception ex) { AviatorLogger.LogException(ex, "DataController GetRouteWaypoints", "ERROR"); }
            // Also reached when route.fms does not exist, so a missing route and a load failure
            // look the same to the client.
            return null;
        }

    }
}
