/*
 * Starts the server process. Main installs a global exception logger, exits if another server
 * process is found, and starts the logger. It then runs the backup check, loads configuration,
 * X-Plane files, the database, license, presets and maps, and starts the X-Plane interface when
 * the license is valid. A background task self-tests the web host after five seconds and may open
 * a browser. Main then blocks in the host's Run call until shutdown.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using Microsoft.AspNetCore.Http.Features;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aviator.Models; 
using System.Reflection;
using System.Runtime.Loader;
using System.Net.NetworkInformation;

namespace Aviator
{
    public class Program
    {
    
        private static String url { get; set; } 
        private static Int32 port = 8778;

        public static void Main(string[] args)
        {
			// Logs any unhandled exception through the queue and breaks into an attached debugger.
			AppDomain.CurrentDomain.UnhandledException += (sender, ea) =>
			{
				Exception ex = (Exception)ea.ExceptionObject;
				AviatorLogger.LogException(ex, "GLOBAL", "ERROR");

                if (Debugger.IsAttached)
                  Debugger.Break();

			};

			var cp = Process.GetCurrentProcess().Id;

			// Another process whose lowercased name starts with "aviatorserver", or a dotnet
			// process whose window title does, causes exit with code -109.
			Process[] processlist = Process.GetProcesses();
			if (processlist.Length > 0)
			{
				foreach (Process theprocess in processlist) {

				   if (theprocess.Id != cp) {
	                    if ((theprocess.ProcessName.ToLower().StartsWith("aviatorserver")) || (theprocess.ProcessName.ToLower().Contains("dotnet") && theprocess.MainWindowTitle.ToLower().StartsWith("aviatorserver")))
 	                    {
						    AviatorLogger.Log("Aviator server is already running, exiting this process.", "INFO");
							Environment.Exit(-109);

							return;
						}
				   }

				}
			}


			// InitLogger runs clearLog, which calls findLogPath and so sets the root_directory
			// that checkForBackup needs below.
			AviatorLogger.InitLogger();
            AviatorLogger.Log("OS " + RuntimeInformation.OSDescription , "INFO");

            Assembly asm = Assembly.GetExecutingAssembly();
            FileVersionInfo fv = FileVersionInfo.GetVersionInfo(asm.Location);
            AviatorLogger.Log("Aviator for X-Plane " + fv.FileVersion , "INFO");

            // The backup check runs before configuration and database setup, so its copy is taken
            // before those later startup calls.
            AviatorLogger.checkForBackup();

            AviatorConfig.InitConfig();
            XPlaneFiles.Find_Xplane();
            XPlaneFiles.Get_XPlane_Version();

            // storeId values other than 0, 1 and 2 log nothing.
            switch(AviatorConfig.storeId){
                case 0:
                    AviatorLogger.Log("This copy of Aviator has been downloaded from main site" , "INFO");                
                    break;
                case 1:
                    AviatorLogger.Log("This copy of Aviator has been purchased from store.x-plane.org" , "INFO");                
                    break;
                case 2:
                    AviatorLogger.Log("This copy of Aviator has been purchased from simmarket.com" , "INFO");                
                    break;
            }

            aviatorContext.GetDatabasePath();

		    AviatorConfig.CheckDatabase();
		    AviatorConfig.GetLicense();
            AviatorConfig.CheckPresets();
		    AviatorConfig.GetMaps();
		    
		    // Port and URL are read separately: the port is used only for the self-test request,
		    // while the URL is what the host binds to.
		    port = AviatorConfig.getInt("server:port", 8778);
		    url = AviatorConfig.getString("server:url", "http://*:8778");

            AviatorLogger.Log("Listening on URL " + url, "INFO");
		       
		    XPlaneFiles.Import_XPlane_Files();
		    XPlaneFiles.ImportFMSs();

            if (AviatorConfig.isPfxInstalled){
                AviatorLogger.Log("PassengersFX detected installation", "INFO");
            }

            if (AviatorConfig.licenseValid)
            {
                // Arguments are joined without separators and lowercased, so "/Linux" in any
                // argument turns this on.
                var isOnLinux = string.Join("", args).ToLower().Contains("/linux");
                XPlaneConnector.XPInterface.Start(isOnLinux);
            }

            try
            {

                // Runs beside the blocking Run call; the five-second sleep gives the host time to
                // start listening.
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(5000);

                    AviatorLogger.Log("Performing host self-test", "INFO");

                    try
                    {
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create($"http://127.0.0.1:{port.ToString()}/Error/Test");
                        // Clearing the proxy sends the loopback request directly.
                        request.Proxy = null;
                        HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                        // GetResponse throws a WebException for error statuses, so those reach the
                        // catch below; only other non-200 responses reach the else branch.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.ASCII))
                            {
                                String result = sr.ReadToEnd();
                                AviatorLogger.Log(String.Format("{0} self-test returned: {1}" , url, result), "INFO");
                            }

				            // The browser is launched only for the pro version, and only after the
				            // self-test got 200.
				            if (AviatorConfig.versionPro) {

								Boolean lbrowser = false;
								string lcmd = string.Empty;


                                // Each platform reads its own config keys; on an unmatched
                                // platform lbrowser stays false.
                                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                                {
                                    lbrowser = AviatorConfig.getBool("AviatorServer:launchBrowserWindows", false);
                                    lcmd = AviatorConfig.getString("AviatorServer:launchCmdWindows", "");
                                }
                                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX))
                                {
                                    lbrowser = AviatorConfig.getBool("AviatorServer:launchBrowserOsx", false);
                                    lcmd = AviatorConfig.getString("AviatorServer:launchCmdOsx", "");
                                }
                                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux))
                                {
                                    lbrowser = AviatorConfig.getBool("AviatorServer:launchBrowserLinux", false);
                                    lcmd = AviatorConfig.getString("AviatorServer:launchCmdLinux", "");
                                }

				                if (lbrowser) {
				                    try
				                    {
					                    var lurl = AviatorConfig.getString("AviatorServer:launchUrl", "http://localhost:8778");

                                        OpenUrl(lcmd, lurl);
					                    AviatorLogger.Log("launchBrowser : " + lurl, "INFO");
				                    }
				                    catch (Exception ex)
				                    {
	                                    AviatorLogger.LogException(ex, "Launch browser", "ERROR"); 

				                    }
				                }

				            }

                        }
                        else
                        {
                           AviatorLogger.Log(String.Format("{0} self-test returned, but with status: {1}" , url , response.StatusDescription ), "INFO");
                        }

                        response.Close();
                        response.Dispose();
                    }
                    catch (Exception ex)
                    {
                        AviatorLogger.Log(String.Format("{0} self-test unavailable: {1}" , url , ex.Message), "INFO");
                    }

                });
 
                AviatorLogger.Log("Starting host...", "INFO");

                // Run blocks until the host shuts down, after which "Normal Exit" is logged.
                BuildWebHost(args).Run();
            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "Main BuildWebHost", "ERROR"); 
            }



            AviatorLogger.Log("Normal Exit" , "INFO");

        }


        /// <summary>
        /// url must be set before the call; Main reads it from configuration first.
        /// </summary>
        public static IWebHost BuildWebHost(string[] args)
        {
			return WebHost.CreateDefaultBuilder(args)
			.UseKestrel()
			.UseContentRoot(AviatorConfig.WorkingDirectory)
			.UseIISIntegration()
			.UseStartup<Startup>()
			.UseUrls(url)
			.Build();
        }


        /// <summary>
        /// First tries to start the URL directly. If that throws, it falls back to the given
        /// command for the current platform.
        /// </summary>
        public static void OpenUrl(string cmd, string url)
        {
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // A command without a colon gets a trailing space, so "chrome" becomes "start
                    // chrome <url>"; a command containing a colon is joined to the URL as given.
                    if (cmd.IndexOf(":") < 0){
                        cmd += " ";
                    }

                    // Caret is escaped first so the carets added for the other characters are not
                    // doubled; "a&b" becomes "a^&b".
                    url = url.Replace("^", "^^").Replace("&", "^&").Replace("|", "^|").Replace("<", "^<").Replace(">", "^>");
                    System.Diagnostics.Process.Start(new ProcessStartInfo("cmd", $"/c start {cmd}{url}") { CreateNoWindow = true });
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    // On Linux and macOS the command is the program and the URL its argument.
                    System.Diagnostics.Process.Start(cmd, url);
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    System.Diagnostics.Process.Start(cmd, url);
                }
                else
                {
                    // On any other platform the error from the first attempt is rethrown.
                    throw;
                }
            }
        }
    }
}
