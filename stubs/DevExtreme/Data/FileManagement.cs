// Stand-in for the DevExtreme.AspNet.Data / DevExtreme.AspNet.Mvc server library (its
// FileManagement part), written from this project's callers: MusicController answers the
// dxFileManager remote file system provider from a real folder. The configuration it builds
// allows no changes, so only GetDirContents is carried out; every other command is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace DevExtreme.AspNet.Mvc.FileManagement
{
    /// <summary>The client's command names (bound by name from the "command" value).</summary>
    public enum FileSystemCommand
    {
        GetDirContents, CreateDir, Rename, Move, Copy, Remove, UploadChunk, AbortUpload, Download
    }

    public class FileSystemConfiguration
    {
        public HttpRequest Request { get; set; }
        public DefaultFileProvider FileSystemProvider { get; set; }
        /// <summary>File extensions listed (with the dot); null or empty lists every file.</summary>
        public string[] AllowedFileExtensions { get; set; }
    }

    /// <summary>Serves a folder on disk. An item's key is its path below the root, with "|"
    /// between the parts (what MusicController.SelectMusic takes).</summary>
    public class DefaultFileProvider
    {
        readonly string root;

        public DefaultFileProvider(string rootDirectoryPath)
        {
            root = Path.GetFullPath(rootDirectoryPath);
        }

        internal List<object> GetDirContents(IList<string> pathNames, string[] extensions)
        {
            string dir = Path.GetFullPath(Path.Combine(new[] { root }.Concat(pathNames).ToArray()));
            string rootWithSep = root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if ((dir != root && !dir.StartsWith(rootWithSep, StringComparison.Ordinal)) || !Directory.Exists(dir))
                throw new FileSystemException(4, "Directory not found"); // DirectoryNotFound
            string Key(string path) => Path.GetRelativePath(root, path).Replace(Path.DirectorySeparatorChar, '|');

            var result = new List<object>();
            foreach (var d in new DirectoryInfo(dir).GetDirectories().OrderBy(x => x.Name, StringComparer.OrdinalIgnoreCase))
                result.Add(new
                {
                    key = Key(d.FullName), name = d.Name, isDirectory = true, size = 0L,
                    dateModified = d.LastWriteTimeUtc, hasSubDirectories = d.EnumerateDirectories().Any()
                });
            foreach (var f in new DirectoryInfo(dir).GetFiles().OrderBy(x => x.Name, StringComparer.OrdinalIgnoreCase))
                if (extensions == null || extensions.Length == 0 || extensions.Contains(f.Extension, StringComparer.OrdinalIgnoreCase))
                    result.Add(new
                    {
                        key = Key(f.FullName), name = f.Name, isDirectory = false, size = f.Length,
                        dateModified = f.LastWriteTimeUtc, hasSubDirectories = false
                    });
            return result;
        }
    }

    class FileSystemException : Exception
    {
        public readonly int ErrorCode;
        public FileSystemException(int errorCode, string message) : base(message) { ErrorCode = errorCode; }
    }

    public class FileSystemCommandProcessor
    {
        readonly FileSystemConfiguration configuration;

        public FileSystemCommandProcessor(FileSystemConfiguration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>Runs one command; arguments is the client's JSON, e.g. {"pathInfo":[{"key":..,"name":..}]}.</summary>
        public FileSystemCommandResult Execute(FileSystemCommand command, string arguments)
        {
            try
            {
                if (command != FileSystemCommand.GetDirContents)
                    throw new FileSystemException(0, "Operation not allowed"); // NoAccess
                var args = string.IsNullOrEmpty(arguments) ? new JObject() : JObject.Parse(arguments);
                var names = (args["pathInfo"] as JArray ?? new JArray()).Select(p => (string)p["name"]).ToList();
                return new FileSystemCommandResult { Success = true, Result = configuration.FileSystemProvider.GetDirContents(names, configuration.AllowedFileExtensions) };
            }
            catch (FileSystemException e)
            {
                return new FileSystemCommandResult { ErrorCode = e.ErrorCode, ErrorText = e.Message };
            }
            catch (Exception e)
            {
                return new FileSystemCommandResult { ErrorCode = 32767, ErrorText = e.Message }; // Other
            }
        }
    }

    public class FileSystemCommandResult
    {
        internal bool Success;
        internal int? ErrorCode;
        internal string ErrorText;
        internal object Result;

        /// <summary>The JSON body the client's remote provider reads.</summary>
        public object GetClientCommandResult()
            => new { success = Success, errorCode = ErrorCode, errorText = ErrorText, result = Result };
    }
}
