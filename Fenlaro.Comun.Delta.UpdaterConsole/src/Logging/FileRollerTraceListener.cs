/*
 * Log writer for a dated rolling file: the file-name constructor hands the name pattern to
 * FileRoller, which resolves the dated file, creates it and deletes stale files matching the
 * pattern, and then opens it for appending; the other constructors wrap a given stream or writer.
 */
using System.Diagnostics;
using System.IO;

namespace Fenlaro.Comun.Delta.UpdaterConsole.Logging
{
    //Hereda de TextWriterTraceListener para escribir en un fichero el log.
    public sealed class FileRollerTraceListener : TextWriterTraceListener
    {
        public FileRollerTraceListener()
            : base("TextWriter")
        { }

        public FileRollerTraceListener(string fileName)
            : base(new StreamWriter(FileRoller.ResolveOrCreateRollingFile(fileName), true))
        { }

        public FileRollerTraceListener(Stream stream)
            : base(stream, string.Empty)
        { }

        public FileRollerTraceListener(TextWriter writer)
            : base(writer, string.Empty)
        { }

    }
}
