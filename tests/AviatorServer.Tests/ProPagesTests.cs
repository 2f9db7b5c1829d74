using System.Net;
using System.Net.WebSockets;
using System.Text;
using Aviator.Models;

namespace AviatorServer.Tests;

/// <summary>The pro pages, reached from behind the licence check through the in-process pro host.</summary>
[Collection("server")]
public class ProPagesTests(ServerProcess server)
{
    /// <summary>
    /// Each use creates a new client.
    /// </summary>
    private HttpClient Pro => server.Pro.Client();

    /// <summary>Sends one message as the pages' script does over the WebSocket.</summary>
    private async Task SendWs(string message)
    {
        var ws = await server.Pro.Server.CreateWebSocketClient().ConnectAsync(new Uri(server.Pro.Server.BaseAddress, "ws"), default);
        await ws.SendAsync(Encoding.UTF8.GetBytes(message), WebSocketMessageType.Text, true, default);
    }

    /// <summary>
    /// Polls up to 50 × 100 ms = 5 s and returns quietly on timeout. The assert that follows
    /// reports the failure.
    /// </summary>
    private static void WaitFor(Func<bool> condition)
    {
        for (var i = 0; i < 50 && !condition(); i++) Thread.Sleep(100);
    }

    /// <summary>
    /// The arguments are taken as key, value pairs: Form("key", "7") gives key=7. An odd count
    /// leaves a last chunk of one, and p[1] then throws.
    /// </summary>
    private static FormUrlEncodedContent Form(params string[] pairs) =>
        new(pairs.Chunk(2).Select(p => new KeyValuePair<string, string>(p[0], p[1])));

    [Fact]
    public async Task Free_edition_sends_a_pro_page_to_the_pro_required_page()
    {
        var page = await server.Browser.GetAsync("/Fpl/Index");
        // Without a licence, a pro page sends the browser to error page 2.
        Assert.EndsWith("/Error/Index/2", page.RequestMessage.RequestUri.AbsolutePath);
        Assert.Contains("PRO required", await page.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Home_offers_the_selection_and_the_update_page_clears_its_flag()
    {
        var home = await Pro.GetStringAsync("/Home/Index");
        Assert.Contains("/Home/SelectPlane", home);
        Assert.Contains("href=\"/Config\"", home);
        var flag = Path.Combine(ProHost.DataDir, "updated.inf");
        // The update note is shown once. Home deletes updated.inf after showing it, so the next
        // load no longer has the text.
        File.WriteAllText(flag, "test update");
        Assert.Contains("test update", await Pro.GetStringAsync("/Home/Index"));
        Assert.False(File.Exists(flag));
        Assert.DoesNotContain("test update", await Pro.GetStringAsync("/Home/Index"));
    }

    [Fact]
    public async Task SelectPlane_lists_the_matching_aircraft_and_a_row_selects_one()
    {
        // An earlier test's reposition makes the next clock sample a new flight, which forgets the selection; it is taken here first.
        FlightTrackingTests.Received(FlightTrackingTests.Clock, 35.2f);
        XPlaneConnector.XPInterface.SetAviatorDataRef("aviator/aircraft/acfn_flag", "0"); // no aircraft loaded through ACFN
        var db = new aviatorContext();
        var id = db.Aircraft.First(a => a.Icao == "C172").Id;
        // SaveChanges fills in twin.Id. The extra C172 has to appear in the list for id 0, and it
        // is removed again before the select.
        var twin = new Aircraft { Name = "Twin", Icao = "C172", AcfFile = "twin.acf", Livery = 0 };
        db.Aircraft.Add(twin);
        db.SaveChanges();
        Assert.Contains("GetSelectedAircraftList", await Pro.GetStringAsync("/Home/SelectPlane"));
        Assert.Contains("\"Id\":" + twin.Id, await Pro.GetStringAsync("/Home/GetSelectedAircraftList?id=0"));
        db.Aircraft.Remove(twin);
        db.SaveChanges();
        var info = Path.Combine(Aviator.XPlaneFiles.xplane_path, "aviator.info"); // names no stored aircraft
        File.WriteAllText(info, "Aircraft/Unknown/unknown.acf\n");
        // The info file is deleted straight after this request so it affects nothing else.
        var select = await Pro.GetAsync("/Home/SelectPlane/" + id);
        File.Delete(info);
        Assert.Equal("/Aviator", select.Headers.Location.OriginalString);
        // Selecting redirects to the cockpit and publishes the aircraft id on the
        // aviator/aircraft/id dataref.
        Assert.Equal(id.ToString(), XPlaneConnector.XPInterface.data["aviator/aircraft/id"].Data);
    }

    [Fact]
    public async Task Config_menu_links_every_pro_page()
    {
        var menu = await Pro.GetStringAsync("/Config/Index");
        foreach (var link in new[] { "/Start", "/Aircraft", "/Positions", "/Fpl", "/Fpl/Scan4Fpl", "/Airports", "/Airports/UpdateXPdata", "/View", "/Widgets", "/Music", "/Freeware" })
            Assert.Contains("href=\"" + link + "\"", menu);
    }

    [Fact]
    public async Task Aircraft_page_marks_a_favourite_and_shows_its_thumbnail()
    {
        Assert.Contains("UpdateAircraft", await Pro.GetStringAsync("/Aircraft/Index"));
        // The database needs at least one aircraft with a thumbnail, or First throws.
        var acf = new aviatorContext().Aircraft.First(a => a.Thumbnail != "");
        Assert.Equal(HttpStatusCode.OK, (await Pro.PutAsync("/Aircraft/UpdateAircraft", Form("key", acf.Id.ToString(), "values", "{\"Favorite\":1}"))).StatusCode);
        // An unknown key answers 400, not 200.
        Assert.Equal(HttpStatusCode.BadRequest, (await Pro.PutAsync("/Aircraft/UpdateAircraft", Form("key", "-1", "values", "{\"Favorite\":1}"))).StatusCode);
        Assert.Contains("\"Id\":" + acf.Id, await Pro.GetStringAsync("/Aircraft/GetFavAircraftList"));
        Assert.Contains("GetFavAircraftList", await Pro.GetStringAsync("/Start/Index"));
        // The thumbnail is asked for by its file path, escaped into the query, and must come back
        // byte for byte.
        var image = await Pro.GetByteArrayAsync("/Aircraft/GetAircraftImage?id=" + Uri.EscapeDataString(acf.Thumbnail));
        Assert.Equal(File.ReadAllBytes(acf.Thumbnail), image);
        await SendWs("{\"type\":\"ACFN\",\"acf_id\":" + acf.Id + "}");
        WaitFor(() => ServerProcess.StandInLog.Contains("ACFN from"));
        Assert.Contains(Path.GetFileName(acf.AcfFile) + "'", ServerProcess.StandInLog);
    }

    [Fact]
    public async Task Airports_page_lists_the_imported_airports()
    {
        Assert.Contains("/Airports/UpdateXPdata", await Pro.GetStringAsync("/Airports/Index"));
        Assert.Contains("\"Icao\":\"KSEA\"", await Pro.GetStringAsync("/Data/GetAirportList"));
    }

    [Fact]
    public async Task Position_saved_from_the_sim_is_listed_updated_and_deleted()
    {
        Assert.Contains("DeletePosition", await Pro.GetStringAsync("/Positions/Index"));
        // The sim's data has to arrive before a position can be saved from it.
        WaitFor(() => XPlaneConnector.XPInterface.data.ContainsKey("sim/flightmodel/position/true_airspeed"));
        await SendWs("{\"type\":\"FPOS\",\"pos_name\":\"Test gate\",\"pos_airport\":\"KSEA\"}");
        // The position is stored after the WebSocket message is handled, so the test waits for the
        // row.
        WaitFor(() => new aviatorContext().Positions.Any(p => p.Name == "Test gate"));
        var pos = new aviatorContext().Positions.First(p => p.Name == "Test gate");
        Assert.Contains("\"Name\":\"Test gate\"", await Pro.GetStringAsync("/Positions/GetPositionsList"));
        await Pro.PutAsync("/Positions/UpdatePosition", Form("key", pos.Id.ToString(), "values", "{\"Runway\":\"16L\"}"));
        Assert.Equal("16L", new aviatorContext().Positions.First(p => p.Id == pos.Id).Runway);
        await Pro.SendAsync(new HttpRequestMessage(HttpMethod.Delete, "/Positions/DeletePosition") { Content = Form("key", pos.Id.ToString()) });
        Assert.False(new aviatorContext().Positions.Any(p => p.Id == pos.Id));
    }

    [Fact]
    public async Task Route_manager_lists_activates_and_clears_a_route()
    {
        Assert.Contains("/Fpl/ActivateFPL", await Pro.GetStringAsync("/Fpl/Index"));
        // Scanning for flight plans redirects back to the route manager.
        Assert.Equal("/Fpl", (await Pro.GetAsync("/Fpl/Scan4Fpl")).Headers.Location.OriginalString);
        var fpl = new aviatorContext().Fpl.First(f => f.Filename == "KBFI-KSEA.fms");
        Assert.Contains("KBFI-KSEA.fms", await Pro.GetStringAsync("/Fpl/GetFPLList"));
        await Pro.PutAsync("/Fpl/UpdateFpl", Form("key", fpl.Id.ToString(), "values", "{\"Description\":\"Short hop\"}"));
        Assert.Equal("Short hop", new aviatorContext().Fpl.First(f => f.Id == fpl.Id).Description);
        var route = Path.Combine(ProHost.DataDir, "route", "route.fms");
        // Activating writes route/route.fms under the data directory, and ClearRoute/0 removes it.
        Assert.Equal("/Aviator", (await Pro.GetAsync("/Fpl/ActivateFPL/" + fpl.Id)).Headers.Location.OriginalString);
        Assert.True(File.Exists(route));
        await Pro.GetAsync("/Fpl/ClearRoute/0");
        Assert.False(File.Exists(route));
        Assert.Equal("/", (await Pro.GetAsync("/Fpl/ActivateFPL/" + fpl.Id + "?mode=1")).Headers.Location.OriginalString);
        WaitFor(() => ServerProcess.StandInLog.Contains("apt_id 'KBFI'"));
        Assert.Contains("apt_id 'KBFI'", ServerProcess.StandInLog);
        // Cleared again so no route stays active for later tests.
        await Pro.GetAsync("/Fpl/ClearRoute/0");
    }

    [Fact]
    public async Task View_manager_saves_and_deletes_plane_views_and_weather_presets()
    {
        Assert.Contains("PlaneDeleteView", await Pro.GetStringAsync("/View/Index"));
        await Pro.GetAsync("/Data/PlaneAddView/TestView");
        Assert.Contains("TestView", await Pro.GetStringAsync("/Data/PlaneViews"));
        await Pro.SendAsync(new HttpRequestMessage(HttpMethod.Delete, "/Data/PlaneDeleteView") { Content = Form("key", "TestView") });
        Assert.DoesNotContain("TestView", await Pro.GetStringAsync("/Data/PlaneViews"));
        await Pro.GetAsync("/Data/WeatherPreset/TestWeather");
        Assert.Contains("sim/weather/rain_percent", await Pro.GetStringAsync("/Data/WeatherPresets"));
        await Pro.GetAsync("/Data/WeatherPreset/TestWeather?deletePreset=true");
        Assert.DoesNotContain("TestWeather", await Pro.GetStringAsync("/Data/WeatherPresets"));
    }

    [Fact]
    public async Task Widget_pages_show_their_panels()
    {
        var index = await Pro.GetStringAsync("/Widgets/Index");
        foreach (var widget in new[] { "FlightInfo", "Switches", "Gauges", "Radio", "Map", "Gyro" })
        {
            Assert.Contains("/Widgets/" + widget, index);
            Assert.Contains("avi_ws.js", await Pro.GetStringAsync("/Widgets/" + widget + "/0"));
        }
    }

    [Fact]
    public async Task Music_lists_the_library_and_publishes_a_selected_track()
    {
        Directory.CreateDirectory(Path.Combine(ProHost.DataDir, "music"));
        File.WriteAllText(Path.Combine(ProHost.DataDir, "music", "track.mp3"), "sound");
        Assert.Contains("MusicContent", await Pro.GetStringAsync("/Music/Index"));
        // The arguments are {"pathInfo":[]} URL-encoded, which lists the library's top directory.
        Assert.Contains("track.mp3", await Pro.GetStringAsync("/Music/MusicContent?command=GetDirContents&arguments=%7B%22pathInfo%22%3A%5B%5D%7D"));
        var name = await Pro.GetStringAsync("/Music/SelectMusic/track.mp3");
        // SelectMusic copies the track into wwwroot/music and returns the copy's name. The test
        // deletes the copy.
        var copy = Path.Combine(ServerProcess.ProjectDir, "wwwroot", "music", name);
        Assert.Equal("sound", File.ReadAllText(copy));
        File.Delete(copy);
        Assert.Contains("\"Category\":\"Misc\"", await Pro.GetStringAsync("/Data/Music"));
    }

    [Fact]
    public async Task Pfx_page_lists_installed_editions_and_sets_one()
    {
        foreach (var file in Directory.GetFiles(Path.Combine(ServerProcess.ProjectDir, "Data", "pfx"), "*", SearchOption.AllDirectories))
        {
            // The pfx fixtures are copied under the data directory with the same relative paths,
            // overwriting any earlier copy.
            var target = Path.Combine(ProHost.DataDir, Path.GetRelativePath(Path.Combine(ServerProcess.ProjectDir, "Data"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
        Assert.Contains("GetEditions", await Pro.GetStringAsync("/Pfx/Index"));
        var editions = await Pro.GetStringAsync("/Pfx/GetEditions");
        Assert.Contains("Airliner", editions);
        Assert.DoesNotContain("BizJet", editions);
        Assert.Contains("announcements", await Pro.GetStringAsync("/Pfx/Data/airliner.data"));
        Assert.Contains("{{for announcements}}", await Pro.GetStringAsync("/Pfx/Template/airliner.html"));
        Assert.Contains("Seattle Tower", await Pro.GetStringAsync("/Pfx/GetATC"));
        // Setting an edition copies its image to pfx_active_edition.jpg in wwwroot/img.
        await Pro.GetAsync("/Pfx/SetEdition/airliner");
        Assert.Equal(File.ReadAllBytes(Path.Combine(ProHost.DataDir, "pfx", "img", "airliner.jpg")),
            File.ReadAllBytes(Path.Combine(ServerProcess.ProjectDir, "wwwroot", "img", "pfx_active_edition.jpg")));
    }
}
