/*
 * Describes one codigo entry of the CodigoConverter configuration with four string attributes:
 * key, type, formatSeparator and format. The attribute set is built in code: the static
 * constructor creates one ConfigurationProperty per attribute, the Properties override hands that
 * shared collection to the configuration system, and each getter reads its value back through the
 * base indexer. Example entry: <codigo key="x" type="..." formatSeparator="-"
 * format="Serie-Numero" />.
 */
using System;
using System.Configuration;




namespace Fenlaro.Comun.Delta.MVVM.Converters.Configuration
{
    /// <summary>
    /// Elemento de configuración individual
    /// </summary>
    public class CodigoElement : ConfigurationElement
    {
        #region Fields

        /// <summary>
        /// Used as AddItemName by CodigoElementCollection, so entries in the file are written as
        /// codigo elements.
        /// </summary>
        internal const string ElementName = "codigo";
        private const string KEY = "key";
        private const string TYPE = "type";
        private const string FORMATSEPARATOR = "formatSeparator";
        private const string FORMAT = "format";

        private static ConfigurationProperty key;
        private static ConfigurationProperty type;
        private static ConfigurationProperty formatSeparator;
        private static ConfigurationProperty format;

        private static ConfigurationPropertyCollection properties;

        #endregion

        #region Constructors

        /// <summary>
        /// Runs once per type; type, formatSeparator and format are IsRequired, so an entry missing
        /// one fails when the section loads, while key is marked as the identifying key.
        /// </summary>
        static CodigoElement()
        {
            key = new ConfigurationProperty(KEY, typeof(string), null, ConfigurationPropertyOptions.IsKey);
            type = new ConfigurationProperty(TYPE, typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            formatSeparator = new ConfigurationProperty(FORMATSEPARATOR, typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            format = new ConfigurationProperty(FORMAT, typeof(string), null, ConfigurationPropertyOptions.IsRequired);

            properties = new ConfigurationPropertyCollection();
            properties.Add(key);
            properties.Add(type);
            properties.Add(formatSeparator);
            properties.Add(format);
        }

        #endregion

        #region Propiedades

        [ConfigurationProperty(KEY, IsRequired = true, IsKey = true)]
        public string Key
        {
            get
            {
                return (string)base[key];
            }
        }

        [ConfigurationProperty(TYPE, IsRequired = true)]
        public string Type
        {
            get
            {
                return (string)base[type];
            }
        }

        [ConfigurationProperty(FORMATSEPARATOR, IsRequired = true)]
        public string FormatSeparator
        {
            get
            {
                return (string)base[formatSeparator];
            }
        }

        [ConfigurationProperty(FORMAT, IsRequired = true)]
        public string Format
        {
            get
            {
                // Indexes by the attribute name instead of the static property object; both
                // resolve to the same format value.
                return (string)base[FORMAT];
            }
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                return properties;
            }
        }

        #endregion
    }
}
