using System;
using System.IO;
using Microsoft.Data.Sqlite;

namespace AyudaDelta.Tests.Actualizador
{
    /// <summary>
    /// Carpeta temporal de una prueba: aplicación (App) con su carpeta Data, dentro de una carpeta padre
    /// </summary>
    internal sealed class CarpetaPruebas : IDisposable
    {
        #region Constantes

        internal const string CONNSTRING = "Data Source={0}/AyudaDelta.sdf";   // como ConnStringSqlCe de la aplicación

        #endregion

        #region Propiedades

        internal string Raiz { get; private set; }
        internal string Aplicacion { get; private set; }
        internal string Datos { get; private set; }

        #endregion

        internal CarpetaPruebas()
        {
            Raiz = Path.Combine(Path.GetTempPath(), "AyudaDelta_" + Guid.NewGuid().ToString("N"));
            Aplicacion = Path.Combine(Raiz, "App");
            Datos = Path.Combine(Aplicacion, "Data");
            Directory.CreateDirectory(Datos);
        }

        #region Métodos

        /// <summary>
        /// Carpeta Data que se distribuye con la aplicación (FENLARO.Accidentes.AyudaDelta.Presentation)
        /// </summary>
        internal static string CarpetaDatosAplicacion()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "AyudaDelta.sln")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "FENLARO.Accidentes.AyudaDelta.Presentation", "Data");
        }

        /// <summary>
        /// Valor escalar de una consulta sobre la base de datos de la aplicación
        /// </summary>
        internal long Consultar(string sql)
        {
            using (SqliteConnection conexion = new SqliteConnection("Data Source=" + Path.Combine(Datos, "AyudaDelta.sdf") + ";Pooling=False"))
            using (SqliteCommand comando = new SqliteCommand(sql, conexion))
            {
                conexion.Open();
                return Convert.ToInt64(comando.ExecuteScalar());
            }
        }

        public void Dispose()
        {
            Directory.Delete(Raiz, true);
        }

        #endregion
    }
}
