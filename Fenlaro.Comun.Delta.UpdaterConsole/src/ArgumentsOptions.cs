/*
 * Holds option values as plain settable properties: strings for the executable, title, versions
 * and config, plus boolean flags. DebuggerStepThrough makes the debugger step over its accessors.
 */
using System;


namespace Fenlaro.Comun.Delta.UpdaterConsole
{
    [System.Diagnostics.DebuggerStepThrough]
    public class ArgumentsOptions
    {
        public String AppExe { get; set; }
        public String AppTitulo { get; set; }
        public String AppVersion { get; set; }
        public String AppNewVersion { get; set; }
        public String AppConfig { get; set; }
        public bool ShowTips { get; set; }
        public bool ShowAlerts { get; set; }
        public bool InitApplication { get; set; }
        public bool SilenceMode { get; set; }
        public bool CreateBd { get; set; }
        public bool MtoBBDD { get; set; }
    }
}
