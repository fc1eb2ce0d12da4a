/*
 * Keeps per-user state in the ASP.NET session behind static properties: the actor, the message
 * formatter, the text source and the UI culture. The static constructor reads date and number
 * formats from appSettings and builds the text source factory by reflection, so a missing factory
 * setting makes the first use of any member fail. InitializeSession fills the source, culture and
 * formatter, and DiscardSession clears those and the actor. Each property uses a fixed session
 * key, and assigning null removes that key.
 */
using System;
using System.Globalization;
using System.Web;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
  public static class UserSession
	{
    public static readonly string DefaultDateFormat;
    public static readonly string DefaultRealFormat;
    public static readonly ITextSourceFactory TextSourceFactory;
    private static readonly string TextSourceFactoryExceptionMessage;

    static UserSession()
    {
      // Missing keys fall back to the standard .NET patterns "d" (short date) and "n2" (number
      // with two decimals).
      DefaultDateFormat = System.Configuration.ConfigurationManager.AppSettings["RentaRel.Web.UserSession.DefaultDateFormat"] ?? "d";
      DefaultRealFormat = System.Configuration.ConfigurationManager.AppSettings["RentaRel.Web.UserSession.DefaultRealFormat"] ?? "n2";

      TextSourceFactoryExceptionMessage = "Text source factory class must be configured in appSettings section of Web.config file. Example:" + Environment.NewLine
        + "<add key=\"RentaRel.Web.UserSession.TextSourceFactoryAssembly\" value=\"MySolution.Web\"/>" + Environment.NewLine
        + "<add key=\"RentaRel.Web.UserSession.TextSourceFactoryClass\" value=\"RentaRel.Web.MessagesTextResourceFactory\"/>";

      TextSourceFactory = ReflectionUtil.TryCreateInstanceFromAppSettings(
        "RentaRel.Web.UserSession.TextSourceFactoryAssembly",
        "RentaRel.Web.UserSession.TextSourceFactoryClass") as ITextSourceFactory;

      if (TextSourceFactory == null)
      {
        // Because this is thrown from a static constructor, callers receive it wrapped in
        // TypeInitializationException, and the type stays unusable for the rest of the application
        // domain.
        throw new InvalidOperationException(TextSourceFactoryExceptionMessage);
      }
    }

    public static void InitializeSession()
    {
      InitializeSession(CultureInfo.CurrentUICulture);
    }

    /// <summary>
    /// Each call replaces the three values with fresh objects; the actor is left untouched and has
    /// to be set separately.
    /// </summary>
    public static void InitializeSession(CultureInfo uiCulture)
    {
      MessageSource = TextSourceFactory.CreateTextSource();
      UiCulture = uiCulture;
      Formatter = new MessageFormatter(uiCulture) { DateFormat = DefaultDateFormat, RealFormat = DefaultRealFormat };
    }

    public static void DiscardSession()
    {
      Actor = null;
      Formatter = null;
      MessageSource = null;
      UiCulture = null;
    }

		public static IActor Actor
		{
      // Needs a current request with session state; returns null when the key is absent or holds
      // another type.
      get { return HttpContext.Current.Session["__UserSession.Actor"] as IActor; }
      set 
      { 
        if (value != null)
        {
          HttpContext.Current.Session["__UserSession.Actor"] = value; 
        }
        else
        {
          HttpContext.Current.Session.Remove("__UserSession.Actor");
        }
      }
		}

    public static MessageFormatter Formatter
		{
      get { return HttpContext.Current.Session["__UserSession.MessageFormatter"] as MessageFormatter; }
      set 
      { 
        if (value != null)
        {
          HttpContext.Current.Session["__UserSession.MessageFormatter"] = value;
        }
        else
        {
          HttpContext.Current.Session.Remove("__UserSession.MessageFormatter");
        }
      }
		}

    public static ITextSource MessageSource
		{
      get { return HttpContext.Current.Session["__UserSession.MessageSource"] as ITextSource; }
      set 
      { 
        if (value != null)
        {
          HttpContext.Current.Session["__UserSession.MessageSource"] = value;
        }
        else
        {
          HttpContext.Current.Session.Remove("__UserSession.MessageSource");
        }
      }
		}

    public static CultureInfo UiCulture
		{
      get { return HttpContext.Current.Session["__UserSession.UiCulture"] as CultureInfo; }
      set 
      { 
        if (value != null)
        {
          HttpContext.Current.Session["__UserSession.UiCulture"] = value;
        }
        else
        {
          HttpContext.Current.Session.Remove("__UserSession.UiCulture");
        }
      }
		}
	}
}
