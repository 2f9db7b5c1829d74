using Aviator;
using Aviator.Models;

namespace AviatorServer.Tests;

[Collection("server")]
public class CockpitTests(ServerProcess server)
{
    [Fact]
    public async Task Free_cockpit_page_carries_the_maps_and_the_aircraft_configuration()
    {
        // The free edition's way in: the default configuration is loaded, then the cockpit page.
        var page = await server.Browser.GetAsync("/Home/SelectPlane");
        Assert.Equal("/Aviator", page.RequestMessage.RequestUri.AbsolutePath);
        var html = await page.Content.ReadAsStringAsync();
        Assert.Contains("var loadedMaps = [{\"name\":\"OpenStreetMap\"", html);
        Assert.Contains("var selectedMap = 0;", html);
        Assert.Contains("{\"name\":\"autopilot/ap\",\"dataref\":\"sim/cockpit2/autopilot/servos_on\"", html);
        Assert.Contains("id=\"display-hdg\"", html);
        Assert.Contains("id=\"heading-popup\"", html);
        Assert.Contains("id=\"switchALTplaceholder\"", html);
        // The free edition leaves out the switch panel, which the pro test below expects on the
        // same page.
        Assert.DoesNotContain("id=\"switch-navs\"", html);
    }

    [Fact]
    public async Task Pro_switch_panels_and_selected_map_reach_the_cockpit_page()
    {
        var client = server.Pro.Client();
        // With no active switches SwitchesData answers an empty array. SetCurrentACFSwitches fills
        // them again before the filtered requests.
        XPlaneConnector.XPInterface.activeSwitches = null;
        Assert.Equal("[]", await client.GetStringAsync("/Data/SwitchesData"));
        XPlaneConnector.XPInterface.SetCurrentACFSwitches();
        var all = await client.GetStringAsync("/Data/SwitchesData");
        var lights = await client.GetStringAsync("/Data/SwitchesData/LIGHTS");
        Assert.Contains("\"title\":\"PAUSE\"", all);
        Assert.DoesNotContain("parking_brake", all);
        Assert.Contains("\"title\":\"BEACON\"", lights);
        Assert.DoesNotContain("PAUSE", lights);

        Assert.Equal("1", await client.GetStringAsync("/Map/SetSelectedMap?varid=1"));
        Assert.Equal(1, AviatorConfig.selectedMap);
        var html = await client.GetStringAsync("/Aviator/Index");
        // selectedMap is shared static state. It goes back to 0 before the asserts, so a failure
        // cannot leave map 1 behind for the free test, which expects "var selectedMap = 0;".
        await client.GetStringAsync("/Map/SetSelectedMap?varid=0");
        Assert.Contains("var selectedMap = 1;", html);
        Assert.Contains("id=\"switch-navs\"", html);
        Assert.Contains("\"title\":\"BEACON\"", html);
    }

    [Fact]
    public async Task Activated_route_opens_the_route_slide_with_its_waypoints()
    {
        var client = server.Pro.Client();
        long id;
        using (var db = new aviatorContext()) id = db.Fpl.First(f => f.Filename == "KSEA-KBFI.fms").Id;
        var activate = await client.GetAsync("/Fpl/ActivateFPL/" + id);
        // The pro client does not follow redirects. The redirect is sent by hand, carrying only
        // the name=value part of each Set-Cookie, because the route slide appears only with the
        // cookies the activation set.
        var request = new HttpRequestMessage(HttpMethod.Get, activate.Headers.Location);
        request.Headers.Add("Cookie", activate.Headers.GetValues("Set-Cookie").Select(c => c.Split(';')[0]));
        var html = await (await client.SendAsync(request)).Content.ReadAsStringAsync();
        var waypoints = await client.GetStringAsync("/Data/GetRouteWaypoints");
        // The route is cleared before the asserts, so a failure does not leave it active for other
        // tests.
        await client.GetAsync("/Fpl/ClearRoute");
        Assert.Contains("slideTo(\"ROUTE\")", html);
        Assert.Contains("data-name=\"ROUTE\"", html);
        Assert.Contains("id=\"RouteGrid\"", html);
        Assert.Contains("\"identifier\":\"KBFI\"", waypoints);
    }
}
