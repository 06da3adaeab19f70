// Element.matches and Element.closest for browsers that lack them (IE 11).
if (!Element.prototype.matches)
    Element.prototype.matches = Element.prototype.msMatchesSelector || Element.prototype.webkitMatchesSelector;

if (!Element.prototype.closest)
    Element.prototype.closest = function (selector) {
        var el = this;
        while (el && el.nodeType === 1) {
            if (el.matches(selector))
                return el;
            el = el.parentNode;
        }
        return null;
    };
