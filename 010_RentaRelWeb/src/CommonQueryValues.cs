using System.Web;

namespace RentaRel.Web
{
    /// <summary>
    /// Values of the <see cref="CommonQueryKeys"/> in the query string of the current request.
    /// </summary>
    public static class CommonQueryValues
    {
        /// <summary>
        /// The URL to return to when the form closes, or null when the request carries none.
        /// </summary>
        public static string OnCloseUrl
        {
            get { return HttpContext.Current.Request.QueryString[CommonQueryKeys.OnCloseUrl]; }
        }
    }
}
