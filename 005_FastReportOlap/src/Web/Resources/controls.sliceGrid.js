// The client of a WebSliceGrid: filters, fields button and axis items, the two header tables and
// the cells; sort, expand/collapse, drag of fields, and the field, measures and fields popups.
function SliceGrid(base, id) {
    FroGrid.call(this, base, id, 'slicegrid');
}

SliceGrid.prototype = Object.create(FroGrid.prototype);

SliceGrid.CellWidth = 80;
SliceGrid.LevelWidth = 110;
SliceGrid.RowHeight = 20;

SliceGrid.prototype.build = function (data) {
    var self = this, grid = this.el('grid');
    var yWidth = Math.max(1, data.yAxis.visibleLevelsCount) * SliceGrid.LevelWidth;
    grid.innerHTML = '';

    this.items(this.make('div', 'row', grid), 'filters', data.filters.fields).style.flex = '1';

    var row = this.make('div', 'row', grid);
    var fields = this.make('div', 'item fields fixed-width', row);
    fields.style.width = yWidth + 'px';
    this.make('div', 'item-caption', fields, 'Fields');
    this.make('div', 'util-image util-drop', this.make('div', 'item-button', fields));
    fields.onclick = function () {
        self.openPopup('provider.getFieldsPopup', {}, fields, [], function (e, node) {
            self.drag(e, { containerType: 'provider', index: node.index }, node.text);
        });
    };
    this.items(row, 'xaxis', data.xAxis.fields).style.flex = '1';

    row = this.make('div', 'row', grid);
    var yItems = this.items(row, 'yaxis', data.yAxis.fields);
    yItems.style.width = yWidth + 'px';
    yItems.style.alignItems = 'flex-end';
    var xHeader = this.make('div', 'fixed-width', row);
    xHeader.style.cssText = 'flex:1;min-width:0';
    xHeader.appendChild(this.axis(data.xAxis, true));

    row = this.make('div', 'row', grid);
    var yHeader = this.make('div', 'fixed-width', row);
    yHeader.style.width = yWidth + 'px';
    yHeader.appendChild(this.axis(data.yAxis, false));
    var cells = this.make('div', 'cells', row);
    cells.style.cssText = 'flex:1;min-width:0';
    data.cells.forEach(function (line) {
        var r = self.make('div', 'row', cells);
        line.forEach(function (cell) {
            var c = self.make('div', 'cell' + (cell.isTotal ? ' cell-total' : ''), r, cell.text);
            c.style.width = SliceGrid.CellWidth + 'px';
            c.style.height = SliceGrid.RowHeight + 'px';
            c.style.textAlign = cell.alignment.toLowerCase();
        });
    });
    cells.onscroll = function () {
        xHeader.scrollLeft = cells.scrollLeft;
        yHeader.scrollTop = cells.scrollTop;
    };
};

// One items zone (xaxis, yaxis or filters): a click on a caption turns the sort, the button opens
// the values or measures popup, and a caption can be dragged.
SliceGrid.prototype.items = function (parent, zone, fields) {
    var self = this, box = this.make('div', 'items', parent);
    box.setAttribute('data-zone', zone);
    fields.forEach(function (field, index) {
        var item = self.make('div', 'item' + (field.isMeasures ? ' measures' : ''), box);
        item.style.width = field.captionWidth + 'px';
        if (!field.isMeasures && field.sortDirection !== 'None')
            self.make('div', 'util-image util-sort-' + (field.sortDirection === 'Ascending' ? 'up' : 'down'), item);
        var caption = self.make('div', 'item-caption' + (field.filtered ? ' !filtered' : ''), item, field.caption);
        var button = self.make('div', 'item-button', item);
        self.make('div', 'util-image util-drop' + (field.filtered ? ' !filtered' : ''), button);
        button.onclick = function () {
            self.openPopup('provider.getFieldPopup', { containerType: zone, index: index }, button,
                field.isMeasures ? ['up', 'down'] : ['selectAll', 'clearAll', 'inverse', 'showAvailable']);
        };
        caption.onmousedown = function (e) {
            self.drag(e, { containerType: zone, index: index }, field.caption, function () {
                self.action('items', 'set-sort-direction', { containerType: zone, index: index,
                    sortDirection: field.sortDirection === 'Ascending' ? 'Descending' : 'Ascending' });
            });
        };
    });
    return box;
};

// A header table; rect.level is the row on X and the column on Y, rect.cell the other way round.
SliceGrid.prototype.axis = function (axis, isX) {
    var self = this, starts = {}, rows = 0, cols = 0, taken = {};
    var table = this.make('table', 'axis');
    axis.cells.forEach(function (h) {
        var s = isX ? { r: h.rect.level, c: h.rect.cell, rs: h.rect.sizeLevel, cs: h.rect.sizeCell }
            : { r: h.rect.cell, c: h.rect.level, rs: h.rect.sizeCell, cs: h.rect.sizeLevel };
        s.h = h;
        starts[s.r + ',' + s.c] = s;
        rows = Math.max(rows, s.r + s.rs);
        cols = Math.max(cols, s.c + s.cs);
    });
    var width = isX ? SliceGrid.CellWidth : SliceGrid.LevelWidth;
    for (var r = 0; r < rows; r++) {
        var tr = table.insertRow(-1);
        for (var c = 0; c < cols; c++) {
            if (taken[r + ',' + c])
                continue;
            var s = starts[r + ',' + c] || { r: r, c: c, rs: 1, cs: 1 };
            for (var i = 0; i < s.rs; i++)
                for (var j = 0; j < s.cs; j++)
                    taken[(r + i) + ',' + (c + j)] = true;
            var td = tr.insertCell(-1);
            td.rowSpan = s.rs;
            td.colSpan = s.cs;
            var box = this.make('div', 'axis-cell', td);
            box.style.width = (s.cs * width - 1) + 'px';
            box.style.height = (s.rs * SliceGrid.RowHeight - 1) + 'px';
            if (s.h)
                this.header(box, s.h, isX);
        }
    }
    return table;
};

SliceGrid.prototype.header = function (box, h, isX) {
    var self = this, p = h.properties, axis = isX ? 'x' : 'y';
    if (p & 3) {
        var collapsed = (p & 2) !== 0;
        var button = this.make('div', 'util-button btn-' + (collapsed ? 'collapsed' : 'expanded'), box);
        button.onclick = function (e) {
            var level = (p & 64) ? -1 : h.rect.level;
            if (e.ctrlKey)
                self.action('axis', collapsed ? 'expand-level' : 'collapse-level', { axis: axis, levelIndex: level });
            else
                self.action('axis', collapsed ? 'expand' : 'collapse',
                    { axis: axis, levelIndex: level, nodeIndex: h.nodeIndex, measureIndex: h.measureIndex });
        };
    }
    if (p & 48) {
        var group = this.make('div', 'util-button btn-group-' + ((p & 16) ? 'expanded' : 'collapsed'), box);
        group.onclick = function () {
            self.action('axis', (p & 16) ? 'collapse-group' : 'expand-group',
                { axis: axis, levelIndex: h.rect.level, nodeIndex: h.nodeIndex, measureIndex: h.measureIndex });
        };
    }
    this.make('span', 'pointer', box, h.text);
};

SliceGrid.prototype.action = function (group, action, form) {
    var self = this;
    this.post('slicegrid.action', { group: group, action: action }, form, function (data) { self.build(data); });
};

// Follows a press on a field: without a move it is a click (onClick); else the field is dropped on
// an items zone (at the position under the mouse), on the Fields button or popup (removed), or on
// the cells (a new measure).
SliceGrid.prototype.drag = function (e, source, text, onClick) {
    if (e.button !== 0)
        return;
    e.preventDefault();
    var self = this, x0 = e.clientX, y0 = e.clientY, ghost = null;
    function move(ev) {
        if (!ghost && Math.abs(ev.clientX - x0) + Math.abs(ev.clientY - y0) < 5)
            return;
        if (!ghost) {
            ghost = self.make('div', 'item !pressed', document.body, text);
            ghost.style.cssText = 'position:fixed;pointer-events:none;z-index:100;padding:2px 6px';
            FroPopup.dragging = true;
        }
        ghost.style.left = (ev.clientX + 8) + 'px';
        ghost.style.top = (ev.clientY + 8) + 'px';
    }
    function up(ev) {
        document.removeEventListener('mousemove', move);
        document.removeEventListener('mouseup', up);
        if (!ghost) {
            if (onClick)
                onClick();
            return;
        }
        document.body.removeChild(ghost);
        setTimeout(function () { FroPopup.dragging = false; }, 0);
        var target = self.dropTarget(ev.clientX, ev.clientY);
        if (target)
            self.action('drag', 'drop', {
                'source.containerType': source.containerType, 'source.index': source.index,
                'target.containerType': target.type, 'target.index': target.index
            });
    }
    document.addEventListener('mousemove', move);
    document.addEventListener('mouseup', up);
};

SliceGrid.prototype.dropTarget = function (x, y) {
    var P = this.P, el = document.elementFromPoint(x, y);
    if (!el || !this.el('container').contains(el))
        return null;
    var zone = el.closest('.' + P + '-items');
    if (zone) {
        var index = 0;
        for (var i = 0; i < zone.children.length; i++) {
            var r = zone.children[i].getBoundingClientRect();
            if (x > r.left + r.width / 2)
                index = i + 1;
        }
        return { type: zone.getAttribute('data-zone'), index: index };
    }
    if (el.closest('.' + P + '-fields') || el.closest('.' + P + '-popup'))
        return { type: 'fields', index: -1 };
    if (el.closest('.' + P + '-cells'))
        return { type: 'data', index: -1 };
    return null;
};
