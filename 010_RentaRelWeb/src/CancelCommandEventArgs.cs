using System;

namespace RentaRel.Web
{
    /// <summary>
    /// A delegate type for hooking up CancelCommand event.
    /// </summary>
    public delegate void CancelCommandEventHandler(Object sender, CancelCommandEventArgs e);
}
