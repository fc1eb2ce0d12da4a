using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Northwind.BL;
using Northwind.ORM;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// A list of categories with a CommandToolBar and a CommandMenu over the same commands from CommandFactory (open
    /// the selected category, new, deactivate, close), laid out by Commands.xml. A command with a required parameter
    /// posts back (event target "commands", argument the command's key) and runs here with the selected row's key.
    /// </summary>
    public class CommandsPage : ExamplePage
    {
        protected CommandMenu menu;
        protected RadioButtonList lstCategories;
        protected CommandToolBar toolbar;

        private readonly List<ICommand> commands = new List<ICommand>();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                lstCategories.DataSource = ((SearchEngine)new CategoriesLookup().CreateSearchEngine(UserSession.Actor)).Search(null);
                lstCategories.DataBind();
            }

            commands.Add(CommandFactory.CreateOpenCommand("~/Category.aspx", new CategoriesMeta(), CategoriesDescriptor.Instance));
            commands.Add(CommandFactory.CreateNewCommand("~/Category.aspx", CategoriesDescriptor.Instance));
            commands.Add(CommandFactory.CreateDeactivateCommand<Categories, CategoriesFactory>(CategoriesDescriptor.Instance, null));
            commands.Add(CommandFactory.CreateCancelCommand());
            // The postback reference also makes the page render __doPostBack.
            ClientScript.GetPostBackEventReference(this, "");
            foreach (IWebCommand cmd in commands)
            {
                cmd.SetParameterProviderMethod(FillSelectedRow);
                if (cmd.RequiredParameters.Length > 0)
                    cmd.InvokeServerSideExecution = "__doPostBack('commands', '" + cmd.Key + "')";
            }

            toolbar.Commands = menu.Commands = commands;
            toolbar.Actor = menu.Actor = UserSession.Actor;
            toolbar.Formatter = menu.Formatter = UserSession.Formatter;

            if (IsPostBack && Request.Form["__EVENTTARGET"] == "commands")
            {
                ICommand clicked = commands.Find(delegate(ICommand cmd) { return cmd.Key == Request.Form["__EVENTARGUMENT"]; });
                clicked.Execute(this, UserSession.Actor);
            }
        }

        /// <summary>
        /// The selected row is the parameter set of the commands that take one.
        /// </summary>
        private void FillSelectedRow(ICommand cmd)
        {
            if (lstCategories.SelectedItem != null)
                cmd.Parameters.Add(new Dictionary<string, object> { { "CATEGORYID", lstCategories.SelectedValue } });
        }
    }
}
