/*
 * Runs a tray-icon launcher that starts a bundled server executable as a hidden child process and
 * kills it when the user closes the launcher. The constructor first scans the running processes
 * and ends the whole program if a server is already running. Otherwise it builds the tray icon and
 * its menu, shows the machine's addresses in balloon tips, starts the server and opens the menu
 * once. The process field links runTheServer to stopTheServer, which closeAviator calls before the
 * message loop ends. All four browser items share openAviator, which picks the browser from the
 * clicked item's text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using System.Diagnostics;
using System.Net;

//
// main application class
//
internal class AviatorClass
{
    private NotifyIcon notifyIcon1 = null;
    /// <summary>
    /// Passed to the NotifyIcon constructor as the container that owns the tray icon.
    /// </summary>
    ControlContainer container = new ControlContainer();
    /// <summary>
    /// Stays null until runTheServer creates the child; stopTheServer checks for null, so closing
    /// after a missing executable just exits.
    /// </summary>
    Process process = null;

    //
    // constructor
    //
    public AviatorClass(Boolean tracelog = false)
    {
        // Our own pid is excluded so this process never matches itself; a match is any process
        // whose lowercased name starts with "aviatorserver", or a dotnet host whose window title
        // does, e.g. "AviatorServer" becomes "aviatorserver" and matches.
        int ourPid = Process.GetCurrentProcess().Id;
        Process[] names = Process.GetProcesses();
        if (names.Length > 0)
        {        
            foreach (Process p in names)
            {
                // first check if there is another one which pid is different; Mono reads the name
                // only here and throws for a process that has exited since the list was taken, so
                // such a process is skipped
                bool other;
                try { other = p.Id != ourPid && (p.ProcessName.ToLower().StartsWith("aviatorserver")
                    || (p.ProcessName.ToLower().Contains("dotnet") && p.MainWindowTitle.ToLower().StartsWith("aviatorserver"))); }
                catch (InvalidOperationException) { continue; }
                if (other)
                {
                    System.Windows.Forms.MessageBox.Show("Aviator server is already running, exiting this process.");
                    // Exit ends the process at once with code -109, so the return after it is not
                    // reached and no tray icon is ever built.
                    Environment.Exit(-109);
                    return;
                }               
            }
        }
        
        // Reached only when no other server process matched.
        TrayMenuContext();        
    }


    //
    // the system tray menu
    //
    private void TrayMenuContext()
    {        
        // The icon is taken from this launcher's own executable file.
        Icon icon = Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location);
        notifyIcon1 = new NotifyIcon(container);
        notifyIcon1.Icon = icon;
        notifyIcon1.Visible = true;
        notifyIcon1.ContextMenuStrip = new ContextMenuStrip();
        notifyIcon1.ContextMenuStrip.Items.Add("Close Aviator", null, closeAviator); 
        // A "-" entry becomes a separator between the close item and the open items.
        notifyIcon1.ContextMenuStrip.Items.Add("-");
        // openAviator tells these items apart by their Text, so these labels must match its case
        // strings exactly.
        notifyIcon1.ContextMenuStrip.Items.Add("Open Aviator in Chrome", null, openAviator);
        notifyIcon1.ContextMenuStrip.Items.Add("Open Aviator in Firefox", null, openAviator);
        notifyIcon1.ContextMenuStrip.Items.Add("Open Aviator in Edge", null, openAviator);   
        notifyIcon1.ContextMenuStrip.Items.Add("Open Aviator in default browser", null, openAviator);
        notifyIcon1.MouseUp += notifyIcon1_MouseUp;
        string myinterfaces = "";
        string strHostName = Dns.GetHostName();
        IPHostEntry ipHost = Dns.GetHostByName(strHostName);
        foreach (IPAddress ip in ipHost.AddressList)
        {
            myinterfaces = myinterfaces + $"http://{ip.ToString()}:8778\n";
        }
        notifyIcon1.Text = "Aviator is running";        
        notifyIcon1.ShowBalloonTip(8000, "Hello!", "Aviator is running\n\nPlease close Aviator from the icon in the system tray below this message\n\n" + myinterfaces, ToolTipIcon.Info);
        notifyIcon1.ShowBalloonTip(8000, "Aviator addresses:", myinterfaces, ToolTipIcon.Info);

        // The server starts only after the icon and menu exist, and the menu then opens once
        // without any click.
        runTheServer();
        showContextMenu();
    }

    private void openAviator(object sender, EventArgs e)
    {
        string URL = "http://localhost:8778";
        // The cast relies on only ToolStripItems being wired to this handler; any label other than
        // the three named ones goes to the default browser.
        switch ((sender as ToolStripItem).Text)
        {
            case "Open Aviator in Chrome":
                System.Diagnostics.Process.Start("chrome", URL);
                break;

            case "Open Aviator in Firefox":
                System.Diagnostics.Process.Start("firefox", URL);
                break;

            case "Open Aviator in Edge":
                // Edge is started through its URI scheme rather than by an executable name.
                System.Diagnostics.Process.Start("microsoft-edge:"+URL);
                break;

            default:
                // Mono's shell execute finds xdg-open for a URL but never runs it, so on Linux the
                // default browser is opened through xdg-open by name.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    System.Diagnostics.Process.Start("xdg-open", URL);
                else
                    System.Diagnostics.Process.Start(URL);
                break;
        }
        
    }

    private void notifyIcon1_MouseUp(object sender, MouseEventArgs e)
    {
        // NotifyIcon already opens its ContextMenuStrip on a right click, so only left clicks are
        // routed here to open the same menu.
        if (e.Button == MouseButtons.Left)
        { 
            showContextMenu();
        }
    }

    //
    // shows the context menu
    //
    private void showContextMenu()
    {
        // NotifyIcon exposes no public way to open its menu, so the non-public method is called by
        // reflection; Mono's NotifyIcon lacks it, so there the menu is shown at the mouse.
        MethodInfo miShow = typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic);
        if (miShow != null)
            miShow.Invoke(notifyIcon1, null);
        else
            notifyIcon1.ContextMenuStrip.Show(Control.MousePosition);
    }

   
    //
    // event handler for the close menu option
    //
    private void closeAviator(object sender, EventArgs e)
    {
        DialogResult shouldclose = MessageBox.Show("Are you sure you want to close Aviator?", "Warning!", MessageBoxButtons.YesNo);

        // Answering No leaves the icon and the server running.
        if (shouldclose == DialogResult.Yes)
        {
            notifyIcon1.Visible = false;
            stopTheServer();
            // The server is killed before Exit, and DoEvents lets pending messages, such as hiding
            // the icon, run before the loop ends.
            Application.DoEvents();
            Application.Exit();
        }
    }

    private void runTheServer()
    {
        // The launcher's folder comes from its CodeBase URI turned into a local path; the server
        // is expected in a Server subfolder below it.
        string path = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        string executable = Path.Combine(path, @"Server\AviatorServer.exe");
        if (executable != "")
        {
            if (File.Exists(executable))
            {
                try
                {
                    process = new Process();
                    ProcessStartInfo startinfo = new ProcessStartInfo();
                    
                    // The window is hidden, and the working directory is set to the server's
                    // folder, so relative paths in the server resolve there.
                    startinfo.WindowStyle = ProcessWindowStyle.Hidden;

                    startinfo.FileName = executable;
                    startinfo.Arguments = "";
                    startinfo.WorkingDirectory = Path.GetDirectoryName(executable);
                    process.StartInfo = startinfo;
                    process.Start();
                }
                catch (Exception ex)
                {
                    // After a failed start, process still holds the unstarted object, so a later
                    // Kill throws and stopTheServer reports it in its own message.
                    System.Windows.Forms.MessageBox.Show("Error starting aviator: " + ex.Message);
                }
            }
            else
            {
                // A missing executable is only reported; the launcher keeps running with its icon
                // and menu.
                System.Windows.Forms.MessageBox.Show("Aviator not found at " + executable);
            }            
        }
    }

    private void stopTheServer()
    {
        try
        {
            // Kill ends only this child process, not any processes it may have started.
            if (process!=null)
                process.Kill();            
        }
        catch (Exception ex)
        {
            System.Windows.Forms.MessageBox.Show("Error stopping aviator: " + ex.Message);
        }
    }
}
