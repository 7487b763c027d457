/*
 * Static helpers for the running application. They report the entry assembly's version, path and
 * product, derive the scenario/module name from the executable's name, and read the first
 * exception-handling policy from configuration. They also build the path of another application's
 * executable and show top-most Win32 error and warning boxes.
 */
namespace Fenlaro.Comun.Delta.MVVM.Utilities
{
	using System;
	using System.Configuration;
	using System.IO;
	using System.Runtime.InteropServices;

	using System.Reflection;
	using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration;

	/// <summary>
	/// The debugger steps over this class's members instead of into them.
	/// </summary>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	internal sealed class  ApplicationHelper
	{
        #region Variables privadas

        /// <summary>
        /// Filled on first use by AppAssembly and reused afterwards.
        /// </summary>
        private static Assembly assembly;

        #endregion

        #region Constructor

        static ApplicationHelper() 
		{
		    assembly = null;
        }
		
		#endregion

		#region Propiedades privadas

		private static Assembly AppAssembly 
		{
			get 
			{
                // The entry assembly is looked up once and cached in the static field.
                return assembly ?? (assembly = System.Reflection.Assembly.GetEntryAssembly());				
			}
		}

		#endregion

		#region Métodos estáticos internos

		internal static string GetAppVersion()
		{
            return ApplicationHelper.AppAssembly.GetName().Version.ToString(); ;
		}
		
		internal static string GetAppExe()
		{
            return ApplicationHelper.AppAssembly.Location;
		}

        internal static string GetEscenarioModulo()
        {
            const string startWith = @"FENLARO.";
            const string endWith   = @".Presentation.exe";
            // The full file path of the entry assembly, so the markers below are searched for in
            // the whole path.
            string aplicacion      = GetAppExe();
            
            /*Comprobaciones del nombre del assembly*/
            if (!aplicacion.StartsWith(startWith, StringComparison.InvariantCultureIgnoreCase) && !aplicacion.EndsWith(endWith, StringComparison.InvariantCultureIgnoreCase))
            {
                throw new ArgumentException(string.Format("El nombre del ensamblado debe tener el formato '{0}<ESCENARIO.MODULO>{1}'", startWith, endWith ));
            }
            // Example: for a path ending "\FENLARO.A.B.Presentation.exe", ini points just past
            // "FENLARO." and fin at ".Presentation.exe", so the result is "A.B".
            int ini       = aplicacion.IndexOf(startWith, StringComparison.InvariantCultureIgnoreCase) + startWith.Length;
            int fin       = aplicacion.IndexOf(endWith, StringComparison.InvariantCultureIgnoreCase);
            // A missing end marker gives fin = -1, and null is returned instead of an invalid
            // substring.
            if (ini < 0 || fin < 0) 
            {
                return null;
            }

            return aplicacion.Substring(ini, fin - ini);

        }

        internal static string GetAppProduct()
		{
            return GetAssemblyAttribute<AssemblyProductAttribute>(a => a.Product);
        }
		
		internal static string GetAssemblyAttribute<T>(Func<T, string> value) where T : Attribute
		{
            // Reads the attribute from the entry assembly. When the attribute is absent, the
            // selector is handed null.
            T attribute = (T)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(T));
			return value(attribute);
		}

		internal static string GetDefaultPolicyName() 
		{
			string policyName = string.Empty;
			ExceptionHandlingSettings section = 
				(ExceptionHandlingSettings)ConfigurationManager.GetSection("exceptionHandling");
			// Only the first configured policy is used. A missing section or an empty policy list
			// throws, and so does a first policy with no name.
			if( section != null && section.ExceptionPolicies != null && section.ExceptionPolicies.Count > 0 )
			{
				policyName = section.ExceptionPolicies.Get(0).Name;
				
				if( string.IsNullOrEmpty(policyName) )
				{
					throw new ConfigurationErrorsException(
						"No existe una 'Policy' definida para la sección 'exceptionHandling/exceptionPolicies'.");
				}
			}
			else
			{
			throw new ConfigurationErrorsException(
						"Sección 'exceptionHandling/exceptionPolicies' not definida.");
			}

			return policyName;
		}


        /// <summary>
        /// Devuelve la ruta completa al ejecutable que representa una aplicación.
        /// El formato del nombre del ejecutable debe ser 'FENLARO.[Oficio].[Subsitema].Presentation.EXE'
        /// </summary>
        /// <param name="rootPath">La ruta raíz de las aplicaciones.</param>
        /// <param name="aplicacionDestino">La aplicación destino de la navegación.</param>
        /// <returns>La ruta completa del ejecutable de la aplicación destino de la navegación.</returns>
        internal static string GetExeFullPath(string rootPath, string aplicacionDestino)
        {
            // Example: root "C:\Apps\{0}" with destination "A.B" gives
            // "C:\Apps\A.B\FENLARO.A.B.Presentation.EXE". A root without "{0}" is used unchanged,
            // and a null destination becomes an empty name.
            return Path.Combine(string.Format(rootPath, aplicacionDestino), string.Format("FENLARO.{0}.Presentation.EXE", (aplicacionDestino ?? string.Empty)));
        }

		#endregion

        private static void ShowTopMessageBox(string message, string title, uint icon)
        {
            // No owner window is given. The top-most and system-modal flags keep the box in front
            // of other windows.
            MessageBox(IntPtr.Zero, message, title, icon | MB_TOPMOST | MB_SYSTEMMODAL);
        }

        internal static void ShowTopErrorMessageBox(string message, string title)
        {
            ShowTopMessageBox(message, title, MB_ICON_ERROR);
        }

        internal static void ShowTopWarningMessageBox(string message, string title)
        {
            ShowTopMessageBox(message, title, MB_ICONEXCLAMATION);
        }

        [DllImport("user32.dll", EntryPoint = "MessageBox")]
        public static extern int MessageBox(IntPtr hWnd, String lpText, String lpCaption, uint uType);

        private const uint MB_ICON_ERROR = 0x00000010;
        private const uint MB_ICONEXCLAMATION = 0x00000030;
        private const uint MB_TOPMOST = 0x00040000;
        private const uint MB_SYSTEMMODAL = 0x00001000;
    }
}
