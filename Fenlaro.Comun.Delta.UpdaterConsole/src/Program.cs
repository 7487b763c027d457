/*
 * Runs an update or maintenance pass for another desktop application and then restarts it.
 * Command-line switches are parsed into the shared static `arguments` and `preserveAppArguments`,
 * and timing values come lazily from this program's own appSettings. Connection string and
 * download paths come from the target application's config file. One of three modes then runs in
 * priority order: create the database and run the UpgradeData tool, compact the database, or
 * download a versioned zip, kill running copies, apply it and relaunch. A splash window reports
 * progress unless silent mode is on. The finally block of Main closes the splash, logs the exit
 * code, may show a message box, and ends the process with that code.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using Fenlaro.Comun.Delta.UpdaterConsole.Logging;
using System.Text.RegularExpressions;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using FENLARO.Comun.WPF.Extensions;
using System.Reflection;
using System.Threading;
using System.Security.Principal;
using System.Windows;


namespace Fenlaro.Comun.Delta.UpdaterConsole
{
    /// <summary>
    /// Holds all state as static fields, so ParseArguments must run before anything that reads
    /// `arguments`, such as TipsFilePath or ShowErrorMessage.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Defaults used only when the matching appSettings key is missing or blank; a present but
        /// non-numeric value yields 0 instead.
        /// </summary>
        private const int DEFAULT_SLEEPING_TIME = 1000;                 // 1 segundo
        private const int DEFAULT_WAITING_TIME = 60000;                 // 1 minuto
        private const int DEFAULT_MAX_RETRIES = 0;                      // Sin reintentos
        private const double DEFAULT_FADEOUT_SECONDS_DURATION = 0.5;    // Duracion en segundos del cierre con 'Desvanecimiento' o sin él.

        /// <summary>
        /// Keys looked up in this program's own appSettings through
        /// ConfigurationManager.AppSettings, not in the target application's config file.
        /// </summary>
        private const string CONFIG_TIPS_FILE_PATH = "TipsFilePath";                    // ruta donde se encuentra el fichero de tips a mostrar en el Splash Window
        private const string CONFIG_TIMEOUT_MILLISECONDS = "TimeoutMilliseconds";       // numero de milisegundos antes de abortar el proceso del Updater
        private const string CONFIG_SLEEPING_MILLISECONDS = "SleepingMilliseconds";     // Proceso del Updater en cola tras el lanzamiento del proceso de la aplicación. Esto evita que ambos maten sus procesos.
        private const string CONFIG_FADE_OUT_SECONDS = "FadeOutSeconds";                // Duracion del cierre con Desvanecimiento.
        private const string CONFIG_MAX_RETRIES = "MaxRetries";                         // Numero máximo de reintentos ante posibles errores

        #region User mensajes
        private const string DEFAULT_MODULE_NAME = "Default";
        private const string MSG_CREANDO_DATOS = "Espere por favor. Creando base de datos ...";
        private const string MSG_REALIZANDO_MANTENIMIENTO = "Espere por favor. Realizando mantenimiento de base de datos ...";
        private const string MSG_ACTUALIZANDO_COMPONENTES = "Espere por favor. Actualizando componentes ...";
        private const string MSG_DESCARGANDO_COMPONENTES = "Espere por favor. Descargando componentes ...";
        private const string MSG_INICIANDO_APLICACION = "Iniciando aplicación ...";
        /// <summary>
        /// The single placeholder receives Environment.NewLine in Main, so the stored message ends
        /// with a line break.
        /// </summary>
        private const string MSG_UPDATER_STOPED_OR_ERROR = "Error durante la actualización.{0}";
        /// <summary>
        /// The first placeholder takes the application title and the second takes a line break plus
        /// any extra explanation.
        /// </summary>
        private const string USER_MSG_UPDATER_STOPED_OR_ERROR = "Error durante la actualización de la aplicación '{0}'.{1}";
        #endregion

        /// <summary>
        /// Entry assembly file name without extension, used in the usage text and in message-box
        /// titles.
        /// </summary>
        private static string exeUpdater;
        /// <summary>
        /// Created with defaults in Main and filled by ParseArguments; if parsing fails early,
        /// later readers see whatever defaults ArgumentsOptions sets.
        /// </summary>
        private static ArgumentsOptions arguments;
        /// <summary>
        /// Set only after the arguments parse successfully, so it stays null on the
        /// InvalidArguments path.
        /// </summary>
        private static string errorUpdaterStopedOrError;
        private static string tipsFilePath;
        /// <summary>
        /// Switches not consumed by this program, rebuilt as "key:value" pairs and passed to the
        /// application whenever it is relaunched.
        /// </summary>
        private static string preserveAppArguments;

        # region Milisegundos para esperar que no se mate el proceso del Updater
        /// <summary>
        /// Backing field for TimeOutMilliseconds; -1 is the sentinel for "not read yet".
        /// </summary>
        private static int waitingMilliseconds = -1;    // No se ha consultado el valor de configuración
        /// <summary>
        /// Read from configuration on first access and cached. For example, a blank setting gives
        /// 1000, "2500" gives 2500, and "abc" gives 0. A configured "-1" equals the sentinel, so it
        /// is parsed again on each access but still returns -1.
        /// </summary>
        private static int SleepingMilliseconds
        {
            get
            {
                // Si no se ha consultado aún el valor de los milisegundos en cola
                if (sleepingMilliseconds == -1)
                {
                    String strSleepingMillisec = ConfigurationManager.AppSettings[CONFIG_SLEEPING_MILLISECONDS];
                    if (string.IsNullOrWhiteSpace(strSleepingMillisec))
                    {
                        sleepingMilliseconds = DEFAULT_SLEEPING_TIME;
                    }
                    else
                    {
                        // Si no valor numerico. Valor por defecto 0
                        if (!int.TryParse(strSleepingMillisec, out sleepingMilliseconds))
                        {
                            // TryParse already leaves 0 in the out variable on failure; the
                            // explicit assignment makes that result visible.
                            sleepingMilliseconds = 0;
                        }
                    }
                }

                return sleepingMilliseconds;
            }
        }
        private static int sleepingMilliseconds = -1;   // No se ha consultado el valor de configuración
        #endregion

        #region Milisegundos para esperar que no se mate el proceso del Updater
        /// <summary>
        /// Same lazy read-and-cache pattern as SleepingMilliseconds, with a blank setting giving
        /// 60000 ms.
        /// </summary>
        private static int TimeOutMilliseconds
        {
            get
            {
                // Si no se ha consultado aún el valor del timeout
                if (waitingMilliseconds == -1)
                {
                    String strWaitingMillisec = ConfigurationManager.AppSettings[CONFIG_TIMEOUT_MILLISECONDS];
                    if (string.IsNullOrWhiteSpace(strWaitingMillisec))
                    {
                        waitingMilliseconds = DEFAULT_WAITING_TIME;
                    }
                    else
                    {
                        // Si no valor numerico. Valor por defecto 0
                        if (!int.TryParse(strWaitingMillisec, out waitingMilliseconds))
                        {
                            waitingMilliseconds = 0;
                        }
                    }
                }

                return waitingMilliseconds;
            }
        }
        #endregion

        #region Reintentos ante posibles fallos
        /// <summary>
        /// Same lazy pattern; a blank or non-numeric setting both end at 0.
        /// </summary>
        private static int MaxRetries
        {
            get
            {
                // Si no se ha consultado aún el valor
                if (maxRetries == -1)
                {
                    String strMaxRetries = ConfigurationManager.AppSettings[CONFIG_MAX_RETRIES];
                    if (string.IsNullOrWhiteSpace(strMaxRetries))
                    {
                        maxRetries = DEFAULT_MAX_RETRIES;
                    }
                    else
                    {
                        // Si no valor numerico. Valor por defecto 0
                        if (!int.TryParse(strMaxRetries, out maxRetries))
                        {
                            maxRetries = 0;
                        }
                    }
                }

                return maxRetries;
            }
        }
        private static int maxRetries = -1; // No se ha consultado el valor de configuración
        #endregion

        #region Segundos de 'Desvanecimiento' del Splash
        /// <summary>
        /// Parsed as a double with the current culture's number format, so the decimal separator in
        /// the config must match that culture. The value is reused as seconds for the splash fade
        /// and, times 1000, as a post-launch sleep.
        /// </summary>
        private static double FadeOutSeconds
        {
            get
            {
                // Si no se ha consultado aún el valor del fadeOutSeconds
                if (fadeOutSeconds == -1)
                {
                    String strFadeoutSeconds = ConfigurationManager.AppSettings[CONFIG_FADE_OUT_SECONDS];
                    if (string.IsNullOrWhiteSpace(strFadeoutSeconds))
                    {
                        fadeOutSeconds = DEFAULT_FADEOUT_SECONDS_DURATION;
                    }
                    else
                    {
                        // Si no valor numerico. Valor por defecto 0
                        if (!double.TryParse(strFadeoutSeconds, out fadeOutSeconds))
                        {
                            fadeOutSeconds = 0;
                        }
                    }
                }

                return fadeOutSeconds;
            }
        }
        private static double fadeOutSeconds = -1; // No se ha consultado el valor de configuración
        #endregion

        #region Tipos
        /// <summary>
        /// Returns null whenever the -um switch did not enable tips, without touching
        /// configuration. Otherwise the configured path is read once and trimmed. If the key is
        /// missing, or its trimmed value is blank, the result is not cached and the setting is read
        /// again on the next access.
        /// </summary>
        private static string TipsFilePath
        {
            get
            {
                if (!arguments.ShowTips)
                {
                    return null;    // Por defecto no nos interesa leer los Tips
                }

                // Si no se ha consultado aún la ruta de los tips
                if (string.IsNullOrWhiteSpace(tipsFilePath))
                {
                    // Path del Fichero de tips
                    tipsFilePath = ConfigurationManager.AppSettings[CONFIG_TIPS_FILE_PATH];
                    if (tipsFilePath != null)
                    {
                        // lo limpiamos
                        tipsFilePath = tipsFilePath.Trim();
                    }
                }

                return tipsFilePath;
            }
        }
        #endregion


        #region Llamada a la función de la API de Windows para mostrar términos de error en target 'Instalación'
        /// <summary>
        /// Native Win32 MessageBox called without an owner window, so it works with no WPF window
        /// open.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int MessageBox (IntPtr hWnd, String text, String caption, int options);
        #endregion


        /// <summary>
        /// Marks the entry thread as a single-threaded apartment. Every path through Main ends in
        /// Environment.Exit from the finally block, which sets the process exit code from
        /// ExitCodes.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // windowOpened becomes true only in the download branch, so the finally block closes
            // the splash there and nowhere else.
            ExitCodes exitcode = ExitCodes.Ok;
            Exception exception = null;
            bool windowOpened = false;

            exeUpdater = Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetEntryAssembly().Location);
            arguments = new ArgumentsOptions();
            Console.Clear();    // Borramos los logs de la consola que pueda haber

            try
            {
                TraceConfiguration.Register();  // el log de <system.diagnostics> del fichero de configuración
                Logger.Write(args, "Fenlaro.Comun.Delta.UpdaterConsole invocado");

                // Bad or incomplete switches print the usage text and skip all work; the finally
                // block still logs and exits with InvalidArguments.
                if (!ParseArguments(args))
                {
                    PrintUsage();
                    exitcode = ExitCodes.InvalidArguments;
                }
                else
                {
                    errorUpdaterStopedOrError = String.Format(MSG_UPDATER_STOPED_OR_ERROR, Environment.NewLine);

                    // Reading TimeOutMilliseconds, SleepingMilliseconds and MaxRetries here is
                    // their first access, so configuration is consulted at this point. The runner
                    // receives the application file name with ".vshost" appended.
                    UpdaterRunner updaterRunner = new UpdaterRunner(Path.GetFileNameWithoutExtension(arguments.AppExe) + ".vshost", TimeOutMilliseconds, SleepingMilliseconds, MaxRetries);

                    // ParseArguments already requires -uc, so this catches a switch given with an
                    // empty value such as "-uc:". Otherwise the ConnStringSqlCe setting is read
                    // from that file first. A missing key there ends in an exception that the
                    // outer catch turns into GeneralError.
                    if (string.IsNullOrWhiteSpace(arguments.AppConfig))
                    {
                        exitcode = ExitCodes.WrongConfigFile;
                    }
                    else
                    {
                        // objeto con la el archivo de configuracion de la aplicacion
                        string connectionString = GetConfigFileSettings(arguments.AppConfig, "ConnStringSqlCe");

                        if (!arguments.SilenceMode)
                        {
                            SplashWindowAsync.LaunchSplashWindow(arguments.AppTitulo, arguments.AppVersion, "", TipsFilePath, true, true);
                        }

                        // CreateBd takes precedence over MtoBBDD; the download-and-update path
                        // runs only when neither flag is set.
                        if (arguments.CreateBd)
                        {
                            if (!arguments.SilenceMode)
                            {
                                SplashWindowAsync.AddMessage(MSG_CREANDO_DATOS);
                            }
                            // Data folder beside the application executable; for example,
                            // "C:\App\app.exe" gives "C:\App\Data".
                            string basePath = Path.GetDirectoryName(arguments.AppExe) + "\\Data";

                            exitcode = updaterRunner.CreateDB(args, basePath, connectionString) ? ExitCodes.Ok : ExitCodes.InvalidFlagToStart;

                            // Inicio de actualización de estructuras.
                            ProcessStartInfo localizacion = new ProcessStartInfo();
                            // The UpgradeData tool is expected beside this program's executable.
                            // It runs hidden and is waited for, whether or not CreateDB succeeded,
                            // and its own exit code is not examined.
                            localizacion.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Fenlaro.Comun.Delta.UpgradeData.exe");
                            localizacion.WindowStyle = ProcessWindowStyle.Hidden;
                            localizacion.Arguments = String.Empty;
                            Process process = Process.Start(localizacion);
                            process.WaitForExit();
                        }
                        else if (arguments.MtoBBDD)
                        {
                            if (!arguments.SilenceMode)
                            {
                                SplashWindowAsync.AddMessage(MSG_REALIZANDO_MANTENIMIENTO);
                            }
                            string basePath = Path.GetDirectoryName(arguments.AppExe) + "\\Data";

                            // A false result from compaction is reported as InvalidFlagToStart,
                            // the same code used for a failed database creation.
                            exitcode = updaterRunner.CompactBD(args, basePath, connectionString) ? ExitCodes.Ok : ExitCodes.InvalidFlagToStart;
                        }
                        else
                        {
                            if (!arguments.SilenceMode)
                            {
                                // Launches the splash a second time, now with the download
                                // message.
                                SplashWindowAsync.LaunchSplashWindow(arguments.AppTitulo, arguments.AppVersion, MSG_DESCARGANDO_COMPONENTES, TipsFilePath, true, true);
                            }
                            // Set even in silent mode; the finally block also checks SilenceMode
                            // before touching the splash.
                            windowOpened = true;
                            // Ruta de descarga de la actualización.
                            String zipVersion = String.Format(GetConfigFileSettings(arguments.AppConfig, GetOperatingSystemXP() ? "zipversion40" : "zipversion"), arguments.AppNewVersion);
                            // The zip name comes from "zipversion40" on XP or "zipversion"
                            // elsewhere, formatted with the -un value. For example, a setting
                            // "app_{0}.zip" with -un:2.1 gives "app_2.1.zip". The server path
                            // joins four settings with no separators added, so they must carry
                            // their own slashes. The file is saved next to the executable.
                            String serverZipPathFile = GetConfigFileSettings(arguments.AppConfig, "schemaweb") + GetConfigFileSettings(arguments.AppConfig, "webfremap") + GetConfigFileSettings(arguments.AppConfig, "pathversion") + zipVersion;
                            String targetZipPathFile = Path.GetDirectoryName(arguments.AppExe) + "\\" + zipVersion;

                            // When the download reports failure, nothing is killed or changed and
                            // exitcode stays Ok.
                            if (FileListing.GetVersionZip(serverZipPathFile, targetZipPathFile))
                            {
                                if (!arguments.SilenceMode)
                                {
                                    SplashWindowAsync.AddMessage(MSG_ACTUALIZANDO_COMPONENTES);
                                }
                                // Every running process whose name matches the application
                                // executable, ignoring case, is killed so its files can be
                                // replaced. The two-second pause gives those processes time to
                                // end.
                                Process[] procesos = Process.GetProcesses();
                                for (int i = 0; i < procesos.Length; i++ )
                                {
                                    if (string.Equals(procesos[i].ProcessName, Path.GetFileNameWithoutExtension(arguments.AppExe), StringComparison.OrdinalIgnoreCase))
                                    {                                      
                                        procesos[i].Kill();                                  
                                    }
                                }
                                Thread.Sleep(2000);    // esperamos para que el proceso actualizador tenga cerrado el proceso del padre.
                                // The result is also written to the application config's
                                // AutoActualizacion key as "true" or "false". That key must
                                // already exist, because UpdateConfigFileSettings sets the value
                                // through the indexer.
                                exitcode = updaterRunner.Update(args, targetZipPathFile, Path.GetDirectoryName(arguments.AppExe), connectionString) ? ExitCodes.Ok : ExitCodes.GeneralError;

                                // Si la actualización ha sido satisfactoria activamos el flag
                                UpdateConfigFileSettings(arguments.AppConfig, "AutoActualizacion", exitcode == ExitCodes.Ok ? "true" : "false");

                                // After a successful update the application is started through the
                                // shell with the preserved switches and is not waited for; this is
                                // why the later launch is limited to the database modes.
                                if (exitcode == ExitCodes.Ok)
                                {
                                    ProcessStartInfo appInfo = new ProcessStartInfo();
                                    appInfo.FileName = arguments.AppExe;
                                    appInfo.Arguments = preserveAppArguments;       // argumentos de entrada al servicio
                                    appInfo.UseShellExecute = true;     // Use the operating system shell to start the service program
                                    appInfo.WindowStyle = ProcessWindowStyle.Normal;
                                    Process.Start(appInfo);
                                }
                            }
                        }
                        // Only the database modes start the application here, because update mode
                        // already did. ProcessRunner.Execute returning 0 means success, and a fade
                        // of 0.5 s then sleeps 500 ms.
                        if (exitcode == ExitCodes.Ok)
                        {
                            if (!arguments.SilenceMode)
                            {
                                SplashWindowAsync.CloseSplashWindow(FadeOutSeconds); // Cierra el Splash activo
                            }
                            if (arguments.InitApplication && (arguments.MtoBBDD || arguments.CreateBd))
                            {
                                exitcode = (ProcessRunner.Execute(arguments.AppExe, false, preserveAppArguments) == 0 ? ExitCodes.Ok : ExitCodes.AppStartFail);

                                if (exitcode == ExitCodes.Ok && FadeOutSeconds > 0)
                                {
                                    Thread.Sleep((int)(FadeOutSeconds * 1000)); // milisegundos de margen
                                }
                            }
                        }
                        else
                        {
                            // In the database modes a failed step is still followed by a launch
                            // when InitApplication is set. The launch result overwrites exitcode,
                            // so a failed CreateDB followed by a successful start ends with Ok.
                            if (!arguments.SilenceMode)
                            {
                                SplashWindowAsync.CloseSplashWindow(FadeOutSeconds); // Cierra el Splash activo
                            }
                            if (arguments.InitApplication)
                            {
                                if (arguments.MtoBBDD || arguments.CreateBd)
                                {
                                    exitcode = (ProcessRunner.Execute(arguments.AppExe, false, preserveAppArguments) == 0 ? ExitCodes.Ok : ExitCodes.AppStartFail);

                                    if (exitcode == ExitCodes.Ok && FadeOutSeconds > 0)
                                    {
                                        Thread.Sleep((int)(FadeOutSeconds * 1000)); // milisegundos de margen
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is kept so PrintMessageFromCode can append its message and stack
                // trace to the GeneralError log entry.
                exception = ex;
                exitcode = ExitCodes.GeneralError;
            }
            finally
            {
                // Errors raised while closing the splash, logging or relaunching are swallowed, so
                // Environment.Exit below is still reached with the code computed above.
                try
                {
                    // A failing run closes the splash at once instead of fading it.
                    if (windowOpened && !arguments.SilenceMode)
                    {
                        if (exitcode == ExitCodes.Ok)
                        {
                            SplashWindowAsync.CloseSplashWindow(FadeOutSeconds); // Cierra el Splash activo
                        }
                        else
                        {
                            SplashWindowAsync.CloseSplashWindowWithNoFadeout(); // Cierra el Splash activo sin animación en el cierre
                        }
                    }
                    PrintMessageFromCode(exitcode, exception, args);
                    ShowErrorMessage(exitcode);
                    // Se ha desactivado el actualizador y se lanza de nuevo la aplicacion para que continue normalmente.
                    if (exitcode == ExitCodes.UpdatedDisabled) 
                    {
                        // With UpdatedDisabled the application is restarted with its preserved
                        // switches, after the message box has been dismissed.
                        ProcessStartInfo appInfo = new ProcessStartInfo();
                        appInfo.FileName = arguments.AppExe;
                        appInfo.Arguments = preserveAppArguments;       // argumentos de entrada al servicio
                        appInfo.UseShellExecute = true;     // Use the operating system shell to start the service program
                        appInfo.WindowStyle = ProcessWindowStyle.Normal;
                        Process.Start(appInfo);
                    }     
                }
                catch { }

                // Devolvemos el código de salida
                Environment.Exit((int)exitcode);
            }
        }

        /// <summary>
        /// Does nothing in silent mode. UpdatedDisabled gets an extra explanation line;
        /// UpdateError, GeneralError and AppStartFail get the generic text. Other failure codes are
        /// only logged.
        /// </summary>
        private static void ShowErrorMessage(ExitCodes exitcode)
        {
            if (arguments.SilenceMode)
            {
                return;
            }

            if (exitcode == ExitCodes.UpdatedDisabled)
            {
                ShowTopErrorMessageBox(
                    String.Format(USER_MSG_UPDATER_STOPED_OR_ERROR, arguments.AppTitulo, Environment.NewLine + "Se ha desactivado la actualización automática."),
                    String.Format("{0} - {1}", Path.GetFileNameWithoutExtension(exeUpdater), arguments.AppTitulo)
                );
            }
            else if (exitcode == ExitCodes.UpdateError || exitcode == ExitCodes.GeneralError || exitcode == ExitCodes.AppStartFail)
            {
                ShowTopErrorMessageBox(
                    String.Format(USER_MSG_UPDATER_STOPED_OR_ERROR, arguments.AppTitulo, Environment.NewLine),
                    String.Format("{0} - {1}", Path.GetFileNameWithoutExtension(exeUpdater), arguments.AppTitulo)
                );
            }
        }

        private static void ShowTopErrorMessageBox(String message, String title)
        {
            // The Win32 flags combine MB_TOPMOST (0x40000), MB_SYSTEMMODAL (0x1000) and
            // MB_ICONERROR (0x10), so the box stays above other windows and blocks until it is
            // closed.
            MessageBox(IntPtr.Zero, message, title, 0x00041010);
        }

        /// <summary>
        /// With no arguments it returns false without logging; otherwise the raw command line is
        /// traced first.
        /// </summary>
        private static bool ParseArguments(string[] args)
        {
            if (args.Length == 0)
            {
                return false;
            }

            Trace.TraceInformation(String.Join(" ", args));

            IDictionary<string, string> argNameValueCollection = new Dictionary<string, string>();
            // A name starts with "-" or "/" followed by word characters, and an optional ":"
            // separates the value. For example, "-UE:C:\App\app.exe" gives key "-ue" and value
            // "C:\App\app.exe", because the value takes everything after the first colon.
            string pattern = @"(?<argname>[\-/]\w+)(?:\:(?<argvalue>.+)$|\:$|$)";
            foreach (var arg in args)
            {
                var match = Regex.Match(arg, pattern, RegexOptions.Compiled);
                // Names are lowercased but values keep their case. A repeated switch keeps its
                // last value, and a switch written with "/" is stored under a key no lookup below
                // matches.
                argNameValueCollection[match.Groups["argname"].Value.ToLower()] = match.Groups["argvalue"].Value;
            }

            string argValue;
            // -ue, -ut, -uv, -uc and -un are required in that order; the first one missing stops
            // parsing and returns false.
            if (argNameValueCollection.TryGetValue("-ue", out argValue))
            {
                arguments.AppExe = argValue;
            }
            else { return false; }

            if (argNameValueCollection.TryGetValue("-ut", out argValue))
            {
                arguments.AppTitulo = argValue;
            }
            else { return false; }

            if (argNameValueCollection.TryGetValue("-uv", out argValue))
            {
                arguments.AppVersion = argValue;
            }
            else { return false; }

            if (argNameValueCollection.TryGetValue("-uc", out argValue))
            {
                arguments.AppConfig = argValue;
            }
            else { return false; }

            if (argNameValueCollection.TryGetValue("-un", out argValue))
            {
                arguments.AppNewVersion = argValue;
            }
            else { return false; }

            // Argumento opcional con valor por defecto "false" (valor en caso de no venir en la línea de entrada al Updater)
            if (argNameValueCollection.TryGetValue("-um", out argValue))
            {
                bool showTipsArgument = false;
                // bool.TryParse accepts only "true" or "false" in any letter case; anything else,
                // for example "-um:yes", gives false.
                bool.TryParse(argValue, out showTipsArgument);
                arguments.ShowTips = showTipsArgument;
            }
            else
            {
                arguments.ShowTips = false;
            }

            // Argumento opcional con valor por defecto "true" (valor en caso de no venir en la línea de entrada al Updater)
            if (argNameValueCollection.TryGetValue("-ui", out argValue))
            {
                // Absent -ui means true, but a present -ui with an unparsable value such as
                // "-ui:1" gives false.
                bool initApplicationArgument = false;
                bool.TryParse(argValue, out initApplicationArgument);
                arguments.InitApplication = initApplicationArgument;
            }
            else
            {
                arguments.InitApplication = true;
            }

            // Argumento opcional con valor por defecto "false" (valor en caso de no venir en la línea de entrada al Updater)
            if (argNameValueCollection.TryGetValue("-ub", out argValue))
            {
                bool createBdArgument = false;
                bool.TryParse(argValue, out createBdArgument);
                arguments.CreateBd = createBdArgument;
            }
            else
            {
                arguments.CreateBd = false;
            }

            // Argumento opcional con valor por defecto "false" (valor en caso de no venir en la línea de entrada al Updater)
            if (argNameValueCollection.TryGetValue("-uo", out argValue))
            {
                bool MtoBBDD = false;
                bool.TryParse(argValue, out MtoBBDD);
                arguments.MtoBBDD = MtoBBDD;
            }
            else
            {
                arguments.MtoBBDD = false;
            }

            // Argumento opcional con valor por defecto "false" (valor en caso de no venir en la línea de entrada al Updater)
            if (argNameValueCollection.TryGetValue("-us", out argValue))
            {
                // -us only needs to be present, and its value is ignored. -ua is considered only
                // when -us is absent. With neither, the ArgumentsOptions defaults stay.
                arguments.SilenceMode = true;
                arguments.ShowAlerts = false;
            }
            else if (argNameValueCollection.TryGetValue("-ua", out argValue))
            {
                arguments.ShowAlerts = true;
                arguments.SilenceMode = false;
            }

            // Switches outside this list, including -un, -ub and -uo, are forwarded to the
            // application.
            string[] updaterKeys = new string[] { "-ue", "-ut", "-uv", "-uc", "-um", "-ui", "-us", "-ua" };
            var excludedArguments = from argument in argNameValueCollection
                                     where !updaterKeys.Contains(argument.Key)
                                     select argument;

            // For example, a remaining switch "-db" with value "x" becomes "-db:x", and one given
            // without a value becomes "-db:". Pairs are joined with spaces in dictionary
            // enumeration order.
            preserveAppArguments = String.Join(" ", excludedArguments.Select(kv => kv.Key + ":" + kv.Value).ToArray()); // concatenamos Key:Value de cada argumento

            return true;
        }

        private static void PrintUsage()
        {
            Console.Clear();
            Console.WriteLine("Uso: {0} -ue:<ejecutable de aplicación> -uc:<config _Updater de aplicacion> -ut:<titulo> -uv:<version>", exeUpdater);
            Console.WriteLine();
            Console.WriteLine("Parametros:");
            Console.WriteLine("   -ue:  Ejecutable de la aplicación a actualizar.");
            Console.WriteLine("   -uc:  Fichero de configuración del Updater de la aplicación a actualizar.");
            Console.WriteLine("   -ut:  Título de la aplicación a mostrar en el Splash Window durante la actualización.");
            Console.WriteLine("   -uv:  Versión de la aplicación a mostrar en el Splash Window durante la actualización.");
            Console.WriteLine("   -um:  Indica si se muestran o no los Tips en el Splash Window. Su valor por defecto es false.");
            Console.WriteLine("   -ua:  Indica si se muestran o no alertas de error. Su valor por defecto es false.");
            Console.WriteLine("   -ui:  Indica si se inicia o no la aplicación tras su actualización. Su valor por defecto es true.");
            Console.WriteLine("   -us:  Ejecuta el UpdaterCosole en modo silencioso. No muestra el Splash Window.");
            Console.WriteLine();
        }

        /// <summary>
        /// Ok returns without logging; every other code is written as an error with the application
        /// path, or a placeholder when -ue never arrived.
        /// </summary>
        private static void PrintMessageFromCode(ExitCodes exitcode, Exception ex, string[] args)
        {
            string message = string.Empty;

            switch (exitcode)
            {
                case ExitCodes.Ok:
                    return;  // No hacemos nada. Se devolverá el código de salida (0)
                case ExitCodes.InvalidArguments:
                    message = "Parámetros no válidos.";
                    break;
                case ExitCodes.UpdatedDisabled:
                    message = "La variable de entorno 'UPDATER' no se ha establecido con el valor 'SI'.";
                    break;
                case ExitCodes.WrongConfigFile:
                    message = String.Format("Sección de configuracion 'ConfiguracionAplicaciones' no encontrada en el fichero '{0}'", arguments.AppConfig);
                    break;
                case ExitCodes.InvalidFlagToStart:
                    message = "No se ha podido establer el flag de inicio para la aplicación.";
                    break;
                case ExitCodes.AppStartFail:
                    message = @"No ha sido posible iniciar la aplicación '{0}'.";
                    break;
                case ExitCodes.UpdateError:
                    message = errorUpdaterStopedOrError;
                    break;
                case ExitCodes.GeneralError:
                    message = errorUpdaterStopedOrError;
                    // Only GeneralError carries exception details, appending the message and stack
                    // trace after the generic text.
                    if (ex != null)
                    {
                        message = String.Format("{0} {1}{2}{3}", message, ex.Message, ex.StackTrace, Environment.NewLine);
                    }
                    break;
            }

            var _appExe = string.IsNullOrWhiteSpace(arguments.AppExe) ? "<Aplicacion desconocida>" : arguments.AppExe;

            Logger.WriteError(args, "'{0}': {1}", _appExe, message);
        }

        /// <summary>
        /// Opens the given file as a standalone exe configuration on each call. A missing key makes
        /// the settings indexer return null, so reading Value throws.
        /// </summary>
        private static string GetConfigFileSettings(string path, string key)
        {
            // Abrimos el config del fichero pasado por parámetro
            var _config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None);

            // Recogemos los settings del config
            return _config.AppSettings.Settings[key].Value.ToString();
        }

        private static Object GetConfigFileSection(string path, string key)
        {
            // Abrimos el config del fichero pasado por parámetro
            var _config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None);

            return _config.AppSettings;
        }

        private static void UpdateConfigFileSettings(string path, string key, string value)
        {
            // Abrimos el config del fichero pasado por parámetro
            Configuration _config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = path }, ConfigurationUserLevel.None);
            // The key must already exist in appSettings; Save writes the change back to the file
            // at once.
            _config.AppSettings.Settings[key].Value = value;
            _config.Save();
        }

        /// <summary>
        /// Obtiene si se está utilizando un SO XP.
        /// </summary>
        private static bool GetOperatingSystemXP()
        {
            bool sistemaOperativoXp = false;

            //Informacion del sistema operativo:
            PlatformID id = Environment.OSVersion.Platform;
            // Returns true only for the Win32NT platform with version 5.1. For example, 5.1 gives
            // true, while 5.2 and every 6.x minor version give false.
            switch (id)
            {
                case PlatformID.Win32NT:
                    switch (Environment.OSVersion.Version.Major)
                    {
                        case 3:
                            break;
                        case 4:
                            break;
                        case 5:
                            switch (Environment.OSVersion.Version.Minor)
                            {
                                case 0:
                                    break;
                                case 1:
                                    sistemaOperativoXp = true; // Windows XP o Windows XP x64
                                    break;
                                case 2:
                                    break;
                            }
                            break;
                        case 6:
                            switch (Environment.OSVersion.Version.Minor)
                            {
                                case 0:
                                    break;
                                case 1:
                                    break;
                                case 2:
                                    break;
                                case 3:
                                    break;
                            }
                            break;
                    }
                    break;
                case PlatformID.Win32S:
                    break;
                case PlatformID.Win32Windows:
                    break;
                case PlatformID.WinCE:
                    break;
            }

            return sistemaOperativoXp;
        }
    }
}
