/*
 * Lets the user pick stored procedures from a metadata source and keeps those choices in the
 * settings. Assigning MetaDataSource loads the list unless the connection string is unchanged.
 * Each reload lists the procedures the source returns for the excluded prefixes typed by the user.
 * It re-checks the names held in selectedProcsInProjectSettings. ReadSettings fills that set and
 * the prefix box from settings. WriteSettings stores the current checks back as a ';'-joined
 * string and also refreshes the set, so later reloads keep them.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace RentaRel.Generator
{
	public class SpListCtl : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>

		private System.ComponentModel.Container components = null;
		private IMetadataSource metaSource;
		private TextBox uiExcludedPrefixes;
		private ListView uiProcedures;
		private ColumnHeader UiProceduresListNameHead;
		private Button uiRefresh;
		private Label label2;
		private Label label3;
		/// <summary>
		/// Used as a set of procedure names that should start checked after a reload; the values
		/// are always null.
		/// </summary>
		private Dictionary<string, object> selectedProcsInProjectSettings = new Dictionary<string, object>();

		public SpListCtl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		[System.ComponentModel.Browsable(false)]
		public IMetadataSource MetaDataSource
		{
			get
			{
				return metaSource;
			}
			set
			{
				SetMetaSource(value);
			}
		}

		private void SetMetaSource(IMetadataSource value)
		{
			if (value == null)
			{
				// Clearing the source also empties the list, so SelectedProcedures then returns an
				// empty array.
				uiProcedures.Items.Clear();
				metaSource = null;
				return;
			}
			// Reloading only for a new connection string keeps the user's unsaved checks when the
			// same database is assigned again.
			bool sameSource = metaSource != null && metaSource.ConnectionString == value.ConnectionString;
			metaSource = value;
			if (!sameSource)
			{
				RefreshProcedureList();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string[] SelectedProcedures
		{
			get
			{
				return GetSelectedProcedures();
			}
		}

		private string[] GetSelectedProcedures()
		{
			List<string> Sps = new List<string>(uiProcedures.Items.Count);
			foreach (ListViewItem Item in uiProcedures.Items)
			{
				if (Item.Checked)
				{
					Sps.Add(Item.Text);
				}
			}
			// Sorted with the default string comparison so the saved setting has a stable order.
			Sps.Sort();
			return Sps.ToArray();
		}

		private void uiRefresh_Click(object sender, System.EventArgs e)
		{
			// The current checks are captured before the reload, which clears every item, so they
			// survive the refresh.
			string[] selectedProcs = this.SelectedProcedures;
			this.selectedProcsInProjectSettings = ToDictionary(selectedProcs);
			RefreshProcedureList();
		}

		private void RefreshProcedureList()
		{
			if (MetaDataSource == null)
			{
				return;
			}

			// The whole control stays disabled while the fetch and rebuild run and is re-enabled
			// even if they throw.
			Enabled = false;
			try
			{
				string prefixFilter = uiExcludedPrefixes.Text.Trim();
				string[] excludedPrefixes = ParseExcludedPrefixes(prefixFilter);
				IList<SqlObjectHeader> headers = metaSource.FetchStoredProcedures(excludedPrefixes);

				// Without BeginUpdate all inserts in the for loop would refresh all elements, what would be very slow
				uiProcedures.BeginUpdate();
				try
				{
					uiProcedures.Items.Clear();
					foreach (SqlObjectHeader header in headers)
					{
						ListViewItem item = uiProcedures.Items.Add(header.Name);
						item.SubItems.Add(header.TypeName);
						// The Tag keeps the header's Type so each row carries its object type
						// along with the name shown.
						item.Tag = header.Type;
						// An item starts checked only if its exact name is in the remembered set.
						item.Checked = selectedProcsInProjectSettings.ContainsKey(header.Name);
					}
				}
				finally
				{
					uiProcedures.EndUpdate();
				}
			}
			finally
			{
				Enabled = true;
			}
		}

		private static string[] ParseExcludedPrefixes(string prefixFilter)
		{
			// Example: "sp_; dt_ ;;" splits into four pieces; trimming and dropping the empty ones
			// leaves ["sp_", "dt_"].
			string[] splittedPrefixes = prefixFilter.Split(new char[] { ';' });
			List<string> excludedPrefixes = new List<string>();
			foreach (string prefix in splittedPrefixes)
			{
				string tmp = prefix.Trim();
				if (tmp.Length > 0)
				{
					excludedPrefixes.Add(tmp);
				}
			}
			return excludedPrefixes.ToArray();
		}

		public void ReadSettings(RentaRelSettings settings)
		{
			this.uiExcludedPrefixes.Text = settings["SpList_ExcludedPrefixes"];
			// A missing setting is treated as an empty string.
			string selectedProcsString = settings["SpList_SelectedProcedures"] ?? "";
			string[] selectedProcs = selectedProcsString.Split(new char[] { ';' });
			Array.Sort(selectedProcs);
			this.selectedProcsInProjectSettings = ToDictionary(selectedProcs);
			// Reloads with the new prefixes, so ReadSettings needs MetaDataSource set first to
			// have any effect.
			RefreshProcedureList();
		}

		public void WriteSettings(RentaRelSettings settings)
		{
			settings["SpList_ExcludedPrefixes"] = uiExcludedPrefixes.Text.Trim();
			string[] selectedProcs = this.SelectedProcedures;
			Array.Sort(selectedProcs);
			// Example: checked "b" and "a" are stored as "a;b", the format ReadSettings splits
			// again.
			settings["SpList_SelectedProcedures"] = string.Join(";", selectedProcs);
			// After saving, the saved selection becomes what later reloads re-check.
			this.selectedProcsInProjectSettings = ToDictionary(selectedProcs);
		}

		private static Dictionary<string, object> ToDictionary(IEnumerable<string> procNames)
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			foreach (string procName in procNames)
			{
				// Using the indexer rather than Add means duplicate names collapse into one entry
				// instead of throwing.
				result[procName] = null;
			}
			return result;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
        private void InitializeComponent()
        {
            this.uiExcludedPrefixes = new System.Windows.Forms.TextBox();
            this.uiProcedures = new System.Windows.Forms.ListView();
            this.UiProceduresListNameHead = new System.Windows.Forms.ColumnHeader();
            this.uiRefresh = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // uiExcludedPrefixes
            // 
            this.uiExcludedPrefixes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uiExcludedPrefixes.Location = new System.Drawing.Point(97, 4);
            this.uiExcludedPrefixes.Name = "uiExcludedPrefixes";
            this.uiExcludedPrefixes.Size = new System.Drawing.Size(739, 20);
            this.uiExcludedPrefixes.TabIndex = 9;
            // 
            // uiProcedures
            // 
            this.uiProcedures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uiProcedures.CheckBoxes = true;
            this.uiProcedures.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.UiProceduresListNameHead});
            this.uiProcedures.FullRowSelect = true;
            this.uiProcedures.GridLines = true;
            this.uiProcedures.HideSelection = false;
            this.uiProcedures.Location = new System.Drawing.Point(3, 60);
            this.uiProcedures.Name = "uiProcedures";
            this.uiProcedures.Size = new System.Drawing.Size(833, 387);
            this.uiProcedures.TabIndex = 6;
            this.uiProcedures.UseCompatibleStateImageBehavior = false;
            this.uiProcedures.View = System.Windows.Forms.View.Details;
            // 
            // UiProceduresListNameHead
            // 
            this.UiProceduresListNameHead.Text = "Stored procedure name";
            this.UiProceduresListNameHead.Width = 450;
            // 
            // uiRefresh
            // 
            this.uiRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uiRefresh.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.uiRefresh.Location = new System.Drawing.Point(6, 453);
            this.uiRefresh.Name = "uiRefresh";
            this.uiRefresh.Size = new System.Drawing.Size(72, 23);
            this.uiRefresh.TabIndex = 7;
            this.uiRefresh.Text = "&Refresh";
            this.uiRefresh.Click += new System.EventHandler(this.uiRefresh_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(328, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Select stored procedures for which code will be generated.";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 20);
            this.label3.TabIndex = 8;
            this.label3.Text = "Exclude prefixes";
            // 
            // SpListCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uiExcludedPrefixes);
            this.Controls.Add(this.uiProcedures);
            this.Controls.Add(this.uiRefresh);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Name = "SpListCtl";
            this.Size = new System.Drawing.Size(839, 479);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		#endregion
	}
}
