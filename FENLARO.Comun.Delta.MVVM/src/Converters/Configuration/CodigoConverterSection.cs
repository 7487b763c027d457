/*
 * Binds the CodigoConverter configuration section to its required codigos collection of entries.
 */
using System.Configuration;




namespace Fenlaro.Comun.Delta.MVVM.Converters.Configuration
{
    public class CodigoConverterSection : ConfigurationSection
    {
        #region Fields

        /// <summary>
        /// Name passed to ConfigurationManager.GetSection; the configuration file must register the
        /// section under it.
        /// </summary>
        public static readonly string SectionName = "CodigoConverter";

        #endregion

        #region Propiedades

        [ConfigurationProperty("codigos", IsRequired = true)]
        public CodigoElementCollection Codigos
        {
            get
            {
                return (CodigoElementCollection)this["codigos"];
            }
        }

        #endregion
    }
}
