/*
 * Renders the configuration page with the BackOnly flag set, under ProRequirement and
 * BaseController's session and license checks.
 */
using Microsoft.AspNetCore.Mvc;
using Aviator;
using System;
using System.Net.Sockets;
using XPlaneConnector;

namespace Aviator.Controllers
{
    [ProRequirement]
    public class ConfigController : BaseController
    {
        private object _lock = new object();
        public IActionResult Index()
        {
            ViewData["BackOnly"] = "YES";

            return View();
        }
    }
}
