/*
 * Describes a file by its code, path, file names, format and report type, the keys of the accident
 * reports and relations it contains, and its content wrapped in a FileDataContract. The
 * constructor fills both key lists and the contract. Every setter returns early on an unchanged
 * value and otherwise raises RaisePropertyChanged with the property's name.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;

    [Serializable]
    [DataContract]
    public class FicheroBase : EntityBase
    {
        #region Public Constructors
        
        /// <summary>
        /// Gives a new instance empty lists and an empty contract, so callers can add keys or set
        /// file data without null checks. DataContract deserialization does not run this
        /// constructor, so those members then hold whatever was serialized.
        /// </summary>
        public FicheroBase()
        {
            this.lstRelaciones = new BindingList<RelacionSBKey>();
            this.lstPartes = new BindingList<ParteAccidenteKey>();
            this.contract = new FileDataContract();
        }
        #endregion
        #region Private Fields

        private TipoParte tipoParte;

        /// <summary>
        /// Because this is a BindingList, adding or removing items raises the list's own
        /// ListChanged events; those changes never pass through the ListaPartes setter.
        /// </summary>
        private BindingList<ParteAccidenteKey> lstPartes;

        private BindingList<RelacionSBKey> lstRelaciones;

        private FileDataContract contract;
        /// <summary>
        /// A long compared by value, so setting 0 on a new instance raises no notification.
        /// </summary>
        private long codigo;

        private string ruta;

        private string nombreFichero;

        private string nombreFicheroUsuario;

        private string formato;

        #endregion

        #region Public Properties
        
        #region Listas
        /// <summary>
        /// Obtiene o establece las claves de los partes del fichero
        /// </summary>
        [DataMember]
        public BindingList<ParteAccidenteKey> ListaPartes
        {
            get { return this.lstPartes; }
            set
            {
                // Compares by reference: assigning another list with the same keys still replaces
                // it and notifies, and assigning null is accepted and leaves ListaPartes null.
                if (ReferenceEquals(value, this.lstPartes))
                {
                    return;
                }

                this.lstPartes = value;
                RaisePropertyChanged("ListaPartes");
            }
        }

        /// <summary>
        /// Obtiene o establece las claves de las relaciones del fichero
        /// </summary>
        [DataMember]
        public BindingList<RelacionSBKey> ListaRelaciones
        {
            get { return this.lstRelaciones; }
            set
            {
                // Same reference rule as ListaPartes; null is accepted.
                if (ReferenceEquals(value, this.lstRelaciones))
                {
                    return;
                }

                this.lstRelaciones = value;
                RaisePropertyChanged("ListaRelaciones");
            }
        }
        #endregion

        /// <summary>
        /// Obtiene o establece el tipo de parte del fichero
        /// </summary>
        [DataMember]
        public TipoParte TipoParte
        {
            get { return this.tipoParte; }
            set
            {
                // Enum comparison by value; setting the current TipoParte again does nothing.
                if (value == this.tipoParte)
                {
                    return;
                }

                this.tipoParte = value;
                RaisePropertyChanged("TipoParte");
            }
        }

        [DataMember]
        public FileDataContract Contract
        {
            get { return this.contract; }
            set
            {
                // Replacing the contract swaps the whole file payload object; null is accepted
                // here and replaces the constructor's default.
                if (ReferenceEquals(value, this.contract))
                {
                    return;
                }

                this.contract = value;
                RaisePropertyChanged("Contract");
            }
        }

        [DataMember]
        public long Codigo
        {
            get { return this.codigo; }
            set
            {
                if (value == this.codigo)
                {
                    return;
                }

                this.codigo = value;
                RaisePropertyChanged("Codigo");
            }
        }

        [DataMember]
        public string Ruta
        {
            get { return this.ruta; }
            set
            {
                // String comparison by value, so a new string with the same characters as the
                // current path raises nothing.
                if (value == this.ruta)
                {
                    return;
                }

                this.ruta = value;
                RaisePropertyChanged("Ruta");
            }
        }

        [DataMember]
        public string NombreFichero
        {
            get { return this.nombreFichero; }
            set
            {
                if (value == this.nombreFichero)
                {
                    return;
                }

                this.nombreFichero = value;
                RaisePropertyChanged("NombreFichero");
            }
        }

        /// <summary>
        /// Unlike its neighbours, this property has no DataMember, so DataContract serialization
        /// does not carry it.
        /// </summary>
        public string NombreFicheroUsuario
        {
            get { return this.nombreFicheroUsuario; }
            set
            {
                if (value == this.nombreFicheroUsuario)
                {
                    return;
                }

                this.nombreFicheroUsuario = value;
                RaisePropertyChanged("NombreFicheroUsuario");
            }
        }

        [DataMember]
        public string Formato
        {
            get { return this.formato; }
            set
            {
                if (value == this.formato)
                {
                    return;
                }

                this.formato = value;
                RaisePropertyChanged("Formato");
            }
        }
        #endregion



    }
}
