/*
 * Chooses the first form from the command line. The first argument not starting with "/" is taken
 * as a project file and loaded into settings for MainFrm. If loading fails, MainFrm gets the error
 * text instead of a project, and with no such argument an empty MainFrm is used. Exceptions from
 * loading the settings or building the form are caught and turned into that error text.
 */
using System;
using System.Windows.Forms;

namespace RentaRel.Generator {
    internal static class CmdLineParser {

        public static Form GetIdeForm(string[] cmdLineArgs) {

            Form ideForm;

            string projFile = ParseProjectFilePath(cmdLineArgs);
            // An empty-string argument also falls through to an empty MainFrm.
            if (!string.IsNullOrEmpty(projFile)) {
                LoadIdeFormResults results = LoadProject(projFile);
                
                if (results.IdeForm != null) {
                    ideForm = results.IdeForm;
                } else {
                    ideForm = new MainFrm(new MainFrm.OnLoadArgs() { ErrorMessage = results.Error });
                }

            } else {
                ideForm = new MainFrm();
            }

            return ideForm;
        }

        private static string ParseProjectFilePath(string[] cmdLineArgs) {

            foreach (string cmdArg in cmdLineArgs) {
                // Switches are skipped; for ["/x", "a.rr", "b.rr"] the result is "a.rr" and later
                // arguments are ignored.
                if (cmdArg.StartsWith("/")) {
                    continue;
                }
                return cmdArg;
            }

            return null;
        }

        private static LoadIdeFormResults LoadProject(string projFile) {

            LoadIdeFormResults nexGenResults = LoadNexGenProject(projFile);
            if (nexGenResults.IdeForm != null) {
                return nexGenResults;
            }

            // On failure the result is rebuilt with only the error copied.
            return new LoadIdeFormResults() { Error = nexGenResults.Error };
        }

        private static LoadIdeFormResults LoadNexGenProject(string projFile) {
            try {
                RentaRelSettings proj = RentaRelSettings.LoadFromFile(projFile);
                MainFrm.OnLoadArgs args = new MainFrm.OnLoadArgs() { Project = proj, ProjectFile = projFile };
                LoadIdeFormResults results = new LoadIdeFormResults() { IdeForm = new MainFrm(args) };
                return results;

            } catch (Exception ex) {
                // ToString keeps the exception type and stack trace in the text shown to the user.
                return new LoadIdeFormResults() { Error = ex.ToString() };
            }
        }

        private class LoadIdeFormResults {
            public Form IdeForm;
            public string Error;
        }

    }

}
