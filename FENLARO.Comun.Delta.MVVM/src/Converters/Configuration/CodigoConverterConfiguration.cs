/*
 * Loads the CodigoConverter section once, in the static constructor, and exposes its entries as a
 * dictionary from key to Codigo for CodigoConverter to look up.
 */
using System;
using System.Configuration;
using System.Collections.Generic;




namespace Fenlaro.Comun.Delta.MVVM.Converters.Configuration
{
    public static class CodigoConverterConfiguration
    {
        #region Fields

        public static readonly Dictionary<string, Codigo> Codigos;

        #endregion

        #region Constructors

        static CodigoConverterConfiguration()
        {
            // If the section is absent GetSection returns null, so the next line throws inside the
            // type initializer and each later use of this class raises
            // TypeInitializationException.
            CodigoConverterSection section = (CodigoConverterSection)ConfigurationManager.GetSection(CodigoConverterSection.SectionName);
            Codigos = new Dictionary<string, Codigo>(section.Codigos.Count);

            foreach (CodigoElement element in section.Codigos)
            {
                Codigos.Add(
                    element.Key,
                    new Codigo()
                    {
                        Type = element.Type,
                        Format = element.Format,
                        FormatSeparator = element.FormatSeparator
                    }
                );
            }
        }

        #endregion
    }
}
