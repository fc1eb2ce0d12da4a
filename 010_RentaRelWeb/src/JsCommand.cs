namespace RentaRel.Web
{
	using System;
	using System.Text;
	using RentaRel.BusinessLayer;

	/// <summary>
	/// Represents a command that calls javascript function(s).
	/// </summary>
	public class JsCommand : WebCommandBase
	{
		#region Public constants

		public const string ContextVariable_ParentReplacementString = "JsCommand_ParentReplacementString";

		#endregion

		#region Private fields

		private string callFormat;

		#endregion

		#region Public properties

		protected string CallFormat
		{
			get { return callFormat; }
			set { callFormat = value; }
		}

		#endregion

		#region Constructors

		protected JsCommand()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="JsCommand"/> class.
		/// Executed server-side command does not have required parameters.
		/// </summary>
		/// <param name="key">The command action key.</param>
		/// <param name="text">The command text to be displayed to the end user.</param>
		/// <param name="jsFunctionCall">The javascript to call.</param>
		public JsCommand(string key, string text, string jsFunctionCall)
			: base(key, text)
		{
			this.callFormat = jsFunctionCall;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="JsCommand"/> class.
		/// Required parameters to be taken from selected object set.
		/// </summary>
		/// <param name="key">The command action key.</param>
		/// <param name="text">The command text to be displayed to the end user.</param>
		/// <param name="callFormat">The function call format. Required parameters are passed as indexed parameters to this function.</param>
		/// <param name="requiredParameters">The required parameter names like "Id", "ObjectType".</param>
		public JsCommand(string key, string text, string callFormat, string[] requiredParameters)
			: base(key, text, requiredParameters)
		{
			this.callFormat = callFormat;
		}

		#endregion

		#region Public methods

		public override void Execute(object caller, IActor actor)
		{
			this.EnsureParameters(true);

			string finalizedScript = this.GetCallFormatWithAppliedParentReplacementString();
			// A template without a trailing semicolon would run into the next repeated call; a
			// template like "f({0})" gets "; " appended.
			if (!finalizedScript.Trim().EndsWith(";"))
			{
				finalizedScript += "; ";
			}

			string[][] scriptParameters = this.GetScriptParameters();
			// With no selected parameter sets the template is sent as is, without string.Format,
			// so literal braces in it are kept.
			bool generateDefaultClientScript = scriptParameters.Length == 0;
			string resultScript = "";

			if (!generateDefaultClientScript)
			{
				resultScript = GenerateClientScript(finalizedScript, scriptParameters);
			}
			else
			{
				resultScript = finalizedScript;
			}

			JScript.RegisterStartupScript(resultScript, true);
		}

		/// <summary>
		/// Declares the function that will generate a javascript to be executed on the client browser.
		/// </summary>
		/// <param name="functionCallFormat">The function call format.</param>
		/// <param name="scriptParams">The scripts params arranged in array. Each element in array represents a set of parameters, which could be rendered
		/// in <paramref name="functionCallFormat"/> parameter by applying indices.</param>
		/// <returns>System.String.</returns>
		protected virtual string GenerateClientScript(string functionCallFormat, string[][] scriptParams)
		{
			StringBuilder sbScript = new StringBuilder();

			foreach (string[] scriptParameter in scriptParams)
			{
				// The template is applied once per record and the calls are concatenated, which is
				// why Execute first makes sure the template ends with a semicolon.
				sbScript.Append(string.Format(functionCallFormat, scriptParameter));
			}

			return sbScript.ToString();
		}

		#endregion

		#region Private properties and methods

		private string[][] GetScriptParameters()
		{
			// Array filled with parameters to be applied to the javascript template; e.g:
			// "function some(param1, param2)".
			string[][] scriptParameters = new string[Parameters.Count][];
			for (int i = 0; i < Parameters.Count; i++)
			{
				// One row per selected record, one column per required parameter, so the
				// template's {0}, {1} indices follow the order of RequiredParameters.
				scriptParameters[i] = new string[RequiredParameters.Length];
				for (int j = 0; j < RequiredParameters.Length; j++)
				{
					object parameter = GetParameterValue(i, RequiredParameters[j]);
					string formattedParameter = ParameterFormatter != null ? ParameterFormatter.Format(parameter) : Convert.ToString(parameter);
					// Escape backslashes first so the backslashes added for quotes are not doubled
					// again; a value O'Neil becomes O\'Neil, safe inside a single- or
					// double-quoted script string literal.
					formattedParameter = formattedParameter
						.Replace(@"\", @"\\")
						.Replace("'", @"\'")
						.Replace("\"", "\\\"");
					scriptParameters[i][j] = formattedParameter;
				}
			}

			return scriptParameters;
		}

		private string GetCallFormatWithAppliedParentReplacementString()
		{
			this.ReadContextVariables(new string[] { ContextVariable_ParentReplacementString });

			string updatedCallFormat = callFormat;
			if (this.ContextVariables.ContainsKey(ContextVariable_ParentReplacementString))
			{
				string parentReplacementString = this.ContextVariables[ContextVariable_ParentReplacementString];
				string replacementString = parentReplacementString.StartsWith("parent.")
					? parentReplacementString
					: "parent." + parentReplacementString;
				if (!replacementString.EndsWith("."))
				{
					replacementString += ".";
				}

				// Every "parent." in the template is replaced, so a context value "top.frame"
				// turns "parent.f()" into "parent.top.frame.f()"; a value already starting with
				// "parent." is used unchanged.
				updatedCallFormat = updatedCallFormat.Replace("parent.", replacementString);
			}

			return updatedCallFormat;
		}

		public override string ExecuteOnClient
		{
			get
			{
				string res = "";

				if (!string.IsNullOrEmpty(this.PrependToExecuteOnClient))
				{
					res += this.PrependToExecuteOnClient;
				}

				// Without required parameters the script can run directly in the browser;
				// otherwise a server round trip is needed to collect the record values.
				if (this.RequiredParameters.Length == 0)
				{
					res += this.GetCallFormatWithAppliedParentReplacementString();
				}
				else
				{
					res += this.InvokeServerSideExecution;
				}

				if (!string.IsNullOrEmpty(this.AppendToExecuteOnClient))
				{
					res += this.AppendToExecuteOnClient;
				}

				return res;
			}
		}

		public override object Clone()
		{
			// Only this exact type may be cloned here; a derived class would otherwise be cloned
			// as a plain JsCommand and lose its own state.
			if (this.GetType() != typeof(JsCommand))
			{
				throw new InvalidOperationException("Clone method must be overriden in derived classes. Do not use \"base.Clone()\" in derived class.");
			}

			JsCommand clone = new JsCommand();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Calls the base copy first so inherited state is in place before the template is copied.
		/// </summary>
		protected virtual void CopyFrom(JsCommand source)
		{
			base.CopyFrom(source);

			this.callFormat = source.callFormat;
		}

		#endregion
	}
}
