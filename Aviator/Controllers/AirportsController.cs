/*
 * Serves the airport list page and starts a background refresh of X-Plane data. Both actions carry
 * ProRequirement and inherit BaseController's session and license checks.
 */
using Microsoft.AspNetCore.Mvc;
using Aviator;
using System;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using XPlaneConnector;

namespace Aviator.Controllers
{
    [ProRequirement]
    public class AirportsController : BaseController
    {
        private object _lock = new object();

        public IActionResult Index()
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "AIRPORT LIST";
            return View();
        }

        [HttpGet]
        public IActionResult UpdateXPdata()
        {
            Task.Factory.StartNew(() => XPlaneFiles.UpdateXPdata());
            // The refresh task is not awaited. The request waits one second, then redirects home
            // while the update may still be running.
            System.Threading.Thread.Sleep(1000);
            return RedirectToAction("Index","Home");
        }

    }
}
