/*
 * Sets the plane icon for the Aviator page. It copies plane.png from the current aircraft folder
 * if that file exists, otherwise a bundled default, over wwwroot/img/plane.png. After refreshing
 * maps and the icon, it redirects home when the logger's status check returns a positive value and
 * otherwise renders the view.
 */
using Microsoft.AspNetCore.Mvc;
using Aviator;
using System;
using System.Net.Sockets;
using System.IO;
using System.Linq;
using XPlaneConnector;

namespace Aviator.Controllers
{
    public class AviatorController : BaseController
    {
        public IActionResult Index()
        {
            AviatorConfig.GetMaps();
            // These paths are built from the process working directory, so they point into wwwroot
            // only when the app is started from its content root.
            string img_dir = Directory.GetCurrentDirectory() + "/wwwroot/img";
            string default_icon = Path.Combine(img_dir, "default_plane.png");
            string aviator_icon = Path.Combine(img_dir, "plane.png");
            string acfDir = XPInterface.GetCurrentACFFolder();
            string xplane_icon = Path.Combine(acfDir, "plane.png");

            if (System.IO.File.Exists(xplane_icon))
            {
                // The old icon is removed first; the copy still overwrites one that another
                // request wrote in between.
                if (System.IO.File.Exists(aviator_icon))
                {
                    System.IO.File.Delete(aviator_icon);
                }
                System.IO.File.Copy(xplane_icon, aviator_icon, true);
                AviatorLogger.Log("AviatorController Index plane icon set from " + xplane_icon, "INFO");
            }
            else if (System.IO.File.Exists(default_icon))
            {
                if (System.IO.File.Exists(aviator_icon))
                {
                    System.IO.File.Delete(aviator_icon);
                }
                System.IO.File.Copy(default_icon, aviator_icon, true);
                AviatorLogger.Log("AviatorController Index plane icon set from " + default_icon, "INFO");
            }
            else
            {
                AviatorLogger.Log("AviatorController Index could not determine plane icon", "INFO");
            }

            // Any positive status sends the user home. The map refresh and icon copy above have
            // already run either way.
            if (AviatorLogger.updateStatus() > 0)
            {
                return RedirectToAction("Index","Home");
            }
            return View();
        }
    }
}
