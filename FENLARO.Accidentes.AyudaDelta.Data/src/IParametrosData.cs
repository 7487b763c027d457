using System.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    /// <summary>
    /// Contrato de acceso a los parámetros de la aplicación, guardados en una sola fila.
    /// </summary>
    public interface IParametrosData
    {
        #region Métodos

        /// <summary>
        /// Obtiene la fila de parámetros, o null si aún no hay ninguna
        /// </summary>
        DataRow ObtenerParametros();

        /// <summary>
        /// Modifica la fila de parámetros
        /// </summary>
        int ModificarParametros(double? maxbasereg, string mutua, string cat365, string tipoempresa, string tipoipfempresa, string claveipfempresa,
                                string tipoipfcat365, string claveipfcat365, string tipoipfmutua, string claveipfmutua);

        /// <summary>
        /// Crea la fila de parámetros
        /// </summary>
        int CrearParametros(double? maxbasereg, string mutua, string cat365, string tipoempresa, string tipoipfempresa, string claveipfempresa,
                            string tipoipfcat365, string claveipfcat365, string tipoipfmutua, string claveipfmutua);

        #endregion Métodos
    }
}
