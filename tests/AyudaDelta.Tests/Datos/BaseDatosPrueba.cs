using System;
using System.Configuration;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;

namespace AyudaDelta.Tests.Datos
{
    /// <summary>
    /// Base de datos temporal de una prueba, creada con los .sql que se distribuyen en la carpeta Data
    /// de la aplicación (por orden de nombre, partidos por ';' como la creación del actualizador), y la
    /// fachada de datos sobre ella, obtenida como la obtiene App. Dispose borra la carpeta.
    /// </summary>
    public sealed class BaseDatosPrueba : IDisposable
    {
        #region Propiedades

        /// <summary>
        /// Carpeta temporal que hace de carpeta Data de la aplicación
        /// </summary>
        public string Carpeta { get; private set; }

        /// <summary>
        /// Fachada de datos sobre la base de datos, con RERaiseException a true
        /// </summary>
        public FachadaDatosRelacionalBase Fachada { get; private set; }

        #endregion Propiedades

        #region Constructor

        public BaseDatosPrueba()
        {
            this.Carpeta = Path.Combine(Path.GetTempPath(), "AyudaDelta_Datos_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.Carpeta);

            // Como App.xaml.cs: plantilla ConnStringSqlCe de App.config con {0} = carpeta Data
            string cadena = string.Format(ConfigurationManager.AppSettings["ConnStringSqlCe"], this.Carpeta);
            new SqlCeEngine(cadena).CreateDatabase();

            using (SqlCeConnection conexion = new SqlCeConnection(cadena))
            {
                conexion.Open();
                SqlCeTransaction transaccion = conexion.BeginTransaction(IsolationLevel.ReadCommitted);
                foreach (string fichero in Directory.GetFiles(Actualizador.CarpetaPruebas.CarpetaDatosAplicacion(), "*.sql").OrderBy(f => f, StringComparer.Ordinal))
                {
                    foreach (string sentencia in File.ReadAllText(fichero).Split(';'))
                    {
                        new SqlCeCommand(sentencia, conexion, transaccion).ExecuteNonQuery();
                    }
                }
                transaccion.Commit();
            }

            this.Fachada = FachadaDatosRelacionalFactory.GetInstance(DatabaseTypes.SqlServerCe, cadena, true);
        }

        #endregion Constructor

        #region Métodos

        public void Dispose()
        {
            Directory.Delete(this.Carpeta, true);
        }

        #endregion Métodos
    }
}
