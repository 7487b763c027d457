/*
 * Runs the UpgradeData program as a separate process against a temporary folder tree and checks
 * that it applies the '*SchemaScript.sql' files in the parent folder in name order. The test
 * creates the database with one table and writes two scripts whose names sort opposite to the
 * order they are written. It then copies the program, its dependencies and the native SQLite
 * library into the App folder, launches it and queries the result. The second script inserts into
 * a column that only the first one adds, so the row exists only if 01_ ran before 02_.
 */
using System;
using System.Diagnostics;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Xunit;

namespace AyudaDelta.Tests.Actualizador
{
    /// <summary>
    /// Fenlaro.Comun.Delta.UpgradeData: aplica los '*SchemaScript.sql' de la carpeta padre de la aplicación
    /// </summary>
    public class ActualizacionEstructurasTests
    {
        #region Constantes

        /// <summary>
        /// Base name shared by the .dll that is launched, the .deps.json that is read and the
        /// prefix filter used when copying.
        /// </summary>
        private const string UPGRADE_DATA = "Fenlaro.Comun.Delta.UpgradeData";

        #endregion

        #region Pruebas

        [Fact]
        public void UpgradeData_AplicaLosScriptsAparcadosPorOrdenDeNombre()
        {
            using (CarpetaPruebas carpeta = new CarpetaPruebas())
            {
                new SqlCeEngine(string.Format(CarpetaPruebas.CONNSTRING, carpeta.Datos)).CreateDatabase();
                using (SqlCeConnection conexion = new SqlCeConnection(string.Format(CarpetaPruebas.CONNSTRING, carpeta.Datos)))
                {
                    conexion.Open();
                    new SqlCeCommand("CREATE TABLE Prueba (Codigo TEXT)", conexion).ExecuteNonQuery();
                }
                // Written first but named 02_, and it needs column Nueva, so it only succeeds if
                // the runner sorts by name and has already run the ALTER in 01_.
                File.WriteAllText(Path.Combine(carpeta.Raiz, "02_BSchemaScript.sql"), "INSERT INTO Prueba (Codigo, Nueva) VALUES ('A', 'x');\n");
                File.WriteAllText(Path.Combine(carpeta.Raiz, "01_ASchemaScript.sql"), "ALTER TABLE Prueba ADD COLUMN Nueva TEXT;\n");
                // The program goes into the App folder so that carpeta.Raiz, where the scripts
                // were written, is its parent folder.
                CopiarUpgradeData(carpeta.Aplicacion);

                // DOTNET_HOST_PATH, when set, points to the dotnet host running the tests;
                // otherwise "dotnet" must be found on PATH.
                ProcessStartInfo inicio = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet");
                inicio.ArgumentList.Add(Path.Combine(carpeta.Aplicacion, UPGRADE_DATA + ".dll"));
                inicio.RedirectStandardError = true;
                using (Process proceso = Process.Start(inicio))
                {
                    // Standard error is read to the end before waiting, so the child cannot block
                    // on a full pipe; the text becomes the failure message when the exit code is
                    // not 0.
                    string error = proceso.StandardError.ReadToEnd();
                    proceso.WaitForExit();
                    Assert.True(proceso.ExitCode == 0, error);
                }

                // Exactly one row with Nueva = 'x' proves both scripts ran, in the right order.
                Assert.Equal(1, carpeta.Consultar("SELECT COUNT(*) FROM Prueba WHERE Nueva = 'x'"));
            }
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Copia UpgradeData y sus dependencias (las que nombra su .deps.json) a la carpeta de la aplicación
        /// </summary>
        private static void CopiarUpgradeData(string destino)
        {
            string origen = AppContext.BaseDirectory;
            string dependencias = File.ReadAllText(Path.Combine(origen, UPGRADE_DATA + ".deps.json"));
            foreach (string fichero in Directory.GetFiles(origen))
            {
                string nombre = Path.GetFileName(fichero);
                // The dependency check is plain text: a file counts if its name followed by a
                // quote appears anywhere in the .deps.json, so nothing is parsed as JSON.
                if (nombre.StartsWith(UPGRADE_DATA + ".") || dependencias.Contains(nombre + "\""))
                {
                    File.Copy(fichero, Path.Combine(destino, nombre));
                }
            }
            // Biblioteca nativa de SQLite de esta plataforma: la carpeta runtimes/<rid>/native que ha cargado este proceso
            ProcessModule sqlite = Process.GetCurrentProcess().Modules.Cast<ProcessModule>().First(m => m.ModuleName.Contains("e_sqlite3"));
            // The loaded module lives in runtimes/<rid>/native, so the parent of its directory is
            // named after the runtime identifier.
            string rid = Directory.GetParent(Path.GetDirectoryName(sqlite.FileName)).Name;
            string nativas = Path.Combine(origen, "runtimes", rid, "native");
            string destinoNativas = Path.Combine(destino, "runtimes", rid, "native");
            Directory.CreateDirectory(destinoNativas);
            // Every file in that native folder is copied, not only the SQLite library.
            foreach (string fichero in Directory.GetFiles(nativas))
            {
                File.Copy(fichero, Path.Combine(destinoNativas, Path.GetFileName(fichero)));
            }
        }

        #endregion
    }
}
