using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Write trace messages to database, to "AppLog" table, rather than TEXT file, for example.
    /// </summary>
    [ConfigurationElementType(typeof(AppLogTableTraceListenerData))]
    public sealed class AppLogTableTraceListener : FormattedTraceListenerBase
    {
        public AppLogTableTraceListener(ILogFormatter formatter) : base(formatter) { }

        /// <summary>
        /// The formatted message is expected to hold pairs such as "ActorID=5;ObjectType=Order";
        /// these delimiters must match the formatter template.
        /// </summary>
        private const char PairDelimiter = ';', KeyValueDelimiter = '=';        

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // Data of any other type is ignored and nothing is written to the table.
            LogEntry logEntry = data as LogEntry;            
            if (logEntry != null)
            {
                AppLogEntity appLogRecord = BuildEntityFromLogEntry(logEntry);
                // Records with field errors are skipped without any log entry.
                bool isInvalid = HasFieldErrors(appLogRecord);
                if (!isInvalid)
                {
                    IEntityDAO dao = new EntityDAO(appLogRecord, new AppLogCatalog().CreateConnectionProvider());   
                    dao.InsertOne();
                }
            }
        }

        /// <summary>
        /// Builds AppLogEntity from LogEntry.
        /// </summary>
        /// <param name="logEntry">The log entry.</param>
        /// <returns>New AppLog record.</returns>
        private AppLogEntity BuildEntityFromLogEntry(LogEntry logEntry)
        {            
            string formattedMessage = null;
            if (this.Formatter != null)
            {
                try
                {
                    formattedMessage = this.Formatter.Format(logEntry);
                }
                catch (Exception error)
                {
                    // A formatter failure is logged and the record is still stored, with an empty
                    // formatted message; if the error entry also goes to this listener, the
                    // failure can repeat.
                    RentaRel.BusinessLayer.Log.AppError(error);
                }
            }
            else
            {
                formattedMessage = logEntry.Message;
            }

            if (formattedMessage == null) formattedMessage = "";

            // Actor, object and category columns come only from the formatted text, so a formatter
            // that leaves out these keys leaves those columns null.
            Dictionary<string, string> dictionary = TryParseDictionary(formattedMessage, PairDelimiter, KeyValueDelimiter);            
            AppLogEntity appLogRecord = new AppLogEntity();
            appLogRecord.Title = logEntry.Title;
            appLogRecord.Timestamp = logEntry.TimeStamp;
            appLogRecord.MachineName = logEntry.MachineName;
            appLogRecord.AppDomainName = logEntry.AppDomainName;
            appLogRecord.Message = logEntry.Message;
            appLogRecord.FormattedMessage = formattedMessage;
            appLogRecord.ActorID = GetValue(dictionary, "ActorID");
            appLogRecord.ActorName = GetValue(dictionary, "ActorName");
            appLogRecord.ObjectType = GetValue(dictionary, "ObjectType");
            appLogRecord.ObjectID = GetValue(dictionary, "ObjectID");
            appLogRecord.Category = GetValue(dictionary, "Category");

            // Every inserted row gets status 1.
            appLogRecord.Status = 1;
            return appLogRecord;
        }

        /// <summary>
        /// Parses dictionary from string containg key/value pairs, in a row delimited by a special charactor, like <code>Key2=Value2;Key2=Value2</code>
        /// </summary>
        /// <param name="concatenatedKeysAndValues">The source string.</param>
        /// <param name="pairDelimiter">How the key/value pairs are separated.</param>
        /// <param name="keyValueDelimiter">How are keys separated from their values.</param>                
        /// <returns>Dictionary of key/values.</returns>
        private static Dictionary<string, string> TryParseDictionary(string concatenatedKeysAndValues, char pairDelimiter, char keyValueDelimiter)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            // Empty pieces such as those from ";;" are dropped before parsing.
            string[] keyValuePairs = concatenatedKeysAndValues.Split(new char[] { pairDelimiter }, StringSplitOptions.RemoveEmptyEntries);            
            foreach (string kvp in keyValuePairs)
            {
                int separatorPos = kvp.IndexOf(keyValueDelimiter);
                // Pieces with no '=' or starting with '=' are skipped; only the first '=' splits,
                // so "A=b=c" yields key "A" and value "b=c".
                if (separatorPos > 0)
                {
                    string key = kvp.Substring(0, separatorPos).Trim();
                    string value = kvp.Substring(separatorPos + 1).Trim();                    
                    // A repeated key keeps its last value.
                    dictionary[key] = value;
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Gets dictionary item by key, otherwise returns null.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        /// <param name="key">The key.</param>
        /// <returns>The value of the dictionary.</returns>
        private static string GetValue(Dictionary<string, string> dictionary, string key)
        {
            string value;
            dictionary.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Checks whether any field of the record is invalid.
        /// </summary>
        /// <param name="appLogRecord">The record to validate.</param>
        /// <returns>True if data in the record is not valid.</returns>                
        private static bool HasFieldErrors(AppLogEntity appLogRecord)
        {
            FieldError[] errors = appLogRecord.ValidateAllFields();            
            // Any field error code other than None makes the record invalid.
            bool isInvalid = ArrayUtil.Exists(errors, errCode => errCode.ErrorCode != FieldErrorCode.None);
            return isInvalid;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public override void Write(string message)
        {
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public override void WriteLine(string message)
        {            
            this.Write(message);            
        }
    }
}
