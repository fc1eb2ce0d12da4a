// Client functions of BoundLookup and PopupButton (embedded as RentaRel.Web.BoundLookup.js): show the lookup popup
// (an absolutely positioned div holding an iframe with the search page), hide it again, and open it while the user
// types into the lookup's text box.

function Biz_BoundLookup_TrimString(s) {
    return (s == null) ? "" : String(s).replace(/^\s+|\s+$/g, "");
}

// Top offset of the element in pixels; relativeToPage adds the offsets of all its offset parents.
function Biz_BoundLookup_GetElementTopOffset(id, relativeToPage) {
    var el = document.getElementById(id);
    var top = 0;
    while (el) {
        top += el.offsetTop;
        if (!relativeToPage) break;
        el = el.offsetParent;
    }
    return top;
}

// Left offset of the element in pixels; relativeToPage adds the offsets of all its offset parents.
function Biz_BoundLookup_GetElementLeftOffset(id, relativeToPage) {
    var el = document.getElementById(id);
    var left = 0;
    while (el) {
        left += el.offsetLeft;
        if (!relativeToPage) break;
        el = el.offsetParent;
    }
    return left;
}

// Opens the search page (the URL kept in the hidden box urlBoxId) in the popup's iframe at the given position. When
// the query keys are given, the current key (box valId) and text (box txtId) go along in the URL under them.
function Biz_BoundLookup_Display(valId, txtId, divId, frameId, urlBoxId, valKey, txtKey, top, left) {
    var url = document.getElementById(urlBoxId).value;
    var query = [];
    if (valKey) {
        query.push(encodeURIComponent(valKey) + "=" + encodeURIComponent(document.getElementById(valId).value));
    }
    if (txtKey) {
        query.push(encodeURIComponent(txtKey) + "=" + encodeURIComponent(Biz_BoundLookup_TrimString(document.getElementById(txtId).value)));
    }
    if (query.length > 0) {
        url += (url.indexOf("?") < 0 ? "?" : "&") + query.join("&");
    }

    var div = document.getElementById(divId);
    div.style.top = top + "px";
    div.style.left = left + "px";
    div.style.zIndex = "1000";
    div.style.visibility = "visible";
    document.getElementById(frameId).src = url;
}

// Hides the popup, unloads the search page and gives the focus back to the text box.
function Biz_BoundLookup_Hide(txtId, divId, frameId) {
    var div = document.getElementById(divId);
    div.style.visibility = "hidden";
    div.style.zIndex = "-1";
    document.getElementById(frameId).src = "about:blank";
    var txt = document.getElementById(txtId);
    if (txt && txt.focus && txt.style.display != "none") {
        try { txt.focus(); } catch (e) { }
    }
}

// onkeydown: remembers the text before the key takes effect, in the global variable oldTextVar.
function Biz_BoundLookup_InitOldText(el, oldTextVar) {
    window[oldTextVar] = el.value;
}

// onkeyup: when the text has changed, opens the popup (function displayFn) after delayMs of no typing once the text
// has at least minChars characters, and otherwise hides it (function hideFn). The pending timer is kept in the global
// variable timeoutVar.
function Biz_BoundLookup_AutoComplete(el, oldTextVar, displayFn, hideFn, minChars, timeoutVar, delayMs) {
    if (el.value == window[oldTextVar]) {
        return;
    }
    if (window[timeoutVar] != null) {
        clearTimeout(window[timeoutVar]);
        window[timeoutVar] = null;
    }
    if (Biz_BoundLookup_TrimString(el.value).length >= minChars) {
        window[timeoutVar] = setTimeout(function () { window[timeoutVar] = null; window[displayFn](); }, delayMs);
    } else {
        window[hideFn]();
    }
}
