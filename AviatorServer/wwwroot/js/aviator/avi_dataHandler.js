// Live values from the simulator: stored_data keeps the latest value of every dataref the server
// sends (see avi_ws.js), and each value is shown on the panels that display it.
var stored_data = {};
var ils_status = "---";

// Decimals of the orientation values shown by Widgets/Gyro.
var fixed = 2;

// The aircraft configuration item whose "name" is key (the page renders activeConfiguration);
// an empty item when the aircraft has none, so a panel function it lacks does nothing.
function getActiveConfItem(key) {
    return $.grep(window.activeConfiguration || [], function (item) { return item.name == key; })[0] || {};
}

function pad(value, size) {
    return ("0000" + Math.round(value)).slice(-size);
}

// Autopilot displays and indicators, by configuration item.
var conf_displays = {
    "autopilot/hsi_source": function (v) { $('#display-nav').text(["NAV1", "NAV2", "GPS"][v] || "---"); },
    "autopilot/crs": function (v) { $('#display-crs').text(pad(v, 3)); },
    "autopilot/heading": function (v) { $('#display-hdg').text(pad(v, 3)); },
    "autopilot/altitude": function (v) {
        $('#display-alt').text(Math.round(v));
        if (typeof updateAltitudeForm == "function") updateAltitudeForm(Math.round(v));
    },
    "autopilot/vertical_speed": function (v) { $('#display-vs').text(Math.round(v)); },
    "autopilot/ias": function (v) { $('#display-flc').text(Math.round(v)); }
};

var conf_indicators = {
    "autopilot/ap": "ind_AP", "autopilot/fd": "ind_FD", "autopilot/yd": "ind_YD", "autopilot/nav": "ind_NAV",
    "autopilot/approach_status": "ind_APPR", "autopilot/backcourse_status": "ind_REVBC",
    "autopilot/heading_status": "ind_HDG", "autopilot/altitude_hold_status": "ind_ALT",
    "autopilot/vs_status": "ind_VS", "autopilot/ias_status": "ind_IAS", "autopilot/autothrottle": "ind_ATHR"
};

// Displays of fixed datarefs (avi_map.js adds the map's).
var dataref_displays = {
    "sim/time/paused": function (v) { $('.ind_PAUSE').toggleClass('enabled', v == 1); },
    "sim/cockpit/radios/transponder_code": function (v) { $('#transponder_code').val(pad(v, 4)); },
    "sim/cockpit/radios/transponder_id": function (v) { $('#transponder_id').toggleClass('enabled', v == 1); },
    "sim/cockpit/radios/transponder_mode": function (v) { if (typeof setTransponder_mode == "function") setTransponder_mode(v); },
    "sim/time/local_date_days": function (v) { if (typeof setXPDay == "function") setXPDay(); },
    "sim/time/zulu_time_sec": function (v) {
        $('.timeOfDaySlider').not(':focus').val(v);
        $('.timeOnSim').text(formatTimeOfDay(v));
    }
};

// The switches of the free edition's switch panel, by the dataref that shows their state.
var switch_datarefs = {
    "sim/cockpit2/electrical/generator_on[0]": "switchALT", "sim/cockpit2/electrical/battery_on[0]": "switchBAT",
    "sim/cockpit2/electrical/battery_on[1]": "switchSBAT", "sim/cockpit/electrical/avionics_on": "switchAVIONICS",
    "sim/cockpit/electrical/beacon_lights_on": "switchBEACON", "sim/cockpit/electrical/landing_lights_on": "switchLANDING",
    "sim/cockpit/electrical/taxi_light_on": "switchTAXI", "sim/cockpit/electrical/nav_lights_on": "switchNAV",
    "sim/cockpit/electrical/strobe_lights_on": "switchsSTROBE", "sim/cockpit/engine/fuel_pump_on[0]": "switchsFUELP",
    "sim/cockpit/switches/pitot_heat_on": "switchPITOTH", "sim/cockpit/electrical/cockpit_lights": "switchCOCKPIT",
    "sim/cockpit/engine/ignition_on[0]": "switchMAGNT", "sim/cockpit/switches/fasten_seat_belts": "switchSEATBELT",
    "sim/cockpit/switches/no_smoking": "switchSMOKING"
};

var dimmer_datarefs = {
    "sim/cockpit2/switches/instrument_brightness_ratio[0]": "dimm_panels",
    "sim/cockpit2/switches/instrument_brightness_ratio[1]": "dimm_avionics",
    "sim/cockpit2/switches/instrument_brightness_ratio[2]": "dimm_pedestal",
    "sim/cockpit2/switches/instrument_brightness_ratio[3]": "dimm_indicators"
};

// One dataref message from the server: {DataRef, Value, Data, ArraySize}.
function dataHandler(dato) {
    var dataref = dato.DataRef;
    var v = dato.Value;

    stored_data[dataref] = v;

    $.each(window.activeConfiguration || [], function (index, item) {
        if (item.dataref != dataref) return;
        if (conf_displays[item.name]) conf_displays[item.name](v);
        if (conf_indicators[item.name]) $('.' + conf_indicators[item.name]).toggleClass('enabled', v >= item.on);
    });

    if (dataref_displays[dataref]) dataref_displays[dataref](v);

    if (switch_datarefs[dataref]) $('#' + switch_datarefs[dataref]).prop('checked', v > 0);
    if (dimmer_datarefs[dataref]) $('#' + dimmer_datarefs[dataref]).val(v * 100);

    // Radio frequencies: value / data-fac shown with data-pre decimals.
    $('input[data-ref="' + dataref + '"]').each(function () {
        $(this).val((v / $(this).attr('data-fac')).toFixed($(this).attr('data-pre')));
    });

    if (typeof aviator_custom_switches != "undefined" && aviator_custom_switches.indexOf(dataref) >= 0) proSwitchHandler(dato);
}

// Radio spinners (jquery.spinner): the frequency's decimals by data-rule; the step is the one the
// pressed button sets with .spinner("step", n).
var spinner_rules = {
    radio_com: { precision: 3 },
    radio_nav: { precision: 2 },
    radio_adf: { precision: 1 }
};

function spinnerStep() {
    return this.step || 1;
}

if ($.fn.spinner) {
    var spinner_plugin = $.fn.spinner;

    $.fn.spinner = function () {
        this.each(function () {
            var rule = spinner_rules[$(this).find(':input[type="text"]').data('rule')];
            if (rule && !$.data(this, 'spinner')) spinner_plugin.call($(this), $.extend({ step: spinnerStep }, rule));
        });
        return spinner_plugin.apply(this, arguments);
    };
    $.extend($.fn.spinner, spinner_plugin);
}

// Time of the day sliders (seconds of the day, UTC).
function formatTimeOfDay(seconds) {
    var date = new Date(null);
    date.setSeconds(seconds);
    return "UTC " + date.toISOString().substr(11, 8);
}

$(document).on('input', '.timeOfDaySlider', function () {
    $('.timeOnSim').text(formatTimeOfDay(this.value));
});

$(document).on('change', '.timeOfDaySlider', function () {
    sendXPSetValue("sim/time/zulu_time_sec", this.value);
});

// The views panel's lists: a plane view (head position) or an X-Plane view command.
function viewsPlane_List_ItemClick(e) {
    sendXPCommand('sim/view/3d_cockpit_cmnd_look');
    sendXP_PLANEVIEW(e.itemData.name);
}

function viewsXP_List_ItemClick(e) {
    sendXPCommand(e.itemData.command);
}

// Widgets/Gyro: the device's heading (alpha) becomes the pilot's head heading.
function set_head_gn() {
    if (deviceOrientationData) sendXPSetValue("sim/graphics/view/pilots_head_psi", deviceOrientationData.alpha);
}
