namespace RentaRel.Web
{
	using System;
	using System.Web;
	using RentaRel.BusinessLayer;

	/// <summary>
	/// Represents a command that sends the browser to a URL. The URL may hold placeholders ({0}, {1}, ...) that are
	/// filled with the values of the required parameters of the selected record, in the order of RequiredParameters.
	/// </summary>
	public class RedirectCommand : WebCommandBase
	{
		#region Private fields

		private string urlFormat;
		private string currentUrlQueryKey;

		#endregion

		#region Constructors

		protected RedirectCommand()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RedirectCommand"/> class.
		/// The command has no required parameters, so it runs in the browser without a round trip.
		/// </summary>
		/// <param name="key">The command action key.</param>
		/// <param name="text">The command text to be displayed to the end user.</param>
		/// <param name="url">The target URL; "~/" is resolved against the application path.</param>
		public RedirectCommand(string key, string text, string url)
			: base(key, text)
		{
			this.urlFormat = url;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RedirectCommand"/> class.
		/// Required parameters are taken from the selected record and written into the URL placeholders.
		/// </summary>
		/// <param name="key">The command action key.</param>
		/// <param name="text">The command text to be displayed to the end user.</param>
		/// <param name="url">The target URL format, e.g. "Edit.aspx?id={0}".</param>
		/// <param name="requiredParameters">The required parameter names, in placeholder order.</param>
		public RedirectCommand(string key, string text, string url, string[] requiredParameters)
			: base(key, text, requiredParameters)
		{
			this.urlFormat = url;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the query key under which the URL of the current page is passed to the target, so that the
		/// target form can return to it (null: the current URL is not passed).
		/// </summary>
		public virtual string CurrentUrlQueryKey
		{
			get { return currentUrlQueryKey; }
			set { currentUrlQueryKey = value; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Redirects the browser to the URL built from the first parameter set.
		/// </summary>
		public override void Execute(object caller, IActor actor)
		{
			this.EnsureParameters(true);
			HttpContext.Current.Response.Redirect(this.BuildUrl());
		}

		/// <summary>
		/// Without required parameters the browser navigates directly; otherwise a server round trip is needed to
		/// collect the record values.
		/// </summary>
		public override string ExecuteOnClient
		{
			get
			{
				string res = "";

				if (!string.IsNullOrEmpty(this.PrependToExecuteOnClient))
				{
					res += this.PrependToExecuteOnClient;
				}

				if (this.RequiredParameters.Length == 0)
				{
					res += "window.location.href = '" + JScript.CleanString(this.BuildUrl()) + "'; ";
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
			// as a plain RedirectCommand and lose its own state.
			if (this.GetType() != typeof(RedirectCommand))
			{
				throw new InvalidOperationException("Clone method must be overriden in derived classes. Do not use \"base.Clone()\" in derived class.");
			}

			RedirectCommand clone = new RedirectCommand();
			clone.CopyFrom(this);
			return clone;
		}

		#endregion

		#region Protected and private members

		protected virtual void CopyFrom(RedirectCommand source)
		{
			base.CopyFrom(source);

			this.urlFormat = source.urlFormat;
			this.currentUrlQueryKey = source.currentUrlQueryKey;
		}

		/// <summary>
		/// Fills the URL placeholders with the URL-encoded values of the first parameter set, resolves "~/" and
		/// appends the current page's URL under <see cref="CurrentUrlQueryKey"/>.
		/// </summary>
		private string BuildUrl()
		{
			string url = this.urlFormat;
			if (this.RequiredParameters.Length > 0)
			{
				object[] values = new object[this.RequiredParameters.Length];
				for (int j = 0; j < this.RequiredParameters.Length; j++)
				{
					object parameter = this.GetParameterValue(0, this.RequiredParameters[j]);
					string formattedParameter = this.ParameterFormatter != null ? this.ParameterFormatter.Format(parameter) : Convert.ToString(parameter);
					values[j] = HttpUtility.UrlEncode(formattedParameter);
				}
				url = string.Format(url, values);
			}

			url = WebUtil.ResolveUrl(url);
			if (!string.IsNullOrEmpty(this.currentUrlQueryKey))
			{
				url = WebUtil.SetUrlParam(url, this.currentUrlQueryKey, HttpContext.Current.Request.RawUrl);
			}
			return url;
		}

		#endregion
	}
}
