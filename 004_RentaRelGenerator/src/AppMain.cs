/*
 * Starts the Windows Forms application: Main installs a global handler that shows unhandled
 * exceptions in an ErrorFrm dialog and an AssemblyResolve handler, then runs whatever form
 * CmdLineParser builds from the arguments. The resolver looks for a missing assembly as
 * "<name>.dll", first in AsmDependenciesDirectory and then in the executable's directory.
 * AsmDependenciesDirectory is static shared state that ReflectionUtil points at a loaded
 * assembly's folder for the duration of a call.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace RentaRel.Generator {
    public class AppMain {
        
        private static string asmDependenciesDirectory;

        [STAThread]
        static void Main(string[] args) {

            // Turns off the runtime check that throws when a control is touched from a thread
            // other than the one that created it.
            Control.CheckForIllegalCrossThreadCalls = false;

            AppDomain.CurrentDomain.UnhandledException += HandleUnhandledException;
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            Application.EnableVisualStyles();
            Application.DoEvents();
            Form ideForm = CmdLineParser.GetIdeForm(args);
            Application.Run(ideForm);
        }

        private static void HandleUnhandledException(object sender, UnhandledExceptionEventArgs evtargs) {
            StringBuilder msg = new StringBuilder();

            // ExceptionObject need not be an Exception, so a non-exception object is shown through
            // Convert.ToString.
            Exception ex = evtargs.ExceptionObject as Exception;
            if (ex == null) {
                msg.Append(Convert.ToString(evtargs.ExceptionObject));
            } else if (ex is ReflectionTypeLoadException) {
                ReflectionTypeLoadException rex = (ReflectionTypeLoadException)ex;
                msg.AppendLine(rex.Message);
                msg.AppendLine();
                // A type-load failure's own message is generic, so each loader exception's message
                // goes on its own line.
                foreach (Exception loaderEx in rex.LoaderExceptions) {
                    msg.AppendLine(loaderEx.Message);
                }
            } else {
                msg.Append(ex.Message);
                // Only one level of inner exception is added to the text.
                if (ex.InnerException != null) {
                    msg.AppendLine();
                    msg.Append(ex.InnerException.Message);
                }
            }

            ErrorFrm errFrm = new ErrorFrm() { ErrorMessage = msg.ToString() };
            errFrm.ShowDialog();
        }

        public static string AsmDependenciesDirectory {
            get {
                // When unset or set back to null, dependencies are looked up beside the
                // executable.
                return asmDependenciesDirectory ?? IoUtil.GetExecutableDirectory();
            }
            set {
                asmDependenciesDirectory = value;
            }
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {

            // Names containing "resources" are left to the runtime's default lookup.
            if (AsmDependenciesDirectory == null || args.Name.Contains("resources")) {
                return null;
            }

            string friendlyName = args.Name.Split(',')[0];
            string path = BuildAsmPath(AsmDependenciesDirectory, friendlyName);
            if (!File.Exists(path)) {
                // If the file is missing here too, LoadFile throws instead of returning null.
                path = BuildAsmPath(IoUtil.GetExecutableDirectory(), friendlyName);
            }
            Assembly assembly = Assembly.LoadFile(path);
            return assembly;
        }

        private static string BuildAsmPath(string dir, string shortName) {
            dir = TextUtil.EnsureSuffix(dir, @"\");
            string path = dir + "\\" + shortName + ".dll"; 
            return path;
        }
    }

}
