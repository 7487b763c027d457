/*
 * Plain copy of one configuration entry: type name to create, separator, and delimited property
 * names.
 */
#region

using System;

#endregion

namespace Fenlaro.Comun.Delta.MVVM.Converters.Configuration
{
    public class Codigo
    {
        public string Type { get; set; }

        public string FormatSeparator { get; set; }

        public string Format { get; set; }
    }
}
