/*
 * Lists, edits and deletes rows of the Positions table for a grid client. The GET endpoint passes
 * the rows to DevExtreme's DataSourceLoader, while the PUT and DELETE endpoints find a row by Id
 * and save the change. Each call opens and disposes its own aviatorContext, so no tracked entities
 * carry over between requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExtreme.AspNet.Data;
using DevExtreme.AspNet.Mvc;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Aviator.Models;
using Newtonsoft.Json;
using System.Net.Sockets;

namespace Aviator.Controllers
{
    [ProRequirement]
    public class PositionsController : BaseController
    {
        private object _lock = new object();
        public IActionResult Index()
        {
            ViewData["BackOnly"] = "YES";
            TempData["Title"] = "POSITION LIST";
            return View();
        }
        #region webservices
        [HttpGet]
        public object GetPositionsList(DataSourceLoadOptions loadOptions)
        {
            try
            {
                string Aviator_Session_id = HttpContext.Session.GetString("Aviator_Session");

                Aviator_Session s = Aviator_Sessions.GetSession(Aviator_Session_id);
                using (aviatorContext ctx = new aviatorContext())
                {
                    // The whole table is loaded into memory first. Filtering, sorting and paging
                    // from loadOptions are then applied to that list, not in the database.
                    List<Positions> p = ctx.Positions.ToList<Positions>();
                    return DataSourceLoader.Load(p, loadOptions);
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and returned as a 400 carrying the exception message.
                AviatorLogger.LogException(e, "PositionsController GetPositionsList", "ERROR");
                return BadRequest(e.Message);
            }
        }
        [HttpPut]
        public IActionResult UpdatePosition(int key, string values)
        {
            using (aviatorContext ctx = new aviatorContext())
            {
                // First throws when no row has this Id, and unlike the list endpoint nothing here
                // catches it.
                Positions obj = ctx.Positions.Where(a => a.Id == key).First();
                // PopulateObject overwrites only the properties named in the JSON, so a partial
                // payload leaves the other columns unchanged.
                JsonConvert.PopulateObject(values, obj);
                ctx.SaveChanges();
            }

            return Ok();
        }
        [HttpDelete]
        public void DeletePosition(int key)
        {
            using (aviatorContext ctx = new aviatorContext())
            {
                // This uses the same lookup as UpdatePosition, so an unknown key throws before
                // anything is removed.
                Positions obj = ctx.Positions.Where(a => a.Id == key).First();
                ctx.Positions.Remove(obj);
                ctx.SaveChanges();
            }
        }
        #endregion webservices
    }
}
