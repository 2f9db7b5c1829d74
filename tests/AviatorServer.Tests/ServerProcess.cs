using System.Diagnostics;
using System.Net;

namespace AviatorServer.Tests;

/// <summary>
/// Starts the X-Plane stand-in and the built server the README's way (its apphost, from the
/// project folder) once for the tests that need the real start; one browser session is opened.
/// </summary>
public class ServerProcess : IDisposable
{
    public static readonly string Root = FindRoot();
    public static readonly string ProjectDir = Path.Combine(Root, "AviatorServer");
    public const string Url = "http://127.0.0.1:8778";
    /// <summary>The browser session's cookies (for a WebSocket of the same session).</summary>
    public readonly CookieContainer Cookies = new();
    public readonly HttpClient Browser;
    private readonly List<Process> processes = new();
    private readonly Lazy<ProHost> pro = new(() => new ProHost());
    /// <summary>The in-process pro host (see ProHost), made on first use.</summary>
    public ProHost Pro => pro.Value;

    public ServerProcess()
    {
        Browser = NewBrowser(Cookies);
        File.Delete(Path.Combine(ProjectDir, "Data", "Log.txt")); // an earlier run's "self-test returned: OK" must not count
        File.Delete(StandInLogPath);
        processes.Add(Start(Path.Combine(Root, "stubs", "XPlane", "XPlaneStandIn", "bin", Config, "net10.0", "XPlaneStandIn"), "--log " + StandInLogPath, Root));
        processes.Add(Start(Path.Combine(ProjectDir, "bin", Config, "net10.0", "AviatorServer"), "", ProjectDir));
        processes.Add(Start(Path.Combine(Root, "stubs", "Services", "ServicesStandIn", "bin", Config, "net10.0", "ServicesStandIn"), "", Root));
        var until = DateTime.Now.AddSeconds(90);
        while (!Log.Contains("self-test returned: OK"))
        {
            if (DateTime.Now > until || processes[1].HasExited)
            {
                Dispose();
                throw new Exception("server did not start:\n" + Log);
            }
            Thread.Sleep(500);
        }
        Browser.GetAsync("/").Wait();
    }

    public static string Config => AppContext.BaseDirectory.Contains("/Release/") ? "Release" : "Debug";

    public static string Log
    {
        get
        {
            var path = Path.Combine(ProjectDir, "Data", "Log.txt");
            return File.Exists(path) ? ReadShared(path) : "";
        }
    }

    public static readonly string StandInLogPath = Path.Combine(Path.GetTempPath(), "xplane-standin-" + Environment.ProcessId + ".log");

    /// <summary>What the X-Plane stand-in has received so far (one decoded line a packet).</summary>
    public static string StandInLog => File.Exists(StandInLogPath) ? ReadShared(StandInLogPath) : "";

    public static HttpClient NewBrowser(CookieContainer cookies = null) =>
        new(new HttpClientHandler { CookieContainer = cookies ?? new CookieContainer(), UseProxy = false }) { BaseAddress = new Uri(Url) };

    private static string ReadShared(string path)
    {
        using var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete));
        return reader.ReadToEnd();
    }

    private static Process Start(string file, string args, string dir)
    {
        var psi = new ProcessStartInfo(file, args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        var p = Process.Start(psi);
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        return p;
    }

    private static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Aviator.slnx"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public void Dispose()
    {
        foreach (var p in processes)
        {
            if (!p.HasExited) p.Kill(true);
            p.WaitForExit();
        }
    }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerProcess> { }
