/*
 * Serves the PFX Simulator page from a pfx folder beside the log file. The editions and ATC lists
 * come from JSON .data files, and edition files are read by id. Activating an edition copies its
 * picture over a fixed image in wwwroot. Ids that name files pass through ResolveInside, so they
 * stay within the pfx folder or its img subfolder.
 */
using Aviator;
using Aviator.Controllers;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AviatorServer.Controllers
{
    /// <summary>
    /// Este controlador é responsável por fornecer os dados da página PFX Simulator.
    /// </summary>
    [Aviator.ProRequirement]
    public class PfxController : BaseController
    {

        /// <summary>
        /// Carrega a visão padrão.
        /// </summary>
        public IActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Retorna a lista de Editions.
        /// </summary>
        public JsonResult GetEditions()
        {
            string path = Path.Combine(Path.GetDirectoryName(AviatorLogger.log_path), "pfx", "editions.data");
            var data = System.IO.File.ReadAllText(path);
            dynamic editions = JsonConvert.DeserializeObject(data);
            foreach (dynamic ed in editions)
            {
                string folder = ed.folder;
                // An edition is listed only if its folder exists in the X-Plane FlyWithLua PFX2020
                // Editions scripts directory.
                string dir = Path.Combine(XPlaneFiles.xplane_path, "Resources", "plugins", "FlyWithLua", "Scripts",
                    "PFX2020", "Editions", folder);
                if (!Directory.Exists(dir))
                    ed.folder = string.Empty;
            }
            // Entries whose folder was blanked above are dropped from the reply.
            return Json(((IEnumerable<dynamic>)editions).Where(d => d.folder != string.Empty));
        }

        /// <summary>
        /// Obtem os dados de edição.
        /// </summary>
        public JsonResult Data(string id)
        {
            // An id outside the pfx folder is reported as a missing file named by id.
            string path = ResolveInside(Path.Combine(Path.GetDirectoryName(AviatorLogger.log_path), "pfx"), id);
            if (path == null)
                throw new FileNotFoundException(null, id);
            var data = System.IO.File.ReadAllText(path);
            dynamic editions = JsonConvert.DeserializeObject(data);
            return Json(editions);
        }

        /// <summary>
        /// Ativa uma edição.
        /// </summary>
        public JsonResult SetEdition(string id)
        {
            // Edition pictures live in pfx/img as id.jpg. An id that escapes that folder yields
            // null, and then nothing is copied.
            string source = ResolveInside(Path.Combine(Path.GetDirectoryName(AviatorLogger.log_path), "pfx", "img"), id + ".jpg");
            string dest = Directory.GetCurrentDirectory() + "/wwwroot/img/pfx_active_edition.jpg";
            if(source != null && System.IO.File.Exists(source))
            {
                // The old active picture is deleted because File.Copy without overwrite throws
                // when the target exists.
                if (System.IO.File.Exists(dest))
                    System.IO.File.Delete(dest);

                System.IO.File.Copy(source, dest);
            }
            // Reports true whether or not a picture was copied.
            return Json(true);
        }

        /// <summary>
        /// Obtem o conteúdo de uma edição.
        /// </summary>
        public IActionResult Template(string id)
        {
            string path = ResolveInside(Path.Combine(Path.GetDirectoryName(AviatorLogger.log_path), "pfx"), id);
            if (path == null)
                return NotFound();
            // Unlike Data, the file is returned as raw text without JSON parsing.
            var data = System.IO.File.ReadAllText(path);
            return Content(data);
        }

        private static string ResolveInside(string baseDir, string relative)
        {
            string root = Path.GetFullPath(baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            // A null id is treated as empty and resolves to the base folder itself. The trailing
            // separator added above keeps sibling folders such as pfx2 from matching the ordinal,
            // case-sensitive prefix.
            string full = Path.GetFullPath(Path.Combine(root, relative ?? string.Empty));
            return full.StartsWith(root, StringComparison.Ordinal) ? full : null;
        }

        /// <summary>
        /// Retorna a lista de ATCs.
        /// </summary>
        public JsonResult GetATC()
        {
            string path = Path.Combine(Path.GetDirectoryName(AviatorLogger.log_path), "pfx", "atc.data");
            var data = System.IO.File.ReadAllText(path);
            dynamic atcs = JsonConvert.DeserializeObject(data);
            return Json(atcs);
        }
    }
}
