/*
 * Builds Enterprise Library LogEntry objects for errors, critical errors, warnings, information,
 * transactions, unsuccessful transactions and activities, and passes them to Logger.Write. The
 * write happens either on the calling thread or on a new thread for each entry. The error, warning
 * and info methods set their own severity and use priority 10. The transaction-style methods all
 * go through LogCategorizedTransaction with Verbose severity and priority 1. That helper packs
 * category, actor, object and extra details into ExtendedProperties under Category, ActorID,
 * ActorName, ObjectType and ObjectID, the same keys AppLogTableTraceListener looks up in its
 * formatted message. Null titles and messages become empty strings before writing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Database;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Diagnostics;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{    
    /// <summary>
    /// Writes special messages to application log: errors, critical errors, warnings, information, transactions, unsuccessful transactions and activities.
    /// </summary>    
    public static class Log
    {
        /// <summary>
        /// Method just to ensure that those two referenced library are linked to application.
        /// </summary>
        private static void DummyMethodToEnsureDataBlockIsLinked()
        {
            FormattedDatabaseTraceListener lis = null;
            Database db = null;            
        }

        // *** Write Log ********

        private const int highPriority = 10, lowPriority = 1;

        /// <summary>
        /// This static flag is read on every call to WriteLogEntry(entry), so a change only affects
        /// entries written afterwards.
        /// </summary>
        private static bool asyncMode = true;

        /// <summary>
        /// Determines whether the log messages are added using asynchronous threads. Default is true.
        /// </summary>
        public static bool AsyncMode
        {
            get { return Log.asyncMode; }
            set { Log.asyncMode = value; }
        }

        /// <summary>
        /// Writes pre-configured LogEntry object.
        /// </summary>
        /// <param name="entry">The LogEntry to write.</param>        
        private static void WriteLogEntry(LogEntry entry)
        {
            // Every public method reaches this overload, so each entry's TimeStamp is set to
            // Time.Now just before writing.
            entry.TimeStamp = Time.Now;    // Use local time.
            WriteLogEntry(entry, asyncMode);
        }

        /// <summary>
        /// Writes pre-configured LogEntry object.
        /// </summary>
        /// <param name="entry">The LogEntry to write.</param>
        /// <param name="asynchronously">true if the log entry must be written asynchronously, otherwise false.</param>
        private static void WriteLogEntry(LogEntry entry, bool asynchronously)
        {
            if (asynchronously)
            {
                // Each asynchronous write starts its own thread rather than using the thread pool.
                // The thread receives entry.Clone() rather than the entry built by the caller.
                ParameterizedThreadStart del = new ParameterizedThreadStart(AsyncWrite);
                Thread t = new Thread(del);
                t.Start(entry.Clone());
            }
            else
            {
                Logger.Write(entry);
            }
        }

        /// <summary>
        /// Writes LogEntry object.
        /// </summary>
        /// <param name="logEntry">Must be object of type LogEntry.</param>
        private static void AsyncWrite(object logEntry)
        {
            // The cast relies on the argument being the clone passed to Thread.Start in
            // WriteLogEntry.
            Logger.Write((LogEntry)logEntry);
        }

        /// <summary>
        /// Logs exception as app error.
        /// </summary>
        /// <param name="error">Exception to log.</param>
        public static void AppError(Exception error)
        {
            // The exception's type name becomes the title and its ToString() text, which includes
            // the stack trace, becomes the message. A null error still writes an entry with an
            // empty title and message.
            if (error != null)
                AppError(error.GetType().Name, error.ToString(), null);
            else
                AppError(null, null, null);
        }

        /// <summary>
        /// Writes App error to log.
        /// </summary>
        /// <param name="errorName">Name of the error.</param>
        /// <param name="errorDetails">Additional message or details about the error, such as inner exception text, stack trace, etc.</param>
        /// </param name="properties">Additional information stored to database in key/value pairs.</param>        
        public static void AppError(string errorName, string errorDetails, IDictionary<string, object> properties)
        {
            LogEntry entry = new LogEntry();
            entry.Severity = TraceEventType.Error;
            entry.Categories.Add("AppError");

            entry.Priority = highPriority;

            entry.Title = (errorName != null ? errorName : "");
            entry.Message = (errorDetails != null ? errorDetails : "");            

            // With null properties the entry keeps its own ExtendedProperties. Otherwise the
            // caller's dictionary object is assigned by reference.
            if (properties != null)            
                entry.ExtendedProperties = properties;   

            WriteLogEntry(entry);
        }

        /// <summary>
        /// Logs critical app error (with critical severity).
        /// </summary>
        /// <param name="error">Exception to log.</param>
        public static void CriticalAppError(Exception error)
        {
            if (error != null)
                CriticalAppError(error.GetType().Name, error.ToString(), null);
            else
                CriticalAppError(null, null, null);
        }

        /// <summary>
        /// Same flow as AppError, but with Critical severity and the "CriticalAppError" category.
        /// </summary>
        public static void CriticalAppError(string errorName, string errorDetails, IDictionary<string, object> properties)
        {
            LogEntry entry = new LogEntry();
            entry.Severity = TraceEventType.Critical;
            entry.Categories.Add("CriticalAppError");
            entry.Priority = highPriority;

            entry.Title = (errorName != null ? errorName : "");
            entry.Message = (errorDetails != null ? errorDetails : "");

            if (properties != null)
                entry.ExtendedProperties = properties;            

            WriteLogEntry(entry);
        }

        /// <summary>
        /// Writes App warning to log.
        /// </summary>
        /// <param name="warningName">Name of the warning.</param>
        /// <param name="warningDetails">Additional message or details about the error.</param>
        /// </param name="properties">Additional information stored to database in key/value pairs.</param>        
        public static void AppWarning(string warningName, string warningDetails, IDictionary<string, object> properties)
        {
            // Same flow as AppError, but with Warning severity and the "AppWarning" category;
            // warnings still get the high priority of 10.
            LogEntry entry = new LogEntry();
            entry.Severity = TraceEventType.Warning;
            entry.Categories.Add("AppWarning");
            entry.Priority = highPriority;

            entry.Title = (warningName != null ? warningName : "");
            entry.Message = (warningDetails != null ? warningDetails : "");

            if (properties != null)
                entry.ExtendedProperties = properties;            

            WriteLogEntry(entry);
        }

        /// <summary>
        /// Writes App info to log.
        /// </summary>
        /// <param name="infoTitle">Title of information.</param>
        /// <param name="infoDetails">Additional information details.</param>
        /// </param name="properties">Additional information stored to database in key/value pairs.</param>        
        public static void AppInfo(string infoTitle, string infoDetails, IDictionary<string, object> properties)
        {
            // Informational entries also use priority 10, unlike the transaction-style methods,
            // which use 1.
            LogEntry entry = new LogEntry();
            entry.Severity = TraceEventType.Information;
            entry.Categories.Add("AppInfo");
            entry.Priority = highPriority;

            entry.Title = (infoTitle != null ? infoTitle : "");
            entry.Message = (infoDetails != null ? infoDetails : "");

            if (properties != null)
                entry.ExtendedProperties = properties;            
            
            WriteLogEntry(entry);
        }

        public static void Transaction(string tranName, IActor actor)
        {
            // With six arguments, the trailing null binds to the IDictionary overload, so no
            // reflection or id formatting takes place.
            Transaction(tranName, null, actor, null, null, null);
        }
        public static void Transaction(string tranName, string tranDescription, IActor actor)
        {
            Transaction(tranName, tranDescription, actor, null, null, null);
        }
        public static void Transaction(string tranName, string tranDescription, IActor actor, string objectType, object objectId, object obj, params string[] objPropertiesToLog)
        {
            Dictionary<string, object> tranDetails = null;
            // Property values are read only when an object and at least one property name are both
            // given. A repeated name is read once; for example, ("Name", "Name", "Price") yields
            // two details.
            if (obj != null && objPropertiesToLog.Length > 0)
            {
                tranDetails = new Dictionary<string, object>(objPropertiesToLog.Length);
                foreach (string p in objPropertiesToLog)
                    if (!tranDetails.ContainsKey(p))
                        tranDetails.Add(p, ReflectionUtil.GetPublicPropertyValue(obj, p));
            }
            // Strings are kept out of the collection branch because a string is itself an
            // IEnumerable of characters. A string id goes through ToString unchanged.
            string objId;
            // A collection id is joined with ",", so an id of {3, 7} is logged as "3,7".
            if (objectId == null)
                objId = null;
            else if (objectId is System.Collections.IEnumerable && !(objectId is string))
                objId = ArrayUtil.Concat((System.Collections.IEnumerable)objectId, ",");
            else
                objId = objectId.ToString();
            Transaction(tranName, tranDescription, actor, objectType, objId, tranDetails);
        }
        public static void Transaction(string tranName, string tranDescription, IActor actor
            , string objectType, object objectId
            , IDictionary<string, object> tranDetails)
        {
            // A null actor gives a null id and name, which LogCategorizedTransaction then leaves
            // out of the details.
            object actorId = (actor != null ? actor.Id : null);
            string actorName = (actor != null ? actor.Name : null);
            LogCategorizedTransaction("Transaction", tranName, tranDescription, actorId, actorName, objectType, objectId, tranDetails);
        }
        private static void LogCategorizedTransaction(
            string category, string tranName, string tranDescription
            , object actorId, string actorName
            , string objectType, object objectId              
            , IDictionary<string, object> tranDetails)
        {
            LogEntry entry = new LogEntry();
            entry.Severity = TraceEventType.Verbose;
            entry.Categories.Add(category);
            entry.Priority = lowPriority;

            entry.Title = (tranName != null ? tranName : "");
            entry.Message = (tranDescription != null ? tranDescription : "");            

            // The fixed keys go in first, and any tranDetails entry whose key already exists is
            // skipped, so callers cannot override them. For example, actor Id 42, objectType
            // "Order" and details {ObjectType: "X", Qty: 3} yield Category, ActorID "42",
            // ObjectType "Order" and Qty 3.
            Dictionary<string, object> details = new Dictionary<string, object>();
            if (!String.IsNullOrEmpty(category)) details.Add("Category", category);
            if (actorId != null) details.Add("ActorID", actorId.ToString());
            if (!String.IsNullOrEmpty(actorName)) details.Add("ActorName", actorName);
            if (!String.IsNullOrEmpty(objectType)) details.Add("ObjectType", objectType);
            if (objectId != null) details.Add("ObjectID", objectId.ToString());
            if (tranDetails != null)
            {
                foreach (KeyValuePair<string, object> kvp in tranDetails)
                    if (!details.ContainsKey(kvp.Key))
                        details.Add(kvp.Key, kvp.Value);                
            }
            // All three callers pass a non-empty category, so for them details always has at least
            // one entry and this assignment always happens.
            if (details.Count > 0) entry.ExtendedProperties = details;
                        
            WriteLogEntry(entry);
        }

        public static void UnsuccessfulTran(string tranName, IActor actor)
        {
            UnsuccessfulTran(tranName, null, actor, null, null, null);
        }
        public static void UnsuccessfulTran(string tranName, string tranDescription, IActor actor)
        {
            UnsuccessfulTran(tranName, tranDescription, actor, null, null, null);
        }
        public static void UnsuccessfulTran(string tranName, string tranDescription, IActor actor, string objectType, object objectId, object obj, params string[] objPropertiesToLog)
        {
            Dictionary<string, object> tranDetails = null;
            if (obj != null && objPropertiesToLog.Length > 0)
            {
                tranDetails = new Dictionary<string, object>(objPropertiesToLog.Length);
                foreach (string p in objPropertiesToLog)
                    if (!tranDetails.ContainsKey(p))
                        tranDetails.Add(p, ReflectionUtil.GetPublicPropertyValue(obj, p));
            }
            // Unlike Transaction, this overload passes objectId on unchanged, so a collection id
            // is logged through its ToString rather than joined with commas.
            UnsuccessfulTran(tranName, tranDescription, actor, objectType, objectId, tranDetails);
        }
        public static void UnsuccessfulTran(string tranName, string tranDescription, IActor actor
            , string objectType, object objectId
            , IDictionary<string, object> tranDetails)
        {
            object actorId = (actor != null ? actor.Id : null);
            string actorName = (actor != null ? actor.Name : null);
            // Same path as Transaction. Only the "UnsuccessfulTran" category tells the two kinds
            // of entry apart.
            LogCategorizedTransaction("UnsuccessfulTran", tranName, tranDescription, actorId, actorName, objectType, objectId, tranDetails);
        }

        public static void Activity(string evtName, IActor actor)
        {
            Activity(evtName, null, actor, null);
        }
        public static void Activity(string evtName, string evtDescription, IActor actor)
        {
            Activity(evtName, evtDescription, actor, null);
        }
        public static void Activity(string evtName, string evtDescription, IActor actor, IDictionary<string, object> evtDetails)
        {
            object actorId = (actor != null ? actor.Id : null);
            string actorName = (actor != null ? actor.Name : null);
            // Activities carry no object type or id, so only the category, the actor and
            // evtDetails fill the details.
            LogCategorizedTransaction("Activity", evtName, evtDescription, actorId, actorName, null, null, evtDetails);
        }
    }
}
