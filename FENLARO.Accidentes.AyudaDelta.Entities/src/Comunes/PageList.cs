using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    /// <summary>
    /// Muestra los resultados de la búsqueda en paginación.
    /// </summary>
    [Serializable]
    [DataContract(Name = "PageList{0}")]
    public class PageList<T>
    {
        #region Public Properties

        /// <summary>
        /// Obtiene o establece la página desde la que se mostraran los resultados.
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        /// <summary>
        /// Obtiene o establece el nº de páginas.
        /// </summary>
        [DataMember]
        public int TotalPages { get; set; }

        /// <summary>
        /// Obtiene o establece el nº de registros
        /// </summary>
        [DataMember]
        public int TotalRecords { get; set; }

        /// <summary>
        /// Obtiene o establece una colección de entidades del tipo de la entidad principal sobre la que se realiza la query.
        /// </summary>
        [DataMember]
        public T Value { get; set; }

        #endregion
    }
}
