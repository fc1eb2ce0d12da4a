/*
 * Holds string settings in a key-sorted list and persists them as XML through a DataSet with one
 * Setting table of Key and Value columns. Every write goes through the indexer, which sets
 * HasChanges only when a value actually differs; loading and saving reset that flag afterwards.
 * The settings type is stored as an ordinary entry under a reserved key, so it is saved and loaded
 * with the rest.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    public sealed class RentaRelSettings
    {
        const string RentaRel = "RentaRel";
        const string Setting = "Setting";
        const string Key = "Key";
        const string Value = "Value";

        /// <summary>
        /// Reserved key holding the settings type's enum name alongside the user entries.
        /// </summary>
        const string SettingsTypeKey = "__SettingsType";

        SortedList<string, string> settings = new SortedList<string, string>();

        /// <summary>
        /// Used only by LoadFromFile, so a loaded instance starts without a type entry until the
        /// file supplies one.
        /// </summary>
        RentaRelSettings() { }

        public RentaRelSettings(RentaRelSettingsType settingsType)
        {
            SettingsType = settingsType;
            HasChanges = false;
        }

        public string this[string key]
        {
            get
            {
                // A missing key leaves result null, so callers get null rather than an exception.
                string result;
                settings.TryGetValue(key, out result);
                return result;
            }

            set
            {
                // Assigning null to a missing key compares equal to the null getter result, so
                // nothing is stored and HasChanges stays unchanged.
                bool needUpdate = value != this[key];
                if (needUpdate)
                {
                    settings[key] = value;
                    HasChanges = true;
                }
            }
        }

        public RentaRelSettingsType SettingsType
        {
            get
            {
                // A missing type entry falls back to OrmProject; a stored name that is not an enum
                // member makes Enum.Parse throw.
                string value = this[SettingsTypeKey] ?? RentaRelSettingsType.OrmProject.ToString();
                RentaRelSettingsType result = (RentaRelSettingsType)Enum.Parse(typeof(RentaRelSettingsType), value);

                return result;
            }

            private set
            {
                this[SettingsTypeKey] = value.ToString();
            }
        }

        public static RentaRelSettings LoadFromFile(string filePath)
        {
            DataSet ds = new DataSet(RentaRel);
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // DTD processing is prohibited and the resolver is null, so the file cannot pull in
            // external entities or documents.
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(filePath, readerSettings))
            {
                ds.ReadXml(reader);
            }

            if (!HasValidStructure(ds))
                throw new Exception(Messages.RentaRelSettings_InvalidXmlStructure);

            RentaRelSettings settings = new RentaRelSettings();

            string key;
            string value;
            // Null cells become empty strings through ToString, and a repeated key keeps the value
            // from its last row.
            foreach (DataRow row in ds.Tables[Setting].Rows)
            {
                key = row[Key].ToString();
                value = row[Value].ToString();
                settings[key] = value;
            }

            // The indexer flagged changes while copying rows, so the flag is cleared to mark the
            // loaded state as unmodified.
            settings.HasChanges = false;

            return settings;
        }

        static bool HasValidStructure(DataSet ds)
        {
            bool result =
                ds.Tables.Contains(Setting)
                && ds.Tables[Setting].Columns.Contains(Key)
                && ds.Tables[Setting].Columns.Contains(Value)
                ;

            return result;
        }

        public void SaveToFile(string filePath)
        {
            DataSet ds = new DataSet(RentaRel);
            DataTable table = ds.Tables.Add(Setting);
            table.Columns.Add(Key, typeof(string));
            table.Columns.Add(Value, typeof(string));

            foreach (KeyValuePair<string, string> pair in settings)
            {
                table.Rows.Add(pair.Key, pair.Value);
            }

            // Writes only data rows without an inline schema, matching the table and column names
            // that HasValidStructure checks on load.
            ds.WriteXml(filePath, XmlWriteMode.IgnoreSchema);

            HasChanges = false;
        }

        public bool HasChanges
        {
            get;
            private set;
        }

        public void Clear()
        {
            // Clear keeps the type. Because the entry is gone after clearing, restoring it counts
            // as a change and sets HasChanges.
            RentaRelSettingsType type = SettingsType;
            settings.Clear();
            SettingsType = type;
        }
    }
}
