using Aviator.Models;
using DevExtreme.AspNet.Data;
using DevExtreme.AspNet.Mvc;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Aviator.Controllers
{
    public class HomeController : BaseController
    {
        /* 
         * Aircraft Selection 
         */
        public IActionResult Index(int id = 0)
        {
            /* we are on free version, redirect to donate */
            if (!AviatorConfig.versionPro) return View("SelectOption");
            /* initial connection to xplane? refresh plane */
            if (id > 0) XPlaneConnector.XPInterface.ReStart();
            /* check if our plugin is not correctly updated */
            if (AviatorLogger.updateStatus() > 0)
            {
            	return View("Update");
            }
            return View();
        }
        public IActionResult SelectOption(int id = 0)
        {
            return View();
        }

        public IActionResult SelectPlane(int id = -1)
        {
            try
            {
                /* 1. his must be the FWL version, because free version has no plane selection */
                if (!AviatorConfig.versionPro)
                {
                    XPlaneConnector.XPInterface.SetCurrentACFSettings();
                    return RedirectToAction("Index", "Aviator");
                }
                /* 2. the file aviator.info is present */
                string aviator_info = Path.Combine(XPlaneFiles.xplane_path, "aviator.info");
                // Stays -1 when the file is absent, so the MATCH log lines below never fire in
                // that case.
                long aviator_info_index = -1;
                if (System.IO.File.Exists(aviator_info))
                {
                    // The file's separators are turned into backslashes so it compares equal to
                    // the stored AcfFile values.
                    string data = System.IO.File.ReadAllText(aviator_info).Replace("/", "\\");
                    using (Models.aviatorContext dc = new Models.aviatorContext())
                    {
                        var aircraft = dc.Aircraft.Where(a => a.AcfFile == data).FirstOrDefault();
                        // FirstOrDefault gives null when no aircraft matches; the index then
                        // stays -1 and the selection below goes on.
                        if (aircraft != null)
                        {
                            aviator_info_index = aircraft.Id;
                            AviatorLogger.Log("Plane selected by aviator.info " + aircraft.Id + " " + aircraft.AcfFile, "INFO");
                        }
                    }
                }
                /* 3. we are called by activation of acfn (direct from FWL) ! */
                if (XPlaneConnector.XPInterface.data.ContainsKey("aviator/aircraft/acfn_flag") && XPlaneConnector.XPInterface.data["aviator/aircraft/acfn_flag"].Data == "1")
                {
                    // The flag is read, then reset to "0" so the same acfn is not applied again on
                    // the next call; the en-US culture keeps parsing independent of the machine
                    // locale.
                    id = Convert.ToInt32(XPlaneConnector.XPInterface.data["aviator/aircraft/acfn"].Data, CultureInfo.GetCultureInfo("en-US"));
                    AviatorLogger.Log("Plane ID detected by acfn_flag: " + XPlaneConnector.XPInterface.data["aviator/aircraft/acfn"].Data + " " + id);
                    XPlaneConnector.XPInterface.SetAviatorDataRef("aviator/aircraft/acfn_flag", "0");
                }
                /* 4. we already know which plane comes from selection above detecting a possible acfn activation */
                if (id >= 0)
                {
                    using (Models.aviatorContext dc = new Models.aviatorContext())
                    {
                        // An unknown id gives null and the log line throws, ending in the catch
                        // with no aircraft set.
                        var aircraft = dc.Aircraft.Where(a => a.Id == id).FirstOrDefault();
                        AviatorLogger.Log("Plane selected by user action or ACFN " + aircraft.Id + " " + aircraft.AcfFile);
                        XPlaneConnector.XPInterface.SetCurrentAircraft(aircraft);
                        if (aviator_info_index == aircraft.Id) AviatorLogger.Log("FWL aviator.info plane MATCH!");
                        return RedirectToAction("Index", "Aviator");
                    }
                }
                /* 5. lets search for some information about the aircraft */
                var acflist = GetSelectedAircraftList(0);
                /* we found more than one, display list for manual selection */
                if (acflist.Count > 1)
                {
                    AviatorLogger.Log("Redirecting to plane selector for manual action");
                    return View();
                }
                /* we found exactly one, select it by default */
                else if (acflist.Count > 0)
                {
                    AviatorLogger.Log("Plane selected by single match " + acflist[0].Id + " " + acflist[0].AcfFile);
                    XPlaneConnector.XPInterface.SetCurrentAircraft(acflist[0]);
                    if (aviator_info_index == acflist[0].Id) AviatorLogger.Log("FWL aviator.info plane MATCH!");
                }
                else AviatorLogger.Log("GetSelectedAircraftList did not return any match");
                /* default action on everything else is to set the default plane, not to display the plane selector */
                return RedirectToAction("Index", "Aviator");
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "SelectPlane", "ERROR");
            }
            return RedirectToAction("Index", "Aviator");
        }

        [HttpGet]
        public object GetSelectedAircraftList(int id, DataSourceLoadOptions loadOptions)
        {
            try
            {
                return DataSourceLoader.Load(GetSelectedAircraftList(id), loadOptions);
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "HomeController GetAircraftList", "ERROR");
            }
            return null;
        }

        [NonAction]
        public List<Aircraft> GetSelectedAircraftList(int id)
        {
            try
            {
                /* could be foreign ACFN ACF (not CDU Registered), we search by geometry data first */
                string pln_famil = string.Empty;
                // The ICAO is stripped of special characters before the compare, and stays empty
                // when the simulator has not sent it.
                if (XPlaneConnector.XPInterface.data.ContainsKey("sim/aircraft/view/acf_ICAO"))
                    pln_famil = AviatorConfig.RemoveSpecialCharacters(XPlaneConnector.XPInterface.data["sim/aircraft/view/acf_ICAO"].AsString());
                AviatorLogger.Log("GetSelectedAircraftList in with " + id + " " + pln_famil);
                using (Models.aviatorContext dc = new Models.aviatorContext())
                {
                    /* select all possible planes (only by id) */
                    string sql = "select * from aircraft where id >= 0";
                    List<object> sqlParams = new List<object>();
                    // The ICAO goes in as a {0} parameter rather than being joined into the SQL
                    // text; with a positive id or no ICAO the filter is left off and all aircraft
                    // with id >= 0 are returned.
                    if (id <= 0 && !string.IsNullOrEmpty(pln_famil))
                    {
                        sql += " and icao = {0}";
                        sqlParams.Add(pln_famil);
                    }
                    AviatorLogger.Log("GetSelectedAircraftList SQL " + sql);
                    return dc.Aircraft.FromSqlRaw(sql, sqlParams.ToArray()).ToList();
                }
            }
            catch (Exception e)
            {
                AviatorLogger.LogException(e, "HomeController GetAircraftList B", "ERROR");
            }
            // Null on failure, so callers must check before using the list.
            return null;
        }
    }
}
