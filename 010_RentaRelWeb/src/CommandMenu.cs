namespace RentaRel.Web {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.Design;
	using RentaRel.BusinessLayer;
	using AjaxControlToolkit;
	using System.Drawing;
	/// <summary>
	/// Provides a drop-down menu between MenuStrip and context menu styles.
	/// </summary>
	/// <remarks>
	///	<para>The CommandMenu class renders a drop-down menu, initially displayed as a horizontal menu.
	///	 When the mouse pointer hovers over a menu command, a submenu is immediately displayed.
	///	 Unlike a context menu, the CommandMenu is initially visible.</para>
	///	<para>The CommandMenu is capable of displaying menus to any depth;
	///	 that is, the level at which a command item can reside is not limited to any numeric value.</para>
	///	<para>CommandMenu integrates with the BusinessLayer.Actor class for automatic horizontal security.</para>
	/// </remarks>
	[ToolboxData("<{0}:CommandMenu runat=server></{0}:CommandMenu>")]
	[Designer(typeof(RentaRel.Web.CommandMenuDesigner))]
	public class CommandMenu : WebControl, INamingContainer, ICommandDisplay {
		/// <summary>
		/// 	<para>The type of the menu.</para>
		/// </summary>
		public enum CommandMenuType {
			/// <summary>
			/// The menu displays as a horizontal MenuStrip.
			/// </summary>
			MenuStrip,
			/// <summary>
			/// The menu displays as a context menu. To display a context menu, use the CommandMenu.ShowMenuJScript property.
			/// </summary>
			ContextMenu
		}
		
		private const int firstItemTrElementIdSuffix = 0; 

		/// <summary>
		/// {1} is an unquoted number, and the other placeholders are placed inside single quotes as
		/// JavaScript strings.
		/// </summary>
		private const string monitorInIntervalsFunctionCall = 
			"Biz_CommandMenu_MonitorInIntervals('{0}', {1}, '{2}', '{3}', '{4}'); ";
			
		/// <summary>
		/// {2} (item count) and {6} (true/false) are unquoted, and the rest are JavaScript strings.
		/// </summary>
		private const string showFunctionCall = 
			"Biz_CommandMenu_Show(event, '{0}', '{1}', {2}, '{3}', '{4}', '{5}', {6}); ";
			
		private const string enableAllItemsFunctionCall = 
			"Biz_CommandMenu_EnableAll('{0}', {1}); ";
	
		private CommandMenuType menuType;
			
		private CommandGroupStyle commandHierarchy = new CommandGroupStyle();
		
		private IList<ICommand> commands = new List<ICommand>();
		
		private IActor actor;
		
		private IMessageFormatter formatter;
		
		private string commandHierarchySrc;
		
		private bool ajaxEnabled;
		
		private bool displayReasonForDisabledItems = true;
		
		private bool horizontalSecurityEnabled = true;
		
		private bool asyncPostBackOnShow;
		
		private bool autoGenerateCommandHierarchy = true;
		
		/// <summary>
		/// -1 means no lower bound when filtering commands. This is checked only when the items are
		/// built.
		/// </summary>
		private int minParameterSetSize = -1;
		
		private int maxParameterSetSize = -1;
		
		private int nextCommandItemClientIdSuffix = firstItemTrElementIdSuffix;

		// this is used to avoid extra calls to CreateMenuItems
		private bool menuItemsCreated = false;
		
		private Menu contextMenu = new Menu();
		
		private UpdatePanel atlasPanel = new UpdatePanel();
		
		private TextBox txtDisabledItems = new TextBox();
		
		private TextBox txtDisabledToolTips = new TextBox();

		private TextBox txtHiddenItems = new TextBox();
		
		private Button btnAsyncCheckCommands = new Button();

		/// <summary>
		/// Indices into Commands of items rendered enabled. Only these are checked by
		/// EnforceHorizontalSecurity.
		/// </summary>
		private List<int> availableCmdIndices = new List<int>();

		/// <summary>
		/// Maps a command's index in Commands to its creation number. Only rendered commands appear
		/// here.
		/// </summary>
		private Dictionary<int, int> cmdIndicesAndIdSuffixes = new Dictionary<int, int>();

		/// <summary>
		/// Initializes a new instance of the <see cref="RentaRel.Web.CommandMenu"/> class.
		/// </summary>
		public CommandMenu()
		{
			// the contained menu should not have its ViewState maintained because we do all the work here
			// in the CommandMenu class
			contextMenu.EnableViewState = false;
			
			// These fields are rendered but not displayed, so client script can still read their
			// values and press the button.
			txtDisabledItems.Style["display"] = "none";
			txtDisabledToolTips.Style["display"] = "none";
			txtHiddenItems.Style["display"] = "none";
			btnAsyncCheckCommands.Style["display"] = "none";

			// The panel updates on every async postback, including the one the hidden button
			// causes, so the lists sent back are current.
			atlasPanel.ChildrenAsTriggers = true;
			atlasPanel.UpdateMode = UpdatePanelUpdateMode.Always;
				
		}
		
		/// <summary>
		/// 	<para>Called by the ASP.NET page framework to notify server controls that use composition-based implementation to create any child controls they contain in preparation for posting back or rendering.</para>
		/// </summary>
		protected override void CreateChildControls()
		{
			// Clearing first keeps a second call from adding the children twice.
			this.Controls.Clear();
			this.Controls.Add(contextMenu);
			
			// AjaxEnabled stays false until child controls are created, because it is set only
			// here.
			ajaxEnabled = ScriptManager.GetCurrent(this.Page) != null;
			
			// With a ScriptManager, the hidden fields and the button sit in an UpdatePanel so an
			// async postback can refresh the lists.
			if (AjaxEnabled) {
				this.Controls.Add(atlasPanel);
				atlasPanel.ContentTemplateContainer.Controls.Add(txtDisabledItems);
				atlasPanel.ContentTemplateContainer.Controls.Add(txtDisabledToolTips);
				atlasPanel.ContentTemplateContainer.Controls.Add(txtHiddenItems);
				atlasPanel.ContentTemplateContainer.Controls.Add(btnAsyncCheckCommands);
			} else {
				this.Controls.Add(txtDisabledItems);
				this.Controls.Add(txtDisabledToolTips);
				this.Controls.Add(txtHiddenItems);
				this.Controls.Add(btnAsyncCheckCommands);
			}
		}
		
		/// <summary>
		/// 	<para>Raises the <see cref="M:System.Web.UI.Control.Init" /> event.</para>
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> object that contains the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// The Biz_CommandMenu_* functions called by the generated script come from this
			// embedded resource.
			this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), "RentaRel.Web.CommandMenu.js");
		}
		
		/// <summary>
		/// Linear search by key; returns the first match, or -1 when no command has the key.
		/// </summary>
		private static int IndexOfCommand(IList<ICommand> list, string key) {
			for (int i = 0; i < list.Count; ++i)
				if (list[i].Key == key)
					return i;
			return -1;
		}
		
		/// <summary>
		/// Returns null for an unknown key or for a command that was not rendered. Calling it
		/// builds the menu items if they do not exist yet.
		/// </summary>
		private string GetCommandClientID(string commandKey) {
			int cmdIndex = IndexOfCommand(Commands, commandKey);
			
			if (cmdIndex < 0)
				return null;				
			
			EnsureMenuItems();

			// we don't throw an exception here because the command might not have been rendered,
			// and thus, it's not included in the tree
			bool hasMenuItem = cmdIndicesAndIdSuffixes.ContainsKey(cmdIndex);
			
			if (!hasMenuItem)
				return null;
			
			int suffix = cmdIndicesAndIdSuffixes[cmdIndex];
			
			// The id is the menu's ClientID, the letter "n" and the item's creation number. For
			// example, ClientID "ctl00_menu" and suffix 3 give "ctl00_menun3". The suffix only
			// matches the rendered element while items are numbered in the same order they are
			// added to the menu, so any change to the order in CreateSubMenuItems or to where the
			// counter is incremented moves every id.
			string commandHtmlElementId = contextMenu.ClientID + "n" + suffix.ToString();
			
			return commandHtmlElementId;
		}
		
		private void ResetDisabledItems() {
			// Each list starts with ";" and each entry ends with one, so every id is enclosed by
			// separators, as in ";ctl00_menun3;ctl00_menun5;". The tooltip list is kept parallel
			// to the disabled-id list: the n-th tooltip belongs to the n-th id.
			txtDisabledItems.Text = ";";
			txtDisabledToolTips.Text = ";";
		}

		private void ResetHiddenItems() {
			txtHiddenItems.Text = ";";
			
		}
		
		/// <summary>
		/// Commands without a rendered item are ignored, so nothing is appended.
		/// </summary>
		private void DisableCommand(string commandKey, string tooltip) {
			string itemHtmlElementId = GetCommandClientID(commandKey);
			
			if (itemHtmlElementId != null) {
				txtDisabledItems.Text = txtDisabledItems.Text + itemHtmlElementId + ";";
				
				// Semicolons in a reason are turned into commas so the tooltip list keeps the same
				// number of entries as the id list. For example, "Needs 1 record; locked" becomes
				// "Needs 1 record, locked". A null reason becomes an empty entry so that the
				// positions still line up.
				tooltip = tooltip != null ? tooltip.Replace(';', ',') : "";
				
				txtDisabledToolTips.Text = txtDisabledToolTips.Text + tooltip + ";";
			}
		}
		
		private void HideCommand(string commandKey) {
			string itemHtmlElementId = GetCommandClientID(commandKey);
			
			if (itemHtmlElementId != null)
				txtHiddenItems.Text = txtHiddenItems.Text + itemHtmlElementId + ";";
		}
		
		// a single control can attempt to access a dependant control's property multiple times before rendering
		private void EnsureMenuItems() {
			if (!menuItemsCreated)
				CreateMenuItems();
		}
		
		/// <summary>
		/// Commands, Actor and CommandHierarchy feed the creation numbers, availableCmdIndices and
		/// the enabled state of the items. Changing them after the items are built would leave
		/// those out of step, so the change throws instead.
		/// </summary>
		private void DisallowPropertyChangeIfMenuItemsCreated(string propertyWhichCannotBeChangedAfterMenuItemsHaveBeenCreated) {
			if (menuItemsCreated)
				throw new InvalidOperationException("Cannot change '" + propertyWhichCannotBeChangedAfterMenuItemsHaveBeenCreated + "' property after the menu items have been created.");
		}
		
		private void CreateMenuItems() {
			// The XML file is read only at run time, not in the designer, and it is read again
			// each time the items are built.
			if (!this.DesignMode && !string.IsNullOrEmpty(CommandHierarchySrc)) {
				string commandHierarchyFile = Page.Server.MapPath(CommandHierarchySrc);
				
				CommandHierarchy.ReadXmlFile(commandHierarchyFile, System.Globalization.CultureInfo.CurrentUICulture);
			}

			// A hierarchy is generated from Commands only when none was given or read from file.
			// The setter does not throw here because menuItemsCreated is still false.
			if (AutoGenerateCommandHierarchy && CommandHierarchy.Items.Count == 0)
				CommandHierarchy = new CommandGroupStyle(Commands, MinParameterSetSize, MaxParameterSetSize);
			
			// Numbering and the id map restart from zero on every build so the creation numbers
			// stay aligned with a fresh item collection.
			nextCommandItemClientIdSuffix = firstItemTrElementIdSuffix;
			
			cmdIndicesAndIdSuffixes.Clear();

			// Extended properties are applied first, so the tooltip set next always wins over any
			// tooltip they set. A missing description falls back to the text.
			CommandHierarchy.ExtendedProperties.WriteToObject(contextMenu, true);
			contextMenu.ToolTip = (CommandHierarchy.Description != null ? CommandHierarchy.Description : CommandHierarchy.Text);

			contextMenu.Items.Clear();
			
			CreateSubMenuItems(contextMenu.Items, CommandHierarchy);
			// this must be called before Javascript monitoring starts
			menuItemsCreated = true;
		}
		
		private void CreateSubMenuItems(MenuItemCollection parentMenu, CommandGroupStyle group) {
			var childGroups = new List<Pair<CommandGroupStyle, MenuItemCollection>>();
			
			for (int i = 0; i < group.Items.Count; ++i) {
				CommandGroupItem item = group.Items[i];
				
				if (item.Group != null) {
					MenuItemCollection menu = AddEmptySubMenu(parentMenu, item.Group);
					
					// instead of recursing here, we must descend down depth-wise, otherwise
					// the ClientID's of the menu items which end up in the childItems of a particular item
					// won't be generated in the correct sequence per command - depending on how many children the item has
					// defined in the hierarchy
					childGroups.Add(new Pair<CommandGroupStyle, MenuItemCollection>(item.Group, menu));
				}
				else if (item.Command != null)
					AddCommand(parentMenu, item.Command);
			}
			
			// Subgroups are filled only after all items of the current level are added. This keeps
			// the creation numbers level by level. For a root of [Group A (cmd a1, cmd a2), cmd
			// X], A gets 0, X gets 1, a1 gets 2 and a2 gets 3.
			foreach (Pair<CommandGroupStyle, MenuItemCollection> pair in childGroups)
				CreateSubMenuItems(pair.Second, pair.First);
		}
		
		private MenuItemCollection AddEmptySubMenu(MenuItemCollection parent, CommandGroupStyle group) {
			MenuItem item = new MenuItem();
			parent.Add(item);
			
			group.ExtendedProperties.WriteToObject(item, true);
			item.Text = group.Text;
			item.ToolTip = (group.Description != null ? group.Description : group.Text);
			
			item.Selectable = false;
			
			// A group header takes a creation number even though it is not in
			// cmdIndicesAndIdSuffixes. Skipping this increment would shift the ids of every later
			// command.
			++nextCommandItemClientIdSuffix;
			
			return item.ChildItems;
		}
		
		private void AddCommand(MenuItemCollection container, CommandStyle style) {
			// The first command with a matching key is used. Commands that are absent, or that are
			// not IWebCommand, are skipped and take no creation number.
			int cmdIndex = IndexOfCommand(commands, style.Key);
			
			IWebCommand cmd = cmdIndex >= 0 ? Commands[cmdIndex] as IWebCommand : null;
			
			if (cmd == null)
				return;			

			if (!ShouldRenderCommand(cmd, style))
				return;

			MenuItem item = new MenuItem();
			container.Add(item);
			
			style.ExtendedProperties.WriteToObject(item, true);
			item.Text = style.Text != null ? style.Text : cmd.Text;
			item.ToolTip = style.Description != null ? style.Description : item.Text;

			// Clicking the item runs the command's client script instead of navigating.
			item.NavigateUrl = "javascript:" + cmd.ExecuteOnClient;
			
			bool mustDisable = ShouldDisableCommand(cmd, style);
			
			// Disabled items are not added to availableCmdIndices, so EnforceHorizontalSecurity
			// never checks them again.
			if (mustDisable)
				item.Enabled = false;
			else
				availableCmdIndices.Add(cmdIndex);
				
			// A command placed twice in the hierarchy resolves to the same index, and
			// Dictionary.Add then throws ArgumentException. Commands that return early above take
			// no number, so unrendered commands leave no gap.
			cmdIndicesAndIdSuffixes.Add(cmdIndex, nextCommandItemClientIdSuffix);
			
			++nextCommandItemClientIdSuffix;
		}
		
		private bool ShouldRenderCommand(ICommand cmd, CommandStyle style) {
			// A negative menu bound turns that filter off. With MinParameterSetSize 1, a command
			// whose own minimum is 0 is not rendered.
			bool hasCorrectMinParams = (MinParameterSetSize >= 0) ? (cmd.MinParameterSetSize >= MinParameterSetSize) : true;
			bool hasCorrectMaxParams = (MaxParameterSetSize >= 0) ? (cmd.MaxParameterSetSize <= MaxParameterSetSize) : true;
			
			if (!hasCorrectMinParams || !hasCorrectMaxParams)
				return false;
			
			// The enum's default value is treated the same as Hide. An unavailable command with
			// either style is not rendered at all and gets no client id.
			bool hideWhenUnavailable = style.UnavailableStyle == default(CommandStyle.DisableStyle)
				|| style.UnavailableStyle == CommandStyle.DisableStyle.Hide;
			
			if (hideWhenUnavailable) {
				// Without an Actor nothing counts as unavailable, so every command that passes the
				// size filters is rendered.
				bool isUnavailable = Actor != null && cmd.IsAvailableToActor(Actor).HasBrokenRules;
				if (isUnavailable)
					return false;
			}
			
			return true;
		}
		
		private bool ShouldDisableCommand(ICommand cmd, CommandStyle style) {
			bool isUnavailable = Actor != null && cmd.IsAvailableToActor(Actor).HasBrokenRules;
			
			// Only the Disable style renders an unavailable command as disabled. Any other style
			// that got this far renders it enabled.
			return isUnavailable && style.UnavailableStyle == CommandStyle.DisableStyle.Disable;
		}

		/// <summary>
		/// 	<para>Raises the <see cref="M:System.Web.UI.Control.PreRender" /> event.</para>
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> object that contains the event data.</param>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// The hidden fields and the button must exist, and the items must be built, before
			// EnforceHorizontalSecurity reads availableCmdIndices and the id map.
			EnsureChildControls();
			EnsureMenuItems();
			
			EnforceHorizontalSecurity();
			
			// Monitoring is skipped only for a context menu that posts back when shown. A menu
			// strip is always visible, so it is always monitored.
			bool mustMonitorOnClient = !AsyncPostBackOnShow
				// the menu is always displayed, so it must be monitored
				|| MenuType != CommandMenuType.ContextMenu;
			
			if (mustMonitorOnClient && HorizontalSecurityEnabled) {
				// found by counting iteratively
				int totalMenuItemCount = GetTotalItemCount(CommandHierarchy.Items);
				
				string jScript = String.Format(monitorInIntervalsFunctionCall,
					contextMenu.ClientID,
					totalMenuItemCount,
					txtDisabledItems.ClientID,
					txtHiddenItems.ClientID,
					txtDisabledToolTips.ClientID);

				// The key includes this control's ClientID, so several menus on one page each
				// register their own monitor.
				Page.ClientScript.RegisterStartupScript(this.GetType(), this.ClientID + "_Monitor", jScript, true);
			}
		}
		
		/// <summary>
		/// 	<para>Outputs server control content to a provided <see cref="T:System.Web.UI.HtmlTextWriter" /> and stores tracing information about the control if tracing is enabled.</para>
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Web.UI.HtmlTextWriter" /> object that receives the control content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// A context menu is rendered hidden and out of the page flow, so it takes no space
			// until it is shown.
			if (MenuType == CommandMenuType.ContextMenu) {
				contextMenu.Style["visibility"] = "hidden";
				contextMenu.Style["position"] = "absolute";
			}
			
			base.Render (writer);
		}
		
		internal string GetDesignTimeHtml()
		{
			System.IO.StringWriter sw = new System.IO.StringWriter();
			HtmlTextWriter tw = new HtmlTextWriter(sw);

			EnsureChildControls();
			RenderControl(tw);
			
			string renderString = sw.GetStringBuilder().ToString();
			
			return renderString;
		}
		
		/// <summary>
		/// Retrieves a set of keys and values representing properties and their values that apply
		/// to this instance of a CommandMenu.
		/// </summary>
		/// <returns>The properties and values that apply to this control,
		///		which can be used to reset this control at a later time
		///		(for instance, after disposal).</returns>
		/// <seealso cref="M:ApplySettings"/>
		public virtual IDictionary<string, object> GetSettings() {
			// Only non-default values are stored, so ApplySettings never overwrites a property
			// with its default. Read-only styles and Font are stored as objects and copied back
			// with CopyFrom.
			Dictionary<string, object> settings = new Dictionary<string, object>();

			AddNonDefaultVal(settings, "BackColor", BackColor);
			AddNonDefaultVal(settings, "BorderColor", BorderColor);
			AddNonDefaultVal(settings, "BorderStyle", BorderStyle);
			AddNonDefaultVal(settings, "BorderWidth", BorderWidth);
			AddNonDefaultString(settings, "CssClass", CssClass);
			settings.Add("Font", Font);
			AddNonDefaultVal(settings, "ForeColor", ForeColor);
			AddNonDefaultVal(settings, "Height", Height);
			AddNonDefaultString(settings, "ToolTip", ToolTip);
			AddNonDefaultVal(settings, "Width", Width);
			
			AddNonDefaultPositiveInt(settings, "DisappearAfter", DisappearAfter);
			AddNonDefaultString(settings, "DynamicBottomSeparatorImageUrl", DynamicBottomSeparatorImageUrl);
			// This defaults to true, so it is stored only when false.
			if (!DynamicEnableDefaultPopOutImage)
				settings.Add("DynamicEnableDefaultPopOutImage", DynamicEnableDefaultPopOutImage);
			
			AddNonDefaultPositiveInt(settings, "DynamicHorizontalOffset", DynamicHorizontalOffset);
			
			AddNonDefaultStyle(settings, "DynamicHoverStyle", DynamicHoverStyle);
			
			AddNonDefaultString(settings, "DynamicItemFormatString", DynamicItemFormatString);
			
			AddNonDefaultStyle(settings, "DynamicMenuItemStyle", DynamicMenuItemStyle);
			
			AddNonDefaultStyle(settings, "DynamicMenuStyle", DynamicMenuStyle);
			
			AddNonDefaultString(settings, "DynamicPopOutImageTextFormatString", DynamicPopOutImageTextFormatString);
			
			AddNonDefaultString(settings, "DynamicPopOutImageUrl", DynamicPopOutImageUrl);
			
			AddNonDefaultStyle(settings, "DynamicSelectedStyle", DynamicSelectedStyle);
			
			AddNonDefaultString(settings, "DynamicTopSeparatorImageUrl", DynamicTopSeparatorImageUrl);
			
			AddNonDefaultVal(settings, "DynamicVerticalOffset", DynamicVerticalOffset);
			AddNonDefaultVal(settings, "ItemWrap", ItemWrap);
			// The menu defaults to Vertical, so only Horizontal is stored.
			if (Orientation != Orientation.Vertical)
				settings.Add("Orientation", Orientation);
			AddNonDefaultString(settings, "ScrollDownImageUrl", ScrollDownImageUrl);
			AddNonDefaultString(settings, "ScrollDownText", ScrollDownText);
			AddNonDefaultString(settings, "ScrollUpImageUrl", ScrollUpImageUrl);
			AddNonDefaultString(settings, "ScrollUpText", ScrollUpText);
			AddNonDefaultString(settings, "SkipLinkText", SkipLinkText);
			AddNonDefaultString(settings, "StaticBottomSeparatorImageUrl", StaticBottomSeparatorImageUrl);
			if (!StaticEnableDefaultPopOutImage)
				settings.Add("StaticEnableDefaultPopOutImage", StaticEnableDefaultPopOutImage);
			
			AddNonDefaultStyle(settings, "StaticHoverStyle", StaticHoverStyle);
			
			AddNonDefaultString(settings, "StaticItemFormatString", StaticItemFormatString);
			
			AddNonDefaultStyle(settings, "StaticMenuItemStyle", StaticMenuItemStyle);
			
			AddNonDefaultStyle(settings, "StaticMenuStyle", StaticMenuStyle);
			
			AddNonDefaultString(settings, "StaticPopOutImageTextFormatString", StaticPopOutImageTextFormatString);
			
			AddNonDefaultString(settings, "StaticPopOutImageUrl", StaticPopOutImageUrl);
			
			AddNonDefaultStyle(settings, "StaticSelectedStyle", StaticSelectedStyle);

			AddNonDefaultVal(settings, "StaticSubMenuIndent", StaticSubMenuIndent);
			
			AddNonDefaultString(settings, "StaticTopSeparatorImageUrl", StaticTopSeparatorImageUrl);
			
			AddNonDefaultVal(settings, "MenuType", MenuType);
			if (!AutoGenerateCommandHierarchy)
				settings.Add("AutoGenerateCommandHierarchy", AutoGenerateCommandHierarchy);
			
			// -1 means no filter, so only zero or larger bounds are stored.
			AddPositiveInt(settings, "MinParameterSetSize", MinParameterSetSize);
			AddPositiveInt(settings, "MaxParameterSetSize", MaxParameterSetSize);
			
			AddNonDefaultString(settings, "CommandHierarchySrc", CommandHierarchySrc);

			// These are stored even at their defaults. A null Formatter is skipped by
			// ApplySettings.
			settings.Add("Formatter", Formatter);
			settings.Add("DisplayReasonForDisabledItems", DisplayReasonForDisabledItems);
			settings.Add("HorizontalSecurityEnabled", HorizontalSecurityEnabled);
			
			settings.Add("AsyncPostBackOnShow", AsyncPostBackOnShow);
			
			return settings;
		}

		/// <summary>
		/// Callers pass value types only. A null reference here would throw on Equals.
		/// </summary>
		private static void AddNonDefaultVal<T>(IDictionary<string, object> settings, string key, T val) {
            if (!val.Equals(default(T)))
                settings.Add(key, val);
        }
		
		private static void AddNonDefaultPositiveInt(IDictionary<string, object> settings, string key, int val)
		{
            if (val > 0)
                settings.Add(key, val);
		}
		
		private static void AddPositiveInt(IDictionary<string, object> settings, string key, int val)
		{
            if (val >= 0)
                settings.Add(key, val);
		}
		
		private static void AddNonDefaultString(IDictionary<string, object> settings, string key, string val)
		{
			if (!string.IsNullOrEmpty(val))
				settings.Add(key, val);
		}
		
		private static void AddNonDefaultStyle(IDictionary<string, object> settings, string key, Style val)
		{
			if (val != null && !val.IsEmpty)
				settings.Add(key, val);
		}
		
		/// <summary>
		/// Resets the specified set of properties and values to a CommandMenu.
		/// </summary>
		/// <remarks>Use this method in conjunction with GetSettings to reset the properties of a CommandMenu after it was disposed (for instance, when caching an inactive window).</remarks>
		/// <param name="settings">The properties and values that apply to this control.</param>
		/// <seealso cref="M:GetSettings"/>
		public virtual void ApplySettings(IDictionary<string, object> settings)
		{
            foreach (System.Collections.Generic.KeyValuePair<string, object> entry in settings)
            {
                object val = entry.Value;
                // Null values, keys that name no public property, and values of an unassignable
                // type are ignored without error.
                if ((val != null))
                {
                    System.Reflection.PropertyInfo pi = this.GetType().GetProperty(entry.Key);
                    if ((pi != null))
                    {
                        if (pi.CanWrite)
                        {
                            if (pi.PropertyType.IsAssignableFrom(val.GetType()))
                            {
                                pi.SetValue(this, val, null);
                            }
                        }
                        else
                        {
                            // Read-only properties are filled by copying into the existing object.
                            // Only Style and FontInfo are handled, and any other read-only value
                            // is ignored.
                            object existing = pi.GetValue(this, null);
                            if (existing is Style && val is Style) {
                                (existing as Style).CopyFrom(val as Style);
                            } else if (existing is FontInfo && val is FontInfo) {
                                (existing as FontInfo).CopyFrom(val as FontInfo);
                             }
						}
                    }
                }
            }
		}
		
		/// <summary>
		/// Background color of the Web server control.
		/// </summary>
		[Category("Appearance")]
		[Description("Background color of the Web server control.")]
		public override Color BackColor {
			get {
				return contextMenu.BackColor;
			}
			set {
				contextMenu.BackColor = value;
			}
		}
		
		/// <summary>
		/// Border color of the Web control.
		/// </summary>
		[Category("Appearance")]
		[Description("Border color of the Web control.")]
		public override Color BorderColor {
			get {
				return contextMenu.BorderColor;
			}
			set {
				contextMenu.BorderColor = value;
			}
		}
		
		/// <summary>
		/// Border style of the Web server control.
		/// </summary>
		[Category("Appearance")]
		[Description("Border style of the Web server control.")]
		public override BorderStyle BorderStyle {
			get {
				return contextMenu.BorderStyle;
			}
			set {
				contextMenu.BorderStyle = value;
			}
		}
		
		/// <summary>
		/// Border width of the Web server control.
		/// </summary>
		[Category("Appearance")]
		[Description("Border width of the Web server control.")]
		public override Unit BorderWidth {
			get {
				return contextMenu.BorderWidth;
			}
			set {
				contextMenu.BorderWidth = value;
			}
		}
		
		/// <summary>
		/// CSS class rendered by the Web server control on the client.
		/// </summary>
		[Category("Appearance")]
		[Description("CSS class rendered by the Web server control on the client.")]
		public override string CssClass {
			get {
				return contextMenu.CssClass;
			}
			set {
				contextMenu.CssClass = value;
			}
		}
		
		/// <summary>
		/// Font properties associated with the Web server control.
		/// </summary>
		[Category("Appearance")]
		[Description("Font properties associated with the Web server control.")]
		public override FontInfo Font {
			get {
				return contextMenu.Font;
			}
		}
		
		/// <summary>
		/// Foreground color (typically the color of the text) of the Web server control.
		/// </summary>
		[Category("Appearance")]
		[Description("Foreground color (typically the color of the text) of the Web server control.")]
		public override Color ForeColor {
			get {
				return contextMenu.ForeColor;
			}
			set {
				contextMenu.ForeColor = value;
			}
		}
		
		/// <summary>
		/// Height of the Web server control.
		/// </summary>
		[Category("Layout")]
		[Description("Height of the Web server control.")]
		public override Unit Height {
			get {
				return contextMenu.Height;
			}
			set {
				contextMenu.Height = value;
			}
		}
		
		/// <summary>
		/// Width of the Web server control.
		/// </summary>
		[Category("Layout")]
		[Description("Width of the Web server control.")]
		public override Unit Width {
			get {
				return contextMenu.Width;
			}
			set {
				contextMenu.Width = value;
			}
		}
		
		/// <summary>
		/// Text displayed when the mouse pointer hovers over the Web server control.
		/// </summary>
		[Category("Behavior")]
		[Description("Text displayed when the mouse pointer hovers over the Web server control.")]
		public override string ToolTip {
			get {
				return contextMenu.ToolTip;
			}
			set {
				contextMenu.ToolTip = value;
			}
		}
		
		/// <summary>
		/// Amount of time (in milliseconds) a dynamic menu is displayed after the mouse pointer is no longer positioned over the menu.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(500)]
		[Description("Amount of time (in milliseconds) a dynamic menu is displayed after the mouse pointer is no longer positioned over the menu.")]
		[Themeable(false)]
		public virtual int DisappearAfter {
			get {
				return contextMenu.DisappearAfter;
			}
			set {
				contextMenu.DisappearAfter = value;
			}
		}
		
		/// <summary>
		/// The URL to a separator image displayed at the bottom of each dynamic menu item.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("The URL to a separator image displayed at the bottom of each dynamic menu item.")]
		[Themeable(true)]
		public virtual string DynamicBottomSeparatorImageUrl {
			get {
				return contextMenu.DynamicBottomSeparatorImageUrl;
			}
			set {
				contextMenu.DynamicBottomSeparatorImageUrl = value;
			}
		}
		
		/// <summary>
		/// Whether the built-in image that indicates that a dynamic menu item has a submenu is displayed.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Whether the built-in image that indicates that a dynamic menu item has a submenu is displayed.")]
		public virtual bool DynamicEnableDefaultPopOutImage {
			get {
				return contextMenu.DynamicEnableDefaultPopOutImage;
			}
			set {
				contextMenu.DynamicEnableDefaultPopOutImage = value;
			}
		}
		
		/// <summary>
		/// Number of pixels to shift a dynamic menu horizontally relative to its parent menu item.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(0)]
		[Description("Number of pixels to shift a dynamic menu horizontally relative to its parent menu item.")]
		public virtual int DynamicHorizontalOffset {
			get {
				return contextMenu.DynamicHorizontalOffset;
			}
			set {
				contextMenu.DynamicHorizontalOffset = value;
			}
		}
		
		/// <summary>
		/// Style of a dynamic menu item when the mouse pointer is positioned over it.
		/// </summary>
		[Category("Style")]
		[Description("Style of a dynamic menu item when the mouse pointer is positioned over it.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual Style DynamicHoverStyle {
			get {
				return contextMenu.DynamicHoverStyle;
			}
		}
		
		/// <summary>
		/// Additional text or characters that appear with all menu items.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("Additional text or characters that appear with all menu items.")]
		public virtual string DynamicItemFormatString {
			get {
				return contextMenu.DynamicItemFormatString;
			}
			set {
				contextMenu.DynamicItemFormatString = value;
			}
		}
		
		/// <summary>
		/// Style of the menu items within a dynamic menu.
		/// </summary>
		[Category("Style")]
		[Description("Style of the menu items within a dynamic menu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual MenuItemStyle DynamicMenuItemStyle {
			get {
				return contextMenu.DynamicMenuItemStyle;
			}
		}
		
		/// <summary>
		/// Style of a dynamic menu.
		/// </summary>
		[Category("Style")]
		[Description("Style of a dynamic menu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual SubMenuStyle DynamicMenuStyle {
			get {
				return contextMenu.DynamicMenuStyle;
			}
		}
		
		/// <summary>
		/// Alternate text for the image used to indicate that a dynamic menu item has a submenu.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("Expand {0}")]
		[Description("Alternate text for the image used to indicate that a dynamic menu item has a submenu.")]
		public virtual string DynamicPopOutImageTextFormatString {
			get {
				return contextMenu.DynamicPopOutImageTextFormatString;
			}
			set {
				contextMenu.DynamicPopOutImageTextFormatString = value;
			}
		}
		
		/// <summary>
		/// URL to an image used to indicate that a dynamic menu item has a submenu.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("URL to an image used to indicate that a dynamic menu item has a submenu.")]
		public virtual string DynamicPopOutImageUrl {
			get {
				return contextMenu.DynamicPopOutImageUrl;
			}
			set {
				contextMenu.DynamicPopOutImageUrl = value;
			}
		}
		
		/// <summary>
		/// Style of the selected dynamic menu item.
		/// </summary>
		[Category("Style")]
		[Description("Style of the selected dynamic menu item.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual MenuItemStyle DynamicSelectedStyle {
			get {
				return contextMenu.DynamicSelectedStyle;
			}
		}
		
		/// <summary>
		/// URL to a separator image displayed at the top of each dynamic menu item.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("URL to a separator image displayed at the top of each dynamic menu item.")]
		public virtual string DynamicTopSeparatorImageUrl {
			get {
				return contextMenu.DynamicTopSeparatorImageUrl;
			}
			set {
				contextMenu.DynamicTopSeparatorImageUrl = value;
			}
		}
		
		/// <summary>
		/// Number of pixels to shift a dynamic menu vertically relative to its parent menu item.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(0)]
		[Description("Number of pixels to shift a dynamic menu vertically relative to its parent menu item.")]
		public virtual int DynamicVerticalOffset {
			get {
				return contextMenu.DynamicVerticalOffset;
			}
			set {
				contextMenu.DynamicVerticalOffset = value;
			}
		}
		
		/// <summary>
		/// Whether the text for menu items should wrap.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Whether the text for menu items should wrap.")]
		public virtual bool ItemWrap {
			get {
				return contextMenu.ItemWrap;
			}
			set {
				contextMenu.ItemWrap = value;
			}
		}
		
		/// <summary>
		/// Direction in which to render the menu control.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		[Description("Direction in which to render the menu control.")]
		public virtual Orientation Orientation {
			get {
				return contextMenu.Orientation;
			}
			set {
				contextMenu.Orientation = value;
			}
		}
		
		/// <summary>
		/// URL to an image displayed in a dynamic menu to indicate that the user can scroll down for additional menu items.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("URL to an image displayed in a dynamic menu to indicate that the user can scroll down for additional menu items.")]
		public virtual string ScrollDownImageUrl {
			get {
				return contextMenu.ScrollDownImageUrl;
			}
			set {
				contextMenu.ScrollDownImageUrl = value;
			}
		}
		
		/// <summary>
		/// Alternate text for the image specified in the ScrollDownImageUrl property.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("Scroll down")]
		[Description("Alternate text for the image specified in the ScrollDownImageUrl property.")]
		[Localizable(true)]
		public virtual string ScrollDownText {
			get {
				return contextMenu.ScrollDownText;
			}
			set {
				contextMenu.ScrollDownText = value;
			}
		}
		
		/// <summary>
		/// URL to an image displayed in a dynamic menu to indicate that the user can scroll up for additional menu items.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("URL to an image displayed in a dynamic menu to indicate that the user can scroll up for additional menu items.")]
		public virtual string ScrollUpImageUrl {
			get {
				return contextMenu.ScrollUpImageUrl;
			}
			set {
				contextMenu.ScrollUpImageUrl = value;
			}
		}
		
		/// <summary>
		/// Alternate text for the image specified in the ScrollUpImageUrl property.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("Scroll up")]
		[Description("Alternate text for the image specified in the ScrollUpImageUrl property.")]
		[Localizable(true)]
		public virtual string ScrollUpText {
			get {
				return contextMenu.ScrollUpText;
			}
			set {
				contextMenu.ScrollUpText = value;
			}
		}
		
		/// <summary>
		/// Alternate text of a hidden image read by screen readers to provide the ability to skip the list of links.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("Skip Navigation Links")]
		[Description("Alternate text of a hidden image read by screen readers to provide the ability to skip the list of links.")]
		[Localizable(true)]
		public virtual string SkipLinkText {
			get {
				return contextMenu.SkipLinkText;
			}
			set {
				contextMenu.SkipLinkText = value;
			}
		}
		
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("URL to an image displayed as the separator at the bottom of each static menu item.")]
		public virtual string StaticBottomSeparatorImageUrl {
			get {
				return contextMenu.StaticBottomSeparatorImageUrl;
			}
			set {
				contextMenu.StaticBottomSeparatorImageUrl = value;
			}
		}
		
		/// <summary>
		/// Number of menu levels to display in a static menu.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(1)]
		[Description("Number of menu levels to display in a static menu.")]
		[Themeable(true)]
		public virtual int StaticDisplayLevels {
			get {
				return contextMenu.StaticDisplayLevels;
			}
			set {
				contextMenu.StaticDisplayLevels = value;
			}
		}
		
		/// <summary>
		/// Whether the built-in image is displayed to indicate that a static menu item has a submenu.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Whether the built-in image is displayed to indicate that a static menu item has a submenu.")]
		public virtual bool StaticEnableDefaultPopOutImage {
			get {
				return contextMenu.StaticEnableDefaultPopOutImage;
			}
			set {
				contextMenu.StaticEnableDefaultPopOutImage = value;
			}
		}
		
		/// <summary>
		/// Style of a static menu item when the mouse pointer is positioned over it.
		/// </summary>
		[Category("Style")]
		[Description("Style of a static menu item when the mouse pointer is positioned over it.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual Style StaticHoverStyle {
			get {
				return contextMenu.StaticHoverStyle;
			}
		}
		
		/// <summary>
		/// Additional text or characters that appear with all menu items.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("Additional text or characters that appear with all menu items.")]
		public virtual string StaticItemFormatString {
			get {
				return contextMenu.StaticItemFormatString;
			}
			set {
				contextMenu.StaticItemFormatString = value;
			}
		}
		
		/// <summary>
		/// Style of the menu items in a static menu.
		/// </summary>
		[Category("Style")]
		[Description("Style of the menu items in a static menu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual MenuItemStyle StaticMenuItemStyle {
			get {
				return contextMenu.StaticMenuItemStyle;
			}
		}
		
		/// <summary>
		/// Style of a static menu.
		/// </summary>
		[Category("Style")]
		[Description("Style of a static menu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual SubMenuStyle StaticMenuStyle {
			get {
				return contextMenu.StaticMenuStyle;
			}
		}
		
		/// <summary>
		/// Alternate text for the pop-out image.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("Expand {0}")]
		[Description("Alternate text for the pop-out image.")]
		public virtual string StaticPopOutImageTextFormatString {
			get {
				return contextMenu.StaticPopOutImageTextFormatString;
			}
			set {
				contextMenu.StaticPopOutImageTextFormatString = value;
			}
		}
		
		/// <summary>
		/// URL to an image displayed to indicate that a static menu item has a submenu.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("URL to an image displayed to indicate that a static menu item has a submenu.")]
		public virtual string StaticPopOutImageUrl {
			get {
				return contextMenu.StaticPopOutImageUrl;
			}
			set {
				contextMenu.StaticPopOutImageUrl = value;
			}
		}
		
		/// <summary>
		/// Style of the selected menu item in a static menu.
		/// </summary>
		[Category("Style")]
		[Description("Style of the selected menu item in a static menu.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual MenuItemStyle StaticSelectedStyle {
			get {
				return contextMenu.StaticSelectedStyle;
			}
		}
		
		/// <summary>
		/// Amount of space, in pixels, to indent submenus within a static menu.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Unit), "16px")]
		[Description("Amount of space, in pixels, to indent submenus within a static menu.")]
		[Themeable(true)]
		public virtual Unit StaticSubMenuIndent {
			get {
				return contextMenu.StaticSubMenuIndent;
			}
			set {
				contextMenu.StaticSubMenuIndent = value;
			}
		}
		
		[Category("Appearance")]
		[DefaultValue("")]
		[Description("URL to an image displayed as the separator at the top of each static menu item.")]
		public virtual string StaticTopSeparatorImageUrl {
			get {
				return contextMenu.StaticTopSeparatorImageUrl;
			}
			set {
				contextMenu.StaticTopSeparatorImageUrl = value;
			}
		}
		
		/// <summary>
		/// 	<para>A collection of BusinessLayer.Command objects, which defines the command structure as it is layed out in the CommandHierarchy property, which represents the visual menu structure.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual CommandGroupStyle CommandHierarchy {
			get {
				return commandHierarchy;
			}
			set {
				DisallowPropertyChangeIfMenuItemsCreated("CommandHierarchy");
				commandHierarchy = value;
			}
		}


		/// <summary>
		/// A list of ICommand objects which define this CommandMenu.
		/// </summary>
		/// <remarks>
		/// <para>The list should have an entry for each BusinessLayer.Command object which is referenced
		/// by the CommandHierarchy property.</para>
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IList<ICommand> Commands {
			get {
				return commands;
			}
			set {
				DisallowPropertyChangeIfMenuItemsCreated("Commands");
				commands = value;
			}
		}
		
		/// <summary>
		/// 	<para>An object which can execute commands, corresponding to a specific person or organization.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IActor Actor {
			get {
				return actor;
			}
			set {
				DisallowPropertyChangeIfMenuItemsCreated("Actor");
				actor = value;
			}
		}
		
		/// <summary>
		/// An object which formats the result messages from validations of commands.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IMessageFormatter Formatter {
			get {
				return formatter;
			}
			set {
				// This can change at any time, because it is used only when reasons are formatted
				// during PreRender.
				formatter = value;
			}
		}
		
		/// <summary>
		/// Returns a string representing a call to a JavaScript function which displays the CommandMenu as a context
		/// menu at the position of the cursor.
		/// </summary>
		/// <example>
		/// Assigning this property to an Anchor element will cause the context menu to be displayed at the position of the click and not initially hidden.
		/// <code lang="ASPNET">
		///	&lt;<font color="#800000">div</font> <font color="#ff0000">style</font>="<font color="#0000ff">width: 64px; height: 18px; background-color: wheat; cursor: hand;</font>">
		///		&lt;<font color="#800000">a</font> <font color="#ff0000">href</font>="<font color="#0000ff">#</font>" <font color="#ff0000">id</font>="<font color="#0000ff">ctxCmd_ctl</font>" <font color="#ff0000">onclick</font>="<font color="#0000ff">
		///			&lt;%# Ctl_CommandMenu_Ctx.ShowMenuJScript %&gt;
		///		</font>">Context&lt;/<font color="#800000">a</font>&gt;
		///	&lt;/<font color="#800000">div</font>&gt;
		/// </code>
		/// </example>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string ShowMenuJScript {
			get {
				// The hidden fields and the button must exist before their ClientIDs are read.
				EnsureChildControls();

				// When no command takes parameters, the script gets empty ids and a count of 0.
				// Reading this property builds the menu items, after which Commands, Actor and
				// CommandHierarchy can no longer be set. Any data binding that reads it must
				// therefore come after those are assigned.
				bool mustPerformClientSideHorizontalSecurity = CheckIfHorizontalSecurityIsRequired();
				
				string jScript;

				if (mustPerformClientSideHorizontalSecurity) {
					EnsureMenuItems();
					
					// found by counting iteratively
					int totalMenuItemCount = GetTotalItemCount(CommandHierarchy.Items);
	
					// KEEP LOCALLY IN SYNCH WITH OTHER Biz_CommandMenu_Show CALLS
					string asyncPostBackStr = AsyncPostBackOnShow ? "true" : "false";
					
					jScript = String.Format(showFunctionCall,
						contextMenu.ClientID,
						btnAsyncCheckCommands.ClientID,
						totalMenuItemCount,
						txtDisabledItems.ClientID,
						txtHiddenItems.ClientID,
						txtDisabledToolTips.ClientID,
						asyncPostBackStr);
				} else {
					// KEEP LOCALLY IN SYNCH WITH OTHER Biz_CommandMenu_Show CALLS
					jScript = String.Format(showFunctionCall,
						contextMenu.ClientID,
						"",
						0,
						"",
						"",
						"",
						"false");
				}
				return jScript;
			}
		}
		
		/// <summary>
		/// This counts every group and command at every level. For a root of [Group (a, b), c], the
		/// result is 4. The recursion depth equals the depth of the hierarchy.
		/// </summary>
		private static int GetTotalItemCount(IList<CommandGroupItem> tree) {
			int noOfItems = 0;
			foreach (CommandGroupItem item in tree) {
				++noOfItems;
				if (item.Group != null)
					noOfItems += GetTotalItemCount(item.Group.Items);
			}
			return noOfItems;
		}
		
		private bool CheckIfHorizontalSecurityIsRequired() {
			bool gotAtLeastOneCommandUsedInTheMenuWhichIsntBlank = false;
			if (HorizontalSecurityEnabled) {
				// A null Commands list means no checks are required.
				if (Commands != null)
					foreach (ICommand c in Commands) {
						// A command counts as taking parameters if either bound is positive. The
						// default -1 does not count.
						bool hasParams = c.MinParameterSetSize > 0 || c.MaxParameterSetSize > 0;
						if (hasParams) {
							gotAtLeastOneCommandUsedInTheMenuWhichIsntBlank = true;
							break;
						}
					}
			}
			return gotAtLeastOneCommandUsedInTheMenuWhichIsntBlank;
		}
		
		/// <summary>
		/// Whether the CommandMenu (the instance) was created with a ScriptManager or a ToolkitScriptManager
		/// on the page.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AjaxEnabled {
			get {
				return ajaxEnabled;
			}
		}

		private void EnforceHorizontalSecurity() {
			ResetDisabledItems();
			ResetHiddenItems();

			// The lists are reset before this return, so ids disabled or hidden on an earlier
			// request are cleared even when no checks run now.
			if (!HorizontalSecurityEnabled || Actor == null)
				return;
			
			foreach (int i in availableCmdIndices) {
				ICommand cmd = Commands[i];
				
				CommandStyle s = CommandHierarchy.FindCommand(cmd.Key);
				
				// no automatic horizontal security required
				if (s != null && s.NotGrantedStyle == CommandStyle.DisableStyle.None)
					continue;

				// there's nothing to check if the command doesn't have any parameters
				// A negative MaxParameterSetSize means unbounded.
				if (cmd.MaxParameterSetSize != 0) {
					// The value returned here decides whether GrantExecute is called below. The
					// record-count check runs regardless of it.
					bool validationToPerform = cmd.PrepareForExecution();
	
					// check if the record count is what the command says is okay
					bool hasCorrectRecordCount = CheckRecordCountForCommand(cmd);
					// Record-count failures never carry a reason, so their tooltip is empty. If
					// the grant check below also fails, the same id is appended a second time with
					// the formatted rules as its tooltip.
					if (!hasCorrectRecordCount)
						DisableOrHideCommand(cmd, "");
	
					if (validationToPerform && cmd.Parameters.Count > 0) {
						BusinessRuleCollection rules = cmd.GrantExecute(Actor).GetBrokenRules();
	
						if (rules.HasBrokenRules)
							DisableOrHideCommand(cmd, rules.ToString(Formatter));
					}
				}
			}	
		}
		
		/// <summary>
		/// A negative bound means no limit on that side. With min 1 and max 1, zero parameters fail
		/// and so do two; exactly one passes.
		/// </summary>
		private static bool CheckRecordCountForCommand(ICommand cmd) {
			// check if command would even find the record count okay - if not - disable it
			bool minParametersCheckApplicable = cmd.MinParameterSetSize >= 0;
			if (minParametersCheckApplicable && cmd.Parameters.Count < cmd.MinParameterSetSize)
				return false;

			bool maxParametersCheckApplicable = cmd.MaxParameterSetSize >= 0;
			if (maxParametersCheckApplicable && cmd.Parameters.Count > cmd.MaxParameterSetSize)
				return false;

			return true;
		}
		
		private void DisableOrHideCommand(ICommand cmd, string failedPermissions) {
			CommandStyle s = CommandHierarchy.FindCommand(cmd.Key);
			// A command not found in the hierarchy uses the enum's default value and takes
			// whichever case below matches it. None and unlisted values leave the item as it is.
			CommandStyle.DisableStyle style = s != null ? s.NotGrantedStyle : default(CommandStyle.DisableStyle);
			
			switch (style) {
			case CommandStyle.DisableStyle.Automatic:
			case CommandStyle.DisableStyle.Disable:
				// When reasons are not displayed, the item is still disabled, but with an empty
				// tooltip.
				string tooltip = DisplayReasonForDisabledItems ? failedPermissions : "";
				DisableCommand(cmd.Key, tooltip);
				break;
			case CommandStyle.DisableStyle.Hide:
				HideCommand(cmd.Key);
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Returns a string representing a call to a JavaScript function which enables all the menu items.
		/// </summary>
		/// <remarks>
		/// <para>This function exists for convenience purposes only. Usually, you don't want to use it.</para>
		///	</remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string EnableAllCommandsScript {
			get {
				EnsureChildControls();

				bool mustPerformClientSideHorizontalSecurity = CheckIfHorizontalSecurityIsRequired();
				
				string jScript;
				if (mustPerformClientSideHorizontalSecurity) {
					EnsureMenuItems();
					
					// found by counting iteratively
					int totalMenuItemCount = GetTotalItemCount(CommandHierarchy.Items);

					// With no parameterized commands, the count is 0.
					jScript = String.Format(enableAllItemsFunctionCall, contextMenu.ClientID, totalMenuItemCount);
				} else
					jScript = String.Format(enableAllItemsFunctionCall, contextMenu.ClientID, 0);
				return jScript;
			}
		}
		
		/// <summary>
		/// Menu type.
		/// </summary>
		[Category("Layout")]
		[DefaultValue(typeof(CommandMenuType), "MenuStrip")]
		[Description("Menu type.")]
		public virtual CommandMenuType MenuType {
			get {
				return menuType;
			}
			set {
				menuType = value;
			}
		}
		
		/// <summary>
		/// 	<para>Gets or sets the AutoGenerateCommandHierarchy.</para>
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Indicates whether CommandHierarchy items are automatically generated.")]
		public virtual bool AutoGenerateCommandHierarchy {
			get {
				return autoGenerateCommandHierarchy;
			}
			set {
				autoGenerateCommandHierarchy = value;
			}
		}
		
		/// <summary>
		/// Minimum parameter-set size of the commands which are to be displayed in the menu.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(-1)]
		[Description("Minimum parameter-set size of the commands which are to be displayed in the menu.")]
		public virtual int MinParameterSetSize {
			get {
				return minParameterSetSize;
			}
			// Not guarded, but the value only takes effect if set before the menu items are built.
			set {
				minParameterSetSize = value;
			}
		}
		
		/// <summary>
		/// Maximum parameter-set size of the commands which are to be displayed in the menu.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(-1)]
		[Description("Maximum parameter-set size of the commands which are to be displayed in the menu.")]
		public virtual int MaxParameterSetSize {
			get {
				return maxParameterSetSize;
			}
			set {
				maxParameterSetSize = value;
			}
		}
		
		/// <summary>
		///	<para>Gets or sets the command hierarchy src.</para>
		/// </summary>
		[Editor(typeof (XmlUrlEditor), typeof (System.Drawing.Design.UITypeEditor))]
		[Category("Behavior")]
		[Description("URL of the XML file which is read by CommandHierarchy.")]
		[DefaultValue(null)]
		public virtual string CommandHierarchySrc {
			get {
				return commandHierarchySrc;
			}
			set {
				commandHierarchySrc = value;
			}
		}


		/// <summary>
		/// Whether the reason why an item is disabled is displayed in a tooltip.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Whether the reason why an item is disabled is displayed in a tooltip.")]
		public virtual bool DisplayReasonForDisabledItems {
			get {
				return displayReasonForDisabledItems;
			}
			set {
				displayReasonForDisabledItems = value;
			}
		}
		
		/// <summary>
		/// Whether the CommandMenu will automatically enforce horizontal security.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Whether the CommandMenu will automatically enforce horizontal security.")]
		public virtual bool HorizontalSecurityEnabled {
			get {
				return horizontalSecurityEnabled;
			}
			set {
				horizontalSecurityEnabled = value;
			}
		}
		
		/// <summary>
		/// Whether the CommandMenu will automatically initiate an asynchronous postback when it's displayed.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Whether the CommandMenu will automatically initiate an asynchronous postback when it's displayed.")]
		public virtual bool AsyncPostBackOnShow {
			get {
				return asyncPostBackOnShow;
			}
			set {
				asyncPostBackOnShow = value;
			}
		}
	}
}
