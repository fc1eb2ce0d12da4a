/*
 * Renders a table of client-side command buttons for a list of commands, with their order and look
 * taken from a hierarchy of command styles. It also reports which of those buttons the client
 * should disable or hide, through three hidden text boxes. CreateChildControls builds the table
 * and the text boxes, placing the boxes in an UpdatePanel when the page has a ScriptManager.
 * OnPreRender then loads or generates the hierarchy, creates one button per qualifying command,
 * runs the permission checks and registers the client monitor script. Button IDs come from each
 * command's index in Commands, and availableCmdIndices carries state from button creation to the
 * permission checks, so those steps must run in that order. GetSettings and ApplySettings copy
 * appearance and behaviour values between displays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;

using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Web;
using System.Web.UI.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Globalization;
using System.IO;
using System.Reflection;
using RentaRel.BusinessLayer;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;

namespace RentaRel.Web {
    [ToolboxData("<{0}:CommandToolBar runat=server></{0}:CommandToolBar>")]
    [Designer(typeof(CommandToolBarDesigner))]
    public class CommandToolBar : WebControl, INamingContainer, ICommandDisplay {
        // server-side
        private Table tblContainer = new Table();
        /// <summary>
        /// Used only when a ScriptManager is on the page; it then wraps the three hidden text
        /// boxes.
        /// </summary>
        private UpdatePanel atlasPanel = new UpdatePanel();

        // both server & client
        private TextBox txtDisabledItems = new TextBox();
        private TextBox txtDisabledToolTips = new TextBox();
        private TextBox txtHiddenItems = new TextBox();

        // server-only
        private IList<ICommand> commands = new List<ICommand>();
        /// <summary>
        /// Indices into Commands of the buttons created for commands the Actor may use, or of every
        /// created button when no Actor is set. It is filled by CreateCommandControls and read by
        /// EnforceHorizontalSecurity, which therefore has to run afterwards.
        /// </summary>
        private List<int> availableCmdIndices = new List<int>();

        /// <summary>
        /// Arguments in order: toolbar client ID, command count, then the client IDs of the
        /// disabled-items, hidden-items and tooltips text boxes as filled in OnPreRender. The client
        /// script relies on this order.
        /// </summary>
        private const string monitorInIntervalsFunctionCall = "Biz_CommandToolBar_MonitorInIntervals('{0}', {1}, '{2}', '{3}', '{4}'); ";
        /// <summary>
        /// Takes the toolbar client ID and the command count; EnableAllCommandsScript fills it.
        /// </summary>
        private const string enableAllItemsFunctionCall = "Biz_CommandToolBar_EnableAll('{0}', {1}); ";

        /// <summary>
        /// The text boxes are hidden with CSS instead of Visible = false, so they are still
        /// rendered and remain readable on the client.
        /// </summary>
        public CommandToolBar() {
            // these items need to be hidden
            txtDisabledItems.Style["display"] = "none";
            txtDisabledToolTips.Style["display"] = "none";
            txtHiddenItems.Style["display"] = "none";

            // With UpdateMode Always the panel content is re-rendered on every asynchronous
            // postback, so the hidden lists follow the latest server state.
            atlasPanel.ChildrenAsTriggers = true;
            atlasPanel.UpdateMode = UpdatePanelUpdateMode.Always;
        }

        /// <summary>
        /// The table is added first and the hidden boxes after it. AjaxEnabled is only computed
        /// here, so it reads false until the child controls exist.
        /// </summary>
        protected override void CreateChildControls() {
            this.Controls.Clear();
            this.Controls.Add(tblContainer);

            EnsureEmptyControlContainer();

            // ScriptManager.GetCurrent returns null when the page has no ScriptManager; an
            // UpdatePanel cannot work without one, so the boxes are then added directly.
            this.ajaxEnabled = ScriptManager.GetCurrent(this.Page) != null;

            if (this.AjaxEnabled) {
                this.Controls.Add(atlasPanel);
                atlasPanel.ContentTemplateContainer.Controls.Add(txtDisabledItems);
                atlasPanel.ContentTemplateContainer.Controls.Add(txtDisabledToolTips);
                atlasPanel.ContentTemplateContainer.Controls.Add(txtHiddenItems);
            }
            else {
                this.Controls.Add(txtDisabledItems);
                this.Controls.Add(txtDisabledToolTips);
                this.Controls.Add(txtHiddenItems);
            }
        }

        /// <summary>
        /// Horizontal layout reads Rows[0], so this row must exist before CreateCommandControls
        /// runs. The empty cell it adds stays ahead of the button cells.
        /// </summary>
        private void EnsureEmptyControlContainer() {
            tblContainer.Rows.Clear();
            tblContainer.Rows.Add(new TableRow());
            tblContainer.Rows[0].Cells.Add(new TableCell());
        }

        protected override void OnInit(EventArgs e) {
            base.OnInit(e);

            // The embedded resource name is the namespace plus ".CommandToolBar.js". The
            // Biz_CommandToolBar_ calls registered later need that script on the client.
            this.Page.ClientScript.RegisterClientScriptResource(this.GetType(), typeof(CommandToolBar).Namespace + ".CommandToolBar.js");
        }

        /// <summary>
        /// The command's index in Commands prefixed with "n": the third command gets "n2". A
        /// command that is not in the list gives "n-1", which matches no created button.
        /// </summary>
        private string GetButtonID(ICommand cmd) {
            return "n" + Commands.IndexOf(cmd);
        }

        /// <summary>
        /// Searches within this naming container. It returns null for commands that got no button
        /// because they were filtered out or hidden at creation, and the disable and hide helpers
        /// skip those.
        /// </summary>
        private Control GetButton(ICommand cmd) {
            string id = GetButtonID(cmd);
            return this.FindControl(id);
        }

        /// <summary>
        /// Both lists restart together, so entries in the ID list and the tooltip list stay paired
        /// by position.
        /// </summary>
        private void ResetDisabledItems() {
            txtDisabledItems.Text = ";";
            txtDisabledToolTips.Text = ";";
        }

        private void ResetHiddenItems() {
            txtHiddenItems.Text = ";";
        }

        /// <summary>
        /// Appends the client ID and the tooltip in lockstep, so the nth disabled ID belongs to the
        /// nth tooltip. Semicolons in the tooltip become commas so the delimiter stays unambiguous:
        /// "No right; locked" is stored as "No right, locked". A null tooltip is stored as an empty
        /// entry.
        /// </summary>
        private void DisableCommand(ICommand cmd, string tooltip) {
            Control button = GetButton(cmd);
            if (button != null) {
                txtDisabledItems.Text += button.ClientID + ";";

                tooltip = tooltip != null ? tooltip.Replace(';', ',') : "";
                txtDisabledToolTips.Text += tooltip + ";";
            }
        }

        /// <summary>
        /// Only the client ID is recorded; hidden buttons have no tooltip entry.
        /// </summary>
        private void HideCommand(ICommand cmd) {
            Control button = GetButton(cmd);
            if (button != null) {
                txtHiddenItems.Text += button.ClientID + ";";
            }
        }

        /// <summary>
        /// Walks the flattened hierarchy in order and looks up each style's command by key.
        /// Commands that are missing or not IWebCommand are skipped, and so are commands outside
        /// the toolbar's parameter-set limits and unavailable commands whose style asks for hiding.
        /// Each remaining command gets a cell and a button. The cell is disabled for unavailable
        /// commands styled Disable, and only available commands are queued for the later permission
        /// checks.
        /// </summary>
        private void CreateCommandControls() {
            List<CommandStyle> commandList = FlattenCommandHierarchy(this.commandHierarchy);

            foreach (CommandStyle item in commandList) {
                // GetCommand returns null for an unknown key and the cast yields null for a
                // non-web command; either way no button is made.
                IWebCommand cmd = GetCommand(this.commands, item.Key) as IWebCommand;
                if (cmd == null) {
                    continue;
                }

                // A negative toolbar limit turns that check off. With toolbar Min 1, a command
                // with Min 0 fails because 0 >= 1 is false. With toolbar Max 1, a command with Max
                // 5 fails, while a command with Max -1 passes because -1 <= 1.
                bool hasCorrectMinParams = MinParameterSetSize >= 0 ? cmd.MinParameterSetSize >= MinParameterSetSize : true;
                bool hasCorrectMaxParams = MaxParameterSetSize >= 0 ? cmd.MaxParameterSetSize <= MaxParameterSetSize : true;

                if (!hasCorrectMinParams) {
                    continue;
                }
                else if (!hasCorrectMaxParams) {
                    continue;
                }

                // Without an Actor every command counts as available.
                bool cmdUnavailableToUser = this.Actor != null && cmd.IsAvailableToActor(this.Actor).HasBrokenRules;
                // Unavailable commands styled Automatic or Hide get no button at all. Those styled
                // Disable get a disabled cell, and any other style renders an enabled button. In
                // every unavailable case the command stays out of availableCmdIndices.
                bool cmdShouldBeHidden = cmdUnavailableToUser && (item.UnavailableStyle == CommandStyle.DisableStyle.Automatic || item.UnavailableStyle == CommandStyle.DisableStyle.Hide);
                if (cmdShouldBeHidden) {
                    continue;
                }

                // Vertical layout adds one row per button; horizontal layout puts every cell into
                // the first row.
                TableRow row;
                if (this.Orientation == Orientation.Vertical) {
                    row = new TableRow();
                    this.tblContainer.Rows.Add(row);
                }
                else {
                    row = tblContainer.Rows[0];
                }

                TableCell col = new TableCell();
                row.Cells.Add(col);

                Control button = CreateCommandControl(cmd, item);
                // This ID is what GetButton later finds, so it must follow the same index rule.
                button.ID = GetButtonID(cmd);

                col.Controls.Add(button);

                bool cmdShouldBeDisabled = cmdUnavailableToUser && item.UnavailableStyle == CommandStyle.DisableStyle.Disable;
                if (cmdShouldBeDisabled) {
                    // The cell, not the button, is disabled; ASP.NET renders controls inside a
                    // disabled parent as disabled.
                    col.Enabled = false;
                }

                if (!cmdUnavailableToUser) {
                    availableCmdIndices.Add(this.Commands.IndexOf(cmd));
                }
            }
        }

        /// <summary>
        /// Starts from the toolbar's ButtonType. When auto-detection is on, the style's extended
        /// properties are tried in priority order: an explicit ButtonType value, then a non-empty
        /// Template (giving TemplateButton), then a non-empty ImageUrl (giving ImageButton). A
        /// style with ImageUrl "x.png" and an empty Template becomes an ImageButton. If none of
        /// these yields a value, the toolbar default stays.
        /// </summary>
        private Control CreateCommandControl(IWebCommand cmd, CommandStyle style) {
            if (cmd == null) {
                throw new ArgumentNullException("cmd", "An instance of IWebCommand is required.");
            }
            if (style == null) {
                throw new ArgumentNullException("style", "An instance of CommandStyle is required.");
            }

            ButtonType bType = this.ButtonType; // default
            if (this.AutoDetermineButtonType) {
                ButtonType? extType = null;
                if (style.ExtendedProperties.Properties.ContainsKey("ButtonType")) {
                    // try from ButtonType
                    string typeAsText = Convert.ToString(style.ExtendedProperties.Properties["ButtonType"]);
                    extType = NumberParser.ParseEnum<ButtonType>(typeAsText);
                }
                if (!extType.HasValue && style.ExtendedProperties.Properties.ContainsKey("Template")) {
                    // try from Template
                    string template = Convert.ToString(style.ExtendedProperties.Properties["Template"]);
                    if (!String.IsNullOrEmpty(template)) {
                        extType = ButtonType.TemplateButton;
                    }
                }
                if (!extType.HasValue && style.ExtendedProperties.Properties.ContainsKey("ImageUrl")) {
                    // try from ImageUrl
                    string imageUrl = Convert.ToString(style.ExtendedProperties.Properties["ImageUrl"]);
                    if (!String.IsNullOrEmpty(imageUrl)) {
                        extType = ButtonType.ImageButton;
                    }
                }

                if (extType.HasValue) {
                    bType = extType.Value;
                }
            }

            return CreateSpecifiedButton(bType, cmd, style);
        }

        /// <summary>
        /// LinkButton and any value not listed fall through to CreateButton.
        /// </summary>
        private Control CreateSpecifiedButton(ButtonType type, IWebCommand cmd, CommandStyle style) {
            switch (type) {
                case ButtonType.TemplateButton:
                    return CreateTemplateButton(cmd, style);
                case ButtonType.ImageButton:
                    return CreateImageButton(cmd, style);
                case ButtonType.LinkButton:
                default:
                    return CreateButton(cmd, style);
            }
        }

        /// <summary>
        /// The skin is applied first, so the Text, ToolTip, onclick and CssClass set below override
        /// it. The extended properties are written last and override everything. Text falls back to
        /// the command's text and the tooltip falls back to the text. The onclick runs the
        /// command's client script and then returns false, which stops the browser from submitting
        /// the form.
        /// </summary>
        private Control CreateButton(IWebCommand cmd, CommandStyle style) {
            Button cmdBtn = new Button();
            if (!String.IsNullOrEmpty(ButtonSkinID)) {
                cmdBtn.SkinID = ButtonSkinID;
                cmdBtn.ApplyStyleSheetSkin(this.Page);
            }

            cmdBtn.Text = (style.Text != null) ? style.Text : cmd.Text;
            cmdBtn.ToolTip = (style.Description != null) ? style.Description : cmdBtn.Text;
            cmdBtn.Attributes["onclick"] = cmd.ExecuteOnClient + "; return false; ";
            cmdBtn.CssClass = this.ButtonCssClass;

            style.ExtendedProperties.WriteToObject(cmdBtn, true);
            return cmdBtn;
        }

        /// <summary>
        /// An image button has no caption, so the tooltip falls back from Description to the style
        /// text to the command text. Skin, onclick, CSS class and extended properties follow the
        /// same order as in CreateButton.
        /// </summary>
        private Control CreateImageButton(IWebCommand cmd, CommandStyle style) {
            ImageButton cmdBtn = new ImageButton();
            if (!String.IsNullOrEmpty(ImageButtonSkinID)) {
                cmdBtn.SkinID = ImageButtonSkinID;
                cmdBtn.ApplyStyleSheetSkin(this.Page);
            }

            if (style.Description != null) {
                cmdBtn.ToolTip = style.Description;
            }
            else if (style.Text != null) {
                cmdBtn.ToolTip = style.Text;
            }
            else {
                cmdBtn.ToolTip = cmd.Text;
            }

            cmdBtn.Attributes["onclick"] = cmd.ExecuteOnClient + "; return false; ";
            cmdBtn.CssClass = this.ImageButtonCssClass;

            style.ExtendedProperties.WriteToObject(cmdBtn, true);
            return cmdBtn;
        }

        /// <summary>
        /// The toolbar-wide template, arguments, script block and include URLs are copied to every
        /// template button, so all template buttons share one template definition.
        /// </summary>
        private Control CreateTemplateButton(IWebCommand cmd, CommandStyle style) {
            TemplateButton cmdBtn = new TemplateButton();
            if (!String.IsNullOrEmpty(TemplateButtonSkinID)) {
                cmdBtn.SkinID = TemplateButtonSkinID;
                cmdBtn.ApplyStyleSheetSkin(this.Page);
            }

            cmdBtn.Text = (style.Text != null) ? style.Text : cmd.Text;
            cmdBtn.ToolTip = (style.Description != null) ? style.Description : cmdBtn.Text;
            cmdBtn.Attributes["onclick"] = cmd.ExecuteOnClient + "; return false; ";
            cmdBtn.CssClass = this.TemplateCssClass;

            cmdBtn.Template = Template;
            cmdBtn.TemplateArguments = TemplateArguments;
            cmdBtn.ClientScriptBlock = TemplateScript;
            cmdBtn.ClientScriptIncludeUrls = TemplateScriptIncludeUrls;

            style.ExtendedProperties.WriteToObject(cmdBtn, true);
            return cmdBtn;
        }

        /// <summary>
        /// Linear search that returns the first command whose Key matches, compared
        /// case-sensitively with string equality, or null when none matches.
        /// </summary>
        private static ICommand GetCommand(IList<ICommand> list, string key) {
            foreach (ICommand item in list) {
                if (item.Key == key) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first flattening that keeps order: [A, group[B, C], D] becomes A, B, C, D. When an
        /// item has both a command and a group, the command wins; an item with neither throws.
        /// </summary>
        private static List<CommandStyle> FlattenCommandHierarchy(CommandGroupStyle group) {
            List<CommandStyle> commandList = new List<CommandStyle>();
            foreach (CommandGroupItem item in group.Items) {
                if (item.Command != null) {
                    commandList.Add(item.Command);
                }
                else if (item.Group != null) {
                    commandList.AddRange(FlattenCommandHierarchy(item.Group));
                }
                else {
                    throw new InvalidOperationException("Both Commmand and Group properties of CommandGroupItem object contain null references.");
                }
            }

            return commandList;
        }

        /// <summary>
        /// The lists are reset even when the checks are skipped, so no entries from an earlier
        /// request survive. For each available command the method skips commands styled None and
        /// those with MaxParameterSetSize 0. It then prepares the command, disables or hides it
        /// when its parameter count is out of range, and finally checks the Actor's grant against
        /// the prepared parameters. A command that fails both checks is appended twice.
        /// </summary>
        private void EnforceHorizontalSecurity() {
            ResetDisabledItems();
            ResetHiddenItems();

            if (!this.HorizontalSecurityEnabled || this.Actor == null) {
                return;
            }

            foreach (int idx in availableCmdIndices) {
                ICommand cmd = Commands[idx];
                // FindCommand may return null for a command with no style; DisableOrHideCommand
                // then treats that command as Automatic.
                CommandStyle cmdStyle = this.CommandHierarchy.FindCommand(cmd.Key);
                if (cmdStyle != null && cmdStyle.NotGrantedStyle == CommandStyle.DisableStyle.None) {
                    continue; // NotGrantedStyle is explicitly set to None - we will not touch this command.
                }

                // Only commands that take parameters are checked. A MaxParameterSetSize of 0
                // means the command is left untouched; a negative value means unbounded.
                bool shouldProcessCmd = cmd.MaxParameterSetSize != 0;
                if (!shouldProcessCmd) {
                    continue;
                }

                // The record-count check below runs whatever this returns. With Min 1, Max 1 and
                // zero parameters, the command is disabled with an empty tooltip.
                bool prepareSuccessful = cmd.PrepareForExecution();

                bool hasCorrectRecordCount = CheckRecordCountForCommand(cmd);
                if (!hasCorrectRecordCount) {
                    DisableOrHideCommand(cmd, "");
                }

                if (!prepareSuccessful || cmd.Parameters.Count == 0) {
                    // no parameters to check permissions against
                    continue;
                }

                // The broken rules are turned into text with Formatter; that text reaches the
                // tooltip only when DisplayReasonForDisabledItems is true.
                BusinessRuleCollection grantCheck = cmd.GrantExecute(this.Actor).GetBrokenRules();
                if (grantCheck.HasBrokenRules) {
                    // Disable/Hide the command element if the Actor doesn't have permissions
                    DisableOrHideCommand(cmd, grantCheck.ToString(this.Formatter));
                }
            }
        }

        /// <summary>
        /// A negative bound means no limit on that side. With Min 1 and Max -1, a count of 3 passes
        /// and a count of 0 fails.
        /// </summary>
        private static bool CheckRecordCountForCommand(ICommand cmd) {
            bool minViolation = cmd.MinParameterSetSize >= 0 && cmd.Parameters.Count < cmd.MinParameterSetSize;
            if (minViolation) {
                return false;
            }

            bool maxViolation = cmd.MaxParameterSetSize >= 0 && cmd.Parameters.Count > cmd.MaxParameterSetSize;
            if (maxViolation) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Automatic and Disable both go to the disabled list, Hide goes to the hidden list, and
        /// None or any other style adds nothing. A command with no style defaults to Automatic,
        /// which means it is disabled.
        /// </summary>
        private void DisableOrHideCommand(ICommand cmd, string failedPermissions) {
            CommandStyle cmdStyle = this.CommandHierarchy.FindCommand(cmd.Key);
            CommandStyle.DisableStyle notGrantedStyle = cmdStyle != null ? cmdStyle.NotGrantedStyle : CommandStyle.DisableStyle.Automatic;
            switch (notGrantedStyle) {
                case CommandStyle.DisableStyle.Automatic:
                case CommandStyle.DisableStyle.Disable:
					string tooltip = this.DisplayReasonForDisabledItems ? failedPermissions : "";
                    DisableCommand(cmd, tooltip);
                    break;
                case CommandStyle.DisableStyle.Hide:
                    HideCommand(cmd);
                    break;
            }
        }

        /// <summary>
        /// The order matters here. Child controls are ensured first so the table row and text boxes
        /// exist. The XML hierarchy is then loaded, and auto-generation runs only if the hierarchy
        /// is still empty, so a loaded file wins. Buttons must exist before the permission checks,
        /// because those checks look buttons up by ID and read availableCmdIndices.
        /// </summary>
        protected override void OnPreRender(EventArgs e) {
            base.OnPreRender(e);

            // Ensuring that all Child Controls are created 
            this.EnsureChildControls();

            if (!this.DesignMode && !String.IsNullOrEmpty(CommandHierarchySrc)) {
                // Auto-read the command hierarchy (if configured to do so).
                string filePath = this.Page.Server.MapPath(CommandHierarchySrc);
                // The app-relative path is mapped to a physical file and read on every non-design
                // request, with the current UI culture passed along.
                CommandHierarchy.ReadXmlFile(filePath, CultureInfo.CurrentUICulture);
            }

            bool generateCmdStyles = AutoGenerateCommandHierarchy && this.CommandHierarchy.Items.Count == 0;
            if (generateCmdStyles) {
                // The generated hierarchy uses the same parameter-set limits as the toolbar
                // filter.
                this.CommandHierarchy = new CommandGroupStyle(Commands, MinParameterSetSize, MaxParameterSetSize);
            }

            // Creating the toolbar controls
            CreateCommandControls();

            // Invoking CommandStyle disable/hide logic
            EnforceHorizontalSecurity();

            if (this.HorizontalSecurityEnabled) {
                // Arguments follow the order documented on the format constant: tooltips come
                // last, after the hidden-items box.
                string commandMonitorFuncProperties = String.Format(monitorInIntervalsFunctionCall,
                    this.ClientID, Commands.Count, txtDisabledItems.ClientID, txtHiddenItems.ClientID, txtDisabledToolTips.ClientID);
                // The key includes ClientID, so each toolbar instance on a page registers its own
                // monitor call.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), this.ClientID + "_Monitor", commandMonitorFuncProperties, true);
            }
        }

        /// <summary>
        /// Renders the control tree to a string. PreRender is not run here, so command buttons
        /// appear only if CreateCommandControls has already run; otherwise the output is the empty
        /// table and the hidden boxes.
        /// </summary>
        internal string GetDesignTimeHtml() {
            StringWriter writer = new StringWriter();
            HtmlTextWriter htmlWriter = new HtmlTextWriter(writer);

            this.EnsureChildControls();
            this.RenderControl(htmlWriter);

            StringBuilder sb = writer.GetStringBuilder();  // The HTML code is here.
            string result = sb.ToString();
            return result;
        }

        #region ICommandDisplay Members

        /// <summary>
        /// Values equal to their default are left out, so a display applying these settings
        /// receives only what was set explicitly. Font, Orientation, ButtonType,
        /// AutoDetermineButtonType, Formatter and the two bool flags are always added; a null
        /// Formatter is later skipped by ApplySettings. AutoGenerateCommandHierarchy is added only
        /// when false, which differs from its default of true.
        /// </summary>
        public virtual IDictionary<string, object> GetSettings() {
            Dictionary<string, object> settings = new Dictionary<string, object>();
            // Inherited from WebControl
            AddNonDefaultVal(settings, "BackColor", this.BackColor);
            AddNonDefaultVal(settings, "BorderColor", this.BorderColor);
            AddNonDefaultVal(settings, "BorderStyle", this.BorderStyle);
            AddNonDefaultVal(settings, "BorderWidth", this.BorderWidth);
            AddNonDefaultString(settings, "CssClass", this.CssClass);
            settings.Add("Font", this.Font);
            AddNonDefaultVal(settings, "Height", this.Height);
            AddNonDefaultVal(settings, "Width", this.Width);

            // Inherited from Table
            AddNonDefaultString(settings, "BackImageUrl", this.BackImageUrl);
            // Padding and spacing default to -1, and 0 is also omitted because only values above
            // zero are added.
            AddNonDefaultPositiveInt(settings, "CellPadding", this.CellPadding);
            AddNonDefaultPositiveInt(settings, "CellSpacing", this.CellSpacing);
            AddNonDefaultVal(settings, "GridLines", this.GridLines);

            // This class
            settings.Add("Orientation", this.Orientation);
            settings.Add("ButtonType", this.ButtonType);
            settings.Add("AutoDetermineButtonType", this.AutoDetermineButtonType);
            AddNonDefaultString(settings, "ButtonCssClass", this.ButtonCssClass);
            AddNonDefaultString(settings, "ImageButtonCssClass", this.ImageButtonCssClass);
            AddNonDefaultString(settings, "TemplateCssClass", this.TemplateCssClass);
            AddNonDefaultString(settings, "Template", this.Template);
            AddNonDefaultString(settings, "TemplateArguments", this.TemplateArguments);
            AddNonDefaultString(settings, "TemplateScript", this.TemplateScript);
            AddNonDefaultString(settings, "TemplateScriptIncludeUrls", this.TemplateScriptIncludeUrls);
            
            if (!this.AutoGenerateCommandHierarchy) {
                settings.Add("AutoGenerateCommandHierarchy", this.AutoGenerateCommandHierarchy);
            }
            // The -1 default is omitted, but 0 is kept because it is a real limit.
            AddPositiveInt(settings, "MinParameterSetSize", this.MinParameterSetSize);
            AddPositiveInt(settings, "MaxParameterSetSize", this.MaxParameterSetSize);
            AddNonDefaultString(settings, "CommandHierarchySrc", this.CommandHierarchySrc);
            settings.Add("Formatter", this.Formatter);
            settings.Add("DisplayReasonForDisabledItems", this.DisplayReasonForDisabledItems);
            settings.Add("HorizontalSecurityEnabled", this.HorizontalSecurityEnabled);

            return settings;
        }

        /// <summary>
        /// Every call here passes a value type, so default(T) is Color.Empty, Unit.Empty, or the
        /// zero enum member such as BorderStyle.NotSet or GridLines.None.
        /// </summary>
        private static void AddNonDefaultVal<T>(IDictionary<string, object> settings, string key, T val) {
            bool valMatchesDefault = val.Equals(default(T));
            if (!valMatchesDefault) {
                settings.Add(key, val);
            }
        }

        private static void AddNonDefaultPositiveInt(IDictionary<string, object> settings, string key, int val) {
            if (val > 0) {
                settings.Add(key, val);
            }
        }

        private static void AddPositiveInt(IDictionary<string, object> settings, string key, int val) {
            if (val >= 0) {
                settings.Add(key, val);
            }
        }

        private static void AddNonDefaultString(IDictionary<string, object> settings, string key, string val) {
            if (!String.IsNullOrEmpty(val)) {
                settings.Add(key, val);
            }
        }

        /// <summary>
        /// Each key is matched by name to a public property of the runtime type. Null values and
        /// unknown keys are skipped, and a writable property is set only when the value's type
        /// fits, so a mismatched value is ignored. Read-only properties are handled only for
        /// FontInfo, which is copied in place. For example, {"Width", Unit.Pixel(200)} sets Width,
        /// which forwards to the inner table.
        /// </summary>
        public virtual void ApplySettings(IDictionary<string, object> settings) {
            foreach (KeyValuePair<string, object> record in settings) {
                object val = record.Value;
                if (val == null) {
                    continue;
                }
                
                PropertyInfo p = GetType().GetProperty(record.Key);
                if (p == null) {
                    continue;
                }

                if (p.CanWrite) {
                    // property has a setter - we can set it
                    if (p.PropertyType.IsAssignableFrom(val.GetType())) {
                        p.SetValue(this, val, null);
                    }
                } else {
                    // this property doesn't have a setter - we will use a deep-copy if we can produce a valid deep copy
                    object dest = p.GetValue(this, null);

                    if (dest is FontInfo && val is FontInfo) {
                        // copy an object from val into target - as a deep copy
                        ((FontInfo)dest).CopyFrom((FontInfo)val);
                    }
                }
            }
        }

        #endregion

        #region Container Properties

        [Category("Appearance")]
        [Description("Background color of the Web server control.")]
        public override System.Drawing.Color BackColor {
            // All the container properties forward to the inner table, so styling set on the
            // toolbar lands on the table instead of the control's own outer tag.
            get { return tblContainer.BackColor; }
            set { tblContainer.BackColor = value; }
        }

        [Category("Appearance")]
        [Description("Border color of the Web control.")]
        public override System.Drawing.Color BorderColor {
            get { return tblContainer.BorderColor; }
            set { tblContainer.BorderColor = value; }
        }

        [Category("Appearance")]
        [Description("Border style of the Web server control.")]
        public override BorderStyle BorderStyle {
            get { return tblContainer.BorderStyle; }
            set { tblContainer.BorderStyle = value; }
        }

        [Category("Appearance")]
        [Description("Border width of the Web server control.")]
        public override Unit BorderWidth {
            get { return tblContainer.BorderWidth; }
            set { tblContainer.BorderWidth = value; }
        }

        [Category("Appearance")]
        [Description("CSS class rendered by the Web server control on the client.")]
        public override string CssClass  {
            get { return tblContainer.CssClass; }
            set { tblContainer.CssClass = value; }
        }

        [Category("Appearance")]
        [Description("Font properties associated with the Web server control.")]
        public override FontInfo Font  {
            // There is no setter, which is why ApplySettings copies fonts with CopyFrom.
            get { return tblContainer.Font; }
        }

        [Category("Appearance")]
        [Description("Foreground color (typically the color of the text) of the Web server control.")]
        public override System.Drawing.Color ForeColor {
            get { return tblContainer.ForeColor; }
            set { tblContainer.ForeColor = value; }
        }

        [Category("Layout")]
        [Description("Height of the Web server control.")]
        public override Unit Height  {
            get { return tblContainer.Height; }
            set { tblContainer.Height = value; }
        }

        [Category("Layout")]
        [Description("Width of the Web server control.")]
        public override Unit Width {
            get { return tblContainer.Width; }
            set { tblContainer.Width = value; }
        }

        [Category("Appearance")]
        [DefaultValue("")]
        [Description("URL of the background image to display behind the control.")]
        public virtual string BackImageUrl {
            get { return tblContainer.BackImageUrl; }
            set { tblContainer.BackImageUrl = value; }
        }

        [Category("Appearance")]
        [DefaultValue(-1)]
        [Description("Amount of space between the created command control and the border a cell which contains it.")]
        public virtual int CellPadding {
            // The default of -1 leaves padding unset on the table; GetSettings omits it.
            get { return tblContainer.CellPadding; }
            set { tblContainer.CellPadding = value; }
        }

        [Category("Appearance")]
        [DefaultValue(-1)]
        [Description("Amount of space between cells that contain the created command controls.")]
        public virtual int CellSpacing {
            get { return tblContainer.CellSpacing; }
            set { tblContainer.CellSpacing = value; }
        }

        [Category("Appearance")]
        [Description("Grid line style to display in the control.")]
        [DefaultValue(typeof(GridLines), "None")]
        public virtual GridLines GridLines {
            get { return tblContainer.GridLines; }
            set { tblContainer.GridLines = value; }
        }

        #endregion

        #region Container Creation Properties

        [Category("Layout")]
        [DefaultValue(typeof(Orientation), "Horizontal")]
        [Description("Direction in which to render the CommandToolBar control.")]
        public virtual Orientation Orientation {
            // The backing field starts at the zero enum value, Horizontal.
            get { return orientation; }
            set { orientation = value; }
        }


        [Category("Appearance")]
        [Description("Specifies the default type of buttons generated by the toolbar.")]
        [DefaultValue(typeof(ButtonType), "Button")]
        public virtual ButtonType ButtonType {
            get { return buttonType; }
            set { buttonType = value; }
        }

        [Category("Behavior")]
        [Description("Indicates whether the toolbar will analize the provided CommandStyle objects to determine which ButtonType to generate.")]
        [DefaultValue(true)]
        public virtual bool AutoDetermineButtonType {
            // When this is true, CreateCommandControl may replace the toolbar's ButtonType per
            // style.
            get { return autoDetectButtonType; }
            set { autoDetectButtonType = value; }
        }
        
        [Category("Appearance")]
        [Description("CSS class rendered by the generated Button controls.")]
        [DefaultValue(null)]
        public virtual string ButtonCssClass {
            get { return buttonCssClass; }
            set { buttonCssClass = value; }
        }

        [Category("Appearance")]
        [Description("Skin to apply to the generated Button controls.")]
        [DefaultValue(null)]
        public string ButtonSkinID {
            // Applied before the button's own properties are set, so those properties override the
            // skin.
            get { return buttonSkinID; }
            set { buttonSkinID = value; }
        }

        [Category("Appearance")]
        [Description("CSS class rendered by the generated ImageButton controls.")]
        [DefaultValue(null)]
        public virtual string ImageButtonCssClass {
            get { return imageButtonCssClass; }
            set { imageButtonCssClass = value; }
        }

        [Category("Appearance")]
        [Description("Skin to apply to the generated ImageButton controls.")]
        [DefaultValue(null)]
        public string ImageButtonSkinID {
            get { return imageButtonSkinID; }
            set { imageButtonSkinID = value; }
        }

        [Category("Appearance")]
        [Description("CSS class rendered by the generated TemplateButton controls.")]
        [DefaultValue(null)]
        public virtual string TemplateCssClass {
            get { return templateButtonCssClass; }
            set { templateButtonCssClass = value; }
        }

        [Category("Behavior")]
        [Description("HTML template/format used by the generated TemplateButton controls.")]
        [DefaultValue(null)]
        public virtual string Template {
            // Shared by every template button, together with the arguments, script and include
            // URLs below.
            get { return templateButtonDefinition; }
            set { templateButtonDefinition = value; }
        }

        [Category("Behavior")]
        [Description("Semicolon delimitted TemplateButton properties which are formatted as defined by Template.")]
        [DefaultValue(null)]
        public virtual string TemplateArguments {
            get { return templateButtonArguments; }
            set { templateButtonArguments = value; }
        }

        [Category("Behavior")]
        [Description("Client side scripts which are used in Template.")]
        [DefaultValue(null)]
        public virtual string TemplateScript {
            get { return templateButtonScript; }
            set { templateButtonScript = value; }
        }

        [Category("Behavior")]
        [Description("Semicolon delimitted JavaScript URLs/files which should be included in the page.")]
        [DefaultValue(null)]
        public virtual string TemplateScriptIncludeUrls {
            get { return templateButtonScriptIncludeUrls; }
            set { templateButtonScriptIncludeUrls = value; }
        }

        [Category("Appearance")]
        [Description("Skin to apply to the generated TemplateButton controls.")]
        [DefaultValue(null)]
        public string TemplateButtonSkinID {
            get { return templateButtonSkinID; }
            set { templateButtonSkinID = value; }
        }

        #endregion

        #region Other Properties

        /// <summary>
        /// Starts as an empty group, so with AutoGenerateCommandHierarchy on, a hierarchy is built
        /// from Commands unless one was set or loaded.
        /// </summary>
        private CommandGroupStyle commandHierarchy = new CommandGroupStyle();
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CommandGroupStyle CommandHierarchy {
            get { return commandHierarchy; }
            set { commandHierarchy = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IList<ICommand> Commands {
            // Replacing the list changes the indices that button IDs and availableCmdIndices refer
            // to.
            get { return commands; }
            set { commands = value; }
        }

        private IActor actor;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IActor Actor {
            // When null, every command counts as available and horizontal security is skipped.
            get { return actor; }
            set { actor = value; }
        }

        private IMessageFormatter formatter;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual IMessageFormatter Formatter {
            // Passed to the broken-rule ToString for tooltip text and copied by GetSettings.
            get { return formatter; }
            set { formatter = value; }
        }

        private bool ajaxEnabled;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AjaxEnabled {
            // Read-only, and set only in CreateChildControls.
            get { return ajaxEnabled; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string EnableAllCommandsScript {
            // The count covers every entry in Commands, not just rendered buttons. A toolbar with
            // client ID "ctl00_tb" and 4 commands yields "Biz_CommandToolBar_EnableAll('ctl00_tb',
            // 4); ". EnsureChildControls runs first, so the child controls exist before the script
            // is built.
            get {
                this.EnsureChildControls();
                string enableFunc = String.Format(enableAllItemsFunctionCall, this.ClientID, Commands.Count);
                return enableFunc;
            }
        }

        #endregion

        #region Business Logic Properties

        private bool autoGenerateCommandHierarchy = true;
        [Category("Behavior")]
        [Description("Indicates whether CommandHierarchy items are automatically generated.")]
        [DefaultValue(true)]
        public virtual bool AutoGenerateCommandHierarchy {
            // Generation happens in OnPreRender only while CommandHierarchy has no items.
            get { return autoGenerateCommandHierarchy; }
            set { autoGenerateCommandHierarchy = value; }
        }

        private int minParameterSetSize = -1;
        [Category("Behavior")]
        [Description("Minimum parameter-set size of the commands which are to be displayed in the toolbar.")]
        [DefaultValue(-1)]
        public virtual int MinParameterSetSize {
            // -1 turns off the minimum check in CreateCommandControls and is omitted by
            // GetSettings.
            get { return minParameterSetSize; }
            set { minParameterSetSize = value; }
        }

        private int maxParameterSetSize = -1;
        [Category("Behavior")]
        [Description("Maximum parameter-set size of the commands which are to be displayed in the toolbar.")]
        [DefaultValue(-1)]
        public virtual int MaxParameterSetSize {
            // -1 turns off the maximum check; the generated hierarchy receives the same value.
            get { return maxParameterSetSize; }
            set { maxParameterSetSize = value; }
        }

        [Category("Behavior")]
        [Description("URL of the XML file which is read by CommandHierarchy.")]
        [Editor(typeof(XmlUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        public virtual string CommandHierarchySrc {
            // Resolved with Server.MapPath in OnPreRender, and ignored in design mode.
            get { return commandHierarchySrc; }
            set { commandHierarchySrc = value; }
        }

        private bool displayReasonForDisabledItems = true;
        [Category("Appearance")]
        [Description("Whether the reason why an item is disabled is displayed in a tooltip.")]
        [DefaultValue(true)]
        public virtual bool DisplayReasonForDisabledItems {
            // When false, disabled buttons get empty tooltip entries instead of the formatted
            // broken rules.
            get { return displayReasonForDisabledItems; }
            set { displayReasonForDisabledItems = value; }
        }

        private bool horizontalSecurityEnabled = true;
        [Category("Behavior")]
        [Description("Whether the CommandToolBar will automatically enforce horizontal security.")]
        [DefaultValue(true)]
        public virtual bool HorizontalSecurityEnabled {
            // Controls both the permission checks in EnforceHorizontalSecurity and the
            // registration of the client monitor script.
            get { return horizontalSecurityEnabled; }
            set { horizontalSecurityEnabled = value; }
        }

        #endregion
        #region Appearance Fields

        private Orientation orientation;
        private ButtonType buttonType;
        /// <summary>
        /// Auto-detection is on unless it is turned off; the other fields start at null or the zero
        /// enum value.
        /// </summary>
        private bool autoDetectButtonType = true;
        private string buttonCssClass;
        private string buttonSkinID;
        private string imageButtonCssClass;
        private string imageButtonSkinID;
        private string templateButtonCssClass;
        private string templateButtonDefinition;
        private string templateButtonArguments;
        private string templateButtonScript;
        private string templateButtonScriptIncludeUrls;
        private string templateButtonSkinID;

        #endregion

        #region Business Fields

        private string commandHierarchySrc;

        #endregion
    }
}
