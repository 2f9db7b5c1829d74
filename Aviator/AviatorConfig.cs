/*
 * Holds application-wide state in static members and prepares the runtime environment. It finds
 * the folder containing wwwroot and makes it the working directory, then builds Configuration from
 * appsettings.json. It copies preset aircraft folders and data files into the data folder beside
 * the log file, and reads and writes key/value settings in the database through aviatorContext. It
 * decrypts the license file to decide between free and pro, then reports the installation to a
 * remote API in the background. getString, getInt and getBool need InitConfig to have run, and
 * CheckPresets, selectedMap and isPfxActive read versionPro, which GetLicense sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Aviator;
using Aviator.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Microsoft.Extensions.Primitives;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Aviator
{
    /// <summary>
    /// Every member is static, so all callers share one copy of the license flags, loaded maps and
    /// settings objects.
    /// </summary>
    public static class AviatorConfig
    {

        #region "public items"

        /// <summary>
        /// The label is computed from versionPro on each read, so it follows any later change made
        /// by GetLicense, ForceFreeware or luckyFlight.
        /// </summary>
        public static string licenseType
        {
            get
            {
                if (versionPro)
                {
                    return "PRO VERSION";
                } else
                {
                    return "FREE VERSION";
                }

            }
        }

        /// <summary>
        /// True only when both folders exist: the scripts folder under the simulator path from
        /// XPlaneFiles.xplane_path, and a "pfx" folder in the directory that holds the log file.
        /// Both checks hit the file system on every read.
        /// </summary>
        public static bool isPfxInstalled
        {
            get
            {
                return Directory.Exists(Path.Combine(XPlaneFiles.xplane_path, "Resources", "plugins", "FlyWithLua", "Scripts", "PFX2020")) && Directory.Exists(Path.Combine(Path.GetDirectoryName(AviatorLogger.log_path), "pfx"));
            }
        }

        /// <summary>
        /// PFX features need both a pro license and an installed PFX. A free build with PFX present
        /// still reports false here.
        /// </summary>
        public static bool isPfxActive
        {
            get
            {
                return versionPro && isPfxInstalled;
            }
        }

        public static bool isOrgStore
        {
            get
            {
                // Either flag is enough. With no "release" section, storeId falls back to -1 and
                // orgstore to false, so the result is false. A storeid of 0 also gives false
                // unless orgstore is true.
                return getBool("release:orgstore", false) || storeId > 0;
            }
        }

        public static int storeId
        {
            get
            {
                // The colon is the configuration section separator, so this reads JSON such as
                // {"release":{"storeid":3}}. A value that cannot be converted to int makes
                // GetValue throw.
                return getInt("release:storeid", -1);
            }
        }

        public static string apiHost
        {
            get
            {
                // RegisterInstallation uses this value as the host part of its request URL. The
                // literal is returned only when the key is absent.
                return getString("server:api", "api.example");
            }
        }

        public static string avwxToken
        {
            get
            {
                // Reads the "token" key of the "avwx" section. The literal is the fallback when
                // the key is absent.
                return getString("avwx:token", "<AVWX_TOKEN>");
            }
        }

        public static bool isRouteActive
        {
            get
            {
                // Looks for route/route.fms in the folder holding the database file.
                // getAviatorFMSs lists that same folder.
                return File.Exists(Path.Combine(Path.GetDirectoryName(aviatorContext.database_path), Path.Combine("route", "route.fms")));
            }
        }


        public static int randomCacheControl
        {
            get
            {
                // A new Random is created on each read, and Next returns a non-negative value
                // below int.MaxValue. Consecutive reads are not guaranteed to differ.
                var random = new Random();
                return random.Next();
            }
        }


        /// <summary>
        /// Pro flag read across the class. GetLicense first resets it to false and raises it only
        /// for a decrypted license with license 1 and a matching token. ForceFreeware, luckyFlight
        /// and luckyReset also write it.
        /// </summary>
        public static bool versionPro = false;
        /// <summary>
        /// GetLicense sets this to true before reading the file, so it stays true after any run of
        /// GetLicense, including failed ones. ForceFreeware acts only while it is true.
        /// </summary>
        public static bool licenseValid = false;
        /// <summary>
        /// Human-readable outcome of the last license check. Exception messages from GetLicense
        /// also land here.
        /// </summary>
        public static string licenseReason = "";
        /// <summary>
        /// Decrypted license JSON. It stays empty when there is no file, no installation key, or
        /// decryption fails, and it is sent as-is to RegisterInstallation.
        /// </summary>
        public static string license_dec = "";
        /// <summary>
        /// Replaced by the deserialized license only when the decrypted text passes the marker
        /// check in GetLicense.
        /// </summary>
        public static licenseDataClass licenseData = new licenseDataClass();
        /// <summary>
        /// Raised together with versionPro by luckyFlight and lowered by luckyReset.
        /// </summary>
        public static bool imLucky = false;

        /// <summary>
        /// Null until GetMaps succeeds. It then holds an array of the dynamic map entries whose
        /// enabled member is true.
        /// </summary>
        public static object activeMaps { get; set; } = null;
        /// <summary>
        /// Untyped JSON tree from SettingsLoad. SettingsSave writes the same object back to the
        /// file.
        /// </summary>
        public static object appSettings { get; set; } = null;
        public static string freeKey = "<FREE_KEY>";
        /// <summary>
        /// GetLicense compares the license's token with this value to decide pro status.
        /// </summary>
        public static string proToken = "<PRO_TOKEN>";


        public static int selectedMap
        {
            get
            {
                // The stored choice is read from the database only in pro mode. Free mode always
                // reports map 0.
                if (versionPro)
                {
                    return getSettingInt("MAPS", "SELECTED", 0);
                } else
                {
                    return 0;
                }

            }
            // The setter writes whatever it is given, even in free mode. A value stored then is
            // returned once pro becomes active.
            set
            {
                setSettingInt("MAPS", "SELECTED", value);
            }
        }


        /// <summary>
        /// Built by InitConfig and null before it runs. getString, getInt and getBool dereference
        /// it, so calling them earlier throws.
        /// </summary>
        public static IConfiguration Configuration { get; set; }

        /// <summary>
        /// Starts as the process current directory. SetWorkingDirectory replaces it with the folder
        /// that contains wwwroot.
        /// </summary>
        private static string _workingDirectory { get; set; } = Directory.GetCurrentDirectory();

        public static string WorkingDirectory => _workingDirectory;

        /// <summary>
        /// Reads appsettings.json from WorkingDirectory into appSettings as an untyped JSON object.
        /// A missing or empty file leaves appSettings unchanged. A parse error is logged and also
        /// leaves it unchanged.
        /// </summary>
        public static void SettingsLoad()
        {

            string directoryPath = WorkingDirectory;
            string filePath = Path.Combine(directoryPath, "appsettings.json");
            string strconfig = string.Empty;
            if (File.Exists(filePath))
            {
                try
                {
                    AviatorLogger.Log("appsettings data loaded from: " + filePath, "INFO");
                    string[] configLines = File.ReadAllLines(filePath);
                    if (configLines.Count() > 0)
                    {
                        // to avoid lines with comments
                        strconfig = string.Join("", configLines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());
                        // Without a target type, Newtonsoft returns a JToken tree, such as a
                        // JObject for an object document.
                        appSettings = JsonConvert.DeserializeObject(strconfig);

                    }
                }
                catch (Exception ex)
                {
                    AviatorLogger.LogException(ex, "SettingsLoad appsettings.json");

                }
            }

        }

        /// <summary>
        /// Writes only when appsettings.json already exists, so it never creates the file. The
        /// whole appSettings tree is serialized in compact form, and comment lines dropped by
        /// SettingsLoad are not written back.
        /// </summary>
        public static void SettingsSave()
        {

            string directoryPath = WorkingDirectory;
            string filePath = Path.Combine(directoryPath, "appsettings.json");
            string strconfig = string.Empty;
            if (File.Exists(filePath))
            {
                try
                {
                    strconfig = JsonConvert.SerializeObject(appSettings);
                    File.WriteAllText(filePath, strconfig);

                }
                catch (Exception ex)
                {
                    AviatorLogger.LogException(ex, "SettingsSave appsettings.json");
                }
            }

        }

        /// <summary>
        /// Walks up from the executable's folder until some ancestor contains a wwwroot folder.
        /// Example: with the executable in C:\App\bin\Debug, it checks bin\Debug\wwwroot, then
        /// bin\wwwroot, then C:\App\wwwroot, and settles on C:\App. If no ancestor has wwwroot,
        /// GetParent of the drive root returns null and the resulting exception is logged by the
        /// catch, leaving _workingDirectory as it was.
        /// </summary>
        public static void SetWorkingDirectory()
        {

            string CurrentDirectory = Directory.GetCurrentDirectory();
            // Uses the host process's main module, which can differ from the directory the process
            // was started in.
            string AssemblyLocation = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            AviatorLogger.Log("Startup working directory: " + CurrentDirectory, "INFO");
            AviatorLogger.Log("Startup assembly location: " + AssemblyLocation, "INFO");

            string filecheck = Path.Combine(AssemblyLocation, "wwwroot");
            try
            {
                while (!string.IsNullOrEmpty(filecheck) && !Directory.Exists(filecheck))
                {
                    AssemblyLocation = Directory.GetParent(AssemblyLocation).FullName;
                    filecheck = Path.Combine(AssemblyLocation, "wwwroot");
                }
                if (Directory.Exists(filecheck))
                {
                    // The parent of the found wwwroot path, which is the same folder as
                    // AssemblyLocation at this point.
                    _workingDirectory = Path.GetDirectoryName(filecheck);
                    // Also moves the process current directory, so later relative paths resolve
                    // against the same folder.
                    Directory.SetCurrentDirectory(_workingDirectory);

                    AviatorLogger.Log("Working directory set to: " + _workingDirectory, "INFO");
                    AviatorLogger.Log("root flag: " + Directory.Exists(Path.Combine(_workingDirectory, "wwwroot")).ToString(), "INFO");

                    // The music folder is emptied at every start by deleting it recursively and
                    // recreating it. It is not created when absent.
                    string tempmusic = Path.Combine(_workingDirectory,"wwwroot","music");
                    if (Directory.Exists(tempmusic))
                    {
                        Directory.Delete(tempmusic, true);
                        Directory.CreateDirectory(tempmusic);
                    }
                }
                else
                {
                    AviatorLogger.Log("Working directory NOT FOUND and set to: " + _workingDirectory, "WARNING");
                }

            } catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "SetWorkingDirectory()");
                AviatorLogger.Log("Working directory ERROR and set to: " + _workingDirectory, "ERROR");
            }
        }

        /// <summary>
        /// The working directory must be settled first, because the builder's base path is taken
        /// from it.
        /// </summary>
        public static void InitConfig()
        {

            AviatorLogger.Log("InitConfig() started", "INFO");

            SetWorkingDirectory();

            AviatorLogger.Log("InitConfig() ConfigurationBuilder started", "INFO");
            try
            {

                ConfigurationBuilder builder = new ConfigurationBuilder();
                // The file is optional, so a missing appsettings.json still yields an empty
                // Configuration. reloadOnChange makes later edits on disk visible through the same
                // instance. If Build throws, Configuration stays as it was.
                builder.SetBasePath(AviatorConfig.WorkingDirectory).AddJsonFile("appsettings.json",true,true);
                Configuration = builder.Build();

            } catch (Exception ex)
            {

                AviatorLogger.LogException(ex, "InitConfig() ConfigurationBuilder()");

            }

        }


        /// <summary>
        /// Seeds the data folder next to the log file from the presets folder. It copies aircraft
        /// preset folders into "acf" and refreshes weather.data, xpviews.data, music.data and
        /// maps.data. AviatorLogger.updateStatus() above zero forces existing copies to be
        /// refreshed; otherwise only missing items are created. The result depends on versionPro,
        /// so GetLicense affects what is copied.
        /// </summary>
        public static void CheckPresets()
        {

            AviatorLogger.Log("Checking presets", "INFO");
            var datafolder = Path.GetDirectoryName(AviatorLogger.log_path);
            var targetfolder = Path.Combine(Path.GetDirectoryName(AviatorLogger.log_path), "acf");
            var presetsfolder = Path.Combine(Path.GetDirectoryName(AviatorLogger.log_path), "presets");
            var pfxfolder = Path.Combine(Path.GetDirectoryName(AviatorLogger.log_path), "pfx");
            if (!Directory.Exists(targetfolder))
            {
                // The acf target exists after this point, even for a free build with no presets
                // folder.
                Directory.CreateDirectory(targetfolder);
            }

            if (versionPro && isPfxInstalled)
            {
                AviatorLogger.Log("PFX detected, copying additional acf's", "INFO");

                if (Directory.Exists(pfxfolder))
                {
                    // When pfx exists, pfx/acf must also exist, or GetDirectories throws out of
                    // CheckPresets, since this call is outside any try.
                    var pfxModels = Directory.GetDirectories(Path.Combine(pfxfolder, "acf"));

                    foreach (string pfxModelFolder in pfxModels)
                    {
                        var foldername = Path.GetFileName(pfxModelFolder);
                        var pfxtarget = Path.Combine(targetfolder, foldername);
                        // A folder is copied when it is missing, or refreshed on every model when
                        // an update is pending.
                        if (!Directory.Exists(pfxtarget) || AviatorLogger.updateStatus() > 0)
                        {
                            // Captured before copying so the log can tell a first creation apart
                            // from a refresh.
                            var created = !Directory.Exists(pfxtarget);
                            try
                            {
                                // DirectoryCopy overwrites same-named files but leaves files that
                                // exist only in the target.
                                DirectoryCopy(pfxModelFolder, pfxtarget, true);
                            }
                            catch (Exception ex)
                            {
                                AviatorLogger.LogException(ex, "CheckPresets PFX " + pfxtarget);
                            }

                            if (created && Directory.Exists(pfxtarget))
                            {
                                AviatorLogger.Log("PFX ACF preset created for " + pfxtarget, "INFO");
                            }
                            if (AviatorLogger.updateStatus() > 0)
                            {
                                AviatorLogger.Log("PFX ACF preset updated for " + pfxtarget, "INFO");
                            }

                        }
                        else
                        {
                            AviatorLogger.Log("PFX ACF preset already exist [skipped] " + pfxtarget, "INFO");
                        }
                    }
                } else
                {
                    AviatorLogger.Log("PFX ACF folder not found.", "INFO");
                }

            }

            // ACF modelos
            if (Directory.Exists(presetsfolder))
            {

                // presets/acf must exist when presets exists, for the same reason as the PFX
                // folder above.
                var Models = Directory.GetDirectories(Path.Combine(presetsfolder, "acf"));

                foreach (string ModelFolder in Models)
                {

                    var foldername = Path.GetFileName(ModelFolder);
                    // Free builds receive only the "default" model. Pro builds receive every model
                    // folder.
                    if (versionPro || foldername == "default")
                    {
                        var target = Path.Combine(targetfolder, foldername);
                        // The default preset is recopied at every start whether or not an update
                        // is pending, so local edits to its files are overwritten.
                        if (foldername == "default")
                        {
                            try
                            {
                                DirectoryCopy(ModelFolder, target, true);
                                AviatorLogger.Log("Default preset updated " + target, "INFO");
                            } catch (Exception ex)
                            {
                                AviatorLogger.LogException(ex, "CheckPresets default " + target);
                            }

                        }
                        else if (!Directory.Exists(target) || AviatorLogger.updateStatus() > 0)
                        {
                            var created = !Directory.Exists(target);
                            try
                            {
                                DirectoryCopy(ModelFolder, target, true);
                            } catch (Exception ex)
                            {
                                AviatorLogger.LogException(ex, "CheckPresets " + target);
                            }

                            if (created && Directory.Exists(target))
                            {
                                AviatorLogger.Log("ACF preset created for " + target, "INFO");
                            }
                            if (AviatorLogger.updateStatus() > 0)
                            {
                                AviatorLogger.Log("ACF preset updated for " + target, "INFO");
                            }

                        }
                        else
                        {
                            AviatorLogger.Log("ACF preset already exist [skipped] " + target, "INFO");
                        }
                    }
                }
            } else
            {
                AviatorLogger.Log("Presets folder not found.", "INFO");
            }

            // Preset del Weather System
            if (!File.Exists(Path.Combine(datafolder, "weather.data")) || AviatorLogger.updateStatus() > 0)
            {
                try
                {

                    if (AviatorLogger.updateStatus() > 0)
                    {
                        if (File.Exists(Path.Combine(datafolder, "weather.bak")))
                        {
                            File.Delete(Path.Combine(datafolder, "weather.bak"));
                        }
                        if (File.Exists(Path.Combine(datafolder, "weather.data")))
                        {
                            // The move clears the destination, which lets the File.Copy below run
                            // without overwrite. A second pending update in a row replaces the
                            // previous backup.
                            File.Move(Path.Combine(datafolder, "weather.data"), Path.Combine(datafolder, "weather.bak"));
                        }
                    }

                    // If presets lacks weather.data, this throws after the move, leaving only
                    // weather.bak. The error is logged and the next start retries.
                    File.Copy(Path.Combine(presetsfolder, "weather.data"), Path.Combine(datafolder, "weather.data"));
                    AviatorLogger.Log("weather.data preset created.", "INFO");
                } catch (Exception ex)
                {
                    AviatorLogger.LogException(ex, "CheckPresets weather.data");
                }

            } else
            {
                AviatorLogger.Log("weather.data preset skipped.", "INFO");
            }


            // Ajustes de la pantalla de aviacion
            if (!File.Exists(Path.Combine(datafolder, "xpviews.data")) || AviatorLogger.updateStatus() > 0)
            {
                try
                {
                    if (AviatorLogger.updateStatus() > 0)
                    {
                        if (File.Exists(Path.Combine(datafolder, "xpviews.bak")))
                        {
                            File.Delete(Path.Combine(datafolder, "xpviews.bak"));
                        }
                        if (File.Exists(Path.Combine(datafolder, "xpviews.data")))
                        {
                            File.Move(Path.Combine(datafolder, "xpviews.data"), Path.Combine(datafolder, "xpviews.bak"));
                        }
                    }

                    File.Copy(Path.Combine(presetsfolder, "xpviews.data"), Path.Combine(datafolder, "xpviews.data"));
                    AviatorLogger.Log("xpviews.data preset created.", "INFO");

                } catch (Exception ex)
                {
                    AviatorLogger.LogException(ex, "CheckPresets xpviews.data");

                }
            } else
            {
                AviatorLogger.Log("xpviews.data preset skipped.", "INFO");
            }

            // MUsic preset for Cockpit sounds
            if (!File.Exists(Path.Combine(datafolder, "music.data")) || AviatorLogger.updateStatus() > 0)
            {
                try
                {

                    if (AviatorLogger.updateStatus() > 0)
                    {
                        if (File.Exists(Path.Combine(datafolder, "music.bak")))
                        {
                            File.Delete(Path.Combine(datafolder, "music.bak"));
                        }
                        if (File.Exists(Path.Combine(datafolder, "music.data")))
                        {
                            File.Move(Path.Combine(datafolder, "music.data"), Path.Combine(datafolder, "music.bak"));
                        }
                    }

                    File.Copy(Path.Combine(presetsfolder, "music.data"), Path.Combine(datafolder, "music.data"));
                    AviatorLogger.Log("music.data preset created.", "INFO");
                } catch (Exception ex)
                {
                    AviatorLogger.LogException(ex, "CheckPresets music.data");
                }

            } else
            {
                AviatorLogger.Log("music.data preset skipped.", "INFO");
            }

            // Maps preset
            if (!File.Exists(Path.Combine(datafolder, "maps.data")) || AviatorLogger.updateStatus() > 0)
            {
                try
                {

                    if (AviatorLogger.updateStatus() > 0)
                    {
                        if (File.Exists(Path.Combine(datafolder, "maps.bak")))
                        {
                            File.Delete(Path.Combine(datafolder, "maps.bak"));
                        }
                        if (File.Exists(Path.Combine(datafolder, "maps.data")))
                        {
                            File.Move(Path.Combine(datafolder, "maps.data"), Path.Combine(datafolder, "maps.bak"));
                        }
                    }

                    File.Copy(Path.Combine(presetsfolder, "maps.data"), Path.Combine(datafolder, "maps.data"));
                    AviatorLogger.Log("maps.data preset created.", "INFO");

                }
                catch (Exception ex)
                {
                    AviatorLogger.LogException(ex, "CheckPresets maps.data");
                }

            }
            else
            {
                AviatorLogger.Log("maps.data preset skipped.", "INFO");
            }

            AviatorLogger.Log("Presets done.", "INFO");

        }

        /// <summary>
        /// Loads maps.data from the log file's folder and keeps only enabled entries in activeMaps.
        /// With no file, or only empty content, activeMaps keeps its previous value.
        /// </summary>
        public static void GetMaps()
        {
            AviatorLogger.Log("GetMaps initialization", "INFO");
            string datafolder = Path.GetDirectoryName(AviatorLogger.log_path);
            string mapsfilepath = Path.Combine(datafolder, "maps.data");
            string strmapsconfig = string.Empty;
            if (File.Exists(mapsfilepath))
            {
                try
                {
                    AviatorLogger.Log("Maps data loaded from: " + mapsfilepath, "INFO");
                    string[] mapsconfigLines = File.ReadAllLines(mapsfilepath);
                    if (mapsconfigLines.Count() > 0)
                    {
                        // to avoid lines with comments
                        strmapsconfig = string.Join("", mapsconfigLines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());
                        // The parsed value is expected to be a JSON array. A single object would
                        // fail the IEnumerable cast below inside the try.
                        activeMaps = JsonConvert.DeserializeObject(strmapsconfig);

                        // Elements are read dynamically, so an entry whose enabled member is
                        // missing or not convertible to bool throws into the catch. ToArray forces
                        // the lazy filter to run here, inside the try. If this line throws,
                        // activeMaps keeps the unfiltered value assigned just before.
                        activeMaps = ((IEnumerable)activeMaps).Cast<dynamic>().Where(i => i.enabled).ToArray();
                    }
                } catch(Exception ex)
                {
                    AviatorLogger.LogException(ex, "GetMaps maps.data");
                }


            }
        }


        /// <summary>
        /// Drops to free mode only when a license was accepted. The name is overwritten before
        /// formatting, so the reason text shows the forced label rather than the original licensee
        /// name.
        /// </summary>
        public static void ForceFreeware()
        {
            if (licenseValid)
            {
                 versionPro = false;
                 licenseData.name = "FORCED FREE VERSION";
                 licenseReason = string.Format("FREE VERSION FORCED BY USER REQUEST. LICENSED TO {0} - {1}", licenseData.name, licenseData.email);
            }
        }

        /// <summary>
        /// Turns pro on without reading or changing any license data.
        /// </summary>
        public static void luckyFlight()
        {
            versionPro = true;
            imLucky = true;
        }

        /// <summary>
        /// Clears pro unconditionally, including when a real pro license had set it.
        /// </summary>
        public static void luckyReset()
        {
            versionPro = false;
            imLucky = false;
        }




        /// <summary>
        /// Sets the free/pro state from license.txt in the database folder, decrypted with the
        /// stored installation id as the key. Pro needs the decrypted text to contain the marker,
        /// deserialize, and carry license 1 with a token equal to proToken. Afterwards it creates
        /// and stores an installation id if there is none, then reports the installation on a
        /// background task.
        /// </summary>
        public static void GetLicense()
        {

            // this is the default behaviour, free until proven pro
            versionPro = false;

            // by default
            licenseValid = true;
            licenseData.name = "Everyone";
            licenseData.email = "support@mail.example";

            string installationKey=getSetting("AVIATOR", "INSTALLATIONID","");
            string pid = getSetting("AVIATOR", "PRODUCTID", "");

            try
            {
                string data_folder = Path.GetDirectoryName(aviatorContext.database_path);
                string filename = Path.Combine(data_folder, "license.txt");

                if (File.Exists(filename))
                {
                    var strlic = File.ReadAllText(filename);
                    license_dec = string.Empty;
                    // Both the key and the file content are needed. On a first run the
                    // installation id is only generated further down, so a license file can
                    // decrypt only on a later run.
                    if (!string.IsNullOrEmpty(installationKey) && !string.IsNullOrEmpty(strlic))
                    {
                        try
                        {
                            // On failure license_dec stays empty. The marker check then finds
                            // nothing and the reason becomes the corrupted-data message.
                            license_dec = AviatorConfig.Decrypt(strlic, installationKey);
                        }
                        catch (Exception) {
                            // to avoid crash error if trying to decrypt an invalid format 
                        }

                        // A plain substring test on the decrypted text, applied before JSON
                        // parsing.
                        if (license_dec.IndexOf("Aviator for X-Plane") >= 0)
                        {

                            // A deserialization error falls to the outer catch. licenseReason then
                            // becomes the exception message while licenseValid stays true.
                            licenseData = JsonConvert.DeserializeObject<licenseDataClass>(license_dec);
                            licenseValid = true;

                            if (licenseData.license == 1 && licenseData.token == proToken)
                            {

                                versionPro = true;
                                licenseReason = string.Format("PRO VERSION DETECTED. LICENSED TO {0} - {1}", licenseData.name, licenseData.email);

                            }
                            else
                            {

                                licenseReason = string.Format("FREE VERSION DETECTED. LICENSED TO {0} - {1}", licenseData.name, licenseData.email);

                            }


                        }
                        else
                        {
                            licenseReason = "LICENSE DATA IS WORNG OR CORRUPTED";
                        }
                    }
                    else
                    {
                        licenseReason = "EMPTY LICENSE DATA";
                    }
                }
                else
                {
                    licenseReason = "LICENSE FILE NOT FOUND";

                }

                 AviatorLogger.Log("INSTALLATIONID "+installationKey, "INFO");

            }
            catch (Exception ex)
            {
                licenseReason = ex.Message;
                AviatorLogger.LogException(ex, "GetLicense()");
            }


            try
            {
                if (string.IsNullOrEmpty(installationKey))
                {
                    // A machine name containing the given marker gets a fixed id instead of a
                    // random one.
                    if (Environment.MachineName.IndexOf("DEVWORKSTATION") >= 0)
                    {
                        installationKey = "<DEV_INSTALLATION_ID>";
                    }
                    else
                    {
                        // "N" formatting gives 32 hex digits without hyphens, here upper-cased.
                        installationKey = Guid.NewGuid().ToString("N").ToUpper();
                    }
                    setSetting("AVIATOR", "INSTALLATIONID", installationKey);
                    AviatorLogger.Log("INSTALLATIONID " + installationKey, "INFO");
                }

                // The task is not awaited. The surrounding try covers only scheduling it, and
                // anything thrown inside the task stays on the task. versionPro is read when the
                // task runs, not when it is scheduled.
                Task.Factory.StartNew(() =>
                {
                    var version = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName).FileVersion;

                    var dbv = getSetting("DATABASE","VERSION","NOT FOUND");

                    bool zzz = RegisterInstallation(
                        installationKey,
                        versionPro ? 1 : 0,
                        license_dec,
                        version,
                        RuntimeInformation.OSDescription,
                        XPlaneFiles.xplane_version,
                        dbv
                        );

                    AviatorLogger.Log("RegisterInstallation " + zzz.ToString(), "INFO");
                });


            }
            catch (Exception ex)
            {
                licenseReason = ex.Message;
                AviatorLogger.LogException(ex, "GetLicense() INSTALLATIONID");
            }


        }


        #endregion

        /// <summary>
        /// Returns defaultValue only when the key is absent. Throws if InitConfig has not built
        /// Configuration.
        /// </summary>
        public static string getString(string param,string defaultValue="")
        {

            return Configuration.GetValue<string>(param,defaultValue);

        }

        /// <summary>
        /// A value present but not parseable as int makes GetValue throw instead of returning the
        /// default.
        /// </summary>
        public static int getInt(string param, int defaultValue = 0)
        {

            return Configuration.GetValue<int>(param, defaultValue);

        }

        /// <summary>
        /// Same rule as getInt, for values such as "true" and "false".
        /// </summary>
        public static bool getBool(string param, bool defaultValue = false)
        {

            return Configuration.GetValue<bool>(param, defaultValue);

        }


        #region "database related items"

        /// <summary>
        /// Any exception from the version read or UpdateDatabase is logged, after which the process
        /// exits with code -106.
        /// </summary>
        public static void CheckDatabase()
        {

            try
            {

                AviatorLogger.Log("DATABASE VERSION: " + getSetting("DATABASE", "VERSION", "NOT FOUND"), "INFO");

                // automatic updates for the database
                UpdateDatabase();



            } catch(Exception ex)
            {

                AviatorLogger.LogException(ex, "AviatorConfig CheckDatabase()");

                AviatorLogger.Log("!!!", "INFO");
                AviatorLogger.Log("Database may be not compatible with current Aviator's version. Backup current aviator.db in Aviator\\Data Folder and then remove it so Aviator will regenerate a new database from the master file. Contact support if any questions.", "WARNING");

                Environment.Exit(-106);


            }


        }

        /// <summary>
        /// Applies schema steps based on the DATABASE/VERSION setting, treating a missing setting
        /// as 0. dbv is read once and not updated after a step, so every check in one call sees the
        /// value from the start of the call. A non-numeric version throws FormatException, which
        /// CheckDatabase handles.
        /// </summary>
        public static void UpdateDatabase()
        {

            AviatorLogger.Log("Checking database updates", "INFO");
            int dbv = Convert.ToInt32(getSetting("DATABASE", "VERSION", "0"), CultureInfo.GetCultureInfo("en-US"));

            string sql = string.Empty;

            int changes = 0;

            // from version 0 to 1 = first database change
            if (dbv == 0)
            {

                using (aviatorContext db = new aviatorContext())
                {

                    // IF NOT EXISTS keeps this step harmless when the table was already created.
                    sql = "CREATE TABLE IF NOT EXISTS 'fpl' ( 'Id' INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT UNIQUE, 'filename' TEXT, 'departure ' TEXT, 'destination ' TEXT, 'description' TEXT, 'notes' TEXT, 'version' INTEGER, 'position' INTEGER, 'location'\tINTEGER )";
                    db.Database.ExecuteSqlRaw(sql);

                    AviatorLogger.Log("Database upgraded to 1", "INFO");
                    // The version is recorded only after the table statement succeeds. If that
                    // statement throws, the stored version stays 0 and the step runs again on the
                    // next start.
                    setSetting("DATABASE", "VERSION", "1");

                    changes++;
                }

            }

            if (changes == 0)
            {

                AviatorLogger.Log("Database is up to date", "INFO");
            }

        }


        /// <summary>
        /// Opens a fresh aviatorContext per call and returns the first row matching group and name.
        /// A missing row yields defaultValue, while a row holding null returns null.
        /// </summary>
        public static string getSetting(string group, string setting, string defaultValue = "")
        {

            using (aviatorContext db = new aviatorContext())
            {

                Datasettings datasettings = db.Datasettings
                            .Where(s => s.SettingGroup == group && s.SettingName == setting).FirstOrDefault();

                if (datasettings != null)
                {

                    return datasettings.SettingValue;

                } else
                {
                    return defaultValue;
                }


            }

        }

        public static int getSettingInt(string group, string setting, int defaultValue = 0)
        {

            // The default goes through its string form and back. A stored non-numeric value throws
            // FormatException, and a stored null converts to 0. Conversion uses the current
            // culture.
            return Convert.ToInt32(getSetting(group, setting, defaultValue.ToString()));

        }

        public static void setSettingInt(string group, string setting, int value)
        {

            setSetting(group, setting, value.ToString());

        }


        /// <summary>
        /// Upsert: a missing row is added first, then the value is set on either the new or the
        /// found row. SaveChanges then issues an insert or an update.
        /// </summary>
        public static void setSetting(string group, string setting, string value)
        {

            using (aviatorContext db = new aviatorContext())
            {

                Datasettings datasettings = db.Datasettings
                            .Where(s => s.SettingGroup == group && s.SettingName == setting).FirstOrDefault();

                if (datasettings == null)
                {

                    datasettings = new Datasettings();
                    datasettings.SettingGroup = group;
                    datasettings.SettingName = setting;
                    db.Datasettings.Add(datasettings);

                    
                }

                datasettings.SettingValue = value;

                db.SaveChanges();

            }

        }

        #endregion

        #region "misc functions"


        /// <summary>
        /// The key is hashed with SHA-512 and the first 24 bytes become an AES-192 key. Aes.Create
        /// supplies a random IV, which is prepended to the ciphertext before Base64 encoding. With
        /// the default CBC and PKCS7 settings, a 5-byte text pads to one 16-byte block, giving 16
        /// IV bytes plus 16 cipher bytes, or 44 Base64 characters.
        /// </summary>
        public static string Encrypt(this string text, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("Key must have valid value.", nameof(key));
            }

            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("The text must have valid value.", nameof(text));
            }

            var bytes = Encoding.UTF8.GetBytes(text);

            var sha512CryptoServiceProvider = new SHA512CryptoServiceProvider();
            var key192 = new byte[24];
            Buffer.BlockCopy(sha512CryptoServiceProvider.ComputeHash(Encoding.UTF8.GetBytes(key)), 0, key192, 0, 24);

            using (var aes = Aes.Create())
            {
                if (aes == null)
                {
                    throw new ArgumentException("Parameter must not be null.", nameof(aes));
                }

                aes.Key = key192;

                using (var cryptoTransform = aes.CreateEncryptor(aes.Key, aes.IV))
                using (var resultStream = new MemoryStream())
                {
                    // The CryptoStream must be disposed before ToArray so the final padded block
                    // is flushed. ToArray still works on the closed MemoryStream.
                    using (var aesStream = new CryptoStream(resultStream, cryptoTransform, CryptoStreamMode.Write))
                    using (var plainStream = new MemoryStream(bytes))
                    {
                        plainStream.CopyTo(aesStream);
                    }

                    var result = resultStream.ToArray();
                    var combined = new byte[aes.IV.Length + result.Length];
                    Array.ConstrainedCopy(aes.IV, 0, combined, 0, aes.IV.Length);
                    Array.ConstrainedCopy(result, 0, combined, aes.IV.Length, result.Length);

                    return Convert.ToBase64String(combined);
                }
            }
        }

        /// <summary>
        /// Mirror of Encrypt. The first IV-length bytes of the decoded input are the IV and the
        /// rest is ciphertext, with the key derived the same way. A wrong key usually fails padding
        /// removal with a CryptographicException.
        /// </summary>
        public static string Decrypt(this string encryptedText, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("Key must have valid value.", nameof(key));
            }

            if (string.IsNullOrEmpty(encryptedText))
            {
                throw new ArgumentException("The encrypted text must have valid value.", nameof(encryptedText));
            }

            var combined = Convert.FromBase64String(encryptedText);
            // Only its length is used, to size the cipher array.
            var buffer = new byte[combined.Length];

            var sha512CryptoServiceProvider = new SHA512CryptoServiceProvider();
            var key192 = new byte[24];
            Buffer.BlockCopy(sha512CryptoServiceProvider.ComputeHash(Encoding.UTF8.GetBytes(key)), 0, key192, 0, 24);

            using (var aes = Aes.Create())
            {
                if (aes == null)
                {
                    throw new ArgumentException("Parameter must not be null.", nameof(aes));
                }

                aes.Key = key192;

                var iv = new byte[aes.IV.Length];
                // Input shorter than the 16-byte IV gives a negative size here and throws.
                // GetLicense catches that.
                var cipher = new byte[buffer.Length - iv.Length];

                Array.ConstrainedCopy(combined, 0, iv, 0, iv.Length);
                Array.ConstrainedCopy(combined, iv.Length, cipher, 0, cipher.Length);

                aes.IV = iv;

                using (var cryptoTransform = aes.CreateDecryptor(aes.Key, aes.IV))
                using (var resultStream = new MemoryStream())
                {
                    using (var aesStream = new CryptoStream(resultStream, cryptoTransform, CryptoStreamMode.Write))
                    using (var plainStream = new MemoryStream(cipher))
                    {
                        plainStream.CopyTo(aesStream);
                    }

                    return Encoding.UTF8.GetString(resultStream.ToArray());
                }
            }
        }


        /// <summary>
        /// Sends a GET with every value percent-encoded and returns true only for status 200.
        /// GetResponse throws on error statuses and network failures, so those cases reach the
        /// catch and return false. Setting Proxy to null makes the request connect directly.
        /// </summary>
        public static bool RegisterInstallation(string key, int licenseType, string licenseData, string version, string os, string xp, string dbv)
        {
            string host = apiHost;
            string url = string.Format("http://{0}/AviatorAPI/api/gate/installation/{1}?licenseType={2}&licenseData={3}&version={4}&os={5}&xp={6}&dbv={7}&apiKey=<API_KEY>", host, EscapeParam(key), licenseType, EscapeParam(licenseData), EscapeParam(version), EscapeParam(os), EscapeParam(xp), EscapeParam(dbv));
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Proxy = null;
                var response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    response.Close();
                    return true;
                }
                response.Close();
                response.Dispose();
            } catch (Exception) {
                // Even if Aviator can't respond, it should be able to run
            }

            return false;

        }

        private static string EscapeParam(string value)
        {
            // Null becomes an empty string. Encoding turns "Windows 10" into "Windows%2010".
            return Uri.EscapeDataString(value ?? string.Empty);
        }


        /// <summary>
        /// Keeps only printable ASCII from space through '~'. For example, "Café\t1" becomes
        /// "Caf1". A null input makes Regex.Replace throw.
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            string pattern = @"[^ -~]+";
            Regex reg_exp = new Regex(pattern);
            return reg_exp.Replace(str, "");
        }


        public static string[] getAviatorFMSs()
        {
            string db_folder = Path.GetDirectoryName(aviatorContext.database_path);
            string route_folder = Path.Combine(db_folder, "route");

            // Lists only the top level of the route folder. If the folder is missing, GetFiles
            // throws DirectoryNotFoundException.
            return Directory.GetFiles(route_folder, "*.fms", SearchOption.TopDirectoryOnly);



        }


        /// <summary>
        /// Recursively copies a folder tree, overwriting same-named files and keeping extra files
        /// already in the destination. Hidden and system files are skipped, but hidden subfolders
        /// are still walked.
        /// </summary>
        public static void DirectoryCopy(
            string sourceDirName, string destDirName, bool copySubDirs = true)
        {
            // Get information about the source directory
            var dir = new DirectoryInfo(sourceDirName);

            // Check if the source directory exists
            if (!dir.Exists)
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);

            // Cache directories before we start copying
            DirectoryInfo[] dirs = dir.GetDirectories();

            // Create the destination directory
            if (!Directory.Exists(destDirName))  Directory.CreateDirectory(destDirName);


            // Get the files in the source directory and copy to the destination directory
            var files = dir.GetFiles().Where(f => !f.Attributes.HasFlag(FileAttributes.Hidden) && !f.Attributes.HasFlag(FileAttributes.System)).ToArray();

            foreach (FileInfo file in files)
            {
                string targetFilePath = Path.Combine(destDirName, file.Name);
                // Passing true allows overwrite, which is what lets CheckPresets refresh presets
                // during updates.
                file.CopyTo(targetFilePath,true);
            }

            // If recursive and copying subdirectories, recursively call this method
            if (copySubDirs)
            {
                foreach (DirectoryInfo subDir in dirs)
                {
                    string newDestinationDir = Path.Combine(destDirName, subDir.Name);
                    // Each level repeats the same filtering and overwrite rules, and copySubDirs
                    // is passed down unchanged.
                    DirectoryCopy(subDir.FullName, newDestinationDir,copySubDirs);
                }
            }
        }




        #endregion


    }
}
