using System;
using System.Text;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Globalization;

namespace RentaRel.Web
{
  /// <summary>
  /// String resource manager for calendar control in bulk texts.
  /// </summary>
  public class BoundCalendarTextSource : IBoundCalendarTextSource
  {
    /// <summary>
    /// Gets the function that returns a reference to
    /// <see cref="ITextSource"/> of the object.
    /// </summary>
    /// <remarks>
    /// This is a static member and it impacts all instances
    /// of the <see cref="BoundCalendarTextSource"/> object that do not
    /// have the <see cref="TextSource"/> property set explicitly
    /// upon the time of invocation.
    /// </remarks>
    public static readonly Function<ITextSource> GetDefaultTextSource;

    /// <summary>
    /// Default prefix used for text keys.
    /// </summary>
    public static readonly string DefaultKeyPrefix;

    /// <summary>
    /// Gets the function that returns <see cref="CultureInfo"/>
    /// of the message source for the current user.
    /// </summary>
    public static readonly Function<CultureInfo> GetUiCulture;

    static BoundCalendarTextSource()
    {
      // A missing or empty setting falls back to "BoundCalendar_". For example, ClearDateText is
      // then looked up as "BoundCalendar_ClearDateText".
      DefaultKeyPrefix = ConfigurationManager.AppSettings["RentaRel.Web.BoundCalendarTextSource.DefaultKeyPrefix"];

      if (String.IsNullOrEmpty(DefaultKeyPrefix))
      {
        DefaultKeyPrefix = "BoundCalendar_";
      }

      // Both delegates fall back to the CommonGetters methods when not configured, so after
      // initialization they are not null unless those fallbacks are.
      GetDefaultTextSource = ReflectionUtil
        .TryCreateDelegateFromAppSettings<Function<ITextSource>>("RentaRel.Web.BoundCalendarTextSource.GetDefaultTextSourceMethodAssembly",
             "RentaRel.Web.BoundCalendarTextSource.GetDefaultTextSourceMethodClass",
             "RentaRel.Web.BoundCalendarTextSource.GetDefaultTextSourceMethodName");
      if (GetDefaultTextSource == null)
        GetDefaultTextSource = CommonGetters.GetMessageSource;

      GetUiCulture = ReflectionUtil
        .TryCreateDelegateFromAppSettings<Function<CultureInfo>>("RentaRel.Web.BoundCalendarTextSource.GetUiCultureAssembly",
             "RentaRel.Web.BoundCalendarTextSource.GetUiCultureClass",
             "RentaRel.Web.BoundCalendarTextSource.GetUiCultureMethodName");
      if (GetUiCulture == null)
        GetUiCulture = CommonGetters.GetUiCulture;
    }

    private ITextSource textSource;
    private string keyPrefix;

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public BoundCalendarTextSource()
    {
      // Without a text source, the source is resolved lazily through GetDefaultTextSource on first
      // access.
      keyPrefix = DefaultKeyPrefix;
    }

    /// <summary>
    /// Initializes a new instance of <see cref="BoundCalendarTextSource"/> class using the
    /// given <see cref="ITextSource"/> to retrieve texts.
    /// </summary>
    /// <param name="textSource">
    /// <see cref="ITextSource"/> to use for resolving text keys.
    /// </param>
    public BoundCalendarTextSource(ITextSource textSource)
    {
      if (textSource == null)
      {
        throw new ArgumentNullException("textSource", "textSource may not be a null reference.");
      }

      this.textSource = textSource;
      this.keyPrefix = DefaultKeyPrefix;
    }

    /// <summary>
    /// Initializes a new instance of <see cref="BoundCalendarTextSource"/> class using the
    /// given <see cref="ITextSource"/> to retrieve texts and the given key prefix.
    /// </summary>
    /// <param name="textSource">
    /// <see cref="ITextSource"/> to use for resolving text keys.
    /// </param>
    /// <param name="keyPrefix">
    /// Perfix to be used to resolve text keys used by the calendar.
    /// </param>
    public BoundCalendarTextSource(ITextSource textSource, string keyPrefix)
    {
      if (textSource == null)
      {
        throw new ArgumentNullException("textSource", "textSource may not be a null reference.");
      }

      this.textSource = textSource;
      // Unlike the other constructors, this accepts null, which means keys are used without any
      // prefix.
      this.keyPrefix = keyPrefix;
    }

    private string GetProperty(string property)
    {
      // Only null skips the prefix; an empty prefix formats to the same bare key.
      if (KeyPrefix != null)
      {
        // The culture is resolved per lookup, so texts follow the current user and are not cached
        // on the instance.
        return TextSource.GetString(String.Format("{0}{1}", KeyPrefix, property), GetCulture());
      }

      return TextSource.GetString(property, GetCulture());
    }

    private static CultureInfo GetCulture()
    {
      if (GetUiCulture != null)
      {
        return GetUiCulture();
      }

      return Thread.CurrentThread.CurrentUICulture;
    }

    private void EnsureTextSource()
    {
      if (textSource == null)
      {
        if (GetDefaultTextSource == null)
        {
          throw new InvalidOperationException("GetDefaultTextSource delegate is not configured in application's configuration file.");
        }

        // The default source is fetched once per instance and then reused for all later lookups.
        textSource = GetDefaultTextSource();
      }
    }

    #region IBoundCalendarTextSource Members

    /// <summary>
    /// Gets or sets <see cref="ITextSource"/> that is used by
    /// this instance to resolve text keys.
    /// </summary>
    public ITextSource TextSource
    {
      get
      {
        EnsureTextSource();
        return textSource;

      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value", "value may not be a null reference.");
        }

        textSource = value;
      }
    }

    /// <summary>
    /// Gets or sets a key prefix used when resolving text keys.
    /// </summary>
    public string KeyPrefix
    {
      get
      {
        return keyPrefix;
      }
      set
      {
        keyPrefix = value;
      }
    }

    /// <summary>
    /// Gets the text used for clearing date from a control.
    /// </summary>
    public string ClearDateText
    {
      get { return GetProperty("ClearDateText"); }
    }

    /// <summary>
    /// Gets the text used for selecting today's date from a control.
    /// </summary>
    public string GoToTodayText
    {
      get { return GetProperty("GoToTodayText"); }
    }

    /// <summary>
    /// Gets the text used applying selected year and month to a control.
    /// </summary>
    public string MonthYearApplyText
    {
      get { return GetProperty("MonthYearApplyText"); }
    }

    /// <summary>
    /// Gets the text used cancelling year and month selection to a control.
    /// </summary>
    public string MonthYearCancelText
    {
      get { return GetProperty("MonthYearCancelText"); }
    }

    /// <summary>
    /// Gets the text used for a caption of a nullable checkbox.
    /// </summary>
    public string NullableLabelText
    {
      get { return GetProperty("NullableLabelText"); }
    }

    #endregion
  }
}
