using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// A group of command styles and nested groups, in display order: the command hierarchy of a
    /// <see cref="CommandToolBar"/> (flattened) or a <see cref="CommandMenu"/> (a submenu per group).
    /// </summary>
    /// <remarks>
    /// <para><see cref="ReadXmlFile"/> reads a hierarchy in this format:</para>
    /// <code>
    /// &lt;commandGroup text="Actions" description="..."&gt;
    ///   &lt;text culture="de"&gt;Aktionen&lt;/text&gt;
    ///   &lt;property name="CssClass" value="menu" /&gt;
    ///   &lt;command key="Open" text="Open" description="..." unavailableStyle="Hide" notGrantedStyle="Disable"&gt;
    ///     &lt;text culture="de"&gt;Öffnen&lt;/text&gt;
    ///     &lt;property name="ImageUrl" value="~/images/open.gif" /&gt;
    ///   &lt;/command&gt;
    ///   &lt;group text="More"&gt;
    ///     &lt;command key="Delete" /&gt;
    ///   &lt;/group&gt;
    /// &lt;/commandGroup&gt;
    /// </code>
    /// <para>The root element and each <c>group</c> element is a group; <c>command</c> and <c>group</c>
    /// elements are its items in document order. <c>text</c> and <c>description</c> attributes give
    /// the default texts; child <c>text</c> and <c>description</c> elements give the texts of a
    /// culture (a specific culture such as "de-AT", or a neutral one such as "de", which serves all
    /// its specific cultures). <c>property</c> elements fill the extended properties.
    /// <c>unavailableStyle</c> and <c>notGrantedStyle</c> take the names of
    /// <see cref="CommandStyle.DisableStyle"/> (default Automatic).</para>
    /// </remarks>
    public class CommandGroupStyle
    {
        private string text;
        private string description;
        private ObjectProperties extendedProperties = new ObjectProperties();
        private List<CommandGroupItem> items = new List<CommandGroupItem>();

        public CommandGroupStyle()
        {
        }

        /// <summary>
        /// Builds a flat hierarchy with one style per command whose parameter set sizes suit the
        /// given bounds (a negative bound does not filter), in the order of the list.
        /// </summary>
        public CommandGroupStyle(IList<ICommand> commands, int minParameterSetSize, int maxParameterSetSize)
        {
            foreach (ICommand cmd in commands)
            {
                bool minOk = minParameterSetSize < 0 || cmd.MinParameterSetSize >= minParameterSetSize;
                bool maxOk = maxParameterSetSize < 0 || cmd.MaxParameterSetSize <= maxParameterSetSize;
                if (minOk && maxOk)
                    this.items.Add(new CommandGroupItem(new CommandStyle(cmd.Key)));
            }
        }

        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Properties written to the generated menu or submenu item.
        /// </summary>
        public ObjectProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
        }

        public IList<CommandGroupItem> Items
        {
            get { return this.items; }
        }

        /// <summary>
        /// Finds the style of the command with the given key in this group or its nested groups
        /// (depth first); null when there is none.
        /// </summary>
        public CommandStyle FindCommand(string key)
        {
            foreach (CommandGroupItem item in this.items)
            {
                if (item.Command != null && item.Command.Key == key)
                    return item.Command;

                if (item.Group != null)
                {
                    CommandStyle found = item.Group.FindCommand(key);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the content of this group with the hierarchy in the XML file (format in the
        /// remarks of the class), taking the texts of the given culture.
        /// </summary>
        public void ReadXmlFile(string path, CultureInfo culture)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            this.ReadGroup(doc.DocumentElement, culture);
        }

        private void ReadGroup(XmlElement element, CultureInfo culture)
        {
            this.text = GetText(element, "text", culture);
            this.description = GetText(element, "description", culture);
            this.extendedProperties = new ObjectProperties();
            ReadProperties(element, this.extendedProperties);
            this.items.Clear();

            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child == null)
                    continue;

                if (child.Name == "command")
                {
                    CommandStyle style = new CommandStyle(child.GetAttribute("key"));
                    style.Text = GetText(child, "text", culture);
                    style.Description = GetText(child, "description", culture);
                    style.UnavailableStyle = GetDisableStyle(child, "unavailableStyle");
                    style.NotGrantedStyle = GetDisableStyle(child, "notGrantedStyle");
                    ReadProperties(child, style.ExtendedProperties);
                    this.items.Add(new CommandGroupItem(style));
                }
                else if (child.Name == "group")
                {
                    CommandGroupStyle group = new CommandGroupStyle();
                    group.ReadGroup(child, culture);
                    this.items.Add(new CommandGroupItem(group));
                }
            }
        }

        private static void ReadProperties(XmlElement element, ObjectProperties properties)
        {
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child != null && child.Name == "property")
                    properties.Properties[child.GetAttribute("name")] = child.GetAttribute("value");
            }
        }

        private static CommandStyle.DisableStyle GetDisableStyle(XmlElement element, string attributeName)
        {
            if (!element.HasAttribute(attributeName))
                return CommandStyle.DisableStyle.Automatic;
            return (CommandStyle.DisableStyle)Enum.Parse(typeof(CommandStyle.DisableStyle), element.GetAttribute(attributeName), true);
        }

        /// <summary>
        /// The text of the culture's own child element, else of its neutral culture's, else the
        /// attribute; null when neither is there.
        /// </summary>
        private static string GetText(XmlElement element, string name, CultureInfo culture)
        {
            string neutralText = null;
            if (culture != null)
            {
                foreach (XmlNode node in element.ChildNodes)
                {
                    XmlElement child = node as XmlElement;
                    if (child == null || child.Name != name)
                        continue;

                    string childCulture = child.GetAttribute("culture");
                    if (string.Equals(childCulture, culture.Name, StringComparison.OrdinalIgnoreCase))
                        return child.InnerText;
                    if (string.Equals(childCulture, culture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase))
                        neutralText = child.InnerText;
                }
            }
            if (neutralText != null)
                return neutralText;
            return element.HasAttribute(name) ? element.GetAttribute(name) : null;
        }
    }
}
