// A popup under an element of the grid: a content area and a footer of buttons. A click outside
// it, OK or Cancel closes it. The server applies every change at once, so both close alike.
function FroPopup(prefix, container, buttons, onButton, onClose) {
    var self = this;
    this.container = container;
    this.onClose = onClose;
    this.el = froMake(prefix, 'div', 'popup', null);
    this.content = froMake(prefix, 'div', 'popup-content', this.el);
    var footer = froMake(prefix, 'div', 'popup-footer', this.el);
    var titles = {
        selectAll: 'Select all', clearAll: 'Clear all', inverse: 'Inverse', showAvailable: 'Show available values only',
        up: 'Move up', down: 'Move down', ok: 'OK', cancel: 'Cancel'
    };
    function button(name, onClick) {
        var btn = froMake(prefix, 'div', 'popup-footer-btn pointer', footer);
        btn.title = titles[name];
        froMake(prefix, 'div', 'popup-footer-btn-icon popup-footer-' + name, btn);
        btn.onclick = onClick;
    }
    buttons.forEach(function (name) {
        button(name, function () { onButton(name); });
    });
    froMake(prefix, 'div', 'popup-footer-spacing', footer);
    button('ok', function () { self.close(true); });
    button('cancel', function () { self.close(true); });
    this.outside = function (e) {
        if (!self.el.contains(e.target) && !FroPopup.dragging)
            self.close(true);
    };
}

// Set while a drag is under way, so its closing click does not close the popup.
FroPopup.dragging = false;

FroPopup.prototype.show = function (anchor) {
    var a = anchor.getBoundingClientRect(), c = this.container.getBoundingClientRect();
    this.el.style.left = Math.max(0, a.left - c.left) + 'px';
    this.el.style.top = (a.bottom - c.top) + 'px';
    this.el.style.width = '220px';
    this.el.style.height = '260px';
    this.container.appendChild(this.el);
    this.el.classList.add('visible');
    document.addEventListener('click', this.outside, true);
};

FroPopup.prototype.close = function (notify) {
    document.removeEventListener('click', this.outside, true);
    if (this.el.parentNode)
        this.el.parentNode.removeChild(this.el);
    if (notify)
        this.onClose();
};
