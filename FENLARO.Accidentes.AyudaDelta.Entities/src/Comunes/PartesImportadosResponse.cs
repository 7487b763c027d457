using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    /// <summary>
    /// Service response with the counts of reports imported correctly and incorrectly.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PartesImportadosResponse : ResponseBase
    {
        #region Fields

        private int correctos;
        private int incorrectos;

        #endregion

        #region Public Properties

        /// <summary>
        /// Número de partes importados correctamente.
        /// </summary>
        [DataMember]
        public int Correctos
        {
            get { return this.correctos; }
            set
            {
                if (value == this.correctos)
                {
                    return;
                }
                this.correctos = value;
            }
        }

        /// <summary>
        /// Número de partes importados incorrectamente.
        /// </summary>
        [DataMember]
        public int Incorrectos
        {
            // Marked DataMember, so Incorrectos crosses DataContract serialization together
            // with Correctos.
            get { return this.incorrectos; }
            set
            {
                if (value == this.incorrectos)
                {
                    return;
                }
                this.incorrectos = value;
            }
        }
        #endregion

    }
}
