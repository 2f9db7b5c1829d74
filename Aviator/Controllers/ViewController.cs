/*
 * Serves the view-manager page behind the ProRequirement attribute; Index only sets the back-only
 * flag and the title its view reads.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Aviator.Models;

namespace Aviator.Controllers
{
    [ProRequirement]
    public class ViewController : BaseController
    {
        private object _lock = new object();

        public IActionResult Index()
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "VIEW MANAGER";
            return View();
        }
    }
}
