/*
 * Switches licensing: a Pro installation is forced to freeware, otherwise GetLicense is called.
 * Either way the user returns to Home.
 */
using Aviator.Controllers;
using System;

namespace AviatorServer.Controllers
{
    public class FreewareController : BaseController
    {
        public Microsoft.AspNetCore.Mvc.IActionResult Index()
        {
            if (Aviator.AviatorConfig.versionPro)
            {
                Aviator.AviatorConfig.ForceFreeware();
            }
            else
            {
                Aviator.AviatorConfig.GetLicense();
            }
            return RedirectToAction("Index", "Home");
        }
    }
}
