using System;
using System.IO;
using System.Diagnostics;

namespace XPlaneConnector
{
    /// <summary>
    /// Appends timestamped lines to XPC.txt. Constructing a logger deletes the existing file, so
    /// each instance starts a fresh log.
    /// </summary>
    public class XPCLogger
    {
        public string log_path { get; set; }

        public XPCLogger()
        {
            clearLog();
        }

        public void findLogPath()
        {
            if (string.IsNullOrEmpty(log_path)) // NO CHANGE ON PATH UNLESS EMPTY
            {
                // XPC log will be saved in the same directory as Aviator executable
                string exedir = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "");
                try
                {
                    string db_path = Path.Combine(exedir, "Data", "aviator_master.db");
                    // Traverse up the directory tree to find the Data folder
                    // until a good db_path is found based on the database name
                    while (!string.IsNullOrEmpty(db_path) && !File.Exists(db_path))
                    {
                        exedir = Directory.GetParent(exedir).FullName;
                        db_path = Path.Combine(exedir, "Data", "aviator_master.db");
                    }
                    // If database found, modify the log_path to export the XPC.txt log to the same folder
                    log_path = Path.Combine(exedir, "Data", "XPC.txt");
                    Console.WriteLine("XPC Log located at: " + log_path);
                }
                catch
                {
                }
                if (string.IsNullOrEmpty(log_path))
                {
                    // By default, if database is not found in the expected place,
                    // revert to the default log_path at the same dir as Aviator executable
                    log_path = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "XPC.txt");
                }
            }
        }

        public void Log(string message, string type = "XPC")
        {
            if (string.IsNullOrEmpty(log_path))
            {
                findLogPath();
            }
            string full_message = String.Format("{0:yyyy/MM/dd HH:mm:ss:ffff} [{1}]: {2}", DateTime.Now, type, message);
            // The append is retried up to 10 times with no delay. The line is echoed to the
            // console on every attempt, and after the tenth failure it is dropped without
            // throwing.
            for (int i = 1; i <= 10; i++)
            {
                try
                {
                    Console.WriteLine(full_message);
                    File.AppendAllText(log_path, full_message + System.Environment.NewLine);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Only one level of inner exception is written. Each part goes through Log as a separate
        /// timestamped line.
        /// </summary>
        public void LogException(Exception ex, string module, string type = "ERROR")
        {
            // Log the exception
            string logEntry = "[" + module + "  Exception]: " + ex.Message;
            Log(logEntry, type);
            // Log StackTrace
            logEntry = "[" + module + "  StackTrace]: " + ex.StackTrace;
            Log(logEntry, type);
            // Log InnerException if exists
            if (ex.InnerException != null)
            {
                logEntry = "[" + module + "  InnerException]: " + ex.InnerException.Message;
                Log(logEntry, type);
                logEntry = "[" + module + "  InnerException StackTrace]: " + ex.InnerException.StackTrace;
                Log(logEntry, type);
            }
        }

        public void clearLog()
        {
            if (string.IsNullOrEmpty(log_path))
            {
                // Resolving the path here means the constructor already runs the directory search.
                findLogPath();
            }
            if (File.Exists(log_path))
                File.Delete(log_path);
        }
    }
}
