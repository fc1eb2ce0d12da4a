using System;
using System.Text;

namespace RentaRel.BusinessLayer
{
    using RentaRel.Core;

    /// <summary>
    /// Provides helper methods to determine actor permissions.
    /// </summary>
    [Obsolete("This class is obsolete and will be removed in a future release. Use SecurityUtil class instead.")]
    public static class GrantHelper
    {
        /// <summary>
        /// Raises an exception if the business rule collection contains any broken rules.
        /// </summary>
        [Obsolete]
        public static void EnforceRules(BusinessRuleCollection rules)
        {
            // Throws instead of returning, so the call acts as a guard before an operation.
            if (rules.HasBrokenRules) throw new BrokenRuleException(rules);
        }

        /// <summary>
        /// If the specified condition is <b>true</b>, calls the specified grant method.
        /// </summary>
        /// <param name="condition">
        /// The condition upon which to call the <paramref name="grantMethod"/>.
        /// The rule is triggered if the condition is <b>true</b>.
        /// </param>
        /// <param name="grantMethod">
        /// A reference to a grant method.
        /// This method will be invoked if the <paramref name="condition"/> parameter is <b>true</b>.
        /// </param>
        /// <param name="actor">
        /// An instance of Actor class for which you are checking the permission.
        /// The actor instance will be passed to the <b>grantMethod</b> parameter.
        /// </param>
        public static void EnforceRules(bool condition, Delegates.Function<BusinessRuleCollection, IActor> grantMethod, IActor actor)
        {
            if (condition)
            {
                // The grant method runs only when condition is true, so any permission lookups it
                // makes are skipped otherwise.
                BusinessRuleCollection brc = grantMethod(actor);
                if (brc.HasBrokenRules) throw new BrokenRuleException(brc);
            }
        }

        /// <summary>
        /// Gets default permission denied message from language database.
        /// </summary>
        public static string DefaultPermissionDeniedDescription
        {
            get
            {
                return Messages.GrantHelper_DefaultPermissionDeniedDescription;
            }
        }

        /// <summary>
        /// Gets description from language database for the specific broken business rule.
        /// </summary>
        public static string GetPermissionDeniedDescription(ITextSource ruleDescriptions)
        {
            string description = ruleDescriptions.GetString(GrantHelper.PermissionDeniedDescriptionKey);
            // An empty text counts as missing, so the built-in message is used instead.
            return !string.IsNullOrEmpty(description) ? description : DefaultPermissionDeniedDescription;
        }

        /// <summary>
        /// PermissionDeniedDescriptionKey parameter
        /// </summary>
        public static string PermissionDeniedDescriptionKey = "_GrantHelper_PermissionDenied";

        /// <summary>
        /// Checks the specific permission for the specific actor.
        /// </summary>
        /// <returns>
        /// A collection of one business rule that was broken, if the provided actor didn't have the specified permission;
        /// The business rule is the default "You do not have permission to do this operation.".
        /// Otherwise Returns a business rule collection without any broken rules.
        /// </returns>
        /// <remarks>
        /// To get rule description, first the <paramref name="ruleKey"/> is used to look up the rule description text in language database.
        /// If the rule description is not found in language database, then the contex's GrantHelper_PermissionDeniedDescription key is used.
        /// Finally, if the latter is also not found, the rule is formatted with the default permission denied message
        /// </remarks>
        /// <param name="actor">The actor for which to check the necessary permissions</param>
        /// <param name="permissionId">The ID of the permission to check</param>
        /// <param name="ruleKey">The key that will be used to look up the description text</param>
        /// <param name="ruleDescriptions">Rule descriptions</param>
        public static BusinessRuleCollection CheckPermission(IActor actor, object permissionId, string ruleKey, ITextSource ruleDescriptions)
        {
            string description = null;
            // An empty ruleKey skips the lookup and goes straight to the generic denied text.
            if (!string.IsNullOrEmpty(ruleKey))
            {
                description = ruleDescriptions.GetString(ruleKey);
               }
            if (string.IsNullOrEmpty(description))
            {
                description = GetPermissionDeniedDescription(ruleDescriptions);
            }
            // The rule passes when the actor has the permission; GetBrokenRules then yields an
            // empty collection for an allowed actor.
            BusinessRuleCollection brc = new BusinessRuleCollection { new BusinessRule(ruleKey, actor.HasPermission(permissionId), description) };
            return brc.GetBrokenRules();
        }

        /// <summary>
        /// Checks if one of the permissions for the specific actor.
        /// </summary>
        /// <returns>
        /// A collection of one business rule that was broken, if the provided actor didn't have any of the specified permissions;
        /// The business rule is the default "You do not have permission to do this operation.".
        /// Otherwise Returns a business rule collection without any broken rules.
        /// </returns>
        /// <remarks>
        /// To get rule description, first the <paramref name="ruleKey"/> is used to look up the rule description text in language database.
        /// If the rule description is not found in language database, then the contex's GrantHelper_PermissionDeniedDescription key is used.
        /// Finally, if the latter is also not found, the rule is formatted with the default permission denied message
        /// </remarks>
        /// <param name="actor">The actor for which to check the necessary permissions</param>
        /// <param name="ruleKey">The key that will be used to look up the description text</param>
        /// <param name="ruleDescriptions">Rule descriptions</param>
        /// <param name="permissionIDs">The IDs of the permission to check</param>
        public static BusinessRuleCollection CheckAnyPermission(IActor actor, string ruleKey, ITextSource ruleDescriptions, params object[] permissionIDs)
        {
            string description = null;
            if (!string.IsNullOrEmpty(ruleKey))
            {
                description = ruleDescriptions.GetString(ruleKey);
            }
            if (string.IsNullOrEmpty(description))
            {
                description = GetPermissionDeniedDescription(ruleDescriptions);
            }

            BusinessRuleCollection rules = new BusinessRuleCollection();
            bool hasPermission = false;

            // An empty permission list leaves hasPermission false, so the rule is reported broken.
            // The loop stops at the first granted permission.
            foreach (object permissionId in permissionIDs)
            {
                if (actor.HasPermission(permissionId))
                {
                    hasPermission = true;
                    break;
                }
            }

            rules.Add(new BusinessRule(ruleKey, hasPermission, description));
            return rules.GetBrokenRules();
        }

    }

}
