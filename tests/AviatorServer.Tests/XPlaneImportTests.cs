using Aviator.Models;
using XPlaneConnector;

namespace AviatorServer.Tests;

/// <summary>What the pro host's start imported from the sample X-Plane folder (stubs/XPlane/X-Plane) into its database.</summary>
[Collection("server")]
public class XPlaneImportTests(ServerProcess server)
{
    private aviatorContext Db()
    {
        // Touching Pro makes sure the pro host's start, and its import, ran before the database is
        // read.
        _ = server.Pro;
        return new aviatorContext();
    }

    [Fact]
    public void Earth_nav_dat_gives_a_row_per_navaid_with_the_ILS_runway()
    {
        var nav = Db().EarthNav.ToList();
        // Ids follow import order, so this checks both which navaid rows were kept and their
        // order.
        Assert.Equal(new long?[] { 2, 3, 12, 3, 12, 4, 4, 13 }, nav.OrderBy(n => n.Id).Select(n => n.RowCode));
        var ils = nav.Single(n => n.Identifier == "ISNQ");
        Assert.Equal((4L, "KSEA", "K1", "16L", "ILS-cat-III", 11030L, 179.5), (ils.RowCode.Value, ils.Airport, ils.Region, ils.Runway, ils.Name, ils.Frequency.Value, ils.Bearing.Value));
        Assert.Equal("SEATTLE VORTAC DME", nav.Single(n => n.RowCode == 12 && n.Identifier == "SEA").Name);
    }

    [Fact]
    public void Apt_dat_gives_airports_with_runways_frequencies_and_boundary()
    {
        var db = Db();
        var sea = db.Airports.Single(a => a.Icao == "KSEA");
        Assert.Equal(("Seattle Tacoma Intl", 433L, "SEA", "United States", "18000", 47.449888889, -122.311777778),
            (sea.Name, sea.Elevation.Value, sea.Iata, sea.Country, sea.TransitionAlt, sea.Latitude.Value, sea.Longitude.Value));
        // The boundary is stored as JSON (latitude, longitude) tuples, hence Item1 and Item2.
        Assert.Equal("[{\"Item1\":47.467,\"Item2\":-122.321},{\"Item1\":47.467,\"Item2\":-122.303},{\"Item1\":47.428,\"Item2\":-122.303},{\"Item1\":47.428,\"Item2\":-122.321}]", sea.Boundaries);
        Assert.Contains("{\"Item1\":119900,\"Item2\":\"TWR\"}", sea.Frequencies);
        Assert.Equal(new[] { "16C", "16L", "16R" }, db.Runways.Where(r => r.Airport == "KSEA").Select(r => r.RunwayA).OrderBy(r => r));
        var rwy = db.Runways.Single(r => r.Airport == "KSEA" && r.RunwayA == "16L");
        Assert.Equal(("34R", 45.72), (rwy.RunwayB, rwy.Width.Value));
        // A range, not an exact length, because the length is derived from the runway-end
        // coordinates.
        Assert.InRange(rwy.TotalLength.Value, 3600, 3700);

        // KBFI has no datum: it is placed at the midpoint of its runway, outlined by the runway ends.
        var bfi = db.Airports.Single(a => a.Icao == "KBFI");
        Assert.Equal(47.531186, bfi.Latitude.Value, 4);
        Assert.Equal(-122.301546, bfi.Longitude.Value, 4);
        Assert.Contains("{\"Item1\":47.54071,\"Item2\":-122.31616}", bfi.Boundaries);
    }

    [Fact]
    public void FMS_plans_of_both_versions_become_routes()
    {
        var plans = Db().Fpl.ToList();
        // The two sample plans cover both file versions, 3 and 1100.
        Assert.Contains(plans, p => (p.Filename, p.Departure, p.Destination, p.Version) == ("KBFI-KSEA.fms", "KBFI", "KSEA", 3));
        Assert.Contains(plans, p => (p.Filename, p.Departure, p.Destination, p.Version) == ("KSEA-KBFI.fms", "KSEA", "KBFI", 1100));

        // A plan from Aviator's own route folder is kept by the next X-Plane import.
        var route = Path.Combine(ProHost.DataDir, "route", "Aviator plan.fms");
        Directory.CreateDirectory(Path.GetDirectoryName(route));
        File.Copy(Path.Combine(Aviator.XPlaneFiles.xplane_path, "Output", "FMS plans", "KBFI-KSEA.fms"), route, true);
        Aviator.XPlaneFiles.ImportAviatorFMSs();
        // Removing the file before the X-Plane import means the row can only survive by being
        // kept, not by being read again.
        File.Delete(route);
        Aviator.XPlaneFiles.ImportFMSs();
        Assert.Equal(1, Db().Fpl.Single(p => p.Filename == "Aviator plan.fms").Location);
    }

    [Fact]
    public void Re_import_after_an_interrupted_update_replaces_the_navigation_data()
    {
        _ = server.Pro;
        var update = Path.Combine(ProHost.DataDir, "update.inf"); // left by an interrupted update
        File.WriteAllText(update, "interrupted");
        try
        {
            Aviator.XPlaneFiles.UpdateXPdata();
            Assert.False(File.Exists(update));
            // Counts equal to the first import (8 navaids, 3 KSEA runways) show the rows were
            // replaced, not appended.
            Assert.Equal(8, Db().EarthNav.Count());
            Assert.Equal(3, Db().Runways.Count(r => r.Airport == "KSEA"));
        }
        finally
        {
            File.Delete(update);
            File.Delete(Path.Combine(ProHost.DataDir, "updated.inf"));
            // Removing Backups leaves StartTests a single data_* folder to find.
            Directory.Delete(Path.Combine(Path.GetDirectoryName(ProHost.DataDir), "Backups"), true);
        }
    }

    [Fact]
    public void Aircraft_scan_reads_each_acf_header()
    {
        // Only aircraft under the sample folder are compared, so aircraft found elsewhere do not
        // change the list.
        var acf = Db().Aircraft.ToList().Where(a => a.AcfFile.StartsWith(Path.Combine(Aviator.XPlaneFiles.xplane_path, "Aircraft"))).OrderBy(a => a.Icao).ToList();
        Assert.Equal(new[] { "B738", "C172" }, acf.Select(a => a.Icao));
        Assert.Equal(("Boeing 737-800", "N738LR", "Boeing", "Laminar Research", "Airliner", 1100L), (acf[0].Name, acf[0].Tailnum, acf[0].Manufacturer, acf[0].Creator, acf[0].Class, acf[0].Version.Value));
        Assert.EndsWith(Path.Combine("Cessna 172SP", "Cessna_172SP_icon11.png"), acf[1].Thumbnail);
        Assert.True(File.Exists(acf[1].Thumbnail));
    }

    [Fact]
    public void Nearest_airport_and_runway_are_found_from_the_simulator_position()
    {
        _ = server.Pro;
        // Nearest airport and runway appear only once the sim position has been processed, so this
        // waits up to 10 s.
        for (var i = 0; i < 100 && !XPInterface.data.ContainsKey("aviator/airport/from/runway"); i++) Thread.Sleep(100);
        Assert.Equal("KSEA", XPInterface.data["aviator/airport/from/name"].Data);
        Assert.Equal("16L", XPInterface.data["aviator/airport/from/runway"].Data);
    }
}

/// <summary>New-flight and time-on-air rules of XPInterface.dataReceived, fed samples in the pro host (the stand-in keeps sending its own: clock 35.2 s, on ground).</summary>
[Collection("server")]
public class FlightTrackingTests(ServerProcess server)
{
    internal const string Clock = "sim/time/total_flight_time_sec";
    private const string Ground = "sim/flightmodel/failures/onground_any";

    /// <summary>
    /// Feeds one sample straight into dataReceived, as if the connector had received it.
    /// </summary>
    internal static void Received(string dataref, float value) => XPInterface.dataReceived(new DataRefElement { DataRef = dataref, Value = value });

    private static string Aviator(string dataref) => XPInterface.data["aviator/" + dataref].Data;

    private static double Toa() => double.Parse(Aviator("toa"));

    [Fact]
    public void Clock_going_back_is_a_new_flight_that_forgets_an_aircraft_X_Plane_loaded()
    {
        _ = server.Pro;
        Received(Clock, 35.2f);
        XPInterface.SetAviatorDataRef("aviator/aircraft/acfn_flag", "0");
        XPInterface.SetAviatorDataRef("aviator/aircraft/acfn", "Aircraft/Other/other.acf");
        XPInterface.SetAviatorDataRef("aviator/aircraft/acfn_name", "Other");
        // A repeated clock value is the same flight, so the loaded aircraft stays.
        Received(Clock, 35.2f);
        Assert.Equal("Aircraft/Other/other.acf", Aviator("aircraft/acfn"));
        // 35.2 s dropping to 1 s counts as the clock going back.
        Received(Clock, 1f);
        Assert.Equal("", Aviator("aircraft/acfn"));
        Assert.Equal("", Aviator("aircraft/acfn_name"));
    }

    [Fact]
    public void Reposition_starts_a_new_flight_that_keeps_the_aircraft_Aviator_loaded()
    {
        _ = server.Pro;
        XPInterface.SetAviatorDataRef("aviator/aircraft/acfn_flag", "1");
        XPInterface.SetAviatorDataRef("aviator/aircraft/acfn", "Aircraft/Other/other.acf");
        XPInterface.SetAviatorDataRef("aviator/aircraft/acfn_name", "Other");
        XPInterface.SetAviatorDataRef("aviator/toa", "600");
        // The flag of 1 marks the aircraft as loaded by Aviator, which InitFlight keeps while
        // resetting toa from 600.
        XPInterface.InitFlight();
        Received(Clock, 35.2f);
        Assert.Equal("0", Aviator("toa"));
        Assert.Equal("Aircraft/Other/other.acf", Aviator("aircraft/acfn"));
    }

    [Fact]
    public void Time_on_air_counts_while_airborne_stops_on_landing_and_restarts_on_the_next_takeoff()
    {
        _ = server.Pro;
        XPInterface.Unsubscribe(Ground); // only this test's samples take off and land
        try
        {
            XPInterface.InitFlight();
            Received(Clock, 35.2f);
            Received(Ground, 0f);
            // 200 ms airborne before landing. The 1 s on the ground after it must not count, so
            // toa is 0.2 to 1 s.
            Thread.Sleep(200);
            Received(Ground, 1f);
            Thread.Sleep(1000);
            Received(Clock, 35.2f);
            Assert.InRange(Toa(), 0.2, 1);
            Received(Ground, 0f);
            // Another 1.2 s airborne brings the total to about 1.4 s, so 1.2 to 2.
            Thread.Sleep(1200);
            Received(Clock, 35.2f);
            Assert.InRange(Toa(), 1.2, 2);
        }
        finally
        {
            XPInterface.Unsubscribe(Ground); // drops this test's element, so the stand-in's is kept again
            XPInterface.SubscribeLow(Ground);
        }
    }
}
