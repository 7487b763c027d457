using System;

namespace FENLARO.Comun.Exceptions.Business
{
    /// <summary>
    /// Error de la capa de negocio, con el identificador del mensaje que se muestra al usuario.
    /// </summary>
    [Serializable]
    public class BusinessException : CommonException
    {
        public BusinessException(string id, bool recuperable, string[] parametros, Exception inner)
            : base(id, recuperable, parametros, inner)
        {
        }
    }
}
