// The cockpit page's map (Leaflet, base maps from loadedMaps) with the plane and the active
// route, and the route panel's waypoint helpers.
var map = null;
var basemap = null;
var plane_marker = null;
var routeWaypoints = [];
var focusedWaypoint = null;

$(function () {
    map = L.map('map').setView([0, 0], 2);
    basemap = L.tileLayer(loadedMaps[selectedMap].mapURL, { attribution: loadedMaps[selectedMap].attribution }).addTo(map);
    checkZooms();

    if (isRouteActive) loadRoute();
});

// Keeps the map's zoom within the base map's.
function checkZooms() {
    map.setMaxZoom(basemap.options.maxZoom);
}

// The plane at its position, turned to its heading; the first fix centres the map on it.
function updatePlaneMarker() {
    var lat = stored_data["sim/flightmodel/position/latitude"];
    var lon = stored_data["sim/flightmodel/position/longitude"];
    if (!map || lat === undefined || lon === undefined) return;

    if (!plane_marker) {
        plane_marker = L.marker([lat, lon], { icon: L.divIcon({ className: 'plane-marker', html: '<img src="/img/plane.png" />', iconSize: [40, 40] }) }).addTo(map);
        map.setView([lat, lon], 10);
    }
    plane_marker.setLatLng([lat, lon]);
    $(plane_marker.getElement()).find('img').css('transform', 'rotate(' + (stored_data["sim/flightmodel/position/mag_psi"] || 0) + 'deg)');
}

$.extend(dataref_displays, {
    "sim/flightmodel/position/latitude": updatePlaneMarker,
    "sim/flightmodel/position/longitude": updatePlaneMarker,
    "sim/flightmodel/position/mag_psi": function (v) { $('.info_heading').text(pad(v, 3)); updatePlaneMarker(); },
    "sim/cockpit2/gauges/indicators/airspeed_kts_pilot": function (v) { $('.info_airspeed').text(Math.round(v) + " kt"); },
    "sim/flightmodel/misc/h_ind": function (v) { $('.info_altitude').text(Math.round(v) + " ft"); },
    "sim/cockpit2/gauges/indicators/vvi_fpm_pilot": function (v) { $('.info_vs').text(Math.round(v) + " fpm"); },
    "sim/cockpit2/radios/indicators/gps_dme_distance_nm": function (v) { $('.info_distance').text(v.toFixed(1) + " nm"); },
    "sim/flightmodel/controls/dist": function (v) { $('.info_traveled').text((v * 0.000539957).toFixed(1) + " nm"); }
});

// The active route on the map: its line, its waypoints and, at airports, runways and ILS, each
// with the popup of its template.
function loadRoute() {
    $.getJSON('/Data/GetRouteWaypoints', function (result) {
        routeWaypoints = result.data;

        L.polyline($.map(routeWaypoints, function (wp) { return [[wp.latitude, wp.longitude]]; }), { color: 'magenta' }).addTo(map);

        $.each(routeWaypoints, function (index, wp) {
            L.circleMarker([wp.latitude, wp.longitude], { radius: 6 }).addTo(map).bindPopup(function () {
                var data = { id: wp.id, identifier: wp.identifier, altitude: wp.altitude, heading: getWaypointHeading(wp.latitude, wp.longitude) };
                return $("#waypointPopupTemplate").render(data) + (wp.metadata ? waypointInfoPopup(wp) : "");
            });

            if (wp.type == 1 && wp.metadata && wp.metadata.airport) {
                var airport = wp.metadata.airport;

                $.each(wp.metadata.runways, function (i, runway) {
                    L.polyline([[runway.LatitudeA, runway.LongitudeA], [runway.LatitudeB, runway.LongitudeB]], { color: 'white', weight: 4 }).addTo(map)
                        .bindPopup($("#runwayPopupTemplate").render({ airport: airport, currentRunway: runway }));
                });

                $.each(wp.metadata.ils, function (i, ils) {
                    var runway = $.grep(wp.metadata.runways, function (r) { return r.RunwayA == ils.Runway || r.RunwayB == ils.Runway; })[0] || {};
                    L.circleMarker([ils.Latitude, ils.Longitude], { radius: 4, color: 'lime' }).addTo(map)
                        .bindPopup($("#ilsPopupTemplate").render({ currentIls: ils, airport: airport, currentRunway: runway }));
                });
            }
        });

        if ($("#routeTabs").length) {
            $("#routeTabs").dxTabs("instance").option("items", $.map(routeWaypoints, function (wp) { return { text: wp.identifier, id: wp.id }; }));
        }
    });
}

function waypointInfoPopup(wp) {
    if (wp.type == 1 && wp.metadata.airport) return $("#airportPopupTemplate").render({ airport: wp.metadata.airport });
    if (wp.type == 2 || wp.type == 3 || wp.type == 12 || wp.type == 13) return $("#vordmePopupTemplate").render(wp.metadata);
    return "";
}

function showGoToAirportForm(icao) {
    Swal.fire({
        title: 'Are you sure?',
        text: "You want to go to airport " + icao,
        type: 'question',
        showCancelButton: true
    }).then((result) => {
        if (result.value) performPRELAPT(icao);
    });
}

// Waypoints by their grid key (id, from 1).
function getWaypointData(key) {
    return $.grep(routeWaypoints, function (wp) { return wp.id == key; })[0];
}

// The waypoint focused in the route grid (its row: heading and distances kept up to date).
function getActiveWaypointData() {
    return focusedWaypoint;
}

function focusWaypoint(id) {
    $("#RouteGrid").dxDataGrid("instance").option("focusedRowKey", id);
}

function routeTabs_itemClick(e) {
    focusWaypoint(e.itemData.id);
}

function routeTabsSelection_changed(e) {
    if (e.addedItems.length) focusWaypoint(e.addedItems[0].id);
}

// The waypoint tabs follow the grid's focused row.
function RouteGrid_OnOptionChanged(e) {
    if (e.name == "focusedRowKey") {
        $("#routeTabs").dxTabs("instance").option("selectedIndex", routeWaypoints.findIndex(function (wp) { return wp.id == e.value; }));
    }
}

// The focused waypoint's details: its leg in the header form, and the page of its kind
// (airport, VOR/DME or NDB) with the navaid's data.
function onFocusedWaypointChanged(e) {
    var wp = focusedWaypoint = e.row ? e.row.data : null;
    if (!wp) return;

    $("#wp-header").show();
    routeTabs_RefreshForm();

    var page = 0;
    if (wp.metadata && wp.type == 1) page = 1;
    if (wp.metadata && (wp.type == 3 || wp.type == 12 || wp.type == 13)) page = 2;
    if (wp.metadata && wp.type == 2) page = 3;
    $("#waypointTabs").dxTabPanel("instance").option("selectedIndex", page);

    if (page == 1) setFormData("#routeFormAirport", wp.metadata.airport);
    if (page == 2) setFormData("#routeFormVor", wp.metadata);
    if (page == 3) setFormData("#routeFormNdb", wp.metadata);
    airportTabsSelection_changed();
}

function setFormData(id, data) {
    var form = $(id).dxForm("instance");
    if (form) form.option("formData", data);
}

// The route grid recalculates heading and distances every 2 s: the header form shows them.
function routeTabs_RefreshForm() {
    if (focusedWaypoint) $("#routeSelectedWPForm").dxForm("instance").updateData(focusedWaypoint);
}

// Fills the grids of the airport tabs made so far (each tab makes its grid when first shown).
function airportTabsSelection_changed() {
    var wp = focusedWaypoint;
    if (!wp || wp.type != 1 || !wp.metadata || !wp.metadata.airport) return;

    setGridData("#RadioGrid", JSON.parse(wp.metadata.airport.Frequencies || "[]"));
    setGridData("#RunwayGrid", wp.metadata.runways);
    setGridData("#IlsGrid", wp.metadata.ils);
}

function setGridData(id, items) {
    var grid = $(id).dxDataGrid("instance");
    if (grid) grid.option("dataSource", items);
}

// RadioGrid: frequencies in 10 kHz (5 digits) or, on 8.33 kHz channels, in kHz (6 digits).
function checkFrequencySize(rowData) {
    return String(rowData.Item1).length >= 6 ? (rowData.Item1 / 1000).toFixed(3) : (rowData.Item1 / 100).toFixed(2);
}
