/*
 * Identifies one accident relation by its part code, CCC, NAF, month and year, and carries its
 * list of injured workers. Each setter skips a value equal to the current one and raises a change
 * notification; only Mes and Anio also raise a validation notification. With no constructor, every
 * reference field and both nullable numbers start null, and CodParteSB starts at 0.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB
{
    [Serializable, DataContract]
    public class RelacionSBKey : EntityBase
    {


        long codParteSB;
        [DataMember]
        public long CodParteSB
        {
            get { return codParteSB; }
            set
            {
                if (value == codParteSB) return;
                codParteSB = value;
                RaisePropertyChanged("CodParteSB");
            }
        }

        CCC ccc;
        [DataMember]
        public CCC Ccc
        {
            get { return ccc; }
            set
            {
                if (value == ccc) return;
                ccc = value;
                RaisePropertyChanged("Ccc");
            }
        }

        NAFSS naff;
        [DataMember]
        public NAFSS Naff
        {
            get { return naff; }
            set
            {
                if (value == naff) return;
                naff = value;
                RaisePropertyChanged("Naff");
            }
        }

        int? mes;
        [DataMember]
        public int? Mes
        {
            get { return mes; }
            set
            {
                if (value == mes) return;
                mes = value;
                RaisePropertyChanged("Mes");
                RaiseValidarPropertyChanged("Mes");
            }
        }
        int? anio;
        [DataMember]
        public int? Anio
        {
            get { return anio; }
            set
            {
                if (value == anio) return;
                anio = value;
                RaisePropertyChanged("Anio");
                RaiseValidarPropertyChanged("Anio");
            }
        }
        /// <summary>
        /// This list is a data member and starts null, so it must be assigned before workers can be
        /// added.
        /// </summary>
        System.ComponentModel.BindingList<TrabajadorSB> accidentados;
        [DataMember]
        public System.ComponentModel.BindingList<TrabajadorSB> Accidentados
        {
            get {  return accidentados; }
            set
            {
                if (value == accidentados) return;
                accidentados = value;
                RaisePropertyChanged("Accidentados");
                
            }
        }



     
    }
}
