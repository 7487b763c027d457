/*
 * Static logging front end: WriteError and Write both go through one private Write that builds a
 * timestamped entry with the updater arguments and sends it to a single TraceSource named
 * "General", created on first use. Errors are traced as Error events with id 1, everything else as
 * information events. Formatting and tracing happen under one lock, so entries from concurrent
 * callers are not interleaved; where they end up depends on the listeners attached to that source.
 */
using System;
using System.Diagnostics;

namespace Fenlaro.Comun.Delta.UpdaterConsole.Logging
{
    /// <summary>
    /// Clase para gestionar los ficheros de log.
    /// </summary>
    public sealed class Logger
    {
        #region Constructors

        /// <summary>
        /// Shared by every Write call; it also covers the lazy creation in Writer, which is only
        /// read inside this lock.
        /// </summary>
        static object syncObj = new object();

        #endregion

        #region Private constants

        private const string CATEGORY_GENERAL = "General";

        private const string FILTER_INFORMATION = "Information";
        private const string FILTER_ERROR = "Error";


        private const int ERROR_ID = 1;

        #endregion

        #region Private fields

        private static TraceSource tracer;

        #endregion

        #region Private properties
        
        /// <summary>
        /// Creates the TraceSource on first access and reuses it afterwards; the null check has no
        /// lock of its own and relies on being reached only from inside Write's lock.
        /// </summary>
        private static TraceSource Writer
        {
            get
            {
                if (tracer == null)
                {
                    tracer = new TraceSource(CATEGORY_GENERAL);
                }
                return tracer;
            }
        }        

        #endregion

        #region Public methods

        /// <summary>
        /// With arguments the message is a format string, e.g. WriteError(a, "Fallo en {0}", "x")
        /// logs "Fallo en x"; without them the text is logged unchanged.
        /// </summary>
        public static void WriteError(string[] updaterArguments, string message, params string[] args)
        {
            // Sin argumentos el mensaje se escribe tal cual: el texto de una excepción puede contener llaves
            Write(updaterArguments, args.Length == 0 ? message : string.Format(message, args), FILTER_ERROR);
        }

        public static void Write(string[] updaterArguments, string message)
        {
            Write(updaterArguments, message, FILTER_INFORMATION);
        }

        #endregion

        #region Private methods

        private static void Write(string[] updaterArguments, string message, string filter)
        {
            // Only the two filter constants get through; any other value drops the message without
            // tracing anything.
            if (filter != FILTER_ERROR && filter != FILTER_INFORMATION)
                return;

            lock(syncObj)
            {
                // Entry layout: "[yyyy-MM-dd HH:mm:ss]", newline, "Mensaje: " plus the text (null
                // becomes empty), newline, the arguments line, newline.
                string msg = string.Format("[{0}]{3}Mensaje: {1}{3}{2}{3}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), message ?? string.Empty, GetStringFromArgs(updaterArguments), Environment.NewLine);

                if (filter == FILTER_ERROR)
                {
                    Writer.TraceEvent(TraceEventType.Error, ERROR_ID, msg);
                    return;
                }
                
                if (filter == FILTER_INFORMATION)
                { 
                    Writer.TraceInformation(msg);
                }
            }
        }

        /// <summary>
        /// Null gives an empty line; otherwise the arguments are joined with spaces, e.g.
        /// {"-a","b"} gives "Argumentos: -a b", and an empty array gives "Argumentos: ".
        /// </summary>
        private static string GetStringFromArgs(string[] updaterArguments)
        {
            if (updaterArguments != null)
            {
                string args = string.Join(" ", updaterArguments);
                return string.Format("Argumentos: {0}", args);
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
