using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
  /// <summary>
  /// Factory class to retrieve a calendar text source that can be used by
  /// <see cref="BoundCalendar"/>s to retrieve texts.
  /// </summary>
  internal static class BoundCalendarTextSourceFactory
  {
    /// <summary>
    /// Both settings are read once when the type initializes; configuration changes need an
    /// application restart.
    /// </summary>
    private static readonly string TextSourceAssembly  = ConfigurationManager.AppSettings["RentaRel.Web.BoundCalendar.TextSourceAssembly"];
    private static readonly string TextSourceClass     = ConfigurationManager.AppSettings["RentaRel.Web.BoundCalendar.TextSourceClass"];

    /// <summary>
    /// Retrieves an instance of a calendar text soruce.
    /// </summary>
    /// <returns>An instance of a calendar text source class.</returns>
    public static IBoundCalendarTextSource GetTextSource()
    {
      IBoundCalendarTextSource textSource = null;

      if (!String.IsNullOrEmpty(TextSourceAssembly) && !String.IsNullOrEmpty(TextSourceClass))
      {
        // Any failure to create the instance, or a type that does not implement the interface,
        // yields null and falls back to the default source below.
        textSource = ReflectionUtil.TryCreateInstance(TextSourceAssembly, TextSourceClass) as IBoundCalendarTextSource;
      }

      if (textSource == null)
      {
        textSource = new BoundCalendarTextSource();
      }

      return textSource;
    }
  }

  /// <summary>
  /// Serves as a placeholder for null text source, returned to allow the developer
  /// to tell the calendar not to use a text source.
  /// </summary>
  internal class NullBoundCalendarTextSource : IBoundCalendarTextSource
  {
    /// <summary>
    /// This is the single shared instance; the private constructor prevents others, so reference
    /// comparison identifies it.
    /// </summary>
    private static NullBoundCalendarTextSource instance = new NullBoundCalendarTextSource();

    private NullBoundCalendarTextSource() {}

    /// <summary>
    /// Serves as Null Object Pattern.
    /// </summary>
    /// <returns>An instance of Null Object.</returns>
    public static NullBoundCalendarTextSource GetInstance()
    {
      return instance;
    }

    /// <summary>
    /// Returns a null reference.
    /// </summary>
    public string ClearDateText
    {
      get { return null; }
    }

    /// <summary>
    /// Returns a null reference.
    /// </summary>
    public string GoToTodayText
    {
      get { return null; }
    }

    /// <summary>
    /// Returns a null reference.
    /// </summary>
    public string MonthYearApplyText
    {
      get { return null; }
    }

    /// <summary>
    /// Returns a null reference.
    /// </summary>
    public string MonthYearCancelText
    {
      get { return null; }
    }

    /// <summary>
    /// Returns a null reference.
    /// </summary>
    public string NullableLabelText
    {
      get { return null; }
    }
  }
}
