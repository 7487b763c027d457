/*
 * Holds four serializable search values: a type as text, a description, a filter and a validity
 * date. Each setter returns early on an unchanged value and otherwise calls RaisePropertyChanged,
 * inherited from EntityBaseSimple. No validation notification or padding is involved, and every
 * value, null included, is stored as given.
 */
using System;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;

namespace FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion
{
    [Serializable, DataContract]
    public class CodigoDescripcionQuery : EntityBaseSimple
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

        private string descripcion;

        [DataMember]
        public string Descripcion
        {
            get
            {
                return descripcion;
            }
            set
            {
                if (value == descripcion) return;
                descripcion = value;
                RaisePropertyChanged("Descripcion");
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

        private DateTime? fechaValidez;

        [DataMember]
        public DateTime? FechaValidez
        {
            get
            {
                return fechaValidez;
            }
            set
            {
                // Nullable DateTime equality treats two nulls as equal and compares non-null
                // values exactly, time of day included, so the same date with a different time
                // raises a change.
                if (value == fechaValidez) return;
                fechaValidez = value;
                RaisePropertyChanged("FechaValidez");
            }
        }
    }
}
