/*
 * Holds process-wide startup state for a WPF client in static fields and exposes it through
 * read-only properties. ProcessStartupArguments parses the command line into a case-insensitive
 * dictionary and turns the recognised switches into navigation type, mode, target application,
 * form, port and session id. NavigateToStartupWindow later reads that state to pick one action
 * from a caller-supplied dictionary, so the arguments must be processed before it is called.
 * Startup keeps the Application and sets the default element language plus Spanish texts for
 * several Infragistics control families. Release goes through a one-shot guard that disposes the
 * registered navigator at most once and swallows any failure.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Markup;
using System.Globalization;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;
using Fenlaro.Comun.Delta.MVVM.Navigation;
using Fenlaro.Comun.Delta.MVVM.Utilities;



namespace Fenlaro.Comun.Delta.MVVM
{
    using Infragistics.Shared;
    using Infragistics.Windows;
    using Infragistics.Windows.Reporting;
    using Infragistics.Windows.DataPresenter;
    using Infragistics.Windows.DataPresenter.Events;
    using Infragistics.Windows.Editors;
    /// <summary>
    /// This class will contain useful functionality on the application scope.
    /// </summary>
    public static class MVVMApplication
    {
        #region CONSTANTS

        /// <summary>
        /// Key of the fallback action that InternalNavigateToStartupWindow runs when application,
        /// form or session id is missing. A caller's dictionary must contain this key for that
        /// case, or the lookup throws KeyNotFoundException.
        /// </summary>
        public const string DefaultNavigationActionName = "Default";

        #endregion

        #region PRIVATE CONSTANT FIELDS

        /// <summary>
        /// Message of the ArgumentException thrown by setStartupArguments when /sesion is present
        /// but its value does not parse as a Guid.
        /// </summary>
        private const string MSG_NO_VALID_ARGUMENT = "Error al conectar con la aplicación WPF. Identificador de sesión/navegación no válido.";
        /// <summary>
        /// Format for the ArgumentOutOfRangeException raised when the composed
        /// "Aplicacion.Formulario" key has no action; {0} receives that composed key.
        /// </summary>
        private const string MSG_NAVEGATION_ACTION_UNAVAILABLE_FORMAT = "Acción de navegación '{0}' no disponible";

        #endregion

        #region PRIVATE STATIC FIELDS

        /// <summary>
        /// Set by Startup and kept for the lifetime of the process.
        /// </summary>
        static Application application;

        /// <summary>
        /// Filled from /aplicacion; together with formularioNET it forms the action key looked up
        /// at navigation time.
        /// </summary>
        static string aplicacionWPF;
        static string formularioNET;
        static string aplicacionFCP;
        static string aplicacionNET;
        /// <summary>
        /// Stays 0 unless /puerto supplies a number.
        /// </summary>
        static int puertoVM;
        static bool esConsultaFCP;
        static bool esConsultaVM;
        static bool fcpIsAlreadyReleased;
        static bool vmIsAlreadyReleased;
        /// <summary>
        /// One-shot guard for InternalReleaseResources; once true, every later release call returns
        /// without doing anything.
        /// </summary>
        static bool alreadyReleased;
        /// <summary>
        /// Stays null when the process starts without arguments, because ProcessStartupArguments
        /// only assigns it inside its non-empty branch.
        /// </summary>
        static Dictionary<string, string> argumentos;
        /// <summary>
        /// None until ProcessStartupArguments runs with at least one argument; after that
        /// setStartupArguments always leaves Consulta, Traer or Trabajo.
        /// </summary>
        static EnumModoNavegacion modoNavegacion = EnumModoNavegacion.None;
        /// <summary>
        /// Defaults to Wpf, so NavigateToStartupWindow takes the Wpf branch even when no -wpf
        /// switch was given.
        /// </summary>
        static EnumTipoNavegacion tipoNavegacion  = EnumTipoNavegacion.Wpf;
        /// <summary>
        /// Guid.Empty until a valid /sesion value is parsed; navigation to a specific form requires
        /// it to be non-empty.
        /// </summary>
        static Guid idNavegacion;

        #endregion

        #region PUBLIC STATIC PROPERTIES

        // Application Name to which the process will navigate.
        public static string AplicacionFCP
        {
            get { return aplicacionFCP; }
        }

        // Application Name to which the process will navigate.
        public static string AplicacionNET
        {
            // Comes from /parametros, upper-cased with the current culture, e.g.
            // "/parametros:ventas" gives "VENTAS".
            get { return aplicacionNET; }
        }

        // Application Name to which the process will navigate.
        public static string AplicacionWPF
        {
            // Comes from /aplicacion exactly as typed; blank or missing sends navigation to the
            // default action.
            get { return aplicacionWPF; }
        }

        // Form to which the process will navigate.
        public static string FormularioNET
        {
            // Comes from /formulario exactly as typed; blank or missing sends navigation to the
            // default action.
            get { return formularioNET; }
        }

        // Port to which the process will navigate.
        public static int PuertoVM
        {
            // Parsed from /puerto with Convert.ToInt32; 0 when the switch is absent.
            get { return puertoVM; }
        }

        // Navigation session identifier
        public static Guid NavigationId
        {
            // Guid.Empty unless /sesion carried a parsable Guid; an unparsable value throws during
            // argument processing instead of leaving this empty.
            get { return idNavegacion; }
        }

        // Navigation mode
        public static EnumModoNavegacion ModoNavegacion
        {
            // None before arguments are processed; setStartupArguments replaces None with Trabajo
            // when no -wpf value picked another mode.
            get { return modoNavegacion; }
        }

        // Type of navigation
        public static EnumTipoNavegacion TipoNavegacion
        {
            get { return tipoNavegacion; }
        }

        /// <summary>
        /// Internal flag that other code in the assembly can read and set; it is independent of the
        /// alreadyReleased guard used by InternalReleaseResources.
        /// </summary>
        internal static bool FcpIsAlreadyReleased
        {
            get
            {
                return fcpIsAlreadyReleased;
            }

            set
            {
                fcpIsAlreadyReleased = value;
            }
        }

        /// <summary>
        /// Internal flag with the same shape as FcpIsAlreadyReleased; nothing in this class reads
        /// it when releasing resources.
        /// </summary>
        internal static bool VmIsAlreadyReleased
        {
            get
            {
                return vmIsAlreadyReleased;
            }

            set
            {
                vmIsAlreadyReleased = value;
            }
        }

        // Dictionary of parameters read from the command line
        public static Dictionary<string, string> Argumentos
        {
            // Keys keep their leading dash or slash and are compared ignoring case, so
            // Argumentos["/APLICACION"] and Argumentos["/aplicacion"] return the same entry.
            get { return argumentos; }
        }

        #endregion

        /// <summary>
        /// Process command line arguments and set static variables
        /// </summary>
        /// <param name="startupEventArgs"></param>
        public static void ProcessStartupArguments(StartupEventArgs startupEventArgs)
        {
            // Get args from command line
            if (startupEventArgs.Args.Length > 0)
            {
                // Parse the passed arguments
                Dictionary<string, string> launchParams = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // Captures a name that starts with '-' or '/' followed by word characters, then an
                // optional ':' and the rest of the argument as value. Traces: "-wpf:Consulta"
                // gives name "-wpf" and value "Consulta"; "/aplicacion:A:B" gives value "A:B"
                // because ".+" is greedy; "/puerto" or "/puerto:" gives an empty value. An
                // argument without '-' or '/' does not match, and both groups read as empty
                // strings.
                string matchingRegex = "(?<argname>[\\-/]\\w+)(?:\\:(?<argvalue>.+)$|\\:$|$)";
                foreach (string arg in startupEventArgs.Args)
                {
                    Match match = Regex.Match(arg, matchingRegex);
                    // The indexer assigns instead of adding, so a repeated switch does not throw
                    // and the last occurrence wins, e.g. "/puerto:1 /puerto:2" keeps "2".
                    launchParams[match.Groups["argname"].Value] = match.Groups["argvalue"].Value;
                }

                // Runs before argumentos is assigned, so if parsing throws (bad /sesion Guid,
                // non-numeric /puerto) the argument dictionary from this call is never published.
                setStartupArguments(launchParams);

                // Published only after every switch was applied without error; Argumentos stays
                // null when there were no arguments.
                argumentos = launchParams;
            }
        }
        

        /// <summary>
        /// Stores the application and configures the Infragistics localization.
        /// </summary>
        /// <param name="application">The App that is starting.</param>
        public static void Startup(Application application)
        {
            // The fully qualified name is needed because the parameter shadows the static field of
            // the same name.
            MVVMApplication.application = application;

            // Called once at startup: the language metadata override inside it is registered for
            // FrameworkElement, and WPF rejects a second override for the same type with an
            // exception.
            configurarInfragistics(MVVMApplication.application);
        }

        /// <summary>
        /// Only acts for the Wpf type. With application, form and a non-empty session id all
        /// present it runs the action keyed "Aplicacion.Formulario"; otherwise it runs the action
        /// under DefaultNavigationActionName. Example: /aplicacion:Ventas /formulario:Pedidos with
        /// a valid /sesion runs navigationActions["Ventas.Pedidos"]. Key matching follows the
        /// comparer of the dictionary the caller built.
        /// </summary>
        static void InternalNavigateToStartupWindow(Dictionary<string, Action> navigationActions, object objConvivencia)
        {
            if (TipoNavegacion == EnumTipoNavegacion.Wpf)
            {
                // All three conditions are needed; a whitespace-only application or form name
                // counts as missing and falls back to the default action.
                if (!String.IsNullOrWhiteSpace(AplicacionWPF) &&
                    !String.IsNullOrWhiteSpace(FormularioNET) &&
                    Guid.Empty != NavigationId)
                {
                    // The caller's data is fetched by session id and application name from the
                    // INavigator resolved from the container. It is stored in DatoConvivencia only
                    // when the caller passed a non-null objConvivencia.
                    object datoConvivencia = MVVMContainer.Current.Resolve<INavigator>().GetDataFromCaller(NavigationId, AplicacionWPF);
                    
                    if (objConvivencia != null)
                    {
                        MVVMApplication.DatoConvivencia = datoConvivencia;
                    }

                    // Composes the lookup key with a dot separator, e.g. "Ventas" and "Pedidos"
                    // become "Ventas.Pedidos".
                    string actionFullName = string.Format("{0}.{1}", AplicacionWPF, FormularioNET);

                    if (navigationActions.ContainsKey(actionFullName))
                    {
                        navigationActions[actionFullName]();
                    }
                    else
                    {
                        // The parameter name passed is "navigationActions" and the message carries
                        // the composed key, so the failing key can be read from the exception
                        // text.
                        throw new ArgumentOutOfRangeException("navigationActions", string.Format(MSG_NAVEGATION_ACTION_UNAVAILABLE_FORMAT, actionFullName));
                    }
                }
                else
                {
                    // Uses the indexer directly, so a dictionary without the "Default" entry
                    // throws KeyNotFoundException here.
                    navigationActions[DefaultNavigationActionName]();
                }
            }
        }

        
        /// <summary>
        /// Public entry point; objConvivencia is optional and defaults to null, in which case any
        /// data fetched from the caller is not kept.
        /// </summary>
        public static void NavigateToStartupWindow(Dictionary<string, Action> navigationActions, object objConvivencia = null)
        {
            // Only the Wpf type dispatches; every other navigation type returns without running
            // any action.
            switch (MVVMApplication.TipoNavegacion)
            {
                case EnumTipoNavegacion.Wpf:
                    InternalNavigateToStartupWindow(navigationActions, objConvivencia);
                    break;
                default:
                    break;
            }
        }

        #region ERROR HANDLING

        /// <summary>
        /// Forwards every argument unchanged to ExceptionHandler.HandleException; variables is a
        /// params array, so callers may pass none, several, or an existing array.
        /// </summary>
        public static void HandleException(
            ExceptionManager exceptionManager,
            MensajesUsuario mensajesUsuario,
            Exception exceptionToHandle,
            string policyName,
            string caption,
            string id,
            params string[] variables)
        {
            ExceptionHandler.HandleException(exceptionManager, mensajesUsuario, exceptionToHandle, policyName, caption, id, variables);
        }                

        #endregion

        #region DEINITIALIZATION

        /// <summary>
        /// Shares the one-shot guard with ReleaseResources, so whichever of the two runs first does
        /// the work and the other returns immediately.
        /// </summary>
        public static void ReleaseResourcesOnException()
        {
            InternalReleaseResources(true);
        }

        /// <summary>
        /// Safe to call repeatedly from shutdown paths; after the first call the guard makes every
        /// later call return at once.
        /// </summary>
        public static void ReleaseResources()
        {
            InternalReleaseResources(false);
        }

        /// <summary>
        /// The guard is set in finally, so even when Dispose throws the release counts as done and
        /// is never retried. Failures are swallowed by the empty catch, so a release problem cannot
        /// break shutdown or mask the exception that triggered ReleaseResourcesOnException.
        /// </summary>
        private static void InternalReleaseResources(bool onException)
        {
            if (!alreadyReleased)
            {
                try
                {
                    if (MVVMApplication.TipoNavegacion == EnumTipoNavegacion.Wpf)
                    {
                        // Checks registration first so that a process that never registered
                        // INavigator does not make Resolve fail; only a registered navigator is
                        // disposed.
                        if(MVVMContainer.Current.IsRegistered<INavigator>())
                            MVVMContainer.Current.Resolve<INavigator>().Dispose();
                    }
                }
                catch
                {                    
                }
                finally
                {
                    alreadyReleased = true;
                }
            }
        }

        #endregion

        #region APPLICATION INFORMATION

        /// <summary>
        /// Forwards to ApplicationHelper and returns its result unchanged.
        /// </summary>
        public static string GetAppProduct()
        {
            return ApplicationHelper.GetAppProduct();
        }

        /// <summary>
        /// Forwards to ApplicationHelper and returns its result unchanged.
        /// </summary>
        public static string GetAppVersion()
        {
            return ApplicationHelper.GetAppVersion();
        }

        /// <summary>
        /// Forwards to ApplicationHelper and returns its result unchanged.
        /// </summary>
        public static string GetAppExe()
        {
            return ApplicationHelper.GetAppExe();
        }
        #endregion

        #region OTHER METHODS

        /// <summary>
        /// Forwards to ApplicationHelper; the returned name is what callers can pass as policyName
        /// to HandleException.
        /// </summary>
        public static string GetDefaultPolicyName()
        {
            return ApplicationHelper.GetDefaultPolicyName();
        }

        /// <summary>
        /// Forwards to ApplicationHelper and returns its result unchanged.
        /// </summary>
        public static string GetEscenarioModulo()
        {
            return ApplicationHelper.GetEscenarioModulo();
        }

        /// <summary>
        /// Shows an error message box against the top window.
        /// </summary>
        public static void ShowTopErrorMessageBox(string message, string title)
        {
            // Forwards both strings to ApplicationHelper, which chooses the top window and shows
            // the box.
            ApplicationHelper.ShowTopErrorMessageBox(message,title);
        }

        /// <summary>
        /// Shows a warning message box against the top window.
        /// </summary>
        public static void ShowTopWarningMessageBox(string message, string title)
        {
           // Forwards both strings to ApplicationHelper, which chooses the top window and shows
           // the box.
           ApplicationHelper.ShowTopWarningMessageBox( message,  title);
        }
                
        #endregion

        #region PRIVATE METHODS

        // Transform the dictionary arguments dictionary into class variables
        private static void setStartupArguments(Dictionary<string, string> commandLineArgs)
        {
            // Reused as the out target of every TryGetValue below; each successful lookup
            // overwrites it before it is read.
            string param;

            // Launch mode
            if (commandLineArgs.TryGetValue("-wpf", out param))
            {
                // A bare "-wpf" or "-wpf:" has an empty value and changes neither type nor mode.
                // The key includes the dash, so "/wpf:Consulta" is not recognised here.
                if (!String.IsNullOrWhiteSpace(param))
                {
                    tipoNavegacion = EnumTipoNavegacion.Wpf;
                    // Comparison ignores case against the enum names: "-wpf:consulta" selects
                    // Consulta, "-wpf:TRAER" selects Traer, and any other non-empty text such as
                    // "-wpf:xyz" selects Trabajo.
                    if (String.Compare(param, EnumModoNavegacion.Consulta.ToString(), true) == 0)
                    {
                        modoNavegacion = EnumModoNavegacion.Consulta;
                    }
                    else if (String.Compare(param, EnumModoNavegacion.Traer.ToString(), true) == 0)
                    {
                        modoNavegacion = EnumModoNavegacion.Traer;
                    }
                    else
                    {
                        modoNavegacion = EnumModoNavegacion.Trabajo;
                    }
                }
            }

            // Navigation modes
            if (commandLineArgs.TryGetValue("/aplicacion", out param))
            {
                aplicacionWPF = param;
            }

            if (commandLineArgs.TryGetValue("/formulario", out param))
            {
                formularioNET = param;
            }

            if (commandLineArgs.TryGetValue("/parametros", out param))
            {
                // ToUpper uses the current culture, so the stored value depends on the culture the
                // process runs with.
                aplicacionNET = param.ToUpper();
            }

            // Connection Port
            if (commandLineArgs.TryGetValue("/puerto", out param))
            {
                // "/puerto:8080" gives 8080. An empty value throws FormatException and a value
                // beyond the int range throws OverflowException; either aborts argument
                // processing.
                puertoVM = Convert.ToInt32(param);
            }

            // Session
            if (commandLineArgs.TryGetValue("/sesion", out param) && !Guid.TryParse(param, out idNavegacion))
            {
                // TryParse runs only when the switch is present; a missing /sesion leaves
                // idNavegacion unchanged, while "/sesion:" with an empty or malformed value throws
                // here.
                throw new ArgumentException(MSG_NO_VALID_ARGUMENT);
            }

            // Mode determination
            if (tipoNavegacion != EnumTipoNavegacion.Wpf)
            {
                tipoNavegacion = EnumTipoNavegacion.Mixto;
            }
            else
            {
                tipoNavegacion = EnumTipoNavegacion.Wpf;
            }

            // Either consultation flag forces Consulta regardless of what -wpf said.
            if (esConsultaFCP || esConsultaVM)
            {
                modoNavegacion = EnumModoNavegacion.Consulta;
            }
            else
            {
                // Keeps Consulta and Traer and maps everything else to Trabajo. Trace: no -wpf
                // switch leaves None, which becomes Trabajo; "-wpf:Traer" stays Traer.
                modoNavegacion = (EnumModoNavegacion.Consulta == modoNavegacion) ? EnumModoNavegacion.Consulta
                                : EnumModoNavegacion.Traer == modoNavegacion ? EnumModoNavegacion.Traer 
                                : EnumModoNavegacion.Trabajo;
            }
        }


        private static void configurarInfragistics(Application app)
        {
            // Sets the default Language of every FrameworkElement to the current culture's IETF
            // tag, e.g. "es-ES". Without it WPF formats bindings and StringFormat output with
            // en-US, whatever the machine culture is.
            FrameworkElement.LanguageProperty.OverrideMetadata(
              typeof(FrameworkElement),
              new FrameworkPropertyMetadata(
                  XmlLanguage.GetLanguage(
                CultureInfo.CurrentCulture.IetfLanguageTag)));

            // Each call writes to a different library's customizer, so their order does not affect
            // the result.
            traducirInfraWPF();
            traducirInfraDataPresenter();
            traducirInfraDockManager();
            traducirInfraEditors();
        }

        private static void traducirInfraWPF()
        {
            // Customizer for the shared Infragistics.Windows resources; strings set here override
            // the library's built-in texts for the given keys.
            ResourceCustomizer rc = Infragistics.Windows.Resources.Customizer;
            rc.SetCustomizedString("CloseButtonToolTip", "Cerrar");
            // Placeholders such as {0} are filled in by the library when it formats the text, so
            // translations must keep the same placeholders or the shown text loses the value.
            rc.SetCustomizedString("ComparisonCondition_Bottom", "Últimos {0}");
            rc.SetCustomizedString("ComparisonCondition_BottomPercentile", "Últimos {0}%");
            rc.SetCustomizedString("ComparisonCondition_Contains", "Contienen '{0}'");
            rc.SetCustomizedString("ComparisonCondition_DoesNotContain", "No contienen '{0}'");
            rc.SetCustomizedString("ComparisonCondition_DoesNotEndWith", "No terminan en '{0}'");
            rc.SetCustomizedString("ComparisonCondition_DoesNotMatch", "No hacen juego '{0}'");
            rc.SetCustomizedString("ComparisonCondition_DoesNotStartWith", "No empiezan con '{0}'");
            rc.SetCustomizedString("ComparisonCondition_EndsWith", "Terminan en '{0}' ");
            rc.SetCustomizedString("ComparisonCondition_Equals", "= '{0}'");
            rc.SetCustomizedString("ComparisonCondition_GreaterThan", "> '{0}'");
            rc.SetCustomizedString("ComparisonCondition_GreaterThanOrEqualTo", ">= '{0}'");
            rc.SetCustomizedString("ComparisonCondition_LessThan", "< '{0}'");
            rc.SetCustomizedString("ComparisonCondition_LessThanOrEqualTo", "<= '{0}'");
            rc.SetCustomizedString("ComparisonCondition_Like", "Semejante a '{0}'");
            rc.SetCustomizedString("ComparisonCondition_Match", "No hace juego con '{0}'");
            rc.SetCustomizedString("ComparisonCondition_NotEquals ", "!= '{0}'");
            rc.SetCustomizedString("ComparisonCondition_NotLike", "No es semejante a '{0}'");
            rc.SetCustomizedString("ComparisonCondition_StartsWith", "Empiezan con '{0}'");
            rc.SetCustomizedString("ComparisonCondition_Top", "Primeros {0}");
            rc.SetCustomizedString("ComparisonCondition_TopPercentile", "Primeros {0}%");
            rc.SetCustomizedString("ComparisonOperator_Bottom", "Últimos");
            rc.SetCustomizedString("ComparisonOperator_BottomPercentile", "Últimos en porcentaje");
            rc.SetCustomizedString("ComparisonOperator_Contains", "Contienen");
            rc.SetCustomizedString("ComparisonOperator_DoesNotContain", "No contienen");
            rc.SetCustomizedString("ComparisonOperator_DoesNotEndWith", "No acaban en");
            rc.SetCustomizedString("ComparisonOperator_DoesNotMatch", "No cumplen (condición)");
            rc.SetCustomizedString("ComparisonOperator_DoesNotStartWith", "No empiezan con");
            rc.SetCustomizedString("ComparisonOperator_EndsWith", "Terminan en");
            rc.SetCustomizedString("ComparisonOperator_Equals", "Igual a");
            rc.SetCustomizedString("ComparisonOperator_GreaterThan", "Mayor que");
            rc.SetCustomizedString("ComparisonOperator_GreaterThanOrEqualTo", "Mayor o igual que");
            rc.SetCustomizedString("ComparisonOperator_LessThan", "Menor que");
            rc.SetCustomizedString("ComparisonOperator_LessThanOrEqualTo", "Menor o igual que");
            rc.SetCustomizedString("ComparisonOperator_Like", "Patrón (caracteres comodín)");
            rc.SetCustomizedString("ComparisonOperator_Match", " Match (regular expression)");
            rc.SetCustomizedString("ComparisonOperator_NotEquals", "Distinto");
            rc.SetCustomizedString("ComparisonOperator_NotLike", "Distinto (caracteres comodín)");
            rc.SetCustomizedString("ComparisonOperator_StartsWith", "Empiezan con");
            rc.SetCustomizedString("ComparisonOperator_Top", "Primeros");
            rc.SetCustomizedString("ComparisonOperator_TopPercentile", "Primeros en porcentaje");
            // {0} receives another condition's text, so the result reads as a negation of that
            // condition.
            rc.SetCustomizedString("ComplementCondition", "No {0}");
            rc.SetCustomizedString("ConditionGroup_Description", "(Personalizada)");
            rc.SetCustomizedString("ConditionGroup_Group", "({0})");
            // {0} and {1} receive the two condition texts joined by the logical operator.
            rc.SetCustomizedString("ConditionGroup_Logical_AND", "{0} Y {1}");
            rc.SetCustomizedString("ConditionGroup_Logical_OR", "{0} O {1}");
            rc.SetCustomizedString("DesignTime_SampleData_String", "Texto");
            rc.SetCustomizedString("Filter_IncompatibleOperand", "El operando especificado no es compatible con el operador de comparación elegido");
            rc.SetCustomizedString("Filter_Regex_InvalidPattern", "Expresión regular inválida");
            rc.SetCustomizedString("Filter_TopOperand_InvalidValue_GreaterThan100Percent", "El valor no puede ser superior a 100%");
            rc.SetCustomizedString("Filter_TopOperand_InvalidValue_LessThanZero", "El valor no puede ser negativo");
            rc.SetCustomizedString("Filter_TopOperand_InvalidValue_NaN", "El valor no puede ser no numérico");
            rc.SetCustomizedString("Filter_WildCard_Empty", "Patrón de caracter comodín inválido. No puede ser vacío.");
            rc.SetCustomizedString("Filter_WildCard_InvalidCharClass", "Patrón de carácter comodín inválido. Contiene caracteres inválidos.");
            // Licensing texts shown by the library; placeholder numbers must match the ones the
            // library supplies, in any order within the sentence.
            rc.SetCustomizedString("LDR_About_GraceExpired", "Licencia - El periodo de activación ha expirado");
            rc.SetCustomizedString("LDR_About_InGrace", "Licencia - En periodo de activadcion");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration1", " El periodo de activación ha expirado");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration10", "Permisos de seguridad insuficientes");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration2", "El periodo de prueba ha expirado");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration3", "El periodo CTP ha expirado");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration4", "{0} dias de uso / {1} semanas");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration5", "N/A");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration6", "Información de licencia inválida");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration7", "Información de licencia incompleta");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration8", "{Error}");
            rc.SetCustomizedString("LDR_UltraProdInfo_Expiration9", "El producto no ha sido instalado correctamente");
            // The three placeholders may appear in any order in the translated sentence; only
            // their numbers tie them to the library's arguments.
            rc.SetCustomizedString("LicensedProductActivationGracePrompt", "El periodo sin activacion de {2} expirará tras {0} dia(s) de uso o {1} semana(s), lo que ocurra primero. Necesitas activar este producto usando Product Activation Wizard.");
            rc.SetCustomizedString("LicensedProductPromptDialogTitle", "Infragistics {0}");
            rc.SetCustomizedString("LicensedProductTrialPeriodPrompt", "Esta version de prueba de {2} expirará tras {0} dia(s) de uso o {1} semana(s), lo que ocurra primero.");
            rc.SetCustomizedString("SampleData_XML", " <?xml version=\"1.0\" encoding=\"UTF-8\"?> <SampleData> <users> <user> <name>John Smith</name> <department>Human Resources</department> <salary>52,500</salary> <email>usuario1@correo.example</email> </user> <user> <name>Mary Hernandez</name> <department>Sales</department> <salary>65,100</salary> <email>usuario2@correo.example</email> </user> <user> <name>Barbara Bailey</name> <department>Admin</department> <salary>35,750</salary> <email>usuario3@correo.example</email> </user> <user> <name>Margaret Jones</name> <department>Admin</department> <salary>37,750</salary> <email>usuario4@correo.example</email> </user> <user> <name>Bobby Jones</name> <department>Accounting</department> <salary>53,250</salary> <email>usuario5@correo.example</email> </user> <user> <name>Jonathan Barclay</name> <department>Board of Directors</department> <salary>123,000</salary> <email>usuario6@correo.example</email> </user> <user> <name>Martha Beckinsale</name> <department>Sales</department> <salary>99,700</salary> <email>usuario7@correo.example</email> </user> <user> <name>Kate Shannon</name> <department>Sales</department> <salary>69,000</salary> <email>usuario8@correo.example</email> </user> </users> </SampleData>  ");
            rc.SetCustomizedString("SpecialFilterOperand_AboveAverage_Description", "Un valor superior a la media");
            rc.SetCustomizedString("SpecialFilterOperand_AboveAverage_DisplayContent", "Superior a la media");
            rc.SetCustomizedString("SpecialFilterOperand_BelowAverage_Description", "Un valor inferior a la media");
            rc.SetCustomizedString("SpecialFilterOperand_BelowAverage_DisplayContent", "Inferior a la media");
            rc.SetCustomizedString("SpecialFilterOperand_Blanks_Description", "Valor en blanco");
            rc.SetCustomizedString("SpecialFilterOperand_Blanks_DisplayContent", "(Blancos)");
            // Each special filter operand has a Description and a DisplayContent key; both must be
            // set for the translation to be complete in the filter drop-down and its tooltip.
            rc.SetCustomizedString("SpecialFilterOperand_Bottom_Description", "Últimos {0} registros basados en el valor.");
            rc.SetCustomizedString("SpecialFilterOperand_Bottom_DisplayContent", "Últimos {0}");
            rc.SetCustomizedString("SpecialFilterOperand_BottomPercentile_Description", "Últimos {0} porciento de registros basados en el valor.");
            rc.SetCustomizedString("SpecialFilterOperand_BottomPercentile_DisplayContent", "Últimos {0} porciento");
            rc.SetCustomizedString("SpecialFilterOperand_LastMonth_Description", "Una fecha del mes pasado");
            rc.SetCustomizedString("SpecialFilterOperand_LastMonth_DisplayContent", "Mes pasado");
            rc.SetCustomizedString("SpecialFilterOperand_LastQuarter_Description", "Una fecha del último trimestre");
            rc.SetCustomizedString("SpecialFilterOperand_LastQuarter_DisplayContent", "Último trimestre");
            rc.SetCustomizedString("SpecialFilterOperand_LastWeek_Description", "Una fecha de la semana pasada");
            rc.SetCustomizedString("SpecialFilterOperand_LastWeek_DisplayContent", "La semana pasada");
            rc.SetCustomizedString("SpecialFilterOperand_LastYear_Description", "Una fecha del año pasado");
            rc.SetCustomizedString("SpecialFilterOperand_LastYear_DisplayContent", "El año pasado");
            rc.SetCustomizedString("SpecialFilterOperand_Month_Description", "Una fecha en {0} de cualquier año");
            rc.SetCustomizedString("SpecialFilterOperand_Month_DisplayContent", "{0}");
            rc.SetCustomizedString("SpecialFilterOperand_NextMonth_Description", "Una fecha del próximo mes");
            rc.SetCustomizedString("SpecialFilterOperand_NextMonth_DisplayContent", "El próximo mes");
            rc.SetCustomizedString("SpecialFilterOperand_NextQuarter_Description", "Una fecha del próximo trimestre");
            rc.SetCustomizedString("SpecialFilterOperand_NextQuarter_DisplayContent", "Proximo trimestre");
            rc.SetCustomizedString("SpecialFilterOperand_NextWeek_Description", "Una fecha la próxima semana");
            rc.SetCustomizedString("SpecialFilterOperand_NextWeek_DisplayContent", "La próxima semana");
            rc.SetCustomizedString("SpecialFilterOperand_NextYear_Description", "Una fecha el proximo año");
            rc.SetCustomizedString("SpecialFilterOperand_NextYear_DisplayContent", "El próximo año");
            rc.SetCustomizedString("SpecialFilterOperand_NonBlanks_Description", "Un valor no blanco");
            rc.SetCustomizedString("SpecialFilterOperand_NonBlanks_DisplayContent", "(No blancos)");
            rc.SetCustomizedString("SpecialFilterOperand_Quarter_Description", "Una fecha del {0} trimestre de cualquier año");
            rc.SetCustomizedString("SpecialFilterOperand_Quarter_DisplayContent", "{0} trimestre ");
            rc.SetCustomizedString("SpecialFilterOperand_ThisMonth_Description", "Una fecha de este mes");
            rc.SetCustomizedString("SpecialFilterOperand_ThisMonth_DisplayContent", "Mes actual");
            rc.SetCustomizedString("SpecialFilterOperand_ThisQuarter_Description", "Una fecha del trimestre actual");
            rc.SetCustomizedString("SpecialFilterOperand_ThisQuarter_DisplayContent", "Trimestre actual");
            rc.SetCustomizedString("SpecialFilterOperand_ThisWeek_Description", "Una fecha de la semana actual");
            rc.SetCustomizedString("SpecialFilterOperand_ThisWeek_DisplayContent", "Semana actual");
            rc.SetCustomizedString("SpecialFilterOperand_ThisYear_Description", "Una fecha del año actual");
            rc.SetCustomizedString("SpecialFilterOperand_ThisYear_DisplayContent", "Año actual");
            rc.SetCustomizedString("SpecialFilterOperand_Today_Description", "Fecha de hoy");
            rc.SetCustomizedString("SpecialFilterOperand_Today_DisplayContent", "Hoy");
            rc.SetCustomizedString("SpecialFilterOperand_Tomorrow_Description", "Fecha de mañana");
            rc.SetCustomizedString("SpecialFilterOperand_Tomorrow_DisplayContent", "Mañana");
            rc.SetCustomizedString("SpecialFilterOperand_Top_Description", "Primeros {0} items basados en su valor");
            rc.SetCustomizedString("SpecialFilterOperand_Top_DisplayContent", "Primeros {0}");
            rc.SetCustomizedString("SpecialFilterOperand_TopPercentile_Description", "Primeros {0} porciento basados en su valor");
            rc.SetCustomizedString("SpecialFilterOperand_TopPercentile_DisplayContent", "Primeros {0} porciento");
            rc.SetCustomizedString("SpecialFilterOperand_YearToDate_Description", "Una fecha de este año anterior a hoy");
            rc.SetCustomizedString("SpecialFilterOperand_YearToDate_DisplayContent", "Año hasta hoy");
            rc.SetCustomizedString("SpecialFilterOperand_Yesterday_Description", "Fecha de ayer");
            rc.SetCustomizedString("SpecialFilterOperand_Yesterday_DisplayContent", "Ayer");
            rc.SetCustomizedString("TrialKey_AboutDialogLabel", "{Prueba}");
            rc.SetCustomizedString("UltraComponentDesignerVerbAbout", "Acerca de..");
            rc.SetCustomizedString("UltraPropertyPageDialogButtonCancel", " &Cancelar");
            // The '&' marks the access-key character of the button caption.
            rc.SetCustomizedString("UltraPropertyPageDialogButtonOk", "&OK");

        }

        private static void traducirInfraDataPresenter()
        {
            // Customizer for the data presenter (grid) assembly; keys here are separate from those
            // of the shared Infragistics.Windows customizer.
            ResourceCustomizer rc = Infragistics.Windows.DataPresenter.Resources.Customizer;
            rc.SetCustomizedString("Card_AddNewRecordTitle", "Añadir nueva fila");
            rc.SetCustomizedString("Card_FilterRecordTitle", "Criterios de consulta");
            rc.SetCustomizedString("CardHeaderPresenter_CollapseCardToolTip", "Ocultar tarjeta");
            rc.SetCustomizedString("CardHeaderPresenter_CollapseEmptyCellsToolTip", "Ocultar celdas vacías");
            rc.SetCustomizedString("CardHeaderPresenter_UnCollapseCardToolTip", "Restaurar tarjeta");
            rc.SetCustomizedString("CardHeaderPresenter_UnCollapseEmptyCellsToolTip", "Restaurar celdas vacías");
            rc.SetCustomizedString("ClipboardError_ClearContentsTitle", "Limpiar errores");
            // {0} receives the field name and {1} the additional error detail, so the order of the
            // placeholders in the sentence can change freely.
            rc.SetCustomizedString("ClipboardError_ConversionErrorMessage", "No se puede convertir el valor al tipo de destino del campo '{0}'. Información adicional: {1} ¿Continuar con las siguientes celdas?");
            rc.SetCustomizedString("ClipboardError_CopyTitle", "Error al copiar");
            rc.SetCustomizedString("ClipboardError_CutTitle", "Error al cortar");
            rc.SetCustomizedString("ClipboardError_ExceptionMessageCanContinue", "No se puede realizar la operación. Información adicional: {0} ¿Desea continuar con las siguientes celdas?");
            rc.SetCustomizedString("ClipboardError_ExceptionMessageCannotContinue", "No se puede realizar la operación. Información adicional: {0}");
            rc.SetCustomizedString("ClipboardError_InsertRecordErrorMessage", "Ha ocurrido un error al intentar insertar una fila nueva");
            rc.SetCustomizedString("ClipboardError_MixedSelectionMessage", "La operación no se puede realizar en selecciones multiples");
            rc.SetCustomizedString("ClipboardError_NonRectangularSelectionMessage", "La selección debe ser rectangular. Por favor, seleccione un solo rango de celdas o asegúrese de en todas las filas se han seleccionado las mismas columnas.");
            rc.SetCustomizedString("ClipboardError_NotEnoughColumnsMessage", "El área a pegar la información no posee las suficientes columnas. Si continua copiará tanta información como quepa en las celdas disponibles y perderá el resto de datos. ¿Desea continuar con la operación?");
            rc.SetCustomizedString("ClipboardError_NotEnoughRowsMessage", "El área a pegar la información no posee las suficientes filas. Si continua copiará tanta información como quepa en las filas disponibles y perderá el resto de datos. ¿Desea continuar con la operación?");
            rc.SetCustomizedString("ClipboardError_PasteTitle", "Error al pegar");
            rc.SetCustomizedString("ClipboardError_ReadOnlyCellMessage", "La celda '{0}' es de sólo lectura. ¿Desea continuar con las siguientes celdas?");
            rc.SetCustomizedString("ClipboardError_SetCellValueErrorMessage", "Ha ocurrido un error mientras se modificaba la celda. Información adicional: {0} ¿Desea continuar con las siguientes celdas?");
            rc.SetCustomizedString("ClipboardError_UpdateRecordErrorMessage", "Ha ocurrido un error mientras se modificaba la fila. ¿Desea continuar con las siguientes celdas?");
            rc.SetCustomizedString("ClipboardError_ValidationErrorMessage", "Ha ocurrido un error mientras se validaba el valor de la celda. Información adicional: {0} ¿Desea continuar con las siguientes celdas?");
            rc.SetCustomizedString("CustomFilterSelectionControl_AddConditionLabelProperty", "Añadir condición");
            rc.SetCustomizedString("CustomFilterSelectionControl_AndGroupLegendDescriptionProperty", "Grupo 'Y'");
            rc.SetCustomizedString("CustomFilterSelectionControl_CancelButtonLabelProperty ", "Cancelar");
            rc.SetCustomizedString("CustomFilterSelectionControl_CancelMessageTextProperty", "Se han cambiado uno o mas filtros. ¿Está seguro que quiere descartar los cambios y salir?");
            rc.SetCustomizedString("CustomFilterSelectionControl_CancelMessageTitleProperty", "Cancelar los cambios del filtro personalizado");
            rc.SetCustomizedString("CustomFilterSelectionControl_ChangeGroupLogicalOperatorTo_And", "Presiona para cambiar el operador lógico en este grupo al operador 'Y'");
            rc.SetCustomizedString("CustomFilterSelectionControl_ChangeGroupLogicalOperatorTo_Or", "Presiona para cambiar el operador lógico en este grupo al operador 'O'");
            rc.SetCustomizedString("CustomFilterSelectionControl_ConditionError_Empty", "Condición vacía");
            rc.SetCustomizedString("CustomFilterSelectionControl_ConditionErrorMessageTextProperty", "Una o mas condiciones contienen errores de validación. Por favor, corrija los errores antes de continuar");
            rc.SetCustomizedString("CustomFilterSelectionControl_ConditionErrorMessageTitleProperty", "Errores en la(s) condicion(es)");
            rc.SetCustomizedString("CustomFilterSelectionControl_FieldDescriptionProperty", "Para el campo '{0}'");
            rc.SetCustomizedString("CustomFilterSelectionControl_GroupSelectedConditionsAsAndGroupLabelProperty", "Grupo 'Y'");
            rc.SetCustomizedString("CustomFilterSelectionControl_GroupSelectedConditionsAsOrGroupLabelProperty", "Grupo 'O'");
            rc.SetCustomizedString("CustomFilterSelectionControl_GroupSelectedLabelProperty", " Grupo seleccionado:");
            rc.SetCustomizedString("CustomFilterSelectionControl_OkButtonLabelProperty", "OK");
            rc.SetCustomizedString("CustomFilterSelectionControl_OperandFieldLabel", "Operando");
            rc.SetCustomizedString("CustomFilterSelectionControl_OperatorFieldLabel", "Operador");
            rc.SetCustomizedString("CustomFilterSelectionControl_OrGroupLegendDescriptionProperty", "Grupo 'Or'");
            rc.SetCustomizedString("CustomFilterSelectionControl_RemoveSelectedConditionsLabelProperty", "Borrar condicion(s)");
            rc.SetCustomizedString("CustomFilterSelectionControl_TitleDescriptionProperty", "Selección del filtro personalizado");
            rc.SetCustomizedString("CustomFilterSelectionControl_ToggleOperatorOfSelectedConditionsLabelProperty", "Cambiar");
            rc.SetCustomizedString("CustomFilterSelectionControl_UngroupSelectedConditionsLabelProperty", "Desagrupar");
            rc.SetCustomizedString("DataError_GetCellValue", "No se ha podido recuperar el valor de la celda");
            rc.SetCustomizedString("DataError_UpdateCellValue", "No se ha podido establecer el valor de la celda");
            rc.SetCustomizedString("DataError_UpdateRecord", "No se ha podido actualizar la fila");
            rc.SetCustomizedString("DataErrorDeleteRecordUnableToDelete", "No se ha podido borrar la fila: {0}");
            rc.SetCustomizedString("DataErrorMessageTitle", "Error de datos");
            // {0} receives the number of selected rows, e.g. 3 gives "Ha seleccionado 3 filas para
            // su borrado".
            rc.SetCustomizedString("DeleteMultipleRecordsPrompt", "Ha seleccionado {0} filas para su borrado. Elija Sí para borrarlas o 'No' para cancelar");
            rc.SetCustomizedString("DeleteRecordsMessageTitle", "Borrar filas");
            rc.SetCustomizedString("DeleteSingleRecordMessageTitle", "Borrar fila");
            rc.SetCustomizedString("DeleteSingleRecordPrompt", "Ha seleccionado 1 fila para su borrado. Elija Sí para borrarlas o 'No' para cancelar");
            rc.SetCustomizedString("FieldChooser_Title", "Elegir columnas");
            rc.SetCustomizedString("FixedFieldButton_FixToFarEdgePromptProperty", "Fijar al extremo más lejano");
            rc.SetCustomizedString("FixedFieldButton_FixToNearEdgePromptProperty", "Fijar al extremo más próximo");
            rc.SetCustomizedString("FixedFieldButton_UnfixPromptProperty", "Deshacer la acción de fijar");
            rc.SetCustomizedString("FixedRecordButton_FixToBottomPromptProperty", "Fijar abajo");
            rc.SetCustomizedString("FixedRecordButton_FixToTopPromptProperty", "Fijar arriba");
            rc.SetCustomizedString("FixedRecordButton_UnfixPromptProperty", "Deshacer la acción de fijar");
            rc.SetCustomizedString("GroupByArea_Prompt1", "Área de agrupación");
            rc.SetCustomizedString("GroupByArea_Prompt2", "Arrastre un campo aquí para agrupar por él");
            // Used for group rows whose count is not one, e.g. " Madrid (5 registros)"; {0} is the
            // group value and {1} the count.
            rc.SetCustomizedString("GroupByDescription_Format_NotOneChild", " {0} ({1} registros)");
            // Used for group rows with exactly one child, giving the singular " Madrid (1
            // registro)".
            rc.SetCustomizedString("GroupByDescription_Format_OneChild", " {0} ({1} registro)");
            rc.SetCustomizedString("GroupByDescription_NullValue_Literal", " [nulo]");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_BeyondNextMonth", "Pasado el mes que viene");
            // "{0:dddd}" formats the date as the full weekday name.
            rc.SetCustomizedString("Outlook_GroupByMode_Description_DayOfWeekFormatString", "{0:dddd}");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_EarlierThisMonth", "A principios de este mes");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_LastMonth", "El mes pasado");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_LastWeek", "La semana pasada");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_LaterThisMonth", "A finales de este mes");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_NextMonth", "Próximo mes");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_NextWeek", "Próxima semana");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_None", " Ninguno");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_Older", "Mayor");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_ThreeWeeksAgo", "Hace tres semanas");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_ThreeWeeksAway", "Dentro de tres semanas");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_Today", "Hoy");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_TwoWeeksAgo", "Hace dos semanas");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_TwoWeeksAway", "Dentro de dos semanas");
            rc.SetCustomizedString("Outlook_GroupByMode_Description_Yesterday", "Ayer");
            rc.SetCustomizedString("SR_FilterDropDownItem_All", "(Todos)");
            rc.SetCustomizedString("SR_FilterDropDownItem_Custom", "(Personalizada)");
            rc.SetCustomizedString("SummaryCalculator_Average_Description", "Calcular la media");
            rc.SetCustomizedString("SummaryCalculator_Average_Name", "Media");
            rc.SetCustomizedString("SummaryCalculator_Count_Description", "Calcular el numero de valores no vacíos");
            rc.SetCustomizedString("SummaryCalculator_Count_Name", "Cuenta");
            rc.SetCustomizedString("SummaryCalculator_Maximum_Description", "Calcular el valor máximo");
            rc.SetCustomizedString("SummaryCalculator_Maximum_Name", "Máximo");
            rc.SetCustomizedString("SummaryCalculator_Minimum_Description", "Calcular el valor mínimo");
            rc.SetCustomizedString("SummaryCalculator_Minimum_Name", "Mínimo");
            rc.SetCustomizedString("SummaryCalculator_Sum_Description", "Calcular el total");
            rc.SetCustomizedString("SummaryCalculator_Sum_Name", "Suma");
            rc.SetCustomizedString("SummarySelectionControl_None_Entry_Text", "Ninguno");
            rc.SetCustomizedString("SummarySelectionControl_None_Entry_Tooltip", "Borrar el calculo existente");
        }

        

        /// <summary>
        /// Unlike its siblings this method is public, so code outside the class can reapply the
        /// dock manager strings.
        /// </summary>
        public static void traducirInfraDockManager()
        {
            // Customizer for the dock manager assembly; "CloseButtonToolTip" is set here as well
            // because each assembly resolves its own keys.
            ResourceCustomizer rc = Infragistics.Windows.DockManager.Resources.Customizer;
            rc.SetCustomizedString("CloseAllButThisPaneMenuItem", "Cerrar todos excepto éste");
            rc.SetCustomizedString("CloseButtonToolTip", "Cerrar");
            rc.SetCustomizedString("ClosePaneMenuItem", "Cerrar");
            rc.SetCustomizedString("DockablePaneMenuItem", "Posibilidad de abrir nuevo documento");
            rc.SetCustomizedString("DocumentFilesMenuToolTip", "Ficheros activos");
            rc.SetCustomizedString("DocumentPaneMenuItem", "Pestaña de documento");
            rc.SetCustomizedString("DocumentShowNavigatorToolTip", "Mostrar panel de navegación");
            rc.SetCustomizedString("FloatingPaneMenuItem", "Flotante");
            rc.SetCustomizedString("HidePaneMenuItem", "Ocultar");
            rc.SetCustomizedString("MoveToNewHorizontalGroupPaneMenuItem", "Nuevo grupo de pestañas horizontales");
            rc.SetCustomizedString("MoveToNewVerticalGroupPaneMenuItem", "Nuevo grupo de pestañas verticales");
            rc.SetCustomizedString("MoveToNextGroupPaneMenuItem", "Moverse al siguiente grupo de pestañas");
            rc.SetCustomizedString("MoveToPreviousGroupPaneMenuItem", "Moverse al anterior grupo de pestañas");
            rc.SetCustomizedString("PaneNavigatorActiveFilesLabel", "Ficheros activos");
            rc.SetCustomizedString("PaneNavigatorActiveToolWindowsLabel", "Ventanas de herramientas activas");
            rc.SetCustomizedString("PinButtonToolTip", "Auto ocultar");
            rc.SetCustomizedString("PinPaneMenuItem", "Auto ocultar");
            rc.SetCustomizedString("PositionMenuToolTip", "Posición de la ventana");
        }

        private static void traducirInfraEditors()
        {
            // Customizer for the editors assembly, whose texts appear in masked and
            // value-constrained input.
            ResourceCustomizer rc = Infragistics.Windows.Editors.Resources.Customizer;
            rc.SetCustomizedString("IllegalOperationMessageAtLastCharacter", "Operacion no permitida en el último caracter");
            rc.SetCustomizedString("IllegalOperationMessageCannotDelete", "No se puede borrar la selección");
            rc.SetCustomizedString("IllegalOperationMessageCannotMoveToPrevCharacter", "No se puede mover al caracter anterior");
            rc.SetCustomizedString("IllegalOperationMessageGeneral", "Operación inválida");
            rc.SetCustomizedString("IllegalOperationMessageNoMaskSpecified", "Ningún texto o máscara especificados");
            rc.SetCustomizedString("IllegalOperationMessageNoNextEditSection", "No hay más secciones editables");
            rc.SetCustomizedString("IllegalOperationMessageNoPrevCharacter", "No hay caracteres anteriores");
            rc.SetCustomizedString("IllegalOperationMessageNoPrevEditableCharacter", "No hay caracteres editables anteriores");
            rc.SetCustomizedString("IllegalOperationMessageNoPrevEditSection", "No hay anteriores secciones editables");
            rc.SetCustomizedString("LMSG_ValueConstraint_CannotConvert", "El valor no se puede convertir a {0}.");
            rc.SetCustomizedString("LMSG_ValueConstraint_Enumeration", "El valor no se ha encontrado en la lista de posibles valores");
            rc.SetCustomizedString("LMSG_ValueConstraint_FixedValue", "El valor no es igual a '{0}'");
            rc.SetCustomizedString("LMSG_ValueConstraint_InvalidValue", "Valor inválido");
            rc.SetCustomizedString("LMSG_ValueConstraint_MaxExclusive", "El valor debe ser menor que {0}");
            rc.SetCustomizedString("LMSG_ValueConstraint_MaxInclusive", "El valor debe ser menor o igual que {0}");
            rc.SetCustomizedString("LMSG_ValueConstraint_MaxLength", "El valor no debe contener más de {0} caracteres");
            rc.SetCustomizedString("LMSG_ValueConstraint_MinExclusive", "El valor debe ser mayor que {0}");
            rc.SetCustomizedString("LMSG_ValueConstraint_MinInclusive", "El valor debe ser mayor o igual que {0}");
            rc.SetCustomizedString("LMSG_ValueConstraint_MinLength", "El valor debe contener al menos {0} caracteres");
            rc.SetCustomizedString("LMSG_ValueConstraint_Nullable", "El valor no debe ser nulo");
            // {0} and {1} receive the lower and upper bounds of the allowed range.
            rc.SetCustomizedString("LMSG_ValueConstraint_OutOfRange", "El valor debe estar contenido entre {0} y {1}");
            rc.SetCustomizedString("LMSG_ValueConstraint_RegexPattern", "El valor no cumple la máscara requerida");
            rc.SetCustomizedString("MaskValidationErrorInputDoesNotMatchMask", "El valor no cumple la máscara requerida");
            rc.SetCustomizedString("MaskValidationErrorInvalidDate", "La fecha introducida es inválida");
            rc.SetCustomizedString("MaskValidationErrorInvalidDayOfMonth", "Día inválido para el mes especificado");
            // "{0:d}" formats today's date with the short date pattern.
            rc.SetCustomizedString("TodayButtonCaption", "Hoy: {0:d}");
            rc.SetCustomizedString("LE_ArgumentException_5", "El valor introducido no es válido");

        }

        private static void traducirInfraOutlookBar()
        {

        }


        private static void traducirInfraReporting()
        {

        }

        private static void traducirInfraRibbon()
        {
            
        }

        private static void traducirInfraRichTextbox()
        {

        }

        #endregion

        #region CONVIVENCIA

        /// <summary>
        /// Public static slot written by InternalNavigateToStartupWindow when the caller asks for
        /// the caller's data; stays null until then and can be read or replaced by any code.
        /// </summary>
        public static object DatoConvivencia;

        #endregion
    }

}
