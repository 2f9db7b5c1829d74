using Microsoft.AspNetCore.Mvc;

namespace Aviator.Controllers
{
    public class MapController : BaseController
    {
        /// <summary>
        /// Saves the base map chosen on the map panel (its index in the active maps).
        /// </summary>
        [HttpGet]
        public JsonResult SetSelectedMap(int varid)
        {
            AviatorConfig.selectedMap = varid;
            return Json(varid);
        }
    }
}
