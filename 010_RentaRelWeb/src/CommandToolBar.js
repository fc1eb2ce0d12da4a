// Client functions of CommandToolBar (embedded as RentaRel.Web.CommandToolBar.js). The server writes, into three hidden
// text boxes, ";"-delimited lists of the client IDs of the buttons to disable and to hide, and the tooltips (the
// reasons) of the disabled ones in the same order; an asynchronous postback may rewrite them at any time. The buttons
// of a toolbar have the client IDs <toolbar id>_n0 ... _n<count - 1>.

function Biz_CommandToolBar_SplitList(boxId) {
    var box = document.getElementById(boxId);
    return box ? box.value.split(";") : [];
}

// Disables or enables a button; elements that are no form controls (template buttons) lose their click handler
// while disabled.
function Biz_CommandToolBar_SetEnabled(el, enabled, tooltip) {
    var isFormControl = el.tagName == "INPUT" || el.tagName == "BUTTON";
    if (!enabled && !el.Biz_Disabled) {
        el.Biz_Disabled = true;
        el.Biz_Title = el.title;
        el.disabled = true;
        el.setAttribute("disabled", "disabled");
        if (!isFormControl) {
            el.Biz_OnClick = el.onclick;
            el.onclick = function () { return false; };
        }
    } else if (enabled && el.Biz_Disabled) {
        el.Biz_Disabled = false;
        if (el.Biz_Title !== undefined) el.title = el.Biz_Title;
        el.disabled = false;
        el.removeAttribute("disabled");
        if (!isFormControl && el.Biz_OnClick !== undefined) {
            el.onclick = el.Biz_OnClick;
        }
    }
    if (!enabled && tooltip) {
        el.title = tooltip;
    }
}

// Applies the lists once. Listed buttons are disabled or hidden; buttons that an earlier call disabled or hid and
// that are no longer listed are enabled or shown again. Buttons the server rendered disabled stay so.
function Biz_CommandToolBar_Apply(prefix, count, disabledBoxId, hiddenBoxId, tooltipsBoxId) {
    var disabled = Biz_CommandToolBar_SplitList(disabledBoxId);
    var tooltips = Biz_CommandToolBar_SplitList(tooltipsBoxId);
    var hidden = ";" + Biz_CommandToolBar_SplitList(hiddenBoxId).join(";") + ";";
    for (var i = 0; i < count; i++) {
        var el = document.getElementById(prefix + i);
        if (!el) continue;
        var pos = -1;
        for (var j = 0; j < disabled.length; j++) {
            if (disabled[j] == el.id) { pos = j; break; }
        }
        Biz_CommandToolBar_SetEnabled(el, pos < 0, pos >= 0 ? tooltips[pos] : null);
        if (hidden.indexOf(";" + el.id + ";") >= 0) {
            el.Biz_Hidden = true;
            el.style.display = "none";
        } else if (el.Biz_Hidden) {
            el.Biz_Hidden = false;
            el.style.display = "";
        }
    }
}

// Applies the lists now and again every half second, so the toolbar follows the selection.
function Biz_CommandToolBar_MonitorInIntervals(id, count, disabledBoxId, hiddenBoxId, tooltipsBoxId) {
    var apply = function () { Biz_CommandToolBar_Apply(id + "_n", count, disabledBoxId, hiddenBoxId, tooltipsBoxId); };
    apply();
    setInterval(apply, 500);
}

// Enables and shows all buttons of the toolbar.
function Biz_CommandToolBar_EnableAll(id, count) {
    for (var i = 0; i < count; i++) {
        var el = document.getElementById(id + "_n" + i);
        if (!el) continue;
        el.Biz_Disabled = true;
        Biz_CommandToolBar_SetEnabled(el, true, null);
        el.Biz_Hidden = false;
        el.style.display = "";
    }
}
