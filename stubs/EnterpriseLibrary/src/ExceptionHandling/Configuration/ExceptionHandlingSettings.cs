// Stand-in (stubs/EnterpriseLibrary): sustituto de la sección de configuración 'exceptionHandling' de Enterprise Library
// (no disponible en NuGet). Solo lo que usan el marco MVVM y su ExceptionManager.
namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration
{
    using System;
    using System.Collections.Specialized;
    using System.Configuration;

    #region Enumeraciones

    /// <summary>
    /// Acción tras tratar una excepción.
    /// </summary>
    public enum PostHandlingAction
    {
        None,
        NotifyRethrow,
        ThrowNewException
    }

    #endregion

    #region Sección

    /// <summary>
    /// Sección 'exceptionHandling': lista de políticas con sus tipos de excepción y manejadores.
    /// </summary>
    public class ExceptionHandlingSettings : ConfigurationSection
    {
        public const string SectionName = "exceptionHandling";

        [ConfigurationProperty("exceptionPolicies")]
        public NamedElementCollection<ExceptionPolicyData> ExceptionPolicies
        {
            get { return (NamedElementCollection<ExceptionPolicyData>)this["exceptionPolicies"]; }
        }
    }

    #endregion

    #region Elementos

    /// <summary>
    /// Elemento con nombre (clave de las colecciones).
    /// </summary>
    public class NamedConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)this["name"]; }
        }
    }

    /// <summary>
    /// Colección de elementos con nombre en el orden del fichero.
    /// </summary>
    public class NamedElementCollection<T> : ConfigurationElementCollection where T : NamedConfigurationElement, new()
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new T();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((T)element).Name;
        }

        public T Get(int index)
        {
            return (T)BaseGet(index);
        }

        public T Get(string name)
        {
            return (T)BaseGet(name);
        }
    }

    /// <summary>
    /// Política: tipos de excepción que trata.
    /// </summary>
    public class ExceptionPolicyData : NamedConfigurationElement
    {
        [ConfigurationProperty("exceptionTypes")]
        public NamedElementCollection<ExceptionTypeData> ExceptionTypes
        {
            get { return (NamedElementCollection<ExceptionTypeData>)this["exceptionTypes"]; }
        }
    }

    /// <summary>
    /// Tipo de excepción de una política: manejadores y acción posterior.
    /// </summary>
    public class ExceptionTypeData : NamedConfigurationElement
    {
        [ConfigurationProperty("type", IsRequired = true)]
        public string TypeName
        {
            get { return (string)this["type"]; }
        }

        [ConfigurationProperty("postHandlingAction", DefaultValue = PostHandlingAction.NotifyRethrow)]
        public PostHandlingAction PostHandlingAction
        {
            get { return (PostHandlingAction)this["postHandlingAction"]; }
        }

        [ConfigurationProperty("exceptionHandlers")]
        public NamedElementCollection<ExceptionHandlerData> ExceptionHandlers
        {
            get { return (NamedElementCollection<ExceptionHandlerData>)this["exceptionHandlers"]; }
        }

        /// <summary>
        /// Tipo .NET que nombra el elemento.
        /// </summary>
        public Type Type
        {
            get { return Type.GetType(TypeName, true); }
        }
    }

    /// <summary>
    /// Manejador de un tipo de excepción: su tipo y sus atributos propios.
    /// </summary>
    public class ExceptionHandlerData : NamedConfigurationElement
    {
        private readonly NameValueCollection atributos = new NameValueCollection();

        [ConfigurationProperty("type", IsRequired = true)]
        public string TypeName
        {
            get { return (string)this["type"]; }
        }

        /// <summary>
        /// Atributos del elemento que no son 'name' ni 'type' (título, fichero, categoría...).
        /// </summary>
        public NameValueCollection Attributes
        {
            get { return atributos; }
        }

        protected override bool OnDeserializeUnrecognizedAttribute(string name, string value)
        {
            atributos[name] = value;
            return true;
        }
    }

    #endregion
}
