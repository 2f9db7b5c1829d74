/*
 * Manages stored flight-plan routes for a web page: it lists, edits and deletes Fpl rows, rescans
 * the X-Plane FMS plans folder, and activates or clears a route. Activating copies a plan file to
 * route.fms beside the database and to _aviator_active_route.fms in the FMS plans folder, and
 * clearing deletes both and rescans. Deleting moves the plan file into a route\deleted folder
 * before removing the row. File names come from database rows, so each path built from them is
 * checked against its base folder with IsPathInside. Most errors are logged and answered with null
 * or a redirect, but DeleteFpl has no catch, so its exceptions reach the caller.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace Aviator.Controllers
{
    [ProRequirement]
    public class FplController : BaseController
    {
        private Object _lock = new Object();
        public IActionResult Index()
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "ROUTE MANAGER";
            return View();
        }

        /// <summary>
        /// Reads the whole Fpl table, then lets DevExtreme apply the paging, sorting and filtering
        /// in loadOptions to that in-memory list; any exception is logged and null is returned.
        /// </summary>
        [HttpGet]
        public object GetFPLList(DevExtreme.AspNet.Mvc.DataSourceLoadOptions loadOptions)
        {
            try
            {
                using (Models.aviatorContext dc = new Models.aviatorContext())
                {
                    List<Models.Fpl> lst = dc.Fpl.ToList();
                    return DevExtreme.AspNet.Data.DataSourceLoader.Load(lst, loadOptions);
                }
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "FplController GetFPLList", "ERROR");
            }
            return null;
        }

        /// <summary>
        /// Values is a JSON object of changed fields, and PopulateObject sets only the properties
        /// it names, so {"Departure":"EDDF"} changes Departure alone; an unknown key makes First
        /// throw, which is logged and answered with null.
        /// </summary>
        [HttpPut]
        public IActionResult UpdateFpl(int key, string values)
        {
            try
            {
                using (Models.aviatorContext dc = new Models.aviatorContext())
                {
                    var fpl = dc.Fpl.First(a => a.Id == key);
                    Newtonsoft.Json.JsonConvert.PopulateObject(values, fpl);
                    dc.SaveChanges();
                }
                return Ok();
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "FplController UpdateFpl", "ERROR");
            }
            return null;
        }

        [HttpDelete]
        public void DeleteFpl(int key)
        {
            using (Models.aviatorContext dc = new Models.aviatorContext())
            {
                string xpfmsPath = Path.Combine(XPlaneFiles.xplane_path, "Output", "FMS plans");
                string aviatorFMSDeletedPath = Path.Combine(Path.GetDirectoryName(Models.aviatorContext.database_path), "route", "deleted");
                // The folder must exist before File.Move can put a file into it.
                if (!Directory.Exists(aviatorFMSDeletedPath)) Directory.CreateDirectory(aviatorFMSDeletedPath);
                var fpl = dc.Fpl.First(a => a.Id == key);
                string xpfms = Path.Combine(xpfmsPath, fpl.Filename);
                string aviatordeleted = Path.Combine(aviatorFMSDeletedPath, fpl.Filename);
                // The file is moved only if both paths stay inside their folders and the source
                // exists, but the row is removed in every case that gets this far.
                if (IsPathInside(xpfmsPath, xpfms) && IsPathInside(aviatorFMSDeletedPath, aviatordeleted) && System.IO.File.Exists(xpfms))
                {
                    // File.Move throws when the target exists, so an earlier deleted copy with the
                    // same name is replaced.
                    if (System.IO.File.Exists(aviatordeleted)) System.IO.File.Delete(aviatordeleted);
                    System.IO.File.Move(xpfms, aviatordeleted);
                }
                dc.Fpl.Remove(fpl);
                dc.SaveChanges();
            }
        }

        [HttpGet]
        public IActionResult Scan4Fpl()
        {
            XPlaneFiles.ImportFMSs();
            return RedirectToAction("Index");
        }

        [HttpGet]
        public IActionResult ActivateFPL(int id, int mode = -1)
        {
            try
            {
                using (Models.aviatorContext dc = new Models.aviatorContext())
                {
                    // An unknown id leaves fpl null, touches no files and falls through to the
                    // route slide redirect.
                    var fpl = dc.Fpl.Where(f => f.Id == id).FirstOrDefault();
                    if (fpl != null)
                    {
                        string xpfmsPath = Path.Combine(XPlaneFiles.xplane_path, "Output", "FMS plans");
                        string aviatorFMSPath = Path.Combine(Path.GetDirectoryName(Models.aviatorContext.database_path), "route");
                        string xpfms = Path.Combine(aviatorFMSPath, "route.fms");
                        string xpfmscopy = Path.Combine(xpfmsPath, fpl.Filename);
                        // The check runs before either target is deleted, so a bad name leaves the
                        // current route files in place.
                        if (!IsPathInside(xpfmsPath, xpfmscopy))
                            throw new ArgumentException("Route file name is not within the FMS plans folder");
                        string xpactive = Path.Combine(xpfmsPath, "_aviator_active_route.fms");
                        if (!Directory.Exists(aviatorFMSPath)) Directory.CreateDirectory(aviatorFMSPath);
                        // File.Copy without overwrite throws on an existing target, hence each
                        // delete before its copy.
                        if (System.IO.File.Exists(xpfms)) System.IO.File.Delete(xpfms);
                        System.IO.File.Copy(xpfmscopy, xpfms);
                        /* copy the activated file as active file for restore */
                        if (System.IO.File.Exists(xpactive)) System.IO.File.Delete(xpactive);
                        System.IO.File.Copy(xpfmscopy, xpactive);
                        // Mode 1 also moves the aircraft: flight configuration is toggled, and
                        // after a one-second wait the aircraft is placed at the stored Position if
                        // it is zero or more, otherwise at the departure. The toggle is then sent
                        // again and the user goes to Home instead of the route slide.
                        if (mode == 1)
                        {
                            XPlaneConnector.XPInterface.SendCommand("sim/operation/toggle_flight_config");
                            System.Threading.Thread.Sleep(1000);
                            if (fpl.Position != null && fpl.Position >= 0)
                                 XPlaneConnector.XPInterface.PREL((int)fpl.Position);
                            else XPlaneConnector.XPInterface.PREL(fpl.Departure, 0, 0);
                            XPlaneConnector.XPInterface.SendCommand("sim/operation/toggle_flight_config");
                            return RedirectToAction("Index", "Home");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "FplController ActivateFPL", "ERROR");
            }
            // Reached when mode is not 1, the id is unknown or an exception was logged.
            TempData["gotoslide"] = "ROUTE";
            return RedirectToAction("Index", "Aviator");
        }

        [HttpGet]
        public IActionResult ClearRoute(int id = 0)
        {
            try
            {
                string xpfmsPath = Path.Combine(XPlaneFiles.xplane_path, "Output", "FMS plans");
                string aviatorFMSPath = Path.Combine(Path.GetDirectoryName(Models.aviatorContext.database_path), "route");
                string xpfms = Path.Combine(aviatorFMSPath, "route.fms");
                string xpfmscopy = Path.Combine(xpfmsPath, "_aviator_active_route.fms");
                // Either active copy may be missing; only existing ones are deleted before the
                // plans are re-imported.
                if (System.IO.File.Exists(xpfms)) System.IO.File.Delete(xpfms);
                if (System.IO.File.Exists(xpfmscopy)) System.IO.File.Delete(xpfmscopy);
                XPlaneFiles.ImportFMSs();
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "FplController ClearRoute", "ERROR");
            }
            return RedirectToAction("Index", "Aviator");
        }
        public IActionResult ChangeRoute(int id = 0)
        {
            return RedirectToAction("Index", "Fpl");
        }

        /// <summary>
        /// Both paths are fully resolved before comparing, so "C:\plans\..\x.fms" becomes
        /// "C:\x.fms" and fails. The added separator stops "C:\plans2\a.fms" matching base
        /// "C:\plans". Case is ignored.
        /// </summary>
        private static bool IsPathInside(string baseDir, string path)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
