// Stand-in (stubs/EnterpriseLibrary): manejador que registra la excepción en un fichero de log
// (en lugar del bloque de Logging de Enterprise Library).
namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Logging
{
    using System;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Escribe la excepción en el fichero 'fileName' (relativo a la carpeta de la aplicación; {0} es la fecha,
    /// p. ej. 'Accidentes.AyudaDelta_{0:yyyyMMdd}.log') y en Trace. Atributos: title, fileName.
    /// </summary>
    public class LoggingExceptionHandler : IExceptionHandler
    {
        #region Campos

        private static readonly object bloqueo = new object();
        private readonly string titulo;
        private readonly string fichero;

        #endregion

        #region Constructores

        public LoggingExceptionHandler(NameValueCollection atributos)
        {
            titulo = atributos["title"] ?? "Excepción";
            fichero = atributos["fileName"];
        }

        #endregion

        #region IExceptionHandler

        public Exception HandleException(Exception exception, Guid handlingInstanceId)
        {
            StringBuilder texto = new StringBuilder();
            texto.AppendFormat("{0:yyyy-MM-dd HH:mm:ss} {1} [{2}]", DateTime.Now, titulo, handlingInstanceId).AppendLine();
            texto.AppendLine(exception.ToString());

            Trace.TraceError(texto.ToString());

            if (!string.IsNullOrEmpty(fichero))
            {
                string ruta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, string.Format(fichero, DateTime.Now));
                lock (bloqueo)
                {
                    File.AppendAllText(ruta, texto.ToString());
                }
            }

            return exception;
        }

        #endregion
    }
}
