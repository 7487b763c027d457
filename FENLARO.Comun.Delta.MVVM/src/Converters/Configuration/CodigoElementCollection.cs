/*
 * Holds the CodigoElement entries of the codigos collection and lets them be found by position or
 * by their key attribute. CreateNewElement and GetElementKey are the hooks the configuration
 * system calls while loading each child element.
 */
using System.Configuration;




namespace Fenlaro.Comun.Delta.MVVM.Converters.Configuration
{
    /// <summary>
    /// Colección de elementos de configuración
    /// </summary>
    [ConfigurationCollectionAttribute(typeof(CodigoElement),
                                      CollectionType = ConfigurationElementCollectionType.BasicMap,
                                      AddItemName = CodigoElement.ElementName)]
    public class CodigoElementCollection : ConfigurationElementCollection
    {
        #region Fields

        internal const string CollectionName = "codigos";

        /// <summary>
        /// Left empty: the collection element carries no attributes of its own, only children.
        /// </summary>
        private static ConfigurationPropertyCollection properties;

        #endregion

        #region Constructors

        static CodigoElementCollection()
        {
            properties = new ConfigurationPropertyCollection();
        }

        #endregion

        #region Propiedades

        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                return properties;
            }
        }

        /// <summary>
        /// This override, returning AddRemoveClearMap, is the collection type the runtime uses, so
        /// besides codigo entries the file may also contain remove and clear elements.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.AddRemoveClearMap;
            }
        }

        public new CodigoElement this[int index]
        {
            get
            {
                return (CodigoElement)BaseGet(index);
            }
        }

        /// <summary>
        /// Returns null when no entry has this key.
        /// </summary>
        public new CodigoElement this[string key]
        {
            get
            {
                return (CodigoElement)BaseGet(key);
            }
        }

        #endregion

        #region Metodos

        protected override ConfigurationElement CreateNewElement()
        {
            return new CodigoElement();
        }

        /// <summary>
        /// The Key attribute identifies each entry; it is what this[string] matches against.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((CodigoElement)element).Key;
        }

        #endregion
    }
}
