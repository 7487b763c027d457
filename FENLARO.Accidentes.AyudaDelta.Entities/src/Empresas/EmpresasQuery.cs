/*
 * Carries company search criteria, a razón social and a CCC, on the simpler EntityBaseSimple base,
 * raising change notifications but no validation ones. The constructor leaves Ccc unset, so it
 * stays null until assigned, unlike in EmpresasSnapshot.
 */
using System;
using System.Runtime.Serialization;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Empresas
{
    [Serializable]
    [DataContract]
    public class EmpresasQuery : EntityBaseSimple
    {
        /// <summary>
        /// Raza social de la empresa
        /// </summary>
         private string razonSocial;
        [DataMember]

        public string RazonSocial  
        {
            get { return razonSocial; }
            set
            {
                // A same-value assignment returns early; string == compares contents, so an equal
                // string raises nothing.
                if( value == razonSocial) return;
                razonSocial = value;
                RaisePropertyChanged("RazonSocial");                
            }
        }
    
       /// <summary>
         /// CCC de la empresa
        /// </summary>
         private CCC ccc; 
        [DataMember]
        
        public CCC Ccc
        {
            get { return ccc; }
            set
            {
                // This is a reference comparison unless CCC overloads ==, so a different CCC
                // instance always counts as a change.
                if (value == ccc) return;
                ccc = value;
                RaisePropertyChanged("Ccc");}
        }
        /// <summary>
        /// Inicializar nueva Instancia de EmpresasQuery
        /// </summary>
        public EmpresasQuery()
        {

        }
    }

}
