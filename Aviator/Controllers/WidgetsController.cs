/*
 * Serves the separate widget pages, all behind the ProRequirement attribute. Each action passes
 * its id to its view under its own TempData key, such as GyroId for Gyro, so the views don't share
 * one slot.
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
    public class WidgetsController : BaseController
    {
        public IActionResult Index()
        {

            return View();
        }

        #region load pages
        /// <summary>
        /// When no id is given, the view receives -1. All six widget actions use this default, so
        /// their views can tell a missing id from a real one.
        /// </summary>
        public IActionResult FlightInfo(int id = -1)
        {
            TempData["FlightInfoId"] = id;
            return View();
        }
        public IActionResult Switches(int id = -1)
        {
            TempData["SwitchesId"] = id;
            return View();
        }
        public IActionResult Gauges(int id = -1)
        {
            TempData["GaugesId"] = id;
            return View();
        }
        public IActionResult Radio(int id = -1)
        {
            TempData["RadioId"] = id;
            return View();
        }
        public IActionResult Map(int id = -1)
        {
            TempData["MapId"] = id;
            return View();
        }

        public IActionResult Gyro(int id = -1)
        {
            TempData["GyroId"] = id;
            return View();
        }
        #endregion load pages
    }
}
