/*
 * Locates an X-Plane installation, starts it, and loads its navigation, airport and aircraft data
 * and its saved FMS flight plans into the Aviator database through aviatorContext. Find_Xplane
 * fills the shared static xplane_path, and every other method that builds a path reads it, so the
 * path must be resolved first; Import_XPlane_Files calls Find_Xplane when the path is empty.
 * Import_XPlane_Files refills the earth_nav, airports and runways tables from earth_nav.dat and
 * apt.dat when a marker file asks for an update or a table is empty, then rescans .acf files when
 * versionPro is set. FMSLoad parses .fms files into ExpandoObject routes, GetWaypointData adds
 * details to each waypoint from the imported tables, and ImportFMSFile inserts or updates one Fpl
 * row per file name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Runtime.InteropServices;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System.Security.Cryptography;
using Aviator.Models;

namespace Aviator
{
    /// <summary>
    /// All members are static, and the two fields are the only state, shared by every caller in the
    /// process.
    /// </summary>
    public static class XPlaneFiles
    {
        /// <summary>
        /// Installation root, set by Find_Xplane from config or by walking up from the executable.
        /// It is null or empty until then, and every path built from it below (Aircraft, Resources,
        /// Output, Log.txt) depends on it being set first.
        /// </summary>
        public static string xplane_path;
        /// <summary>
        /// Text taken from the first line of Log.txt by Get_XPlane_Version; it stays null if that
        /// line is empty or the method never runs.
        /// </summary>
        public static string xplane_version;
        /// <summary>
        /// A folder counts as an X-Plane root only when it has all three subfolders, Aircraft,
        /// Resources and Output; missing any one of them returns false, and that result drives the
        /// upward search in Find_Xplane.
        /// </summary>
        public static bool Is_Xplane_Folder(string path)
        {
            if (Directory.Exists(Path.Combine(path, "Aircraft")) && Directory.Exists(Path.Combine(path, "Resources")) && Directory.Exists(Path.Combine(path, "Output")))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Resolves xplane_path in two stages: the configured path if that folder exists, otherwise
        /// the first folder, starting at the running executable's own folder and moving up through
        /// its ancestors, that passes Is_Xplane_Folder. If neither stage finds a folder, the whole
        /// process exits with code -103.
        /// </summary>
        public static void Find_Xplane()
        {
            try
            {
                AviatorLogger.Log("Find_Xplane() started", "INFO");
                xplane_path = AviatorConfig.getString("x-plane:path");
                // A configured folder that does not exist is treated as unset, so the search below
                // runs instead of using that setting.
                if (!Directory.Exists(xplane_path))
                {
                    xplane_path = string.Empty;
                }
                // A path made only of spaces is also treated as unset and starts the search.
                if (string.IsNullOrEmpty(xplane_path.Trim()))
                {
                    // The search starts at the folder holding the running executable, so a program
                    // placed in any subfolder of the X-Plane tree finds the root above it.
                    string sDir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                    try
                    {
                        while (Is_Xplane_Folder(sDir) == false)
                        {
                            // One level per step. At the root GetParent returns null, the access
                            // throws, and the catch leaves the path empty, which leads to the exit
                            // below.
                            sDir = Directory.GetParent(sDir).FullName;
                        }
                        xplane_path = sDir;
                        AviatorLogger.Log("xplane_path found at: " + xplane_path, "INFO");
                    }
                    catch (Exception ex)
                    {
                        AviatorLogger.LogException(ex, "Find_Xplane() Is_Xplane_Folder");
                    }


                    // An empty path here means the upward walk reached the filesystem root and the
                    // exception above was logged.
                    if (string.IsNullOrEmpty(xplane_path))
                    {
                        AviatorLogger.Log("XPlaneFiles Find_Xplane xplane_path NOT FOUND!");
                        // This ends the entire process, not just this method, so no later code in
                        // the program runs after a failed search.
                        Environment.Exit(-103);
                    }
                    else
                    {
                        AviatorLogger.Log("xplane_path found  at: " + xplane_path);
                    }
                }
                else
                {
                    AviatorLogger.Log("xplane_path defined at: " + xplane_path);
                }
            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "XPlaneFiles Find_Xplane");
            }
        }

        /// <summary>
        /// Builds the executable path for the current OS and starts it with no arguments. The
        /// Windows name is the default and is kept on any OS that is neither macOS nor Linux. Start
        /// failures are logged and not rethrown, so the method returns normally whether or not
        /// X-Plane started.
        /// </summary>
        public static void Start_XPlane()
        {
            string fileName = Path.Combine(xplane_path, "X-Plane.exe");
            string arguments = string.Empty;
            string workingDirectory = xplane_path;
            // On macOS the binary inside the X-Plane.app bundle is run directly, and the working
            // directory is cleared, so ProcessStartInfo uses its default instead of the root
            // folder.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                fileName = Path.Combine(xplane_path, "X-Plane.app", "Contents", "MacOS", "X-Plane");
                workingDirectory = string.Empty;
            }
            // The Linux names are tried in order and the first one that exists wins; for example,
            // if only X-Plane-x86_64 exists, the i686 check fails and the second name is kept.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                fileName = Path.Combine(xplane_path, "X-Plane-i686");
                if (!File.Exists(fileName))
                {
                    fileName = Path.Combine(xplane_path, "X-Plane-x86_64");
                }
                if (!File.Exists(fileName))
                {
                    fileName = Path.Combine(xplane_path, "X-Plane-amd64");
                }
                if (!File.Exists(fileName))
                {
                    // When none of the names exists, this text becomes the file name,
                    // Process.Start throws on it, and the catch below logs the error message.
                    fileName = "No linux executable found.";
                }
            }

            try
            {
                AviatorLogger.Log("Starting X-Plane at " + fileName, "INFO");
                Process process = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = fileName;
                startInfo.Arguments = arguments;
                startInfo.WorkingDirectory = workingDirectory;
                process.StartInfo = startInfo;
                process.Start();
            }
            catch (Exception ex)
            {
                AviatorLogger.Log("Error starting X-Plane: " + ex.Message, "INFO");
            }
        }

        /// <summary>
        /// Forces a full refresh. Writing updatexpdata.inf is what makes Import_XPlane_Files clear
        /// and reload the tables; without that marker it imports only into empty tables. The file's
        /// text is only a note, because the import checks that the file exists, not what it
        /// contains.
        /// </summary>
        public static void UpdateXPdata()
        {
            AviatorLogger.Log("UpdateXPdata() executed", "INFO");
            // Marker files live in the Data folder under the logger's root directory, the same
            // place Import_XPlane_Files looks for them.
            string data_dir = Path.Combine(AviatorLogger.root_directory, "Data");
            string updatexpdata_file = Path.Combine(data_dir, "updatexpdata.inf");
            if (System.IO.File.Exists(updatexpdata_file))
            {
                System.IO.File.Delete(updatexpdata_file);
            }
            System.IO.File.WriteAllText(updatexpdata_file, "Updating airport and navigation data from X-Plane");
            Import_XPlane_Files();
        }

        /// <summary>
        /// With updatexpdata.inf present, clears earth_nav, airports and runways first; either way,
        /// earth_nav and airports are each imported only if the table is empty at that point, so a
        /// normal run over filled tables reads no files. The marker files track an update: at the
        /// start updatexpdata.inf becomes update.inf plus updatexpdata.bak, and at the end
        /// update.inf is renamed to updated.inf. Any exception is logged and swallowed.
        /// </summary>
        public static void Import_XPlane_Files()
        {
            // These names must match those in UpdateXPdata. While update.inf exists, an update is
            // running or was cut off; updated.inf means the last update reached its end.
            string data_dir = Path.Combine(AviatorLogger.root_directory, "Data");
            string updatexpdata_file = Path.Combine(data_dir, "updatexpdata.inf");
            string updatexpdata_file_bak = Path.Combine(data_dir, "updatexpdata.bak");
            string updatexpdata_update_file = Path.Combine(data_dir, "update.inf");
            string updatexpdata_update_file_end = Path.Combine(data_dir, "updated.inf");
            string updatexpdata_update_file_bak = Path.Combine(data_dir, "updated.bak");
            // Records that this run began from the marker, so update.inf is renamed to updated.inf
            // only after both imports.
            bool isUpdate = false;
            try
            {
                using (aviatorContext context = new aviatorContext())
                {
                    // Find_Xplane may end the process here if no installation is found.
                    if (string.IsNullOrEmpty(xplane_path))
                    {
                        Find_Xplane();
                    }
                    if (System.IO.File.Exists(updatexpdata_file))
                    {
                        AviatorLogger.Log("Updating X-Plane data due updatexpdata.inf", "INFO");
                        isUpdate = true;
                        // Old backups are deleted first because File.Move throws when its target
                        // already exists.
                        if (System.IO.File.Exists(updatexpdata_update_file_bak))
                        {
                            System.IO.File.Delete(updatexpdata_update_file_bak);
                        }
                        if (System.IO.File.Exists(updatexpdata_file_bak))
                        {
                            System.IO.File.Delete(updatexpdata_file_bak);
                        }
                        // An update.inf left by an interrupted update is replaced.
                        System.IO.File.Copy(updatexpdata_file, updatexpdata_update_file, true);
                        // Moving the marker away means the next start does not clear the tables
                        // again unless UpdateXPdata writes a new marker.
                        System.IO.File.Move(updatexpdata_file, updatexpdata_file_bak);

                        // Runs before the deletes below, so whatever it saves is taken from the
                        // still filled tables.
                        AviatorLogger.performBackup(); //backup DB

                        AviatorLogger.Log("Clearing current earth_nav table...", "INFO");
                        // ExecuteSqlRaw runs each delete against the database at once; these
                        // emptied tables are what make the Count checks below start the imports.
                        context.Database.ExecuteSqlRaw("DELETE FROM earth_nav;");
                        AviatorLogger.Log("Clearing current airports table...", "INFO");
                        context.Database.ExecuteSqlRaw("DELETE FROM airports;");
                        AviatorLogger.Log("Clearing current runways table...", "INFO");
                        context.Database.ExecuteSqlRaw("DELETE FROM runways;");
                        // The raw deletes bypass change tracking, so this call has nothing pending
                        // from them.
                        context.SaveChanges();
                        AviatorLogger.Log("Clearing done.", "INFO");
                    }
                    // Import_Earth_Nav deletes the table again and resets its id sequence, so an
                    // import into an already empty table still restarts id numbering.
                    if (context.EarthNav.Count() == 0)
                    {
                        // If earth_nav.dat is missing under Resources/default data, that is only
                        // logged and the table stays empty, so the next run tries again.
                        string fileName = Path.Combine(xplane_path, "Resources", "default data", "earth_nav.dat");
                        if (File.Exists(fileName))
                        {
                            Import_Earth_Nav(fileName);
                        }
                        else
                        {
                            AviatorLogger.Log("FILE NOT FOUND: " + fileName, "INFO");
                        }
                    }
                    // The runways table is cleared and refilled together with airports, but only
                    // the airports count decides whether that happens; runways are not checked on
                    // their own.
                    if (context.Airports.Count() == 0)
                    {
                        string fileName = Path.Combine(xplane_path, "Resources", "default scenery", "default apt dat", "Earth nav data", "apt.dat");
                        if (File.Exists(fileName))
                        {
                            Import_apt_dat(fileName);
                        }
                        else
                        {
                            AviatorLogger.Log("FILE NOT FOUND: " + fileName, "INFO");
                        }
                    }

                    // Reached only if both import steps returned without throwing. An exception
                    // jumps to the catch below, and update.inf stays in place as a sign the update
                    // did not finish.
                    if (isUpdate)
                    {

                        if (System.IO.File.Exists(updatexpdata_update_file_end))
                        {
                            System.IO.File.Delete(updatexpdata_update_file_end);
                        }
                        // An older updated.inf is deleted first because Move does not overwrite.
                        System.IO.File.Move(updatexpdata_update_file, updatexpdata_update_file_end);

                        isUpdate = false;
                        AviatorLogger.Log("Updating X-Plane data done.", "INFO");
                    }

                    // Aircraft scanning runs after the data import, and only when this
                    // configuration flag is set.
                    if (AviatorConfig.versionPro)
                    {
                        AviatorLogger.Log("Loading aircrafts...");
                        CheckAllAircrafts();
                    }

                }
            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "XPlaneFiles Import_XPlane_Files");
            }
        }

        /// <summary>
        /// Reads only the first line of Log.txt in the installation root and keeps everything after
        /// its first 12 characters as the version. It expects Log.txt to exist and its first line
        /// to hold at least 12 characters; nothing here catches the exceptions otherwise.
        /// </summary>
        public static void Get_XPlane_Version()
        {
            string fileName = Path.Combine(xplane_path, "Log.txt");
            string text;
            // FileShare.ReadWrite lets the file be opened even while another process holds it open
            // for writing.
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader data = new StreamReader(stream))
            {
                // ReadLine returns null on an empty file; falling back to an empty string makes
                // the check below leave xplane_version unchanged.
                text = data.ReadLine() ?? "";
            }
            AviatorLogger.Log("Get_XPlane_LogData " + text);
            if (!string.IsNullOrEmpty(text))
            {
                // For example, a first line of 30 characters yields its last 18 characters.
                xplane_version = text.Substring(12, (text.Length - 12));
            }
            AviatorLogger.Log("Get_XPlane_Version " + xplane_version);
        }

        /// <summary>
        /// Replaces the whole earth_nav table with the records of one navigation data file. The
        /// delete and sequence reset use one context and the inserts a second one; all inserts are
        /// saved in a single SaveChanges at the end. A parse error partway through therefore leaves
        /// the table empty rather than half filled, and the exception passes to the caller.
        /// </summary>
        public static void Import_Earth_Nav(string filepath)
        {
            AviatorLogger.Log("Importing " + filepath);
            int lines = 0;
            string line;

            using (aviatorContext ExternalDataContext = new aviatorContext())
            {
                ExternalDataContext.Database.ExecuteSqlRaw("delete from earth_nav");
                // Deleting the table's sqlite_sequence row restarts its AUTOINCREMENT numbering,
                // so the new rows get ids from 1 again.
                ExternalDataContext.Database.ExecuteSqlRaw("delete from sqlite_sequence where name = 'earth_nav'");
                ExternalDataContext.SaveChanges();
            }

            var totalTimeStart = DateTime.Now;
            StreamReader file = new StreamReader(filepath);
            using (aviatorContext ExternalDataContext = new aviatorContext())
            {
                while ((line = file.ReadLine()) != null)
                {
                    // Fields are separated by any run of spaces; tabs are not separators here.
                    string[] items = line.Split(" ", StringSplitOptions.RemoveEmptyEntries);

                    // Only lines with at least 9 fields and a first field of one or two characters
                    // are treated as records; every other line is counted in lines but skipped.
                    if (items.Count() >= 9 && items[0].Length <= 2) //Earth nav data lines
                    {
                        EarthNav recordToAdd = new EarthNav();
                        // All numbers are parsed with en-US culture, so a decimal point is read
                        // the same way on machines whose locale uses a comma.
                        recordToAdd.RowCode = Convert.ToInt32(items[0], CultureInfo.GetCultureInfo("en-US"));
                        recordToAdd.Latitude = (Convert.ToDouble(items[1], CultureInfo.GetCultureInfo("en-US")));
                        recordToAdd.Longitude = (Convert.ToDouble(items[2], CultureInfo.GetCultureInfo("en-US")));
                        recordToAdd.Elevation = Convert.ToInt32(items[3], CultureInfo.GetCultureInfo("en-US"));
                        recordToAdd.Frequency = Convert.ToInt32(items[4], CultureInfo.GetCultureInfo("en-US"));
                        // Range is parsed as a double and then truncated, so 25.9 becomes 25,
                        // where Convert.ToInt32 on that text would throw.
                        recordToAdd.Range = (int)Convert.ToDouble(items[5], CultureInfo.GetCultureInfo("en-US"));
                        recordToAdd.Bearing = Convert.ToDouble(items[6], CultureInfo.GetCultureInfo("en-US"));
                        recordToAdd.Identifier = items[7];
                        recordToAdd.Airport = items[8];
                        recordToAdd.Region = items[9];
                        string name = string.Empty;
                        // Row codes 2, 3, 12 and 13 take the name from field 10 onward. Every
                        // other code stores field 10 as Runway and takes the name from field 11
                        // onward. For example, if fields 10 and 11 are X and Y, code 2 gets the
                        // name "X Y", while code 4 gets Runway X and the name Y.
                        switch (items[0])
                        {
                            case "2":
                            case "3":
                            case "12":
                            case "13":
                                for (int j = 10; j < items.Count(); j++)
                                {
                                    if (name != "")
                                    {
                                        name += " ";
                                    }
                                    name += items[j];
                                }
                                recordToAdd.Name = name;
                                break;
                            default:
                                for (int j = 11; j < items.Count(); j++)
                                {
                                    if (name != "")
                                    {
                                        name += " ";
                                    }
                                    name += items[j];
                                }
                                recordToAdd.Name = name;
                                recordToAdd.Runway = items[10];
                                break;
                        }
                        // Each record is only tracked here and nothing is written until the
                        // SaveChanges after the loop, so every record of the file stays in memory
                        // until then.
                        ExternalDataContext.EarthNav.Add(recordToAdd);

                    }



                    // Counts every line read, skipped ones included, so the logged total is the
                    // number of file lines, not of records.
                    lines++;
                }

                ExternalDataContext.SaveChanges();
            }
            file.Close();
            AviatorLogger.Log("There were " + lines + " lines.", "INFO");

            var totalElapsed = DateTime.Now - totalTimeStart;
            AviatorLogger.Log("Time: " + totalElapsed.TotalMilliseconds, "INFO");




        }

        /// <summary>
        /// Rebuilds airports and runways from an apt.dat file, reading it line by line as a small
        /// state machine. A line whose first field is 1 opens a new airport; the lines after it add
        /// metadata, runways, boundary points and frequencies to that airport until an empty line
        /// closes it. Runways are linked to their airport by the ICAO text, not by id. As in
        /// Import_Earth_Nav, everything is saved in one SaveChanges at the end.
        /// </summary>
        public static void Import_apt_dat(string filepath)
        {
            AviatorLogger.Log("Importing " + filepath, "INFO");
            int lines = 0;
            string line;
            using (aviatorContext ExternalDataContext = new aviatorContext())
            {
                ExternalDataContext.Database.ExecuteSqlRaw("delete from airports");
                ExternalDataContext.Database.ExecuteSqlRaw("delete from sqlite_sequence where name = 'airports'");
                ExternalDataContext.Database.ExecuteSqlRaw("delete from runways");
                ExternalDataContext.Database.ExecuteSqlRaw("delete from sqlite_sequence where name = 'runways'");
                ExternalDataContext.SaveChanges();
            }

            var totalTimeStart = DateTime.Now;

            // State of the airport being read; all of it is reset or replaced when the next
            // airport header line arrives.
            string icao = string.Empty;
            Airports airport = null;
            string name = string.Empty;
            // Points made from fields 1 and 2 of each boundary row in a 130 block; icaoboundaries
            // below collects runway end coordinates as the fallback boundary.
            List<Tuple<double, double>> boundaries = new List<Tuple<double, double>>();
            List<Tuple<double, double>> icaoboundaries = new List<Tuple<double, double>>();
            // True from an airport header line until the next empty line, and every per-airport
            // branch below requires it. It is set only where airport is assigned, so airport is
            // never null while it is true.
            bool startboundaries = false;
            // True from a line starting with 130 until the next line starting with 113.
            bool boundariesfound = false;
            List<Tuple<int, string>> frequencies = new List<Tuple<int, string>>();

            StreamReader file = new StreamReader(filepath);
            using (aviatorContext ExternalDataContext = new aviatorContext())
            {
                while ((line = file.ReadLine()) != null)
                {
                    string[] items = line.Split(" ", StringSplitOptions.RemoveEmptyEntries);
                    // In the header, field 1 is the elevation, field 4 the ICAO code, and fields 5
                    // onward the name joined with single spaces.
                    if (items.Count() >= 4 && items[0] == "1")
                    {
                        // The lists are cleared rather than replaced; earlier airports already
                        // hold JSON strings made from them, not the lists themselves.
                        boundaries.Clear();
                        icaoboundaries.Clear();
                        frequencies.Clear();
                        name = string.Empty;
                        for (int j = 5; j < items.Count(); j++)
                        {
                            if (name != "")
                            {
                                name += " ";
                            }
                            name += items[j];
                        }
                        icao = items[4];
                        airport = new Airports();
                        airport.Icao = icao;
                        airport.Name = name;
                        airport.Elevation = Convert.ToInt32(items[1], CultureInfo.GetCultureInfo("en-US"));
                        // lines is the zero-based index of the current line because it is
                        // incremented only at the end of the loop body, so AirportBegin and
                        // AirportEnd mark this airport's span in the file.
                        airport.AirportBegin = lines;
                        // The airport is added before its fields are complete; later lines change
                        // this tracked object, and the final SaveChanges writes its last state.
                        ExternalDataContext.Airports.Add(airport);
                        startboundaries = true;
                    }

                    // 1302 lines are name/value pairs; only datum_lat, datum_lon, iata_code,
                    // transition_alt and country are kept, and other names are ignored.
                    if (startboundaries && items.Count() > 2 && items[0] == "1302" && items[1] == "datum_lat" && airport != null)
                    {
                        airport.Latitude = Convert.ToDouble(items[2], CultureInfo.GetCultureInfo("en-US"));
                    }
                    if (startboundaries && items.Count() > 2 && items[0] == "1302" && items[1] == "datum_lon" && airport != null)
                    {
                        airport.Longitude = Convert.ToDouble(items[2], CultureInfo.GetCultureInfo("en-US"));
                    }
                    if (startboundaries && items.Count() > 2 && items[0] == "1302" && items[1] == "iata_code" && airport != null)
                    {
                        airport.Iata = items[2];
                    }
                    // transition_alt and country join every field from 2 onward with spaces, so
                    // values containing spaces are kept whole. name is reused as scratch space,
                    // which does not affect airport.Name because that was already assigned.
                    if (startboundaries && items.Count() > 2 && items[0] == "1302" && items[1] == "transition_alt" && airport != null)
                    {
                        name = string.Empty;
                        for (int j = 2; j < items.Count(); j++)
                        {
                            if (name != "")
                            {
                                name += " ";
                            }
                            name += items[j];
                        }
                        airport.TransitionAlt = name;
                    }
                    if (startboundaries && items.Count() > 2 && items[0] == "1302" && items[1] == "country" && airport != null)
                    {
                        name = string.Empty;
                        for (int j = 2; j < items.Count(); j++)
                        {
                            if (name != "")
                            {
                                name += " ";
                            }
                            name += items[j];
                        }
                        airport.Country = name;
                    }
                    // In a runway row, fields 1 to 7 describe the whole runway, fields 8 to 16 end
                    // A, and fields 17 to 25 end B.
                    if (startboundaries && items.Count() >= 7 && items[0] == "100")
                    {
                        Runways runway = new Runways();
                        runway.Airport = icao;
                        runway.Width = Convert.ToDouble(items[1], CultureInfo.GetCultureInfo("en-US"));
                        runway.Surface = Convert.ToInt32(items[2], CultureInfo.GetCultureInfo("en-US"));
                        runway.Shoulder = Convert.ToInt32(items[3], CultureInfo.GetCultureInfo("en-US"));
                        runway.Smoothness = Convert.ToDouble(items[4], CultureInfo.GetCultureInfo("en-US"));
                        runway.CentreLineLights = Convert.ToInt32(items[5], CultureInfo.GetCultureInfo("en-US"));
                        runway.EdgeLighting = Convert.ToInt32(items[6], CultureInfo.GetCultureInfo("en-US"));
                        runway.AutoSigns = Convert.ToInt32(items[7], CultureInfo.GetCultureInfo("en-US"));
                        runway.RunwayA = items[8];
                        runway.LatitudeA = Convert.ToDouble(items[9], CultureInfo.GetCultureInfo("en-US"));
                        runway.LongitudeA = Convert.ToDouble(items[10], CultureInfo.GetCultureInfo("en-US"));
                        runway.DisplacedThresholdA = Convert.ToDouble(items[11], CultureInfo.GetCultureInfo("en-US"));
                        runway.OverrunA = Convert.ToDouble(items[12], CultureInfo.GetCultureInfo("en-US"));
                        runway.RunwayMarkingsA = Convert.ToInt32(items[13], CultureInfo.GetCultureInfo("en-US"));
                        runway.ApproachLightingA = Convert.ToInt32(items[14], CultureInfo.GetCultureInfo("en-US"));
                        runway.TdzlightingA = Convert.ToInt32(items[15], CultureInfo.GetCultureInfo("en-US"));
                        runway.Reila = Convert.ToInt32(items[16], CultureInfo.GetCultureInfo("en-US"));
                        runway.RunwayB = items[17];
                        runway.LatitudeB = Convert.ToDouble(items[18], CultureInfo.GetCultureInfo("en-US"));
                        runway.LongitudeB = Convert.ToDouble(items[19], CultureInfo.GetCultureInfo("en-US"));
                        runway.DisplacedThresholdB = Convert.ToDouble(items[20], CultureInfo.GetCultureInfo("en-US"));
                        runway.OverrunB = Convert.ToDouble(items[21], CultureInfo.GetCultureInfo("en-US"));
                        runway.RunwayMarkingsB = Convert.ToInt32(items[22], CultureInfo.GetCultureInfo("en-US"));
                        runway.ApproachLightingB = Convert.ToInt32(items[23], CultureInfo.GetCultureInfo("en-US"));
                        runway.TdzlightingB = Convert.ToInt32(items[24], CultureInfo.GetCultureInfo("en-US"));
                        runway.Reilb = Convert.ToInt32(items[25], CultureInfo.GetCultureInfo("en-US"));
                        // TotalLength is the GeoUtils distance between the two ends with unit code
                        // 'K', multiplied by 1000 and rounded to two decimals; for example, a
                        // result of 2.3456789 becomes 2345.68.
                        runway.TotalLength = Math.Round(GeoUtils.distance(runway.LatitudeA.Value, runway.LongitudeA.Value, runway.LatitudeB.Value, runway.LongitudeB.Value, 'K') * 1000, 2);
                        ExternalDataContext.Runways.Add(runway);
                        // Both runway ends go into icaoboundaries, which serves as the boundary
                        // when the airport has no 130 block.
                        Tuple<double, double> runwayEnd = new Tuple<double, double>(runway.LatitudeA.Value, runway.LongitudeA.Value);
                        icaoboundaries.Add(runwayEnd);
                        runwayEnd = new Tuple<double, double>(runway.LatitudeB.Value, runway.LongitudeB.Value);
                        icaoboundaries.Add(runwayEnd);
                        // Only while both latitude and longitude are still unset does this
                        // runway's midpoint become the airport position. Once set, later runways
                        // no longer change it, but a later datum_lat or datum_lon line still
                        // overwrites it.
                        if (airport != null && !airport.Longitude.HasValue && !airport.Latitude.HasValue)
                        {
                            double newLat, newLon;
                            GeoUtils.midPoint(runway.LatitudeA.Value, runway.LongitudeA.Value, runway.LatitudeB.Value, runway.LongitudeB.Value, out newLat, out newLon);
                            airport.Latitude = newLat;
                            airport.Longitude = newLon;
                        }
                    }
                    // IndexOf(...) == 0 means the line starts with that text; the trailing space
                    // stops, for example, 1300 from matching 130.
                    if (startboundaries && line.IndexOf("130 ") == 0)
                    {
                        boundariesfound = true;
                    }
                    if (startboundaries && boundariesfound)
                    {
                        // Boundary rows give their point from fields 1 and 2; a 113 row adds its
                        // point and then ends the block.
                        if (line.IndexOf("111 ") == 0 || line.IndexOf("113 ") == 0)
                        {
                            string[] items2 = line.Split(" ", StringSplitOptions.RemoveEmptyEntries);
                            Tuple<double, double> boundaryPoint = new Tuple<double, double>(Convert.ToDouble(items2[1], CultureInfo.GetCultureInfo("en-US")), Convert.ToDouble(items2[2], CultureInfo.GetCultureInfo("en-US")));
                            boundaries.Add(boundaryPoint);
                            // After a 113 line the collected points are written as JSON, and
                            // Newtonsoft serializes each Tuple as an object with Item1 and Item2.
                            // A later 130 block appends to the same list, and its 113 line writes
                            // the combined list again.
                            if (boundariesfound && line.IndexOf("113 ") == 0)
                            {
                                boundariesfound = false;
                                if (boundaries.Count() > 0)
                                {
                                    airport.Boundaries = JsonConvert.SerializeObject(boundaries);
                                }
                            }
                        }

                    }
                    if (startboundaries)
                    {
                        // Row codes 50 to 56 and 1050 to 1056 are stored as frequencies: field 1
                        // as an integer and fields 2 onward joined as the label.
                        if (line.IndexOf("50 ") == 0 || line.IndexOf("51 ") == 0 || line.IndexOf("52 ") == 0 || line.IndexOf("53 ") == 0 || line.IndexOf("54 ") == 0 || line.IndexOf("55 ") == 0 || line.IndexOf("56 ") == 0 || line.IndexOf("1050 ") == 0 || line.IndexOf("1051 ") == 0 || line.IndexOf("1052 ") == 0 || line.IndexOf("1053 ") == 0 || line.IndexOf("1054 ") == 0 || line.IndexOf("1055 ") == 0 || line.IndexOf("1056 ") == 0)
                        {
                            string[] items2 = line.Split(" ", StringSplitOptions.RemoveEmptyEntries);
                            name = string.Empty;
                            for (int j = 2; j < items2.Count(); j++)
                            {
                                if (name != "")
                                {
                                    name += " ";
                                }
                                name += items2[j];
                            }
                            // For example, a line "51 12345 X Y" adds the pair (12345, "X Y").
                            Tuple<int, string> frequency = new Tuple<int, string>(Convert.ToInt32(items2[1], CultureInfo.GetCultureInfo("en-US")), name);
                            frequencies.Add(frequency);
                        }

                    }

                    // Only a truly empty line closes the airport; a line holding spaces does not.
                    // airport is not reset here, so a further empty line runs this block again for
                    // the same airport and moves AirportEnd forward.
                    if (line.Length == 0 && airport != null)
                    {
                        // Runway ends stand in for the boundary only when no 130 block gave any
                        // points.
                        if (boundaries.Count() == 0)
                        {
                            if (icaoboundaries.Count() > 0)
                            {
                                airport.Boundaries = JsonConvert.SerializeObject(icaoboundaries);
                            }
                            else
                            {
                                AviatorLogger.Log("Airport " + airport.Icao + " no boundaries or runway found", "INFO");
                            }
                        }
                        if (frequencies.Count() > 0)
                        {
                            airport.Frequencies = JsonConvert.SerializeObject(frequencies);
                        }
                        // Set to the index of the closing empty line.
                        airport.AirportEnd = lines;
                        startboundaries = false;
                    }

                    lines++;
                }
                // One save for the whole file, after both tables were emptied at the start.
                ExternalDataContext.SaveChanges();
            }
            file.Close();

            AviatorLogger.Log("There were " + lines + " lines.", "INFO");
            var totalElapsed = DateTime.Now - totalTimeStart;
            AviatorLogger.Log("Time: " + totalElapsed.TotalMilliseconds, "INFO");

        }

        /// <summary>
        /// Removes Aircraft rows whose .acf file no longer exists, then rescans the Aircraft folder
        /// to add or refresh entries. The removal is saved in its own context before the rescan
        /// begins.
        /// </summary>
        private static void CheckAllAircrafts()
        {
            using (aviatorContext context = new aviatorContext())
            {
                // Remove only marks rows for deletion; they are deleted by the SaveChanges after
                // the loop.
                foreach (var item in context.Aircraft)
                {
                    if (!File.Exists(item.AcfFile))
                    {
                        context.Aircraft.Remove(item);
                    }
                }
                context.SaveChanges();
            }

            var totalTimeStart = DateTime.Now;
            GetAllAircrafts(Path.Combine(xplane_path, "Aircraft"));
            var totalElapsed = DateTime.Now - totalTimeStart;
            AviatorLogger.Log("ACF TOTAL time " + totalElapsed.TotalMilliseconds, "INFO");
        }


        /// <summary>
        /// Walks depth first: for each subfolder it reads that folder's .acf files, then descends
        /// into it. Files lying directly in the folder passed to the first call are not read. A
        /// failing .acf file is logged and the walk goes on. A folder that cannot be listed stops
        /// only the rest of its own level, because each recursive call has its own catch.
        /// </summary>
        private static void GetAllAircrafts(string acfPath)
        {
            try
            {
                foreach (string d in Directory.GetDirectories(acfPath))
                {
                    foreach (string file in Directory.GetFiles(d))
                    {
                        // The extension comparison is case sensitive, so a file ending in .ACF is
                        // skipped.
                        if (Path.GetExtension(file) == ".acf")
                        {
                            try
                            {
                                var starttime = DateTime.Now;
                                GetACFInfo(file);
                                var stoptime = DateTime.Now - starttime;
                                AviatorLogger.Log("ACF Load time " + stoptime.TotalMilliseconds + " for " + d);
                            }
                            catch (Exception ex)
                            {
                                AviatorLogger.LogException(ex, "GetACFInfo");
                            }
                        }
                    }
                    GetAllAircrafts(d);
                }
            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "GetAllAircrafts");
            }
        }

        /// <summary>
        /// Reads one .acf file and inserts or updates its Aircraft row, keyed by the full file
        /// path. The file is accepted only if its first line starts with I, its third line starts
        /// with ACF, and acf/_user_can_fly is 1 or absent; otherwise only a log line is written.
        /// </summary>
        private static void GetACFInfo(string acf_file)
        {
            using (aviatorContext context = new aviatorContext())
            {
                string[] contents = File.ReadAllLines(acf_file);
                // The default of 1 means a file without this entry is still accepted.
                string user_can_fly = getACFdataref(contents, "acf/_user_can_fly", "1");
                bool valid_acf = (contents.Length == 0 ? false : (contents[0][0] == 'I' && contents[2].StartsWith("ACF") && user_can_fly == "1"));
                if (valid_acf)
                {
                    // The version is the second line up to its first space; for example, a second
                    // line "1100 Version" gives 1100.
                    string version = contents[1].Substring(0, contents[1].IndexOf(' '));
                    int x_pl_version = Convert.ToInt32(version, CultureInfo.GetCultureInfo("en-US"));
                    string name = getACFdataref(contents, "acf/_name");
                    // Falls back to the file name without extension when acf/_name is missing or
                    // empty.
                    if (string.IsNullOrEmpty(name))
                    {
                        name = Path.GetFileNameWithoutExtension(acf_file);
                    }
                    string description = getACFdataref(contents, "acf/_descrip");
                    string icao = getACFdataref(contents, "acf/_ICAO");

                    string tailnum = getACFdataref(contents, "acf/_tailnum");
                    string studio = getACFdataref(contents, "acf/_studio");
                    string manufacturer = getACFdataref(contents, "acf/_manufacturer");

                    string is_airliner = getACFdataref(contents, "acf/_is_airliner");
                    string is_cargo = getACFdataref(contents, "acf/_is_cargo");
                    string is_experimental = getACFdataref(contents, "acf/_is_experimental");
                    string is_general_aviation = getACFdataref(contents, "acf/_is_general_aviation");
                    string is_glider = getACFdataref(contents, "acf/_is_glider");
                    string is_glossy = getACFdataref(contents, "acf/_is_glossy");
                    string is_helicopter = getACFdataref(contents, "acf/_is_helicopter");
                    string is_military = getACFdataref(contents, "acf/_is_military");
                    string is_sci_fi = getACFdataref(contents, "acf/_is_sci_fi");
                    string is_seaplane = getACFdataref(contents, "acf/_is_seaplane");
                    string is_ultralight = getACFdataref(contents, "acf/_is_ultralight");
                    string is_vtol = getACFdataref(contents, "acf/_is_vtol");


                    // Flags are checked in a fixed priority and the first one equal to 1 wins, so
                    // a file with both is_airliner and is_cargo set is classed Airliner. With no
                    // flag set, the class stays empty.
                    string planeClass = string.Empty;
                    if (is_helicopter == "1")
                    {
                        planeClass = "Helicopter";
                    }
                    else if (is_military == "1")
                    {
                        planeClass = "Military";
                    }
                    else if (is_airliner == "1")
                    {
                        planeClass = "Airliner";
                    }
                    else if (is_general_aviation == "1")
                    {
                        planeClass = "General Aviation";
                    }
                    else if (is_cargo == "1")
                    {
                        planeClass = "Cargo";
                    }
                    else if (is_glider == "1")
                    {
                        planeClass = "Glider";
                    }
                    else if (is_seaplane == "1")
                    {
                        planeClass = "Seaplane";
                    }
                    else if (is_ultralight == "1")
                    {
                        planeClass = "Ultralight";
                    }
                    else if (is_vtol == "1")
                    {
                        planeClass = "VTOL";
                    }
                    else if (is_experimental == "1")
                    {
                        planeClass = "Experimental";
                    }
                    else if (is_sci_fi == "1")
                    {
                        planeClass = "Sci_fi";
                    }
                    else if (is_glossy == "1")
                    {
                        planeClass = "Glossy";
                    }

                    string filename = Path.GetFileNameWithoutExtension(acf_file);
                    string folder = Directory.GetParent(acf_file).FullName;
                    string thumbnail = "";
                    // The thumbnail name depends on the version range: 1000 to 1099 uses
                    // name_icon.png, 1100 to 1199 uses name_icon11.png, and any other version
                    // leaves it empty. Whether the image exists is not checked.
                    if (x_pl_version >= 1100 && x_pl_version <= 1199)
                    {
                        thumbnail = Path.Combine(folder, filename + "_icon11.png");
                    }
                    if (x_pl_version >= 1000 && x_pl_version <= 1099)
                    {
                        thumbnail = Path.Combine(folder, filename + "_icon.png");
                    }

                    // The lookup compares the exact path string, so the same aircraft reached
                    // through a differently spelled path becomes a second row.
                    var acf = context.Aircraft.Where(a => a.AcfFile == acf_file).FirstOrDefault();
                    if (acf == null)
                    {
                        acf = new Aircraft();
                        acf.AcfFile = acf_file;
                        // Livery and Favorite are set only on insert, so values stored for an
                        // existing aircraft survive a rescan, while the fields below are
                        // overwritten every time.
                        acf.Livery = 0;
                        acf.Favorite = 0;
                        context.Aircraft.Add(acf);
                    }
                    acf.Name = name;
                    acf.Descrip = description;
                    acf.Version = x_pl_version;
                    acf.Icao = icao;
                    acf.Tailnum = tailnum;
                    acf.Thumbnail = thumbnail;
                    acf.Manufacturer = manufacturer;
                    acf.Creator = studio;
                    acf.Class = planeClass;

                    context.SaveChanges();
                }
                else
                {
                    // This message indexes contents[0][0] and contents[2] again, so it expects the
                    // same line shape the validity check did; an empty file gives false for both.
                    string message = string.Format("[{0} {1} {2} {3}]", contents.Length != 0, contents.Length != 0 && contents[0][0] == 'I', contents.Length != 0 && contents[2].StartsWith("ACF"), user_can_fly == "1");
                    AviatorLogger.Log(acf_file + " is not a valid aircraft for Aviator. " + message, "INFO");
                }

            }
        }

        /// <summary>
        /// Finds the first line that starts with "P ", the dataref and a space, and returns the
        /// rest of that line. The trailing space keeps acf/_name from matching a longer dataref
        /// such as acf/_name_x. For example, a line "P acf/_ICAO ABCD" gives ABCD; with no matching
        /// line, defaultValue is returned.
        /// </summary>
        private static string getACFdataref(string[] acf, string dataref, string defaultValue = "")
        {
            string key = string.Format("P {0} ", dataref);
            string s = Array.Find(acf, element => element.StartsWith(key, StringComparison.Ordinal));
            if (!string.IsNullOrEmpty(s))
            {
                return s.Substring(key.Length, s.Length - key.Length);
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns only the file names, without folder, of the .fms files directly in Output/FMS
        /// plans, or an empty array when that folder does not exist.
        /// </summary>
        public static string[] getXplaneFMSs()
        {
            var result = new string[] { };
            var dir = Path.Combine(xplane_path, "Output", "FMS plans");
            if (Directory.Exists(dir))
            {
                result = Directory.GetFiles(dir, "*.fms", SearchOption.TopDirectoryOnly).Select(f => Path.GetFileName(f)).ToArray();
            }
            return result;
        }

        /// <summary>
        /// Imports only the X-Plane folder; ImportAviatorFMSs is a separate call.
        /// </summary>
        public static void ImportFMSs()
        {
            AviatorLogger.Log("Importing FMS files", "INFO");
            ImportXPlaneFMSs();
        }

        /// <summary>
        /// Imports every .fms file in Output/FMS plans, then deletes Fpl rows whose file is gone
        /// from that folder. Rows with Location 1 are exempt, so plans from the Aviator route
        /// folder survive.
        /// </summary>
        public static void ImportXPlaneFMSs()
        {
            var dir = Path.Combine(xplane_path, "Output", "FMS plans");
            if (Directory.Exists(dir))
            {
                AviatorLogger.Log("Importing FMS files from " + dir, "INFO");
                foreach (string file in Directory.GetFiles(dir, "*.fms", SearchOption.TopDirectoryOnly))
                {
                    ImportFMSFile(file);
                }


                AviatorLogger.Log("Removing orphan database entries", "INFO");
                using (aviatorContext context = new aviatorContext())
                {
                    // Every stored plan but those imported from the Aviator route folder
                    // (location 1) is checked against the X-Plane FMS folder, and removed if no
                    // file of the same name exists here.
                    foreach (var flp in context.Fpl)
                    {
                        // Only the stored file name is used, so a row is matched to this folder by
                        // name alone.
                        var file = Path.Combine(xplane_path, "Output", "FMS plans", flp.Filename);
                        if (flp.Location != 1 && !File.Exists(file))
                        {
                            AviatorLogger.Log("Removing non existing " + flp.Filename, "INFO");
                            context.Fpl.Remove(flp);
                            // Saving inside the loop writes each removal to the database as soon
                            // as it is found.
                            context.SaveChanges();
                        }
                    }
                }

            }
            else
            {
                AviatorLogger.Log("X-Plane FMS folder not found " + dir, "INFO");
            }
        }

        /// <summary>
        /// Imports the .fms files from a route folder next to the database file and tags each with
        /// location 1, the value ImportXPlaneFMSs uses to exempt plans from orphan removal. The
        /// route folder must exist; GetFiles throws otherwise and nothing here catches it.
        /// </summary>
        public static void ImportAviatorFMSs()
        {
            var databaseDir = Path.GetDirectoryName(aviatorContext.database_path);
            var dir = Path.Combine(databaseDir, "route");
            AviatorLogger.Log("Importing FMS files from " + dir, "INFO");
            foreach (string file in Directory.GetFiles(dir, "*.fms", SearchOption.TopDirectoryOnly))
            {
                ImportFMSFile(file, 1);
            }
        }

        /// <summary>
        /// Inserts or updates the Fpl row for one .fms file, matched by file name without folder,
        /// so files with the same name in both plan folders share one row. Each route field is
        /// copied only if FMSLoad produced it, because reading a member that an ExpandoObject lacks
        /// throws at run time. Any failure is logged and the file is skipped.
        /// </summary>
        public static void ImportFMSFile(string fmsFile, int location = 0)
        {
            using (aviatorContext context = new aviatorContext())
            {
                try
                {
                    var filename = Path.GetFileName(fmsFile);
                    var fpl = context.Fpl.Where(f => f.Filename == filename).FirstOrDefault();
                    // FMSLoad catches its own errors; for a short or unreadable file it returns a
                    // route that may hold only origin, and the checks below then leave those
                    // fields unset.
                    dynamic route = FMSLoad(fmsFile);
                    if (fpl == null)
                    {
                        fpl = new Fpl();
                        fpl.Filename = filename;
                        if (HasProperty(route, "departure"))
                        {
                            fpl.Departure = route.departure;
                        }
                        if (HasProperty(route, "destination"))
                        {
                            fpl.Destination = route.destination;
                        }
                        if (HasProperty(route, "oversion"))
                        {
                            fpl.Version = route.oversion;
                        }
                        // The location is set when the caller names one (1 for the Aviator route
                        // folder) or the file itself has a "location" header; the value written is
                        // the caller's location argument, not the file's value.
                        if (location != 0 || HasProperty(route, "location"))
                        {
                            fpl.Location = location;
                        }
                        context.Fpl.Add(fpl);
                        context.SaveChanges();
                        AviatorLogger.Log("FMS file " + fmsFile + " imported with Id " + fpl.Id, "INFO");

                    }
                    else
                    {
                        if (HasProperty(route, "departure"))
                        {
                            fpl.Departure = route.departure;
                        }
                        if (HasProperty(route, "destination"))
                        {
                            fpl.Destination = route.destination;
                        }
                        if (HasProperty(route, "oversion"))
                        {
                            fpl.Version = route.oversion;
                        }
                        // On update, location 0 with no location header leaves the stored Location
                        // as it was; with such a header it is reset to 0.
                        if (location != 0 || HasProperty(route, "location"))
                        {
                            fpl.Location = location;
                        }
                        context.SaveChanges();
                        AviatorLogger.Log("FMS file " + fmsFile + " already exists with Id " + fpl.Id, "INFO");
                    }
                }
                catch (Exception ex)
                {
                    AviatorLogger.LogException(ex, "XPlaneFiles ImportFMSFile");
                }

            }
        }

        /// <summary>
        /// Parses an .fms file into an ExpandoObject route. origin is always set; waypoints,
        /// oversion, departure and destination are set once the version line is read; waycount,
        /// numenr and header keys depend on the version. Blank lines are dropped first, so every
        /// line index below counts only non-blank lines. Errors are logged inside, and the partly
        /// filled route is returned.
        /// </summary>
        public static dynamic FMSLoad(string fmsFile)
        {
            AviatorLogger.Log("FMSLoad loading " + fmsFile, "INFO");
            dynamic route = new ExpandoObject();
            route.origin = fmsFile;
            try
            {
                string[] fms = File.ReadAllLines(fmsFile).Where(l => !string.IsNullOrWhiteSpace(l)).ToArray();

                // Fewer than five non-blank lines is treated as no route at all.
                if (fms.Count() >= 5)
                {
                    List<dynamic> waypoints = new List<dynamic>();
                    route.waypoints = waypoints;
                    // The second line must hold the version number, one separator and the word
                    // "version" in any case. For example, in "1100 Version" the word starts at
                    // index 5, and Substring(0, 4) gives 1100.
                    var versionIndex = fms[1].ToLower().IndexOf("version");
                    var fmsVersion = Convert.ToInt32(fms[1].Substring(0, versionIndex - 1), CultureInfo.GetCultureInfo("en-US"));
                    route.oversion = fmsVersion;
                    route.departure = string.Empty;
                    route.destination = string.Empty;
                    int waycount = 0;
                    // Only versions 3 and 1100 are parsed; any other version logs a message and
                    // leaves waypoints empty, with departure and destination as empty strings.
                    switch (fmsVersion)
                    {
                        case 3:

                            var count = Convert.ToInt32(fms[3], CultureInfo.GetCultureInfo("en-US")) + 1;
                            route.numenr = count + 1;
                            // Version 3 waypoint lines start at the fifth non-blank line and hold
                            // type, id, altitude, latitude and longitude; via is set empty because
                            // this layout has no such field.
                            for (var i = 4; i < fms.Count(); i++)
                            {
                                var wline = fms[i].Split(" ", StringSplitOptions.RemoveEmptyEntries);
                                dynamic waypoint = new ExpandoObject();
                                waypoint.type = Convert.ToInt32(wline[0], CultureInfo.GetCultureInfo("en-US"));
                                waypoint.id = wline[1];
                                waypoint.via = string.Empty;
                                waypoint.altitude = Convert.ToDouble(wline[2], CultureInfo.GetCultureInfo("en-US"));
                                waypoint.latitude = Convert.ToDouble(wline[3], CultureInfo.GetCultureInfo("en-US"));
                                waypoint.longitude = Convert.ToDouble(wline[4], CultureInfo.GetCultureInfo("en-US"));
                                // departure keeps the first type 1 waypoint and destination the
                                // last one; with type 1 waypoints A and, further down, C,
                                // departure is A and destination is C. A single type 1 waypoint is
                                // both.
                                if (waypoint.type == 1 && route.departure == string.Empty)
                                {
                                    route.departure = waypoint.id;
                                }
                                if (waypoint.type == 1)
                                {
                                    route.destination = waypoint.id;
                                }
                                // Each waypoint is looked up in the database as it is read, before
                                // being added to the list.
                                GetWaypointData(waypoint);
                                waypoints.Add(waypoint);
                                waycount++;
                            }
                            route.waycount = waycount;
                            break;
                        case 1100:
                            // Version 1100 content starts at the fourth non-blank line. Lines
                            // whose first field is not an integer are header entries, integer
                            // lines with at least six fields are waypoints, and anything else is
                            // logged.
                            for (var i = 3; i < fms.Count(); i++)
                            {
                                var wline = fms[i].Split(" ", StringSplitOptions.RemoveEmptyEntries);
                                if (wline.Length > 1)
                                {
                                    int test;
                                    var intParsed = int.TryParse(wline[0], out test);

                                    if (intParsed == false)
                                    {
                                        if (wline.Count() > 1)
                                        {
                                            // Header keys are lowercased and field 1 becomes the
                                            // value, so a header "ABC x" becomes route.abc = x; a
                                            // repeated key keeps the last value, and extra fields
                                            // are dropped.
                                            AddProperty(route, wline[0].ToLower(), wline[1]);
                                        }

                                    }
                                    else if (wline.Length >= 6)
                                    {
                                        dynamic waypoint = new ExpandoObject();
                                        waypoint.type = Convert.ToInt32(wline[0], CultureInfo.GetCultureInfo("en-US"));
                                        waypoint.id = wline[1];
                                        // In this layout the field order is type, id, via,
                                        // altitude, latitude, longitude.
                                        waypoint.via = wline[2];
                                        waypoint.altitude = Convert.ToDouble(wline[3], CultureInfo.GetCultureInfo("en-US"));
                                        waypoint.latitude = Convert.ToDouble(wline[4], CultureInfo.GetCultureInfo("en-US"));
                                        waypoint.longitude = Convert.ToDouble(wline[5], CultureInfo.GetCultureInfo("en-US"));
                                        if (waypoint.type == 1 && route.departure == string.Empty)
                                        {
                                            route.departure = waypoint.id;
                                        }
                                        if (waypoint.type == 1)
                                        {
                                            route.destination = waypoint.id;
                                        }
                                        GetWaypointData(waypoint);
                                        waypoints.Add(waypoint);
                                        waycount++;
                                    }
                                    else
                                    {
                                        AviatorLogger.Log("FMSLoad: unknown line format [ex6] " + i.ToString() + " - " + fms[i] + " - " + fmsFile, "INFO");
                                    }
                                }
                                else
                                {
                                    AviatorLogger.Log("FMSLoad: unknown line format [ex2] " + i.ToString() + " - " + fms[i] + " - " + fmsFile, "INFO");
                                }
                            }
                            route.waycount = waycount;
                            break;
                        default:
                            AviatorLogger.Log("FMSLoad: unknown FMS version " + fms[1], "INFO");
                            break;
                    }
                }
                else
                {
                    AviatorLogger.Log("FMSLoad: FMS lines count too low " + fmsFile, "INFO");
                }

            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "FMSLoad");
            }

            return route;
        }

        /// <summary>
        /// Attaches a metadata member to a route waypoint from the imported tables, chosen by
        /// waypoint type. Type 1 gets the airport with that ICAO, its runways and its earth_nav
        /// rows with row code 4; types 2, 3, 12 and 13 get the nearest earth_nav row with the same
        /// identifier; any other type gets null. A failed lookup is logged, and the waypoint may
        /// then have no metadata member at all.
        /// </summary>
        public static void GetWaypointData(dynamic waypoint)
        {
            try
            {
                string id = string.Empty;
                switch ((int)waypoint.type)
                {
                    case 1:
                        using (aviatorContext ExternalDataContext = new aviatorContext())
                        {
                            // The dynamic id is copied into a typed local because a LINQ query
                            // that EF translates cannot use a dynamic value.
                            id = waypoint.id;
                            dynamic metadata = new ExpandoObject();
                            // FirstOrDefault gives null when the ICAO is not in airports, and the
                            // two arrays are empty when nothing matches.
                            metadata.airport = ExternalDataContext.Airports.Where(a => a.Icao == id).FirstOrDefault();
                            metadata.runways = ExternalDataContext.Runways.Where(a => a.Airport == id).ToArray();
                            metadata.ils = ExternalDataContext.EarthNav.Where(a => a.Airport == id && a.RowCode == 4).ToArray();

                            waypoint.metadata = metadata;
                        }
                        break;
                    case 2:
                    case 3:
                    case 12:
                    case 13:
                        using (aviatorContext ExternalDataContext = new aviatorContext())
                        {
                            double latitude = (double)waypoint.latitude;
                            double longitude = (double)waypoint.longitude;
                            string identifier = (string)waypoint.id;
                            // Squared degree distance, no square root, so "distance < 0.1" means
                            // within about 0.316 degrees on each combined axis; for example 0.2
                            // lat and 0.2 lon off gives 0.08 and matches. The {0}, {1}, {2}
                            // placeholders are passed to FromSqlRaw as parameters, not spliced into
                            // the text, and the nearest match wins because of "order by distance
                            // limit 1".
                            string query = "SELECT ((latitude - {0})*(latitude - {0})) + ((longitude - {1})*(longitude - {1})) as distance, * FROM earth_nav where identifier = {2} and distance < 0.1 order by distance limit 1";
                            waypoint.metadata = ExternalDataContext.EarthNav.FromSqlRaw(query, latitude, longitude, identifier).FirstOrDefault();
                        }
                        break;
                    default:
                        waypoint.metadata = null;
                        break;
                }
            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "XPlaneFiles GetWaypointData");
            }
        }

        /// <summary>
        /// Sets a member whose name is known only at run time, replacing any existing member of
        /// that name.
        /// </summary>
        public static void AddProperty(ExpandoObject expando, string propertyName, object propertyValue)
        {
            // ExpandoObject supports IDictionary so we can extend it like this
            var expandoDict = expando as IDictionary<string, object>;
            if (expandoDict.ContainsKey(propertyName))
            {
                expandoDict[propertyName] = propertyValue;
            }
            else
            {
                expandoDict.Add(propertyName, propertyValue);
            }
        }

        /// <summary>
        /// Checks for a member without reading it, because reading a missing member through dynamic
        /// throws.
        /// </summary>
        public static bool HasProperty(ExpandoObject expando, string name)
        {
            return ((IDictionary<string, object>)expando).ContainsKey(name);
        }
    }
}
