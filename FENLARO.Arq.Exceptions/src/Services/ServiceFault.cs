using System.Runtime.Serialization;

namespace FENLARO.Arq.Exceptions.Services
{
    /// <summary>Fallo genérico de un servicio (argumento de FaultException&lt;T&gt;).</summary>
    [DataContract]
    public class ServiceFault
    {
    }

    /// <summary>El servicio no respondió a tiempo.</summary>
    [DataContract]
    public class ServiceTimeoutFault : ServiceFault
    {
    }

    /// <summary>La operación del servicio fue cancelada.</summary>
    [DataContract]
    public class ServiceCancelationFault : ServiceFault
    {
    }
}
