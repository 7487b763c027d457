using System;
using FENLARO.Arq.Exceptions;

namespace FENLARO.Comun.Exceptions
{
    /// <summary>
    /// Excepción con identificador de mensaje de usuario, base de las excepciones de datos y de negocio.
    /// </summary>
    [Serializable]
    public abstract class CommonException : BaseException, ICommonException
    {
        #region Constructores

        protected CommonException(string id, bool recuperable, string[] parametros, Exception inner)
            : base(id, inner)
        {
            ID = id;
            EsRecuperable = recuperable;
            MessageParams = parametros ?? new string[0];
        }

        #endregion

        #region ICommonException

        public string ID { get; private set; }

        public string[] MessageParams { get; private set; }

        public bool EsRecuperable { get; private set; }

        #endregion
    }
}
