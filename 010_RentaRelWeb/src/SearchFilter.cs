using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

using eWorld.UI;

using RentaRel.BusinessLayer;
using Delegates = RentaRel.BusinessLayer.Delegates;

namespace RentaRel.Web
{
    /// <summary>
    /// Allows users to enter more advanced search criteria than 
    /// SearchCriteria control. Supports AllowNull, AddWithOr and Negate properties.
    /// </summary>
    [ToolboxData("<{0}:SearchFilter runat=server></{0}:SearchFilter>")]
    [Designer(typeof(SearchFilterDesigner))]
    public class SearchFilter : WebControl, INamingContainer, ISearchFilter
    {
		/// <summary>
		/// Separates words in typed text: GetMultipleValues splits on it, ParsePhrases ends a word
		/// on it outside quotes, and SetControlMultipleValues joins Values with it when writing
		/// them back into one text box.
		/// </summary>
		public const char WordDelimiter = ' ';
		/// <summary>
		/// Surrounds a phrase so it stays one value: typing "big car" with the quotes gives a
		/// single value that contains the space, instead of the two values big and car.
		/// </summary>
		public const char PhraseMarker = '"';

        /// <summary>
        /// Bit flags read by IntervalFlagsUtil.ShouldCreateInterval to decide whether a field gets
        /// an end-value control. Never (0) and Always (all bits set) are matched by equality, so
        /// only those exact values short-circuit; every other combination goes through the per-bit
        /// checks in order.
        /// </summary>
        [Flags]
        public enum IntervalFlags : uint
        {
            /// <summary>
            /// The four type bits are matched against the field's DataType through TypeUtil;
            /// CodeList and Lookup are extra bits that code-list and lookup fields need in addition
            /// to their type bit.
            /// </summary>
            Date = 1, Integer = 2, 
            FloatingPointNumber = 4, Text = 8, 
            CodeList = 16, Lookup = 32, 
            /// <summary>
            /// The two Obey flags let a field's AllowIntervalSearch setting decide before any type
            /// bit is looked at, one flag for each of its two values.
            /// </summary>
            ObeyAllowIntervalSearchIfFalse = 64, 
            ObeyAllowIntervalSearchIfTrue = 128, 
            Never = 0, 
            /// <summary>
            /// Default is 1|2|4|8|64|128 = 207. Because both Obey flags are set, each field's
            /// AllowIntervalSearch alone decides the outcome and the type bits are never reached.
            /// </summary>
            Default = Date | Integer | FloatingPointNumber | Text | ObeyAllowIntervalSearchIfFalse | ObeyAllowIntervalSearchIfTrue, 
            /// <summary>
            /// DefaultExceptText is 1|2|4|64 = 71: a field with AllowIntervalSearch false gets no
            /// interval, and one with it true falls through to the type bits, so dates and numbers
            /// get an interval while text, code-list and lookup fields do not.
            /// </summary>
            DefaultExceptText = Date | Integer | FloatingPointNumber | ObeyAllowIntervalSearchIfFalse, 
            Always = 0xffffffff
        }


        /// <summary>
        /// One group of fields rendered through a single set of controls, with the caption and
        /// description shown for the group as a whole.
        /// </summary>
        internal class SharedControlDef
        {
            /// <summary>
            /// Sorted field names of the group; Fields[0] is the share name used for every control
            /// ID of the group.
            /// </summary>
            public string[] Fields;
            /// <summary>
            /// Null until ControlSharingList.LinkToEngine fills it from the member fields'
            /// captions; a non-null value, even an empty one, is kept as given.
            /// </summary>
            public string Caption;
            public string Description;

            /// <summary>
            /// Throws if fields is null, since the array is cloned before anything else.
            /// </summary>
            public SharedControlDef(string[] fields, string caption, string description)
            {
                // Copies and sorts the names, so later changes to the caller's array cannot alter
                // the group and Fields[0] is always the alphabetically first name, whatever order
                // the names were given in.
                this.Fields = (string[])fields.Clone();
                Array.Sort(this.Fields);

                this.Caption = caption;
                this.Description = description;
            }
        }


        /// <summary>
        /// Holds the groups of fields that share controls. A field name can belong to at most one
        /// group, which CheckNewEntry enforces on every Add, and groups are identified by their
        /// position in the list, which is what GetCombinationIndexForField returns.
        /// </summary>
        public class ControlSharingList : ICloneable
        {
            /// <summary>
            /// Group definitions in the order they were added; indexes into this list are the
            /// combination indexes used by GetShareName and GetCombination.
            /// </summary>
            private List<SharedControlDef> sharings = new List<SharedControlDef>();

			/// <summary>
			/// Placed between member captions when a group caption is built, e.g. "First name /
			/// Last name".
			/// </summary>
			private const string captionDelimiter = " / ";
			/// <summary>
			/// Placed between member descriptions when a group description is built.
			/// </summary>
			private const string descriptionDelimiter = " ";


            /// <summary>
            /// Only this assembly creates lists; other code gets one through
            /// SearchFilter.ControlSharing or through Clone.
            /// </summary>
            internal ControlSharingList() 
                { }

            /// <summary>
            /// Validates every grouped field name against the engine before filling any caption, so
            /// a bad name throws InvalidOperationException and leaves all groups untouched.
            /// CreateChildControls calls it after OverrideFieldProperties, so the derived captions
            /// use overridden field properties.
            /// </summary>
            internal void LinkToEngine(ISearchEngine engine)
            {
                foreach (SharedControlDef comb in this.sharings)
                    foreach (string fieldName in comb.Fields)
                    {
                        // A null result for a grouped name is reported as an exception that names
                        // the missing field.
                        ISearchEngineField field = engine.SearchFields[fieldName];

                        if (field == null)
                            throw new InvalidOperationException
                                ("The provided engine doesn't contain the '" + fieldName + "' field.");
                    }

                // The second pass can index SearchFields without a null check, because the first
                // pass has proved that every grouped name exists in this engine.
                foreach (SharedControlDef sharing in this.sharings)
                    SearchFilter.ControlSharingList.EnsureCaptionAndDescription(sharing, engine);
            }

            /// <summary>
            /// Fills Caption and Description only where they are still null, so texts given to Add
            /// are kept and any later call for the same group does nothing.
            /// </summary>
            private static void EnsureCaptionAndDescription(SharedControlDef combination, ISearchEngine engine)
            {
                // Null means no caption was given; an empty string passed to Add is kept and no
                // caption is derived.
                if (combination.Caption == null)
                {
                    combination.Caption = "";

                    // Captions are joined in the group's sorted field order, and fields whose
                    // caption is null or empty are skipped so no doubled delimiters appear.
                    foreach (string fieldName in combination.Fields)
                    {
                        string caption = engine.SearchFields[fieldName].Caption;

                        if (!string.IsNullOrEmpty(caption))
                            combination.Caption += caption + SearchFilter.ControlSharingList.captionDelimiter;
                    }

                    // Drops the trailing delimiter: captions "First name" and "Last name" build
                    // "First name / Last name / ", and removing the last three characters gives
                    // "First name / Last name". If every member caption was empty the string stays
                    // "" and nothing is removed.
                    if (combination.Caption.Length > 0  &&  SearchFilter.ControlSharingList.captionDelimiter.Length > 0)
                        combination.Caption = combination.Caption.Remove
							(combination.Caption.Length - SearchFilter.ControlSharingList.captionDelimiter.Length);
                }

                // Description is derived separately, so a group may have a given caption and a
                // derived description or the reverse.
                if (combination.Description == null)
                {
                    combination.Description = "";

                    // Same joining as the caption, with a single space between member descriptions
                    // and the trailing space removed afterwards.
                    foreach (string fieldName in combination.Fields)
                    {
                        string desc = engine.SearchFields[fieldName].Description;

                        if (!string.IsNullOrEmpty(desc))
                            combination.Description += desc + SearchFilter.ControlSharingList.descriptionDelimiter;
                    }

                    if (combination.Description.Length > 0  &&  SearchFilter.ControlSharingList.descriptionDelimiter.Length > 0)
                        combination.Description = combination.Description.Remove
							(combination.Description.Length - SearchFilter.ControlSharingList.descriptionDelimiter.Length);
                }
            }

            /// <summary>
            /// Linear scan over every group and its names; returns the index of the first group
            /// listing the name, or -1. Because CheckNewEntry forbids a name in two groups, the
            /// first match is the only one.
            /// </summary>
            internal int GetCombinationIndexForField(string field)
            {
                for (int i = 0; i < this.sharings.Count; i++)
                {
                    SharedControlDef comb = this.sharings[i];

                    foreach (string combField in comb.Fields)
                        if (combField == field)
                            return i;
                }

                return -1;
            }

            /// <summary>
            /// The index must come from GetCombinationIndexForField; -1 or any out-of-range value
            /// makes the list indexer throw ArgumentOutOfRangeException.
            /// </summary>
            internal SharedControlDef GetCombination(int index)
            {
                return this.sharings[index];
            }

            /// <summary>
            /// Throws ArgumentOutOfRangeException when the field is in no group, so callers test
            /// ContainsField first, as CreateChildControls and CreateLabelCell do.
            /// </summary>
            internal SharedControlDef GetCombination(string field)
            {
                int index = this.GetCombinationIndexForField(field);
                return this.sharings[index];
            }


            /// <summary>
            /// Adds a group whose caption and description will both be built from the member fields
            /// by LinkToEngine.
            /// </summary>
            public void Add(string[] fields)
            {
                this.CheckNewEntry(fields);
                this.sharings.Add(new SharedControlDef(fields, null, null));
            }

            /// <summary>
            /// Adds a group with explicit texts; passing null for either one lets LinkToEngine
            /// build that text from the fields.
            /// </summary>
            public void Add(string[] fields, string caption, string description)
            {
                this.CheckNewEntry(fields);
                this.sharings.Add(new SharedControlDef(fields, caption, description));
            }

            /// <summary>
            /// Throws if any of the names already belongs to some group, so a field never ends up
            /// in two groups; the list is unchanged when it throws, because the check runs before
            /// the add.
            /// </summary>
            private void CheckNewEntry(string[] fields)
            {
                foreach (string fieldName in fields)
                {
                    if (this.ContainsField(fieldName))
                        throw new InvalidOperationException("The current instance already defines a "
                            +        "sharing combination for the '" + fieldName + "' field.");
                }
            }

            /// <summary>
            /// True when the field belongs to any group; this decides the group caption, the shared
            /// control IDs, the missing add-with-OR box and the forced AddWithOr in
            /// InitDynamicFilter.
            /// </summary>
            public bool ContainsField(string field)
            {
                int index = this.GetCombinationIndexForField(field);

                if (index >= 0)
                    return true;

                return false;
            }

            private bool ContainsCombination(string[] fields)
            {
                string[] sortedFields = (string[])fields.Clone();
                Array.Sort(sortedFields);

                foreach (SharedControlDef sharing in this.sharings)
                    if (ControlSharingList.ArraysAreEqual(sharing.Fields, sortedFields))
                        return true;

                return false;
            }

            /// <summary>
            /// Compares element by element with ordinal string equality; both arrays must already
            /// be sorted for an order-insensitive match, which callers ensure by sorting their copy
            /// first.
            /// </summary>
            private static bool ArraysAreEqual(string[] left, string[] right)
            {
                if (left.Length != right.Length)
                    return false;

                for (int i = 0; i < left.Length; i++)
                    if (left[i] != right[i])
                        return false;

                return true;
            }

            /// <summary>
            /// Matches a group regardless of the order of the given names, because both sides are
            /// sorted: Remove({"B", "A"}) removes the group added as {"A", "B"}. Nothing happens
            /// when no group matches, and a subset of a group's names never matches.
            /// </summary>
            public void Remove(string[] fields)
            {
                string[] sortedFields = (string[])fields.Clone();
                Array.Sort(sortedFields);

                int index = -1;

                for (int i = 0; i < this.sharings.Count; i++)
                {
                    SharedControlDef sharing = this.sharings[i];
                    
                    if (ControlSharingList.ArraysAreEqual(sortedFields, sharing.Fields))
                    {
                        index = i;
                        break;
                    }
                }

                // Only the first matching group is removed, which is the only one, since names
                // cannot repeat across groups.
                if (index >= 0)
                    this.sharings.RemoveAt(index);
            }

            public void Clear()
            {
                this.sharings.Clear();
            }

            /// <summary>
            /// GetSettings includes ControlSharing only when this is above zero.
            /// </summary>
            public int Count
            {
                get
                    { return this.sharings.Count; }
            }

            /// <summary>
            /// Returns copies of each group's sorted names, so callers cannot change the groups by
            /// editing the result.
            /// </summary>
            public string[][] GetCombinations()
            {
                string[][] result = new string[this.sharings.Count][];

                for (int i = 0; i < result.Length; i++)
                    result[i] = this.sharings[i].Fields.Clone() as string[];

                return result;
            }

            #region ICloneable Members

            /// <summary>
            /// The clone has its own list, so adding or removing groups on one does not change the
            /// other, but both hold the same SharedControlDef objects; captions filled in by
            /// LinkToEngine on one are therefore visible through the other.
            /// </summary>
            public object Clone()
            {
                ControlSharingList clone = new ControlSharingList();

                foreach (SharedControlDef def in this.sharings)
                    clone.sharings.Add(def);

                return clone;
            }

            #endregion
        }

        /// <summary>
        /// Evaluates IntervalFlags against one field for CreateSearchFieldCells.
        /// </summary>
        private static class IntervalFlagsUtil
        {
            /// <summary>
            /// Checks rules in a fixed order and the first that applies wins: Never, Always, the
            /// two AllowIntervalSearch overrides, then code-list and lookup fields, which need
            /// their own bit plus the type bit, and finally the type bit alone. Example with
            /// criteria CodeList|Integer (18) for an integer code-list field whose
            /// AllowIntervalSearch is false: no Obey flag is set, the CodeList bit is present and
            /// the Integer bit allows the type, so the interval is created.
            /// </summary>
            public static bool ShouldCreateInterval(ISearchEngineField field, SearchFilter.IntervalFlags criteria)
            {
                if (SearchFilter.IntervalFlagsUtil.IsNever(criteria))
                    return false;

                if (SearchFilter.IntervalFlagsUtil.IsAlways(criteria))
                    return true;

                // With ObeyAllowIntervalSearchIfFalse set, a field that disallows intervals gets
                // none regardless of its type or of other bits.
                if (!field.AllowIntervalSearch  &&  SearchFilter.IntervalFlagsUtil.IsSet(criteria, IntervalFlags.ObeyAllowIntervalSearchIfFalse))
                    return false;

                if (field.AllowIntervalSearch  &&  SearchFilter.IntervalFlagsUtil.IsSet(criteria, IntervalFlags.ObeyAllowIntervalSearchIfTrue))
                    return true;

                // A field with both a code list and a lookup builder is judged by the code-list
                // rule only, because this branch returns before the lookup branch.
                if (field.CodeList != null)
                {
                    if (!SearchFilter.IntervalFlagsUtil.IsSet(criteria, IntervalFlags.CodeList))
                        return false;

                    return SearchFilter.IntervalFlagsUtil.IsAllowedForType(criteria, field.DataType);
                }

                if (field.LookupBuilder != null)
                {
                    if (!SearchFilter.IntervalFlagsUtil.IsSet(criteria, IntervalFlags.Lookup))
                        return false;

                    return SearchFilter.IntervalFlagsUtil.IsAllowedForType(criteria, field.DataType);
                }

                // Plain fields need only the bit for their type family.
                return SearchFilter.IntervalFlagsUtil.IsAllowedForType(criteria, field.DataType);
            }


            /// <summary>
            /// Equality, not a bit test: only the value 0 counts as Never.
            /// </summary>
            private static bool IsNever(SearchFilter.IntervalFlags criteria)
            {
                return criteria == SearchFilter.IntervalFlags.Never;
            }

            /// <summary>
            /// Only the exact all-bits value counts as Always; a combination such as Default does
            /// not.
            /// </summary>
            private static bool IsAlways(SearchFilter.IntervalFlags criteria)
            {
                return criteria == SearchFilter.IntervalFlags.Always;
            }

            /// <summary>
            /// True when any bit of flag is present in criteria; callers pass single-bit flags, so
            /// this is a plain bit test.
            /// </summary>
            private static bool IsSet(SearchFilter.IntervalFlags criteria, IntervalFlags flag)
            {
                return (criteria & flag) != 0;
            }

            /// <summary>
            /// Type families are tested in the order text, integer, date, floating point, and the
            /// first family that matches decides; a type in none of these families never gets an
            /// interval.
            /// </summary>
            private static bool IsAllowedForType(SearchFilter.IntervalFlags criteria, Type type)
            {
                if (TypeUtil.IsText(type))
                    return SearchFilter.IntervalFlagsUtil.IsSet(criteria, IntervalFlags.Text);

                if (TypeUtil.IsInteger(type))
                    return SearchFilter.IntervalFlagsUtil.IsSet(criteria, IntervalFlags.Integer);

                if (TypeUtil.IsDate(type))
                    return SearchFilter.IntervalFlagsUtil.IsSet(criteria, IntervalFlags.Date);

                if (TypeUtil.IsFloatingPointNumber(type))
                    return SearchFilter.IntervalFlagsUtil.IsSet(criteria, IntervalFlags.FloatingPointNumber);

                return false;
            }
        }

        /// <summary>
        /// Chooses which control CreateSearchClient builds for fields that have a LookupBuilder.
        /// </summary>
        public enum LookupControlType
        {
            BoundLookup, BoundAutoComplete
        }


        #region Constants and Fields

        /// <summary>
        /// The width of the image (+a bit more) that is used in the advanced option.
        /// </summary>
        private const int IntervalToggleImgWidth = 20;

        /// <summary>
        /// Server ID of the show/hide advanced options link; GetToggleAdvancedOptionsButton finds
        /// it by this ID and the toggle script addresses it by the matching ClientID.
        /// </summary>
        private const string ToggleAdvancedOptionsButtonId = "btnToggleAdvOptions";

        // Append to all ID's (auto generated ones) of elements in advanced mode areas.
        private const string EndValueSuffix = "_EndValue";

        /// <summary>
        /// The engine whose SearchFields are rendered. CreateChildControls, OrderedFields, the
        /// toggle script and the reset paths all read it directly, so it has to be set before child
        /// controls are created.
        /// </summary>
        private ISearchEngine engine;

        /// <summary>
        /// If true - allow user to negate filters.
        /// </summary>
        private bool invertFilterEnabled = false;

        /// <summary>
        /// If true - allow user to combine multiple filters with OR.
        /// </summary>
        private bool addWithOrEnabled = false;

        /// If true all fields flagged as "IsAutoPopulated" will be overwritten with data
        /// retrieved from user. "IsAutoPopulated" fields 
        /// will not be overwritten if this flag is false.
        private bool overwriteAutoPopulatedFields = false;
        /// <summary>
        /// If true all fields flagged as "IsHidden" will be overwritten with data
        /// retrieved from user. "IsHidden" fields 
        /// will not be overwritten if this flag is false.
        /// </summary>
        private bool overwriteHiddenFields = false;
        /// <summary>
        /// If true, all autopopulated fields will be reset. 
        /// </summary>
        private bool resetAutoPopulatedFields = false;
        /// <summary>
        /// If true, all hidden fields will be reset. 
        /// </summary>
        private bool resetHiddenFields = false;

        // default search builder control
        private ButtonType searchButtonType = ButtonType.Button;
        /// <summary>
        /// Each action has a standard Button and a TemplateButton; both are always added to the
        /// button row and wired to the same handler, and Render shows at most one of them according
        /// to the matching ButtonType and visibility property.
        /// </summary>
        private TemplateButton btnSearchCustom = new TemplateButton();
        /// <summary>
        /// Kept in a field rather than on the button, because Render recomputes each variant's
        /// Visible from this value and the button type.
        /// </summary>
        private bool searchButtonVisible = true;
        private Button btnSearch = new Button();

        private ButtonType resetButtonType = ButtonType.Button;
        private TemplateButton btnResetCustom = new TemplateButton();
        private bool resetButtonVisible = true;
        private Button btnReset = new Button();

        private ButtonType saveFilterForActorButtonType = ButtonType.Button;
        private TemplateButton btnSaveCustom = new TemplateButton();
        private bool saveFilterForActorButtonVisible = false;
        private Button btnSaveFilterForActor = new Button();

        private ButtonType findFilterForActorButtonType = ButtonType.Button;
        private TemplateButton btnFindFilterForActorCustom = new TemplateButton();
        private bool findFilterButtonVisible = false;
        private Button btnFindFilterForActor = new Button();

        /// <summary>
        /// Lists the named states from PredefinedSearchEngineFieldsStates; item values are the
        /// URL-encoded states, and the first item, with an empty value, stands for no predefined
        /// filter.
        /// </summary>
        private DropDownList cmbOpenPredefinedFilter = new DropDownList();       

        /// <summary>
        /// Formats values into controls and parses typed text; its DateProvider also sets the
        /// calendars' culture when it is a CultureInfo.
        /// </summary>
        private IMessageFormatter formatter = new MessageFormatter();

        /// <summary>
        /// Maps a display name to a serialized field state; BindPredefinedFilters turns each entry
        /// into a combo item.
        /// </summary>
        private IDictionary<string, string> predefinedSearchEngineFieldsStates =
            new Dictionary<string, string>();

        private string openPredefinedFilterCaption;

        private string addWithOrText;
        private string addWithOrToolTip;
        private string invertFilterText;
        private string invertFilterToolTip;
        private string collapseIntervalImageUrl;
        private string expandIntervalImageUrl;

        /// <summary>
        /// Turns on the any-word check box for eligible fields; when it is checked, typed text is
        /// split into several values.
        /// </summary>
        private bool anyWordOrPhraseEnabled = false;
        private bool ignorePhrases = false;
        private string anyWordOrPhraseText;
        private string anyWordOrPhraseToolTip;

        /// <summary>
        /// Characters removed from typed text on the server and rejected on keypress in the
        /// browser.
        /// </summary>
        private string bannedChars;
        /// <summary>
        /// Zero means no limit on how many words or phrases are kept.
        /// </summary>
        private int maxWordCount = 0;
        private bool textSearchModeSelectionEnabled = false;
        private string textSearchModeDefaultCaption;
        private string textSearchModeAnywhereInTextCaption;
        private string textSearchModeBeginningOfTextCaption;
        private string textSearchModeExactMatchCaption;

        /// <summary>
        /// Turns on the is-null check box on every row.
        /// </summary>
        private bool isNullEnabled = false;
        private string isNullText;
        private string isNullToolTip;

        /// <summary>
        /// Used when the text source supplies no caption for the advanced options link.
        /// </summary>
        private string showAdvancedOptionsCaption = "Show advanced options";
        private string hideAdvancedOptionsCaption = "Hide advanced options";
        /// <summary>
        /// When false, rows of fields whose Usage is AdvancedOptions and every advanced-option cell
        /// start hidden with a display style.
        /// </summary>
        private bool advancedOptionsVisible = true;
        private bool toggleAdvancedOptionsButtonVisible = false;

        /// <summary>
        /// Applied to generated text boxes, drop-downs, lookups, auto-completes and value-set
        /// lists; calendars do not receive it.
        /// </summary>
        private Unit fieldControlWidth;

        private string dropDownListCssClass;
        private string textBoxCssClass;
        private string checkBoxCssClass;

        // Calendar property backing fields
        private Style calendarWeekdayStyle = new Style();
        private Style calendarMonthHeaderStyle = new Style();
        private Style calendarOffMonthStyle = new Style();
        private Style calendarButtonStyle = new Style();
        private Style calendarGoToTodayStyle = new Style();
        private Style calendarTodayDayStyle = new Style();
        private Style calendarDayHeaderStyle = new Style();
        private Style calendarWeekendStyle = new Style();
        private Style calendarSelectedDateStyle = new Style();
        private Style calendarClearDateStyle = new Style();
        /// <summary>
        /// A new DateTime is DateTime.MinValue; it is passed to each calendar as the bound when
        /// nothing else is set, and GetSettings omits it.
        /// </summary>
        private DateTime calendarLowerBoundDate = new DateTime();
        private DateTime calendarUpperboundDate = new DateTime();
        /// <summary>
        /// Null leaves the calendars' own image setting in place until assigned.
        /// </summary>
        private string calendarImageUrl = null;
        private eWorld.UI.DisplayType calendarControlDisplay =
            eWorld.UI.DisplayType.TextBoxImage;

        /// <summary>
        /// Lookups created in CreateChildControls are queued here with their field and registered
        /// with a SearchProviderBuilder in OnPreRender.
        /// </summary>
        private List<Pair<ISearchEngineField, BoundLookup>> lookupsToRegister =
            new List<Pair<ISearchEngineField, BoundLookup>>();
        /// <summary>
        /// Auto-complete controls are queued the same way and registered by RegisterAutoComplete in
        /// OnPreRender.
        /// </summary>
        private List<Pair<ISearchEngineField, BoundAutoComplete>> autoCompletesToRegister =
            new List<Pair<ISearchEngineField, BoundAutoComplete>>();

        /// <summary>
        /// Decides whether lookup fields get a BoundLookup or a BoundAutoComplete.
        /// </summary>
        LookupControlType lookupType = LookupControlType.BoundLookup;
        /// <summary>
        /// Optional static method that builds a lookup's TextQueryKey from its field; when null,
        /// the key is LookupTextQueryKeyPrefix followed by the binding name.
        /// </summary>
        Delegates.Function<string, ISearchEngineField> lookupTextQueryKeyGenerator;
        private string lookupSkinID;
        private bool lookupReadOnly = false;
        private string lookupTextQueryKeyPrefix;
        private string lookupBuilderSkinID;
        private string lookupFilterComponentAssembly;
        private string lookupFilterComponentClass;
        private string lookupFilterComponentSkinID;
        private string lookupViewComponentAssembly;
        private string lookupViewComponentClass;
        private string lookupViewComponentSkinID;
        private string autoCompleteSkinID;

        /// <summary>
        /// Per-field property overrides, keyed first by binding name and then by property name,
        /// applied to the engine fields by OverrideFieldProperties before rows are built.
        /// </summary>
        private LevelTwoDictionary<string, string, object> searchFieldProperties = new LevelTwoDictionary<string, string, object>();
        /// <summary>
        /// Cache for OrderedFields, built on first use and kept for the life of this instance.
        /// </summary>
        private ArrayList orderedFields;
        private ControlSharingList controlSharing = new ControlSharingList();
        /// <summary>
        /// Shared by all instances; each new instance copies it into intervalCriteria when
        /// constructed, so changing it later affects only instances created afterwards.
        /// </summary>
        private static IntervalFlags defaultIntervalCriteria = IntervalFlags.Default;
        /// <summary>
        /// Per-instance criteria that CreateSearchFieldCells passes to ShouldCreateInterval for
        /// each field.
        /// </summary>
        private IntervalFlags intervalCriteria = SearchFilter.defaultIntervalCriteria;
        /// <summary>
        /// Set by BindPredefinedFilters, so the combo is filled at most once per instance even when
        /// OnPreRender runs more than once.
        /// </summary>
        private bool predefinedFiltersAreBound;
        /// <summary>
        /// Outer layout table; all field rows, the toggle row and the button row go into it, and
        /// the CssClass property is stored on it.
        /// </summary>
        private Table tblControlContainer = new Table();

        /// <summary>
        /// Obtained once per instance from SearchFilterTextSourceFactory; any non-null text it
        /// provides overrides the matching property set on this control.
        /// </summary>
        private ISearchFilterTextSource textSource = SearchFilterTextSourceFactory.GetTextSource();

        #endregion


        /// <summary>
        /// Hides the save and find buttons and the predefined-filter combo until configured. Render
        /// later recomputes both button variants' Visible from their properties, while the combo's
        /// visibility is OpenPredefinedFilterVisible itself.
        /// </summary>
        public SearchFilter()
        {
            this.btnSaveFilterForActor.Visible = false;
            this.btnFindFilterForActor.Visible = false;
            this.cmbOpenPredefinedFilter.Visible = false;
        }

        /// <summary>
        /// Rebuilds the whole control tree: clears existing children, applies field overrides and
        /// links the sharing groups, adds one row per field or group in ordinal order, then the
        /// advanced-options toggle row and finally the button row. Throws InvalidOperationException
        /// when a sharing group names a field the engine lacks.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first keeps a repeated call from adding the table twice, which would
            // duplicate every row and control ID.
            this.Controls.Clear();

            this.tblControlContainer.CellSpacing = 1;
            this.tblControlContainer.CellPadding = 0;
            this.tblControlContainer.BorderWidth = 0;
            this.Controls.Add(this.tblControlContainer);

            
            // Runs before LinkToEngine so captions derived for sharing groups use the overridden
            // field properties, and before any row is built so the overrides shape the controls.
            this.OverrideFieldProperties();
            // Fills missing group captions and descriptions; CreateLabelCell reads them right
            // after.
            this.ControlSharing.LinkToEngine(this.Engine);

            // Binding names already rendered. When a group's first field in ordinal order comes
            // up, every name in the group is added, so the other members are skipped; for a group
            // {FirstName, LastName} where LastName comes first, LastName's turn builds the row
            // with IDs based on FirstName and FirstName's turn is skipped.
            StringCollection rendered = new StringCollection();
            bool first = true;
            foreach (ISearchEngineField field in this.OrderedFields)
                if (!rendered.Contains(field.BindingName))
                {
                    // Decided before the row is built so the whole group can be marked as rendered
                    // afterwards.
                    bool share = this.ControlSharing.ContainsField(field.BindingName);

                    #region Create the field row

                    // The row shows the begin and end values of the field whose turn it is, with
                    // IDs based on the group's share name.
                    TableRow controlRow = this.CreateSearchFieldRow(field);
                    this.tblControlContainer.Rows.Add(controlRow);

                    // If "end value" control is generated, see if it should be
                    // expanded.
                    if (field.EndValue != null)
                        this.ExpandEndValueCell(field);

                    #endregion

                    // Marks either every name in the group or the single field as rendered.
                    if (share)
                    {
                        SharedControlDef comb = this.ControlSharing.GetCombination(field.BindingName);
                        foreach (string fieldName in comb.Fields)
                            rendered.Add(fieldName);
                    }
                    else
                        rendered.Add(field.BindingName);

                    // Puts the cursor in the first rendered field's main control; a control that
                    // cannot be found is skipped.
                    if (first)
                    {
                        Control c = this.GetControl(field, false);
                        if (c != null)
                            c.Focus();
                    }
                    first = false;
                }


            // The row where open predefined filter, search, etc. buttons are displayed.
            this.CreateToggleAdvancedOptionsRow();

            #region Create predefined filter/search/reset/save buttons container

            // The button row spans every column of the first row, which is the first field row
            // with its label, field and auxiliary cells, or the toggle row when there are no
            // fields.
            TableCell btnControlCell = new TableCell();

            btnControlCell.ColumnSpan = this.tblControlContainer.Rows.Count > 0 ? 
                this.tblControlContainer.Rows[0].Cells.Count : 1;

            // The new row's index is taken before adding it: Mono's Rows.Add returns the new count, not the index.
            int row = this.tblControlContainer.Rows.Count;
            this.tblControlContainer.Rows.Add(new TableRow());
            this.tblControlContainer.Rows[row].Cells.Add(btnControlCell);

            // Buttons sit in a nested full-width table, so their cells do not widen the field
            // columns above.
            Table tblBtnControlContainer = new Table();
            btnControlCell.Controls.Add(tblBtnControlContainer);

            tblBtnControlContainer.CellPadding = 0;
            tblBtnControlContainer.CellSpacing = 2;
            tblBtnControlContainer.Width = new Unit("100%");

            TableRow btnRow = new TableRow();
            tblBtnControlContainer.Rows.Add(btnRow);

            #region Search button

            TableCell btnSearchCell = new TableCell();
            btnRow.Cells.Add(btnSearchCell);

            // Both variants are added; Render later makes at most one of them visible.
            btnSearchCell.Controls.Add(this.btnSearch);
            btnSearchCell.Controls.Add(this.btnSearchCustom);

            // Both variants raise the same handler, so a click runs Search whichever variant is
            // shown.
            this.btnSearch.Click += new EventHandler(btnSearch_Click);
            this.btnSearchCustom.Click += new EventHandler(btnSearch_Click);
            #endregion

            #region Reset button

            TableCell btnResetCell = new TableCell();
            btnRow.Cells.Add(btnResetCell);

            btnResetCell.Controls.Add(this.btnReset);
            btnResetCell.Controls.Add(this.btnResetCustom);

            // Reset runs through one handler for both variants, like the other actions.
            this.btnReset.Click += new EventHandler(btnReset_Click);
            this.btnResetCustom.Click += new EventHandler(btnReset_Click);
            #endregion

            #region Save button

            // The save variants raise btnSaveFilterForActor_Click, which calls SaveFilterForActor.
            TableCell btnSaveCell = new TableCell();
            btnRow.Cells.Add(btnSaveCell);

            btnSaveCell.Controls.Add(this.btnSaveFilterForActor);
            btnSaveCell.Controls.Add(this.btnSaveCustom);

            this.btnSaveFilterForActor.Click += new EventHandler(btnSaveFilterForActor_Click);
            this.btnSaveCustom.Click += new EventHandler(btnSaveFilterForActor_Click);
            #endregion

            #region Find Filter button

            TableCell btnFindCell = new TableCell();
            btnRow.Cells.Add(btnFindCell);

            btnFindCell.Controls.Add(this.btnFindFilterForActor);
            btnFindCell.Controls.Add(this.btnFindFilterForActorCustom);

            this.btnFindFilterForActor.Click += new EventHandler(btnFindFilterForActor_Click);
            this.btnFindFilterForActorCustom.Click += new EventHandler(btnFindFilterForActor_Click);
            #endregion

            #region Load filters button
            // Add 'Open filter for user' drop down list button.                
            TableCell btnOpenPredefinedCell = new TableCell();
            btnRow.Cells.Add(btnOpenPredefinedCell);

            btnOpenPredefinedCell.Controls.Add(this.cmbOpenPredefinedFilter);

            // Auto postback makes choosing an item post the page, where SelectedIndexChanged opens
            // the chosen state.
            this.cmbOpenPredefinedFilter.AutoPostBack = true;
            this.cmbOpenPredefinedFilter.SelectedIndexChanged += new EventHandler(cmbOpenPredefinedFilter_SelectedIndexChanged);
            #endregion

            // A trailing full-width cell takes up the remaining space, so the button cells stay as
            // narrow as their content.
            TableCell extraCell = new TableCell();
            extraCell.Width = new Unit("100%");
            btnRow.Cells.Add(extraCell);

            // The row is hidden only when none of its buttons is visible.
            bool btnVisible = this.SearchButtonVisible || this.ResetButtonVisible
                || this.SaveButtonVisible || this.OpenPredefinedFilterVisible || this.FindFilterButtonVisible;

            if (!btnVisible)
                this.tblControlContainer.Rows[row].Visible = false;

            #endregion 
        }

        /// <summary>
        /// Builds one field's row: a label cell, then the cells from CreateSearchFieldCells. The
        /// row ID comes from the share name, so a group's row is found under its first sorted name.
        /// </summary>
        private TableRow CreateSearchFieldRow(ISearchEngineField field)
        {
            TableRow controlRow = new TableRow();
            controlRow.ID = this.GetRowId(field);

            // Hide if advanced option and advanced options are not visible.
            bool hide = !this.AdvancedOptionsVisible
                && field.Usage == SearchFieldUsage.AdvancedOptions;

            // Rows are hidden with a display style rather than Visible false, so they are still
            // rendered and the toggle script can show them again in the browser.
            if (hide)
                controlRow.Style["display"] = "none";

            // Create the caption
            controlRow.Cells.Add(this.CreateLabelCell(field));

            // Create the control
            TableCell[] cells = this.CreateSearchFieldCells(field);
            foreach (TableCell cell in cells)
                controlRow.Cells.Add(cell);

            // Hide hidden fields.
            if (field.IsHidden)
                controlRow.Style["display"] = "none";

            // IsHidden rows stay in the markup with display none, so their controls still post
            // back values.
            return controlRow;
        }

        /// <summary>
        /// Returns two cells: the main value control and an auxiliary cell holding a one-row nested
        /// table with the interval cells, an optional value-set list and the advanced-options cell.
        /// </summary>
        private TableCell[] CreateSearchFieldCells(ISearchEngineField field)
        {
            TableCell fieldCell = new TableCell();
            fieldCell.Controls.Add(this.CreateFieldControl(field, false));

            TableCell auxSearchCell = new TableCell();

            Table tblRight = new Table();
            auxSearchCell.Controls.Add(tblRight);
            tblRight.CellSpacing = 0;
            tblRight.CellPadding = 0;
            tblRight.BorderWidth = 0;
            TableRow rightRow = new TableRow();
            tblRight.Rows.Add(rightRow);

            // Create interval control/toggle button
            if (SearchFilter.IntervalFlagsUtil.ShouldCreateInterval(field, this.IntervalCriteria))
            {
                // The end-value cell comes before its toggle image, so an opened interval appears
                // between the main control and the toggle.
                this.CreateEndValueCell(field, rightRow);
                this.CreateToggleEndValueCell(field, rightRow);
            }
            else
            {
                // Placeholders keep the same two leading cells, the first as wide as the toggle
                // image, so columns line up with rows that do have intervals.
                rightRow.Cells.Add(new TableCell { Width = IntervalToggleImgWidth });
                rightRow.Cells.Add(new TableCell());
            }

            // Value-set and advanced-option cells follow on every row, after the interval cells or
            // their placeholders.
            this.CreatePredefinedNameValueSetsCell(field, rightRow);            
            this.CreateAdvancedOptionsCell(field, rightRow);
            
            return new TableCell[] { fieldCell, auxSearchCell };
        }

        /// <summary>
        /// Adds a cell only when the field has at least one value set; rows without them have one
        /// cell fewer in the nested table.
        /// </summary>
        private void CreatePredefinedNameValueSetsCell(ISearchEngineField field, TableRow controlRow)
        {
            if (field.ValueSets != null  &&  field.ValueSets.Count > 0)
            {
                TableCell valueSetsCell = new TableCell();
                controlRow.Cells.Add(valueSetsCell);

                DropDownList ddlValueSets = this.CreateValueSetDdl(field);
                valueSetsCell.Controls.Add(ddlValueSets);
            }
        }
        /// <summary>
        /// Adds the image that opens or closes the end-value cell. It starts with the expand image;
        /// ExpandEndValueCell switches it to the collapse image when the field already has an end
        /// value.
        /// </summary>
        private void CreateToggleEndValueCell(ISearchEngineField field, TableRow controlRow)
        {
            // Registration checks whether the block already exists, so calling it for every
            // interval field adds the script only once.
            this.RegisterToggleControlVisibilityByButtonScript();

            TableCell toggleCell = new TableCell();
            controlRow.Cells.Add(toggleCell);

            HtmlImage toggleImg = new HtmlImage();

            toggleImg.Border = 0;
            toggleImg.Src = this.ExpandIntervalImageUrl;
            // The onclick call passes the client IDs built with the parent prefix, i.e. this
            // control's ClientID, an underscore and the server ID, for example ClientID +
            // "_Cell_City_EndValue" for a field whose share name is City.
            toggleImg.Attributes["onclick"] = this.GetToggleControlVisibilityByButtonScriptName()
                + "('" + this.GetEndValueCellId(field, true) + "', '" + this.GetToggleButtonId(field, true) + "', '" 
				+ this.GetIsValidEndValueCheckBoxId(field, true) + "'); ";
            // The server ID has no prefix; ExpandEndValueCell and CollapseEndValueCell find the
            // image by it.
            toggleImg.ID = this.GetToggleButtonId(field, false);
            toggleImg.Width = IntervalToggleImgWidth;
            toggleImg.Height = IntervalToggleImgWidth;
            toggleImg.Style[HtmlTextWriterStyle.Cursor] = "pointer";

            toggleCell.Controls.Add(toggleImg);
        }

        /// <summary>
        /// Builds the hidden end-value cell: a dash label, the end-value control created with
        /// isEndValueControl true, and a hidden IsValid check box. The toggle script checks that
        /// box when the cell opens and clears it when it closes, and GetValue reads the end value
        /// only while it is checked.
        /// </summary>
        private void CreateEndValueCell(ISearchEngineField field, TableRow controlRow)
        {
            TableCell endValueCell = new TableCell();
            endValueCell.ID = this.GetEndValueCellId(field, false);
            // Initially invisible.
            endValueCell.Style["display"] = "none";
            endValueCell.Wrap = false;

            // Create '-' label.
            Label lblValueDelimiter = new Label();
            lblValueDelimiter.Text = " -  ";
            endValueCell.Controls.Add(lblValueDelimiter);

            // Add value control.
            endValueCell.Controls.Add(this.CreateFieldControl(field, true));

            // Add "IsValid" checkbox.
            CheckBox chkIsStatusValid = new CheckBox();
            // The check box shares its ID pattern with the cell and toggle image, so the server
            // helpers and the script can find all three from the share name.
            chkIsStatusValid.ID = this.GetIsValidEndValueCheckBoxId(field, false);
            chkIsStatusValid.Style["display"] = "none"; // Initially invisible.
            chkIsStatusValid.EnableViewState = true;
            // Present in the markup but never shown; it carries the interval's open or closed
            // state back to the server on postback.
            endValueCell.Controls.Add(chkIsStatusValid);

            controlRow.Cells.Add(endValueCell);
        }

        /// <summary>
        ///  Returns JavaScript name of the function that is attached
        ///  to the client-side 'onclick' event of the interval toggle
        /// </summary>
        private string GetToggleControlVisibilityByButtonScriptName()
        {
            // Prefixing with ClientID gives each SearchFilter on a page its own function name, so
            // several instances do not overwrite one another's toggle function.
            return this.ClientID + "_ToggleControlVisibilityByButton";
        }

        /// <summary>
        /// Registers a JavaScript function that toggles the visibility of id-specified
        /// control depending on the current visibility of the id-specified button's image.
        /// </summary>
        private void RegisterToggleControlVisibilityByButtonScript()
        {
            string funcName = this.GetToggleControlVisibilityByButtonScriptName();

            #region Check if script is already registered
            // Keyed by the function name, so a page with many interval fields registers the script
            // once per SearchFilter.
            bool registered = this.Page.ClientScript.IsClientScriptBlockRegistered(
                typeof(Page), funcName);

            if (registered)
                return;
            #endregion

            #region Generate script body
            string js = "";
            // The generated function takes the three client IDs and returns without doing anything
            // if any of the elements is missing.
            js = js + "\n" + "function " + funcName + @"(controlId, buttonId, isValidCheckBoxId)";
            js = js + "\n" + @"{";
            js = js + "\n" + @"    var ctl = document.getElementById(controlId);";
            js = js + "\n" + @"    var btn = document.getElementById(buttonId);";
            js = js + "\n" + @"    var isValidChk = document.getElementById(isValidCheckBoxId);";
            js = js + "\n" + @"";
            js = js + "\n" + @"    if (ctl == null  ||  btn == null  ||  isValidChk == null)";
            js = js + "\n" + @"        return;";
            js = js + "\n" + @"";
            // Opening sets display to block, shows the collapse image and checks IsValid; closing
            // reverses all three, matching ExpandEndValueCell and CollapseEndValueCell on the
            // server.
            js = js + "\n" + @"    if (ctl.style.display == 'none')";
            js = js + "\n" + @"    {";
            js = js + "\n" + @"        ctl.style.display = 'block';";
            // Image URLs are resolved through WebUtil.ResolveUrl before being embedded, because
            // the script assigns src directly in the browser.
            js = js + "\n" + @"        btn.src = '" + SearchFilter.GetAbsoluteUrl(this.CollapseIntervalImageUrl) + @"';";
            js = js + "\n" + @"        isValidChk.checked = true;";
            js = js + "\n" + @"    }";
            js = js + "\n" + @"    else";
            js = js + "\n" + @"    {";
            js = js + "\n" + @"        ctl.style.display = 'none';";
            js = js + "\n" + @"        btn.src = '" + SearchFilter.GetAbsoluteUrl(this.ExpandIntervalImageUrl) + @"';";
            js = js + "\n" + @"        isValidChk.checked = false;";
            js = js + "\n" + @"    }";
            js = js + "\n" + @"}";
            #endregion

            // The true argument makes the framework wrap the text in script tags.
            this.Page.ClientScript.RegisterClientScriptBlock(
                typeof(Page), funcName, js, true);
        }

        private static string GetAbsoluteUrl(string url)
        {
            return WebUtil.ResolveUrl(url);
        }

        /// <summary>
        /// Uses the group caption for shared fields, otherwise the field's own caption, and appends
        /// a colon and a non-breaking space.
        /// </summary>
        private TableCell CreateLabelCell(ISearchEngineField field)
        {
            string caption;
            
            if (this.ControlSharing.ContainsField(field.BindingName))
                caption = this.ControlSharing.GetCombination(field.BindingName).Caption;
            else
                caption = field.Caption;

            TableCell labelCell = new TableCell();
            // Text is set as markup, so the non-breaking space entity renders as a space that does
            // not wrap.
            labelCell.Text = caption + ":&nbsp;";
            labelCell.HorizontalAlign = HorizontalAlign.Right;

            return labelCell;
        }

        /// <summary>
        /// Creates the check box that inverts the field's filter, pre-checked from field.Negate;
        /// its ID uses the share name, so a group has one box.
        /// </summary>
        private CheckBox CreateNegateCheckBox(ISearchEngineField field)
        {
            CheckBox chkNegate = new CheckBox();
            chkNegate.ID = this.GetNegateCheckBoxId(field);
            chkNegate.Text = this.InvertFilterText;
            chkNegate.CssClass = this.CheckBoxCssClass;
            chkNegate.ToolTip = this.InvertFilterToolTip;
            chkNegate.Checked = field.Negate;

            // Labels containing a space get nowrap, so a multi-word label stays on one line next
            // to its box.
            bool nowrapRequired = !string.IsNullOrEmpty(this.InvertFilterText) 
				&&  this.InvertFilterText.Contains(" ");

            if (nowrapRequired)
                chkNegate.Style["white-space"] = "nowrap";

            return chkNegate;
        }

        /// <summary>
        /// Creates the add-with-OR box, pre-checked from field.AddWithOr; CreateAdvancedOptionsCell
        /// never calls it for shared fields, whose AddWithOr is set by InitDynamicFilter.
        /// </summary>
        private CheckBox CreateAddWithOrCheckBox(ISearchEngineField field)
        {
            CheckBox chkAddWithOr = new CheckBox();
            chkAddWithOr.ID = this.GetAddWithOrCheckBoxId(field);
            chkAddWithOr.Text = this.AddWithOrText;
            chkAddWithOr.CssClass = this.CheckBoxCssClass;
            chkAddWithOr.ToolTip = this.AddWithOrToolTip;
            chkAddWithOr.Checked = field.AddWithOr;

            bool nowrapRequired = !string.IsNullOrEmpty(this.AddWithOrText) 
				&&  this.AddWithOrText.Contains(" ");

            if (nowrapRequired)
                chkAddWithOr.Style["white-space"] = "nowrap";

            return chkAddWithOr;
        }

        /// <summary>
        /// Not pre-checked here; SetControlMultipleValues checks it when the field holds more than
        /// one value.
        /// </summary>
        private CheckBox CreateAnyWordCheckBox(ISearchEngineField field)
        {
            CheckBox chkAnyWordOrPhrase = new CheckBox();
            chkAnyWordOrPhrase.ID = this.GetAnyWordCheckBoxId(field);
            chkAnyWordOrPhrase.Text = this.AnyWordOrPhraseText;
            chkAnyWordOrPhrase.CssClass = this.CheckBoxCssClass;
            chkAnyWordOrPhrase.ToolTip = this.AnyWordOrPhraseToolTip;

            bool nowrapRequired = !string.IsNullOrEmpty(this.AnyWordOrPhraseText) 
				&&  this.AnyWordOrPhraseText.Contains(" ");

            if (nowrapRequired)
                chkAnyWordOrPhrase.Style["white-space"] = "nowrap";

            return chkAnyWordOrPhrase;
        }

        /// <summary>
        /// Binds the field's value sets with each item's Key as value and Name as text, then
        /// inserts a blank first item whose value "" InitDynamicFilter turns back into a null key.
        /// </summary>
        private DropDownList CreateValueSetDdl(ISearchEngineField field)
        {
            DropDownList ddlValueSets = new DropDownList();
            ddlValueSets.ID = this.GetValueSetsDdlId(field);
            ddlValueSets.CssClass = this.DropDownListCssClass;
            ddlValueSets.Width = this.FieldControlWidth;

            ddlValueSets.DataSource = field.ValueSets;
            ddlValueSets.DataValueField = "Key";
            ddlValueSets.DataTextField = "Name";
            ddlValueSets.DataBind();

            ddlValueSets.Items.Insert(0, new ListItem("", ""));

            // Selects the stored key only when some item has it; the try/catch keeps a failing
            // selection from breaking the page.
            if (field.SelectedValueSetKey != null)
                try
                {
                    if (ddlValueSets.Items.FindByValue(field.SelectedValueSetKey) != null)
                        ddlValueSets.SelectedValue = field.SelectedValueSetKey;
                }
                catch
                    { }

            return ddlValueSets;
        }

        /// <summary>
        /// Lists only the modes the field allows, in the fixed order Default, BeginningOfText,
        /// AnywhereInText, ExactMatch, with each enum name as the item value; InitDynamicFilter
        /// parses that name back with NumberParser.ParseEnum.
        /// </summary>
        private DropDownList CreateSelectTextModeDdl(ISearchEngineField field)
        {
            DropDownList ddlSelectTextMode = new DropDownList();
            ddlSelectTextMode.ID = this.GetSelectTextModeDdlId(field);
            ddlSelectTextMode.CssClass = this.DropDownListCssClass;

            // The following code is needed so that the items can be localized.
            bool defaultAllowed = Array.IndexOf(
                field.AllowedTextSearchModes, TextSearchMode.Default) >= 0;

            if (defaultAllowed)
                ddlSelectTextMode.Items.Add(new ListItem(
                        this.TextSearchModeDefaultCaption, TextSearchMode.Default.ToString()));

            bool beginningOfTextAllowed = Array.IndexOf(
                field.AllowedTextSearchModes, TextSearchMode.BeginningOfText) >= 0;

            if (beginningOfTextAllowed)
                ddlSelectTextMode.Items.Add(new ListItem(
                        this.TextSearchModeBeginningOfTextCaption, TextSearchMode.BeginningOfText.ToString()));

            bool anywhereInTextAllowed = Array.IndexOf(
                field.AllowedTextSearchModes, TextSearchMode.AnywhereInText) >= 0;

            if (anywhereInTextAllowed)
                ddlSelectTextMode.Items.Add(new ListItem(
                        this.TextSearchModeAnywhereInTextCaption, TextSearchMode.AnywhereInText.ToString()));

            bool exactMatchAllowed = Array.IndexOf(
                field.AllowedTextSearchModes, TextSearchMode.ExactMatch) >= 0;

            if (exactMatchAllowed)
                ddlSelectTextMode.Items.Add(new ListItem(
                        this.TextSearchModeExactMatchCaption, TextSearchMode.ExactMatch.ToString()));

            // Selecting a mode the list lacks throws, and the first listed mode is selected
            // instead.
            try
            {
                ddlSelectTextMode.SelectedValue = field.SelectedTextSearchMode.ToString();
            }
            catch
            {
                ddlSelectTextMode.SelectedIndex = 0;
            }

            return ddlSelectTextMode;
        }

        /// <summary>
        /// Creates the is-null box, pre-checked from field.IsNull; InitDynamicFilter copies its
        /// state back to the field.
        /// </summary>
        private CheckBox CreateIsNullCheckBox(ISearchEngineField field)
        {
            CheckBox chkIsNull = new CheckBox();
            chkIsNull.ID = this.GetIsNullCheckBoxId(field);
            chkIsNull.Text = this.IsNullText;
            chkIsNull.CssClass = this.CheckBoxCssClass;
            chkIsNull.ToolTip = this.IsNullToolTip;
            chkIsNull.Checked = field.IsNull;

            bool nowrapRequired = !string.IsNullOrEmpty(this.IsNullText)
                && this.IsNullText.Contains(" ");

            if (nowrapRequired)
                chkIsNull.Style["white-space"] = "nowrap";

            return chkIsNull;
        }

        /// <summary>
        /// Read by CreateSearchClient each time a lookup field's control is built.
        /// </summary>
        [Description("Specifies the type of lookup control to be rendered when a search engine builder is specified for a search field.")]
        [Category("Behavior")]
        [DefaultValue(LookupControlType.BoundLookup)]
        public LookupControlType LookupType
        {
            get { return this.lookupType; }
            set { this.lookupType = value; }
        }

        /// <summary>
        /// Dispatches on LookupType; a value outside the two enum members throws ArgumentException.
        /// </summary>
        private Control CreateSearchClient(ISearchEngineField field, bool isEndValueControl)
        {
            switch (this.LookupType)
            {
                case LookupControlType.BoundLookup:
                    return this.CreateLookupControl(field, isEndValueControl);

                case LookupControlType.BoundAutoComplete:
                    return this.CreateAutoCompleteControl(field, isEndValueControl);
                    
                default:
                    throw new ArgumentException
                        ("The specified search client type is not supported: " + this.lookupType);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual Delegates.Function<string, ISearchEngineField> LookupTextQueryKeyGenerator
        {
            get { return this.lookupTextQueryKeyGenerator; }

            set
            {
                // Only a static method or null is accepted; an instance method throws
                // ArgumentException and the previous generator is kept.
                if (value != null  &&  !value.Method.IsStatic)
                    throw new ArgumentException("The provided method must be static.");

                this.lookupTextQueryKeyGenerator = value;
            }
        }

        [Description("Skin applied to generated BoundLookup controls.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string LookupSkinID
        {
            get { return this.lookupSkinID; }
            set { this.lookupSkinID = value; }
        }

        [Description("Whether the generated BoundLookup controls allow user input.")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public virtual bool LookupReadOnly
        {
            get { return this.lookupReadOnly; }
            set { this.lookupReadOnly = value; }
        }

        [Description("Prefix used to build the values for TextQueryKey properties of the generated BoundLookup controls.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string LookupTextQueryKeyPrefix
        {
            get { return this.lookupTextQueryKeyPrefix; }
            set { this.lookupTextQueryKeyPrefix = value; }
        }

        [Description("Skin applied to generated SearchProviderBuilder controls.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string LookupBuilderSkinID
        {
            get { return this.lookupBuilderSkinID; }
            set { this.lookupBuilderSkinID = value; }
        }

        [Description("Full name of the assembly which contains the ISearchFilter class which is instantiated for lookup fields.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string LookupFilterComponentAssembly
        {
            get { return this.lookupFilterComponentAssembly; }
            set { this.lookupFilterComponentAssembly = value; }
        }

        [Description("Full name of the ISearchFilter class which is instantiated for lookup fields.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string LookupFilterComponentClass
        {
            get { return this.lookupFilterComponentClass; }
            set { this.lookupFilterComponentClass = value; }
        }

        [Description("Skin applied to generated ISearchFilter controls.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string LookupFilterComponentSkinID
        {
            get { return this.lookupFilterComponentSkinID; }
            set { this.lookupFilterComponentSkinID = value; }
        }

        [Description("Full name od the assembly which contains the ISearchView class which is instantiated for lookup fields.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string LookupViewComponentAssembly
        {
            get { return this.lookupViewComponentAssembly; }
            set { this.lookupViewComponentAssembly = value; }
        }

        [Description("Full name of the ISearchView class which is instantiated for lookup fields.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string LookupViewComponentClass
        {
            get { return this.lookupViewComponentClass; }
            set { this.lookupViewComponentClass = value; }
        }

        [Description("Skin applied to generated ISearchView controls.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string LookupViewComponentSkinID
        {
            get { return this.lookupViewComponentSkinID; }
            set { this.lookupViewComponentSkinID = value; }
        }

        /// <summary>
        /// Wires one queued BoundLookup to a SearchProviderBuilder for the field's LookupBuilder.
        /// Optional filter and view controls are created by ReflectionUtil.TryCreateInstance from
        /// the configured assembly and class names and added to the builder; when that yields no
        /// Control, the part is left out. Called from OnPreRender once per queued control.
        /// </summary>
        private void RegisterLookup(ISearchEngineField field, BoundLookup lookup)
        {
            SearchProviderBuilder spBuilder = new SearchProviderBuilder();

            if (!string.IsNullOrEmpty(this.LookupBuilderSkinID))
                spBuilder.SkinID = this.LookupBuilderSkinID;

            // Skins are applied to the builder and to each part against this.Page, so the control
            // must already be on a page.
            spBuilder.ApplyStyleSheetSkin(this.Page);

            // The as cast turns any result that is not a Control into null, which leaves the
            // filter out.
            Control filter = ReflectionUtil.TryCreateInstance(
                this.LookupFilterComponentAssembly, this.LookupFilterComponentClass) as Control;

            if (filter != null)
            {
                if (!string.IsNullOrEmpty(this.LookupFilterComponentSkinID))
                    filter.SkinID = this.LookupFilterComponentSkinID;

                filter.ApplyStyleSheetSkin(this.Page);
                spBuilder.Controls.Add(filter);
            }

            Control view = ReflectionUtil.TryCreateInstance(
                this.LookupViewComponentAssembly, this.LookupViewComponentClass) as Control;
    
            if (view != null)
            {
                if (!string.IsNullOrEmpty(this.LookupViewComponentSkinID))
                    view.SkinID = this.LookupViewComponentSkinID;

                view.ApplyStyleSheetSkin(this.Page);
                spBuilder.Controls.Add(view);
            }

            // Only fields with a non-null LookupBuilder reach here, because CreateFieldControl
            // creates lookups only for them.
            spBuilder.EngineBuilder = field.LookupBuilder;

            // The provider name joins a fixed prefix, the binding name and the builder's type
            // name, so the begin and end lookups of one field register under the same name.
            string spName = "RentaRel.BusinessLayer.SearchFilter.e563dec0b9a54546a6d642f4c532cce5." + 
                field.BindingName + "." + field.LookupBuilder.GetType();

            spBuilder.RegisterForClient(spName, lookup,
                true, new string[] { field.BindingName, field.BindingName });
        }

        /// <summary>
        /// Creates a BoundLookup for the begin or end value and queues it for RegisterLookup. With
        /// no generator, TextQueryKey is prefix plus binding name: prefix "lk_" and field "City"
        /// give "lk_City".
        /// </summary>
        private Control CreateLookupControl(ISearchEngineField field, bool isEndValueControl)
        {
            BoundLookup lkp = new BoundLookup();

            lkp.ID = this.GetLookupId(field, isEndValueControl);
            lkp.Width = this.FieldControlWidth;
            lkp.ReadOnly = this.LookupReadOnly;
            lkp.SkinID = this.LookupSkinID;
            lkp.TextQueryKey = this.LookupTextQueryKeyGenerator != null ?
                this.LookupTextQueryKeyGenerator(field) : this.GetLookupTextQueryKey(field);

            // SelectedValue is formatted with the invariant culture, so 1.5 becomes "1.5" in any
            // page culture, while Text uses the Formatter when one is set and ToString otherwise.
            object val = isEndValueControl ? field.EndValue : field.BeginValue;
            if (val != null)
            {
                // Required by older code, needs to stay.
                lkp.SelectedValue =
                    string.Format(CultureInfo.InvariantCulture, "{0}", val);

                // Override required for <Nullable> fields and others that
                // need more formatting.
                lkp.Text = this.Formatter != null ? this.Formatter.Format(val) :
                    val.ToString();
            }

            // Registration is deferred to OnPreRender, which walks this list.
            this.lookupsToRegister.Add(
                new Pair<ISearchEngineField, BoundLookup>(field, lkp));

            return lkp;
        }

        private string GetLookupTextQueryKey(ISearchEngineField field)
        {
            return this.LookupTextQueryKeyPrefix + field.BindingName;
        }

        /// <summary>
        /// Skin applied to generated BoundAutoComplete controls.
        /// </summary>
        [Description("Skin applied to generated BoundAutoComplete controls.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public string AutoCompleteSkinID
        {
            get { return this.autoCompleteSkinID; }
            set { this.autoCompleteSkinID = value; }
        }

        /// <summary>
        /// Same registration as RegisterLookup without filter or view parts, using the same
        /// provider name pattern, so begin and end controls of a field share the name.
        /// </summary>
        private void RegisterAutoComplete(ISearchEngineField field, BoundAutoComplete lookup)
        {
            SearchProviderBuilder spBuilder = new SearchProviderBuilder();

            if( !string.IsNullOrEmpty(this.LookupBuilderSkinID) )
                spBuilder.SkinID = this.LookupBuilderSkinID;         

            spBuilder.ApplyStyleSheetSkin(this.Page);          


            spBuilder.EngineBuilder = field.LookupBuilder;

            string spName = "RentaRel.BusinessLayer.SearchFilter.e563dec0b9a54546a6d642f4c532cce5." +
                field.BindingName + "." + field.LookupBuilder.GetType();

            spBuilder.RegisterForClient(spName, lookup,
                true, new string[] { field.BindingName, field.BindingName });
        }

        /// <summary>
        /// Creates a BoundAutoComplete with the shared lookup ID pattern and queues it for
        /// RegisterAutoComplete; unlike CreateLookupControl it sets no TextQueryKey and no
        /// read-only flag.
        /// </summary>
        private Control CreateAutoCompleteControl(ISearchEngineField field, bool isEndValueControl)
        {
            BoundAutoComplete lookup = new BoundAutoComplete();
            lookup.Width = this.FieldControlWidth;
            lookup.SkinID = this.AutoCompleteSkinID;
            lookup.ID = this.GetLookupId(field, isEndValueControl);


            // Same value handling as CreateLookupControl: invariant-culture SelectedValue and
            // formatter-based Text.
            object val = isEndValueControl ? field.EndValue : field.BeginValue;
            if (val != null)
            {
                lookup.SelectedValue = string.Format(CultureInfo.InvariantCulture, "{0}", val);

                // Override required for <Nullable> fields and others that
                // need more formatting.
                lookup.Text = this.Formatter != null ? this.Formatter.Format(val) :
                    val.ToString();
            }

            this.autoCompletesToRegister.Add(
                new Pair<ISearchEngineField, BoundAutoComplete>(field, lookup));

            return lookup;
        }

        /// <summary>
        /// Chooses the control by precedence: a lookup builder wins, then a code list, then a date
        /// type, and everything else gets a text box. GetControl, GetValue and SetControlValue
        /// repeat this precedence to rebuild the ID, so a change here must be made in all four or
        /// the controls will not be found.
        /// </summary>
        private Control CreateFieldControl(
            ISearchEngineField field, bool isEndValueControl)
        {
            Control result;

            // The begin or end value, matching isEndValueControl; lookup controls read it
            // themselves.
            object val = isEndValueControl ? field.EndValue : field.BeginValue;

            if (field.LookupBuilder != null)
                result = this.CreateSearchClient(field, isEndValueControl);
            else
            {
                if (field.CodeList != null)
                    result = this.CreateDropDownList(field, isEndValueControl, val);
                else
                {
                    if (TypeUtil.IsDate(field.DataType))
                        result = this.CreateCalendar(field, isEndValueControl, val);
                    else
                        result = this.CreateTextBox(field, isEndValueControl, val);
                }
            }

            // View state is enabled on every generated value control regardless of its type.
            result.EnableViewState = true;

            return result;
        }

        /// <summary>
        /// Binds the code list's data source with its value and display members and inserts a blank
        /// first item, so an unset value maps to index 0 and GetValue gets "", which parses to
        /// null.
        /// </summary>
        private DropDownList CreateDropDownList(
            ISearchEngineField field, bool isEndValueControl, object selectedValue)
        {
            DropDownList ddl = new DropDownList();

            ddl.ID = this.GetDdlId(field, isEndValueControl);
            ddl.CssClass = this.DropDownListCssClass;
            ddl.Width = this.FieldControlWidth;
            ddl.DataSource = field.CodeList.DataSource;
            ddl.DataValueField = field.CodeList.ValueMember;
            ddl.DataTextField = field.CodeList.DisplayMember;
            ddl.DataBind();
            ddl.Items.Insert(0, new ListItem("", "")); 

            // The stored value is formatted with the invariant culture before it is matched
            // against item values.
            if (selectedValue != null)
                try
                {
                    ddl.SelectedValue = string.Format
                        (CultureInfo.InvariantCulture, "{0}", selectedValue);
                }
                catch
                { } // Make sure that invalid old values do not kill the page.

            // Auto-populated or read-only fields drop focus as soon as they get it, so the value
            // cannot be changed by clicking into the control; InitDynamicFilter separately skips
            // auto-populated fields unless overwriting is allowed.
            if (field.IsAutoPopulated  ||  field.IsReadOnly)
                ddl.Attributes["onfocus"] = "javascript:this.blur(); ";

            return ddl;
        }

        /// <summary>
        /// Shows the value through the Formatter. Editable boxes get a keypress handler when
        /// BannedChars is set; it calls the function RegisterCancelBannedCharsScript emits in
        /// OnPreRender.
        /// </summary>
        private TextBox CreateTextBox(ISearchEngineField field, 
            bool isEndValueControl, object selectedValue)
        {
            TextBox txt = new TextBox();

            txt.ID = this.GetTextBoxId(field, isEndValueControl);
            txt.Width = this.FieldControlWidth;
            txt.CssClass = this.TextBoxCssClass;

            if (selectedValue != null)
            	txt.Text = this.Formatter.Format(selectedValue);

            if (field.IsAutoPopulated  ||  field.IsReadOnly)
                txt.Attributes["onfocus"] = "javascript:this.blur(); ";
            else
                if (!string.IsNullOrEmpty(this.BannedChars))
                    txt.Attributes["onkeypress"] = "return " 
                        + this.GetCancelBannedCharsScriptName() 
                        + "(event);";

            return txt;
        }

        /// <summary>
        /// Builds a nullable CalendarPopup with a clear-date option and free text entry. The
        /// bounds, image, display type and styles come from the Calendar properties, and the same
        /// Style instances are assigned to every generated calendar.
        /// </summary>
        private CalendarPopup CreateCalendar(ISearchEngineField field, 
            bool isEndValueControl, object selectedValue)
        {
            CalendarPopup cal = new CalendarPopup();

            cal.ID = this.GetCalendarId(field, isEndValueControl);
            
            // The culture is taken from the formatter's DateProvider only when it is a
            // CultureInfo; otherwise the calendar keeps its own.
            if (this.formatter.DateProvider is CultureInfo)
                cal.Culture = (CultureInfo)this.formatter.DateProvider;

            cal.Nullable = true;
            cal.DisableTextBoxEntry = false;
            cal.ShowClearDate = true;
            cal.LowerBoundDate = this.CalendarLowerBoundDate;
            cal.UpperBoundDate = this.CalendarUpperBoundDate;

            cal.ImageUrl = this.CalendarImageUrl;
            cal.ControlDisplay = this.CalendarControlDisplay;
            // Applies the text-box CSS class to the calendar's own text box children, so typed
            // dates look like the other text boxes.
            foreach (Control subCtl in cal.Controls)
                if (subCtl is TextBox)
                    ((TextBox)subCtl).CssClass = this.TextBoxCssClass;

            cal.WeekdayStyle = this.CalendarWeekdayStyle;
            cal.MonthHeaderStyle = this.CalendarMonthHeaderStyle;
            cal.OffMonthStyle = this.CalendarOffMonthStyle;
            cal.ButtonStyle = this.CalendarButtonStyle;
            cal.GoToTodayStyle = this.CalendarGoToTodayStyle;
            cal.TodayDayStyle = this.CalendarTodayDayStyle;
            cal.DayHeaderStyle = this.CalendarDayHeaderStyle;
            cal.WeekendStyle = this.CalendarWeekendStyle;
            cal.SelectedDateStyle = this.CalendarSelectedDateStyle;
            cal.ClearDateStyle = this.CalendarClearDateStyle;

            // Only a DateTime preselects a date; any other value leaves the calendar empty.
            if (selectedValue != null  &&  selectedValue is DateTime)
                cal.SelectedValue = (DateTime)selectedValue;

            if (field.IsAutoPopulated  ||  field.IsReadOnly)
                cal.Attributes["onfocus"] = "javascript:this.blur(); ";

            return cal;
        }

        /// <summary>
        /// Opens a field's interval on the server, matching what the toggle script does in the
        /// browser: shows the cell, checks IsValid so GetValue reads the end value, and shows the
        /// collapse image. Fields without an interval have no such cell and are left alone.
        /// </summary>
        private void ExpandEndValueCell(ISearchEngineField field)
        {
            string cellId = this.GetEndValueCellId(field, false);

            // FindControl searches within this naming container, so the unprefixed server ID is
            // used.
            TableCell cell = this.FindControl(cellId) as TableCell;

            if (cell == null)
                return;

            #region First make its container visible
            cell.Style["display"] = "block";

            // The check box and image are created together with the cell in
            // CreateSearchFieldCells, so when the cell exists the casts assume both exist.
            CheckBox chk = (CheckBox)this.FindControl(this.GetIsValidEndValueCheckBoxId
                (field, false));

            chk.Checked = true;

            HtmlImage toggleImg = (HtmlImage)this.FindControl
                (this.GetToggleButtonId(field, false));

            toggleImg.Src = this.CollapseIntervalImageUrl;
            #endregion
        }

        /// <summary>
        /// Reverse of ExpandEndValueCell: hides the cell, clears IsValid so the end value is
        /// ignored on the next read, and shows the expand image.
        /// </summary>
        private void CollapseEndValueCell(ISearchEngineField field)
        {
            string cellId = this.GetEndValueCellId(field, false);

            TableCell cell = this.FindControl(cellId) as TableCell;

            if (cell == null)
                return;

            #region First hide its container
            cell.Style["display"] = "none";

            CheckBox chk = (CheckBox)this.FindControl(this.GetIsValidEndValueCheckBoxId
                (field, false));

            chk.Checked = false;

            HtmlImage toggleImg = (HtmlImage)this.FindControl
                (this.GetToggleButtonId(field, false));

            toggleImg.Src = this.ExpandIntervalImageUrl;
            #endregion

        }

        /// <summary>
        /// Returns id name of the "interval toggle"-button.
        /// </summary>
        private string GetToggleButtonId(ISearchEngineField field, bool useParentPrefix)
        {
            string shareName = this.GetShareName(field);
            // For share name "City" the server ID is "Toggle_City_EndValue" and the client form is
            // ClientID + "_Toggle_City_EndValue"; the end-value cell and IsValid IDs below follow
            // the same pattern with "Cell_" and "IsValid_".
            return useParentPrefix ? this.ClientID + "_Toggle_" 
				+ shareName + SearchFilter.EndValueSuffix : "Toggle_" + shareName + SearchFilter.EndValueSuffix;
        }

        private string GetEndValueCellId(ISearchEngineField field, bool useParentIdPrefix)
        {
            string shareName = this.GetShareName(field);
            return useParentIdPrefix ? this.ClientID + "_Cell_" 
				+ shareName + SearchFilter.EndValueSuffix : "Cell_" + shareName + SearchFilter.EndValueSuffix;
        }

        private string GetIsValidEndValueCheckBoxId(ISearchEngineField field, bool useParentIdPrefix)
        {
            string shareName = this.GetShareName(field);
            return useParentIdPrefix ? this.ClientID + "_IsValid_" 
				+ shareName + SearchFilter.EndValueSuffix : "IsValid_" + shareName + SearchFilter.EndValueSuffix;
        }

        /// <summary>
        /// Returns the first sorted name of the field's group, or the field's own binding name.
        /// Every control ID is built from it, so all fields of a group resolve to one set of
        /// controls: a group added as {"LastName", "FirstName"} gives "FirstName" for both fields.
        /// </summary>
        private string GetShareName(ISearchEngineField field)
        {
            int idx = this.ControlSharing.GetCombinationIndexForField(field.BindingName);

            if (idx >= 0)
                return this.ControlSharing.GetCombination(idx).Fields[0];
            else
                return field.BindingName;

        }

        /// <summary>
        /// Returns id name of controls which correspond to fields where the value is determined from a code list.
        /// </summary>
        private string GetDdlId(ISearchEngineField field, bool isEndValueControl)
        {
            string shareName = this.GetShareName(field);

            // Share name "Status" gives "Ddl_Status", and "Ddl_Status_EndValue" for the end value;
            // calendars, text boxes and lookups use "Calendar_", "Txt_" and "Look_" the same way.
            return isEndValueControl ? "Ddl_" + shareName + SearchFilter.EndValueSuffix : "Ddl_" 
				+ shareName;
        }

        /// <summary>
        /// Returns id name of controls which correspond to fields where the value is determined from a Calendar control.
        /// </summary>
        private string GetCalendarId(ISearchEngineField field, bool isEndValueControl)
        {
            string shareName = this.GetShareName(field);

            return isEndValueControl ? "Calendar_" + 
				shareName + SearchFilter.EndValueSuffix : "Calendar_" + shareName;
        }

        /// <summary>
        /// Returns id name of controls which correspond to fields where the value is determined from a TextBox control.
        /// </summary>
        private string GetTextBoxId(ISearchEngineField field, bool isEndValueControl)
        {
            string shareName = this.GetShareName(field);

            return isEndValueControl ? "Txt_" + 
				shareName + SearchFilter.EndValueSuffix : "Txt_" + shareName;
        }

        private string GetLookupId(ISearchEngineField field, bool isEndValueControl)
        {
            string shareName = this.GetShareName(field);

            return isEndValueControl ? "Look_" + 
                shareName + SearchFilter.EndValueSuffix : "Look_" + shareName;

        }

        /// <summary>
        /// The option check boxes, lists and cells below exist once per row and have no end-value
        /// form.
        /// </summary>
        private string GetNegateCheckBoxId(ISearchEngineField field)
        {
            string shareName = this.GetShareName(field);
            return "Negate_" + shareName;
        }

        private string GetAddWithOrCheckBoxId(ISearchEngineField field)
        {
            string shareName = this.GetShareName(field);
            return "AddWithOr_" + shareName;
        }

        private string GetValueSetsDdlId(ISearchEngineField field)
        {
            string shareName = this.GetShareName(field);
            return "ValueSet_" + shareName;
        }

        private string GetAnyWordCheckBoxId(ISearchEngineField field)
        {
            string shareName = this.GetShareName(field);
            return "AnyWord_" + shareName;
        }

        private string GetSelectTextModeDdlId(ISearchEngineField field)
        {
            string shareName = this.GetShareName(field);
            return "SelectTextMode_" + shareName;
        }

        private string GetIsNullCheckBoxId(ISearchEngineField field)
        {
            string shareName = this.GetShareName(field);
            return "IsNull_" + shareName;
        }

        private string GetAdvancedOptionsCellId(ISearchEngineField field)
        {
            string shareName = this.GetShareName(field);
            return "AdvOptions_" + shareName;
        }

        /// <summary>
        /// Row IDs put the share name first, e.g. "City_Row"; the advanced-options script finds
        /// rows by it.
        /// </summary>
        private string GetRowId(ISearchEngineField field)
        {
            string shareName = this.GetShareName(field);
            return shareName + "_Row";
        }

        /// <summary>
        /// Finds a control for the specified field.
        /// </summary>
        /// <returns>Control or null if control with the specified name couldn't be found.</returns>
        public Control GetControl(ISearchEngineField field, bool isEndValueControl)
        {
            Control ctl = null;

            string id = null;

            // Picks the ID with the same precedence as CreateFieldControl; the result is null
            // until child controls exist.
            if (field.LookupBuilder != null)
                id = this.GetLookupId(field, isEndValueControl);
            else
            {
                if (field.CodeList != null)
                    id = this.GetDdlId(field, isEndValueControl);
                else
                    if (TypeUtil.IsDate(field.DataType))
                        id = this.GetCalendarId(field, isEndValueControl);
                    else
                        id = this.GetTextBoxId(field, isEndValueControl);
            }

            if (id != null)
                ctl = this.FindControl(id);

            return ctl;
        }

        private CheckBox GetAddWithOrCheckBox(ISearchEngineField field)
        {
            return this.FindControl(this.GetAddWithOrCheckBoxId(field)) as CheckBox;
        }

        private CheckBox GetNegateCheckBox(ISearchEngineField field)
        {
            return this.FindControl(this.GetNegateCheckBoxId(field)) as CheckBox;
        }

        private DropDownList GetValueSetsDdl(ISearchEngineField field)
        {
            return this.FindControl(this.GetValueSetsDdlId(field)) as DropDownList;
        }

        private DropDownList GetSelectTextModeDdl(ISearchEngineField field)
        {
            return this.FindControl(
                this.GetSelectTextModeDdlId(field)) as DropDownList;
        }

        private CheckBox GetIsNullCheckBox(ISearchEngineField field) 
        {
            return this.FindControl(this.GetIsNullCheckBoxId(field)) as CheckBox;
        }

        /// <summary>
        /// Gets a value from the specified control. Does not check the type.
        /// </summary>
        /// <param name="useExactTextMatch">True if TextSearchMode should be set to ExactMatch for this field.</param>
        private object GetValue(ISearchEngineField field,
            bool isEndValueControl, out bool useExactTextMatch)
        {
            object result = null;
            useExactTextMatch = false;
            IMessageFormatter frm = this.Formatter;

            // Never read the end value control value if its "IsValid" checkbox is not checked.
            if (isEndValueControl && !this.HasValidEndValueCheckboxStatus(field)) 
                return null;

            // The branches mirror CreateFieldControl, so each field is read from the control type
            // it was given.
            if (field.LookupBuilder != null)
            {
                string lookupId = this.GetLookupId(field, isEndValueControl);

                IBoundLookupControl lookup = this.FindControl(lookupId) 
                    as IBoundLookupControl;

                if(lookup != null)
                {
                    // For text lookups, an exact-match search is requested when the field allows
                    // ExactMatch and the trimmed text equals the trimmed selected value, i.e. the
                    // text is the provider's value rather than free typing. SelectedValue "ABC"
                    // with Text " ABC" gives true; Text "AB" gives false.
                    if(TypeUtil.IsText(field.DataType))
                    {
                        // Text to search for equals the value selected
                        // if the provider supports text search for key field as well.
                        bool providerIdentifierOrTextValueSearch =
                            Array.IndexOf(field.AllowedTextSearchModes, TextSearchMode.ExactMatch) >= 0;

                        bool userSelectedProviderValue = lookup.SelectedValue.Trim() == lookup.Text.Trim();

                        useExactTextMatch = providerIdentifierOrTextValueSearch 
                            && userSelectedProviderValue;
                    }

                    // The value is parsed from the lookup's Text, not its SelectedValue.
                    result = SearchFilter.ParseValue(field, lookup.Text, frm);
                }
            }
            else
            {
                if (field.CodeList != null)
                {
                    string ddlId = this.GetDdlId(field, isEndValueControl);

                    DropDownList ddl =
                        this.FindControl(ddlId) as DropDownList;

                    // The blank first item yields "", which ParseValue turns into null.
                    if(ddl != null)
                        result = SearchFilter.ParseValue(field, ddl.SelectedValue, frm);
                }
                else
                {
                    if (TypeUtil.IsDate(field.DataType))
                    {
                        string calId = this.GetCalendarId(field, isEndValueControl);

                        CalendarPopup cal =
                            this.FindControl(calId) as CalendarPopup;

                        // Calendars return their selected date without parsing, or null when
                        // cleared.
                        if (cal != null)
                            result = cal.SelectedValue;
                    }
                    else
                    {
                        string txtId = this.GetTextBoxId(field, isEndValueControl);

                        TextBox txt =
                            this.FindControl(txtId) as TextBox;

                        if (txt != null)
                        {
                            // Typed text is trimmed and stripped of banned characters before
                            // parsing, which also covers text the keypress script never saw.
                            string text = txt.Text.Trim();
                            text = this.RemoveBannedCharsFromString(text);
                            result = SearchFilter.ParseValue(field, text, frm);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the values for an any-word search, or an empty array when the any-word box is
        /// missing or unchecked, the field has a code list, its type is neither text nor number, or
        /// the text box is empty. Only the begin text box is read.
        /// </summary>
        private object[] GetMultipleValues(ISearchEngineField field)
        {
            CheckBox chkAnyWord = this.FindControl
                (this.GetAnyWordCheckBoxId(field)) as CheckBox;

            bool anyWordOrPhraseSearch = chkAnyWord != null 
                && chkAnyWord.Checked;

            // Lookup fields never have an any-word box, so they drop out at the check-box test
            // above.
            bool multipleValuesRequired =
                 anyWordOrPhraseSearch
                 && field.CodeList == null
                 && (TypeUtil.IsText(field.DataType)
                     || TypeUtil.IsNumber(field.DataType));

            if (!multipleValuesRequired)
                return new object[0];

            #region Read the entered text
            string txt = null;

            string txtId = this.GetTextBoxId(field, false);

            TextBox control =
                this.FindControl(txtId) as TextBox;

            if (control != null)
            {
                txt = control.Text.Trim();

                txt = this.RemoveBannedCharsFromString(txt);
            }

            // Empty or missing text yields no values, so InitDynamicFilter stays on the
            // single-value path.
            if (string.IsNullOrEmpty(txt))
                return new object[0];

            #endregion

            object[] result;

            #region Split the text into words, phrases or numbers
            // Text fields are split on quotes and spaces by ParsePhrases and each piece is kept as
            // a string; with IgnorePhrases, or for numbers, the text is split on single spaces and
            // each piece parsed.
            if (!this.IgnorePhrases
                && TypeUtil.IsText(field.DataType))
            {
                result = this.ParsePhrases(txt);
            }
            else
            {
                // Split keeps empty pieces between repeated spaces: "10  20" gives "10", "" and
                // "20", and the empty piece parses to null and is dropped below.
                string[] words = txt.Split(new char[] { SearchFilter.WordDelimiter });
                ArrayList values = new ArrayList();

                foreach (string word in words)
                {
                    object val = SearchFilter.ParseValue(field, word, this.Formatter);

                    if (val != null)
                        values.Add(val);
                }

                result = ArrayUtil.ToArray<object>(values);
            }
            #endregion

            #region Resize the array if word count checking was specified
            // Values beyond MaxWordCount are dropped from the end: five words with MaxWordCount 3
            // keep the first three. Zero or less means no limit.
            if (this.MaxWordCount > 0
                && result.Length > this.MaxWordCount)
            {
                object[] res = new object[this.MaxWordCount];

                for (int i = 0; 
					i < res.Length; i++)
					res[i] = result[i];

                result = res;
            }
            #endregion

            return result;
        }

        /// <summary>
        /// False when the check box is missing, which is the case for every field without an
        /// interval.
        /// </summary>
        private bool HasValidEndValueCheckboxStatus(ISearchEngineField field)
        {
            string id = this.GetIsValidEndValueCheckBoxId(field, false);
            CheckBox chk = this.FindControl(id) as CheckBox;

            return chk != null && chk.Checked;
        }

        private static object ParseValue(IBindableField field, 
            string s, IMessageFormatter formatter)
        {
            // An empty entry is no value: NumberParser returns text, even empty text, as it is.
            return string.IsNullOrEmpty(s) ? null : NumberParser.ParseValue(field.DataType, s, formatter);
        }

        /// <summary>
        /// Splits the user input by phrases marked by quotation marks and words delimited
        /// by space characters.
        /// </summary>
        /// <param name="userEntry">This parameter must be a string of characters which are
        /// stored in a string representation.</param>
        private object[] ParsePhrases(string userEntry)
        {
            List<string> words = new List<string>();

            // Appending a delimiter makes the loop flush the last word itself, with no extra step
            // after it.
            userEntry = userEntry.Trim() + SearchFilter.WordDelimiter;

            StringBuilder wordBuilder = new StringBuilder();
            bool inPhrase = false;

            // Outside a phrase a space ends the current word and a quote opens a phrase; inside
            // one, only a closing quote ends the word, so spaces are kept. Empty words are
            // discarded. red "big car" blue gives "red", "big car" and "blue".
            foreach (char c in userEntry)
            {
                bool isSpace = c == SearchFilter.WordDelimiter;
                bool isPhraseMarker = c == SearchFilter.PhraseMarker;
                bool addWord = false;

                if (inPhrase)
                {
                    if (isPhraseMarker)
                        addWord = true;
                }
                else
                {
                    if (isSpace)
                        addWord = true;
                }

                if (addWord)
                {
                    // Trim removes spaces at the edges of a phrase, so a quoted " big car "
                    // becomes "big car".
                    string word = wordBuilder.ToString().Trim();

                    if (word.Length > 0)
                        words.Add(word);

                    // Clearing inPhrase here is what closes a phrase once its closing quote ended
                    // the word.
                    inPhrase = false;
                    wordBuilder = new StringBuilder(); 
                }
                else
                {
                    if (isPhraseMarker)
                    {
                        // Cannot be reached: inside a phrase a quote always takes the addWord
                        // branch above.
                        if (inPhrase)
                            throw new Exception("Already in phrase. Shouldn't be here.");

                        inPhrase = true;
                    }
                    else
                    {
                        // Cannot be reached either: outside a phrase a space always takes the
                        // addWord branch.
                        if (isSpace && !inPhrase)
                            throw new Exception("Cannot append space character if not in the phrase. Shouldn't be here.");

                        wordBuilder.Append(c);
                    }
                }

            }

            return ArrayUtil.ToArray<object>(words);
        }

        /// <summary>
        /// Removes every occurrence of each banned character: BannedChars "%*" turns "a%b*" into
        /// "ab". Null or empty input, or no banned characters, returns the input unchanged.
        /// </summary>
        private string RemoveBannedCharsFromString(string dirtyString)
        {
            if (string.IsNullOrEmpty(dirtyString) ||
                string.IsNullOrEmpty(this.BannedChars)) return dirtyString;

            var result = new StringBuilder(dirtyString);

            foreach (var c in this.BannedChars) result.Replace(c.ToString(), "");

            return result.ToString();
        }

        /// <summary>
        /// Writes one value into the begin or end control, chosen with the same precedence as
        /// CreateFieldControl; a control that cannot be found is skipped.
        /// </summary>
        private void SetControlValue(ISearchEngineField field, 
            bool isEndValueControl, object val)
        {
            if (field.LookupBuilder != null)
            {
                string lookupId = this.GetLookupId(field, isEndValueControl);

                IBoundLookupControl lookup = this.FindControl(lookupId)
                    as IBoundLookupControl;

                if(lookup != null)
                {
                    // This seems to work, even after lookups revamp.
                    string textAndSelectedValue = this.Formatter.Format(val);
                    // The lookup's selected value and visible text both get the formatted value.
                    lookup.SelectedValue = textAndSelectedValue;
                    lookup.Text = textAndSelectedValue;
                }
            }
            else
            {
                if (field.CodeList != null)
                {
                    string ddlId = this.GetDdlId(field, isEndValueControl);

                    DropDownList ddl =
                        this.FindControl(ddlId) as DropDownList;

                    if (ddl != null)
                    {
                       string s = this.Formatter.Format(val);

                        // An empty formatted value, or one the list lacks, selects the blank first
                        // item.
                        if (string.IsNullOrEmpty(s))
                            ddl.SelectedIndex = 0;
                        else
                            try
                            {
                                ddl.SelectedValue = s;
                            }
                            catch
                            {
                                ddl.SelectedIndex = 0;
                            }
                    }
                }
                else
                {
                    if (TypeUtil.IsDate(field.DataType))
                    {
                        string calId = this.GetCalendarId(field, isEndValueControl);

                        CalendarPopup cal =
                            this.FindControl(calId) as CalendarPopup;

                        if (cal != null)
                        {
                            // A value that is neither a DateTime nor null makes the cast throw,
                            // and the calendar is then cleared.
                            try
                            {
                                cal.SelectedValue = (DateTime?)val;
                            }
                            catch
                            {
                                cal.SelectedValue = null;
                            }
                        }                      
                    }
                    else
                    {
                        string txtId = this.GetTextBoxId(field, isEndValueControl);

                        TextBox txt =
                            this.FindControl(txtId) as TextBox;

                        if (txt != null)
                            txt.Text = this.Formatter.Format(val);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a field's Values into its begin text box as one line, then checks the any-word
        /// box, so InitDynamicFilter reads the line back as multiple values. Runs only for text or
        /// number fields without a code list that hold two or more values.
        /// </summary>
        private void SetControlMultipleValues(ISearchEngineField field)
        {
            object[] vals = field.Values;

            bool sharedControlShouldBePopulated =
                field.CodeList == null
                && (TypeUtil.IsText(field.DataType)
                    || TypeUtil.IsNumber(field.DataType));

            bool populationIsRequired =
                vals != null  &&  vals.Length > 1;

            if (!sharedControlShouldBePopulated || !populationIsRequired)
                return;

            #region Populate control
            string txtId = this.GetTextBoxId(field, false);

            TextBox control =
                this.FindControl(txtId) as TextBox;

            if (control != null)
            {
                foreach (object val in vals)
                {
                    string s = this.Formatter.Format(val);

                    // Text values containing a space are wrapped in quotes unless IgnorePhrases is
                    // set, so ParsePhrases keeps them whole: values big car and red become "big
                    // car" red.
                    bool useQuotes = !this.IgnorePhrases
                        && TypeUtil.IsText(field.DataType)
                        && s.IndexOf(SearchFilter.WordDelimiter) >= 0;

                    if (useQuotes)
                        s = SearchFilter.PhraseMarker + s + SearchFilter.PhraseMarker;

                    // Each non-empty value is appended with a trailing space, and the Trim below
                    // removes the last one.
                    if (!string.IsNullOrEmpty(s))
                        control.Text = control.Text + s 
							+ SearchFilter.WordDelimiter;
                }

                control.Text = control.Text.Trim();

                #region Check the 'AnyWord/Phrase' checkbox
                // Checking the box keeps the text read as several values on the next postback.
                CheckBox chkAnyWord = this.FindControl
                    (this.GetAnyWordCheckBoxId(field)) as CheckBox;

                if (chkAnyWord != null)
                    chkAnyWord.Checked = true;
                #endregion
            }
            #endregion

            
        }

        /// <summary>
        /// Sorts the engine's fields by Ordinal, breaking ties by their position in the engine:
        /// each key is Ordinal plus position times 1/count, which stays below 1, so for
        /// whole-number ordinals the ordinal always dominates. Ordinals 2, 1, 1 on three fields
        /// give step 1/3 and keys 2.0, 1.33, 1.67, so the order is the second, the third, then the
        /// first field. Built once and cached.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private IList OrderedFields
        {
            get
            {
                if (this.orderedFields == null)
                {
                    SortedList<double, ISearchEngineField> list 
                        = new SortedList<double, ISearchEngineField>();

                    // With no fields the step is infinite, but the loop never runs and the result
                    // is an empty list.
                    double step = 1.0 / this.Engine.SearchFields.Count;

                    for (int i = 0; i < this.Engine.SearchFields.Count; i++)
                    {
                        ISearchEngineField field = this.Engine.SearchFields[i];

                        double key = field.Ordinal + step * i;
                        list.Add(key, field);
                    }

                    this.orderedFields = new ArrayList();
                    foreach (KeyValuePair<double, ISearchEngineField> pair in list)
                        this.orderedFields.Add(pair.Value);
                }

                return this.orderedFields;
            }
        }

        /// <summary>
        /// Must be set before child controls are created; see the engine field.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ISearchEngine Engine
        {
            get { return this.engine; }
            set { this.engine = value; }
        }

        /// <summary>
        /// CreateTextBox and SetControlValue call it directly, while the lookup controls fall back
        /// to ToString when it is null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IMessageFormatter Formatter
        {
            get { return this.formatter; }
            set { this.formatter = value; }
        }

        /// <summary>
        /// Enables the user to invert filter state for particular fields.
        /// See Negate property on SearchEngineField class.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Indicates whether users can invert filters created for search fields.")]
        public virtual bool InvertFilterEnabled
        {
            get { return this.invertFilterEnabled; }
            set { this.invertFilterEnabled = value; }
        }
        
        [Category("Appearance")]
        [Description("Text property for generated CheckBox controls which indicate whether filter created for a search field is inverted.")]
        [DefaultValue(null)]
        public virtual string InvertFilterText
        {
            // Getters of this kind return the text source's value whenever it is non-null, so a
            // value set here shows only when the text source has none; the same holds for the
            // other text, tool tip and caption properties below.
            get
            {
                if (this.TextSource.InvertFilterText != null)
                    return this.TextSource.InvertFilterText;
                else
                    return this.invertFilterText;
            }
            set { this.invertFilterText = value; }
        }

        [Category("Appearance")]
        [Description("ToolTip property for generated CheckBox controls which indicate whether filter created for a search field is inverted.")]
        [DefaultValue(null)]
        public string InvertFilterToolTip
        {
            get
            {
                if (this.TextSource.InvertFilterToolTip != null)
                    return this.TextSource.InvertFilterToolTip;
                else
                    return this.invertFilterToolTip;
            }
            set { this.invertFilterToolTip = value; }
        }

        /// <summary>
        /// Enables the user to combine filters created for different fields 
        /// using logical ORs.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Indicates whether users can choose that filters created for search fields are combined using logical ORs.")]
        public virtual bool AddWithOrEnabled
        {
            get { return this.addWithOrEnabled; }
            set { this.addWithOrEnabled = value; }
        }
        
        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("Text property for generated CheckBox controls which indicate whether filter created for a search field is combined using logical OR.")]
        public virtual string AddWithOrText
        {
            get 
            {
                if (this.TextSource.AddWithOrText != null)
                    return this.TextSource.AddWithOrText;
                else
                    return this.addWithOrText; 
            }
            set { this.addWithOrText = value; }
        }

        [Description("ToolTip property for generated CheckBox controls which indicate whether filter created for a search field is combined using logical OR.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public string AddWithOrToolTip
        {
            get 
            {
                if (this.TextSource.AddWithOrToolTip != null)
                    return this.TextSource.AddWithOrToolTip;
                else
                    return this.addWithOrToolTip; 
            }
            set { this.addWithOrToolTip = value; }
        }

        /// <summary>
        /// Enables the user to aggregate filters by combining words or phrases entered in the control using logical ORs.
        /// Only works for text (eg. string) type fields.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Whether users can choose that records which match any of the words or phrases entered in a search field are retrieved from the data-source.")]
        public virtual bool AnyWordOrPhraseEnabled
        {
            get { return this.anyWordOrPhraseEnabled; }
            set { this.anyWordOrPhraseEnabled = value; }
        }

        /// <summary>
        /// If true, SearchFilter will not support phrases.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Whether users can combine words in phrases when in \"find any word\" mode.")]
        public virtual bool IgnorePhrases
        {
            get { return this.ignorePhrases; }
            set { this.ignorePhrases = value; }
        }

        [Category("Appearance")]
        [Description("Text property for generated CheckBox controls which indicate whether filter created for a search field will try to find any of the specified words/phrases.")]
        [DefaultValue(null)]
        public virtual string AnyWordOrPhraseText
        {
            get
            {
                if (this.TextSource.AnyWordOrPhraseText != null)
                    return this.TextSource.AnyWordOrPhraseText;
                else
                    return this.anyWordOrPhraseText;
            }
            set { this.anyWordOrPhraseText = value; }
        }

        /// <summary>
        /// ToolTip property for generated CheckBox controls which 
        /// indicate whether filter created for a search field will try to find
        /// any of the specified words/phrases.
        /// </summary>
        [Category("Appearance")]
        [Description("ToolTip property for generated CheckBox controls which indicate whether filter created for a search field will try to find any of the specified words/phrases.")]
        [DefaultValue(null)]
        public string AnyWordOrPhraseToolTip
        {
            get
            {
                if (this.TextSource.AnyWordOrPhraseToolTip != null)
                    return this.TextSource.AnyWordOrPhraseToolTip;
                else
                    return this.anyWordOrPhraseToolTip;
            }
            set { this.anyWordOrPhraseToolTip = value; }
        }

        ///<summary>
        /// If set, this property specifies disallowed characters.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(null)]
        [Category("Behavior")]
        [Description("A list of characters that users cannot enter.")]
        public virtual string BannedChars
        {
            // Drives both the client keypress script and the server-side removal in GetValue and
            // GetMultipleValues.
            get { return this.bannedChars; }
            set { this.bannedChars = value; }
        }

        /// <summary>
        /// Specifies how many words or phrases a user can use in one input
        /// field when <see cref="AnyWordOrPhraseEnabled"/> is set to true.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(0)]
        [Category("Behavior")]
        [Description("Maximum number of values/words/phrases a user can search for.")]
        public virtual int MaxWordCount
        {
            // Zero, the default, means no limit; see GetMultipleValues.
            get { return this.maxWordCount; }
            set { this.maxWordCount = value; }
        }

        /// <summary>
        /// Named search field states offered in the open predefined filter control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IDictionary<string, string>
            PredefinedSearchEngineFieldsStates
        {
            get { return this.predefinedSearchEngineFieldsStates; }
            // Assigning null stores a new empty dictionary, so BindPredefinedFilters never sees
            // null.
            set
                { this.predefinedSearchEngineFieldsStates = value != null ? 
                    value : new Dictionary<string, string>(); }
        }

        /// <summary>
        /// If true all fields flagged as "IsAutoPopulated" will be overwritten with data
        /// retrieved from user. "IsAutoPopulated" fields 
        /// will not be overwritten if this flag is false.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Indicates whether the search fields whose IsAutoPopulated property is set to true may be overwritten.")]
        public virtual bool OverwriteAutoPopulatedFields
        {
            // Read by InitDynamicFilter and OpenSelectedPredefinedFilter, not by Reset.
            get { return this.overwriteAutoPopulatedFields; }
            set { this.overwriteAutoPopulatedFields = value; }
        }

        /// <summary>
        /// If true all fields flagged as "IsHidden" will be overwritten with data
        /// retrieved from user. "IsHidden" fields 
        /// will not be overwritten if this flag is false.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Indicates whether the search fields whose IsHidden property is set to true may be overwritten.")]
        public virtual bool OverwriteHiddenFields
        {
            get { return this.overwriteHiddenFields; }
            set { this.overwriteHiddenFields = value; }
        }

        /// <summary>
        /// If true, all autopopulated fields will be reset. 
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Indicates whether the search fields whose IsAutoPopulated property is set to true may be reset.")]
        public virtual bool ResetAutoPopulatedFields
        {
            // Read by Reset when it resets the engine fields.
            get { return this.resetAutoPopulatedFields; }
            set { this.resetAutoPopulatedFields = value; }
        }

        /// <summary>
        /// If true, all hidden fields will be reset. 
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Indicates whether the search fields whose IsHidden property is set to true may be reset.")]
        public virtual bool ResetHiddenFields
        {
            get { return this.resetHiddenFields; }
            set { this.resetHiddenFields = value; }
        }

        /// <summary>
        /// Enables the user to compare text fields not just for equality
        /// but also in other ways as described in TextSearchMode enumeration.
        /// </summary>        
        [Browsable(true)]
        [DefaultValue(false)]
        [Category("Behavior")]
        [Description("Whether users can choose how textual fields are searched.")]
        public bool TextSearchModeSelectionEnabled
        {
            // Adds the text-mode list to eligible rows in CreateAdvancedOptionsCell.
            get { return this.textSearchModeSelectionEnabled; }
            set { this.textSearchModeSelectionEnabled = value; }
        }

        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("Caption for the TextSearchMode.Default option.")]
        public string TextSearchModeDefaultCaption 
        {
            get
            {
                if (this.TextSource.TextSearchModeDefaultCaption != null)
                    return this.TextSource.TextSearchModeDefaultCaption;
                else
                    return this.textSearchModeDefaultCaption;
            }
            set { this.textSearchModeDefaultCaption = value; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("Caption for the TextSearchMode.AnywhereInText option.")]
        public string TextSearchModeAnywhereInTextCaption
        {
            get
            {
                if (this.TextSource.TextSearchModeAnywhereInTextCaption != null)
                    return this.TextSource.TextSearchModeAnywhereInTextCaption;
                else
                    return this.textSearchModeAnywhereInTextCaption;
            }
            set { this.textSearchModeAnywhereInTextCaption = value; }
        }

        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("Caption for the TextSearchMode.BeginningOfText option.")]
        public string TextSearchModeBeginningOfTextCaption
        {
            get
            {
                if (this.TextSource.TextSearchModeBeginningOfTextCaption != null)
                    return this.TextSource.TextSearchModeBeginningOfTextCaption;
                else
                    return this.textSearchModeBeginningOfTextCaption;
            }
            set { this.textSearchModeBeginningOfTextCaption = value; }
        }

        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("Caption for the TextSearchMode.ExactMatch option.")]
        public string TextSearchModeExactMatchCaption
        {
            get
            {
                if (this.TextSource.TextSearchModeExactMatchCaption != null)
                    return this.TextSource.TextSearchModeExactMatchCaption;
                else
                    return this.textSearchModeExactMatchCaption;
            }
            set { this.textSearchModeExactMatchCaption = value; }
        }

        [Description("Indicates whether whether users can choose to look for records where the field value is not set, ie. null.")]
        [Category("Behavior")]
        [Browsable(true)]
        [DefaultValue(false)]
        public bool IsNullEnabled
        {
            // Adds the is-null box to every row's advanced-options cell.
            get { return this.isNullEnabled; }
            set { this.isNullEnabled = value; }
        }

        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("Text property for generated CheckBox controls which indicate whether users can choose to look for records where the field value is not set, ie. null.")]
        public string IsNullText
        {
            get
            {
                if (this.TextSource.IsNullText != null)
                    return this.TextSource.IsNullText;
                else
                    return this.isNullText;
            }
            set { this.isNullText = value; }
        }

        [DefaultValue(null)]
        [Category("Appearance")]
        [Description("ToolTip property for generated CheckBox controls which indicate whether users can choose to look for records where the field value is not set, ie. null.")]
        public string IsNullToolTip
        {
            get 
            {
                if (this.TextSource.IsNullToolTip != null)
                    return this.TextSource.IsNullToolTip;
                else
                    return this.isNullToolTip; 
            }
            set { this.isNullToolTip = value; }
        }

        /// <summary>
        /// Gets or sets the caption for show advanced search options button.
        /// </summary>
        [Description("Show advanced search options toggle button caption.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public string ShowAdvancedOptionsCaption
        {
            get
            {
                if (this.TextSource.ShowAdvancedOptionsCaption != null)
                    return this.TextSource.ShowAdvancedOptionsCaption;
                else
                    return this.showAdvancedOptionsCaption;
            }
            set { this.showAdvancedOptionsCaption = value; }
        }

        /// <summary>
        /// Gets or sets the caption for hide advanced search options button.
        /// </summary>
        [Description("Hide advanced search options toggle button caption.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public string HideAdvancedOptionsCaption
        {
            get 
            {
                if (this.TextSource.HideAdvancedOptionsCaption != null)
                    return this.TextSource.HideAdvancedOptionsCaption;
                else
                    return this.hideAdvancedOptionsCaption; 
            }
            set { this.hideAdvancedOptionsCaption = value; }
        }

        [Description("Indicates whether the advanced search options are initially visible.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        public bool AdvancedOptionsVisible
        {
            // Also sets the initial caption of the toggle link and the initial state of the toggle
            // script's flag.
            get { return this.advancedOptionsVisible; }
            set { this.advancedOptionsVisible = value; }
        }

        /// <summary>
        /// Gets or sets a value that Indicates whether the  buttons which toggles advanced options is visible.
        /// </summary>
        [Description("Indicates whether the buttons which toggles advanced options is visible.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool ToggleAdvancedOptionsButtonVisible
        {
            // Applied as the toggle row's Visible when the row is created.
            get { return this.toggleAdvancedOptionsButtonVisible; }
            set { this.toggleAdvancedOptionsButtonVisible = value; }
        }

        [Description("(SS class rendered by the Web server control on the client.")]
        [Category("Appearance")]
        public override string CssClass
        {
            // Stored on the inner layout table.
            get { return this.tblControlContainer.CssClass; }
            set { this.tblControlContainer.CssClass = value; }
        }

        /// <summary>
        /// Specifies the type of the search button.
        /// </summary> 
        [Description("Search button type. Only Button and TemplateButton are supported.")]
        [Category("Appearance")]
        [DefaultValue(ButtonType.Button)]
        public virtual ButtonType SearchButtonType
        {
            // Only TemplateButton is singled out: it shows the template variant, and any other
            // type shows the standard Button.
            get { return this.searchButtonType; }
            set { this.searchButtonType = value; }
        }

        [Description("Text caption displayed in the search button control.")]
        [Category("Appearance")]
        [DefaultValue("")]
        public virtual string SearchButtonText
        {
            // The getter reads the standard button, while the setter writes both variants so
            // whichever one Render shows has the text.
            get { return this.btnSearch.Text; }
            set { this.btnSearch.Text = value; this.btnSearchCustom.Text = value; }
        }

        /// <summary>
        /// Specifies the width of the search button.
        /// </summary>
        [Description("Width of the search button control.")]
        [Category("Appearance")]
        [DefaultValue(typeof(Unit), "")]
        public virtual Unit SearchButtonWidth
        {
            get { return this.btnSearch.Width; }
            set { this.btnSearch.Width = value; this.btnSearchCustom.Width = value; }
        }

        [Description("CSS class applied to the search button control.")]
        [Category("Appearance")]
        [DefaultValue("")]
        public virtual string SearchButtonCssClass
        {
            get { return this.btnSearch.CssClass; }
            set { this.btnSearch.CssClass = value; this.btnSearchCustom.CssClass = value; }
        }

        /// <summary>
        /// Specifies whether the search button is visible.
        /// </summary>
        [Description("Indicates whether the search button control is rendered on the page.")]
        [Category("Appearance")]
        [DefaultValue(typeof(bool), "true")]
        public virtual bool SearchButtonVisible
        {
            // Applied at Render to whichever variant the button type selects.
            get { return this.searchButtonVisible; }
            set { this.searchButtonVisible = value; }
        }

        /// <summary>
        /// Specifies client-side script for search button.
        /// </summary>
        [Description("Client-side script executed when the search button is clicked.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string SearchButtonScript
        {
            // The onclick script is stored as an attribute on both variants.
            get { return this.btnSearch.Attributes["onclick"]; }
            set { 
                this.btnSearch.Attributes["onclick"] = value;
                this.btnSearchCustom.Attributes["onclick"] = value;
            }
        }

        [Description("HTML template/format string for search button.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string SearchButtonTemplate
        {
            // Template settings exist only on the TemplateButton variant and take effect when
            // SearchButtonType is TemplateButton.
            get { return this.btnSearchCustom.Template; }
            set { this.btnSearchCustom.Template = value; }
        }

        [Description("Semicolon delimitted TemplateButton properties which are formatted as defined by SearchButtonTemplate.")]
        [Category("Behavior")]
        [DefaultValue("")]
        public virtual string SearchButtonTemplateArguments
        {
            get { return this.btnSearchCustom.TemplateArguments; }
            set { this.btnSearchCustom.TemplateArguments = value; }
        }

        [Description("Client side scripts which are used in SearchButtonTemplate.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string SearchButtonTemplateScript
        {
            get { return this.btnSearchCustom.ClientScriptBlock; }
            set { this.btnSearchCustom.ClientScriptBlock = value; }
        }

        [Description("Semicolon delimitted JavaScript URLs/files which should be included in the page.")]
        [Category("Behavior")]
        [DefaultValue("")]
        public virtual string SearchButtonTemplateScriptIncludeUrls {
            get { return this.btnSearchCustom.ClientScriptIncludeUrls; }
            set { this.btnSearchCustom.ClientScriptIncludeUrls = value; }
        }


        /// <summary>
        /// Specifies the type of the reset button.
        /// </summary>        
        [Description("Reset button type. Only Button and TemplateButton are supported.")]
        [Category("Appearance")]
        [DefaultValue(ButtonType.Button)]
        public virtual ButtonType ResetButtonType
        {
            get { return this.resetButtonType; }
            set { this.resetButtonType = value; }
        }

        [Description("Text caption displayed in the reset button control.")]
        [Category("Appearance")]
        [DefaultValue("")]
        public virtual string ResetButtonText
        {
            get { return this.btnReset.Text; }
            set { this.btnReset.Text = value; this.btnResetCustom.Text = value; }
        }

        /// <summary>
        /// Specifies the width of the reset button.
        /// </summary>
        [Description("Width of the reset button control.")]
        [Category("Appearance")]
        [DefaultValue(typeof(Unit), "")]
        public virtual Unit ResetButtonWidth
        {
            get { return this.btnReset.Width; }
            set { this.btnReset.Width = value; this.btnResetCustom.Width = value; }
        }

        [Description("CSS class applied to the reset button control.")]
        [Category("Appearance")]
        [DefaultValue("")]
        public virtual string ResetButtonCssClass
        {
            get { return this.btnReset.CssClass; }
            set { this.btnReset.CssClass = value; this.btnResetCustom.CssClass = value; }
        }

        /// <summary>
        /// Specifies whether the reset button is visible.
        /// </summary>
        [Description("Indicates whether the reset button control is rendered on the page.")]
        [Category("Appearance")]
        [DefaultValue(true)]
        public virtual bool ResetButtonVisible
        {
            get { return this.resetButtonVisible; }
            set { this.resetButtonVisible = value; }
        }

        /// <summary>
        /// Specifies client-side script for reset button.
        /// </summary>
        [Description("Client-side script executed when the reset button is clicked.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string ResetButtonScript
        {
            get { return this.btnReset.Attributes["onclick"]; }
            set
            {
                this.btnReset.Attributes["onclick"] = value;
                this.btnResetCustom.Attributes["onclick"] = value;
            }
        }

        [Description("HTML template/format string for reset button.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string ResetButtonTemplate
        {
            get { return this.btnResetCustom.Template; }
            set { this.btnResetCustom.Template = value; }
        }

        [Description("Semicolon delimitted TemplateButton properties which are formatted as defined by ResetButtonTemplate.")]
        [Category("Behavior")]
        [DefaultValue("")]
        public virtual string ResetButtonTemplateArguments
        {
            get { return this.btnResetCustom.TemplateArguments; }
            set { this.btnResetCustom.TemplateArguments = value; }
        }

        [Description("Client side scripts which are used in ResetButtonTemplate.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string ResetButtonTemplateScript
        {
            get { return this.btnResetCustom.ClientScriptBlock; }
            set { this.btnResetCustom.ClientScriptBlock = value; }
        }

        [Description("Semicolon delimitted JavaScript URLs/files which should be included in the page.")]
        [Category("Behavior")]
        [DefaultValue("")]
        public virtual string ResetButtonTemplateScriptIncludeUrls {
            get { return this.btnResetCustom.ClientScriptIncludeUrls; }
            set { this.btnResetCustom.ClientScriptIncludeUrls = value; }
        }


        /// <summary>
        /// Specifies the type of the save button.
        /// </summary>
        [Description("Save button type. Only Button and TemplateButton are supported.")]
        [Category("Appearance")]
        [DefaultValue(ButtonType.Button)]
        public virtual ButtonType SaveButtonType
        {
            // SaveButtonVisible defaults to false, so the save button shows only after it is
            // turned on.
            get { return this.saveFilterForActorButtonType; }
            set { this.saveFilterForActorButtonType = value; }
        }

        [Description("Text caption displayed in the save button control.")]
        [Category("Appearance")]
        [DefaultValue("")]
        public virtual string SaveButtonText
        {
            get { return this.btnSaveFilterForActor.Text; }
            set { this.btnSaveFilterForActor.Text = value; this.btnSaveCustom.Text = value; }
        }

        /// <summary>
        /// Specifies the width of the save button.
        /// </summary>
        [Description("Width if the save button control.")]
        [Category("Appearance")]
        [DefaultValue(typeof(Unit), "")]
        public virtual Unit SaveButtonWidth
        {
            get { return this.btnSaveFilterForActor.Width; }
            set { this.btnSaveFilterForActor.Width = value; this.btnSaveCustom.Width = value; }
        }

        [Description("CSS class applied to the save button control.")]
        [Category("Appearance")]
        [DefaultValue("")]
        public virtual string SaveButtonCssClass
        {
            get { return this.btnSaveFilterForActor.CssClass; }
            set { this.btnSaveFilterForActor.CssClass = value; this.btnSaveCustom.CssClass = value; }
        }

        [Description("Indicates whether the save button control is rendered on the page.")]
        [Category("Appearance")]
        [DefaultValue(false)]
        public virtual bool SaveButtonVisible
        {
            get { return this.saveFilterForActorButtonVisible; }
            set { this.saveFilterForActorButtonVisible = value; }
        }

        /// <summary>
        /// Specifies client-side script for save button.
        /// </summary>
        [Description("Client-side script executed when the save button is clicked.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string SaveButtonScript
        {
            get { return this.btnSaveFilterForActor.Attributes["onclick"]; }
            set { 
                this.btnSaveFilterForActor.Attributes["onclick"] = value;
                this.btnSaveCustom.Attributes["onclick"] = value;
            }
        }

        [Description("HTML template/format string for save button.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string SaveButtonTemplate
        {
            get { return this.btnSaveCustom.Template; }
            set { this.btnSaveCustom.Template = value; }
        }

        [Description("Semicolon delimitted TemplateButton properties which are formatted as defined by SaveButtonTemplate.")]
        [Category("Behavior")]
        [DefaultValue("")]
        public virtual string SaveButtonTemplateArguments
        {
            get { return this.btnSaveCustom.TemplateArguments; }
            set { this.btnSaveCustom.TemplateArguments = value; }
        }

        [Description("Client side scripts which are used in SaveButtonTemplate.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string SaveButtonTemplateScript
        {
            get { return this.btnSaveCustom.ClientScriptBlock; }
            set { this.btnSaveCustom.ClientScriptBlock = value; }
        }

        [Description("Semicolon delimitted JavaScript URLs/files which should be included in the page.")]
        [Category("Behavior")]
        [DefaultValue("")]
        public virtual string SaveButtonTemplateScriptIncludeUrls
        {
            get { return this.btnSaveCustom.ClientScriptIncludeUrls; }
            set { this.btnSaveCustom.ClientScriptIncludeUrls = value; }
        }

        /// <summary>
        /// Specifies the type of the find filter button.
        /// </summary>
        [Description("Find filter button type. Only Button and TemplateButton are supported.")]
        [Category("Appearance")]
        [DefaultValue(ButtonType.Button)]
        public virtual ButtonType FindFilterButtonType
        {
            // FindFilterButtonVisible also defaults to false.
            get { return this.findFilterForActorButtonType; }
            set { this.findFilterForActorButtonType = value; }
        }

        [Description("Text caption displayed in the Find filter button control.")]
        [Category("Appearance")]
        [DefaultValue("")]
        public virtual string FindFilterButtonText
        {
            get { return this.btnFindFilterForActor.Text; }
            set { this.btnFindFilterForActor.Text = value; this.btnFindFilterForActorCustom.Text = value; }
        }

        /// <summary>
        /// Specifies the width of the find filter button.
        /// </summary>
        [Description("Width if the find filter button control.")]
        [Category("Appearance")]
        [DefaultValue(typeof(Unit), "")]
        public virtual Unit FindFilterButtonWidth
        {
            get { return this.btnFindFilterForActor.Width; }
            set { this.btnFindFilterForActor.Width = value; this.btnFindFilterForActorCustom.Width = value; }
        }

        [Description("CSS class applied to the find filter button control.")]
        [Category("Appearance")]
        [DefaultValue("")]
        public virtual string FindFilterButtonCssClass
        {
            get { return this.btnFindFilterForActor.CssClass; }
            set { this.btnFindFilterForActor.CssClass = value; this.btnFindFilterForActorCustom.CssClass = value; }
        }

        /// <summary>
        /// Specifies whether the find filter button is visible.
        /// </summary>
        [Description("Indicates whether the find filter button control is rendered on the page.")]
        [Category("Appearance")]
        [DefaultValue(typeof(bool), "false")]
        public virtual bool FindFilterButtonVisible
        {
            get { return this.findFilterButtonVisible; }
            set { this.findFilterButtonVisible = value; }
        }

        /// <summary>
        /// Specifies client-side script for find filter button.
        /// </summary>
        [Description("Client-side script executed when the find filter button is clicked.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string FindFilterButtonScript
        {
            get { return this.btnFindFilterForActor.Attributes["onclick"]; }
            set { 
                this.btnFindFilterForActor.Attributes["onclick"] = value;
                this.btnFindFilterForActorCustom.Attributes["onclick"] = value;
            }
        }

        [Description("HTML template/format string for find filter button.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string FindFilterButtonTemplate
        {
            get { return this.btnFindFilterForActorCustom.Template; }
            set { this.btnFindFilterForActorCustom.Template = value; }
        }

        [Description("Semicolon delimitted TemplateButton properties which are formatted as defined by FindFilterButtonTemplate.")]
        [Category("Behavior")]
        [DefaultValue("")]
        public virtual string FindFilterButtonTemplateArguments
        {
            get { return this.btnFindFilterForActorCustom.TemplateArguments; }
            set { this.btnFindFilterForActorCustom.TemplateArguments = value; }
        }

        [Description("Client side scripts which are used in FindFilterButtonTemplate.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string FindFilterButtonTemplateScript
        {
            get { return this.btnFindFilterForActorCustom.ClientScriptBlock; }
            set { this.btnFindFilterForActorCustom.ClientScriptBlock = value; }
        }

        [Description("Semicolon delimitted JavaScript URLs/files which should be included in the page.")]
        [Category("Behavior")]
        [DefaultValue("")]
        public virtual string FindFilterButtonTemplateScriptIncludeUrls
        {
            get { return this.btnFindFilterForActorCustom.ClientScriptIncludeUrls; }
            set { this.btnFindFilterForActorCustom.ClientScriptIncludeUrls = value; }
        }

        /// <summary>
        /// Gets or sets the caption of the first item in cmbOpenPredefinedFilter.
        /// </summary>
        [Description("Text caption of the open predefined filter control.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string OpenPredefinedFilterText
        {
            // Used as the text of the combo's first, empty-valued item when BindPredefinedFilters
            // runs.
            get 
            {
                if (this.TextSource.OpenPredefinedFilterText != null)
                    return this.TextSource.OpenPredefinedFilterText;
                else
                    return this.openPredefinedFilterCaption; 
            }
            set { this.openPredefinedFilterCaption = value; }
        }

        /// <summary>
        /// Specifies the width of the open predefined filter.
        /// </summary>
        [Description("Width if the open predefined filter control.")]
        [Category("Appearance")]
        [DefaultValue(typeof(Unit), "")]
        public virtual Unit OpenPredefinedFilterWidth
        {
            get { return this.cmbOpenPredefinedFilter.Width; }
            set { this.cmbOpenPredefinedFilter.Width = value; }
        }

        /// <summary>
        /// Gets or sets css class for cmbOpenPredefinedFilter.
        /// </summary>
        [Description("CSS class applied to the open predefined filter control.")]
        [Category("Appearance")]
        [DefaultValue("")]
        public virtual string OpenPredefinedFilterCssClass
        {
            get { return this.cmbOpenPredefinedFilter.CssClass; }
            set { this.cmbOpenPredefinedFilter.CssClass = value; }
        }

        /// <summary>
        /// Specifies whether the 'open predefined filter' combo box control is visible.
        /// </summary>
        [Description("Indicates whether the open predefined filter control is rendered on the page. ")]
        [Category("Appearance")]
        [DefaultValue(typeof(bool), "false")]
        public virtual bool OpenPredefinedFilterVisible
        {
            // Reads and writes the combo's own Visible, which the constructor sets to false.
            get { return this.cmbOpenPredefinedFilter.Visible; }
            set { this.cmbOpenPredefinedFilter.Visible = value; }
        }

        /// <summary>
        /// Specifies client-side script for predefined filters combo box.
        /// </summary>
        [Description("Client-side script executed when selected filter in the open predefined filter control is changed.")]
        [Category("Behavior")]
        [DefaultValue(null)]
        public virtual string OpenPredefinedFilterScript
        {
            // Stored as the combo's onchange attribute.
            get { return this.cmbOpenPredefinedFilter.Attributes["onchange"]; }
            set { this.cmbOpenPredefinedFilter.Attributes["onchange"] = value; }
        }

        /// <summary>
        /// Gets or setsposition (url) for collapse intervals img.
        /// </summary>
        [Description("Image of the control which collapses value interval. ")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string CollapseIntervalImageUrl
        {
            // Shown on a toggle image while its interval is open; resolved through
            // WebUtil.ResolveUrl when embedded in the toggle script.
            get { return this.collapseIntervalImageUrl; }
            set { this.collapseIntervalImageUrl = value; }
        }

        /// <summary>
        /// Gets or setsposition (url) for expand intervals img.
        /// </summary>
        [Description("Image of the control which expands value interval. ")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string ExpandIntervalImageUrl
        {
            // Shown while an interval is closed, which is the initial state of every toggle image.
            get { return this.expandIntervalImageUrl; }
            set { this.expandIntervalImageUrl = value; }
        }

        /// <summary>
        /// Gets or sets the width of controls created for search fields.
        /// </summary>
        [Description("Width of the generated controls.")]
        [Category("Appearance")]
        [DefaultValue(typeof(Unit), "")]
        public virtual Unit FieldControlWidth
        {
            get { return this.fieldControlWidth; }
            set { this.fieldControlWidth = value; }
        }        

        /// <summary>
        /// Gets or sets the CSS class applied to DropDownList controls created for search fields.
        /// </summary>
        [Description("CSS class applied to generated DropDownList controls.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string DropDownListCssClass
        {
            get { return this.dropDownListCssClass; }
            set { this.dropDownListCssClass = value; }
        }

        [Description("CSS class applied to generated TextBox controls.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string TextBoxCssClass
        {
            get { return this.textBoxCssClass; }
            set { this.textBoxCssClass = value; }
        }

        [Description("CSS class applied to generated CheckBox controls.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string CheckBoxCssClass
        {
            get { return this.checkBoxCssClass; }
            set { this.checkBoxCssClass = value; }
        }

        #region Calendar related properties

        [Description("Lower bounded date the user can select in the generated CalendarPopup controls.")]
        [Category("Behavior")]
        [DefaultValue(typeof(DateTime), "1/1/0001")]
        public virtual DateTime CalendarLowerBoundDate {
            get { return this.calendarLowerBoundDate; }
            set { this.calendarLowerBoundDate = value; }
        }

        [Description("Upper bounded date the user can select in the generated CalendarPopup controls.")]
        [Category("Behavior")]
        [DefaultValue(typeof(DateTime), "1/1/0001")]
        public virtual DateTime CalendarUpperBoundDate {
            // Backed by calendarUpperboundDate; defaults to DateTime.MinValue like the lower
            // bound.
            get { return this.calendarUpperboundDate; }
            set { this.calendarUpperboundDate = value; }
        }

        [Description("URL of the image that is displayed in the generated CalendarPopup controls.")]
        [Category("Appearance")]
        [DefaultValue(null)]
        public virtual string CalendarImageUrl {
            get { return this.calendarImageUrl; }
            set { this.calendarImageUrl = value; }
        }

        [Description("Defines how the generated CalendarPopup controls are displayed.")]
        [Category("Appearance")]
        [DefaultValue(DisplayType.TextBoxImage)]
        public virtual DisplayType CalendarControlDisplay {
            get { return this.calendarControlDisplay; }
            set { this.calendarControlDisplay = value; }
        }

        [Description("Style of the weekday days displayed in the generated CalendarPopup controls.")]
        [Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarWeekdayStyle {
            get { return this.calendarWeekdayStyle; }
            set { this.calendarWeekdayStyle = value; }
        }

        [Description("Style of the month header displayed in the generated CalendarPopup controls.")]
        [Category("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarMonthHeaderStyle {
            get { return this.calendarMonthHeaderStyle; }
            set { this.calendarMonthHeaderStyle = value; }
        }

        [Description("Style of the previous/next month days displayed in the generated CalendarPopup controls.")]
        [Category("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarOffMonthStyle {
            get { return this.calendarOffMonthStyle; }
            set { this.calendarOffMonthStyle = value; }
        }

        [Description("Style of the button when the generated CalendarPopup controls are displayed as TextboxButton or LabelButton.")]
        [Category("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarButtonStyle {
            get { return this.calendarButtonStyle; }
            set { this.calendarButtonStyle = value; }
        }

        [Description("Style of the go to today row for the generated CalendarPopup controls.")]
        [Category("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarGoToTodayStyle {
            get { return this.calendarGoToTodayStyle; }
            set { this.calendarGoToTodayStyle = value; }
        }

        [Description("Style of today's date for the generated CalendarPopup controls.")]
        [Category("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarTodayDayStyle {
            get { return this.calendarTodayDayStyle; }
            set { this.calendarTodayDayStyle = value; }
        }

        [Description("Style of the day header displayed in the generated CalendarPopup controls.")]
        [Category("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarDayHeaderStyle {
            get { return this.calendarDayHeaderStyle; }
            set { this.calendarDayHeaderStyle = value; }
        }

        [Description("Style of the weekend days displayed in the generated CalendarPopup controls.")]
        [Category("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarWeekendStyle {
            get { return this.calendarWeekendStyle; }
            set { this.calendarWeekendStyle = value; }
        }

        [Description("Style of the selected day displayed in the generated CalendarPopup controls.")]
        [Category("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarSelectedDateStyle {
            get { return this.calendarSelectedDateStyle; }
            set { this.calendarSelectedDateStyle = value; }
        }

        [Description("Style of the clear date row for the generated CalendarPopup controls.")]
        [Category("Style")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Style CalendarClearDateStyle {
            get { return this.calendarClearDateStyle; }
            set { this.calendarClearDateStyle = value; }
        }
        #endregion

        #region Filter Engine
        /// <summary>
        /// Occurs when the view passes information about the command from the submit UI to the engine
        /// and the engine populates the filter object.
        /// </summary>
        [Description("Occurs when the engine's filter is created or changed.")]
        public event EventHandler<SearchFilterCommandEventArgs> FilterCommand;

        /// <summary>
        /// Raises the FilterCommand event.
        /// </summary>
        /// <param name="e">
        /// A SearchFilterCommandEventArgs that contains the event data.
        /// </param>
        protected virtual void OnFilterChanged(SearchFilterCommandEventArgs e)
        {
            // Raises FilterCommand when a handler is attached; every action path ends with a call
            // here.
            if (this.FilterCommand != null)
                this.FilterCommand(this, e);
        }

        #endregion

        #region Overriden for DataControlDesigner mocking
        /// <summary>
        /// Returns fixed sample markup with two labelled text inputs for the designer, independent
        /// of Engine.
        /// </summary>
        internal string GetDesignTimeHtml()
        {
            StringBuilder writer = new StringBuilder();
            writer.Append("<table>");

            writer.Append("<tr>");
            writer.Append("<td>First name</td>");
            writer.Append("<td><input type=\"text\" /></td>");
            writer.Append("</tr>");

            writer.Append("<tr>");
            writer.Append("<td>Last name</td>");
            writer.Append("<td><input type=\"text\" /></td>");
            writer.Append("</tr>");

            writer.Append("</table>");

            return writer.ToString();
        }
        #endregion

        /// <summary>
        /// Used to conveniently remember the settings to create a new instance
        /// of the SearchFilter class.
        /// </summary>
        /// <remarks>
        /// Note that template settings are not remembered as templates are 
        /// already composed in templates containers.
        /// </remarks>
        public virtual IDictionary<string, object> GetSettings()
        {
            // Keys are the public property names, so ApplySettings can set each entry back through
            // reflection. Booleans and enums are always added; strings only when non-empty, units
            // and dates only when not default, and styles only when not empty.
            Dictionary<string, object> result = new Dictionary<string, object>();

            if (this.Formatter != null)
                result.Add("Formatter", this.Formatter);

            result.Add("InvertFilterEnabled", this.InvertFilterEnabled);
            result.Add("AddWithOrEnabled", this.AddWithOrEnabled);

            result.Add("AnyWordOrPhraseEnabled", this.AnyWordOrPhraseEnabled);
            result.Add("IgnorePhrases", this.IgnorePhrases);
            result.Add("TextSearchModeSelectionEnabled", this.TextSearchModeSelectionEnabled);
            result.Add("IsNullEnabled", this.IsNullEnabled);

            // Text properties are read through their getters, so a text-source value is stored as
            // if it had been set on the control.
            SearchFilter.AddNonDefaultString(result, "InvertFilterText", this.InvertFilterText);
            SearchFilter.AddNonDefaultString(result, "AddWithOrText", this.AddWithOrText);
            SearchFilter.AddNonDefaultString(result, "AnyWordOrPhraseText", this.AnyWordOrPhraseText);
            SearchFilter.AddNonDefaultString(result, "BannedChars", this.BannedChars);
            SearchFilter.AddNonDefaultString(result, "TextSearchModeDefaultCaption", this.TextSearchModeDefaultCaption);
            SearchFilter.AddNonDefaultString(result, "TextSearchModeAnywhereInTextCaption", this.TextSearchModeAnywhereInTextCaption);
            SearchFilter.AddNonDefaultString(result, "TextSearchModeBeginningOfTextCaption", this.TextSearchModeBeginningOfTextCaption);
            SearchFilter.AddNonDefaultString(result, "TextSearchModeExactMatchCaption", this.TextSearchModeExactMatchCaption);
            SearchFilter.AddNonDefaultString(result, "IsNullText", this.IsNullText);
            SearchFilter.AddNonDefaultString(result, "AddWithOrToolTip", this.AddWithOrToolTip);
            SearchFilter.AddNonDefaultString(result, "InvertFilterToolTip", this.InvertFilterToolTip);
            SearchFilter.AddNonDefaultString(result, "AnyWordOrPhraseToolTip", this.AnyWordOrPhraseToolTip);
            SearchFilter.AddNonDefaultString(result, "IsNullToolTip", this.IsNullToolTip);
            SearchFilter.AddNonDefaultString(result, "ShowAdvancedOptionsCaption", this.ShowAdvancedOptionsCaption);
            SearchFilter.AddNonDefaultString(result, "HideAdvancedOptionsCaption", this.HideAdvancedOptionsCaption);
            result.Add("AdvancedOptionsVisible", this.AdvancedOptionsVisible);
            result.Add("ToggleAdvancedOptionsButtonVisible", this.ToggleAdvancedOptionsButtonVisible);

            result.Add("MaxWordCount", this.MaxWordCount);

            // SearchFieldProperties is stored by reference; ControlSharing is cloned, so groups
            // added to or removed from this instance later do not change the settings.
            if (this.SearchFieldProperties.Count > 0)
                result.Add("SearchFieldProperties", this.SearchFieldProperties);

            if (this.ControlSharing.Count > 0)
                result.Add("ControlSharing", this.ControlSharing.Clone());

            result.Add("IntervalCriteria", this.IntervalCriteria);

            SearchFilter.AddNonDefaultString(result, "CollapseIntervalImageUrl", this.CollapseIntervalImageUrl);
            SearchFilter.AddNonDefaultString(result, "ExpandIntervalImageUrl", this.ExpandIntervalImageUrl);
            SearchFilter.AddNonDefaultString(result, "CssClass", this.CssClass);
            SearchFilter.AddNonDefaultString(result, "DropDownListCssClass", this.DropDownListCssClass);
            SearchFilter.AddNonDefaultString(result, "TextBoxCssClass", this.TextBoxCssClass);
            SearchFilter.AddNonDefaultString(result, "CheckBoxCssClass", this.CheckBoxCssClass);
            SearchFilter.AddNonDefaultUnit(result, "FieldControlWidth", this.FieldControlWidth);

            result.Add("SearchButtonType", this.SearchButtonType);
            SearchFilter.AddNonDefaultString(result, "SearchButtonText", this.SearchButtonText);
            SearchFilter.AddNonDefaultString(result, "SearchButtonCssClass", this.SearchButtonCssClass);
            SearchFilter.AddNonDefaultUnit(result, "SearchButtonWidth", this.SearchButtonWidth);
            result.Add("SearchButtonVisible", this.SearchButtonVisible);
            SearchFilter.AddNonDefaultString(result, "SearchButtonScript", this.SearchButtonScript);
            SearchFilter.AddNonDefaultString(result, "SearchButtonTemplate", this.SearchButtonTemplate);
            SearchFilter.AddNonDefaultString(result, "SearchButtonTemplateArguments", this.SearchButtonTemplateArguments);
            SearchFilter.AddNonDefaultString(result, "SearchButtonTemplateScript", this.SearchButtonTemplateScript);
            SearchFilter.AddNonDefaultString(result, "SearchButtonTemplateScriptIncludeUrls", this.SearchButtonTemplateScriptIncludeUrls);

            result.Add("ResetButtonType", this.ResetButtonType);
            SearchFilter.AddNonDefaultString(result, "ResetButtonCssClass", this.ResetButtonCssClass);
            SearchFilter.AddNonDefaultString(result, "ResetButtonText", this.ResetButtonText);
            SearchFilter.AddNonDefaultUnit(result, "ResetButtonWidth", this.ResetButtonWidth);
            result.Add("ResetButtonVisible", this.ResetButtonVisible);
            SearchFilter.AddNonDefaultString(result, "ResetButtonScript", this.ResetButtonScript);
            SearchFilter.AddNonDefaultString(result, "ResetButtonTemplate", this.ResetButtonTemplate);
            SearchFilter.AddNonDefaultString(result, "ResetButtonTemplateArguments", this.ResetButtonTemplateArguments);
            SearchFilter.AddNonDefaultString(result, "ResetButtonTemplateScript", this.ResetButtonTemplateScript);
            SearchFilter.AddNonDefaultString(result, "ResetButtonTemplateScriptIncludeUrls", this.ResetButtonTemplateScriptIncludeUrls);
            
            result.Add("OverwriteAutoPopulatedFields", this.OverwriteAutoPopulatedFields);
            result.Add("OverwriteHiddenFields", this.OverwriteHiddenFields);
            result.Add("ResetAutoPopulatedFields", this.ResetAutoPopulatedFields);
            result.Add("ResetHiddenFields", this.ResetHiddenFields);

            result.Add("SaveButtonType", this.SaveButtonType);
            SearchFilter.AddNonDefaultString(result, "SaveButtonCssClass", this.SaveButtonCssClass);
            SearchFilter.AddNonDefaultString(result, "SaveButtonText", this.SaveButtonText);
            SearchFilter.AddNonDefaultUnit(result, "SaveButtonWidth", this.SaveButtonWidth);
            result.Add("SaveButtonVisible", this.SaveButtonVisible);
            SearchFilter.AddNonDefaultString(result, "SaveButtonScript", this.SaveButtonScript);
            SearchFilter.AddNonDefaultString(result, "SaveButtonTemplate", this.SaveButtonTemplate);
            SearchFilter.AddNonDefaultString(result, "SaveButtonTemplateArguments", this.SaveButtonTemplateArguments);
            SearchFilter.AddNonDefaultString(result, "SaveButtonTemplateScript", this.SaveButtonTemplateScript);
            SearchFilter.AddNonDefaultString(result, "SaveButtonTemplateScriptIncludeUrls", this.SaveButtonTemplateScriptIncludeUrls);

            result.Add("FindFilterButtonType", this.FindFilterButtonType);
            SearchFilter.AddNonDefaultString(result, "FindFilterButtonCssClass", this.FindFilterButtonCssClass);
            SearchFilter.AddNonDefaultString(result, "FindFilterButtonText", this.FindFilterButtonText);
            SearchFilter.AddNonDefaultUnit(result, "FindFilterButtonWidth", this.FindFilterButtonWidth);
            result.Add("FindFilterButtonVisible", this.FindFilterButtonVisible);
            SearchFilter.AddNonDefaultString(result, "FindFilterButtonScript", this.FindFilterButtonScript);
            SearchFilter.AddNonDefaultString(result, "FindFilterButtonTemplate", this.FindFilterButtonTemplate);
            SearchFilter.AddNonDefaultString(result, "FindFilterButtonTemplateArguments", this.FindFilterButtonTemplateArguments);
            SearchFilter.AddNonDefaultString(result, "FindFilterButtonTemplateScript", this.FindFilterButtonTemplateScript);
            SearchFilter.AddNonDefaultString(result, "FindFilterButtonTemplateScriptIncludeUrls", this.FindFilterButtonTemplateScriptIncludeUrls);

            SearchFilter.AddNonDefaultString(result, "OpenPredefinedFilterCssClass", this.OpenPredefinedFilterCssClass);
            SearchFilter.AddNonDefaultString(result, "OpenPredefinedFilterText", this.OpenPredefinedFilterText);
            SearchFilter.AddNonDefaultUnit(result, "OpenPredefinedFilterWidth", this.OpenPredefinedFilterWidth);
            result.Add("OpenPredefinedFilterVisible", this.OpenPredefinedFilterVisible);
            SearchFilter.AddNonDefaultString(result, "OpenPredefinedFilterScript", this.OpenPredefinedFilterScript);

            SearchFilter.AddNonDefaultString(result, "CalendarImageUrl", this.CalendarImageUrl);
            SearchFilter.AddNonDefaultDate(result, "CalendarLowerBoundDate", this.CalendarLowerBoundDate);
            SearchFilter.AddNonDefaultDate(result, "CalendarUpperBoundDate", this.CalendarUpperBoundDate);
            result.Add("CalendarControlDisplay", this.CalendarControlDisplay);
            SearchFilter.AddNonDefaultStyle(result, "CalendarWeekdayStyle", this.CalendarWeekdayStyle);
            SearchFilter.AddNonDefaultStyle(result, "CalendarMonthHeaderStyle", this.CalendarMonthHeaderStyle);
            SearchFilter.AddNonDefaultStyle(result, "CalendarOffMonthStyle", this.CalendarOffMonthStyle);
            SearchFilter.AddNonDefaultStyle(result, "CalendarButtonStyle", this.CalendarButtonStyle);
            SearchFilter.AddNonDefaultStyle(result, "CalendarGoToTodayStyle", this.CalendarGoToTodayStyle);
            SearchFilter.AddNonDefaultStyle(result, "CalendarTodayDayStyle", this.CalendarTodayDayStyle);
            SearchFilter.AddNonDefaultStyle(result, "CalendarDayHeaderStyle", this.CalendarDayHeaderStyle);
            SearchFilter.AddNonDefaultStyle(result, "CalendarWeekendStyle", this.CalendarWeekendStyle);
            SearchFilter.AddNonDefaultStyle(result, "CalendarSelectedDateStyle", this.CalendarSelectedDateStyle);
            SearchFilter.AddNonDefaultStyle(result, "CalendarClearDateStyle", this.CalendarClearDateStyle);

            // Added even when null; ApplySettings skips null values, so a null generator is never
            // written back.
            result.Add("LookupTextQueryKeyGenerator", this.LookupTextQueryKeyGenerator);
            SearchFilter.AddNonDefaultString(result, "LookupSkinID", this.LookupSkinID);
            result.Add("LookupReadOnly", this.LookupReadOnly);
            SearchFilter.AddNonDefaultString(result, "LookupTextQueryKeyPrefix", this.LookupTextQueryKeyPrefix);
            SearchFilter.AddNonDefaultString(result, "LookupBuilderSkinID", this.LookupBuilderSkinID);
            SearchFilter.AddNonDefaultString(result, "LookupFilterComponentAssembly", this.LookupFilterComponentAssembly);
            SearchFilter.AddNonDefaultString(result, "LookupFilterComponentClass", this.LookupFilterComponentClass);
            SearchFilter.AddNonDefaultString(result, "LookupFilterComponentSkinID", this.LookupFilterComponentSkinID);
            SearchFilter.AddNonDefaultString(result, "LookupViewComponentAssembly", this.LookupViewComponentAssembly);
            SearchFilter.AddNonDefaultString(result, "LookupViewComponentClass", this.LookupViewComponentClass);
            SearchFilter.AddNonDefaultString(result, "LookupViewComponentSkinID", this.LookupViewComponentSkinID);
            SearchFilter.AddNonDefaultString(result, "AutoCompleteSkinID", this.AutoCompleteSkinID);

            return result;
        }

        /// <summary>
        /// DateTime.MinValue, the default, is omitted.
        /// </summary>
        private static void AddNonDefaultDate(
            IDictionary<string, object> settings, string key, DateTime val)
        {
            if (val != default(DateTime))
                settings.Add(key, val);
        }

        /// <summary>
        /// Null and empty strings are omitted.
        /// </summary>
        private static void AddNonDefaultString(
            IDictionary<string, object> settings, string key, string val)
        {
            if (!string.IsNullOrEmpty(val))
                settings.Add(key, val);
        }

        /// <summary>
        /// Null or empty styles are omitted.
        /// </summary>
        private static void AddNonDefaultStyle(
            IDictionary<string, object> settings, string key, Style val)
        {
            if (val != null && !val.IsEmpty)
                settings.Add(key, val);
        }
        
        /// <summary>
        /// default(Unit) is the empty unit, so widths that were never set are omitted.
        /// </summary>
        private static void AddNonDefaultUnit(
            IDictionary<string, object> settings, string key, Unit val)
        {
            if (val != default(Unit))
                settings.Add(key, val);
        }

        /// <summary>
        /// Sets each non-null entry on the public property of the same name. Keys with no such
        /// property, read-only properties and values whose type the property cannot accept are
        /// skipped without error: a boxed int for MaxWordCount is assigned, while a string for it
        /// is ignored.
        /// </summary>
        public virtual void ApplySettings(IDictionary<string, object> settings)
        {
            foreach (KeyValuePair<string, object> pair in settings)
            {
                object val = pair.Value;
                if (val != null)
                {
                    // The lookup uses the runtime type, so public properties added by a derived
                    // class can be set too.
                    PropertyInfo p = this.GetType().GetProperty(pair.Key);
                    if (p != null && p.CanWrite && p.PropertyType.IsAssignableFrom(val.GetType()))
                        p.SetValue(this, val, null);
                }
            }
        }

        /// <summary>
        /// Runs the work that needs the finished tree: applies texts, registers every queued lookup
        /// and auto-complete, fills the predefined-filter combo once, registers the
        /// banned-character and advanced-options scripts, and shows advanced options the fields are
        /// using.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            this.ApplyTextSourceToChildControls();
            this.ApplyTextSourceToButtons();

            // One SearchProviderBuilder is registered per queued control, so a lookup field with
            // an interval registers twice under the same provider name.
            foreach (Pair<ISearchEngineField, BoundLookup> pair in
                this.lookupsToRegister)
            {
                this.RegisterLookup(pair.First, pair.Second);
            }

            foreach (Pair<ISearchEngineField, BoundAutoComplete> pair in
                this.autoCompletesToRegister)
            {
                this.RegisterAutoComplete(pair.First, pair.Second);
            }

            // Binding once keeps later selection changes from being overwritten by a rebind in the
            // same instance.
            if (!this.predefinedFiltersAreBound)
                this.BindPredefinedFilters();

            this.RegisterCancelBannedCharsScript();
            // Must come after child creation, because the script looks up the toggle link, rows
            // and option cells by ID.
            this.RegisterToggleAdvancedOptionsScript();

            // The toggle script's flag already starts true when options are in use, so showing the
            // cells here keeps the markup and the script in agreement.
            this.ShowAdvancedOptionsIfUserIsUsingThem();

            base.OnPreRender(e);
        }

        /// <summary>
        /// Moved here from OnPreRender as a source of TextSource may have changed.
        /// </summary>
        private void ApplyTextSourceToChildControls()
        {
            // Copies each non-null text-source value into the backing field; the getters already
            // prefer the text source, so the shown text does not change.
            if (this.TextSource.OpenPredefinedFilterText != null)
                this.OpenPredefinedFilterText = this.TextSource.OpenPredefinedFilterText;

            if (this.TextSource.ShowAdvancedOptionsCaption != null)
                this.ShowAdvancedOptionsCaption = this.TextSource.ShowAdvancedOptionsCaption;

            if (this.TextSource.HideAdvancedOptionsCaption != null)
                this.HideAdvancedOptionsCaption = this.TextSource.HideAdvancedOptionsCaption;
        }

        /// <summary>
        /// Moved here as an UpdatePanel may cause OnPreRender to be called multiple times
        /// per one request. C'est le vie.
        /// </summary>
        private void ApplyTextSourceToButtons()
        {
            // Button text getters have no text-source fallback, so this copy is what puts
            // text-source texts on the buttons; the Text setters pass them to both variants.
            if (this.TextSource.SearchButtonText != null)
                this.SearchButtonText = this.TextSource.SearchButtonText;

            if (this.TextSource.ResetButtonText != null)
                this.ResetButtonText = this.TextSource.ResetButtonText;

            if (this.TextSource.FindFilterButtonText != null)
                this.FindFilterButtonText = this.TextSource.FindFilterButtonText;

            if (this.TextSource.SaveButtonText != null)
                this.SaveButtonText = this.TextSource.SaveButtonText;
        }

        #region Toggle Advanced Options

        /// <summary>
        /// Adds the row with the show/hide link: an empty cell under the labels and a caption cell
        /// spanning the two value columns. Its initial text follows AdvancedOptionsVisible, and its
        /// href calls the function RegisterToggleAdvancedOptionsScript emits.
        /// </summary>
        private void CreateToggleAdvancedOptionsRow()
        {
            TableRow rowToggle = new TableRow();
            // A hidden row is not rendered at all, but the link still exists on the server, so the
            // script and ShowAdvancedOptionsIfUserIsUsingThem can find it.
            rowToggle.Visible = this.ToggleAdvancedOptionsButtonVisible;
            this.tblControlContainer.Rows.Add(rowToggle);

            rowToggle.Cells.Add(new TableCell());

            TableCell toggleCaptionCell = new TableCell();
            toggleCaptionCell.ColumnSpan = 2;// one extra for the images
            rowToggle.Cells.Add(toggleCaptionCell);

            HtmlAnchor btnToggle = new HtmlAnchor();
            btnToggle.ID = SearchFilter.ToggleAdvancedOptionsButtonId;
            btnToggle.InnerHtml = this.AdvancedOptionsVisible ?
                this.HideAdvancedOptionsCaption : this.ShowAdvancedOptionsCaption;
            // The href runs the toggle function through a javascript: URL.
            btnToggle.HRef = string.Format("javascript:{0}(); ", this.GetToggleAdvOptionsScriptName());
            toggleCaptionCell.Controls.Add(btnToggle);
        }

        /// <summary>
        /// Fills the row's advanced-options cell in the order is-null, add-with-OR, negate,
        /// any-word, text mode, each followed by a non-breaking space. The cell is always created,
        /// even when empty, so the toggle script has a cell to show or hide for every field, and it
        /// starts hidden unless AdvancedOptionsVisible.
        /// </summary>
        private void CreateAdvancedOptionsCell(ISearchEngineField field, TableRow controlRow)
        {
            TableCell advancedOptionsCell = new TableCell();
            advancedOptionsCell.ID = this.GetAdvancedOptionsCellId(field);
            advancedOptionsCell.Style["display"]
                = this.AdvancedOptionsVisible ? "" : "none";
            controlRow.Cells.Add(advancedOptionsCell);

            if (this.IsNullEnabled)
            {
                advancedOptionsCell.Controls.Add(this.CreateIsNullCheckBox(field));
                advancedOptionsCell.Controls.Add(new LiteralControl("&nbsp;"));
            }

            bool fieldIsShared = this.ControlSharing.ContainsField(field.BindingName);

            // Shared fields get no add-with-OR box, because InitDynamicFilter sets their AddWithOr
            // itself.
            if (this.AddWithOrEnabled  &&  !fieldIsShared)
            {
                advancedOptionsCell.Controls.Add(this.CreateAddWithOrCheckBox(field));
                advancedOptionsCell.Controls.Add(new LiteralControl("&nbsp;"));
            }

            if (this.InvertFilterEnabled)
            {
                advancedOptionsCell.Controls.Add(this.CreateNegateCheckBox(field));
                advancedOptionsCell.Controls.Add(new LiteralControl("&nbsp;"));
            }

            // The any-word box needs a multi-value text or number field with neither a code list
            // nor a lookup.
            bool anyWordOrPhraseControlRequired =
                field.AllowMultipleValues &&
                field.CodeList == null &&
                field.LookupBuilder == null &&
                (TypeUtil.IsText(field.DataType)
                    || TypeUtil.IsNumber(field.DataType));

            if (this.AnyWordOrPhraseEnabled)
            {
                if (anyWordOrPhraseControlRequired)
                {
                    advancedOptionsCell.Controls.Add(this.CreateAnyWordCheckBox(field));
                    advancedOptionsCell.Controls.Add(new LiteralControl("&nbsp;"));
                }
            }

            // The text-mode list needs a plain text field that allows more than one mode.
            bool selectTextModeRequired = this.TextSearchModeSelectionEnabled &&
                field.LookupBuilder == null &&
                field.CodeList == null &&
                TypeUtil.IsText(field.DataType) &&
                field.AllowedTextSearchModes.Length > 1;

            if (selectTextModeRequired)
            {
                advancedOptionsCell.Controls.Add(this.CreateSelectTextModeDdl(field));
                advancedOptionsCell.Controls.Add(new LiteralControl("&nbsp;"));
            }
        }

        private string GetToggleAdvOptionsScriptName()
        {
            return this.ClientID + "_ToggleAdvOptions";
        }

        /// <summary>
        /// Emits a page-level flag and a function, both named from ClientID. The function flips the
        /// flag, swaps the link caption, and sets display to empty or none on every row of an
        /// AdvancedOptions field and on every advanced-options cell.
        /// </summary>
        private void RegisterToggleAdvancedOptionsScript()
        {
            #region Generate the script

            StringBuilder js = new StringBuilder();
            js.AppendLine();

            // can't make client side script block that register this work
            // if the advanced options are visible after postback as it doesn't know
            // state of advanced options visibility so function has to know that
            string boolVal = (this.AdvancedOptionsVisible ||
                this.IsUsingAdvancedOptions())
                ? "true" : "false";

            // For ClientID "sf" with options hidden and unused this emits var sf_AdvOptionsVisible
            // = false; so the first click shows everything.
            js.AppendFormat("var {0}_AdvOptionsVisible = {1}; ",
                this.ClientID, boolVal);

            js.AppendFormat("function {0}(){{ ",
                GetToggleAdvOptionsScriptName());

            js.AppendFormat("var isVisible = !{0}_AdvOptionsVisible; ",
                this.ClientID);

            // Captions pass through JScript.CleanString before being placed inside double-quoted
            // script strings.
            string visCaption = JScript.CleanString(
                this.ShowAdvancedOptionsCaption ?? "");

            string hideCaption = JScript.CleanString(
                this.HideAdvancedOptionsCaption ?? "");

            Control btnToggle = this.GetToggleAdvancedOptionsButton();

            // The link's ClientID is used, since the browser knows it only by that ID.
            js.AppendFormat(@"document.getElementById(""{0}"").innerHTML = (isVisible) ? ""{1}"" : ""{2}""; ", 
                btnToggle.ClientID, hideCaption, visCaption);

            js.Append(@"var displayStyle = (isVisible) ? """" : ""none""; ");

            // toggle row visibility for all advanced options
            Control ctlRow;
            // Fields of a group share a row ID, so the same row may be listed more than once,
            // which only repeats the assignment.
            foreach (ISearchEngineField field in this.engine.SearchFields)
            {
                if (field.Usage == SearchFieldUsage.AdvancedOptions)
                {
                    ctlRow = this.FindControl(this.GetRowId(field));

                    // advanced option field rows created with empty string as style element value
                    js.AppendFormat(
                       "document.getElementById(\"{0}\").style.display = displayStyle; ",
                       ctlRow.ClientID);
                }
            }

            // toggle visibility for all advanced option cells
            TableCell ctlCell;
            // Each cell is looked up by share name, and fields that have none are skipped.
            foreach (ISearchEngineField field in this.engine.SearchFields)
            {
                ctlCell = this.GetAdvancedOptionsCell(field);

                if (ctlCell != null)
                {
                    // this.clientId instead ctlCell.ClientId won't work
                    js.AppendFormat(
                        "document.getElementById(\"{0}\").style.display = displayStyle; ",
                        ctlCell.ClientID);
                }
            }

            // The flag is updated last, so the next call flips from the new state.
            js.AppendFormat("{0}_AdvOptionsVisible = isVisible; ", this.ClientID);
            js.AppendLine("} ");
            #endregion

            JScript.RegisterClientScriptBlock(js.ToString(), true);
        }

        private HtmlAnchor GetToggleAdvancedOptionsButton()
        {
            return this.FindControl(ToggleAdvancedOptionsButtonId) as HtmlAnchor;
        }

        private TableCell GetAdvancedOptionsCell(ISearchEngineField field)
        {
            return this.FindControl(this.GetAdvancedOptionsCellId(field)) as TableCell;
        }

        /// <summary>
        /// When any visible field uses an enabled advanced option, sets the link to the hide
        /// caption and un-hides every advanced-options cell, so the options in effect can be seen.
        /// </summary>
        private void ShowAdvancedOptionsIfUserIsUsingThem()
        {
            if (this.IsUsingAdvancedOptions())
            {
                HtmlAnchor btnToggle = this.GetToggleAdvancedOptionsButton();
                btnToggle.InnerHtml = this.HideAdvancedOptionsCaption;

                foreach (ISearchEngineField field in engine.SearchFields)
                {
                    TableCell cell = this.GetAdvancedOptionsCell(field);

                    if (cell != null)
                        cell.Style["display"] = "";
                }
            }
        }

        /// <summary>
        /// See if parent search filter is using advanced options.
        /// </summary>
        private bool IsUsingAdvancedOptions()
        {
            // Hidden fields are ignored. An option counts only when it is both enabled on this
            // control and set on a field: Negate true counts only while InvertFilterEnabled is
            // true, more than one value counts for any-word, and any mode other than Default
            // counts for text mode.
            foreach (ISearchEngineField field in engine.SearchFields)
                if (!field.IsHidden)
                {
                    bool isUsingAdvancedOption = (this.IsNullEnabled && field.IsNull)
                        || (this.AddWithOrEnabled && field.AddWithOr)
                        || (this.InvertFilterEnabled && field.Negate)
                        || (this.AnyWordOrPhraseEnabled &&  field.Values != null  && 
                            field.Values.Length > 1)

                        || (this.TextSearchModeSelectionEnabled
                            && field.SelectedTextSearchMode != TextSearchMode.Default);

                    if (isUsingAdvancedOption)
                        return true;
                }

            return false;
        }

        #endregion

        #region Cancelling of banned chars

        private string GetCancelBannedCharsScriptName() {
            return this.ClientID + "_CheckChar";
        }

        /// <summary>
        /// Emits a keypress handler only when BannedChars is set. The handler reads keyCode, or
        /// which when keyCode is 0, and returns false for a banned character, which cancels the
        /// key. The registration key combines ClientID and the function name, so each SearchFilter
        /// registers its own.
        /// </summary>
        private void RegisterCancelBannedCharsScript()
        {
            bool scriptRequired = !string.IsNullOrEmpty(this.BannedChars);

            if (scriptRequired)
            {
                // Single quotes are escaped because the characters are placed inside a
                // single-quoted script string.
                string bannedCharsString = this.BannedChars.Replace("'", @"\'");

                string script = " function " + this.GetCancelBannedCharsScriptName() + @"(evt){";

                script += @"var keyCode = (evt.keyCode > 0) ? evt.keyCode : evt.which; ";

                script += @"if ('" + bannedCharsString + @"'.indexOf(String.fromCharCode(keyCode)) >= 0) return false;";

                script += @"} ";

                this.Page.ClientScript.RegisterClientScriptBlock
                    (this.Page.GetType(), this.ClientID + this.GetCancelBannedCharsScriptName(), script, true);
            }
        }

        #endregion

        #region cmbOpenPredefinedFilter <--> PredefinedSearchEngineFieldsStates

        /// <summary>
        /// Rebuilds the combo from PredefinedSearchEngineFieldsStates and keeps the previous
        /// selection when it still exists; otherwise the empty first item is selected.
        /// </summary>
        private void BindPredefinedFilters()
        {
            // The selection is saved before the items are cleared, because clearing loses it.
            string selectedValue = cmbOpenPredefinedFilter.SelectedValue;

            #region Bind combo box items
            cmbOpenPredefinedFilter.Items.Clear();

            cmbOpenPredefinedFilter.Items.Add(
                new ListItem(this.OpenPredefinedFilterText, ""));

            string txt;
            string val;

            foreach (KeyValuePair<string, string> pair in this.PredefinedSearchEngineFieldsStates)
            {
                txt = pair.Key;
                // States are URL-encoded as item values; OpenSelectedPredefinedFilter decodes
                // them, and SelectPredefinedFilter encodes raw states the same way so they match.
                val = System.Web.HttpUtility.UrlEncode(pair.Value);

                // An entry whose name equals an existing item's text, including the first item's
                // caption, is skipped.
                if (cmbOpenPredefinedFilter.Items.FindByText(txt) == null)
                    cmbOpenPredefinedFilter.Items.Add(new ListItem(txt, val));
            }

            try
            {
                cmbOpenPredefinedFilter.SelectedValue = selectedValue;
            }
            catch
            {
                cmbOpenPredefinedFilter.SelectedIndex = 0;
            } 
            #endregion

            this.predefinedFiltersAreBound = true;
        }

        #endregion

        #region Presentation logic
        /// <summary>
        /// Copies control values into the engine fields without raising FilterCommand, using the
        /// Overwrite properties as permissions.
        /// </summary>
        public virtual void WriteToSearchFields()
        {
            this.InitDynamicFilter();
        }

        /// <summary>
        /// Same, with explicit permission flags for auto-populated and hidden fields.
        /// </summary>
        public virtual void WriteToSearchFields(bool overwriteAutoPopulatedFields,bool overwriteHiddenFields)
        {
            this.InitDynamicFilter(overwriteAutoPopulatedFields,overwriteHiddenFields);
        }

        /// <summary>
        /// Copies the engine fields' state into the controls without raising FilterCommand.
        /// </summary>
        public virtual void ReadSearchFields()
        {
            this.CopyEngineFilterToControls();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            this.Search();
        }

        /// <summary>
        /// Selects the empty predefined item, so no saved filter stays shown as selected after a
        /// manual search, then writes the controls into the fields and raises FilterStateChanged
        /// and Search.
        /// </summary>
        public virtual void Search()
        {
            this.cmbOpenPredefinedFilter.SelectedIndex = 0;

            this.InitDynamicFilter();

            this.OnFilterChanged(new SearchFilterCommandEventArgs(this,
                SearchFilterCommands.FilterStateChanged | SearchFilterCommands.Search));
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            this.Reset();
        }

        /// <summary>
        /// Resets fields with ResetAutoPopulatedFields and ResetHiddenFields as permissions, copies
        /// the fresh state back to the controls, and raises Reset, FilterStateChanged and Search.
        /// </summary>
        public virtual void Reset()
        {
            this.cmbOpenPredefinedFilter.SelectedIndex = 0;

            this.Engine.SearchFields.ResetAllFields(this.ResetAutoPopulatedFields, this.ResetHiddenFields);
            this.CopyEngineFilterToControls();

            this.OnFilterChanged(new SearchFilterCommandEventArgs(this,
                SearchFilterCommands.Reset | SearchFilterCommands.FilterStateChanged
				| SearchFilterCommands.Search));
        }

        private void btnSaveFilterForActor_Click(object sender, EventArgs e)
        {
            this.SaveFilterForActor();
        }

        /// <summary>
        /// Same as Search with SaveFilterForActor added to the flags; this method only raises the
        /// command and stores nothing itself.
        /// </summary>
        public virtual void SaveFilterForActor()
        {
            this.cmbOpenPredefinedFilter.SelectedIndex = 0;

            this.InitDynamicFilter();

            this.OnFilterChanged(new SearchFilterCommandEventArgs(this,
                SearchFilterCommands.SaveFilterForActor | SearchFilterCommands.FilterStateChanged
				| SearchFilterCommands.Search));
        }

        /// <summary>
        /// Like Search with FindOrManageFiltersForActor added to the flags.
        /// </summary>
        private void btnFindFilterForActor_Click(object sender, EventArgs e)
        {
            this.cmbOpenPredefinedFilter.SelectedIndex = 0;

            this.InitDynamicFilter();

            this.OnFilterChanged(new SearchFilterCommandEventArgs(this,
                SearchFilterCommands.FindOrManageFiltersForActor 
				| SearchFilterCommands.FilterStateChanged | SearchFilterCommands.Search));
        }

        /// <summary>
        /// Raised by the combo's auto postback; passes the URL-encoded state of the chosen item.
        /// </summary>
        private void cmbOpenPredefinedFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OpenSelectedPredefinedFilter(cmbOpenPredefinedFilter.SelectedValue);
        }

        /// <summary>
        /// Replaces current search fields state with the state specified in the filterState parameter 
        /// which was previously acquired using <see cref="SearchCriteriaBase.SerializeState"/>.
        /// </summary>
        public void SelectPredefinedFilter(string filterState)
        {
            // A value starting with '<' is treated as a raw state and URL-encoded, so it matches
            // the item values built by BindPredefinedFilters.
            if (!string.IsNullOrEmpty(filterState) && filterState[0] == '<')
                filterState = System.Web.HttpUtility.UrlEncode(filterState);

            // When no item matches, the empty item is selected, but the given state is still
            // opened below.
            try
            {
                this.cmbOpenPredefinedFilter.SelectedValue = filterState;
            }
            catch
            {
                this.cmbOpenPredefinedFilter.SelectedIndex = 0;
            }

            this.OpenSelectedPredefinedFilter(filterState);
        }

        /// <summary>
        /// Decodes the state and loads it: fields are reset, the state is deserialized into them
        /// and copied to the controls, and FilterStateChanged and Search are raised. An empty
        /// state, or one that fails to load, falls back to a full reset that also raises Reset; a
        /// load failure is logged as a warning.
        /// </summary>
        private void OpenSelectedPredefinedFilter(string selectedValue)
        {
            // UrlDecode returns null for null input, and both null and empty take the reset path.
            string state = System.Web.HttpUtility.UrlDecode(selectedValue);

            bool useAllFields = false;

            if (string.IsNullOrEmpty(state))
            {
                useAllFields = true;
            }

            if (!useAllFields)
            {
                try
                {
                    // Resetting first clears values the state does not mention; the Overwrite
                    // flags, not the Reset ones, decide which auto-populated and hidden fields are
                    // touched.
                    this.Engine.SearchFields.ResetAllFields(
                        this.OverwriteAutoPopulatedFields, this.OverwriteHiddenFields);

                    SearchEngineFieldsState.Deserialize(this.Engine.SearchFields, 
                        state, this.OverwriteAutoPopulatedFields, this.OverwriteHiddenFields);

                    this.CopyEngineFilterToControls();
                }
                catch (Exception ex)
                {
                    Log.AppWarning("SearchFilter.OpenSelectedPredefinedFilter", ex.ToString(), null);
                    useAllFields = true;
                }
            }

            if (useAllFields)
            {
                this.cmbOpenPredefinedFilter.SelectedIndex = 0;

                this.Engine.SearchFields.ResetAllFields(
                    this.OverwriteAutoPopulatedFields, this.OverwriteHiddenFields);

                this.CopyEngineFilterToControls();

                this.OnFilterChanged(new SearchFilterCommandEventArgs(this,
                    SearchFilterCommands.Reset | SearchFilterCommands.FilterStateChanged
					| SearchFilterCommands.Search));
            }
            else
            {
                this.OnFilterChanged(new SearchFilterCommandEventArgs(this,
                    SearchFilterCommands.FilterStateChanged | SearchFilterCommands.Search));
            }

        }

        /// <summary>
        /// Pushes each non-auto-populated field's state into its controls: begin and end values,
        /// any multiple values, the interval open or closed, and the option boxes and lists.
        /// Auto-populated fields keep whatever their controls show.
        /// </summary>
        private void CopyEngineFilterToControls()
        {
            foreach (ISearchEngineField field in this.OrderedFields)
            {
                if (!field.IsAutoPopulated)
                {
                    this.SetControlValue(field, false, field.BeginValue);
                    this.SetControlValue(field, true, field.EndValue);
                    this.SetControlMultipleValues(field);

                    if (field.EndValue != null)
                        this.ExpandEndValueCell(field);
                    else
                        this.CollapseEndValueCell(field);

                    #region Set other properties
                    // Option controls missing from the row, because their feature is off, are
                    // skipped.
                    CheckBox chkNull = this.GetIsNullCheckBox(field);
                    if (chkNull != null)
                        chkNull.Checked = field.IsNull;

                    CheckBox chkAddWithOr = this.GetAddWithOrCheckBox(field);
                    if (chkAddWithOr != null)
                        chkAddWithOr.Checked = field.AddWithOr;

                    CheckBox chkNegate = this.GetNegateCheckBox(field);
                    if (chkNegate != null)
                        chkNegate.Checked = field.Negate;

                    DropDownList ddlSelectTextMode = this.GetSelectTextModeDdl(field);
                    if(ddlSelectTextMode != null)
                        try
                        {
                            ddlSelectTextMode.SelectedValue = field.SelectedTextSearchMode.ToString();
                        }
                        catch
                        {
                            ddlSelectTextMode.SelectedIndex = 0;
                        }

                    DropDownList ddlValueSets = this.GetValueSetsDdl(field);
                    if (ddlValueSets != null)
                    {
                        // A missing key, or one the list lacks, selects the blank first item.
                        bool setSelectedValueSet = field.SelectedValueSetKey != null
                            && ddlValueSets.Items.FindByValue(field.SelectedValueSetKey) != null;

                        if (setSelectedValueSet)
                        {
                            try
                            {
                                ddlValueSets.SelectedValue = field.SelectedValueSetKey;
                            }
                            catch
                            {
                                ddlValueSets.SelectedIndex = 0;
                            }
                        }
                        else
                            ddlValueSets.SelectedIndex = 0;
                    }
                    #endregion 
                }
            }
        }

        /// <summary>
        /// Uses the control's Overwrite properties as the permissions.
        /// </summary>
        private void InitDynamicFilter()
        {
            this.InitDynamicFilter(this.OverwriteAutoPopulatedFields, this.OverwriteHiddenFields);
        }

        /// <summary>
        /// Reads every permitted field's controls into the field. More than one any-word value goes
        /// to Values and clears both ends; otherwise the begin and end values are stored and Values
        /// cleared. The option controls that exist are then copied, and the interval cell is opened
        /// or closed to match the end value read.
        /// </summary>
        private void InitDynamicFilter(bool overwriteAutoPopulatedFields,
            bool overwriteHiddenFields)
        {
            foreach (ISearchEngineField field in this.OrderedFields)
            {
                #region Check if field may be overwritten
                // A field is skipped when it is auto-populated or hidden without the matching
                // permission, so its stored values stay as they were.
                bool isAutoPopulatedWithoutPermission = field.IsAutoPopulated && !overwriteAutoPopulatedFields;
                bool isHiddenWithoutPermission = field.IsHidden && !overwriteHiddenFields;
                if (isHiddenWithoutPermission || isAutoPopulatedWithoutPermission)
                    continue;
                #endregion

                bool useExactTextMatch;
                bool endValueUseExactTextMatch;

                object val = this.GetValue(field, false, out useExactTextMatch);
                object valueTo = this.GetValue(field, true, out endValueUseExactTextMatch);
                object[] vals = this.GetMultipleValues(field);
                // A single word typed with any-word checked gives one value and takes the else
                // branch, where GetValue has read the same text as the begin value.
                if (vals.Length > 1)
                {
                    field.BeginValue = null;
                    field.EndValue = null;
                    field.Values = vals;
                }
                else
                {
                    field.BeginValue = val;
                    field.EndValue = valueTo;
                    field.Values = null;
                }

                #region Set other properties

                CheckBox chkNull = this.GetIsNullCheckBox(field);
                if (chkNull != null)
                    field.IsNull = chkNull.Checked;

                // Every field of a group reads the same controls by share name, so all get the
                // same value: one text box for FirstName and LastName gives both fields the typed
                // text.
                bool fieldIsShared = this.ControlSharing.ContainsField(field.BindingName);

                if (!fieldIsShared)
                {
                    CheckBox chkAddWithOr = this.GetAddWithOrCheckBox(field);
                    if (chkAddWithOr != null)
                        field.AddWithOr = chkAddWithOr.Checked;
                }

                CheckBox chkNegate = this.GetNegateCheckBox(field);
                if (chkNegate != null)
                    field.Negate = chkNegate.Checked;

                // The mode list wins when present; a name that does not parse or is not allowed
                // leaves the field's mode unchanged. Without the list, a lookup's exact-match
                // result sets ExactMatch, and otherwise the mode is not touched.
                DropDownList ddlSelectTextMode = this.GetSelectTextModeDdl(field);
                if (ddlSelectTextMode != null)
                {
                    TextSearchMode? textSearchMode = NumberParser.ParseEnum<TextSearchMode>(ddlSelectTextMode.SelectedValue);
                    bool? textSearchAllowed =
                        textSearchMode != null
                        && Array.IndexOf(field.AllowedTextSearchModes, textSearchMode.Value) >= 0;

                    if (textSearchAllowed.Value)
                        field.SelectedTextSearchMode = textSearchMode.Value;
                }
                else if (useExactTextMatch)
                    field.SelectedTextSearchMode = TextSearchMode.ExactMatch;

                // Group members are given AddWithOr unless negated, so the shared value is
                // combined with OR across the group's fields.
                if (fieldIsShared  &&  !field.Negate)
                    field.AddWithOr = true;

                DropDownList ddlValueSets = this.GetValueSetsDdl(field);
                if (ddlValueSets != null)
                {
                    // The blank item's "" becomes a null key.
                    string valueSetKey = ddlValueSets.SelectedValue != "" ? ddlValueSets.SelectedValue : null;
                    field.SelectedValueSetKey = valueSetKey;
                }
                #endregion 

                // Opens or closes the interval to match whether an end value was read, which keeps
                // the IsValid box in step for the next postback.
                if(valueTo != null)
                    this.ExpandEndValueCell(field);
                else
                    this.CollapseEndValueCell(field);
            }
        }

        /// <summary>
        /// Chooses the visible variant of each button just before rendering, after every property
        /// change of the request has been made.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            ChooseSearchButton();
            ChooseResetButton();
            ChooseFindFilterButton();
            ChooseSaveFilterButton();

            base.Render(writer);
        }

        /// <summary>
        /// TemplateButton shows the template variant when SearchButtonVisible is true; any other
        /// type shows the standard Button instead, and the other variant is always hidden. The
        /// reset, find and save choices below work the same way.
        /// </summary>
        private void ChooseSearchButton()
        {
            ButtonType btnType = this.SearchButtonType;
            if (btnType == ButtonType.TemplateButton)
            {
                this.btnSearch.Visible = false;
                this.btnSearchCustom.Visible = this.SearchButtonVisible;
            }
            else
            {
                this.btnSearch.Visible = this.SearchButtonVisible;
                this.btnSearchCustom.Visible = false;
            }
        }

        private void ChooseResetButton()
        {
            ButtonType btnType = this.ResetButtonType;
            if (btnType == ButtonType.TemplateButton)
            {
                this.btnReset.Visible = false;
                this.btnResetCustom.Visible = this.ResetButtonVisible;
            }
            else
            {
                this.btnReset.Visible = this.ResetButtonVisible;
                this.btnResetCustom.Visible = false;
            }
        }

        private void ChooseFindFilterButton()
        {
            ButtonType btnType = this.FindFilterButtonType;
            if (btnType == ButtonType.TemplateButton)
            {
                this.btnFindFilterForActor.Visible = false;
                this.btnFindFilterForActorCustom.Visible = this.FindFilterButtonVisible;
            }
            else
            {
                this.btnFindFilterForActor.Visible = this.FindFilterButtonVisible;
                this.btnFindFilterForActorCustom.Visible = false;
            }
        }

        private void ChooseSaveFilterButton()
        {
            ButtonType btnType = this.SaveButtonType;
            if (btnType == ButtonType.TemplateButton)
            {
                this.btnSaveFilterForActor.Visible = false;
                this.btnSaveCustom.Visible = this.SaveButtonVisible;
            }
            else
            {
                this.btnSaveFilterForActor.Visible = this.SaveButtonVisible;
                this.btnSaveCustom.Visible = false;
            }
        }
        #endregion

        /// <summary>
        /// Sets field properties to the values of properties of the same name defined indirectly.
        /// </summary>
        /// <seealso cref="SearchFieldProperties"/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LevelTwoDictionary<string, string, object> SearchFieldProperties
        {
            get { return this.searchFieldProperties; }
            set
            {
                // Null throws ArgumentNullException; assign an empty dictionary to clear the
                // overrides.
                if (value == null)
                    throw new ArgumentNullException("Null is not allowed.");

                this.searchFieldProperties = value;
            }
        }

        /// <summary>
        /// For each engine field, looks up the overrides under its binding name and sets each
        /// property by name through ReflectionUtil.TrySetPropertyValue: an entry City, Caption,
        /// "Town" sets the City field's Caption before rows are built. Returns at once when there
        /// are no overrides.
        /// </summary>
        private void OverrideFieldProperties()
        {
            if (this.SearchFieldProperties.Count == 0)
                return;

            IDictionary<string, object> fieldPropertyChanges;

            foreach (ISearchEngineField field in this.Engine.SearchFields)
            {
                fieldPropertyChanges = this.SearchFieldProperties.Get1stLevelDictionary(field.BindingName);

                if (fieldPropertyChanges != null)
                    foreach (KeyValuePair<string, object> pair in fieldPropertyChanges)
                        ReflectionUtil.TrySetPropertyValue(field, pair.Key, pair.Value, true);
            }
        }

        /// <summary>
        /// Describes which fields should be rendered using the same type of control at the same time.
        /// </summary>
        /// <seealso cref="ControlSharingList"/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlSharingList ControlSharing
        {
            // Replaced as a whole by ApplySettings when the settings include ControlSharing.
            get { return this.controlSharing; }
            set { this.controlSharing = value; }
        }

        /// <summary>
        /// Gets or sets the default interval criteria for new SearchFilter instances.
        /// The default value is IntervalFlags.Default.
        /// </summary>
        public static IntervalFlags DefaultIntervalCriteria
        {
            // Read only when an instance is constructed; see the defaultIntervalCriteria field.
            get { return defaultIntervalCriteria; }
            set { defaultIntervalCriteria = value; }
        }

        /// <summary>
        /// Gets or sets the interval creation criteria.
        /// The default value is DefaultIntervalCriteria.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
        public virtual IntervalFlags IntervalCriteria
        {
            // Consulted for each field by CreateSearchFieldCells when rows are built.
            get { return intervalCriteria; }
            set { this.intervalCriteria = value; }
        }

        /// <summary>
        /// Read-only; its non-null texts override the captions, check-box texts, tool tips and
        /// button texts set on this control.
        /// </summary>
        public ISearchFilterTextSource TextSource
        {
            get { return this.textSource; }
        }
    }
}
