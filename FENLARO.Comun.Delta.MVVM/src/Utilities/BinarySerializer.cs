#region Usings

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

#endregion

namespace Fenlaro.Comun.Delta.MVVM.Utilities
{
    /// <remarks>
    /// Creado : 10/06/2013
    /// </remarks>
    public class  BinarySerializer
    {
        #region Ciclo de vida

        #region Constructores
        #endregion

        #region Finalizador
        #endregion

        #endregion

        #region Métodos estáticos internos
        /// <summary>
        /// Deserializa un fichero binario y lo convierte en tipo Object.
        /// </summary>
        /// <param name="ms">Contenido del fichero en memoria.</param>
        /// <returns>Objeto del responso del servicio.</returns>
        static internal object ByteArrayToObject(MemoryStream ms)
        {
            // A null stream yields null. Reading starts at the stream's current position, so the
            // caller must rewind it after writing.
            object obj = null;
            if (ms != null)
            {
                BinaryFormatter bf = new BinaryFormatter();
                obj = bf.Deserialize(ms);
            }

            return obj;
        }
        /// <summary>
        /// Serializa un objeto en un fichero binario.
        /// </summary>
        /// <param name="obj">Objeto a serializar.</param>
        /// <returns>Contenido del fichero binario.</returns>
        static internal byte[] ObjectToByteArray(object obj)
        {
            // Null input gives null, not an empty array, so callers must check for null.
            if (obj == null)
            {
                return null;
            }

            byte[] bytes = null;

            BinaryFormatter bf = new BinaryFormatter();

            using (MemoryStream ms = new MemoryStream())
            {
                bf.Serialize(ms, obj);
                // ToArray copies the whole buffer regardless of position. It must run before the
                // using block disposes the stream.
                bytes = ms.ToArray();
            }

            return bytes;
        }

        #endregion
    }
}
