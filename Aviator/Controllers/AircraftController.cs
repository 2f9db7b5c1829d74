/*
 * Serves the aircraft list screen and its data endpoints: the Index view, two read endpoints that
 * hand aircraft rows to DevExtreme's DataSourceLoader, a thumbnail image endpoint and an update
 * endpoint. Each endpoint opens its own short-lived aviatorContext, so no database state is kept
 * between requests. Errors are logged through AviatorLogger; reads then return null, and updates
 * return 400 with the exception message.
 */
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Aviator.Models;
using DevExtreme.AspNet.Data;
using DevExtreme.AspNet.Mvc;
using Newtonsoft.Json;

namespace Aviator.Controllers
{
    [ProRequirement]
    public class AircraftController : BaseController
    {
        private object _lock = new object();

        public IActionResult Index()
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "AIRCRAFT LIST";
            return View();
        }

        [HttpGet]
        public object GetAircraftList(DataSourceLoadOptions loadOptions)
        {
            try
            {
                using (var ctx = new aviatorContext())
                {
                    // The whole table is read into memory first; Load then applies the grid's
                    // requested filter, sort, grouping and paging to this list.
                    var _list = ctx.Aircraft.ToList();
                    return DataSourceLoader.Load(_list, loadOptions);
                }
            }
            catch (System.Exception x)
            {
                AviatorLogger.LogException(x, "AircraftController GetAircraftList", "ERROR");
            }
            return null;
        }

        [HttpGet]
        public object GetFavAircraftList(DataSourceLoadOptions loadOptions)
        {
            try
            {
                using (var ctx = new aviatorContext())
                {    
                    // Only rows whose Favorite is exactly 1 qualify; null or any other value is
                    // left out.
                    var _list = ctx.Aircraft.Where(a=>a.Favorite == 1).ToList();
                    return DataSourceLoader.Load(_list, loadOptions);
                }
            }
            catch (System.Exception x)
            {
                AviatorLogger.LogException(x, "AircraftController GetFavAircraftList", "ERROR");
            }
            return null;
        }

        [HttpGet]
        public FileResult GetAircraftImage(string id)
        {
            try
            {
                // The id is a file path, not a key: it is read from disk only when it equals some
                // aircraft's Thumbnail exactly and that file exists, so a path no aircraft row
                // stores is refused.
                if(IsAircraftThumbnail(id) && System.IO.File.Exists(id))
                {
                    var image = System.IO.File.ReadAllBytes(id);
                    return File(image, "image/png");
                }
                else{
                    // An unmatched or missing image yields an empty 200 response labelled
                    // image/png rather than an error.
                    var image_default = new byte[0];
                    return File(image_default, "image/png");
                }
            }
            catch (System.Exception x)
            {
                AviatorLogger.LogException(x, "AircraftController GetAircraftImage", "ERROR");
            }
            return null;
        }

        private static bool IsAircraftThumbnail(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            using (var ctx = new aviatorContext())
            {
                return ctx.Aircraft.Any(a => a.Thumbnail == path);
            }
        }

        [HttpPut]
        public IActionResult UpdateAircraft(int key, string values) 
        {
            try
            {
                using (var ctx = new aviatorContext())
                {
                    // First throws when no aircraft has this key, and the catch turns that into a
                    // 400.
                    var _ac = ctx.Aircraft.First(a=>a.Id == key);
                    // values is a JSON object of changed fields, and only the properties named in
                    // it are overwritten on the tracked entity; for example, {"Favorite":1}
                    // changes Favorite alone, so SaveChanges writes just that column.
                    JsonConvert.PopulateObject(values, _ac);
                    ctx.SaveChanges();
                }
                return Ok();
            }
            catch (System.Exception x)
            {
                AviatorLogger.LogException(x, "AircraftController UpdateAircraft", "ERROR");
                return BadRequest(x.Message);
            }
        }
    }
}
