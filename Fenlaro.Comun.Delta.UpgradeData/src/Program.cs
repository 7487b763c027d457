using System;
using System.Configuration;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;

namespace Fenlaro.Comun.Delta.UpgradeData
{
    /// <summary>
    /// Actualización de estructuras de la base de datos de la aplicación. El UpdaterConsole lo lanza, sin
    /// argumentos, desde la carpeta de la aplicación tras crear la base de datos. Las actualizaciones dejan los
    /// ficheros '*SchemaScript.sql' en la carpeta padre de la aplicación; se aplican por orden de nombre a la
    /// base de datos recién creada y se conservan para las siguientes creaciones.
    /// </summary>
    public static class Program
    {
        #region Constantes

        private const string CONFIG_CONNSTRING = "ConnStringSqlCe";    // cadena de conexión SQL CE; {0} = carpeta Data
        private const string CARPETA_DATOS = "Data";
        private const string PATRON_SCRIPTS = "*SchemaScript.sql";

        #endregion

        public static int Main()
        {
            // Carpeta de la aplicación (la de este ejecutable) y su carpeta padre, donde están los scripts
            string rutaAplicacion = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var scripts = Directory.EnumerateFiles(Path.GetDirectoryName(rutaAplicacion), PATRON_SCRIPTS)
                                   .OrderBy(f => f, StringComparer.Ordinal)
                                   .ToList();
            if (scripts.Count == 0)
            {
                return 0;
            }

            SqlCeConnection connection = null;
            SqlCeTransaction transaction = null;
            try
            {
                connection = new SqlCeConnection(string.Format(ConfigurationManager.AppSettings[CONFIG_CONNSTRING], Path.Combine(rutaAplicacion, CARPETA_DATOS)));
                connection.Open();
                transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);

                // Cada script se separa en sentencias por ';', como hace el UpdaterConsole con los ficheros .sql
                foreach (var script in scripts)
                {
                    foreach (var sentencia in File.ReadAllText(script).Split(';').Where(s => !string.IsNullOrWhiteSpace(s)))
                    {
                        new SqlCeCommand(sentencia, connection, transaction).ExecuteNonQuery();
                    }
                }

                transaction.Commit();
                return 0;
            }
            catch (Exception exc)
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                Console.Error.WriteLine("ERROR: {0}", exc);
                return 1;
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }
    }
}
