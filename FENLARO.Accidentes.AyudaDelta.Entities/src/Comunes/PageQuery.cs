using System;
using System.Runtime.Serialization;

namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    /// <summary>
    /// Paginación para una query
    /// </summary>
    [Serializable]
    [DataContract(Name = "PageQuery{0}")]
    public class PageQuery<T>
    {
        /// <summary>
        /// Obtiene o establece la página de los resultados.
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        /// <summary>
        /// Obtiene o establece el nº de registros por página.
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }

        /// <summary>
        /// Obtiene o establece el valor del criterio de búsqueda.
        /// </summary>
        [DataMember]
        public T Value { get; set; }
    }

    /// <summary>
    /// Paginación para una query
    /// </summary>
    [Serializable]
    [DataContract]
    public class PageQuery
    {
        #region Public Properties

        /// <summary>
        /// Obtiene o establece la página de los resultados.
        /// </summary>
        [DataMember]
        public int Page { get; set; }

        /// <summary>
        /// Obtiene o establece el nº de registros por página.
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }
        
        #endregion


    }
}
