/*
 * Writes timestamped log lines to Log.txt and the console, and handles the data-folder backups
 * that an update flag file asks for. Callers enqueue entries with Log, and one background task
 * started by InitLogger drains the queue through doLog. findLogPath runs first, by way of clearLog
 * in InitLogger, and sets log_path and root_directory. The update and backup methods build every
 * path from root_directory, so they must run after it is set. Both the update flag (update.inf)
 * and the copy location (Backups/data_<timestamp>) hang off that root.
 */
using System;
using System.IO;
using System.Threading; 
using System.Threading.Tasks; 
using System.Diagnostics; 
using System.Collections.Concurrent; 

namespace Aviator
{
    /// <summary>
    /// One queued log line: the message text and a type label, which defaults to "INFO" and is
    /// printed in brackets by doLog.
    /// </summary>
    public class AviatorLogEntry
    {
        public String message {get;set;}
        public String type {get;set;}
        public AviatorLogEntry(String pmessage, String ptype = "INFO")
        {
            message = pmessage;
            type = ptype;
        }

    }
    public static class AviatorLogger
    {
        /// <summary>
        /// Stays null until findLogPath fills it; doLog and clearLog both write to or rotate this
        /// file.
        /// </summary>
        public static String log_path { get; set; } = null;

        /// <summary>
        /// Set by findLogPath to the folder holding Data, or to the executable's folder when none
        /// is found; every update and backup path is built from it.
        /// </summary>
        public static String root_directory { get; set; } = null;

        /// <summary>
        /// Folder of the latest backup whose copy step returned; set only by performBackup.
        /// </summary>
        public static String last_backup { get; set; } = null;

        /// <summary>
        /// Text read from update.inf or updated.inf; updateStatus sets it to an empty string when
        /// neither flag exists.
        /// </summary>
        public static String last_backup_reason { get; set; } = null;
        private static CancellationTokenSource ts { get; set; }

        /// <summary>
        /// Hands entries from any thread to the single writer task; the queue is first-in
        /// first-out, so lines reach the file in the order Log was called.
        /// </summary>
        private static ConcurrentQueue<AviatorLogEntry> logQueue = new ConcurrentQueue<AviatorLogEntry>();
        private static Task loggerTask { get; set; }

        public static void InitLogger()
        {
            clearLog();

            ts = new CancellationTokenSource();
            CancellationToken ct = ts.Token;

            // Takes at most one entry per pass, then sleeps 10 ms while more are waiting or 100 ms
            // when empty. A backlog therefore drains at no more than about 100 lines a second, so
            // 50 queued lines take at least half a second.
            loggerTask = Task.Factory.StartNew(() => {
                while (!ct.IsCancellationRequested)
                {
                    AviatorLogEntry entry = null;
                    // On an empty queue TryDequeue returns false and leaves entry null, which is
                    // why the null check follows.
                    logQueue.TryDequeue(out entry);
                    if (entry != null)
                    {
                        doLog(entry.message, entry.type);
                    }
                    if (logQueue.IsEmpty)
                    {
                        Thread.Sleep(100);
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                }
            });
        }

        /// <summary>
        /// Walks upward from the executable's folder until a folder containing
        /// Data/aviator_master.db is found. For example, an executable in X/bin with
        /// X/Data/aviator_master.db gives log_path X/Data/Log.txt and root_directory X. Nothing
        /// happens once log_path is already set.
        /// </summary>
        public static void findLogPath()
        {
            if (String.IsNullOrEmpty(log_path))
            {

                // Combining with an empty string yields the folder path itself.
                var currPath = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "");

                try { 
                    var masterdb_path = Path.Combine(currPath, "Data", "aviator_master.db"); 
                    while (!String.IsNullOrEmpty(masterdb_path) && !File.Exists(masterdb_path))
                    {
                        // At the filesystem root GetParent returns null, so reading FullName
                        // throws and the catch below takes over with log_path still unset.
                        currPath = Directory.GetParent(currPath).FullName;
                        masterdb_path = Path.Combine(currPath, "Data", "aviator_master.db"); 
                    }

                    log_path = Path.Combine(currPath, "Data", "Log.txt");
                    Console.WriteLine("Log located at: " + log_path);
                }
                catch
                {
                    // No master database above the executable: its own folder is used.
                    currPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                }

                // Fallback when no master database was found: log next to the executable.
                if (String.IsNullOrEmpty(log_path)) {
                    log_path = Path.Combine(currPath, "Log.txt");
                }

                // Holds the folder containing Data when the search succeeded, and the executable's
                // folder otherwise.
                root_directory = currPath;
                
            }
        }

        /// <summary>
        /// Only enqueues, so callers never wait on file I/O; nothing reaches the file until
        /// InitLogger has started the writer task.
        /// </summary>
        public static void Log(String message, String type = "INFO")
        {
            logQueue.Enqueue(new AviatorLogEntry(message, type));
        }
        /// <summary>
        /// Writes synchronously, retrying up to 10 times 50 ms apart when the file is briefly
        /// locked, and stops at the first success; the console gets the line once.
        /// </summary>
        public static void doLog(String message, String type = "INFO")
        {
            // doLog can run without InitLogger, so it resolves the path itself when it is still
            // unset.
            if (String.IsNullOrEmpty(log_path))
            {
                findLogPath();
            }

            // The result has the shape "yyyy/MM/dd HH:mm:ss:ffff [TYPE]: message", with four
            // digits of fractional seconds in local time.
            var logEntry = String.Format("{0:yyyy/MM/dd HH:mm:ss:ffff} [{1}]: {2}", DateTime.Now, type, message);

            Console.WriteLine(logEntry);
            // If all ten attempts fail, the line is lost from the file and only the console has
            // it, next to each error message.
            for (int i=1; i<=10; i++)
            {
                try
                {
                    File.AppendAllText(log_path, logEntry + Environment.NewLine);
                    break;
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    Thread.Sleep(50);
                }


            }



        }

        /// <summary>
        /// Queues two entries, the message and stack trace, plus two more for the direct inner
        /// exception. Deeper inner exceptions are not logged. Entries go through Log, so they are
        /// written later in this order.
        /// </summary>
        public static void LogException(Exception ex, String module, String type = "ERROR")
        {

            var logEntry = "[" + module + "  Exception]: " + ex.Message;
            Log(logEntry, type);
            logEntry = "[" + module + "  StackTrace]: " + ex.StackTrace;
            Log(logEntry, type);
            if (ex.InnerException != null)
            {
                logEntry = "[" + module + "  InnerException]: " + ex.InnerException.Message;
                Log(logEntry, type);
                logEntry = "[" + module + "  InnerException StackTrace]: " + ex.InnerException.StackTrace;
                Log(logEntry, type);
            }


        }
        /// <summary>
        /// Keeps exactly one previous log: Data/Log.txt becomes Data/Log.bak, replacing any older
        /// .bak. The live file stays absent until the next append recreates it.
        /// </summary>
        public static void clearLog()
        {
            if (String.IsNullOrEmpty(log_path))
            {
                findLogPath();
            }

            if (File.Exists(log_path))
            {

                var backup_path = Path.ChangeExtension(log_path, ".bak");
                if (File.Exists(backup_path))
                {
                    File.Delete(backup_path);
                }
                File.Move(log_path, backup_path);

                // Removes anything still at log_path after the move, so the next append starts an
                // empty file.
                if (File.Exists(log_path))
                {
                    File.Delete(log_path);
                }
            }
        }

        /// <summary>
        /// update.inf is checked first, so when both flags exist the result is 1 and the reason
        /// comes from update.inf.
        /// </summary>
        public static Int32 updateStatus()
        {
            //1 - update flag detected
            //2 - updated flag detected
            //0 - no status

            var current_data_dir = System.IO.Path.Combine(root_directory, "Data");
            var update_flag = System.IO.Path.Combine(current_data_dir, "update.inf");
            var updated_flag = System.IO.Path.Combine(current_data_dir, "updated.inf");
            var dbFile = System.IO.Path.Combine(current_data_dir, "aviator.db");
            var dbExists = System.IO.File.Exists(dbFile);

            if (System.IO.File.Exists(update_flag))
            {
                last_backup_reason = System.IO.File.ReadAllText(update_flag);
                return 1;
            }
            else if (System.IO.File.Exists(updated_flag))
            {
                last_backup_reason = System.IO.File.ReadAllText(updated_flag);
                return 2;
            }
            else
            {
                last_backup_reason = string.Empty;
                return 0;
            }
        }

        /// <summary>
        /// Acts only when status is 2, meaning updated.inf exists and update.inf does not. It
        /// renames updated.inf to updated.bak, replacing an older one, and returns an empty string
        /// in every case.
        /// </summary>
        public static string updateReset()
        {
            if (updateStatus() == 2)
            {
                var current_data_dir = System.IO.Path.Combine(root_directory, "Data");
                var updated_flag = System.IO.Path.Combine(current_data_dir, "updated.inf");
                var updated_backup = System.IO.Path.Combine(current_data_dir, "updated.bak");

                if (File.Exists(updated_flag))
                {
                    if (File.Exists(updated_backup))
                    {
                        File.Delete(updated_backup);
                    }
                    File.Move(updated_flag, updated_backup);
                    Log("updateReset performed", "INFO");
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Backs up only when both the update flag and aviator.db exist, then, once the backup has
        /// worked, renames the flag to updated.inf so the backup runs once.
        /// </summary>
        public static void checkForBackup()
        {
            try
            {

                var current_data_dir = System.IO.Path.Combine(root_directory, "Data");
                var update_flag = System.IO.Path.Combine(current_data_dir, "update.inf");
                var updateExists = System.IO.File.Exists(update_flag);
                var dbFile = System.IO.Path.Combine(current_data_dir, "aviator.db");
                var dbExists = System.IO.File.Exists(dbFile);

                if (updateExists && dbExists)
                {
                    last_backup_reason = System.IO.File.ReadAllText(update_flag);
                    var backup_dir = System.IO.Path.Combine(root_directory, "Backups");
                    Log("Backup flag detected. Reason: " + last_backup_reason, "INFO");

                    var backed_up = performBackup();
                    var updated_flag = System.IO.Path.Combine(current_data_dir, "updated.inf");
                    // The flag is renamed only after a backup that worked, so a failed one is
                    // tried again on the next start; an updated.inf of an earlier update is
                    // replaced.
                    if (backed_up) System.IO.File.Move(update_flag, updated_flag, true);
                }
                else
                {
                    // Reached when the flag, the database, or both are missing; each missing item
                    // gets its own log line.
                    if (!updateExists)
                    {
                        Log("No update flag detected.", "INFO");
                    }
                    if (!dbExists)
                    {
                        Log("No dbExists flag detected.", "INFO");
                    }
                    // True here only when the flag exists but aviator.db does not. The flag is
                    // parked as updated.bak, replacing an older one, so it cannot trigger a backup
                    // on a later start.
                    if (System.IO.File.Exists(update_flag))
                    {
                        var updated_backup = System.IO.Path.Combine(current_data_dir, "updated.bak");
                        if (File.Exists(updated_backup))
                        {
                            File.Delete(updated_backup);
                        }
                        File.Move(update_flag, updated_backup);
                        Log("Update file moved to back due no dbExists flag detected " , "INFO");
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown, so the caller's startup continues.
                LogException(ex, "checkForBackup()", "ERROR");

            }

        }

        /// <summary>
        /// Copies the Data folder into Backups/data_ followed by the local time as yyyyMMddHHmmss,
        /// so two backups within the same second share a folder. It returns false only on an
        /// exception. A missing Data folder gives a log line and still returns true, so
        /// checkForBackup renames the flag anyway.
        /// </summary>
        public static bool performBackup()
        {
            try {

                var current_data_dir = System.IO.Path.Combine(root_directory, "Data");
                var backup_dir = System.IO.Path.Combine(root_directory, "Backups");
                var backup_folder = System.IO.Path.Combine(backup_dir, "data_" + DateTime.Now.ToString("yyyyMMddHHmmss"));

                Log("Starting backup to " + backup_folder, "INFO");
                if (!System.IO.Directory.Exists(backup_folder))
                {
                    System.IO.Directory.CreateDirectory(backup_folder);
                }

                if (System.IO.Directory.Exists(current_data_dir))
                {
                    AviatorConfig.DirectoryCopy(current_data_dir, backup_folder, true);
                    // last_backup is updated only after DirectoryCopy returns without throwing.
                    last_backup = backup_folder;
                    Log("Backup done to " + backup_folder, "INFO");
                }
                else
                {
                    Log(current_data_dir + " not found for backup.", "INFO");
                }
                return true;
            }
            catch (Exception ex)
            {
                LogException(ex, "performBackup()", "ERROR");

            }
            return false;

        }

    }
}
