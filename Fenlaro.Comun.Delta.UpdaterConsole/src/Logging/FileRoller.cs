using System;
using System.IO;

namespace Fenlaro.Comun.Delta.UpdaterConsole.Logging
{
    internal sealed class FileRoller
    {
        //{YYYY-MM-DD_HH-mm-SS}
        /// <summary>
        /// Resueller el nombre del fichero de log. El nombre proporcionado en pathToReplace debe contener un patrón {formatoFecha} que será 
        /// remplazado por la fecha, para que así, se pueda roolear o rotar el fichero de log al cambiar de nombre. Esto permite tener un fichero 
        /// distinto según la fecha. Se eliminan los ficheros antiguos.
        /// </summary>
        /// <param name="pathToReplace"></param>
        /// <returns>El fichero de log resuelto</returns>
        public static string ResolveOrCreateRollingFile(string pathToReplace)
        {
            string suffix;
            var realFileName = ReplacePattern(pathToReplace, out suffix);
            var currentFile = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, realFileName));
            var dir = new DirectoryInfo(currentFile.DirectoryName);
            if (!dir.Exists)
            {
                dir.Create();
            }

            if (!currentFile.Exists)
            {
                currentFile.CreateText().Close();
            }

            try
            {
                // suffix is a wildcard built from the text around the {...} pattern, so it matches
                // every dated variant of this log.
                FileInfo[] potentialFilesToDelete = dir.GetFiles(suffix, SearchOption.TopDirectoryOnly);

                // Eliminamos todos los ficheros con más de 5 días
                var currentTime = DateTime.Now;
                foreach (var oldfile in potentialFilesToDelete)
                {
                    // The current file is always kept, and others are deleted after 5 days without
                    // access. Errors during cleanup are ignored so logging can still start.
                    if (oldfile.Name != currentFile.Name && oldfile.LastAccessTime < currentTime.AddDays(-5))
                    {
                        oldfile.Delete();
                    }
                }
            }
            catch { }

            return currentFile.FullName;
        }

        private static string ReplacePattern(string fileNamePattern, out string patternToRemoveOldfiles)
        {
            var format = "";
            // With no braces both indexes are -1, so Substring(0, -1) throws. At least '{' must be
            // present.
            var initPattern = fileNamePattern.IndexOf("{");
            var endPattern = fileNamePattern.IndexOf("}");

            patternToRemoveOldfiles = string.Format("{0}*{1}", fileNamePattern.Substring(0, initPattern), fileNamePattern.Substring(endPattern + 1));
            // A pattern at any position, including index 0, is replaced.
            if (initPattern >= 0 && endPattern > 0)
                format = fileNamePattern.Substring(initPattern + 1, endPattern - initPattern - 1);

            return (format.Length > 0) ?
                fileNamePattern.Replace("{" + format + "}", DateTime.Now.ToString(format)) : fileNamePattern;
        }
    }
}
