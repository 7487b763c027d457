/*
 * Root exception of the architecture; both constructors pass the message, and optionally the inner
 * exception, straight to Exception.
 */
using System;

namespace FENLARO.Arq.Exceptions
{
    /// <summary>
    /// Excepción base de la arquitectura FENLARO.
    /// </summary>
    [Serializable]
    public class BaseException : Exception
    {
        #region Constructores

        public BaseException(string message)
            : base(message)
        {
        }

        public BaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        #endregion
    }
}
