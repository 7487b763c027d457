/*
 * Holds the values that identify one accident report: the worker's IPF, the centre's CCC, the
 * sick-leave and accident dates, ActeReca and the report code. Each setter ignores a value equal
 * to the stored one and otherwise raises a change notification under the property's own name. The
 * class takes part in EntityBase validation through PropertyNames and GetValidationError. The
 * shown validation never reports an error.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente
{
    /// <summary>
    /// Clase que representa la clave de un parte de accidente
    /// </summary> 
    [Serializable]
    [DataContract]
    public class ParteAccidenteKey : EntityBase
    {
        private Comunes.IPF ipf;
       
        /// <summary>
        /// Unlike ipf, ccc is not created by the constructor, so Ccc stays null until it is
        /// assigned.
        /// </summary>
        private Comunes.CCC ccc;
        /// <summary>
        /// Both dates are non-nullable, so an unset date reads as default(DateTime), not as null.
        /// </summary>
        private DateTime fechaBaja;
        private DateTime fechaAccidente;       
        private string acteReca;
        private long codParte;

        /// <summary>
        /// IPF del Trabajador
        /// </summary> 
        [DataMember]
        public Comunes.IPF Ipf
        {
            get { return ipf; }
            set
            {
                // Equality here uses ==. For the string ActeReca this compares text, so assigning
                // an equal string raises no notification.
                if (value == this.ipf) return;
                ipf = value; RaisePropertyChanged("Ipf");
            }
        }

        /// <summary>
        /// CCC del Centro
        /// </summary> 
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

        /// <summary>
        /// Fecha de baja médica del trabajador
        /// </summary> 
        [DataMember]
        public DateTime FechaBaja
        {
            get { return fechaBaja; }
            set
            {
                if (value == this.fechaBaja) return;
                fechaBaja = value; RaisePropertyChanged("FechaBaja");
            }
        }

        /// <summary>
        /// Fecha del accidente
        /// </summary> 
        [DataMember]
        public DateTime FechaAccidente
        {
            get { return fechaAccidente; }
            set
            {
                if (value == this.fechaAccidente) return;
                fechaAccidente = value; RaisePropertyChanged("FechaAccidente");
            }
        }

        /// <summary>
        /// ActeReca del parte de accidente
        /// </summary> 
        [DataMember]
        public string ActeReca
        {
            get { return acteReca; }
            set
            {
                if (value == this.acteReca) return;
                acteReca = value; RaisePropertyChanged("ActeReca");
            }
        }

        /// <summary>
        /// Código del parte del parte de accidente
        /// </summary> 
        [DataMember]
        public long CodParte
        {
            get { return codParte; }
            set
            {
                if (value == this.codParte) return;
                codParte = value; RaisePropertyChanged("CodParte");
            }
        }

        //Constructor
        public ParteAccidenteKey()
            : base()
        {
            // Only the IPF is created here. Detail cloning writes straight into Ipf.TipoIPF and
            // Ipf.ClaveIPF and relies on this object existing.
            this.ipf = new Comunes.IPF();            
        }

        protected override IEnumerable<string> PropertyNames
        {
            // These six names match the exact names that the setters pass to RaisePropertyChanged.
            get { return new string[] { "Ipf", "Ccc", "FechaBaja", "FechaAccidente", "ActeReca", "CodParte" }; }
        }

        protected override string GetValidationError(string propertyName)
        {
            // A null, empty or whitespace name returns null rather than an empty string.
            if (string.IsNullOrWhiteSpace(propertyName)) return null;
            switch (propertyName)
            {
                case "Ipf":
                    break;
                case "Ccc":
                    break;
                case "FechaBaja":
                    break;
                case "FechaAccidente":
                    break;
                case "ActeReca":
                    break;
                case "CodParte":
                    break;
            }
            // Each case only breaks, so every non-blank name, listed or not, ends here with
            // string.Empty.
            return string.Empty;
        }
    }
}
