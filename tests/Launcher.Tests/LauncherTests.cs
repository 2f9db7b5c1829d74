using System.Diagnostics;
using System.Reflection;
using Xunit;

// The tray launcher as built (AviatorLauncher), run under Mono on its own Xvfb screen and
// driven with xdotool; it starts the real server from Server/ beside it.
[System.Runtime.Versioning.SupportedOSPlatform("linux")]
public sealed class LauncherTests : IDisposable
{
    const string Display = ":97";
    /// <summary>
    /// BuildOutput holds two parts separated by '|': the build root and the path segment placed
    /// before the target-framework folder.
    /// </summary>
    static readonly string[] Build = typeof(LauncherTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "BuildOutput").Value!.Split('|');
    static readonly string Dir = Build[0] + "AviatorLauncher/" + Build[1] + "net48/";
    static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(5) };
    readonly Process xvfb = Process.Start("Xvfb", Display + " -screen 0 1024x768x24 -nolisten tcp")!;
    /// <summary>
    /// Put first on the launcher's PATH, so a test can shadow a command such as xdg-open.
    /// </summary>
    readonly string fakeBin = Directory.CreateTempSubdirectory().FullName;
    readonly Process xplane = Process.Start(Build[0] + "stubs/XPlane/XPlaneStandIn/" + Build[1] + "net10.0/XPlaneStandIn")!;
    readonly List<Process> launched = new();

    public LauncherTests()
    {
        // xdotool answers only once Xvfb accepts clients.
        Until(() => X("getmouselocation") != "");
        Until(() => !ServerRunning(), 30); // another server makes the launcher refuse to start
    }

    Process Launch()
    {
        var psi = new ProcessStartInfo("mono", "Aviator.exe") { WorkingDirectory = Dir, RedirectStandardOutput = true, RedirectStandardError = true };
        psi.Environment["DISPLAY"] = Display;
        // Lets Mono resolve Windows-style paths and file names of the wrong case.
        psi.Environment["MONO_IOMAP"] = "all";
        psi.Environment["PATH"] = fakeBin + ":" + psi.Environment["PATH"];
        var p = Process.Start(psi)!;
        // Reading both streams keeps the pipes drained, so neither the launcher nor its server
        // blocks on a full pipe.
        p.BeginOutputReadLine(); // the server it starts writes here too
        p.BeginErrorReadLine();
        launched.Add(p);
        return p;
    }

    static string X(string args)
    {
        var p = Process.Start(new ProcessStartInfo("xdotool", args) { RedirectStandardOutput = true, Environment = { ["DISPLAY"] = Display } })!;
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    static bool Visible(string name) => X($"search --onlyvisible --name \"{name}\"").Length > 0;

    static bool ServerAnswers()
    {
        // Any failure, including the 5 s timeout, counts as not answering.
        try { return Http.GetStringAsync("http://localhost:8778/Error/Test").Result == "OK"; }
        catch { return false; }
    }

    // What the launcher's own single-instance check looks for: a process named AviatorServer*.
    static bool ServerRunning() => Directory.GetDirectories("/proc").Any(d =>
    {
        // Processes can exit between listing and reading, and non-process entries have no comm
        // file. comm holds at most 15 characters, enough for "AviatorServer".
        try { return File.ReadAllText(d + "/comm").StartsWith("AviatorServer"); }
        catch { return false; }
    });

    static void Until(Func<bool> done, int seconds = 120)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!done())
        {
            // Checks the deadline before sleeping, so the condition is always tried at least once.
            Assert.True(DateTime.Now < end, "timed out");
            Thread.Sleep(500);
        }
    }

    [Fact]
    public void Start_ShowsBalloon_StartsServer_AndRefusesSecondLauncher()
    {
        var first = Launch();
        Until(() => Visible(":8778"));
        Until(ServerAnswers);
        X("key Escape");

        var second = Launch();
        Until(() => Visible("^OK$"));
        X("key Return");
        Assert.True(second.WaitForExit(30000));
        // Only the low 8 bits of the exit status reach the parent: 256 − 109 = 147.
        Assert.Equal(147, second.ExitCode); // Environment.Exit(-109)
        Assert.False(first.HasExited);
    }

    [Fact]
    public void Menu_OpenInDefaultBrowser_RunsXdgOpenWithTheSite()
    {
        string opened = Path.Combine(fakeBin, "opened");
        File.WriteAllText(Path.Combine(fakeBin, "xdg-open"), "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/opened\"\n");
        // 0b111_101_101 is mode 0755, so the fake xdg-open can run.
        File.SetUnixFileMode(Path.Combine(fakeBin, "xdg-open"), (UnixFileMode)0b111_101_101);
        Launch();
        // Repeated because the tray menu may not yet take keys. Up then Return picks the
        // open-in-browser item.
        Until(() => { X("key Up"); X("key Return"); Thread.Sleep(500); return File.Exists(opened); });
        Assert.Equal("http://localhost:8778", File.ReadAllText(opened).Trim());
    }

    [Fact]
    public void Close_Yes_StopsServerAndExits()
    {
        var launcher = Launch();
        Until(ServerAnswers);
        // Down then Return picks Close, which asks for confirmation in a "Warning!" window.
        Until(() => { X("key Down"); X("key Return"); Thread.Sleep(500); return Visible("^Warning!$"); });
        X("key Return"); // Yes
        Assert.True(launcher.WaitForExit(30000));
        Until(() => !ServerRunning(), 30);
        Assert.False(ServerAnswers());
    }

    public void Dispose()
    {
        foreach (var p in launched)
            if (!p.HasExited) { p.Kill(true); p.WaitForExit(); }
        Until(() => !ServerRunning(), 30);
        xplane.Kill();
        Process.Start("kill", xvfb.Id.ToString())!.WaitForExit(); // TERM: Xvfb removes its lock
        xvfb.WaitForExit();
        Directory.Delete(fakeBin, true);
    }
}
