// Stand-in (stubs/EnterpriseLibrary): contrato de los manejadores de excepción de Enterprise Library.
namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    using System;

    /// <summary>
    /// Manejador de una política. Devuelve la excepción con la que sigue la cadena.
    /// Las clases que lo implementan tienen un constructor (NameValueCollection) con los atributos del elemento de configuración.
    /// </summary>
    public interface IExceptionHandler
    {
        Exception HandleException(Exception exception, Guid handlingInstanceId);
    }
}
