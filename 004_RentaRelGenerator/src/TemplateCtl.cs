using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using RentaRel.TemplateEngine;
using RentaRel.Core;


namespace RentaRel.Generator
{
	/// <summary>
	/// Template controls allows the user to open a template and enter data for populating template variables.
	/// </summary>
	public partial class TemplateCtl : UserControl
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public TemplateCtl()
		{
			// DesignMode reflects the designer only after the control is sited, so the license
			// usage mode is captured here too.
			isInDesignMode = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
			InitializeComponent();
		}

#region Public properties

		/// <summary>
		/// Text that will appear above template variable controls.
		/// </summary>
		public string Caption
		{
			get { return uiBox.Text; }
			set { uiBox.Text = value; }
		}

		/// <summary>
		/// Name of the template file opened from the default template folder.
		/// </summary>
		public string DefaultTemplateFileName { get; set; }

		/// <summary>
		/// Currently loaded template.
		/// </summary>
		[Browsable(false)]
		public ITemplate Template
		{
			get { return uiVariables.Template; }
		}

		/// <summary>
		/// Bus that exchanges template variable values.
		/// </summary>
		[Browsable(false)]
		public IVariableValueBus VariableBus
		{
			get { return uiVariables.VariableBus; }
			set { uiVariables.VariableBus = value; }
		}

		/// <summary>
		/// Gets or sets whether the user can select a new template or not.
		/// </summary>
		public bool ChangeTemplateEnabled
		{
			get { return uiOpenTemplate.Enabled; }
			set { uiOpenTemplate.Enabled = value; }
		}

		/// <summary>
		/// Gets currently open template file path.
		/// </summary>
		public string TemplateFile
		{
			get { return uiTemplatePath.Text.Trim(); }
		}

		/// <summary>
		/// Template open file dialog filter.
		/// </summary>
		public string FileFilter
		{
			get { return uiTemplateFile.Filter; }
			set { uiTemplateFile.Filter = value; }
		}

#endregion

		private void TemplateCtl_Load(object sender, EventArgs e)
		{
			if (DesignMode || isInDesignMode)
				return;

			// If ReadSettings already loaded a template, the default must not replace it.
			if (!IsTemplateAlreadySetAndLoaded())
			{
				SetDefaultFolderAndFile();
				TryLoadSelectedTemplate();
			}
			else if (string.IsNullOrEmpty(uiTemplateFile.InitialDirectory)
				|| uiTemplateFile.InitialDirectory == Properties.Settings.Default.TemplateCtl_DefaultTemplateFolder)
			{
				// Only a missing initial folder, or one still equal to the raw setting, is
				// replaced with the resolved default folder.
				uiTemplateFile.InitialDirectory = GetDefaultTemplateFolder();
			}
		}

		private bool IsTemplateAlreadySetAndLoaded()
		{
			bool isTemplateFileSet = !string.IsNullOrEmpty(uiTemplatePath.Text);
			bool isTemplateLoaded = Template != null;
			return isTemplateFileSet && isTemplateLoaded;
		}

		private void SetDefaultFolderAndFile()
		{
			uiTemplateFile.InitialDirectory = GetDefaultTemplateFolder();
			if (!string.IsNullOrEmpty(DefaultTemplateFileName))
				uiTemplatePath.Text = uiTemplateFile.InitialDirectory + "\\" + DefaultTemplateFileName;
		}

		private static string GetDefaultTemplateFolder()
		{
			var defaultTemplateFolderSetting = Properties.Settings.Default.TemplateCtl_DefaultTemplateFolder;
			string result;
			// A relative setting is resolved against the executable directory, not the current
			// directory.
			if (Path.IsPathRooted(defaultTemplateFolderSetting))
			{
				// absolute folder is given -- use it as given
				result = defaultTemplateFolderSetting;
			}
			else
			{
				// relative folder is given -- resolve it
				result = Path.Combine(IoUtil.GetExecutableDirectory(), defaultTemplateFolderSetting);
			}
			return result;
		}

		private static string GetDefaultTemplateFolderRelativePath()
		{
			return Properties.Settings.Default.TemplateCtl_DefaultTemplateFolder;
		}

		private void uiOpenTemplate_Click(object sender, EventArgs e)
		{
			DialogResult r = uiTemplateFile.ShowDialog();
			if (r == DialogResult.OK)
			{
				uiTemplatePath.Text = uiTemplateFile.FileName;
				TryLoadSelectedTemplate();
			}
		}

		private void TryLoadSelectedTemplate()
		{
			string templateFile = uiTemplatePath.Text.Trim();
			if (File.Exists(templateFile))
			{
				Template template = new Template();
				// Exceptions from ReadXml are not caught here.
				template.ReadXml(templateFile);
				SetNewTemplateIfChanged(template);
			}
			// No file chosen yet (a new project without a default template) is not an error.
			else if (templateFile.Length > 0)
			{
				MessageBox.Show(string.Format(Messages.TemplateCtl_TemplateFileDoesntExistX, templateFile));
			}
		}

		private void SetNewTemplateIfChanged(ITemplate value)
		{
			bool isChanged;
			// A null on either side counts as a change. Otherwise equal XmlContent keeps the
			// current template and its entered variable values.
			if (value == null || Template == null)
				isChanged = true;
			else
				isChanged = Template.XmlContent != value.XmlContent;

			if (isChanged)
			{
				uiVariables.Template = value;

				if (value != null)
					uiBox.Text = value.Header.Title + " - " + value.Header.Description;
			}
		}

		/// <summary>
		/// Reads necessary settings of this object from application settings.
		/// </summary>		
		public void ReadSettings(string keyPrefix, RentaRelSettings settings)
		{
			// initial folder
			if (!string.IsNullOrEmpty(settings[keyPrefix + "_InitialFolder"]))
			{
				uiTemplateFile.InitialDirectory = settings[keyPrefix + "_InitialFolder"];
			}

			// template file
			if (!string.IsNullOrEmpty(settings[keyPrefix + "_File"]))
			{
				string file = settings[keyPrefix + "_File"];
				uiTemplatePath.Text = ToAbsolutePath(file);
			}

			// This runs even when neither key is set, using whatever path the box already holds.
			// Variables are read afterwards so they apply to the loaded template.
			TryLoadSelectedTemplate();
			uiVariables.ReadSettings(keyPrefix, settings);
		}

		/// <summary>
		/// Writes necessary settings to an object.
		/// </summary>		
		public void WriteSettings(string keyPrefix, RentaRelSettings settings)
		{
			// Paths under the default template folder are stored relative to it; ToAbsolutePath
			// resolves them against the executable directory on read.
			settings[keyPrefix + "_InitialFolder"] = TryGetRelativeInitialFolder(uiTemplateFile.InitialDirectory);
			settings[keyPrefix + "_File"] = TryGetRelativeTemplateFilePath(uiTemplatePath.Text.Trim());
			uiVariables.WriteSettings(keyPrefix, settings);
		}

		private static string TryGetRelativeTemplateFilePath(string absolutePath)
		{
			string defaultTemplateFolder = GetDefaultTemplateFolder();
			defaultTemplateFolder = TextUtil.EnsureSuffix(defaultTemplateFolder, @"\");
			// The comparison ignores case. With setting "Templates" and executable directory
			// "C:\App", "C:\App\Templates\sub\x.xml" becomes "Templates\sub\x.xml". Paths outside
			// that folder are returned unchanged.
			if (absolutePath.StartsWith(defaultTemplateFolder, true, null))
			{
				// get relative path of file
				string filePath = TextUtil.RemovePrefix(absolutePath, defaultTemplateFolder);
				// combine relative path of template parameters folder with relative path of file
				string prefix = GetDefaultTemplateFolderRelativePath();
				prefix = TextUtil.EnsureSuffix(prefix, @"\");
				return prefix + filePath;
			}
			else
				return absolutePath;
		}

		private static string TryGetRelativeInitialFolder(string absPath)
		{
			// The folder setting is stripped from the end of absPath to find its base. A path
			// outside that base is returned as given.
			string defaultTemplateFolder = TextUtil.RemoveSuffix(absPath, GetDefaultTemplateFolderRelativePath());
			defaultTemplateFolder = TextUtil.EnsureSuffix(defaultTemplateFolder, @"\");
			if (absPath.StartsWith(defaultTemplateFolder, true, null))
				return TextUtil.RemovePrefix(absPath, defaultTemplateFolder);
			else
				return absPath;
		}

		private static string ToAbsolutePath(string path)
		{
			string abs;
			if (Path.IsPathRooted(path))
			{
				// absolute path is provided -- use it as given
				abs = path;
			}
			else
			{
				// relative path is provided -- resolve it
				abs = Path.Combine(IoUtil.GetExecutableDirectory(), path);
			}
			return abs;
		}
	}
}
