/*
 * Deep-copies any serializable object graph by writing it to an in-memory binary stream and
 * reading it back.
 */
#region Usings

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

#endregion

namespace Fenlaro.Comun.Delta.MVVM.Model
{
    /// <remarks>
    /// Creado : 23/07/2013 11:00:00
    /// </remarks>
    public static class  ModelUtilities
    {
        #region Ciclo de vida

        #region Constructores

        #endregion

        #region Finalizador

        #endregion

        #endregion

        #region Propiedades

        #endregion

        #region Eventos

        #endregion

        #region Delegados

        #endregion

        #region Métodos públicos

        #endregion

        #region Métodos privados

        #endregion

        #region Métodos protegidos

        #endregion

        #region Manejadores de eventos

        #endregion

        #region Métodos estáticos públicos
        /// <summary>
        /// Every object reachable from realObject must be serializable or the formatter throws;
        /// fields marked NonSerialized, such as ModelBase's event, come back at their default
        /// value.
        /// </summary>
        public static T Clone<T>(T realObject)
        {
            using (Stream stream = new MemoryStream())
            {
                BinaryFormatter serializer = new BinaryFormatter();
                serializer.Serialize(stream, realObject);
                // Serialize leaves the position at the end of the stream, so it is rewound before
                // reading back.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.Deserialize(stream);
            }
        }
        #endregion

        #region Métodos estáticos protegidos

        #endregion

        #region Métodos estáticos privados

        #endregion

    }
}
