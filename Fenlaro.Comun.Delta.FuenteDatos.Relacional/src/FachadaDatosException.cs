using System;

namespace Fenlaro.Comun.Delta.FuenteDatos.Relacional
{
    /// <summary>
    /// Error del acceso a la fuente de datos. Envuelve cualquier error del proveedor; el texto es
    /// el del error original.
    /// </summary>
    [Serializable]
    public class FachadaDatosException : Exception
    {
        #region Constructores

        public FachadaDatosException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
