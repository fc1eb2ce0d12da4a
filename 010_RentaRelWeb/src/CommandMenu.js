// Client functions of CommandMenu (embedded as RentaRel.Web.CommandMenu.js). The server writes, into three hidden text
// boxes, ";"-delimited lists of the client IDs of the menu items to disable and to hide, and the tooltips (the reasons)
// of the disabled ones in the same order; an asynchronous postback (the hidden button, clicked when a context menu is
// shown) may rewrite them. The lists name the items by "<menu id>n<number>", where the server numbers the items of a
// level first and then, group by group, the items below each group.

function Biz_CommandMenu_SplitList(boxId) {
    var box = boxId ? document.getElementById(boxId) : null;
    return box ? box.value.split(";") : [];
}

// The item elements of the menu by number. A menu that renders the ids "<menu id>n<number>" gives them directly;
// Mono's menu renders the link of each item with the id "<menu id>_<path>l" instead (path "1_0" is the first item
// below the second item), so there the server's numbering is replayed over the paths.
function Biz_CommandMenu_GetItems(menuId) {
    var items = [];
    if (document.getElementById(menuId + "n0")) {
        for (var i = 0; document.getElementById(menuId + "n" + i); i++) {
            items[i] = document.getElementById(menuId + "n" + i);
        }
        return items;
    }

    var root = { children: [] };
    var links = document.getElementsByTagName("a");
    var pattern = new RegExp("^" + menuId + "_([0-9_]+)l$");
    for (var k = 0; k < links.length; k++) {
        var match = pattern.exec(links[k].id);
        if (!match) continue;
        var node = root;
        var parts = match[1].split("_");
        for (var p = 0; p < parts.length; p++) {
            var index = parseInt(parts[p], 10);
            node = node.children[index] = node.children[index] || { children: [] };
        }
        node.el = links[k];
    }

    var number = function (group) {
        var c;
        for (c = 0; c < group.children.length; c++) {
            if (group.children[c]) items.push(group.children[c].el);
        }
        for (c = 0; c < group.children.length; c++) {
            if (group.children[c] && group.children[c].children.length > 0) number(group.children[c]);
        }
    };
    number(root);
    return items;
}

// Disables or enables a menu item: a disabled item keeps its text but loses its link and click handler.
function Biz_CommandMenu_SetEnabled(el, enabled, tooltip) {
    if (!enabled && !el.Biz_Disabled) {
        el.Biz_Disabled = true;
        el.Biz_Title = el.title;
        el.Biz_Href = el.getAttribute("href");
        el.Biz_OnClick = el.onclick;
        el.removeAttribute("href");
        el.onclick = function () { return false; };
        el.style.opacity = "0.5";
    } else if (enabled && el.Biz_Disabled) {
        el.Biz_Disabled = false;
        if (el.Biz_Title !== undefined) el.title = el.Biz_Title;
        if (el.Biz_Href) el.setAttribute("href", el.Biz_Href);
        el.onclick = el.Biz_OnClick || null;
        el.style.opacity = "";
    }
    if (!enabled && tooltip) {
        el.title = tooltip;
    }
}

// Applies the lists once. Listed items are disabled or hidden; items that an earlier call disabled or hid and that
// are no longer listed are enabled or shown again.
function Biz_CommandMenu_Apply(menuId, count, disabledBoxId, hiddenBoxId, tooltipsBoxId) {
    var disabled = Biz_CommandMenu_SplitList(disabledBoxId);
    var tooltips = Biz_CommandMenu_SplitList(tooltipsBoxId);
    var hidden = ";" + Biz_CommandMenu_SplitList(hiddenBoxId).join(";") + ";";
    var items = Biz_CommandMenu_GetItems(menuId);
    for (var i = 0; i < count; i++) {
        var el = items[i];
        if (!el) continue;
        var itemId = menuId + "n" + i;
        var pos = -1;
        for (var j = 0; j < disabled.length; j++) {
            if (disabled[j] == itemId) { pos = j; break; }
        }
        Biz_CommandMenu_SetEnabled(el, pos < 0, pos >= 0 ? tooltips[pos] : null);
        if (hidden.indexOf(";" + itemId + ";") >= 0) {
            el.Biz_Hidden = true;
            el.style.display = "none";
        } else if (el.Biz_Hidden) {
            el.Biz_Hidden = false;
            el.style.display = "";
        }
    }
}

// Applies the lists now and again every half second, so the menu follows the selection.
function Biz_CommandMenu_MonitorInIntervals(menuId, count, disabledBoxId, hiddenBoxId, tooltipsBoxId) {
    var apply = function () { Biz_CommandMenu_Apply(menuId, count, disabledBoxId, hiddenBoxId, tooltipsBoxId); };
    apply();
    setInterval(apply, 500);
}

// Shows the context menu at the mouse position. With asyncPostBack the hidden button is clicked first, so that an
// asynchronous postback refreshes the lists, which are applied every half second while the menu is open. A click
// elsewhere hides the menu again.
function Biz_CommandMenu_Show(evt, menuId, asyncBtnId, count, disabledBoxId, hiddenBoxId, tooltipsBoxId, asyncPostBack) {
    evt = evt || window.event;
    var menu = document.getElementById(menuId);
    var scrollLeft = document.documentElement.scrollLeft || document.body.scrollLeft;
    var scrollTop = document.documentElement.scrollTop || document.body.scrollTop;
    menu.style.left = (evt.clientX + scrollLeft) + "px";
    menu.style.top = (evt.clientY + scrollTop) + "px";
    menu.style.visibility = "visible";

    if (asyncPostBack && asyncBtnId) {
        document.getElementById(asyncBtnId).click();
    }
    var apply = function () { Biz_CommandMenu_Apply(menuId, count, disabledBoxId, hiddenBoxId, tooltipsBoxId); };
    apply();
    var timer = setInterval(apply, 500);

    var hide = function () {
        menu.style.visibility = "hidden";
        clearInterval(timer);
        if (document.removeEventListener) document.removeEventListener("click", hide, false);
    };
    // The click that opened the menu is still on its way up; the handler is attached after it.
    setTimeout(function () { if (document.addEventListener) document.addEventListener("click", hide, false); }, 0);
    if (evt.stopPropagation) evt.stopPropagation();
    return false;
}

// Enables and shows all items of the menu.
function Biz_CommandMenu_EnableAll(menuId, count) {
    var items = Biz_CommandMenu_GetItems(menuId);
    for (var i = 0; i < count; i++) {
        var el = items[i];
        if (!el) continue;
        Biz_CommandMenu_SetEnabled(el, true, null);
        el.Biz_Hidden = false;
        el.style.display = "";
    }
}
