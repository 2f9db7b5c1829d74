// Stand-in for the jim-knopf knob widget (Knob, Ui.P1), which npm does not serve; written from
// the callers in the radio and switch panels: new Knob(input, new Ui.P1()), knob.update(value),
// knob.value, the input's "change" event, the input's data-width/height/angleOffset/angleRange/
// labels and min/max/step, and a ".scale" element beside the input holding the labels.
// The knob turns one step per click (left half down, right half up) or per mouse-wheel notch.
var Ui = {
    P1: function (options) {
        this.options = options || {};
    }
};

function Knob(input, ui) {
    var knob = this;
    var labels = (input.getAttribute('data-labels') || '').split(',').filter(function (l) { return l.length > 0; });
    var size = function (name) { return parseInt(input.getAttribute(name)) || 100; };

    this.input = input;
    this.ui = ui;
    this.labels = labels;
    this.min = labels.length ? 0 : parseFloat(input.getAttribute('min') || 0);
    this.max = labels.length ? labels.length - 1 : parseFloat(input.getAttribute('max') || 100);
    this.step = parseFloat(input.getAttribute('step')) || 1;
    this.angleOffset = parseFloat(input.getAttribute('data-angleOffset') || 0);
    this.angleRange = parseFloat(input.getAttribute('data-angleRange') || 360);
    this.value = this.min;

    var width = size('data-width'), height = size('data-height');
    this.element = document.createElement('div');
    this.element.className = 'knob';
    this.element.style.cssText = 'position:relative;display:inline-block;cursor:pointer;width:' + width + 'px;height:' + height + 'px;';
    this.element.innerHTML = '<div class="knob-dial" style="position:absolute;left:20%;top:20%;width:60%;height:60%;border-radius:50%;background:#444;border:2px solid #888;">' +
        '<div class="knob-pointer" style="position:absolute;left:calc(50% - 2px);top:0;width:4px;height:50%;background:coral;transform-origin:50% 100%;"></div></div><div class="scale"></div>';
    input.style.display = 'none';
    input.parentNode.insertBefore(this.element, input.nextSibling);

    var scale = this.element.querySelector('.scale');
    labels.forEach(function (label, index) {
        var angle = (knob.angleOffset + index * knob.angleRange / Math.max(labels.length - 1, 1)) * Math.PI / 180;
        var span = document.createElement('span');
        span.textContent = label;
        span.style.cssText = 'position:absolute;font-size:9px;color:#ccc;transform:translate(-50%,-50%);left:' + (50 + 45 * Math.sin(angle)) + '%;top:' + (50 - 45 * Math.cos(angle)) + '%;';
        scale.appendChild(span);
    });

    this.element.addEventListener('click', function (e) {
        var rect = knob.element.getBoundingClientRect();
        knob.turn(e.clientX < rect.left + rect.width / 2 ? -knob.step : knob.step);
    });
    this.element.addEventListener('wheel', function (e) {
        e.preventDefault();
        knob.turn(e.deltaY < 0 ? knob.step : -knob.step);
    });

    this.update(this.min);
}

// Sets the value (kept within min..max) and turns the pointer; only the user's turn fires the
// input's "change" event, so values shown from the simulator are not sent back.
Knob.prototype.update = function (value) {
    this.value = Math.min(this.max, Math.max(this.min, parseFloat(value) || 0));
    this.input.value = this.value;
    var angle = this.angleOffset + (this.value - this.min) / ((this.max - this.min) || 1) * this.angleRange;
    this.element.querySelector('.knob-pointer').style.transform = 'rotate(' + angle + 'deg)';
};

Knob.prototype.turn = function (step) {
    var before = this.value;
    this.update(this.value + step);
    if (this.value != before) this.input.dispatchEvent(new Event('change'));
};
