using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XPlaneConnector;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using Aviator;
using Aviator.Models;
using Newtonsoft.Json;
using Microsoft.EntityFrameworkCore;

namespace XPlaneConnector
{
    /// <summary>
    /// Static bridge between the web app and X-Plane. It holds the latest value of every subscribed
    /// or locally created dataref, tracks flight and airborne time, and loads per-aircraft config,
    /// switch and view files.
    /// </summary>
    public static class XPInterface
    {
        /// <summary>
        /// Keyed by dataref path. This holds values from X-Plane and also local "aviator/..."
        /// entries created by SetAviatorDataRef. For local entries, Value is a change counter, not
        /// a reading.
        /// </summary>
        public static ConcurrentDictionary<string, DataRefElement> data = new ConcurrentDictionary<string, DataRefElement>();

        /// <summary>
        /// Only dataReceived takes this lock. SetAviatorDataRef and the readers rely on
        /// ConcurrentDictionary alone.
        /// </summary>
        private static object _lock = new object();
        private static XPlaneConnector connector = new XPlaneConnector("127.0.0.1", 49000);

        private static string currentAirport { get; set; } = "";
        private static string currentRunway { get; set; } = "";
        private static string currentAcfFilename { get; set; } = "";
        private static string currentAcfFullPath { get; set; } = "";
        /// <summary>
        /// -1 means no total_flight_time_sec sample has arrived since the last InitFlight. The next
        /// sample is then treated as a new flight.
        /// </summary>
        private static float flightTotalTime = -1;
        /// <summary>
        /// DateTime.MinValue means "not set" for both onAirFrom and onAirTo.
        /// </summary>
        private static DateTime onAirFrom = DateTime.MinValue;
        private static DateTime onAirTo = DateTime.MinValue;
        /// <summary>
        /// -1 means no ground state is known yet, so the first onground_any sample always counts as
        /// a change.
        /// </summary>
        private static int onground_any = -1;

        public static DateTime lastDataReceived { get; set; } = DateTime.MinValue;
        private static bool _forceLinux { get; set; } = false;
        public static dynamic activeConfiguration { get; set; } = null;
        public static dynamic activeSwitches { get; set; } = null;

        public static int elapsedTime
        {
            get
            {
                // Returns -1 until the first sample arrives. After that it is the whole seconds
                // since the last sample, e.g. a sample 2.9 s ago gives 2.
                if (lastDataReceived == DateTime.MinValue) return -1;
                else {
                    TimeSpan time = DateTime.Now - lastDataReceived;
                    return (int)time.TotalSeconds;
                }
            }
        }

        private static CancellationTokenSource ts { get; set; }
        private static Task interfaceTask { get; set; }

        // Start the XPI Task
        public static void Start(bool forceLinux = false)
        {
            // Kept so ReStart can start the replacement connector in the same mode.
            _forceLinux = forceLinux;
            connector.Start(_forceLinux);
            // Subscriptions are sent before the ping task starts.
            Watch();

            ts = new CancellationTokenSource();
            CancellationToken token = ts.Token;
            interfaceTask = Task.Factory.StartNew(() =>
            {
                // Sends "aviator/running" about every 200 ms. The value is Environment.TickCount,
                // so it keeps changing and its counter keeps rising while the task is alive.
                AviatorLogger.Log("XP Interface task started " + token.IsCancellationRequested.ToString(), "INFO");
                try
                {
                    // The loop ends only through cancellation from Stop, or when an exception is
                    // logged below.
                    while (!token.IsCancellationRequested)
                    {
                        // PING
                        SetAviatorDataRef("aviator/running", Environment.TickCount.ToString());
                        Thread.Sleep(200);
                    }
                }
                catch (Exception ex)
                {
                    AviatorLogger.LogException(ex, "XP Interface task", "ERROR");
                }
                AviatorLogger.Log("XP Interface task finished " + token.IsCancellationRequested.ToString(), "INFO");
            }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        // Stop the XPI Task
        public static void Stop(int timeout = 5000)
        {
            AviatorLogger.Log("XP Interface stop requested", "INFO");
            if (ts != null)
            {
                ts.Cancel();
                try
                {
                    // Waits at most timeout ms. The wait outcome and any exception are ignored, so
                    // the connector is stopped even if the task is still running.
                    Task.WaitAll(new[] { interfaceTask }, timeout);
                }
                catch (Exception)
                {

                }
                ts.Dispose();
                // Nulling ts makes a second Stop skip the cancel and wait block.
                ts = null;
            }
            connector.Stop(5000);
            AviatorLogger.Log("XP Interface stopped", "INFO");
        }

        // ReStart the XPI with a new connector
        public static void ReStart()
        {
            AviatorLogger.Log("Waiting for X-Plane to connect. Interface restarted. ", "INFO");
            // The old connector is stopped before it is replaced. Both use the fixed local
            // endpoint on port 49000.
            connector.Stop(5000);


            connector = new XPlaneConnector("127.0.0.1", 49000);
            // Cleared so values and local "aviator/..." entries from the previous connection do
            // not survive. Watch recreates aviator/toa and aviator/running.
            data.Clear();
            connector.Start(_forceLinux);
            // Gives the new connector a second to start before the subscriptions are sent.
            Thread.Sleep(1000);

            Watch();
        }

        /// <summary>
        /// Resets only the airborne-time tracking. The current airport, runway and aircraft are
        /// cleared separately in dataReceived.
        /// </summary>
        public static void InitFlight()
        {
            flightTotalTime = -1;
            onground_any = -1;
            onAirFrom = DateTime.MinValue;
            onAirTo = DateTime.MinValue;
        }

        // Subscribe to dataRefs used by plugin
        public static void Watch()
        {
            // Resetting first means the next total_flight_time_sec sample is handled as a new
            // flight.
            InitFlight();

            // Data needed to manage time on air && Init Flight && Internal 
            SubscribeLow("sim/time/total_flight_time_sec");
            SubscribeLow("sim/time/framerate_period");

            // PFD
            Subscribe("sim/flightmodel/position/latitude");
            Subscribe("sim/flightmodel/position/longitude");
            Subscribe("sim/flightmodel/position/mag_psi");

            Subscribe("sim/cockpit2/gauges/indicators/airspeed_kts_pilot");
            Subscribe("sim/cockpit2/gauges/indicators/pitch_AHARS_deg_pilot");
            Subscribe("sim/cockpit2/gauges/indicators/roll_AHARS_deg_pilot");
            Subscribe("sim/flightmodel/misc/h_ind");
            Subscribe("sim/cockpit2/gauges/indicators/vvi_fpm_pilot");
            // SubscribeLow asks for frequency 1, Subscribe defaults to 2, and SubscribeHigh asks
            // for 3.
            SubscribeLow("sim/cockpit/misc/barometer_setting");

            SubscribeLow("sim/flightmodel/position/elevation");


            SubscribeLow("sim/flightmodel/position/true_airspeed");
            SubscribeLow("sim/cockpit2/gauges/indicators/max_mach_number_or_speed_kias");

            // Basic Exterior
            SubscribeLow("sim/time/zulu_time_sec");

            // APP Configuration
            SubscribeString("sim/aircraft/view/acf_ICAO", 40);
            SubscribeString("sim/aircraft/view/acf_tailnum", 40);

            // APP Special : need to detect if plane livery was changed by XP
            SubscribeLow("sim/aircraft/view/acf_livery_index");

            // Elapsed time ON AIR
            SubscribeLow("sim/time/timer_elapsed_time_sec");
            SubscribeLow("sim/flightmodel/failures/onground_any");

            //NAV RELATED *IMPORTANT
            SetAviatorDataRef("aviator/toa", "0");
            SetAviatorDataRef("aviator/running", "0");


            // Time related
            SubscribeLow("sim/time/paused");
            SubscribeLow("sim/time/local_date_days");

            // SYNCCRS and CDI/ILS
            SubscribeLow("sim/flightmodel/position/magpsi");
            SubscribeLow("sim/cockpit/radios/nav1_dir_degt");
            SubscribeLow("sim/cockpit/radios/nav2_dir_degt");
            // nav_type[0] to nav_type[6]. syncCRS reads index 0 or 1 only.
            for (int i = 0; i < 7; i++)
            {
                SubscribeLow("sim/cockpit/radios/nav_type[" + i.ToString() + "]");
            }
            SubscribeLow("sim/cockpit2/autopilot/glideslope_status");
            SubscribeLow("sim/flightmodel/controls/dist");

            SubscribeLow("sim/cockpit2/radios/indicators/nav1_dme_distance_nm");
            SubscribeLow("sim/cockpit2/radios/indicators/nav2_dme_distance_nm");
            SubscribeLow("sim/cockpit2/radios/indicators/gps_dme_distance_nm");

            // Switches
            if (!AviatorConfig.versionPro)
            {
                SubscribeLow("sim/cockpit/electrical/nav_lights_on");
                SubscribeLow("sim/cockpit/electrical/taxi_light_on");
                SubscribeLow("sim/cockpit/electrical/landing_lights_on");
                SubscribeLow("sim/cockpit/electrical/strobe_lights_on");
                SubscribeLow("sim/cockpit/electrical/beacon_lights_on");
                SubscribeLow("sim/cockpit2/electrical/generator_on[0]");
                SubscribeLow("sim/cockpit2/electrical/battery_on[0]");
                SubscribeLow("sim/cockpit2/electrical/battery_on[1]");
                SubscribeLow("sim/cockpit/electrical/avionics_on");
                SubscribeLow("sim/cockpit/engine/fuel_pump_on[0]");
                SubscribeLow("sim/cockpit/switches/pitot_heat_on");
                SubscribeLow("sim/cockpit/electrical/cockpit_lights");
                SubscribeLow("sim/cockpit/engine/ignition_on[0]");
                SubscribeLow("sim/cockpit2/switches/instrument_brightness_ratio[0]");
                SubscribeLow("sim/cockpit2/switches/instrument_brightness_ratio[1]");
                SubscribeLow("sim/cockpit2/switches/instrument_brightness_ratio[2]");
                SubscribeLow("sim/cockpit2/switches/instrument_brightness_ratio[3]");
                SubscribeLow("sim/cockpit/switches/fasten_seat_belts");
                SubscribeLow("sim/cockpit/switches/no_smoking");
            }
            // COM / NAV
            SubscribeLow("sim/cockpit2/radios/actuators/com1_frequency_hz_833");
            SubscribeLow("sim/cockpit2/radios/actuators/com1_standby_frequency_hz_833");
            SubscribeLow("sim/cockpit2/radios/actuators/com2_frequency_hz_833");
            SubscribeLow("sim/cockpit2/radios/actuators/com2_standby_frequency_hz_833");
            SubscribeLow("sim/cockpit/radios/nav1_freq_hz");
            SubscribeLow("sim/cockpit/radios/nav1_stdby_freq_hz");
            SubscribeLow("sim/cockpit/radios/nav2_freq_hz");
            SubscribeLow("sim/cockpit/radios/nav2_stdby_freq_hz");
            SubscribeLow("sim/cockpit/radios/adf1_freq_hz");
            SubscribeLow("sim/cockpit/radios/adf1_stdby_freq_hz");
            SubscribeLow("sim/cockpit/radios/adf2_freq_hz");
            SubscribeLow("sim/cockpit/radios/adf2_stdby_freq_hz");
            SubscribeLow("sim/cockpit/radios/dme_freq_hz");
            SubscribeLow("sim/cockpit/radios/dme_stdby_freq_hz");
            SubscribeLow("sim/cockpit/radios/transponder_code");
            SubscribeLow("sim/cockpit/radios/transponder_mode");
            SubscribeLow("sim/cockpit/radios/transponder_id");

            // Xplane's fuel and weight for FPL and MULTFUEL
            SubscribeLow("sim/aircraft/weight/acf_m_fuel_tot");
            SubscribeLow("sim/aircraft/overflow/acf_num_tanks");
            SubscribeLow("sim/aircraft/overflow/acf_num_tanks");
            SubscribeLow("sim/flightmodel/weight/m_fuel_total");
            SubscribeLow("sim/cockpit2/fuel/fuel_totalizer_sum_kg");

            // Indices 0 to 9 inclusive, ten entries per array.
            for (int i = 0; i <= 9; i++)
            {
                SubscribeLow("sim/flightmodel/weight/m_fuel[" + i.ToString() + "]");
            }
            for (int i = 0; i <= 9; i++)
            {
                SubscribeLow("sim/cockpit2/engine/indicators/fuel_flow_kg_sec[" + i.ToString() + "]");
            }
            for (int i = 0; i <= 9; i++)
            {
                SubscribeLow("sim/aircraft/overflow/acf_tank_rat[" + i.ToString() + "]");
            }

            SubscribeLow("sim/aircraft/weight/acf_m_empty");
            SubscribeLow("sim/aircraft/weight/acf_m_max");
            SubscribeLow("sim/flightmodel/weight/m_total");
            SubscribeLow("sim/flightmodel/weight/m_fixed");

            // Weather
            SubscribeLow("sim/weather/visibility_reported_m");
            SubscribeLow("sim/weather/rain_percent");
            SubscribeLow("sim/weather/thunderstorm_percent");
            SubscribeLow("sim/weather/runway_friction");
            SubscribeLow("sim/weather/runway_is_patchy");
            SubscribeLow("sim/weather/use_real_weather_bool");

            // Three layers, indices 0 to 2, matching WeatherDatarefs.
            for (int i = 0; i <= 2; i++)
            {
                SubscribeLow("sim/weather/cloud_type[" + i.ToString() + "]");
            }
            for (int i = 0; i <= 2; i++)
            {
                SubscribeLow("sim/weather/cloud_base_msl_m[" + i.ToString() + "]");
            }
            for (int i = 0; i <= 2; i++)
            {
                SubscribeLow("sim/weather/cloud_tops_msl_m[" + i.ToString() + "]");
            }
            for (int i = 0; i <= 2; i++)
            {
                SubscribeLow("sim/weather/wind_altitude_msl_m[" + i.ToString() + "]");
                SubscribeLow("sim/weather/wind_direction_degt[" + i.ToString() + "]");
                SubscribeLow("sim/weather/wind_speed_kt[" + i.ToString() + "]");
                SubscribeLow("sim/weather/turbulence[" + i.ToString() + "]");
                SubscribeLow("sim/weather/shear_speed_kt[" + i.ToString() + "]");
                SubscribeLow("sim/weather/shear_direction_degt[" + i.ToString() + "]");
            }

            //VIEW
            SubscribeLow("sim/graphics/view/pilots_head_x");
            SubscribeLow("sim/graphics/view/pilots_head_y");
            SubscribeLow("sim/graphics/view/pilots_head_z");
            SubscribeLow("sim/graphics/view/pilots_head_psi");
            SubscribeLow("sim/graphics/view/pilots_head_the");
            SubscribeLow("sim/graphics/view/pilots_head_phi");
            SubscribeLow("sim/graphics/view/view_type");


            // ATC
            SubscribeHigh("sim/atc/com1_active");
            SubscribeHigh("sim/atc/com2_active");

            // Propeller
            SubscribeLow("sim/aircraft/controls/acf_RSC_mingov_prp");
            SubscribeLow("sim/aircraft/controls/acf_RSC_redline_prp");
        }

        /// <summary>
        /// Subscription failures are logged and not rethrown, so Watch continues with the rest of
        /// the list.
        /// </summary>
        public static void Subscribe(string dataref, int freq = 2)
        {
            try
            {
                connector.Subscribe(dataref, freq, (element) =>
                {
                    dataReceived(element);
                }, false);
            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "XPInterface Subscribe", "ERROR");
            }
        }

        public static void SubscribeString(string dataref, int size)
        {
            try
            {
                // String datarefs are requested at frequency 1 with the given byte size.
                connector.SubscribeAsString(dataref, size, 1, (element) =>
                {
                    dataReceived(element);
                });
            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "XPInterface SubscribeString", "ERROR");
            }
        }

        public static void SubscribeHigh(string dataref)
        {
            Subscribe(dataref, 3);
        }

        public static void SubscribeLow(string dataref)
        {
            Subscribe(dataref, 1);
        }

        // Delete subscription
        public static void Unsubscribe(string dataref)
        {
            // The cached value is removed too, so readers that index data directly will throw for
            // this dataref until it is resubscribed.
            connector.Unsubscribe(dataref);

            DataRefElement val;
            data.TryRemove(dataref, out val);
        }

        // Data received from X-Plane
        public static void dataReceived(DataRefElement element)
        {
            lock (_lock)
            {
                lastDataReceived = DateTime.Now;
                if (!data.ContainsKey(element.DataRef))
                {
                    // Only the first element seen for a dataref is stored. Later elements with the
                    // same key do not replace the stored object.
                    data[element.DataRef] = element;
                }

                switch (element.DataRef)
                {
                    case "sim/time/total_flight_time_sec":
                        // The flight clock going backwards, or the first sample after InitFlight,
                        // counts as a new flight. For example, 4000 s followed by 12 s resets
                        // everything here.
                        if (element.Value < flightTotalTime || flightTotalTime < 0)
                        {
                            // Reset 
                            currentAirport = string.Empty;
                            currentRunway = string.Empty;
                            currentAcfFilename = string.Empty;
                            onAirFrom = DateTime.MinValue;
                            onAirTo = DateTime.MinValue;

                            // Init STuff related with Flight
                            InitFlight();

                            // Check if new ACF was loaded in a different way than Aviator ACF Selector
                            if (data.ContainsKey("aviator/aircraft/acfn_flag"))
                            {
                                // Flag "1" means the plane was loaded through ACFN. Any other
                                // value means X-Plane loaded it, so the aircraft details set by
                                // ACFN are cleared.
                                if (data["aviator/aircraft/acfn_flag"].Data == "1")
                                {
                                    // This indexes acfn and acfn_name directly and assumes they
                                    // exist whenever acfn_flag exists.
                                    AviatorLogger.Log("New flight detected. Plane selected by ACFN " + data["aviator/aircraft/acfn_flag"].Data + " " + data["aviator/aircraft/acfn"].Data + " " + data["aviator/aircraft/acfn_name"].Data, "INFO");
                                }
                                else
                                {
                                    SetAviatorDataRef("aviator/aircraft/acfn", "");
                                    SetAviatorDataRef("aviator/aircraft/acfn_name", "");
                                    SetAviatorDataRef("aviator/aircraft/acf_filename", "");
                                    SetAviatorDataRef("aviator/aircraft/id", "");
                                    AviatorLogger.Log("New flight detected. Plane selected by XP " + data["aviator/aircraft/acfn_flag"].Data + " " + data["aviator/aircraft/acfn"].Data + " " + data["aviator/aircraft/acfn_name"].Data, "INFO");
                                }
                            }
                            SetAviatorDataRef("aviator/toa", "0");
                            Aviator_Sessions.ClearAllSessions();
                        }

                        // keep last flight time flight time
                        flightTotalTime = element.Value;

                        // on air timer
                        if (onAirFrom != DateTime.MinValue)
                        {
                            DateTime onAirUntil = onAirTo;
                            if (onAirUntil == DateTime.MinValue) onAirUntil = DateTime.Now;

                            var diff = onAirUntil - onAirFrom;
                            // The value is written with the current culture's decimal separator.
                            SetAviatorDataRef("aviator/toa", diff.TotalSeconds.ToString());
                        }

                        break;

                    case "sim/aircraft/view/acf_ICAO":
                    case "sim/aircraft/view/acf_tailnum":
                        // Value is bumped so watchers see that the string changed, the same
                        // counter convention used by SetAviatorDataRef.
                        element.Value++;
                        AviatorLogger.Log(element.DataRef + " " + element.AsString(), "INFO");

                        // Try to read current airport and runway
                        if (string.IsNullOrEmpty(currentRunway)) getCurrentRunway();
                        if (string.IsNullOrEmpty(currentAirport)) getCurrentAirport();
                        break;


                    case "sim/flightmodel/failures/onground_any":
                        // Only transitions are handled. Repeated samples with the same ground
                        // state do nothing.
                        if (onground_any != (int)element.Value)
                        {
                            if (element.Value == 0)
                            { // Aircraft in the air NOW
                                // The first liftoff of a flight starts the timer.
                                if (onAirFrom == DateTime.MinValue)
                                { // first time
                                    onAirFrom = DateTime.Now;
                                }

                                // Lifting off again after a landing restarts the timer, so toa
                                // covers only the latest airborne period.
                                if (onAirTo != DateTime.MinValue)
                                { // has ben on the ground
                                    onAirTo = DateTime.MinValue;
                                    onAirFrom = DateTime.Now;
                                }
                            }
                            else
                            { // Aircraft went ON THE GROUND 
                                // Touching down before any liftoff is ignored.
                                if (onAirFrom != DateTime.MinValue)
                                {
                                    // was flying before
                                    onAirTo = DateTime.Now;
                                }
                            }
                            onground_any = (int)element.Value;
                        }

                        break;
                }
            }
        }

        // Send command to X-Plane
        public static void SendCommand(string command)
        {
            connector.SendCommand(command);
        }

        // Set dataref value in X-Plane
        public static void SetDataRefValue(string dataref, float value)
        {
            connector.SetDataRefValue(dataref, value);
        }

        // Special function for Livery
        public static void setLivery()
        {
            // Requires both the livery index and "aviator/aircraft/id" to be present. The id is
            // parsed with en-US culture.
            int nacf_livery = (int)data["sim/aircraft/view/acf_livery_index"].Value;
            using (var context = new aviatorContext())
            {
                // 1st find aircraft
                int acf_id = Convert.ToInt32(data["aviator/aircraft/id"].Data, CultureInfo.GetCultureInfo("en-US"));
                // An unknown id is ignored. Only the stored livery index is updated.
                Aircraft acft = context.Aircraft.FirstOrDefault(a => a.Id == acf_id);
                if (acft != null)
                {
                    acft.Livery = nacf_livery;
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Loads a stored aircraft in X-Plane. First throws if the id does not exist, and Livery
        /// must have a value.
        /// </summary>
        public static void ACFN(int acf_id)
        {
            using (var context = new aviatorContext())
            {
                Aircraft acft = context.Aircraft.First(a => a.Id == acf_id);

                // Extract plane file with folder 
                int filePos = (acft.AcfFile.IndexOf(System.IO.Path.DirectorySeparatorChar + "Aircraft" + System.IO.Path.DirectorySeparatorChar) + 1);
                int fileLength = acft.AcfFile.Length - filePos;
                string final_file = acft.AcfFile.Substring(filePos, fileLength);

                // Send command
                connector.ACFN(final_file, (int)acft.Livery.Value);

                // set AviatorDataRef to inform UI
                SetAviatorDataRef("aviator/aircraft/acfn", acft.Id.ToString());
                SetAviatorDataRef("aviator/aircraft/acfn_name", acft.Name);
                // Setting the flag to "1" lets the next new-flight check know the plane came from
                // here, so the aircraft details are kept.
                SetAviatorDataRef("aviator/aircraft/acfn_flag", "1");
            }
        }

        // This function receives the position ID to set
        public static void PREL(int pos_id)
        {
            using (var context = new aviatorContext())
            {
                Positions pos = context.Positions.First(a => a.Id == pos_id);

                connector.PREL(pos.Latitude.Value, pos.Longitude.Value, pos.Psi.Value, pos.Elevation.Value, pos.Speed.Value, (int)pos.TypeStart.Value, "", 0, 0);
                // The airtime tracking restarts after repositioning. The next flight-time sample
                // then resets airport, runway and toa.
                InitFlight();
            }
        }

        // Specific positioning
        public static void PREL(double lat, double lon, double psi, double ele = 0, double spd = 0, int type_start = 6)
        {
            connector.PREL(lat, lon, psi, ele, spd, type_start, "", 0, 0);
            InitFlight();
        }

        public static void PREL(string airportId, int runwayId = 0, int runwayDir = 0)
        {
            // Start type 11 with an airport id and runway index; the coordinates are passed as
            // zero.
            int type_start = 11;
            connector.PREL(0, 0, 0, 0, 0, type_start, airportId, runwayId, runwayDir);
            InitFlight();
        }

        /// <summary>
        /// Saves the current sim position as a new stored position with start type 6. It needs all
        /// five position datarefs present.
        /// </summary>
        public static void FPOS(string pos_name, string pos_descrip, string pos_url, string pos_country, string pos_city, string pos_airport, string pos_runway)
        {
            double lat = data["sim/flightmodel/position/latitude"].Value;
            double lon = data["sim/flightmodel/position/longitude"].Value;
            double ele = data["sim/flightmodel/position/elevation"].Value;
            // mag_psi is stored as Psi and passed back to PREL unchanged.
            double psi = data["sim/flightmodel/position/mag_psi"].Value;
            double tas = data["sim/flightmodel/position/true_airspeed"].Value;

            using (var context = new aviatorContext())
            {
                Positions np = new Positions();
                np.Name = pos_name;
                np.Descrip = pos_descrip;
                np.Latitude = lat;
                np.Longitude = lon;
                np.Elevation = ele;
                np.Psi = psi;
                np.Speed = tas;
                np.TypeStart = 6;

                np.ImageUrl = pos_url;
                np.Country = pos_country;
                np.City = pos_city;
                np.Airport = pos_airport;
                np.Runway = pos_runway;

                context.Positions.Add(np);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Creates or updates a local dataref. A new entry starts with Value 0, and each later
        /// update adds 1, so watchers can detect changes even when Data stays the same.
        /// </summary>
        public static void SetAviatorDataRef(string dataref, string value)
        {
            // TryGetValue followed by the create branch is not atomic. Concurrent callers for the
            // same new key can both take the create branch.
            if (data.TryGetValue(dataref, out DataRefElement existing))
            {
                existing.Data = value;
                existing.Value++;
            }
            else
            {
                DataRefElement element = new DataRefElement();
                element.Data = value;
                element.DataRef = dataref;
                element.Value = 0;
                data[element.DataRef] = element;

                AviatorLogger.Log("XP Interface SetAviatorDataRef created " + dataref + " " + value, "INFO");
            }
        }

        public static void getCurrentAirport()
        {
            float lat = data["sim/flightmodel/position/latitude"].Value;
            float lon = data["sim/flightmodel/position/longitude"].Value;

            using (var context = new aviatorContext())
            {
                // Squared distance in degrees, with no cos-latitude correction. The threshold 0.2
                // means within about 0.447 degrees, e.g. offsets of 0.3 and 0.3 give 0.18 and
                // match. Only the nearest row is returned.
                string selAirp = "SELECT ((latitude - {0})*(latitude - {0})) + ((longitude - {1})*(longitude - {1})) as distance, * FROM airports where distance < 0.2 order by distance limit 1";
                Airports arp = context.Airports.FromSqlRaw(selAirp, lat, lon).FirstOrDefault();

                // With no airport in range, currentAirport stays empty, so the lookup is retried
                // on the next ICAO or tail-number sample.
                if (arp != null)
                {
                    currentAirport = arp.Icao;
                    SetAviatorDataRef("aviator/airport/from/name", currentAirport);
                    AviatorLogger.Log("aviator/airport/from/name " + arp.Icao, "INFO");
                }
            }
        }

        public static void SetCurrentAircraft(Aircraft acf)
        {
            // The file name without extension names the local data folder, e.g.
            // "...\C172\c172.acf" gives acf\c172.
            currentAcfFilename = System.IO.Path.GetFileNameWithoutExtension(acf.AcfFile);
            currentAcfFullPath = acf.AcfFile;
            SetAviatorDataRef("aviator/aircraft/acf_filename", currentAcfFilename);
            SetAviatorDataRef("aviator/aircraft/id", acf.Id.ToString());
            SetAviatorDataRef("aviator/aircraft/name", acf.Name);
            AviatorLogger.Log("aviator/aircraft/acf_filename " + currentAcfFilename, "INFO");

            // create local folder directory is not exists
            string dataDir = System.IO.Path.GetDirectoryName(AviatorLogger.log_path);
            string acfDir = System.IO.Path.Combine(dataDir, "acf", currentAcfFilename);

            if (!System.IO.Directory.Exists(acfDir))
            {
                System.IO.Directory.CreateDirectory(acfDir);
            }

            // Set default view
            SetPlaneView("pilot");
            SetCurrentACFSettings();
            if (AviatorConfig.versionPro)
            {
                SetCurrentACFSwitches();
            }

            AviatorLogger.Log("SetCurrentAircraft directory " + acfDir, "INFO");
        }

        /// <summary>
        /// Returns data\acf\&lt;acf name&gt;, or data\acf\default before any aircraft is set, and
        /// creates the folder if it does not exist. The data folder is the log file's directory.
        /// </summary>
        public static string GetCurrentACFFolder()
        {
            string filename = "default";
            if (!string.IsNullOrEmpty(currentAcfFilename))
            {
                filename = currentAcfFilename;
            }

            // create local folder directory is not exists
            string dataDir = System.IO.Path.GetDirectoryName(AviatorLogger.log_path);
            string acfDir = System.IO.Path.Combine(dataDir, "acf", filename);

            if (!System.IO.Directory.Exists(acfDir))
            {
                System.IO.Directory.CreateDirectory(acfDir);
            }

            AviatorLogger.Log("GetCurrentACFFolder " + acfDir, "INFO");

            return acfDir;
        }

        /// <summary>
        /// Resolves config.data in priority order: the local acf folder, then a copy in the
        /// aircraft's own "aviator" folder (Pro only), then the default. The two checks after the
        /// fallback override it.
        /// </summary>
        public static void SetCurrentACFSettings()
        {
            AviatorLogger.Log("SetCurrentACFSettings", "INFO");


            string json = string.Empty;

            string dataDir = System.IO.Path.GetDirectoryName(AviatorLogger.log_path);
            string acfDir = GetCurrentACFFolder();
            string acfDefDir = System.IO.Path.Combine(dataDir, "acf", "default");
            string acfconfDir = System.IO.Path.Combine(acfDir, "config.data");
            string acfconfDefDir = System.IO.Path.Combine(acfDefDir, "config.data");

            //Special check by Aircraft : Load aviator customized data config in the ACF folder
            string localAircraftAviatorDir = string.Empty;
            if (AviatorConfig.versionPro && !string.IsNullOrEmpty(currentAcfFullPath))
            {
                localAircraftAviatorDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(currentAcfFullPath), "aviator", "config.data");
                if (System.IO.File.Exists(localAircraftAviatorDir))
                {
                    acfconfDir = localAircraftAviatorDir;
                }
            }

            // Load ACF config or Default
            if (!System.IO.File.Exists(acfconfDir))
            {
                acfconfDir = acfconfDefDir;
                AviatorLogger.Log("Config data changed to default [reason notfound]: " + acfconfDir, "INFO");
            }

            // This overrides every earlier choice without checking that the file exists. It points
            // to the sibling folder "<acf folder>.zibo".
            if (currentAcfFilename.StartsWith("b738") && currentAcfFullPath.Contains("B737-800X"))
            {
                acfconfDir = System.IO.Path.Combine(acfDir + ".zibo", "config.data");
            }

            // The free version always uses the default file, whatever was resolved above.
            if (!AviatorConfig.versionPro)
            {
                acfconfDir = acfconfDefDir;
                AviatorLogger.Log("Config data changed to default [free version]: " + acfconfDir, "INFO");
            }


            if (System.IO.File.Exists(acfconfDir))
            {
                try
                {
                    AviatorLogger.Log("Config data loaded from: " + acfconfDir, "INFO");

                    var lines = System.IO.File.ReadAllLines(acfconfDir);
                    if (lines.Count() > 0)
                    {
                        // Whole lines starting with "--" or "//" are dropped and the rest are
                        // joined with no separator. A line break therefore never acts as
                        // whitespace between JSON tokens.
                        json = string.Join("", lines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());

                        activeConfiguration = JsonConvert.DeserializeObject(json);

                        // Each entry's "dataref" is subscribed if it is not already in data.
                        // Entries without one are skipped. A non-array JSON value makes the loop
                        // throw, which the catch below logs.
                        foreach (dynamic conf in activeConfiguration)
                        {
                            string dr = conf.dataref;
                            if (!string.IsNullOrEmpty(dr) && !data.ContainsKey(dr))
                            {
                                XPInterface.SubscribeLow(dr);
                            }
                        }
                    }
                    else
                    {
                        AviatorLogger.Log("Config data file empty: " + acfconfDir, "INFO");
                    }
                }
                catch (Exception exc)
                {
                    AviatorLogger.LogException(exc, "SetCurrentACFSettings", "ERROR");
                }
            }
            else
            {
                AviatorLogger.Log("Config data can't be found: " + acfconfDir, "INFO");
            }
        }

        /// <summary>
        /// Same resolution order as SetCurrentACFSettings, preceded by a one-off move of switch
        /// files from the older data\switches folder.
        /// </summary>
        public static void SetCurrentACFSwitches()
        {
            AviatorLogger.Log("SetCurrentACFSwitches initialization", "INFO");

            string json = string.Empty;

            string dataDir = System.IO.Path.GetDirectoryName(AviatorLogger.log_path);
            string acfDir = GetCurrentACFFolder();
            string acfDefDir = System.IO.Path.Combine(dataDir, "acf", "default");
            string acfswitchesDir = System.IO.Path.Combine(acfDir, "switches.data");
            string acfdefaultswitchesDir = System.IO.Path.Combine(acfDefDir, "switches.data");

            // MIGRATION ONLY from 1.0.0.18 to 1.0.0.19 === < - 12/05/2021 - > ===
            if (!System.IO.File.Exists(acfswitchesDir))
            {
                try
                {
                    //Search for OLD data file on switches folder
                    AviatorLogger.Log("SetCurrentACFSwitches checking OLD switches copy", "INFO");

                    string acftailnum = string.Empty;
                    string acficao = string.Empty;
                    string acfname = string.Empty;
                    if (data.ContainsKey("sim/aircraft/view/acf_tailnum"))
                    {
                        acftailnum = AviatorConfig.RemoveSpecialCharacters(data["sim/aircraft/view/acf_tailnum"].AsString());
                    }
                    if (data.ContainsKey("sim/aircraft/view/acf_ICAO"))
                    {
                        acficao = AviatorConfig.RemoveSpecialCharacters(data["sim/aircraft/view/acf_ICAO"].AsString());
                    }
                    if (data.ContainsKey("aviator/aircraft/acf_filename"))
                    {
                        acfname = data["aviator/aircraft/acf_filename"].Data;
                    }

                    string localOldPath = System.IO.Path.Combine(dataDir, "switches", acftailnum + ".data");
                    string localOldPathIcao = System.IO.Path.Combine(dataDir, "switches", acficao + ".data");
                    string localOldPathName = System.IO.Path.Combine(dataDir, "switches", acfname + ".data");

                    // Candidates are tried in order: acf file name, then tail number, then ICAO.
                    // The first match wins. The tail number and ICAO have special characters
                    // removed.
                    if (System.IO.File.Exists(localOldPathName))
                    {
                        System.IO.File.Copy(localOldPathName, acfswitchesDir);
                        // The old file is renamed after copying so it is not picked up again on a
                        // later load.
                        System.IO.File.Move(localOldPathName, System.IO.Path.ChangeExtension(localOldPathName, ".moved2acf"));
                        AviatorLogger.Log("SetCurrentACFSwitches " + acfswitchesDir + " copied from " + localOldPathName, "INFO");
                    }
                    else if (System.IO.File.Exists(localOldPath))
                    {
                        System.IO.File.Copy(localOldPath, acfswitchesDir);
                        System.IO.File.Move(localOldPath, System.IO.Path.ChangeExtension(localOldPath, ".moved2acf"));
                        AviatorLogger.Log("SetCurrentACFSwitches " + acfswitchesDir + " copied from " + localOldPath, "INFO");
                    }
                    else if (System.IO.File.Exists(localOldPathIcao))
                    {
                        System.IO.File.Copy(localOldPathIcao, acfswitchesDir);
                        System.IO.File.Move(localOldPathIcao, System.IO.Path.ChangeExtension(localOldPathIcao, ".moved2acf"));
                        AviatorLogger.Log("SetCurrentACFSwitches " + acfswitchesDir + " copied from " + localOldPathIcao, "INFO");
                    }
                    else
                    {
                        AviatorLogger.Log("SetCurrentACFSwitches couldn't find any OLD switches copy", "INFO");
                    }

                    // double check integridiy of acfswitchesDir file *IMPORTAT* to avoid error on data file not created
                    if (System.IO.File.Exists(acfswitchesDir))
                    {
                        json = System.IO.File.ReadAllText(acfswitchesDir);
                        // An empty migrated file is deleted and the default is used, instead of
                        // parsing empty JSON.
                        if (string.IsNullOrEmpty(json))
                        {
                            System.IO.File.Delete(acfswitchesDir);
                            AviatorLogger.Log("SetCurrentACFSwitches deleted due empty file " + acfswitchesDir, "INFO");
                            acfswitchesDir = acfdefaultswitchesDir;
                            AviatorLogger.Log("SetCurrentACFSwitches set to default file [reason empty] " + acfswitchesDir, "INFO");
                        }
                    }
                }
                catch (Exception exccopy)
                {
                    AviatorLogger.LogException(exccopy, "SetCurrentACFSwitches OLD switches copy", "ERROR");
                }
            }
            // MIGRATION ONLY from 1.0.0.18 to 1.0.0.19 === </ - 12/05/2021 - > ===

            //Special check by Aircraft : Load aviator customized data config in the ACF folder
            string localAircraftAviatorDir = string.Empty;
            if (AviatorConfig.versionPro && !string.IsNullOrEmpty(currentAcfFullPath))
            {
                localAircraftAviatorDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(currentAcfFullPath), "aviator", "switches.data");
                if (System.IO.File.Exists(localAircraftAviatorDir))
                {
                    acfswitchesDir = localAircraftAviatorDir;
                }
            }

            // Load ACF config or Default
            if (!System.IO.File.Exists(acfswitchesDir))
            {
                acfswitchesDir = acfdefaultswitchesDir;
                AviatorLogger.Log("Switches data changed to default [reason notfound]: " + acfswitchesDir, "INFO");
            }

            // This overrides the earlier choices without an existence check, like the config
            // lookup.
            if (currentAcfFilename.StartsWith("b738") && currentAcfFullPath.Contains("B737-800X"))
            {
                acfswitchesDir = System.IO.Path.Combine(acfDir + ".zibo", "switches.data");
            }

            if (!AviatorConfig.versionPro)
            {
                acfswitchesDir = acfdefaultswitchesDir;
                AviatorLogger.Log("Switches data changed to default [free version]: " + acfswitchesDir, "INFO");
            }

            if (System.IO.File.Exists(acfswitchesDir))
            {
                try
                {
                    AviatorLogger.Log("Switches data loaded from: " + acfswitchesDir, "INFO");
                    var lines = System.IO.File.ReadAllLines(acfswitchesDir);
                    if (lines.Count() > 0)
                    {
                        // Skip comments
                        json = string.Join("", lines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());

                        activeSwitches = JsonConvert.DeserializeObject(json);


                        // Subscription happens before the hidden filter, so datarefs of hidden
                        // switches are still watched and cached.
                        foreach (dynamic sw in activeSwitches)
                        {
                            string dr = sw.dataref;
                            if (!string.IsNullOrEmpty(dr) && !data.ContainsKey(dr))
                            {
                                XPInterface.SubscribeLow(dr);
                            }
                        }

                        // filter hidden switches
                        var temp_activeSwitches = XPInterface.activeSwitches;
                        if (temp_activeSwitches != null)
                        {
                            // Entries whose type starts with "hidden" are removed from what the UI
                            // sees. Each entry must have a string "type", or the cast throws and
                            // the catch logs it.
                            XPInterface.activeSwitches = ((System.Collections.IEnumerable)temp_activeSwitches).Cast<dynamic>().Where(i => !((string)i.type).StartsWith("hidden")).ToArray();
                        }
                    }
                    else
                    {
                        AviatorLogger.Log("Switches data file empty: " + acfswitchesDir, "INFO");
                    }
                }
                catch (Exception exc)
                {
                    AviatorLogger.LogException(exc, "DataController SwitchesData", "ERROR");
                }
            }
            else
            {
                AviatorLogger.Log("Switches data can't be found: " + acfswitchesDir, "INFO");
            }
        }

        public static void getCurrentRunway()
        {
            float lat = data["sim/flightmodel/position/latitude"].Value;
            float lon = data["sim/flightmodel/position/longitude"].Value;

            using (var context = new aviatorContext())
            {
                // Uses the same squared-degree threshold of 0.2 as the airport lookup. A runway
                // qualifies if either end is in range, and rows are ordered by their nearer end.
                string selectRwSql = "SELECT ((latitudeA - {0})*(latitudeA - {0})) + ((longitudeA - {1})*(longitudeA - {1})) as distanceA,((latitudeB - {0}) * (latitudeB - {0})) + ((longitudeB - {1}) * (longitudeB - {1})) as distanceB, * FROM runways where distanceA < 0.2 or distanceB < 0.2 order by CASE WHEN distanceA < distanceB THEN distanceA ELSE distanceB END limit 1";
                Runways ry = context.Runways.FromSqlRaw(selectRwSql, lat, lon).FirstOrDefault();

                if (ry != null)
                {
                    string currentRw = "?";
                    double distanceA = GeoUtils.distance(lat, lon, (double)ry.LatitudeA, (double)ry.LongitudeA, 'K');
                    double distanceB = GeoUtils.distance(lat, lon, (double)ry.LatitudeB, (double)ry.LongitudeB, 'K');
                    // Reports the designator of the nearer end, using the great-circle distance
                    // from GeoUtils. Equal distances give end A.
                    if (distanceA > distanceB)
                    {
                        currentRw = ry.RunwayB;
                    }
                    else
                    {
                        currentRw = ry.RunwayA;
                    }

                    currentRunway = currentRw;
                    SetAviatorDataRef("aviator/airport/from/runway", currentRunway);
                    AviatorLogger.Log("aviator/airport/from/runway " + currentRunway, "INFO");
                }
            }
        }

        /// <summary>
        /// Sets the pilot's OBS (HSI and nav1) either to the course toward the active nav source or
        /// to the current magnetic heading.
        /// </summary>
        public static void syncCRS()
        {
            try
            {
                AviatorLogger.Log("syncCRS debug:", "INFO");
                // Every dataref logged here and read below must be in data, or the indexer throws.
                // HSI_source_select_pilot is not subscribed in Watch.
                DataRefLogger("sim/cockpit2/radios/actuators/HSI_source_select_pilot");
                DataRefLogger("sim/cockpit/radios/nav_type[0]");
                DataRefLogger("sim/cockpit/radios/nav_type[1]");
                DataRefLogger("sim/cockpit/radios/nav_type[2]");
                DataRefLogger("sim/cockpit/radios/nav_type[3]");
                DataRefLogger("sim/cockpit/radios/nav_type[4]");
                DataRefLogger("sim/cockpit/radios/nav_type[5]");
                DataRefLogger("sim/cockpit/radios/nav_type[6]");

                DataRefLogger("sim/cockpit/radios/nav1_dir_degt");
                DataRefLogger("sim/cockpit/radios/nav2_dir_degt");
                DataRefLogger("sim/flightmodel/position/magpsi");

                // obtain data
                int hsiSource = (int)data["sim/cockpit2/radios/actuators/HSI_source_select_pilot"].Value;
                float magPsi = data["sim/flightmodel/position/magpsi"].Value;

                //proceed if source is 0 or 1
                if (hsiSource < 2)
                {
                    // are we on NAV or VOR?
                    float navType = data["sim/cockpit/radios/nav_type[" + hsiSource.ToString() + "]"].Value;
                    // Only nav type 3 uses the station bearing. Any other type falls back to the
                    // heading.
                    if (navType == 3f)
                    {
                        float deg = (hsiSource == 0) ? data["sim/cockpit/radios/nav1_dir_degt"].Value : data["sim/cockpit/radios/nav2_dir_degt"].Value;

                        // do job based on data
                        float crs = magPsi + deg;
                        // A single wrap handles sums up to 720. For example, heading 350 plus
                        // relative bearing 20 gives 370, which becomes 10.
                        if (crs >= 360) crs = crs - 360;
                        AviatorLogger.Log("syncCRS result: " + crs, "INFO");

                        // set crs result
                        XPInterface.SetDataRefValue("sim/cockpit2/radios/actuators/hsi_obs_deg_mag_pilot", crs);
                        XPInterface.SetDataRefValue("sim/cockpit/radios/nav1_obs_degm", crs);
                    }
                    else
                    {
                        AviatorLogger.Log("syncCRS discarded, nav is not VOR/DME. magpsi applied.", "INFO");
                        XPInterface.SetDataRefValue("sim/cockpit2/radios/actuators/hsi_obs_deg_mag_pilot", magPsi);
                        XPInterface.SetDataRefValue("sim/cockpit/radios/nav1_obs_degm", magPsi);
                    }
                }
                else
                {
                    AviatorLogger.Log("syncCRS discarded, nav is not active. magpsi applied.", "INFO");
                    XPInterface.SetDataRefValue("sim/cockpit2/radios/actuators/hsi_obs_deg_mag_pilot", magPsi);
                    XPInterface.SetDataRefValue("sim/cockpit/radios/nav1_obs_degm", magPsi);
                }
            }
            catch (Exception ex)
            {
                AviatorLogger.LogException(ex, "XPInterface syncCRS", "ERROR");
            }
        }

        public static void DataRefLogger(string dataref)
        {
            // Formatted with en-US so the log always uses "." as the decimal separator.
            string r = string.Format(CultureInfo.GetCultureInfo("en-US"), "{0}: {1}", dataref, data[dataref].Value);
            AviatorLogger.Log(r, "INFO");
        }

        /// <summary>
        /// Each get returns a new array, one entry per weather value saved in a preset. Every entry
        /// must be subscribed, because WeatherPresets indexes data directly.
        /// </summary>
        public static string[] WeatherDatarefs
        {
            get
            {
                return new string[] {
                    "sim/weather/visibility_reported_m",
                    "sim/weather/rain_percent",
                    "sim/weather/thunderstorm_percent",
                    "sim/weather/runway_friction",
                    "sim/weather/runway_is_patchy",

                    "sim/weather/cloud_type[0]",
                    "sim/weather/cloud_type[1]",
                    "sim/weather/cloud_type[2]",

                    "sim/weather/cloud_base_msl_m[0]",
                    "sim/weather/cloud_base_msl_m[1]",
                    "sim/weather/cloud_base_msl_m[2]",

                    "sim/weather/cloud_tops_msl_m[0]",
                    "sim/weather/cloud_tops_msl_m[1]",
                    "sim/weather/cloud_tops_msl_m[2]",

                    "sim/weather/wind_altitude_msl_m[0]",
                    "sim/weather/wind_altitude_msl_m[1]",
                    "sim/weather/wind_altitude_msl_m[2]",

                    "sim/weather/wind_direction_degt[0]",
                    "sim/weather/wind_direction_degt[1]",
                    "sim/weather/wind_direction_degt[2]",

                    "sim/weather/wind_speed_kt[0]",
                    "sim/weather/wind_speed_kt[1]",
                    "sim/weather/wind_speed_kt[2]",

                    "sim/weather/turbulence[0]",
                    "sim/weather/turbulence[1]",
                    "sim/weather/turbulence[2]",

                    "sim/weather/shear_speed_kt[0]",
                    "sim/weather/shear_speed_kt[1]",
                    "sim/weather/shear_speed_kt[2]",

                    "sim/weather/shear_direction_degt[0]",
                    "sim/weather/shear_direction_degt[1]",
                    "sim/weather/shear_direction_degt[2]"
                };
            }
        }

        /// <summary>
        /// Saves the current weather as a preset under this name in data\weather.data, or deletes
        /// it. An existing preset keeps its position in the list when replaced.
        /// </summary>
        public static void WeatherPresets(string name, bool delete = false)
        {
            string localFolder = System.IO.Path.GetDirectoryName(AviatorLogger.log_path);
            string localFile = System.IO.Path.Combine(localFolder, "weather.data");

            // interaction vars
            dynamic jsonIn = null;
            List<dynamic> jsonOut = new List<dynamic>();
            bool alreadyexists = false;

            // object list
            dynamic record = new System.Dynamic.ExpandoObject();
            record.name = name;
            record.enabled = true;
            foreach (string wdr in WeatherDatarefs)
            {
                // The dataref path becomes the property name, e.g. "sim/weather/cloud_type[0]",
                // since the path is not a valid identifier.
                AddProperty(record, wdr, data[wdr].Value);
            }

            // Read current data
            if (System.IO.File.Exists(localFile))
            {
                var lines = System.IO.File.ReadAllLines(localFile);
                string json = string.Join("", lines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());

                // The file must hold a JSON array of objects with a "name" property, or the loop
                // throws. There is no catch here.
                jsonIn = JsonConvert.DeserializeObject(json);

                foreach (dynamic wth in jsonIn)
                {
                    if ((string)wth.name == name)
                    {
                        if (!delete)
                        {
                            // Every entry with a matching name is replaced, but only the appended
                            // record is new. Duplicates of a name in the file become duplicate
                            // copies of the new record.
                            jsonOut.Add(record);
                            alreadyexists = true;
                        }
                    }
                    else
                    {
                        jsonOut.Add(wth);
                    }
                }
            }

            if (!alreadyexists && !delete)
            {
                jsonOut.Add(record);
            }

            // If the list ends up empty, e.g. after deleting the last preset, the file is removed
            // instead of written as "[]".
            if (jsonOut != null && jsonOut.Count > 0)
            {
                System.IO.File.WriteAllText(localFile, JsonConvert.SerializeObject(jsonOut));
            }
            else
            {
                if (System.IO.File.Exists(localFile)) System.IO.File.Delete(localFile);
            }
        }

        /// <summary>
        /// Applies a saved head position from the aircraft's views file. Names are compared
        /// case-insensitively, and the first match wins.
        /// </summary>
        public static void SetPlaneView(string viewName)
        {
            dynamic views = GetThisPlaneViews();
            if (views != null)
            {
                // Each view must have a name and all six head values, or the cast throws. This
                // method has no catch.
                foreach (dynamic view in ((System.Collections.IEnumerable)views).Cast<dynamic>())
                {
                    if (((string)view.name).ToLower() == viewName.ToLower())
                    {
                        AviatorLogger.Log("SetPlaneView " + (string)view.name, "INFO");

                        XPInterface.SetDataRefValue("sim/graphics/view/pilots_head_x", (float)view.pilots_head_x);
                        XPInterface.SetDataRefValue("sim/graphics/view/pilots_head_y", (float)view.pilots_head_y);
                        XPInterface.SetDataRefValue("sim/graphics/view/pilots_head_z", (float)view.pilots_head_z);
                        XPInterface.SetDataRefValue("sim/graphics/view/pilots_head_psi", (float)view.pilots_head_psi);
                        XPInterface.SetDataRefValue("sim/graphics/view/pilots_head_the", (float)view.pilots_head_the);
                        XPInterface.SetDataRefValue("sim/graphics/view/pilots_head_phi", (float)view.pilots_head_phi);

                        return;
                    }
                }

                AviatorLogger.Log("SetPlaneView VIEW NOT FOUND: " + viewName, "INFO");
            }
        }

        /// <summary>
        /// Resolves views.data with the same priority as config and switches, but with no default
        /// fallback. It returns null when the file is missing or unreadable.
        /// </summary>
        public static dynamic GetThisPlaneViews()
        {
            string acfDir = GetCurrentACFFolder();
            string localFile = System.IO.Path.Combine(acfDir, "views.data");
            string localAircraftAviatorDir = string.Empty;

            if (AviatorConfig.versionPro && !string.IsNullOrEmpty(currentAcfFullPath))
            {
                localAircraftAviatorDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(currentAcfFullPath), "aviator", "views.data");
                if (System.IO.File.Exists(localAircraftAviatorDir))
                {
                    localFile = localAircraftAviatorDir;
                }
            }

            // As elsewhere, this overrides the earlier choice without checking that the file
            // exists.
            if (currentAcfFilename.StartsWith("b738") && currentAcfFullPath.Contains("B737-800X"))
            {
                localFile = System.IO.Path.Combine(acfDir + ".zibo", "views.data");
            }

            // Read current data
            if (System.IO.File.Exists(localFile))
            {
                try
                {
                    var lines = System.IO.File.ReadAllLines(localFile);
                    string json = string.Join("", lines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());

                    return JsonConvert.DeserializeObject(json);
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                AviatorLogger.Log("SetPlaneView FILE NOT FOUND: " + localFile, "INFO");
                return null;
            }
        }

        /// <summary>
        /// Saves the current head position under this name, or deletes that view. Writes always go
        /// to the local acf folder (or .zibo), never to the aircraft's own "aviator" copy that
        /// GetThisPlaneViews may read.
        /// </summary>
        public static void ThisPlaneViewsAdd(string view_name, bool deleteView = false)
        {
            string acfDir = GetCurrentACFFolder();
            string localFile = System.IO.Path.Combine(acfDir, "views.data");

            if (currentAcfFilename.StartsWith("b738") && currentAcfFullPath.Contains("B737-800X"))
            {
                localFile = System.IO.Path.Combine(acfDir + ".zibo", "views.data");
            }

            // interaction vars
            dynamic jsonIn = null;
            List<dynamic> jsonOut = new List<dynamic>();
            bool alreadyexists = false;

            // object list
            dynamic record = new System.Dynamic.ExpandoObject();
            record.name = view_name;

            record.pilots_head_x = data["sim/graphics/view/pilots_head_x"].Value;
            record.pilots_head_y = data["sim/graphics/view/pilots_head_y"].Value;
            record.pilots_head_z = data["sim/graphics/view/pilots_head_z"].Value;
            record.pilots_head_psi = data["sim/graphics/view/pilots_head_psi"].Value;
            record.pilots_head_the = data["sim/graphics/view/pilots_head_the"].Value;
            record.pilots_head_phi = data["sim/graphics/view/pilots_head_phi"].Value;

            // Read current data
            if (System.IO.File.Exists(localFile))
            {
                var lines = System.IO.File.ReadAllLines(localFile);
                string json = string.Join("", lines.Where(l => !l.TrimStart().StartsWith("--") && !l.TrimStart().StartsWith("//")).ToArray());

                jsonIn = JsonConvert.DeserializeObject(json);

                foreach (dynamic view in jsonIn)
                {
                    if ((string)view.name == view_name)
                    {
                        // An existing view is updated in place and keeps its position in the list.
                        view.pilots_head_x = data["sim/graphics/view/pilots_head_x"].Value;
                        view.pilots_head_y = data["sim/graphics/view/pilots_head_y"].Value;
                        view.pilots_head_z = data["sim/graphics/view/pilots_head_z"].Value;
                        view.pilots_head_psi = data["sim/graphics/view/pilots_head_psi"].Value;
                        view.pilots_head_the = data["sim/graphics/view/pilots_head_the"].Value;
                        view.pilots_head_phi = data["sim/graphics/view/pilots_head_phi"].Value;

                        if (!deleteView)
                        {
                            jsonOut.Add(view);
                            alreadyexists = true;
                        }
                    }
                    else
                    {
                        jsonOut.Add(view);
                    }
                }
            }

            if (!alreadyexists && !deleteView)
            {
                jsonOut.Add(record);
            }

            // If the last view is deleted, the file is removed. GetThisPlaneViews then returns
            // null.
            if (jsonOut != null && jsonOut.Count > 0)
            {
                System.IO.File.WriteAllText(localFile, JsonConvert.SerializeObject(jsonOut));
            }
            else
            {
                if (System.IO.File.Exists(localFile)) System.IO.File.Delete(localFile);
            }
        }

        /// <summary>
        /// Adds or overwrites a property by name. This allows names that are not valid identifiers,
        /// such as dataref paths.
        /// </summary>
        public static void AddProperty(System.Dynamic.ExpandoObject expando, string propertyName, object propertyValue)
        {
            // ExpandoObject supports IDictionary so we can extend it like this
            var expandoDict = expando as IDictionary<string, object>;
            if (expandoDict.ContainsKey(propertyName))
                expandoDict[propertyName] = propertyValue;
            else
                expandoDict.Add(propertyName, propertyValue);
        }

    }
}
