/*
 * Holds four serializable values: a type as text, a filter, a code and a modification timestamp.
 * Each setter ignores an unchanged value and otherwise calls RaisePropertyChanged from
 * EntityBaseSimple. Unlike CodigoDescripcionDetail, the type is a plain string, no validation
 * notification is raised, and Codigo is stored exactly as given, with no zero padding and no
 * comparison that ignores zeros.
 */
using System;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;

namespace FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion
{
    [Serializable, DataContract]
    public class CodigoDescripcionKey : EntityBaseSimple
    {
        private string tipo;
        [DataMember]
        public string Tipo
        {
            get
            {
                return tipo;
            }
            set
            {
                if (value == tipo) return;
                tipo = value;
                RaisePropertyChanged("Tipo");
            }
        }

        private string filtro;

        [DataMember]
        public string Filtro
        {
            get
            {
                return filtro;
            }
            set
            {
                if (value == filtro) return;
                filtro = value;
                RaisePropertyChanged("Filtro");
            }
        }

        private string codigo;
        [DataMember]
        public string Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                // Plain string equality applies, so "7" and "007" count as different codes and the
                // change is raised.
                if (value == codigo) return;
                codigo = value;
                RaisePropertyChanged("Codigo");
            }
        }

        private DateTime? fechaModificacion;
        [DataMember]
        public DateTime? FechaModificacion
        {
            get
            {
                return fechaModificacion;
            }
            set
            {
                if (value == fechaModificacion) return;
                fechaModificacion = value;
                RaisePropertyChanged("FechaModificacion");
            }
        }
    }
}
