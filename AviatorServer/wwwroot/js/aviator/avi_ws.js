// WebSocket link to the server's SocketHandler (path /ws): every changed dataref arrives as one
// JSON DataRefElement per message; commands and values go back as {"type": ...} messages.
var avi_socket = null;

function wsConnect() {
    avi_socket = new WebSocket((location.protocol == "https:" ? "wss://" : "ws://") + location.host + "/ws");

    avi_socket.onmessage = function (event) {
        dataHandler(JSON.parse(event.data));
    };

    // The server ends the socket when it restarts; try again until it is back.
    avi_socket.onclose = function () {
        setTimeout(wsConnect, 3000);
    };
}

function wsSend(message) {
    if (avi_socket && avi_socket.readyState == WebSocket.OPEN) avi_socket.send(JSON.stringify(message));
}

function sendXPCommand(command) {
    wsSend({ type: "xpcommand", text: command });
}

function sendXPSetValue(dataref, value) {
    wsSend({ type: "xpsetvalue", dataref: dataref, value: parseFloat(value) });
}

function sendXPCommandArray(commands) {
    $.each(commands || [], function (index, command) {
        sendXPCommand(command);
    });
}

function sendXP_PLANEVIEW(view_name) {
    wsSend({ type: "PLANEVIEW", view_name: view_name });
}

function sendXP_SLIV() {
    wsSend({ type: "SLIV" });
}

function sendXP_SCRS() {
    wsSend({ type: "SCRS" });
}

function sendXP_ACFN(acf_id) {
    wsSend({ type: "ACFN", acf_id: acf_id });
}

function sendXP_PREL(pos_id) {
    wsSend({ type: "PREL", pos_id: pos_id });
}

function sendXP_ACPR(acf_id, pos_id) {
    wsSend({ type: "ACPR", acf_id: acf_id, pos_id: pos_id });
}

function sendXP_FPOS(name, descrip, url, country, city, airport, runway) {
    wsSend({ type: "FPOS", pos_name: name, pos_descrip: descrip, pos_url: url, pos_country: country, pos_city: city, pos_airport: airport, pos_runway: runway });
}

// altitude in feet, speed in knots: the server converts them.
function sendXP_PRELXY(lat, lon, heading, altitude, speed) {
    wsSend({ type: "PRELXY", pos_lat: lat, pos_lon: lon, pos_heading: heading, pos_altitude: altitude, pos_speed: speed });
}

// Repositions to an airport with the flight configuration screen around it, like the other
// repositions.
function performPRELAPT(airport) {
    sendXPCommand("sim/operation/toggle_flight_config");

    setTimeout(function () {
        wsSend({ type: "PRELAPT", airport: airport });
        sendXPCommand("sim/operation/toggle_flight_config");
    }, 1000);
}

// Connected once the page's own ready handlers have drawn the panels the values go to.
$(function () {
    setTimeout(wsConnect, 0);
});
