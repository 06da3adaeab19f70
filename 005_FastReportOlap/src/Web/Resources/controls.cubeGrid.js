// The client of a WebCubeGrid: the records page by page, a click on a column header turns its
// sort (Shift adds it as a further key), and the header button opens the column's value filter.
function CubeGrid(base, id) {
    FroGrid.call(this, base, id, 'cubegrid');
    this.start = 0;
}

CubeGrid.prototype = Object.create(FroGrid.prototype);

CubeGrid.prototype.dataForm = function () {
    return { start: this.start };
};

CubeGrid.prototype.build = function (data) {
    var self = this, grid = this.el('grid'), columns = [];
    if (data.start > 0 && data.start >= data.rowCount) {
        this.start = 0;
        this.loadData();
        return;
    }
    grid.innerHTML = '';
    data.columns.forEach(function (column, index) {
        if (column.visible)
            columns.push({ column: column, index: index, width: (column.width > 0 ? column.width : 100) + 'px' });
    });

    var header = this.make('div', 'row', grid);
    columns.forEach(function (col) {
        var column = col.column, item = self.make('div', 'item', header);
        item.style.width = col.width;
        if (column.sortIndex >= 0)
            self.make('div', 'util-image util-sort-' + (column.sortDirection === 'Descending' ? 'down' : 'up'), item);
        var caption = self.make('div', 'item-caption pointer' + (column.filtered ? ' !filtered' : ''), item,
            column.caption + (column.sortIndex > 0 ? ' (' + (column.sortIndex + 1) + ')' : ''));
        caption.onclick = function (e) {
            self.post('cubegrid.action', { group: 'columns', action: 'turn-sort' },
                { index: col.index, add: e.shiftKey ? 'true' : 'false', start: self.start },
                function (d) { self.build(d); });
        };
        if (data.hasFilteringSupport) {
            var button = self.make('div', 'item-button', item);
            self.make('div', 'util-image util-drop' + (column.filtered ? ' !filtered' : ''), button);
            button.onclick = function () {
                self.openPopup('provider.getCubeFilterPopup', { index: col.index }, button,
                    ['selectAll', 'clearAll', 'inverse', 'showAvailable']);
            };
        }
    });

    var cells = this.make('div', 'cells', grid);
    data.cells.forEach(function (line) {
        var r = self.make('div', 'row', cells);
        line.forEach(function (text, j) {
            var c = self.make('div', 'cell', r, text);
            c.style.width = columns[j].width;
            c.style.height = '20px';
            c.style.textAlign = columns[j].column.alignment.toLowerCase();
        });
    });

    if (data.pageSize > 0) {
        var pager = this.make('div', 'row', grid), last = Math.max(0, Math.floor((data.rowCount - 1) / data.pageSize) * data.pageSize);
        pager.style.padding = '4px';
        var go = function (label, start) {
            var link = self.make('span', 'pointer' + (start === data.start ? ' disabled' : ''), pager, label);
            link.style.padding = '0 8px';
            link.onclick = function () {
                self.start = start;
                self.loadData();
            };
        };
        go('\u00AB First', 0);
        go('\u2039 Prev', Math.max(0, data.start - data.pageSize));
        this.make('span', 'page', pager, 'Records ' + (data.rowCount ? data.start + 1 : 0) + '\u2013' + data.limit + ' of ' + data.rowCount);
        go('Next \u203A', Math.min(last, data.start + data.pageSize));
        go('Last \u00BB', last);
    }
};
