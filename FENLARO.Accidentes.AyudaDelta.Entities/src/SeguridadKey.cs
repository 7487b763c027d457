/*
 * Holds the user name that keys a security record. A change raises a change notification but no
 * validation notification.
 */
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities
{
    [Serializable, DataContract]
    public class SeguridadKey : EntityBaseSimple
    {
        string usuario;
        [DataMember]
        public string Usuario
        {
            get { return usuario; }
            set
            {
                if (value == usuario) return;
                usuario = value;
                RaisePropertyChanged("Usuario");
            }
        }


    }
}
