/*
 * Resolves each user-interface string in two steps. First it asks the session's message source for
 * a key of "UiMessages_" plus the property name. When that gives null, it uses the same-named
 * entry of the Messages resources. Every property repeats this pattern through GetFromTextSource
 * and reads anew on each access, with no caching, so a change of UserSession.MessageSource shows
 * on the next read.
 */
using System;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Messages displayed in the web form's buttons and in various other settings. 
    /// Messages not present from the UserSession.MessageSource are taken from
    /// Messages.resx.
    /// </summary>
    public static class UiMessages
    {
        /// <summary>
        /// Returns null both when no message source is set and when the source's GetString gives
        /// null. Callers treat the two cases alike and take the resource text.
        /// </summary>
        private static String GetFromTextSource(String key)
        {
            // Without this check a missing message source would throw here instead of letting
            // every property fall back to its resource.
            if (UserSession.MessageSource != null)
                return UserSession.MessageSource.GetString(key);
            return null;
        }

        /// <summary>
        /// The key must match the entry in the message source; if the source returns null for it,
        /// the resource text is shown instead.
        /// </summary>
        public static String CancelText
        {
            get
            {
                // ?? replaces only null. If the source returns "", the result is empty text, while
                // null gives Messages.UiMessages_CancelText.
                return GetFromTextSource("UiMessages_CancelText") ??
                    Messages.UiMessages_CancelText;
            }
        }

        public static String CancelToolTip
        {
            get
            {
                return GetFromTextSource("UiMessages_CancelToolTip") ??
                    Messages.UiMessages_CancelToolTip;
            }
        }

        public static String CorrectDisplayedErrors
        {
            get
            {
                return GetFromTextSource("UiMessages_CorrectDisplayedErrors") ??
                    Messages.UiMessages_CorrectDisplayedErrors;
            }
        }

        /// <summary>
        /// Key, property and resource entry share one name, so renaming a message means changing
        /// all three together.
        /// </summary>
        public static String DataSuccessfullySaved
        {
            get
            {
                return GetFromTextSource("UiMessages_DataSuccessfullySaved") ??
                    Messages.UiMessages_DataSuccessfullySaved;
            }
        }

        /// <summary>
        /// Confirmation texts resolve the same way. A source can override them one key at a time,
        /// leaving the rest to the resources.
        /// </summary>
        public static String DeactivateConfirmationMessage
        {
            get
            {
                return GetFromTextSource("UiMessages_DeactivateConfirmationMessage") ??
                    Messages.UiMessages_DeactivateConfirmationMessage;
            }
        }

        public static String DeactivateText
        {
            get
            {
                return GetFromTextSource("UiMessages_DeactivateText") ??
                    Messages.UiMessages_DeactivateText;
            }
        }

        public static String DeactivateToolTip
        {
            get
            {
                return GetFromTextSource("UiMessages_DeactivateToolTip") ??
                    Messages.UiMessages_DeactivateToolTip;
            }
        }

        /// <summary>
        /// Each key is looked up on its own, so a source may supply NewParentText yet leave
        /// NewParentToolTip to the resource.
        /// </summary>
        public static String NewParentConfirmationMessage
        {
            get
            {
                return GetFromTextSource("UiMessages_NewParentConfirmationMessage") ??
                    Messages.UiMessages_NewParentConfirmationMessage;
            }
        }

        public static String NewParentText
        {
            get
            {
                return GetFromTextSource("UiMessages_NewParentText") ??
                    Messages.UiMessages_NewParentText;
            }
        }

        public static String NewParentToolTip
        {
            get
            {
                return GetFromTextSource("UiMessages_NewParentToolTip") ??
                    Messages.UiMessages_NewParentToolTip;
            }
        }

        public static String ParentDetailsConfirmationMessage
        {
            get
            {
                return GetFromTextSource("UiMessages_ParentDetailsConfirmationMessage") ??
                    Messages.UiMessages_ParentDetailsConfirmationMessage;
            }
        }

        public static String ParentDetailsText
        {
            get
            {
                return GetFromTextSource("UiMessages_ParentDetailsText") ??
                    Messages.UiMessages_ParentDetailsText;
            }
        }

        public static String ParentDetailsToolTip
        {
            get
            {
                return GetFromTextSource("UiMessages_ParentDetailsToolTip") ??
                    Messages.UiMessages_ParentDetailsToolTip;
            }
        }

        /// <summary>
        /// The text and the tooltip of one button are separate keys and can come from different
        /// places.
        /// </summary>
        public static String SaveText
        {
            get
            {
                return GetFromTextSource("UiMessages_SaveText") ??
                    Messages.UiMessages_SaveText;
            }
        }

        public static String SaveToolTip
        {
            get
            {
                return GetFromTextSource("UiMessages_SaveToolTip") ??
                    Messages.UiMessages_SaveToolTip;
            }
        }

        public static String OpenText
        {
            get
            {
                return GetFromTextSource("UiMessages_OpenText") ??
                    Messages.UiMessages_OpenText;
            }
        }

        public static String OpenToolTip
        {
            get
            {
                return GetFromTextSource("UiMessages_OpenToolTip") ??
                    Messages.UiMessages_OpenToolTip;
            }
        }

        public static String NewRecordText
        {
            get
            {
                return GetFromTextSource("UiMessages_NewRecordText") ??
                    Messages.UiMessages_NewRecordText;
            }
        }

        public static String NewRecordToolTip
        {
            get
            {
                return GetFromTextSource("UiMessages_NewRecordToolTip") ??
                    Messages.UiMessages_NewRecordToolTip;
            }
        }

        /// <summary>
        /// Resolved like the rest; only the session's message source can change this text at run
        /// time.
        /// </summary>
        public static String NotAllowedToExecuteAction
        {
            get
            {
                return GetFromTextSource("UiMessages_NotAllowedToExecuteAction") ??
                    Messages.UiMessages_NotAllowedToExecuteAction;
            }
        }

        public static String NotAllowedToOpenForm
        {
            get
            {
                return GetFromTextSource("UiMessages_NotAllowedToOpenForm") ??
                    Messages.UiMessages_NotAllowedToOpenForm;
            }
        }

        /// <summary>
        /// Parse-error messages are returned as stored, with no formatting applied here.
        /// </summary>
        public static String DateTimeParseError
        {
            get
            {
                return GetFromTextSource("UiMessages_DateTimeParseError") ??
                    Messages.UiMessages_DateTimeParseError;
            }
        }

        public static String DefaultParseError
        {
            get
            {
                return GetFromTextSource("UiMessages_DefaultParseError") ??
                    Messages.UiMessages_DefaultParseError;
            }
        }

        public static String IntegerParseError
        {
            get
            {
                return GetFromTextSource("UiMessages_IntegerParseError") ??
                    Messages.UiMessages_IntegerParseError;
            }
        }

        public static String NumberParseError
        {
            get
            {
                return GetFromTextSource("UiMessages_NumberParseError") ??
                    Messages.UiMessages_NumberParseError;
            }
        }

        /// <summary>
        /// Like every other property, this makes at most two lookups: first the session source,
        /// then the resource.
        /// </summary>
        public static String AreYouSure
        {
            get
            {
                return GetFromTextSource("UiMessages_AreYouSure") ??
                    Messages.UiMessages_AreYouSure;
            }
        }
    }
}
