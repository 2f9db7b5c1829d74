/*
 * Picks an error page from the numeric id. The id selects a template name, and for license errors
 * a reason text, stored in TempData for the view. Unknown ids, and the default of -1, get the
 * generic template.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Mvc;

namespace AviatorServer.Controllers
{
    public class ErrorController : Controller
    {
        // GET: /<controller>/
        public IActionResult Index(int id = -1)
        {
            switch (id)
            {
                // The message comes from AviatorConfig.licenseReason, so the page explains why the
                // license was rejected.
                case (int)Aviator.Error.LICENSE: //unlicensed
                    TempData["error_template"] = "invalid_licenseTemplate";
                    TempData["error_message"] = Aviator.AviatorConfig.licenseReason;
                    break;
                // This case is matched by the literal 2, not by an Error member.
                case 2: //license pro required
                    TempData["error_template"] = "pro_licenseTemplate";
                    TempData["error_message"] = "";
                    break;
                case (int)Aviator.Error.RESOURCE: //MAX SESSIONS
                    TempData["error_template"] = "max_sessionTemplate";
                    TempData["error_message"] = "";
                    break;
                default:
                    TempData["error_template"] = "unknownerrorTemplate";
                    TempData["error_message"] = "";
                    break;
            }

            return View();
        }

        // Used to verify a browser based URL entry from mobile device
        public IActionResult Test()
        {
            // Returns plain text so a device can check that the server answers.
            return Content("OK");
        }
    }
}
