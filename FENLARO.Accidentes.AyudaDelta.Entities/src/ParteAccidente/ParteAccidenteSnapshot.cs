/*
 * Summary of an accident report for a company: its key, printed flag, state, name, CCC, accident
 * date, mutua and the remittance date, code and format. The constructor creates the key and the
 * CCC; the strings and nullable dates start null. Each setter skips a value equal to the stored
 * one and raises a change notification. GetValidationError handles the same lowercase names listed
 * in PropertyNames and reports no error for any of them.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente
{
    /// <summary>
    /// Representa un parte de accidente asociado a una empresa
    /// </summary> 
    [Serializable]
    [DataContract]
    public class ParteAccidenteSnapshot : EntityBase
    {
        public ParteAccidenteSnapshot()
            : base()
        {
            // Creating the key and CCC here means derived classes, such as the detail, start with
            // both non-null.
            this.claveAccidente = new ParteAccidenteKey();
            this.ccc = new Comunes.CCC();
        }

        #region Propiedades
        private ParteAccidenteKey claveAccidente;        
        private bool impreso;
        private string estado;
        private string nombre;
        private Comunes.CCC ccc;
        /// <summary>
        /// This nullable accident date is a separate field from ClaveAccidente.FechaAccidente, and
        /// no shown code keeps the two in step.
        /// </summary>
        private DateTime? fechaAccidente;
        private string mutua;
        private DateTime? fechaRemesa;
        private string codigoRemesa;
        private string formatoRemesa;

        [DataMember]
        public ParteAccidenteKey ClaveAccidente
        {
            get { return claveAccidente; }
            set
            {
                // A null key can be stored through this setter, which is why detail cloning checks
                // ClaveAccidente for null before reading it.
                if (value == this.claveAccidente) return;
                claveAccidente = value; RaisePropertyChanged("ClaveAccidente");
            }
        }
        [DataMember]
        public bool Impreso
        {
            get { return impreso; }
            set
            {
                if (value == this.impreso) return;
                impreso = value; RaisePropertyChanged("Impreso");
            }
        }

        [DataMember]
        public string Estado
        {
            get { return estado; }
            set
            {
                if (value == this.estado) return;
                estado = value; RaisePropertyChanged("Estado");
            }
        }

        [DataMember]
        public string Nombre
        {
            get { return nombre; }
            set
            {
                if (value == this.nombre) return;
                nombre = value; RaisePropertyChanged("Nombre");
            }
        }

        [DataMember]
        public Comunes.CCC Ccc
        {
            get { return ccc; }
            set
            {
                if (value == this.ccc) return;
                ccc = value; RaisePropertyChanged("Ccc");
            }
        }

        [DataMember]
        public DateTime? FechaAccidente
        {
            get { return fechaAccidente; }
            set
            {
                if (value == this.fechaAccidente) return;
                fechaAccidente = value; RaisePropertyChanged("FechaAccidente");
            }
        }

        [DataMember]
        public string Mutua
        {
            get { return mutua; }
            set
            {
                if (value == this.mutua) return;
                mutua = value; RaisePropertyChanged("Mutua");
            }
        }

        [DataMember]
        public DateTime? FechaRemesa
        {
            get { return fechaRemesa; }
            set
            {
                if (value == this.fechaRemesa) return;
                fechaRemesa = value; RaisePropertyChanged("FechaRemesa");
            }
        }

        [DataMember]
        public string CodigoRemesa
        {
            get { return codigoRemesa; }
            set
            {
                if (value == this.codigoRemesa) return;
                codigoRemesa = value; RaisePropertyChanged("CodigoRemesa");
            }
        }

        [DataMember]
        public string FormatoRemesa
        {
            get { return formatoRemesa; }
            set
            {
                if (value == this.formatoRemesa) return;
                formatoRemesa = value; RaisePropertyChanged("formatoRemesa");
            }
        }

        protected override IEnumerable<string> PropertyNames
        {
            get
            {
                // The ten entries are the lowercase field names, and they match the case labels in
                // GetValidationError one for one.
                return new string[]{
                    "claveAccidente",
                    "impreso",
                    "estado",
                    "nombre",
                    "ccc",
                    "fechaAccidente",
                    "mutua",
                    "fechaRemesa",
                    "codigoRemesa",
                    "formatoRemesa"
                };
            }
        }


        #endregion
        #region Miembros de EntityBase

        protected override string GetValidationError(string propertyName)
        {
            // Blank names return null; every other name, matched by the switch or not, reaches
            // string.Empty at the end.
            if (string.IsNullOrWhiteSpace(propertyName)) return null;
            switch (propertyName)
            {
                case "claveAccidente":
                    break;
                case "impreso":
                    break;
                case "estado":
                    break;
                case "nombre":
                    break;
                case "ccc":
                    break;
                case "fechaAccidente":
                    break;
                case "mutua":
                    break;
                case "fechaRemesa":
                    break;
                case "codigoRemesa":
                    break;
                case "formatoRemesa":
                    break;
            }
            // Every case above only breaks, so no property of this snapshot ever yields a
            // validation message here.
            return string.Empty;
        }        
        #endregion
    }
}
