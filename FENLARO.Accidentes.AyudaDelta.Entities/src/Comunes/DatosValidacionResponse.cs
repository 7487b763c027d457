/*
 * Carries a company detail and a description text as a serializable response built on
 * ResponseBase. Both properties are DataContract members, and their setters only store the value
 * without raising change notifications.
 */
using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;

    [Serializable]
    [DataContract]
    public class DatosValidacionResponse : ResponseBase
    {
        #region Fields

        private EmpresaDetail datosEmpresa;
        private string descripcion;

        #endregion

        #region Public Properties

        /// <summary>
        /// Obtiene o establece los datos de la empresa
        /// </summary>
        [DataMember]
        public EmpresaDetail DatosEmpresa
        {
            get { return this.datosEmpresa; }
            set
            {
                // Compares by reference, so assigning a different EmpresaDetail instance with
                // equal contents still replaces the stored one.
                if (ReferenceEquals(value, this.datosEmpresa))
                {
                    return;
                }
                this.datosEmpresa = value;
            }
        }

        /// <summary>
        /// Obtiene o establece la descripción.
        /// </summary>
        [DataMember]
        public string Descripcion
        {
            get { return this.descripcion; }
            set
            {
                // String equality is by value, so reassigning the same text does nothing.
                if (value == this.descripcion)
                {
                    return;
                }
                this.descripcion = value;
            }
        }
        #endregion
    }
}
