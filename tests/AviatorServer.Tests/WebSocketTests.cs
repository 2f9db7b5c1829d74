using System.Globalization;
using System.Net.WebSockets;
using System.Text;
using System.Text.RegularExpressions;
using Aviator.Models;
using Microsoft.EntityFrameworkCore;

namespace AviatorServer.Tests;

/// <summary>The running server's WebSocket, in the browser's session, against the X-Plane stand-in.</summary>
[Collection("server")]
public class WebSocketTests(ServerProcess server)
{
    private async Task<ClientWebSocket> Connect()
    {
        var ws = new ClientWebSocket();
        // Reusing the browser's cookies puts the socket in that browser's session instead of
        // opening a second one.
        ws.Options.Cookies = server.Cookies;
        await ws.ConnectAsync(new Uri("ws://127.0.0.1:8778/ws"), default);
        return ws;
    }

    private static Task Send(WebSocket ws, string json) => ws.SendAsync(Encoding.UTF8.GetBytes(json), WebSocketMessageType.Text, true, default);

    /// <summary>The next message pushed for the dataref (with the value, if given).</summary>
    private static async Task<string> Pushed(WebSocket ws, string dataref, string value = "")
    {
        var buffer = new byte[4096];
        // One 10 s budget covers the whole wait, including messages for other datarefs that are
        // skipped.
        using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        while (true)
        {
            var message = new StringBuilder();
            WebSocketReceiveResult part;
            // A message longer than the 4096-byte buffer arrives in frames and is joined until
            // EndOfMessage.
            do message.Append(Encoding.UTF8.GetString(buffer, 0, (part = await ws.ReceiveAsync(buffer, timeout.Token)).Count));
            while (!part.EndOfMessage);
            // An empty value matches any value. A given value is matched as a prefix, so "4721.0"
            // needs the server's float formatting.
            if (message.ToString().Contains("{\"DataRef\":\"" + dataref + "\",\"Value\":" + value)) return message.ToString();
        }
    }

    /// <summary>The stand-in's log line for a packet it received.</summary>
    private static Match StandIn(string pattern)
    {
        var line = Regex.Match(ServerProcess.StandInLog, pattern);
        for (var i = 0; i < 50 && !line.Success; i++, Thread.Sleep(100)) line = Regex.Match(ServerProcess.StandInLog, pattern);
        Assert.True(line.Success, "stand-in received no " + pattern);
        return line;
    }

    [Fact]
    public async Task Socket_pushes_the_datarefs_and_a_written_value_comes_back()
    {
        using var ws = await Connect();
        Assert.Contains("\"Value\":47.4634", await Pushed(ws, "sim/flightmodel/position/latitude"));
        Assert.Contains("\"Data\":\"C172\"", await Pushed(ws, "sim/aircraft/view/acf_ICAO"));
        await Send(ws, """{"type":"xpsetvalue","dataref":"sim/cockpit/radios/transponder_code","value":4721}""");
        StandIn(@"DREF from \S+ sim/cockpit/radios/transponder_code = 4721");
        await Pushed(ws, "sim/cockpit/radios/transponder_code", "4721.0");
        await Send(ws, """{"type":"xpsetvalue","dataref":"sim/cockpit/radios/transponder_code","value":1200}""");
    }

    [Fact]
    public async Task Socket_commands_and_repositions_reach_X_Plane_with_their_fields()
    {
        using var ws = await Connect();
        await Send(ws, """{"type":"xpcommand","text":"sim/instruments/barometer_2992"}""");
        StandIn(@"CMND from \S+ sim/instruments/barometer_2992");

        // Feet and knots become metres and metres per second.
        await Send(ws, """{"type":"PRELXY","pos_lat":47.5,"pos_lon":-122.25,"pos_heading":140,"pos_altitude":1000,"pos_speed":100}""");
        var xy = StandIn(@"PREL from \S+ type_start 6 p 0 apt_id '' rwy_idx 0 rwy_dir 0 lat 47.5 lon -122.25 ele_mtr (\S+) psi_tru 140 spd_msc (\S+)");
        // 1000 ft × 0.3048 = 304.8 m and 100 kt gives 51.4444 m/s, compared to 6 decimals.
        Assert.Equal(304.8, double.Parse(xy.Groups[1].Value, CultureInfo.InvariantCulture), 6);
        Assert.Equal(51.4444, double.Parse(xy.Groups[2].Value, CultureInfo.InvariantCulture), 6);

        // A position saved from the sim (FPOS) and sent back to (PREL).
        var name = "WebSocket test " + Guid.NewGuid().ToString("N");
        // A description longer than the server's 4096-byte buffer arrives in parts.
        await Send(ws, "{\"type\":\"FPOS\",\"pos_name\":\"" + name + "\",\"pos_airport\":\"KSEA\",\"pos_descrip\":\"" + new string('x', 5000) + "\"}");
        // Opens the server's own database file directly to find the row the FPOS message saved.
        using var db = new aviatorContext(new DbContextOptionsBuilder<aviatorContext>().UseSqlite("Data Source=" + Path.Combine(ServerProcess.ProjectDir, "Data", "aviator.db")).Options);
        Positions pos = null;
        for (var i = 0; i < 50 && pos == null; i++, Thread.Sleep(100)) pos = db.Positions.AsNoTracking().FirstOrDefault(p => p.Name == name);
        await Send(ws, "{\"type\":\"PREL\",\"pos_id\":" + pos.Id + "}");
        StandIn(@"PREL from \S+ type_start 6 p 0 apt_id '' rwy_idx 0 rwy_dir 0 lat " + Regex.Escape(string.Format(CultureInfo.InvariantCulture, "{0} lon {1} ele_mtr {2} psi_tru {3}", pos.Latitude, pos.Longitude, pos.Elevation, pos.Psi)));
        Assert.Equal(47.4634, pos.Latitude.Value, 4);
        // The GUID in the name keeps runs apart, and removing the row keeps runs from piling up
        // saved positions.
        db.Positions.Remove(pos);
        db.SaveChanges();
    }
}
