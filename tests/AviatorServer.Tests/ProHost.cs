using Aviator;
using Aviator.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;

namespace AviatorServer.Tests;

/// <summary>
/// The program's start steps run in this test process on a copy of Data/, with the X-Plane
/// stand-in of ServerProcess; the licence check runs first and finds no licence, then this
/// process alone sets versionPro, so the pro pages are reached from behind the check.
/// </summary>
public class ProHost
{
    public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "aviator-tests-" + Environment.ProcessId, "Data");
    public readonly TestServer Server;

    public ProHost()
    {
        Directory.SetCurrentDirectory(ServerProcess.ProjectDir);
        var source = Path.Combine(ServerProcess.ProjectDir, "Data");
        if (Directory.Exists(Path.GetDirectoryName(DataDir))) Directory.Delete(Path.GetDirectoryName(DataDir), true); // an earlier run's, under the same process id
        Directory.CreateDirectory(DataDir);
        File.Copy(Path.Combine(source, "aviator_master.db"), Path.Combine(DataDir, "aviator_master.db"), true);
        File.Copy(Path.Combine(source, "aviator_master.db"), Path.Combine(DataDir, "aviator.db"), true);
        foreach (var file in Directory.GetFiles(Path.Combine(source, "presets"), "*", SearchOption.AllDirectories))
        {
            var target = Path.Combine(DataDir, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
        AviatorLogger.root_directory = Path.GetDirectoryName(DataDir);
        AviatorLogger.log_path = Path.Combine(DataDir, "Log.txt");
        aviatorContext.database_path = Path.Combine(DataDir, "aviator.db");

        AviatorLogger.InitLogger(); // the pro host's log stays in DataDir
        AviatorConfig.InitConfig();
        XPlaneFiles.Find_Xplane();
        XPlaneFiles.Get_XPlane_Version();
        AviatorConfig.CheckDatabase();
        AviatorConfig.GetLicense();
        AviatorConfig.versionPro = true;
        AviatorConfig.CheckPresets();
        AviatorConfig.GetMaps();
        XPlaneFiles.Import_XPlane_Files();
        XPlaneFiles.ImportFMSs();
        XPlaneConnector.XPInterface.Start(false);
        Server = new TestServer(new WebHostBuilder().UseContentRoot(ServerProcess.ProjectDir).UseStartup<Startup>());
    }

    public HttpClient Client() => Server.CreateClient();
}
