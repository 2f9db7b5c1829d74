/*
 * Serves the donation and PRO-purchase pages, logs what comes back from a payment, and sends
 * completed payments to a confirmation page. Donate and BuyPRO put an invoice and an id read from
 * configuration into TempData for their views. PaymentStatus later compares the query value cm
 * with those same settings: PRODUCTID marks a donation and INSTALLATIONID marks the PRO version,
 * and the match picks which confirmation to redirect to. GetBuyInfo fetches an HTML fragment from
 * a configured address, and BuyInfo returns it as plain content. Settings are read and written
 * through AviatorConfig, and all logging goes through AviatorLogger.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using System.IO;

namespace Aviator.Controllers
{
    public class PayController : Controller
    {
        private object _lock = new object();
        #region load pages
        /// <summary>
        /// The invoice is the PRODUCTID setting plus Environment.TickCount, for example
        /// "P1-5012345", so repeated donations get different invoices. TickCount turns negative
        /// after about 24.9 days of uptime, which gives a double dash such as "P1--5012345". The id
        /// is only handed on to the view.
        /// </summary>
        public IActionResult Donate(int id =  0)
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "DONATE";
            TempData["DonateId"] = id;
            // The TempData key says INSTALLATIONID, but it holds the PRODUCTID setting, which is
            // the value PaymentStatus uses to recognise a donation.
            string installationid = AviatorConfig.getSetting("AVIATOR", "PRODUCTID", "");
            TempData["INSTALLATIONID"] = installationid;
            TempData["INVOICE"] = installationid + "-" + Environment.TickCount.ToString();
            return View();
        }
        public IActionResult BuyPRO(int id = 0)
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "BUY PRO VERSION";
            string installationid = AviatorConfig.getSetting("AVIATOR", "INSTALLATIONID", "");
            TempData["INSTALLATIONID"] = installationid;
            // Only on a machine whose name contains the checked string does the invoice get a tick
            // suffix, so each test purchase there is distinct. Everywhere else the invoice is the
            // installation id itself, so one installation has one fixed invoice.
            if (Environment.MachineName.IndexOf("DEVWORKSTATION01") >= 0)
            {
                TempData["INVOICE"] = installationid + "-" + Environment.TickCount.ToString();
            }
            else
            {
                TempData["INVOICE"] = installationid;
            }

            return View();
        }
        public IActionResult BuyInfo(int id = 0)
        {
            // Each call makes a blocking outbound request. The text returned is whatever
            // GetBuyInfo produced, including its fallback paragraph.
            return Content(GetBuyInfo());
        }

        public IActionResult BuyPROConfirmation(int id =  0)
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "CONFIRMATION!";
            return View();
        }
        public IActionResult DonateConfirmation(int id =  0)
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "CONFIRMATION!";
            return View();
        }

        /// <summary>
        /// The body is read to its end before the form is used. When id is 2, each form field is
        /// logged as key and value, and the StringValues-to-string cast joins a multi-valued field
        /// with commas. Other ids log only the begin and end markers.
        /// </summary>
        public IActionResult Confirmation(int id, IFormCollection data, string token = "")
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "CONFIRMATION";

            string requestBody;
            using (var reader = new StreamReader(Request.Body))
            {
                requestBody = reader.ReadToEnd();
            }


            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
            AviatorLogger.Log("Confirmation form begin>>>", "INFO");
            if (id == 2)
            {
                if (this.Request.Form != null)
                {
                    foreach (string key in this.Request.Form.Keys)
                    {
                        string val = (string)this.Request.Form[key];
                        AviatorLogger.Log("Confirmation " + key + " " + val, "INFO");
                    }
                }
            }
            AviatorLogger.Log("Confirmation form end<<<", "INFO");

            return View();
        }
        #endregion load pages
        public IActionResult DontAsk4DonationsAgain()
        {
            AviatorLogger.Log("DontAsk4MoreDonations() reached.", "INFO");
            // Stores "1" under ASK4DONATION so the donation prompt can check it; nothing in this
            // controller resets it.
            AviatorConfig.setSetting("AVIATOR", "ASK4DONATION", "1");
            return Content("You will not be asked to donate again. You still can voluntary click on DONATE menu option if you wish.");
        }

        public IActionResult PaymentStatus()
        {
            string requestResponse = string.Empty;
            Dictionary<string, string> d = new Dictionary<string, string>();
            string downLoadIdentity = string.Empty;

            // Every header and query entry is appended to one text block. It is logged, and it is
            // also returned as the response when no redirect happens.
            foreach (string key in this.Request.Headers.Keys)
            {
                requestResponse += "Request.Headers.Key " + key + " " + (string)this.Request.Headers[key] + Environment.NewLine;
            }
            if (this.Request.Query != null)
            {
                foreach (var item in this.Request.Query)
                {
                    string key = item.Key;
                    // Query keys are already unique, so d.Add never meets a duplicate. Repeated
                    // values are joined with no separator, so ?cm=a&cm=b gives "ab".
                    string itemvalue = String.Join("", item.Value.ToArray());
                    requestResponse += "Request.Query.Key " + key + " " + itemvalue + Environment.NewLine;
                    d.Add(key, itemvalue);
                }
            }
            AviatorLogger.Log("PaymentStatus response: " + requestResponse, "INFO");

            string requestStatus = d.GetValueOrDefault("st", "");
            // The status is compared without regard to case, so "Completed" and "COMPLETED" both
            // pass. A missing st becomes "" and falls through to the raw dump.
            if (requestStatus.ToLower() == "completed")
            {
                string installationId = AviatorConfig.getSetting("AVIATOR", "INSTALLATIONID", "");
                string productId = AviatorConfig.getSetting("AVIATOR", "PRODUCTID", "");
                // cm is null when absent, so it matches neither setting. PRODUCTID is checked
                // first, so if both settings hold the same value the payment is treated as a
                // donation.
                string cm = d.GetValueOrDefault("cm");
                if (cm == productId)
                {
                    return RedirectToAction("DonateConfirmation");
                }
                if (cm == installationId)
                {
                    return RedirectToAction("BuyPROConfirmation");
                }
            }

            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
            return Content("PaymentStatus response: " + requestResponse);
        }


        public static string GetBuyInfo()
        {
            try
            {
                // With Proxy set to null, the request goes out directly and bypasses any system
                // proxy.
                HttpWebRequest request = WebRequest.Create(AviatorConfig.getString("pay:buyinfo", "http://buyinfo.example/buyinfo.html")) as HttpWebRequest;
                request.Proxy = null;
                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                // GetResponse throws on error status codes, and every exception is swallowed, so
                // the caller gets either the page or the fallback paragraph. The body is decoded
                // as ASCII, so any non-ASCII byte turns into '?'.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StreamReader stream = new StreamReader(response.GetResponseStream(), System.Text.Encoding.ASCII))
                    {
                        return stream.ReadToEnd();
                    }
                }
                response.Close();
                response.Dispose();
            }
            catch (Exception)
            {
            }
            return "<p>Aviator buy information not found</p>";
        }
    }
}
