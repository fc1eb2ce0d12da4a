/*
 * Runs the main window, which holds at most one open project at a time in a shared
 * ProjectController: its settings, its file path and the user control showing it. Every way of
 * starting a project, whether from the File menu, the open dialog or arguments passed in for the
 * first load, goes through InitProject, which first closes the current project and saves it if it
 * has changes. Saving always pulls the latest values out of the project control into the settings
 * before writing. Save, Save As and Close are enabled only while a project is open.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RentaRel.Generator
{
    /// <summary>
    /// Main window of Elements Generator.
    /// </summary>
    public partial class MainFrm : Form
    {
        /// <summary>
        /// Carries into the form's first Load either a project already loaded by the caller, with
        /// its file path, or the error text to show instead.
        /// </summary>
        public class OnLoadArgs
        {
            public RentaRelSettings Project { get; set; }
            public string ProjectFile { get; set; }
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// Single holder of the open project's state; null settings mean no project is open.
        /// </summary>
        ProjectController projController = new ProjectController();
        OnLoadArgs onLoadArgs;

        /// <summary>
        /// Initializes a new instance of <see cref="MainFrm"/> class.
        /// </summary>
        public MainFrm()
        {
            InitializeComponent();
            // No project exists yet, so both project controls are hidden and the save and close
            // commands disabled.
            HideAllProjectControls();
            SwitchSaveAndCloseCommands();
        }

        public MainFrm(OnLoadArgs onLoadArgs):this()
        {
            this.onLoadArgs = onLoadArgs;
        }

        private void HideAllProjectControls()
        {
            uiDbProject.Visible = false;
            uiDotNetProject.Visible = false;
        }

        private void SwitchSaveAndCloseCommands()
        {
            bool enable = projController.ProjectSettings != null;
            uiMenuSave.Enabled = uiMenuSaveAs.Enabled = uiMenuCloseProject.Enabled = enable;
        }

        private void MainFrm_Load(object sender, EventArgs e)
        {
            if (onLoadArgs != null)
            {
                // A project that failed to load on the command line leaves only its error text.
                if (onLoadArgs.ErrorMessage != null)
                    MessageBox.Show(onLoadArgs.ErrorMessage, Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    InitProject(onLoadArgs.Project, onLoadArgs.ProjectFile);
                // Cleared after use so the arguments are applied once.
                onLoadArgs = null;
            }
            this.Text = projController.GetTitleBarText();
        }

        private IProjectUserControl GetProjectUserControl(RentaRelSettingsType projectType)
        {
            // OrmProject maps to uiDbProject and DotNetProject to uiDotNetProject; any other
            // settings type throws ArgumentException.
            switch (projectType)
            {
                case RentaRelSettingsType.OrmProject:
                    return uiDbProject;
                case RentaRelSettingsType.DotNetProject:
                    return uiDotNetProject;
                default:
                    throw new ArgumentException("Unsupported project type: " +
                        projectType.ToString() + ".");
            }
        }

        #region Project Commands and Initialization

        private void uiMenuNewDbProj_Click(object sender, EventArgs e)
        {
            InitProject(ProjectController.NewOrmProject(), null);
        }

        private void uiMenuNewDotNetProj_Click(object sender, EventArgs e)
        {
            InitProject(ProjectController.NewDotNetProject(), null);
        }

        private void uiMenuNewOrmAndBlProj_Click(object sender, EventArgs e)
        {
            InitProject(ProjectController.NewOrmAndBlProject(), null);
        }

        private void uiMenuNewOrmMinProj_Click(object sender, EventArgs e)
        {
            InitProject(ProjectController.NewOrmMinimumProject(), null);
        }

        private void uiMenuNewAspNetProj_Click(object sender, EventArgs e)
        {
            InitProject(ProjectController.NewAspNetProject(), null);
        }

        private void InitProject(RentaRelSettings project, string projectFile)
        {
            // Closing first gives the outgoing project a chance to be saved before its settings
            // are replaced.
            CloseCurrentProject();
            projController.ProjectSettings = project;
            // New projects pass a null file, which later makes Save fall back to Save As.
            projController.ProjectFile = projectFile;
            var projectUserControl = GetProjectUserControl(
                projController.ProjectSettings.SettingsType);
            projController.InitializeControl(projectUserControl);
            SwitchSaveAndCloseCommands();
            this.Text = projController.GetTitleBarText();
        }

        private void uiMenuOpen_Click(object sender, EventArgs e)
        {
            OpenProjectFile();
        }

        /// <summary>
        /// Shows a dialog to select a project (*.elproj) file, loads it up
        /// and initializes user controls.
        /// </summary>
        private void OpenProjectFile()
        {
            var dlgResult = uiMenuOpenFile.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                string projectFile = uiMenuOpenFile.FileName;
                try
                {
                    RentaRelSettings projectSettings =
                        RentaRelSettings.LoadFromFile(projectFile);
                    // InitProject sits inside the try, so a failure while setting up the controls
                    // is reported the same way as a failure to read the file.
                    InitProject(projectSettings, projectFile);
                }
                catch (Exception xcp)
                {
                    string msg = string.Format(
                        Messages.DbProjectFrm_CannotReadFileUsingDfltSettingsFormat,
                            projectFile);
                    msg += Environment.NewLine + Environment.NewLine +
                        "------------------------------------------------------------" +
                        Environment.NewLine + Environment.NewLine;
                    msg += xcp.ToString();
                    MessageBox.Show(msg, Messages.Error, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    // Whatever project is open after the failure, the previous one or a partly set
                    // up new one, is closed and saved first if it has changes.
                    CloseCurrentProject();
                }
            }
        }

        private void uiMenuSave_Click(object sender, EventArgs e)
        {
            SaveProject();
        }

        private void uiMenuSaveAs_Click(object sender, EventArgs e)
        {
            ChooseFileAndSaveProject();
        }

        #endregion

        #region Project File Saving

        private void SaveProject()
        {
            // A project never saved has no file yet, so the user is asked for one.
            if (projController.ProjectFile == null)
            {
                ChooseFileAndSaveProject();
                return;
            }
            SaveProject(projController.ProjectFile);
        }

        private void ChooseFileAndSaveProject()
        {
            var dlgResult = uiMenuSaveFile.ShowDialog();
            // Cancelling the dialog saves nothing.
            if (dlgResult == DialogResult.OK)
            {
                SaveProject(uiMenuSaveFile.FileName);
            }
        }

        private void SaveProject(string projectFile)
        {
            projController.WriteProjectSettings(); // Gather the latest project settings.
            try
            {
                // The remembered path and the title change only after the file is written, so a
                // failed Save As keeps the previous path.
                projController.ProjectSettings.SaveToFile(projectFile);
                projController.ProjectFile = projectFile;
                this.Text = projController.GetTitleBarText();
            }
            catch (Exception xcp)
            {
                var msg = string.Format(Messages.DbProjectFrm_CannotSaveProjectFileX, 
                    projectFile) +
                    Environment.NewLine + xcp.ToString();
                MessageBox.Show(msg, Messages.Error, MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
            }
        }

        #endregion

        private void MainFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            projController.WriteProjectSettings(); // Gather the latest project settings.
            // Unsaved changes trigger a save; with no file yet this opens the Save As dialog, and
            // cancelling it still lets the window close because Cancel is never set.
            if (projController.ProjectSettings != null &&
                projController.ProjectSettings.HasChanges)
            {
                SaveProject();
            }
        }

        private void uiMenuCloseProject_Click(object sender, EventArgs e)
        {
            CloseCurrentProject();
        }

        private void CloseCurrentProject()
        {
            projController.WriteProjectSettings(); // Gather the latest project settings.
            if (projController.ProjectSettings != null &&
                projController.ProjectSettings.HasChanges)
            {
                SaveProject();
            }
            // All three parts of the project state are cleared together so the title bar and
            // commands show that no project is open.
            projController.ProjectFile = null;
            projController.ProjectSettings = null;
            projController.ProjectUserControl = null;
            this.Text = projController.GetTitleBarText();
            HideAllProjectControls();
            SwitchSaveAndCloseCommands();
        }

        private void uiDbProject_WriteProjectSettingsDemanded(object sender, EventArgs e)
        {
            // Pulls the values on screen into the open project's settings.
            projController.WriteProjectSettings();
        }

        private void uiDotNetProject_WriteProjectSettingsDemanded(object sender, EventArgs e)
        {
            // The .NET project control raises this before building generator properties, so
            // generation works from the values currently on screen.
            projController.WriteProjectSettings();
        }

        #region Help

        private void uiMenuHelpManual_Click(object sender, EventArgs e)
        {
            // Opens the named compiled help file through the Windows Forms help system.
            Help.ShowHelp(this, @"Elements - Framework Reference.chm");
        }

        private void uiMenuHelpTemplateEngineReference_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, @"Elements - Template Engine and Generator Reference.chm");
        }

        private void uiMenuHelpAbout_Click(object sender, EventArgs e)
        {
            // Shown modally; the handler returns once the dialog is closed.
            var aboutForm = new AboutFrm();
            aboutForm.ShowDialog();
        } 

        #endregion
    }
}
