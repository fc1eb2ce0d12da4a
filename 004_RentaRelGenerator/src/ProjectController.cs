using System;
using System.IO;
using System.Reflection;
using RentaRel.TemplateEngine;
using static RentaRel.Generator.Delegates;
using RentaRel.Generator.EntityComponents;
using RentaRel.Generator.OrmComponents;
using RentaRel.Generator.DbMetaData;

namespace RentaRel.Generator
{
	/// <summary>
	/// Controls the process of generating code.
	/// </summary>
	internal sealed class ProjectController
	{
		// Version of the build type.
		private const string BuildType = "";

		#region Properties

		/// <summary>
		/// Gets or sets the UI control used to specify the project settings.
		/// </summary>
		public IProjectUserControl ProjectUserControl { get; set; }

		/// <summary>
		/// Gets or sets the project file that project settings are loaded from.
		/// </summary>
		public string ProjectFile { get; set; }

		/// <summary>
		/// Gets or sets the current project settings.
		/// </summary>
		public RentaRelSettings ProjectSettings { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Initializes the project controller.
		/// </summary>
		/// <param name="ucProj">The project settings user control.</param>
		public void InitializeControl(IProjectUserControl ucProj)
		{
			// Prepare form.
			ProjectUserControl = ucProj;
			// The control is shown before settings are loaded into it.
			ProjectUserControl.Visible = true;

			// Read project settings.
			this.ReadProjectSettings();
		}

		/// <summary>
		/// Passes project settings to the control.
		/// </summary>
		public void ReadProjectSettings()
		{
			// This needs InitializeControl or an assigned control first; a null control throws
			// here.
			ProjectUserControl.ReadProjectSettings(ProjectSettings);
		}

		/// <summary>
		/// Writes project settings from the control.
		/// </summary>
		public void WriteProjectSettings()
		{
			// Write settings from UI.
			if (ProjectUserControl != null && ProjectSettings != null)
			{
				// Clearing first means any setting the control does not write ends up absent, not
				// stale.
				ProjectSettings.Clear();
				// Skipped silently when either the control or the settings are missing, so nothing
				// is saved in that case.
				ProjectUserControl.WriteProjectSettings(ProjectSettings);
			}
		}

		/// <summary>
		/// Returns the default new orm project.
		/// </summary>
		/// <returns>The new orm project settings.</returns>
		public static RentaRelSettings NewOrmProject()
		{
			// A missing or unresolvable default file falls back to built-in ORM settings instead
			// of failing.
			string favProjectFile = IoUtil.ToAbsFilePath(Properties.Settings.Default.ProjectController_NewOrmProjectFile);
			if (favProjectFile != null && File.Exists(favProjectFile))
			{
				return RentaRelSettings.LoadFromFile(favProjectFile);
			}
			else
			{
				return new RentaRelSettings(RentaRelSettingsType.OrmProject);
			}
		}

		/// <summary>
		/// Returns the default new .NET project.
		/// </summary>
		/// <returns>The new .NET project settings.</returns>
		public static RentaRelSettings NewDotNetProject()
		{
			string favProjectFile = IoUtil.ToAbsFilePath(Properties.Settings.Default.ProjectController_NewDotNetProjectFile);
			if (favProjectFile != null && File.Exists(favProjectFile))
			{
				return RentaRelSettings.LoadFromFile(favProjectFile);
			}
			else
			{
				return new RentaRelSettings(RentaRelSettingsType.DotNetProject);
			}
		}

		/// <summary>
		/// Returns the default new ASP.NET project.
		/// </summary>
		/// <returns>The new ASP.NET project settings.</returns>
		public static RentaRelSettings NewAspNetProject()
		{
			string favProjectFile = IoUtil.ToAbsFilePath(Properties.Settings.Default.ProjectController_NewAspNetProjectFile);
			if (favProjectFile != null && File.Exists(favProjectFile))
			{
				return RentaRelSettings.LoadFromFile(favProjectFile);
			}
			else
			{
				// The ASP.NET project falls back to the .NET settings type; no separate ASP.NET
				// type is used.
				return new RentaRelSettings(RentaRelSettingsType.DotNetProject);
			}
		}

		/// <summary>
		/// Returns the default new orm and BL project.
		/// </summary>
		/// <returns>The new orm and BL project settings.</returns>
		public static RentaRelSettings NewOrmAndBlProject()
		{
			string favProjectFile = IoUtil.ToAbsFilePath(Properties.Settings.Default.ProjectController_NewOrmAndBlProjectFile);
			if (favProjectFile != null && File.Exists(favProjectFile))
			{
				return RentaRelSettings.LoadFromFile(favProjectFile);
			}
			else
			{
				// The ORM-and-BL fallback shares the plain ORM settings type.
				return new RentaRelSettings(RentaRelSettingsType.OrmProject);
			}
		}

		/// <summary>
		/// Returns the default new orm minimum project.
		/// </summary>
		/// <returns>The new orm project settings.</returns>
		public static RentaRelSettings NewOrmMinimumProject()
		{
			string favProjectFile = IoUtil.ToAbsFilePath(Properties.Settings.Default.ProjectController_NewOrmMinimumProjectFile);
			if (favProjectFile != null && File.Exists(favProjectFile))
			{
				return RentaRelSettings.LoadFromFile(favProjectFile);
			}
			else
			{
				return new RentaRelSettings(RentaRelSettingsType.OrmProject);
			}
		}

		/// <summary>
		/// Generates window title.
		/// </summary>
		/// <returns>Window title.</returns>
		public string GetTitleBarText()
		{
			// Generate a short project name.
			Version ver = Assembly.GetExecutingAssembly().GetName().Version;
			// Without a project file, the untitled text stands in as the name.
			string projectFileName = (ProjectFile != null) ? ProjectFile : Messages.ProjectController_Untitled;
			// The index points one past the last slash or backslash, so a value of 0 means no
			// separator was found.
			int i = projectFileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1;
			// A trailing separator gives i equal to Length; the full path is then kept rather than
			// an empty name.
			if (i > 0 && i < projectFileName.Length)
			{
				projectFileName = projectFileName.Substring(i);
			}

			// Return string.
			string projectType = GetProjectTypeName();
			if (!string.IsNullOrEmpty(projectType))
			{
				// The separator is added only when there is a type name, so untyped projects show
				// no dangling dash.
				projectType = " - " + projectType;
			}
			// The format string expects seven arguments, in order: name, major, minor, build,
			// revision, build type, and project type.
			return String.Format(Messages.DbProjectFrm_TitleBarFormat, projectFileName, ver.Major, ver.Minor, ver.Build, ver.Revision, BuildType, projectType);
		}

		private string GetProjectTypeName()
		{
			if (ProjectSettings == null)
			{
				return "";
			}
			
			switch (ProjectSettings.SettingsType)
			{
				case RentaRelSettingsType.OrmProject:
					return Messages.ProjectController_OrmProjectTitle;
				case RentaRelSettingsType.DotNetProject:
					return Messages.ProjectController_DotNetProjectTitle;
				// Any settings type other than ORM or .NET gets no type suffix in the title.
				default:
					return "";
			}
		}

		#endregion
	}
}
