using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Writes the values of search fields to a string and reads them back, e.g. for the saved and predefined filters
    /// of a search filter.
    /// </summary>
    /// <remarks>
    /// The state is XML: <c>&lt;SearchFields&gt;&lt;Field BindingName="..." BeginValue="..." EndValue="..." IsNull="true"
    /// Negate="true" AddWithOr="true" TextSearchMode="..." ValueSetKey="..."&gt;&lt;Value&gt;...&lt;/Value&gt;&lt;/Field&gt;
    /// &lt;/SearchFields&gt;</c>, with one Field for each field that has a value or a flag, and the attributes of the
    /// values and flags that are set. Values are written in the invariant culture, dates as ISO 8601.
    /// </remarks>
    public static class SearchEngineFieldsState
    {
        /// <summary>
        /// Writes the values, the value set and the flags of the fields.
        /// </summary>
        public static string Serialize(ISearchEngineFieldCollection fields)
        {
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("SearchFields");
                foreach (ISearchEngineField field in fields)
                {
                    bool hasState = field.BeginValue != null || field.EndValue != null || field.Values != null
                        || field.IsNull || field.Negate || field.AddWithOr || field.SelectedValueSetKey != null
                        || field.SelectedTextSearchMode != TextSearchMode.Default;
                    if (!hasState)
                        continue;

                    writer.WriteStartElement("Field");
                    writer.WriteAttributeString("BindingName", field.BindingName);
                    if (field.BeginValue != null)
                        writer.WriteAttributeString("BeginValue", ToText(field.BeginValue));
                    if (field.EndValue != null)
                        writer.WriteAttributeString("EndValue", ToText(field.EndValue));
                    if (field.IsNull)
                        writer.WriteAttributeString("IsNull", "true");
                    if (field.Negate)
                        writer.WriteAttributeString("Negate", "true");
                    if (field.AddWithOr)
                        writer.WriteAttributeString("AddWithOr", "true");
                    if (field.SelectedTextSearchMode != TextSearchMode.Default)
                        writer.WriteAttributeString("TextSearchMode", field.SelectedTextSearchMode.ToString());
                    if (field.SelectedValueSetKey != null)
                        writer.WriteAttributeString("ValueSetKey", field.SelectedValueSetKey);
                    if (field.Values != null)
                    {
                        foreach (object value in field.Values)
                            writer.WriteElementString("Value", ToText(value));
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        /// <summary>
        /// Sets the fields named in the state to the values and flags written by <see cref="Serialize"/>. Fields that
        /// the state does not name keep their values; so does a field that is auto-populated or hidden, unless told
        /// otherwise.
        /// </summary>
        /// <param name="fields">The fields to set.</param>
        /// <param name="state">The state, as written by <see cref="Serialize"/>.</param>
        /// <param name="overwriteAutoPopulatedFields">Whether the fields whose <see cref="ISearchEngineField.IsAutoPopulated"/> is true are set.</param>
        /// <param name="overwriteHiddenFields">Whether the fields whose <see cref="ISearchEngineField.IsHidden"/> is true are set.</param>
        /// <exception cref="XmlException">The state is not well-formed XML.</exception>
        /// <exception cref="FormatException">A value does not fit the type of its field.</exception>
        public static void Deserialize(ISearchEngineFieldCollection fields, string state, bool overwriteAutoPopulatedFields,
                                       bool overwriteHiddenFields)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(state);
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Field"))
            {
                ISearchEngineField field = fields[element.GetAttribute("BindingName")];
                if (field == null)
                    continue;
                if (field.IsAutoPopulated && !overwriteAutoPopulatedFields)
                    continue;
                if (field.IsHidden && !overwriteHiddenFields)
                    continue;

                field.BeginValue = element.HasAttribute("BeginValue") ? FromText(element.GetAttribute("BeginValue"), field.DataType) : null;
                field.EndValue = element.HasAttribute("EndValue") ? FromText(element.GetAttribute("EndValue"), field.DataType) : null;
                field.IsNull = element.GetAttribute("IsNull") == "true";
                field.Negate = element.GetAttribute("Negate") == "true";
                field.AddWithOr = element.GetAttribute("AddWithOr") == "true";
                field.SelectedTextSearchMode = element.HasAttribute("TextSearchMode")
                    ? (TextSearchMode)Enum.Parse(typeof(TextSearchMode), element.GetAttribute("TextSearchMode"))
                    : TextSearchMode.Default;
                field.SelectedValueSetKey = element.HasAttribute("ValueSetKey") ? element.GetAttribute("ValueSetKey") : null;

                XmlNodeList valueElements = element.SelectNodes("Value");
                object[] values = null;
                if (valueElements.Count > 0)
                {
                    values = new object[valueElements.Count];
                    for (int i = 0; i < values.Length; i++)
                        values[i] = FromText(valueElements[i].InnerText, field.DataType);
                }
                field.Values = values;
            }
        }

        private static string ToText(object value)
        {
            if (value is DateTime)
                return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object FromText(string text, Type dataType)
        {
            Type type = Nullable.GetUnderlyingType(dataType) ?? dataType;
            if (type == typeof(DateTime))
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            if (type == typeof(Guid))
                return new Guid(text);
            if (type.IsEnum)
                return Enum.Parse(type, text);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
