/*
 * Backs the music editing page. A DevExtreme file manager works on the Data/music folder under the
 * logger root, and selecting a track copies it into wwwroot/music under a random name that the
 * page can load.
 */
using Aviator.Controllers;
using DevExtreme.AspNet.Mvc.FileManagement;
using Microsoft.AspNetCore.Mvc;
using System;
using System.IO;

namespace AviatorServer.Controllers
{
    /// <summary>
    /// Este controlador é responsável por fornecer os dados para a tela de editar músicas.
    /// </summary>
    [Aviator.ProRequirement]
    public class MusicController : BaseController
    {
        /// <summary>
        /// Carrega a visão padrão.
        /// </summary>
        public IActionResult Index()
        {
            return View();
        }

        object _lock = new object();

        /// <summary>
        /// Carrega o conteúdo da pasta de músicas.
        /// </summary>
        [HttpGet, HttpPost]
        public object MusicContent(FileSystemCommand command, string arguments)
        {
            string path = Path.Combine(Aviator.AviatorLogger.root_directory, "Data", "music");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            // The processor accepts only .mp3 and .wav files, and it is rooted at the music folder
            // created above.
            FileSystemConfiguration configuration = new FileSystemConfiguration
            {
                Request = Request,
                FileSystemProvider = new DefaultFileProvider(path),
                AllowedFileExtensions = new string[] { ".mp3", ".wav" }
            };
            FileSystemCommandProcessor processor = new FileSystemCommandProcessor(configuration);
            var result = processor.Execute(command, arguments);
            return result.GetClientCommandResult();
        }

        /// <summary>
        /// Retorna o caminho da música selecionada.
        /// </summary>
        [HttpGet, HttpPost]
        public object SelectMusic(string id)
        {
            string path = Path.Combine(Aviator.AviatorLogger.root_directory, "Data", "music");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            // Ids join path segments with '|', which are turned into the local separator. An id
            // that escapes the folder gives null and an empty reply.
            string file = ResolveInside(path, id.Replace('|', Path.DirectorySeparatorChar));
            if (file == null)
                return string.Empty;
            // The copy is named with 32 hex digits plus .mp3, whatever the source extension, so
            // each selection makes a new public file.
            string name = Guid.NewGuid().ToString("N") + ".mp3";

            string directory = Path.Combine(Aviator.AviatorConfig.WorkingDirectory, "wwwroot", "music");
            if (!Directory.Exists(directory)) Directory.CreateDirectory(directory);

            string copy = Path.Combine(directory, name);

            if (System.IO.File.Exists(file))
            {
                // File.Copy without the overwrite flag throws when the target exists, so the
                // delete must come first.
                if (System.IO.File.Exists(copy))
                    System.IO.File.Delete(copy);

                System.IO.File.Copy(file, copy);
                return name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the absolute path of relative under baseDir, or null if it lands outside. The
        /// added trailing separator stops a sibling such as music2 from passing the prefix test.
        /// For example, root /a/Data/music/ with ../x.mp3 gives /a/Data/x.mp3, so the result is
        /// null.
        /// </summary>
        private static string ResolveInside(string baseDir, string relative)
        {
            string root = Path.GetFullPath(baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(root, relative));
            return full.StartsWith(root, StringComparison.Ordinal) ? full : null;
        }

    }
}
