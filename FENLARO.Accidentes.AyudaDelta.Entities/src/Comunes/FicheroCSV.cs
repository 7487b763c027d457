/*
 * Extends FicheroBase with the file's text held in a StringBuilder. The constructor creates the
 * builder empty, and its DataContract property notifies only when a different builder instance is
 * assigned.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    [Serializable]
    [DataContract]
    public class FicheroCSV : FicheroBase
    {
        #region Constructores

        public FicheroCSV()
        {
            this.contenido = new StringBuilder();
        }

        #endregion

        #region Private Fields

        private StringBuilder contenido;

        #endregion

        #region Public Properties

        [DataMember]
        public StringBuilder Contenido
        {
            get { return this.contenido; }
            set
            {
                // Appending to the existing builder changes the text without passing through this
                // setter, so no notification follows.
                if (ReferenceEquals(value, this.contenido))
                {
                    return;
                }

                this.contenido = value;
                RaisePropertyChanged("Contenido");
            }
        }
        #endregion


    }
}
