/*
 * Provides one shared, stateless search-view text source that supplies no record count format.
 */
namespace RentaRel.Web
{
  internal class NullSearchViewTextSource : ISearchViewTextSource
  {
    /// <summary>
    /// Private so that the shared static instance is the only one.
    /// </summary>
    private NullSearchViewTextSource()
    {
    }

    public static NullSearchViewTextSource GetInstance()
    {
      return instance;
    }

    public string RecordCountFormat
    {
      get
      {
        return null;
      }
    }

    private static NullSearchViewTextSource instance = new NullSearchViewTextSource();
  }
}
