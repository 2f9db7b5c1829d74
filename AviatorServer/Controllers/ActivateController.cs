/*
 * Activates the Pro edition. StorePurchase shows the form, and Activate checks the posted fields.
 * Activate then passes them, with details about this installation, to ActivateInstallation. That
 * method calls the activation API over HTTP and turns the reply into an integer code. When the
 * code is 1, the license text from the reply has already been saved as license.txt beside the
 * database, and the user is sent to Confirmation, which ends the process ten seconds later. Form
 * values and messages travel in TempData so the StorePurchase view can show them again.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Authorization;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Net.Http;
using System.IO;
using System.Net;
using AviatorServer;
using Aviator;
using Aviator.Models;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace AviatorServer.Controllers
{
    public class ActivateController : Controller
    {
        private object _lock = new object();

        public IActionResult StorePurchase(int id = 0)
        {
            // An installation that is already Pro has nothing to activate, so it goes back to
            // Home.
            if (!AviatorConfig.versionPro)
            {
                ViewData["BackOnly"] = "YES";
                TempData["Title"] = "Activate Aviator Pro";
                return View();
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        public IActionResult Activate(int id = 0)
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "Activate Aviator Pro";

            // Callback optional arguments
            string acode = Request.Form["acode"].ToString().Trim();
            string fname = Request.Form["fname"].ToString().Trim();
            string vemail = Request.Form["email"].ToString().Trim();
            string vemail2 = Request.Form["email2"].ToString().Trim();

            // The trimmed entries are kept in TempData so the form can be filled in again when it
            // is shown after a failed attempt.
            TempData["acode"] = acode.Trim();
            TempData["fname"] = fname.Trim();
            TempData["email"] = vemail.Trim();
            TempData["email2"] = vemail2.Trim();

            string key = AviatorConfig.getSetting("AVIATOR", "INSTALLATIONID", "");
            TempData["INSTALLATIONID"] = key;

            // The second email field is not required on its own, but it must equal the first one
            // for the request to be sent.
            if (string.IsNullOrEmpty(acode) || string.IsNullOrEmpty(fname) || string.IsNullOrEmpty(vemail))
            {
                TempData["Result"] = "Please enter all required fields";
            }
            else if (vemail != vemail2)
            {
                TempData["Result"] = "Email fields do not match";
            }
            else
            {
                // Gather info about this activation request
                string version = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName).FileVersion;
                string dbversion = AviatorConfig.getSetting("DATABASE", "VERSION", "NOT FOUND");

                // The store id is sent as the activationType query parameter.
                int activation_result = ActivateInstallation(key, acode, fname, vemail, AviatorConfig.storeId, version, RuntimeInformation.OSDescription, XPlaneFiles.xplane_version, dbversion);
                AviatorLogger.Log("ActivateInstallation result code: " + activation_result.ToString(), "INFO");
                // The codes come from ActivateInstallation: 1 means success; -1 to -3 are server
                // tags; -4 is a reply starting with "***"; -5 is any exception; 0 is a non-OK
                // status. Any other value, such as -999 for an unrecognised reply, falls to
                // default.
                switch (activation_result)
                {
                    case -5:
                        TempData["Result"] = "Error occured while performing the activation, please contact support.";
                        break;
                    case -4:
                        TempData["Result"] = "Server returned an undefined error, please contact support.";
                        break;
                    case -3:
                        TempData["Result"] = "This serial number is already activated, please contact support.";
                        break;
                    case -2:
                        TempData["Result"] = "Invalid serial number, please contact support.";
                        break;
                    case -1:
                        TempData["Result"] = "Unauthorized access to the server.";
                        break;
                    case 0:
                        TempData["Result"] = "Authorization not executed, please contact support.";
                        break;
                    case 1:
                        TempData["Result"] = "This copy has been corretly activated. Wait for emailed license file.";
                        // TempData keeps the message across this redirect to the Confirmation
                        // action.
                        return Redirect("Confirmation");
                    default:
                        TempData["Result"] = "Unknown result code, please contact support.";
                        break;
                }
            }
            // Every path except success shows the StorePurchase view again with the Result
            // message.
            return View("StorePurchase");
        }



        public IActionResult Confirmation(int id = 0)
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "Aviator is activated";

            // The exit runs on a background task so this view is returned before the process ends
            // with code -104.
            Task.Factory.StartNew(() =>
            {
                AviatorLogger.Log("Confirmation: shutting down Aviator in 10 seconds to force the user to restart for PRO license activation...", "INFO");
                System.Threading.Thread.Sleep(10000);
                System.Environment.Exit(-104);
            });

            return View();
        }

        // External Controller for The Store's Platform
        public int ActivateInstallation(string key, string acode, string fname, string email, int activationType, string version, string os, string xp, string dbv)
        {
            string host = AviatorConfig.apiHost;
            // Every value is URI-escaped, and a null value becomes an empty string, so user input
            // cannot break the query string.
            string url = string.Format("http://{0}/AviatorAPI/api/gate/Activation/{1}?acode={2}&fname={3}&email={4}&activationType={5}&version={6}&os={7}&xp={8}&dbv={9}&apiKey=YOUR_API_KEY",
                                        host, Uri.EscapeDataString(key ?? string.Empty), Uri.EscapeDataString(acode ?? string.Empty),
                                        Uri.EscapeDataString(fname ?? string.Empty), Uri.EscapeDataString(email ?? string.Empty), activationType,
                                        Uri.EscapeDataString(version ?? string.Empty), Uri.EscapeDataString(os ?? string.Empty),
                                        Uri.EscapeDataString(xp ?? string.Empty), Uri.EscapeDataString(dbv ?? string.Empty));
            string result = string.Empty;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // A null Proxy makes the request go straight to the host and skip any system
                // proxy.
                request.Proxy = null;
                // GetResponse throws a WebException on error statuses, so those end up in the
                // catch and return -5.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.ASCII))
                    {
                        // Double quotes in the reply are turned into spaces and the ends trimmed,
                        // so a JSON-quoted tag such as "@@@INVALIDKEY" matches the plain cases
                        // below.
                        result = streamReader.ReadToEnd().Replace('"', ' ').Trim();
                    }
                    AviatorLogger.Log("ActivateInstallation result: " + result, "INFO");

                    switch (result)
                    {
                        case "@@@ALREADYUSED":
                            return -3;
                        case "@@@INVALIDKEY":
                            return -2;
                        case "@@@UNAUTHORIZED":
                            return -1;
                        default:
                            break;
                    }

                    // A reply shorter than three characters throws here; the catch then returns
                    // -5.
                    if (result.Substring(0, 3) == "***")
                    {
                        return -4;
                    }
                    else if (result.IndexOf(key) > 0)
                    {
                        // License file is sent as part of the result
                        string licenseData = result.Replace(@"\ ", "\"").Replace(@"\", "\"");

                        // Reading the reply turned its quotes into spaces, so the replacements
                        // above put the escaped quotes back before the text is parsed as JSON. The
                        // parsed object's licenseData member is the text that gets written to the
                        // file.
                        dynamic licenseobj = JsonConvert.DeserializeObject<object>(licenseData);

                        string data_dir = Path.GetDirectoryName(aviatorContext.database_path);
                        string license_file = Path.Combine(data_dir, "license.txt");
                        if (System.IO.File.Exists(license_file))
                        {
                            // Any existing license is kept as license.bck. File.Move throws if
                            // that backup already exists, and the catch then returns -5.
                            System.IO.File.Move(license_file, Path.ChangeExtension(license_file, "bck"));
                        }

                        System.IO.File.WriteAllText(license_file, (string)licenseobj.licenseData);
                        return 1;
                    }
                    else
                    {
                        return -999;
                    }

                }
                else
                {
                    // A response that is not OK is released, and the method falls through to
                    // return 0.
                    response.Close();
                    response.Dispose();
                }
            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "ActivateInstallation", "ERROR");
                return -5;
            }
            return 0;   // No result
        }


    }
}
