// Sustituto (stand-in) de la clase License de Aspose.Words, producto de pago que no se puede
// obtener. No existe licencia ni se crea ninguna: SetLicense nunca la da por buena y siempre lanza,
// como hace el componente real cuando no encuentra o no puede verificar su fichero de licencia.
using System;
using System.IO;

namespace Aspose.Words
{
    /// <summary>
    /// Comprobación de licencia del componente. Siempre rechaza.
    /// </summary>
    public class License
    {
        #region Métodos Públicos

        /// <summary>
        /// Busca el fichero de licencia en la ruta indicada y en la carpeta del programa. Si no lo
        /// encuentra lanza; si lo encuentra tampoco puede verificar su firma y lanza igualmente.
        /// </summary>
        public void SetLicense(string licenseName)
        {
            string ruta = Path.Combine(AppContext.BaseDirectory, licenseName ?? string.Empty);
            if (string.IsNullOrEmpty(licenseName) || (!File.Exists(licenseName) && !File.Exists(ruta)))
                throw new InvalidOperationException("Cannot find license '" + licenseName + "'.");
            throw new InvalidOperationException("The license '" + licenseName + "' cannot be verified.");
        }

        #endregion
    }
}
