/*
 * Lets the user choose a SQLite database file and turns it into a metadata source. Connect builds
 * a "Data Source=" connection string from the trimmed path, asks the factory for a source, and
 * test-opens and closes it. On success it raises Connected and swaps which button is enabled; on
 * failure it shows the error and clears the source. Disconnect closes and clears the source,
 * restores the buttons, and raises Disconnected. Only the file path is persisted, and reading
 * settings always disconnects first.
 */
using System;
using RentaRel.Core;
using RentaRel.Generator.OrmComponents;
using RentaRel.TemplateEngine;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace RentaRel.Generator
{
    /// <summary>
    /// SQLite-specific control for database metadata source configuration.
    /// </summary>
    /// <remarks>
    /// This control contains all controls for the SQLite driver.
    /// </remarks>
    public class SQLiteConnCtl : UserControl, IMetaDataSourceUi
    {
        private IContainer components;
        private GroupBox groupBox2;
        private Button uiOpenFile;
        private Label label22;
        private TextBox uiFilePath;
        private Button uiDisconnect;
        private Button uiConnect;
        private OpenFileDialog uiDatabaseFile;

        public SQLiteConnCtl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// {0} receives the trimmed file path.
        /// </summary>
        private const string ConnStringFormat = "Data Source={0}";

        /// <summary>
        /// Starts as SQLite; the Dbms setter only accepts values that the factory classifies as
        /// SQLite.
        /// </summary>
        private DbmsType dbms = DbmsType.SQLite;

        private void uiOpenFile_Click(object sender, EventArgs e)
        {
            var result = uiDatabaseFile.ShowDialog();
            // Cancelling the dialog leaves the typed path unchanged.
            if (result == DialogResult.OK)
                uiFilePath.Text = uiDatabaseFile.FileName;
        }

        private void uiConnect_Click(object sender, EventArgs e)
        {
            CreateAndTestNewMetaDataSource();
        }

        private void CreateAndTestNewMetaDataSource()
        {
            string connString = ParseConnectionString();
            // A blank or whitespace-only path makes Connect do nothing, with no message.
            if (connString == null)
                return;
            // Assigned before the test, because TestConnection works through this property.
            MetaDataSource = DbGeneratorComponentFactory.GetMetadataSource(dbms, connString);
            if (TestConnection())
            {
                // Handlers receive the new source in the event args, which is raised before the
                // buttons are swapped.
                FireConnected();
                uiConnect.Enabled = false;
                uiDisconnect.Enabled = true;
            }
            else MetaDataSource = null;
        }

        private string ParseConnectionString()
        {
            string filePath = uiFilePath.Text.Trim();
            if (string.IsNullOrEmpty(filePath))
                return null;
            // For example, "  C:\db\app.db " becomes "Data Source=C:\db\app.db".
            return string.Format(ConnStringFormat, filePath);
        }

        private bool TestConnection()
        {
            try
            {
                // The inner try handles failure and the outer finally restores the cursor on both
                // the success path and the failure path.
                try
                {
                    Cursor = Cursors.AppStarting;                    
                    MetaDataSource.OpenConnection();
                    MetaDataSource.CloseConnection();
                    return true;
                }
                catch (Exception ex)
                {
                    // ex.ToString() adds the exception type, message and stack trace to the shown
                    // text.
                    string message = Messages.SQLiteConnCtl_CannotConnectToDatabase + Environment.NewLine +
                        ex.ToString();
                    MessageBox.Show(message, Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void FireConnected()
        {
            // The null check skips the call when there are no subscribers.
            if (Connected != null)
                Connected(this, new MetaDataSourceEventArgs(MetaDataSource));
        }

        private void uiDisconnect_Click(object sender, EventArgs e)
        {
            DisconnectAndDisposeCurrentMetaDataSource();
        }

        private void DisconnectAndDisposeCurrentMetaDataSource()
        {
            // Cleanup and button changes come before the event, so handlers see the control
            // already disconnected, as the event's remarks require.
            DisposeCurrentMetaDataSource();
            uiConnect.Enabled = true;
            uiDisconnect.Enabled = false;
            FireDisconnected();
        }

        private void FireDisconnected()
        {
            if (Disconnected != null)
                Disconnected(this, null);
        }

        private void DisposeCurrentMetaDataSource()
        {
            // Does nothing when there is no source, which lets disconnect run safely while already
            // disconnected.
            if (MetaDataSource != null)
            {
                MetaDataSource.CloseConnection();
                MetaDataSource = null;
            }
        }

        /// <summary>
        /// Returns itself so a host can place this control in its UI.
        /// </summary>
        [Browsable(false)]
        public UserControl Control { get { return this; } }

        [Browsable(false)]
        public IMetadataSource MetaDataSource { get; private set; }

        /// <summary>
        /// DBMS type selected by user.
        /// </summary>
        public DbmsType Dbms
        {
            get { return dbms; }
            set
            {
                // Throws ArgumentException and leaves dbms unchanged for any DBMS that is not
                // SQLite.
                if (!DbGeneratorComponentFactory.IsSQLite(value))
                    throw new ArgumentException(Messages.SQLiteConnCtl_OnlySQLiteDBMSsAreSupported);
                dbms = value;
            }
        }

        /// <summary>
        /// Raised when MetaDataSource is created and connection to the database is tested.
        /// </summary>
        /// <remarks>
        /// The control must be in a connected state when this event is raised.
        /// </remarks>
        public event EventHandler<MetaDataSourceEventArgs> Connected;

        /// <summary>
        /// Raised when MetaDataSource is disposed and connection to the database is closed.
        /// </summary>
        /// <remarks>
        /// The control must be in a disconnected state when this event is raised.
        /// </remarks>
        public event EventHandler<MetaDataSourceEventArgs> Disconnected;

        /// <summary>
        /// Reads control settings from the project settings object.
        /// </summary>
        public void ReadSettings(RentaRelSettings settings)
        {
            // A loaded project never keeps the previous connection; this also raises Disconnected
            // even if the control was not connected.
            DisconnectAndDisposeCurrentMetaDataSource();
            uiFilePath.Text = settings["SQLiteConn_DbFilePath"];
        }

        /// <summary>
        /// Writes control settings to the project settings object.
        /// </summary>
        public void WriteSettings(RentaRelSettings settings)
        {
            // The path is stored trimmed, matching what ParseConnectionString would use.
            settings["SQLiteConn_DbFilePath"] = uiFilePath.Text.Trim();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox2 = new GroupBox();
            this.uiOpenFile = new Button();
            this.label22 = new Label();
            this.uiFilePath = new TextBox();
            this.uiDisconnect = new Button();
            this.uiConnect = new Button();
            this.uiDatabaseFile = new OpenFileDialog();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.uiOpenFile);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.uiFilePath);
            this.groupBox2.Location = new Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(514, 61);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "SQLite connection parameters";
            // 
            // uiOpenFile
            // 
            this.uiOpenFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.uiOpenFile.Location = new Point(472, 27);
            this.uiOpenFile.Name = "uiOpenFile";
            this.uiOpenFile.Size = new Size(36, 23);
            this.uiOpenFile.TabIndex = 20;
            this.uiOpenFile.Text = "...";
            this.uiOpenFile.UseVisualStyleBackColor = true;
            this.uiOpenFile.Click += new EventHandler(this.uiOpenFile_Click);
            // 
            // label22
            // 
            this.label22.Location = new Point(8, 33);
            this.label22.Name = "label22";
            this.label22.Size = new Size(80, 18);
            this.label22.TabIndex = 19;
            this.label22.Text = "Database file:";
            // 
            // uiFilePath
            // 
            this.uiFilePath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.uiFilePath.Location = new Point(88, 30);
            this.uiFilePath.Name = "uiFilePath";
            this.uiFilePath.Size = new Size(378, 20);
            this.uiFilePath.TabIndex = 0;
            // 
            // uiDisconnect
            // 
            this.uiDisconnect.Enabled = false;
            this.uiDisconnect.FlatStyle = FlatStyle.System;
            this.uiDisconnect.Location = new Point(91, 70);
            this.uiDisconnect.Name = "uiDisconnect";
            this.uiDisconnect.Size = new Size(78, 24);
            this.uiDisconnect.TabIndex = 11;
            this.uiDisconnect.Text = "Disconnect";
            this.uiDisconnect.Click += new EventHandler(this.uiDisconnect_Click);
            // 
            // uiConnect
            // 
            this.uiConnect.FlatStyle = FlatStyle.System;
            this.uiConnect.Location = new Point(3, 70);
            this.uiConnect.Name = "uiConnect";
            this.uiConnect.Size = new Size(78, 24);
            this.uiConnect.TabIndex = 10;
            this.uiConnect.Text = "&Connect";
            this.uiConnect.UseVisualStyleBackColor = false;
            this.uiConnect.Click += new EventHandler(this.uiConnect_Click);
            // 
            // uiDatabaseFile
            // 
            this.uiDatabaseFile.Filter = "SQLite Database Files|*.db|All Files|*.*";
            // 
            // SQLiteConnCtl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.uiDisconnect);
            this.Controls.Add(this.uiConnect);
            this.Name = "SQLiteConnCtl";
            this.Size = new Size(524, 100);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
