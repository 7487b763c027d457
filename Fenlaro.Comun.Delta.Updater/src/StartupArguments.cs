using System.Collections.Generic;


using FENLARO.Comun.WPF.Extensions;
using Fenlaro.Comun.Delta.MVVM.Utilities;

using System.Text.RegularExpressions;

namespace Fenlaro.Comun.Delta.Updater {
    /// <summary>
    /// Clase que extrae los parámetros arrancada en la aplicación
    /// </summary>
    public class StartupArguments {
        // Expresión regular para detectar si existe un parámetro con el siguiente formato (-parametro[:valor])
        private const string REGEXPARAMETERRULE = @"(?<argname>[\-/]\w+)(?:\:(?<argvalue>.+)$|\:$|$)";

        /// <summary>
        /// Each argument is matched against the rule and the name keeps its leading "-" or "/" and
        /// its case, so "-fcp:Consulta" is stored as key "-fcp" with value "Consulta", and "-fcp"
        /// or "-fcp:" as "-fcp" with an empty value. An argument that does not match is stored
        /// under an empty key. A repeated name keeps the value of the last occurrence.
        /// </summary>
        private static Dictionary<string, string> ParseArguments(string[] args) {
            // Construir el diccionario de trabajo
            Dictionary<string, string> dReturn = new Dictionary<string, string>();
            // Si no hay parámetros, retornar el diccionario vacío
            if (args == null || args.Length == 0) return dReturn;
            // Cargar la regla de búsqueda
            string strRegExpRule = REGEXPARAMETERRULE;
            // Recorrer la colección de parámetros recibidos
            foreach (string strArg in args) {
                // Comparar contra la expresión regular
                Match mParameter = Regex.Match(strArg, strRegExpRule);
                // Extraer los valores encontrados a la colección a retornar
                dReturn[mParameter.Groups["argname"].Value] = mParameter.Groups["argvalue"].Value;
            }
            // Retornar la colección con los valores encontrados
            return dReturn;
        }
        /// <summary>
        /// Función que determina si se debe abrir la pantalla Splash de inicio
        /// </summary>
        /// <param name="args">Parámetros recibidos al iniciar la aplicación</param>
        public static bool HaveToShowSplash(string[] args) {
            // Obtener lo parámetros de arranque (si existen) en un Diccionario para reutilizar
            var dParameters = ParseArguments(args);
            // Si el diccionario está vacío, salir retornando verdadero porque se tiene que cargar la pantalla splash
            if (dParameters == null || dParameters.Count == 0) return true;

            // Si no... significa que existen parámetros de arranque, determinar el tipo de modo de navegación inicial
            // Si se inicializa con los parámetros Consulta (-fcp, -vm, -wpf) no se muestra pantalla Splash
            EnumModoNavegacion modoNavegacionInicial = EnumModoNavegacion.None;
            // Stays null when none of the three switches is present, and string.Compare then
            // matches no mode, so the mode is None and the splash is shown.
            string strModoNavegacion;
            // Priority order is -fcp, then -vm, then -wpf: the first switch present wins even with
            // an empty value, so "-fcp -vm:Consulta" still shows the splash. Lookup is
            // case-sensitive on the name and requires the "-" prefix, while the value is compared
            // ignoring case.
            if (!dParameters.TryGetValue("-fcp", out strModoNavegacion)
                && !dParameters.TryGetValue("-vm", out strModoNavegacion))
                dParameters.TryGetValue("-wpf", out strModoNavegacion);
            // Determinar el modo de navegación enviado
            if (string.Compare(strModoNavegacion, EnumModoNavegacion.Consulta.ToString(), true) == 0)
                modoNavegacionInicial = EnumModoNavegacion.Consulta;
            else if (string.Compare(strModoNavegacion, EnumModoNavegacion.Traer.ToString(), true) == 0)
                modoNavegacionInicial = EnumModoNavegacion.Traer;
            else if (string.Compare(strModoNavegacion, EnumModoNavegacion.Trabajo.ToString(), true) == 0)
                modoNavegacionInicial = EnumModoNavegacion.Trabajo;
            else
                modoNavegacionInicial = EnumModoNavegacion.None;

            // Retornar el valor de si se debe o no mostrar la pantalla de Splash
            return modoNavegacionInicial != EnumModoNavegacion.Consulta
                   && modoNavegacionInicial != EnumModoNavegacion.Traer;
        }
    }
}
