namespace FENLARO.Arq.Exceptions
{
    /// <summary>
    /// Datos comunes de las excepciones de la arquitectura: identificador del mensaje de usuario,
    /// sus parámetros y si el error permite continuar.
    /// </summary>
    public interface ICommonException
    {
        #region Propiedades

        /// <summary>Identificador del mensaje en el catálogo de MensajesUsuario.</summary>
        string ID { get; }

        /// <summary>Valores que sustituyen a %p0..%pN en el mensaje.</summary>
        string[] MessageParams { get; }

        /// <summary>Indica si la aplicación puede continuar tras el error.</summary>
        bool EsRecuperable { get; }

        #endregion
    }
}
