/*
 * Path helpers that resolve relative paths against the entry assembly's directory, not the process
 * current directory, which ReflectionUtil changes temporarily.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RentaRel.Generator {
    internal static class IoUtil {
        
        public static string ToAbsFilePath(string absOrRelativeFilePath) {

            // Null, empty, or containing an invalid path character gives null instead of a path.
            if (!IsValidFilePath(absOrRelativeFilePath)) {
                return null;
            }

            string absFilePath;
            if (Path.IsPathRooted(absOrRelativeFilePath)) {
                absFilePath = absOrRelativeFilePath;
            } else {
                // With the executable in C:\App, "cfg\a.xml" becomes "C:\App\cfg\a.xml"; the
                // separator is added only when missing.
                absFilePath = GetExecutableDirectoryWithSeparator() + absOrRelativeFilePath;
            }
            return absFilePath;
        }

        public static string GetExecutableFilePath() {
            return Assembly.GetEntryAssembly().Location;
        }

        public static string GetExecutableDirectory() {
            string exeFile = GetExecutableFilePath();
            return Path.GetDirectoryName(exeFile);
        }
        
        public static string GetExecutableDirectoryWithSeparator() {
            string exeDir = GetExecutableDirectory();
            return TextUtil.EnsureSuffix(exeDir, Path.DirectorySeparatorChar.ToString());
        }

        public static bool IsValidFilePath(string filePath) {
            if (string.IsNullOrEmpty(filePath)) {
                return false;
            }
            // Only path characters are checked, not characters that are invalid just in file
            // names.
            foreach (char ch in Path.GetInvalidPathChars()) {
                if (filePath.Contains(ch.ToString())) {
                    return false;
                }
            }
            return true;
        }

    }

}
