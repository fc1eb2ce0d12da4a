// Stand-in for Enterprise Library's Logging configuration section LoggingSettings, in a plain format of its own,
// loosely in that library's shape. Declare and fill it in app.config / web.config:
//
//   <configSections>
//     <section name="loggingConfiguration"
//              type="Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.LoggingSettings, Microsoft.Practices.EnterpriseLibrary.Logging" />
//   </configSections>
//   <loggingConfiguration>
//     <listeners>
//       <add name="AppLog Listener" type="Namespace.ListenerType, Assembly" formatter="AppLog Formatter"
//            listenerDataType="Namespace.ListenerDataType, Assembly" />
//     </listeners>
//     <formatters>
//       <add name="AppLog Formatter" type="Microsoft.Practices.EnterpriseLibrary.Logging.Formatters.TextFormatter, Microsoft.Practices.EnterpriseLibrary.Logging"
//            template="ActorID={property(ActorID)};Message={message}" />
//     </formatters>
//     <categorySources>
//       <add name="AppError">
//         <listeners><add name="AppLog Listener" /></listeners>
//       </add>
//     </categorySources>
//     <specialSources>
//       <notProcessed name="Unprocessed Category">
//         <listeners><add name="AppLog Listener" /></listeners>
//       </notProcessed>
//     </specialSources>
//   </loggingConfiguration>
//
// - listeners/add: a System.Diagnostics.TraceListener type. formatter (optional) names a formatter; a listener with a
//   constructor (ILogFormatter) is built with it (null when none is named), any other with its parameterless
//   constructor. listenerDataType (optional) is the TraceListenerData class of the entry; when left out, the listener
//   type's [ConfigurationElementType] gives it, or else TraceListenerData itself.
// - formatters/add: an ILogFormatter type; one with a constructor (string) gets the template attribute through it.
// - categorySources/add: the listeners for one category; the entry reaches them with the category as source name.
// - specialSources/notProcessed (optional): the listeners for entries whose categories have no source of their own;
//   its name attribute (default "Unprocessed Category") is the source name they see.
// Other attributes and elements are ignored.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public sealed class LoggingSettings : IConfigurationSectionHandler
    {
        internal const string SectionName = "loggingConfiguration";

        internal readonly List<TraceListenerData> Listeners = new List<TraceListenerData>();
        internal readonly List<FormatterData> Formatters = new List<FormatterData>();
        internal readonly List<TraceSourceData> CategorySources = new List<TraceSourceData>();
        internal TraceSourceData NotProcessed;

        object IConfigurationSectionHandler.Create(object parent, object configContext, XmlNode section)
        {
            LoggingSettings settings = new LoggingSettings();
            foreach (XmlElement add in section.SelectNodes("listeners/add"))
            {
                Type listenerType = Type.GetType(add.GetAttribute("type"), true);
                TraceListenerData data = (TraceListenerData)Activator.CreateInstance(GetListenerDataType(add, listenerType));
                data.Name = add.GetAttribute("name");
                data.Type = listenerType;
                data.ListenerDataType = data.GetType();
                string formatter = add.GetAttribute("formatter");
                data.Formatter = formatter.Length > 0 ? formatter : null;
                settings.Listeners.Add(data);
            }
            foreach (XmlElement add in section.SelectNodes("formatters/add"))
                settings.Formatters.Add(new FormatterData(add.GetAttribute("name"), Type.GetType(add.GetAttribute("type"), true),
                    add.HasAttribute("template") ? add.GetAttribute("template") : null));
            foreach (XmlElement add in section.SelectNodes("categorySources/add"))
                settings.CategorySources.Add(ReadSource(add, add.GetAttribute("name")));
            XmlElement notProcessed = (XmlElement)section.SelectSingleNode("specialSources/notProcessed");
            if (notProcessed != null)
                settings.NotProcessed = ReadSource(notProcessed, notProcessed.HasAttribute("name") ? notProcessed.GetAttribute("name") : "Unprocessed Category");
            return settings;
        }

        private static Type GetListenerDataType(XmlElement add, Type listenerType)
        {
            if (add.HasAttribute("listenerDataType"))
                return Type.GetType(add.GetAttribute("listenerDataType"), true);
            ConfigurationElementTypeAttribute attribute = (ConfigurationElementTypeAttribute)Attribute.GetCustomAttribute(listenerType, typeof(ConfigurationElementTypeAttribute));
            return attribute != null ? attribute.ConfigurationType : typeof(TraceListenerData);
        }

        private static TraceSourceData ReadSource(XmlElement element, string name)
        {
            TraceSourceData source = new TraceSourceData(name);
            foreach (XmlElement add in element.SelectNodes("listeners/add"))
                source.Listeners.Add(add.GetAttribute("name"));
            return source;
        }
    }

    /// <summary>
    /// A formatters/add entry of the "loggingConfiguration" section.
    /// </summary>
    internal sealed class FormatterData
    {
        public FormatterData(string name, Type type, string template)
        {
            Name = name;
            Type = type;
            Template = template;
        }

        public string Name { get; }
        public Type Type { get; }
        public string Template { get; }
    }

    /// <summary>
    /// A category source (or the notProcessed special source) of the "loggingConfiguration" section: the names of its listeners.
    /// </summary>
    internal sealed class TraceSourceData
    {
        public TraceSourceData(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public List<string> Listeners { get; } = new List<string>();
    }
}
