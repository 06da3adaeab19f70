// Shows a provider tree ({isTreeLike, children:[{index, text, kind, state, expanded, children}]})
// in a popup's content. handlers: check(node, ctrlKey), expand(node), drag(event, node) or null.
function FroTreeContent(prefix, element, handlers) {
    this.prefix = prefix;
    this.element = element;
    this.handlers = handlers;
    this.focused = null;
}

FroTreeContent.prototype.setTree = function (tree) {
    this.element.innerHTML = '';
    if (tree.children[0])
        this.addNodes(tree.children, tree.isTreeLike, []);
};

FroTreeContent.prototype.addNodes = function (nodes, treeLike, lines) {
    var self = this, p = this.prefix, h = this.handlers;
    nodes.forEach(function (node, i) {
        var last = i === nodes.length - 1;
        var row = froMake(p, 'div', 'node', self.element);
        lines.forEach(function (line) {
            froMake(p, 'div', 'tree' + (line ? ' !line' : ''), row);
        });
        if (treeLike) {
            var hasChildren = node.children && node.children.length > 0;
            var mark = froMake(p, 'div', 'tree !' + (hasChildren ? (node.expanded ? 'minus' : 'plus') : 'leaf') + (last ? ' !end' : ''), row);
            if (hasChildren)
                mark.onclick = function () { h.expand(node); };
        }
        var kind = node.kind.indexOf('Radio') >= 0 ? 'radio' : node.kind.indexOf('Check') >= 0 ? 'checkbox' : null;
        if (kind) {
            var state = { Checked: 'checked', Unchecked: 'unchecked', Indeterminate: 'intermediate' }[node.state];
            var check = froMake(p, 'div', kind + ' !' + state + ' pointer', row);
            check.onclick = function (e) { h.check(node, e.ctrlKey); };
        }
        var text = froMake(p, 'div', 'content' + (self.focused === node.index ? ' !focused' : ''), row, node.text);
        text.onmousedown = function (e) {
            var old = self.element.querySelector('.focused');
            if (old)
                old.classList.remove('focused');
            text.classList.add('focused');
            self.focused = node.index;
            if (h.drag)
                h.drag(e, node);
        };
        if (treeLike && node.expanded && node.children)
            self.addNodes(node.children, treeLike, lines.concat([!last]));
    });
};
