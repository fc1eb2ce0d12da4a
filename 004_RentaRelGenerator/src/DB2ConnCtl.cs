/*
 * Collects DB2 connection parameters from the text boxes, validates them and turns them into a
 * semicolon-separated connection string, which the factory uses to create a metadata source. The
 * source is tested by opening and closing one connection; on success Connected is raised and
 * Connect is disabled while Disconnect is enabled, and on failure MetaDataSource is set back to
 * null. Disconnecting, and loading settings, close and drop the current source, restore the
 * buttons and raise Disconnected. The MetaDataSource property is the state shared by all these
 * paths.
 */
using System;
using System.Text;
using System.Windows.Forms;
using RentaRel.Core;

namespace RentaRel.Generator
{
    public partial class DB2ConnCtl : UserControl, IMetaDataSourceUi
    {
        /// <summary>
        /// Passed to the factory on every connect; the Dbms setter only accepts values the factory
        /// reports as DB2.
        /// </summary>
        private DbmsType dbms = DbmsType.DB2;

        private sealed class DB2ConnStringBuilder
        {
            private const string ConnStrVariableFormat = "{0}={1};";

            public string Server { get; set; }
            public string Port { get; set; } // optional
            public string Database { get; set; }
            public string UserId { get; set; }
            public string Password { get; set; }
            public string Schema { get; set; }

            /// <summary>
            /// Returns at most one message, and the server/database check runs first, so if every
            /// field is empty only that message appears. An empty array means the parameters are
            /// valid.
            /// </summary>
            public string[] Validate()
            {
                if (String.IsNullOrEmpty(Server) || String.IsNullOrEmpty(Database))
                {
                    return new[] { Messages.DB2ConnCtl_ServerAndDatabaseNamesAreRequired };
                }

                if (String.IsNullOrEmpty(UserId) || String.IsNullOrEmpty(Password))
                {
                    return new[] { Messages.DB2ConnCtl_UserIdAndPwdAreRequired };
                }

                return new string[0];
            }

            /// <summary>
            /// Example: Server "h", Database "d", UserId "u", Password "p", Schema "s" and no Port
            /// give "Server=h;Database=d;UID=u;PWD=p;CurrentSchema=s;". Port and CurrentSchema are
            /// left out when empty.
            /// </summary>
            public string Build()
            {
                var csb = new StringBuilder();

                csb.AppendFormat(ConnStrVariableFormat, "Server", Server);

                if (!String.IsNullOrEmpty(Port))
                {
                    csb.AppendFormat(ConnStrVariableFormat, "Port", Port);
                }

                csb.AppendFormat(ConnStrVariableFormat, "Database", Database);
                csb.AppendFormat(ConnStrVariableFormat, "UID", UserId);
                csb.AppendFormat(ConnStrVariableFormat, "PWD", Password);

                if (!String.IsNullOrEmpty(Schema))
                {
                    csb.AppendFormat(ConnStrVariableFormat, "CurrentSchema", Schema);
                }

                return csb.ToString();
            }
        }

        public DB2ConnCtl()
        {
            InitializeComponent();
        }

        private void uiConnect_Click(object sender, EventArgs e)
        {
            CreateAndTestNewMetaDataSource();
        }

        private void CreateAndTestNewMetaDataSource()
        {
            // Runs before validation, so a click with invalid input still leaves the control with
            // no source at all.
            DisposeCurrentMetaDataSource();

            var csb = ParseConnectionString();

            if (csb == null)
            {
                return;
            }

            MetaDataSource = DbGeneratorComponentFactory.GetMetadataSource(dbms, csb.Build());

            // Besides going into the connection string as CurrentSchema, a non-blank schema is
            // also set on the source itself.
            var schema = uiSchema.Text.Trim();

            if (!String.IsNullOrEmpty(schema))
            {
                MetaDataSource.Schema = schema;
            }

            var isTestOk = TestConnection();

            if (isTestOk)
            {
                FireConnected();

                uiConnect.Enabled = false;
                uiDisconnect.Enabled = true;
                return;
            }

            // Reached only when the test failed; the caller sees no source and no Connected event,
            // and the buttons keep their state.
            MetaDataSource = null;
        }

        private DB2ConnStringBuilder ParseConnectionString()
        {
            var csb = new DB2ConnStringBuilder
            {
                Server = uiServer.Text.Trim(),
                Database = uiDatabase.Text.Trim(),
                UserId = uiUserId.Text.Trim(),
                Password = uiPassword.Text.Trim(),
                Schema = uiSchema.Text.Trim()
            };

            var parseResult = csb.Validate();

            // Messages are joined with newlines into one box, and returning null tells the caller
            // to stop without creating a source.
            if (parseResult.Length > 0)
            {
                csb = null;
                var errorMsg = String.Join(Environment.NewLine, parseResult);
                MessageBox.Show(errorMsg);
            }
            return csb;
        }

        private bool TestConnection()
        {
            try
            {
                // The finally block restores the default cursor whether the open succeeds or
                // throws.
                Cursor = Cursors.AppStarting;
                MetaDataSource.OpenConnection();
                MetaDataSource.CloseConnection();
                return true;
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is shown under the fixed message.
                var msg = Messages.DB2ConnCtl_CannotConnectToDatabase + Environment.NewLine + ex.ToString();
                MessageBox.Show(msg, Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void FireConnected()
        {
            // The null check avoids invoking an event that has no subscribers.
            if (Connected != null)
            {
                Connected(this, new MetaDataSourceEventArgs(MetaDataSource));
            }
        }

        private void uiDisconnect_Click(object sender, EventArgs e)
        {
            DisconnectAndDisposeCurrentMetaDataSource();
        }

        /// <summary>
        /// Also called by ReadSettings, so Disconnected fires even when no source was connected.
        /// </summary>
        private void DisconnectAndDisposeCurrentMetaDataSource()
        {
            DisposeCurrentMetaDataSource();

            uiConnect.Enabled = true;
            uiDisconnect.Enabled = false;

            FireDisconnected();
        }

        private void FireDisconnected()
        {
            if (Disconnected != null)
            {
                // Handlers receive null event arguments and must not read from them.
                Disconnected(this, null);
            }
        }

        private void DisposeCurrentMetaDataSource()
        {
            if (MetaDataSource != null)
            {
                // The connection is closed before the reference is dropped.
                MetaDataSource.CloseConnection();
                MetaDataSource = null;
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public UserControl Control
        {
            get
            {
                return this;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public IMetadataSource MetaDataSource { get; private set; }

        public DbmsType Dbms
        {
            get
            {
                return dbms;
            }
            set
            {
                if (!DbGeneratorComponentFactory.IsDB2(value))
                {
                    throw new ArgumentException(Messages.DB2ConnCtl_OnlyDB2DBMSsAreSupported);
                }
                else
                {
                    dbms = value;
                }
            }
        }


        public event EventHandler<MetaDataSourceEventArgs> Connected;

        public event EventHandler<MetaDataSourceEventArgs> Disconnected;

        /// <summary>
        /// Disconnects before filling the fields, so a source built from the old parameters never
        /// survives a settings load.
        /// </summary>
        public void ReadSettings(RentaRelSettings settings)
        {
            DisconnectAndDisposeCurrentMetaDataSource();
            uiServer.Text = settings["DB2Conn_Server"];
            uiDatabase.Text = settings["DB2Conn_Database"];
            uiUserId.Text = settings["DB2Conn_UserId"];
            uiPassword.Text = settings["DB2Conn_Password"];
            uiSchema.Text = settings["DB2Conn_Schema"];
        }

        /// <summary>
        /// Stores trimmed values, so leading or trailing spaces in any field, the password
        /// included, are not kept.
        /// </summary>
        public void WriteSettings(RentaRelSettings settings)
        {
            settings["DB2Conn_Server"] = uiServer.Text.Trim();
            settings["DB2Conn_Database"] = uiDatabase.Text.Trim();
            settings["DB2Conn_UserId"] = uiUserId.Text.Trim();
            settings["DB2Conn_Password"] = uiPassword.Text.Trim();
            settings["DB2Conn_Schema"] = uiSchema.Text.Trim();
        }

    }
}
