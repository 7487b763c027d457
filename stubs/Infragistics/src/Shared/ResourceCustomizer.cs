// Stand-in (stubs/Infragistics): textos personalizables de los controles (sustituye a Infragistics.Shared.ResourceCustomizer).
namespace Infragistics.Shared
{
    using System.Collections.Generic;

    /// <summary>
    /// Tabla clave → texto que la aplicación rellena al arrancar y que los controles leen al mostrar sus textos.
    /// </summary>
    public class ResourceCustomizer
    {
        #region Campos

        private readonly Dictionary<string, string> textos = new Dictionary<string, string>();
        private readonly object bloqueo = new object();

        #endregion

        #region Métodos públicos

        public void SetCustomizedString(string name, string customizedValue)
        {
            lock (bloqueo)
            {
                textos[name] = customizedValue;
            }
        }

        /// <summary>
        /// Texto personalizado de la clave, o el texto por defecto del control.
        /// </summary>
        internal string GetString(string name, string valorPorDefecto)
        {
            lock (bloqueo)
            {
                string valor;
                return textos.TryGetValue(name, out valor) ? valor : valorPorDefecto;
            }
        }

        #endregion
    }
}
