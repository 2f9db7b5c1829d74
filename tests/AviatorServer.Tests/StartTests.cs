namespace AviatorServer.Tests;

[Collection("server")]
public class StartTests(ServerProcess server)
{
    [Fact]
    public async Task Start_runs_the_whole_sequence_and_the_free_home_is_the_option_page()
    {
        // Each marker is searched for in the whole start log, so renaming any of these log
        // messages fails this test.
        var log = ServerProcess.Log;
        foreach (var step in new[] { "InitConfig() started", "Find_Xplane() started", "DATABASE VERSION", "Checking presets", "GetMaps initialization", "Starting host...", "self-test returned: OK" })
            Assert.Contains(step, log);
        var home = await server.Browser.GetStringAsync("/");
        Assert.Contains("Buy PRO version", home);
        Assert.Contains("/Activate/StorePurchase", home);
    }

    [Fact]
    public async Task Error_page_shows_the_template_of_its_id()
    {
        Assert.Contains("MAX SESSIONS", await server.Browser.GetStringAsync("/Error/Index/3"));
        Assert.Contains("PRO required", await server.Browser.GetStringAsync("/Error/Index/2"));
        Assert.Contains("Unknown error", await server.Browser.GetStringAsync("/Error/Index/9"));
    }

    [Fact]
    public async Task Free_edition_sends_a_second_browser_session_to_the_max_sessions_page()
    {
        var second = ServerProcess.NewBrowser();
        var page = await second.GetAsync("/Aviator/Index");
        // RequestUri is the address after redirects, so this checks where the free edition sent
        // the second session, not what it asked for.
        Assert.EndsWith("/Error/Index/3", page.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("MAX SESSIONS", await page.Content.ReadAsStringAsync());
    }

    [Fact]
    public void Update_flag_backs_the_data_folder_up_and_reports_the_update()
    {
        _ = server.Pro; // the start steps ran on the test's own copy of Data/
        File.WriteAllText(Path.Combine(ProHost.DataDir, "updated.inf"), "earlier release");
        File.WriteAllText(Path.Combine(ProHost.DataDir, "update.inf"), "new release");
        Aviator.AviatorLogger.checkForBackup();
        try
        {
            Assert.False(File.Exists(Path.Combine(ProHost.DataDir, "update.inf")));
            Assert.Equal("new release", Aviator.AviatorLogger.last_backup_reason);
            Assert.Equal(2, Aviator.AviatorLogger.updateStatus());
            // Single() needs exactly one data_* backup, which is why XPlaneImportTests deletes the
            // Backups folder after its own update run.
            var backups = Directory.GetDirectories(Path.Combine(Path.GetDirectoryName(ProHost.DataDir), "Backups"), "data_*");
            Assert.True(File.Exists(Path.Combine(backups.Single(), "aviator.db")));
        }
        finally
        {
            // The earlier-release marker is removed so later start or update checks do not see it.
            File.Delete(Path.Combine(ProHost.DataDir, "updated.inf"));
        }
    }
}
