// Requests to the grid routes and what both grids share: the body render, data load, errors,
// popups over the tree providers, and the keep-alive touch.

// POSTs the fields of form (url-encoded) and calls done(status, responseText).
function froPost(url, form, done) {
    var xhr = new XMLHttpRequest();
    xhr.open('POST', url, true);
    xhr.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    xhr.onreadystatechange = function () {
        if (xhr.readyState === 4 && done)
            done(xhr.status, xhr.responseText);
    };
    var parts = [];
    for (var key in form)
        if (form.hasOwnProperty(key))
            parts.push(encodeURIComponent(key) + '=' + encodeURIComponent(form[key]));
    xhr.send(parts.join('&'));
}

// Creates an element whose classes are the given names with the grid prefix; a name that starts
// with "!" is a state class and goes in without it: "item !pressed" gives "P-item pressed".
function froMake(prefix, tag, classes, parent, text) {
    var el = document.createElement(tag);
    el.className = classes.split(' ').map(function (c) {
        return c.charAt(0) === '!' ? c.substring(1) : prefix + '-' + c;
    }).join(' ');
    if (text !== undefined)
        el.appendChild(document.createTextNode(text));
    if (parent)
        parent.appendChild(el);
    return el;
}

// The images are blank placeholders: this style draws the marks they stand for as text.
function froAddMarks(p) {
    var css = [
        '.P-util-button,.P-tree.plus,.P-tree.minus,.P-checkbox,.P-radio{box-sizing:border-box;border:1px solid #8a8a8a;background-color:#fff}',
        '.P-util-button,.P-util-image,.P-tree,.P-checkbox,.P-radio{font:bold 9px/7px monospace;text-align:center;color:#333}',
        '.P-checkbox,.P-radio{font-size:11px;line-height:12px}.P-radio{border-radius:50%}',
        '.P-tree{line-height:18px}.P-tree.plus,.P-tree.minus{width:11px;height:11px;margin:3px;line-height:9px}',
        '.P-btn-expanded:after,.P-tree.minus:after{content:"-"}.P-btn-collapsed:after,.P-tree.plus:after{content:"+"}',
        '.P-btn-group-expanded:after{content:"<"}.P-btn-group-collapsed:after{content:">"}',
        '.P-util-sort-up:after{content:"\\25B2"}.P-util-sort-down:after{content:"\\25BC"}',
        '.P-util-drop:after{content:"\\25BE";font-size:12px}.P-util-drop.filtered{color:#c00}',
        '.P-checkbox.checked:after,.P-radio.checked:after{content:"\\2713"}.P-checkbox.intermediate:after{content:"\\25A0"}',
        '.P-popup-footer-btn-icon{font:12px/12px sans-serif;text-align:center}',
        '.P-popup-footer-selectAll:after{content:"\\2611"}.P-popup-footer-clearAll:after{content:"\\2610"}',
        '.P-popup-footer-inverse:after{content:"\\21C4"}.P-popup-footer-ok:after{content:"\\2713"}',
        '.P-popup-footer-cancel:after{content:"\\2715"}.P-popup-footer-up:after{content:"\\2191"}',
        '.P-popup-footer-down:after{content:"\\2193"}.P-popup-footer-showAvailable:after{content:"\\25D0"}',
        '.P-toolbar-item:after{position:absolute;left:0;top:0;width:100%;line-height:40px;text-align:center;font-size:20px;color:#555}',
        '.P-toolbar-item:first-child:after{content:"\\27F3"}.P-toolbar-item:nth-child(2):after{content:"\\2913"}',
        '.P-grid{font-size:12px}.P-item{height:20px}.P-popup{font-size:12px}'
    ].join('\n').replace(/\.P-/g, '.' + p + '-');
    var style = document.createElement('style');
    style.appendChild(document.createTextNode(css));
    document.head.appendChild(style);
}

// Base of SliceGrid and CubeGrid: controller is "slicegrid" or "cubegrid".
function FroGrid(base, id, controller) {
    var self = this;
    this.base = base;
    this.id = id;
    this.controller = controller;
    this.P = 'fro' + id;
    this.popup = null;
    froAddMarks(this.P);
    // Keeps the grid in the server's cache (CacheDuration is in minutes).
    setInterval(function () { froPost(self.url(controller + '.touch'), {}); }, 60000);
}

FroGrid.prototype.url = function (route, query) {
    var result = this.base + '/' + route + '?gridId=' + encodeURIComponent(this.id);
    for (var key in query)
        if (query.hasOwnProperty(key))
            result += '&' + key + '=' + encodeURIComponent(query[key]);
    return result;
};

FroGrid.prototype.el = function (name) {
    return document.querySelector('.' + this.P + '-' + name);
};

FroGrid.prototype.make = function (tag, classes, parent, text) {
    return froMake(this.P, tag, classes, parent, text);
};

FroGrid.prototype.spinner = function (show) {
    var spinner = this.el('spinner');
    if (spinner)
        spinner.style.display = show ? '' : 'none';
};

FroGrid.prototype.showError = function (message, response) {
    var body = this.el('body');
    body.innerHTML = '';
    var box = this.make('div', 'error-container', body);
    this.make('div', 'error-text', box, message);
    this.make('pre', 'error-response', box, response || '');
};

// POSTs form to route and hands the "data" of a successful JSON answer to onData.
FroGrid.prototype.post = function (route, query, form, onData) {
    var self = this;
    this.spinner(true);
    froPost(this.url(route, query), form || {}, function (status, text) {
        self.spinner(false);
        var json = null;
        try { json = JSON.parse(text); } catch (e) { }
        if (status !== 200 || !json || !json.success)
            self.showError(json && json.message ? json.message : 'Request failed: ' + status, text);
        else
            onData(json.data);
    });
};

FroGrid.prototype.renderBody = function () {
    var self = this;
    this.closePopup(false);
    this.spinner(true);
    froPost(this.url(this.controller + '.render', { renderBody: 'yes' }), {}, function (status, text) {
        if (status !== 200) {
            self.spinner(false);
            self.showError('Render failed: ' + status, text);
            return;
        }
        self.el('container').outerHTML = text;
        self.loadData();
    });
};

FroGrid.prototype.reload = function () {
    this.renderBody();
};

FroGrid.prototype.dataForm = function () {
    return {};
};

FroGrid.prototype.loadData = function () {
    var self = this;
    this.post(this.controller + '.getData', null, this.dataForm(), function (data) { self.build(data); });
};

// Opens a popup under anchor over the tree that route installs as the grid's active provider.
// buttons: footer buttons before OK/Cancel; drag: called with (event, node) on a node's text.
FroGrid.prototype.openPopup = function (route, form, anchor, buttons, drag) {
    var self = this;
    this.closePopup(false);
    this.post(route, null, form, function (tree) {
        var calls = { selectAll: 'selectAll', clearAll: 'clearAll', inverse: 'inverse', showAvailable: 'turnShowAvailable', up: 'moveUp', down: 'moveDown' };
        var popup = new FroPopup(self.P, self.el('container'), buttons, function (name) {
            var focused = content.focused;
            if (name === 'up' || name === 'down') {
                if (focused === null)
                    return;
                var next = focused + (name === 'up' ? -1 : 1);
                if (next >= 0 && next < content.element.children.length)
                    content.focused = next;
            }
            self.provider(calls[name], { index: focused });
        }, function () {
            self.popup = null;
            self.loadData();
        });
        var content = new FroTreeContent(self.P, popup.content, {
            // A radio is only ever checked; Ctrl leaves a check box the single checked one.
            check: function (node, ctrl) {
                var radio = node.kind.indexOf('Radio') >= 0;
                self.provider('setState', ctrl && !radio ? { index: node.index, forceSingleCheck: 'true' }
                    : { index: node.index, state: radio || node.state !== 'Checked' ? 'Checked' : 'Unchecked' });
            },
            expand: function (node) {
                self.provider('setExpanded', { index: node.index, expanded: node.expanded ? 'false' : 'true' });
            },
            drag: drag
        });
        self.popup = popup;
        self.tree = content;
        content.setTree(tree);
        popup.show(anchor);
    });
};

FroGrid.prototype.provider = function (call, form) {
    var self = this;
    this.post('provider.' + call, null, form, function (tree) { self.tree.setTree(tree); });
};

FroGrid.prototype.closePopup = function (reload) {
    if (this.popup)
        this.popup.close(reload);
};
