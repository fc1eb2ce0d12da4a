/*
 * A URL picker whose file dialog offers XML documents first, then all files.
 */
using System.Web.UI.Design;

namespace RentaRel.Web
{
  internal class XmlUrlEditor : UrlEditor
  {
    protected override string Filter
    {
      get
      {
        return "XML Documents|*.xml|All Files|*.*";
      }
    }
  }
}
