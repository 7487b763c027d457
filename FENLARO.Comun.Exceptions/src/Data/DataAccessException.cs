using System;

namespace FENLARO.Comun.Exceptions.Data
{
    /// <summary>
    /// Error de la capa de acceso a datos, con el identificador del mensaje que se muestra al usuario.
    /// </summary>
    [Serializable]
    public class DataAccessException : CommonException
    {
        public DataAccessException(string id, bool recuperable, string[] parametros, Exception inner)
            : base(id, recuperable, parametros, inner)
        {
        }
    }
}
