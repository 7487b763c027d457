// Sustituto (stand-in) de la clase License de Aspose.Cells, producto de pago que no se puede
// obtener. No existe licencia ni se crea ninguna: SetLicense nunca la da por buena y siempre lanza,
// como hace el componente real cuando no encuentra o no puede verificar su fichero de licencia.
namespace Aspose.Cells
{
    /// <summary>
    /// Comprobación de licencia del componente. Siempre rechaza.
    /// </summary>
    public class License
    {
        #region Métodos Públicos

        /// <summary>
        /// La misma comprobación que la de Aspose.Words (las dos leen Aspose.Total.lic): siempre lanza.
        /// </summary>
        public void SetLicense(string licenseName)
        {
            new Aspose.Words.License().SetLicense(licenseName);
        }

        #endregion
    }
}
