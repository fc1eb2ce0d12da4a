using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RentaRel.Generator
{
    /// <summary>
    /// Picks and loads the .NET assembly whose classes code is generated for.
    /// </summary>
    public class AssemblyPickerCtl : UserControl
    {
        private const string FileKey = "AssemblyPicker_File";

        private TextBox uiFilePath;
        private OpenFileDialog uiAssemblyFile;

        public AssemblyPickerCtl()
        {
            // Laid out for this size; the anchors stretch it from there.
            Size = new System.Drawing.Size(700, 40);
            Label label = new Label() { Text = "Assembly", Left = 3, Top = 9, Width = 70 };
            uiFilePath = new TextBox() { Left = 76, Top = 6, Width = 500, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            Button uiBrowse = new Button() { Text = "...", Left = 582, Top = 5, Width = 30, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Button uiLoad = new Button() { Text = "Load", Left = 618, Top = 5, Width = 70, Anchor = AnchorStyles.Top | AnchorStyles.Right };
            uiAssemblyFile = new OpenFileDialog() { Filter = ".NET Assemblies|*.dll;*.exe|All Files|*.*" };
            uiBrowse.Click += uiBrowse_Click;
            uiLoad.Click += (s, e) => LoadAssembly(true);
            Controls.Add(label);
            Controls.Add(uiFilePath);
            Controls.Add(uiBrowse);
            Controls.Add(uiLoad);
        }

        /// <summary>
        /// The loaded assembly, or null.
        /// </summary>
        [Browsable(false)]
        public Assembly Assembly { get; private set; }

        /// <summary>
        /// Raised after an assembly has been loaded.
        /// </summary>
        public event EventHandler AssemblySelected;

        private void uiBrowse_Click(object sender, EventArgs e)
        {
            if (uiAssemblyFile.ShowDialog() == DialogResult.OK)
            {
                uiFilePath.Text = uiAssemblyFile.FileName;
                LoadAssembly(true);
            }
        }

        /// <summary>
        /// Loads the file named in the path box; an error is shown only when asked for, since a
        /// saved project may name a file that has moved.
        /// </summary>
        private void LoadAssembly(bool showErrors)
        {
            Assembly = null;
            string file = uiFilePath.Text.Trim();
            if (file.Length == 0)
                return;
            try
            {
                Assembly = ReflectionUtil.LoadAssembly(Path.GetFullPath(file));
            }
            catch (Exception ex)
            {
                if (showErrors)
                    MessageBox.Show(ex.ToString(), Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (AssemblySelected != null)
                AssemblySelected(this, EventArgs.Empty);
        }

        public void ReadSettings(RentaRelSettings settings)
        {
            uiFilePath.Text = settings[FileKey] ?? "";
            LoadAssembly(false);
        }

        public void WriteSettings(RentaRelSettings settings)
        {
            settings[FileKey] = uiFilePath.Text.Trim();
        }
    }
}
