/*
 * Lets the user pick several .PAT or .RSB part files, checks that they can be merged, and writes
 * their combined lines back out split into volumes of at most two parts each. ElegirFicheroExecute
 * loads a chosen file into a FileDataContract, detects the CAT365 format from an "[AOC]" first
 * line, takes a three-character mutua code from a fixed tab-separated field and counts part lines.
 * The file is added to LstFicheros only if it has parts, matches the first listed file in mutua,
 * extension and format, and has a new name. BorrarFicheroExecute removes entries, and
 * UnificarCommand is enabled only once two or more files are listed. UnificarExecute then
 * concatenates the stored data in list order, opens a new volume at each part marker once the cap
 * is reached, prepends a rebuilt CAT365 header when needed, and writes every volume next to the
 * chosen save path.
 */
#region Required namespaces

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Presentation.Properties;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System.Collections.Generic;
using System.Linq;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using System.IO;
using System.Text;
using System.Windows.Forms;

#endregion

namespace FENLARO.Accidentes.AyudaDelta.Presentation.UnificarRemesa.ViewModel
{
    /// <summary>
    /// Clase ViewModel de la pantalla "UnificarPartesView"
    /// </summary>
    public class UnificarRemesaViewModel : ConsultaViewModelBase<string, string, string, string, string>
    {
        /// <summary>
        /// Field separator for the lines parsed in ElegirFichero and for splitting and rejoining
        /// the CAT365 header in UnificarExecute.
        /// </summary>
        private const char TABULADOR = '\u0009';
        /// <summary>
        /// Compared against uppercased extensions, which keep their leading dot as returned by
        /// Path.GetExtension; it selects the field positions for the mutua code and the save dialog
        /// filter.
        /// </summary>
        private const string EXTENSION_PAT = ".PAT";
        private const string EXTENSION_RSB = ".RSB";
        /// <summary>
        /// Starting folder for the save dialog opened by UnificarExecute.
        /// </summary>
        private const string DIRECTORIO_INICIAL_REMESAR = "c:\\";
        /// <summary>
        /// UnificarExecute picks this filter or the RSB one from the first listed file's extension.
        /// </summary>
        private const string FILTRO_SAVEDIALOG_PAT = "pat files (*.pat)|*.pat";
        private const string FILTRO_SAVEDIALOG_RSB = "rsb files (*.rsb)|*.rsb";

        /// <summary>
        /// Injected dialogs; their FileName is read after a successful Show call, and
        /// UnificarExecute also overwrites saveFileDialog.FileName with each volume path it writes.
        /// </summary>
        private readonly IOpenFileDialog openFileDialog;
        private readonly ISaveFileDialog saveFileDialog;

        private bool permitidoVisualizar;

        /// <summary>
        /// Indica si se puede visualizar (ver) el elemento actualmente en la pantalla
        /// </summary>
        public bool PermitidoVisualizar
        {
            get { return this.permitidoVisualizar; }
            set
            {
                // Notification is raised only when the value actually changes.
                if (value == this.permitidoVisualizar)
                {
                    return;
                }
                this.permitidoVisualizar = value;
                RaisePropertyChanged("PermitidoVisualizar");
            }
        }

        /// <summary>
        /// Lista de ficheros seleccionados para unificar
        /// </summary>
        public BindingList<FicheroUnificar> LstFicheros
        {
            get { return this.lstFicheros; }
            set
            {
                // Compared by reference, so assigning the same instance raises no notification;
                // BorrarFicheroExecute works round this by passing through a temporary list.
                if (ReferenceEquals(value, this.lstFicheros))
                {
                    return;
                }
                this.lstFicheros = value;
                RaisePropertyChanged("LstFicheros");
            }
        }

        private RelayCommandGeneric<FicheroUnificar> elegirFicheroCommand;

        /// <summary>
        /// Comando asociado a la funcionalidad de elegir fichero a unificar
        /// </summary>
        public RelayCommandGeneric<FicheroUnificar> ElegirFicheroCommand
        {
            // Commands are created lazily on first access and then reused, so the view keeps
            // binding to the same instance.
            get { return this.elegirFicheroCommand ?? (this.elegirFicheroCommand = new RelayCommandGeneric<FicheroUnificar>(ElegirFicheroExecute)); }
        }

        private RelayCommandGeneric<FicheroUnificar> borrarFicheroCommand;

        /// <summary>
        /// Comando asociado a la funcionalidad de borrar fichero a unificar
        /// </summary>
        public RelayCommandGeneric<FicheroUnificar> BorrarFicheroCommand
        {
            get { return this.borrarFicheroCommand ?? (this.borrarFicheroCommand = new RelayCommandGeneric<FicheroUnificar>(BorrarFicheroExecute)); }
        }

        private RelayCommand unificarCommand;

        /// <summary>
        /// Comando asociado a la funcionalidad de seleccionar parte o partes para unificar
        /// </summary>
        public RelayCommand UnificarCommand
        {
            // The can-execute delegate PuedeUnificar ties the command's availability to the number
            // of listed files.
            get { return this.unificarCommand ?? (this.unificarCommand = new RelayCommand(UnificarExecute, PuedeUnificar)); }
        }

        /// <summary>
        /// Starts as null, but the constructor replaces it with an empty list, so LstFicheros is
        /// non-null unless a caller assigns null.
        /// </summary>
        private BindingList<FicheroUnificar> lstFicheros = null;

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="dialogService">Servicio de operaciones de interacción con el usuario</param>
        /// <param name="exceptionManager">Manejador de excepciones</param>
        /// <param name="mensajesUsuario">Mensaje de usuario</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = @"Se establecen propiedades que implementan INotifyPropertyChanged.
                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]       
        public UnificarRemesaViewModel(IDialogService dialogService, ISaveFileDialog saveFileDialog, IOpenFileDialog openFileDialog, ExceptionManager exceptionManager, MensajesUsuario mensajesUsuario, FachadaDatosRelacionalBase fachadaDatos)
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
            lstFicheros = new BindingList<FicheroUnificar>();
            this.openFileDialog = openFileDialog;
            this.saveFileDialog = saveFileDialog;
        }

        /// <summary>
        /// Método de inicialización concreta del ViewModel
        /// </summary>
        /// <param name="state">Estado de la pantalla</param>
        /// <returns>Si se ha inicializado correctamente</returns>
        public override bool InitUI(UIState state)
        {

            // Captions come from resources; the screen is then put in the given state with UI and
            // editing enabled, and RestaurarExecute calls this again with UIState.Consulta.
            DisplayName = Resources.UnificarPartesViewModel_DisplayName;
            TituloPantalla = Resources.UnificarPartesViewModel_TituloPantalla;
            DescripcionPantalla = Resources.UnificarPartesViewModel_DescripcionPantalla;

            UIState = state;
            UIEnabled = true;
            PermitidoEditar = true;

            return true;
        }

        /// <summary>
        /// Método para elegir un fichero a incluir en la unificación
        /// </summary>
        /// <param name="documento">Fichero traspaso (opcional)</param>
        private void ElegirFicheroExecute(FicheroUnificar documento)
        {
            // Entries are lowercased with the leading dot kept, matching how ElegirFichero
            // lowercases the chosen file's extension; the list is also shown, joined with ", ", in
            // message AD163.
            List<string> lstExtensionesPermitidas = new List<string>();
            lstExtensionesPermitidas.Add(EXTENSION_RSB.ToLower());
            lstExtensionesPermitidas.Add(EXTENSION_PAT.ToLower());

            ElegirFichero(documento, lstExtensionesPermitidas);
        }

        /// <summary>
        /// Método para elegir un fichero a incluir en la unificación
        /// </summary>
        /// <param name="documento">Fichero traspaso (opcional)</param>
        /// <param name="lstExtensionesPermitidas">Lista de extensiones permitidas para el fichero</param>
        private void ElegirFichero(FicheroUnificar documento, List<string> lstExtensionesPermitidas)
        {

            // A dialog opens only for a fresh pick (null) or for a new entry not yet in the list;
            // for any other document the call does nothing.
            if ((documento == null) || (documento.EstadoLogico == EstadoLogico.Nuevo && (LstFicheros == null || !LstFicheros.Contains(documento))))
            {

                // Cancelling the dialog leaves the list unchanged.
                if (ShowOpenFileDialog(openFileDialog) == DialogResult.OK)
                {
                    // A "*" or ".*" entry accepts any extension; otherwise the lowercased
                    // extension must be listed, e.g. "REMESA.PAT" gives ".pat", which passes.
                    if (!lstExtensionesPermitidas.Contains("*") && !lstExtensionesPermitidas.Contains(".*") && !lstExtensionesPermitidas.Contains(Path.GetExtension(openFileDialog.FileName).ToLower()))
                    {
                        string mensajeAMostrar = MensajesUsuario.ObtenerMensajeFuncional("AD163", string.Join(", ", lstExtensionesPermitidas).ToString());
                        ShowInfoMessageBox(mensajeAMostrar);
                        return;
                    }

                    // With no document passed, a new one in state Nuevo is built here; it reaches
                    // the list only if every check below passes.
                    if (documento == null)
                    {
                        documento = new FicheroUnificar();
                        documento.EstadoLogico = EstadoLogico.Nuevo;
                    }

                    try
                    {
                        // Parsing below and UnificarExecute both read Contract.FileData rather
                        // than the path on disk.
                        FileDataContract contract = FileDataContract.FromFile(openFileDialog.FileName);
                        documento.Contract = contract;
                        documento.Ruta = Path.GetFullPath(openFileDialog.FileName);
                        documento.NombreFichero = Path.GetFileName(documento.Contract.FileName);
                        documento.Extension = Path.GetExtension(documento.Contract.FileName);
                        // numLinea is the zero-based index of the current line; mutua stays empty
                        // if no line sets it.
                        int numLinea = 0;
                        int numPartes = 0;
                        string mutua = "";
                        bool esCat365 = false;

                        // Bytes are decoded with the system default code page, the same encoding
                        // UnificarExecute uses to read them and to write the volumes.
                        using (StreamReader rder = new StreamReader(new MemoryStream(documento.Contract.FileData), Encoding.Default))
                        {
                            string l;
                            while ((l = rder.ReadLine()) != null)
                            {
                                // Any failure while handling a line, such as too few tab fields
                                // for the index used or a field shorter than three characters for
                                // Remove(3), shows AD136 and abandons the file without adding it.
                                try
                                {
                                    if (numLinea == 0)
                                    {
                                        // A CAT365 file is recognised only by an "[AOC]" first
                                        // line. For those files the insurer is read from the third
                                        // line (numLinea == 2), not the first.
                                        if (l.StartsWith("[AOC]")) esCat365 = true;
                                        if (!esCat365)
                                        {
                                            // For non-CAT365 files the mutua is the first three
                                            // characters of tab field 116 for PAT files or field 3
                                            // otherwise; Remove(3) keeps characters 0 to 2, so
                                            // "ABCDEF" gives "ABC".
                                            string[] lineaAOD = l.Split(TABULADOR);
                                            if (documento.Extension.ToUpper() == EXTENSION_PAT)
                                            {
                                                mutua = lineaAOD[116].ToString().Remove(3);
                                            }
                                            else
                                            {
                                                mutua = lineaAOD[3].ToString().Remove(3);
                                            }
                                        }
                                    }
                                    if (esCat365)
                                    {
                                        if (numLinea == 2)
                                        {
                                            // Same three-character rule shifted by one field: 117
                                            // for PAT, 4 otherwise.
                                            string[] lineaAOC = l.Split(TABULADOR);
                                            if (documento.Extension.ToUpper() == EXTENSION_PAT)
                                            {
                                                mutua = lineaAOC[117].ToString().Remove(3);
                                            }
                                            else
                                            {
                                                mutua = lineaAOC[4].ToString().Remove(3);
                                            }
                                        }
                                    }
                                    // Each line starting with one of these three prefixes counts
                                    // as one part; a file with none is rejected below with AD172.
                                    if (l.StartsWith("000000000000") || l.StartsWith("[PAT]") || l.StartsWith("[CAB]"))
                                        numPartes++;

                                    numLinea++;
                                }
                                catch (Exception)
                                {
                                    ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD136"));
                                    return;
                                }
                            }
                        }

                        // A new file is checked only against the first entry; since each entry
                        // passed these checks when added, all entries share mutua, extension
                        // (ignoring case) and CAT365 flag, while names are compared
                        // case-sensitively. An empty list accepts any file.
                        if (LstFicheros != null && LstFicheros.Count > 0)
                        {
                            if (LstFicheros[0].Mutua != mutua)
                            {
                                ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD164"));
                                return;
                            }
                            if (LstFicheros[0].Extension.ToUpper() != documento.Extension.ToUpper())
                            {
                                ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD169"));
                                return;
                            }
                            if (LstFicheros[0].EsCAT365 != esCat365)
                            {
                                ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD165"));
                                return;
                            }
                            if (LstFicheros.Any(a => a.NombreFichero == documento.NombreFichero))
                            {
                                ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD166"));
                                return;
                            }
                        }

                        // Results are stored on the document only after every check has passed.
                        documento.NumeroPartes = numPartes;
                        documento.Mutua = mutua;
                        documento.EsCAT365 = esCat365;

                        // Files with zero part lines are not added; AD172 is shown instead.
                        if (numPartes > 0)
                            LstFicheros.Add(documento);
                        else
                        {
                            ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD172"));
                            return;
                        }
                            
                    }
                    catch (IOException e)
                    {
                        // An IOException while loading or reading is handled under the
                        // presentation policy with message AD199, and the file is not added.
                        HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "AD199", null);
                    }
                }
            }
        }

        /// <summary>
        /// Método para borrar la parte incluída en la unificación
        /// </summary>
        /// <param name="documento">Fichero a borrar</param>
        private void BorrarFicheroExecute(FicheroUnificar documento)
        {

            // A null argument shows AD167 instead of removing anything.
            if (documento == null)
            {
                string mensajeErrorAMostrar = MensajesUsuario.ObtenerMensajeFuncional("AD167");
                ShowErrorMessageBox(mensajeErrorAMostrar);
                return;
            }

            LstFicheros.Remove(documento);

            // Entries still marked Nuevo keep that state; any other removed entry is marked
            // Borrado.
            if (documento.EstadoLogico != EstadoLogico.Nuevo)
            {
                documento.EstadoLogico = EstadoLogico.Borrado;
            }

            if (LstFicheros != null)
            {
                // Because the setter ignores the same reference, the list is swapped to a
                // temporary instance and back, raising PropertyChanged twice and leaving the
                // original list bound.
                BindingList<FicheroUnificar> ficheros = LstFicheros;
                LstFicheros = new BindingList<FicheroUnificar>();
                LstFicheros = ficheros;
            }
        }

        /// <summary>
        /// Método para comprobar si se puede llevar a cabo la unificación
        /// </summary>
        private bool PuedeUnificar()
        {
            // Requires at least two files; UnificarExecute reads LstFicheros[0] and relies on
            // this.
            return LstFicheros != null && LstFicheros.Count > 1;
        }

        /// <summary>
        /// Método para llevar a cabo la unificación
        /// </summary>
        private void UnificarExecute()
        {
            try
            {
                // cabeceracat365 ends up holding the last "[AOC]" line met across all files, and
                // esCat365 becomes true if any file has one.
                string cabeceracat365 = "";
                bool esCat365 = false;
                // j numbers the extra volumes for file naming and yields the final count; it stays
                // null until the first volume is written.
                int? j = null;

                bool esPrimerVolumen = true;

                // Each volume holds at most this many parts, lowered to the total when fewer
                // exist; with 5 parts the volumes hold 2, 2 and 1.
                var cantNumPartes = 2;
                int totalPartes = LstFicheros.Sum(a => a.NumeroPartes);

                if (cantNumPartes > totalPartes)
                    cantNumPartes = totalPartes;

                // Filter and default extension follow the first file, which every other entry
                // matches.
                if (LstFicheros[0].Extension.ToUpper() == EXTENSION_PAT)
                    saveFileDialog.Filter = FILTRO_SAVEDIALOG_PAT;
                else
                    saveFileDialog.Filter = FILTRO_SAVEDIALOG_RSB;

                saveFileDialog.DefaultExt = LstFicheros[0].Extension;
                saveFileDialog.InitialDirectory = DIRECTORIO_INICIAL_REMESAR;
                saveFileDialog.CheckFileExists = false;

                // Cancelling the save dialog writes nothing and keeps the screen open.
                if (ShowSaveFileDialog(saveFileDialog) == DialogResult.OK)
                {
                    // c counts part markers in the current volume and lstResult indexes that
                    // volume in result; both carry over between files, so a volume can mix parts
                    // from different files.
                    int c = 0;
                    int lstResult = 0;

                    BindingList<BindingList<string>> result = new BindingList<BindingList<string>>();
                    result.Add(new BindingList<string>());

                    foreach(var unificar in lstFicheros)
                    {
                        using (StreamReader rder = new StreamReader(new MemoryStream(unificar.Contract.FileData), Encoding.Default))
                        {
                            string l;
                            while ((l = rder.ReadLine()) != null)
                            {
                                if (l.StartsWith("[AOC]"))
                                {
                                    esCat365 = true;
                                    cabeceracat365 = l;
                                }
                                // Once the cap is reached, ordinary lines still go to the current
                                // volume, and the next "000000000000" or "[AOC_DATA]" marker opens
                                // a new volume with c reset to 1. With cap 2 and markers M1 to M5
                                // this gives [M1 M2], [M3 M4], [M5], each with the lines that
                                // follow its markers.
                                if (c >= cantNumPartes)
                                {
                                    if (!l.StartsWith("000000000000") && !l.StartsWith("[AOC_DATA]"))
                                    {
                                        if (!l.StartsWith("[AOC]"))
                                        {
                                            result[lstResult].Add(l);
                                        }
                                    }
                                    else
                                    {
                                        result.Add(new BindingList<string>());
                                        ++lstResult;
                                        c = 0;
                                        result[lstResult].Add(l);
                                        c++;
                                    }
                                }
                                else
                                {
                                    // Below the cap a marker only increments c; every line except
                                    // "[AOC]" headers is copied, including lines before the first
                                    // marker, since headers are rebuilt per volume.
                                    if (l.StartsWith("000000000000") || l.StartsWith("[AOC_DATA]"))
                                    {
                                        c++;
                                    }
                                    if (!l.StartsWith("[AOC]"))
                                    {
                                        result[lstResult].Add(l);
                                    }
                                }
                            }
                        }
                    }
                    // The chosen path is split once, before saveFileDialog.FileName is overwritten
                    // by each volume path below.
                    string directory = Path.GetDirectoryName(saveFileDialog.FileName);
                    string fileName = Path.GetFileName(saveFileDialog.FileName);
                    string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);

                    foreach(var lstFichero in result)
                    {
                        StringBuilder rtn = new StringBuilder();

                        // CAT365 volumes get the saved header with field 7 set to today's date as
                        // two-digit day, two-digit month and the year, and field 8 set to the
                        // number of "[AOC_DATA]" lines in that volume.
                        if (esCat365)
                        {
                            int numLineas = lstFichero.Where(linea => linea.StartsWith("[AOC_DATA]")).Count();

                            string[] datos = cabeceracat365.Split(TABULADOR);
                            datos[7] = DateTime.Now.Day.ToString().PadLeft(2, '0') + DateTime.Now.Month.ToString().PadLeft(2, '0') + DateTime.Now.Year;
                            datos[8] = numLineas.ToString();

                            // The rebuilt header is written back into cabeceracat365, so each
                            // later volume splits the previous volume's header and overwrites the
                            // same two fields.
                            cabeceracat365 = string.Join(TABULADOR.ToString(), datos);

                            rtn.Append(cabeceracat365);
                            rtn.Append(Environment.NewLine);
                        }
                        foreach (var l in lstFichero)
                        {
                            rtn.Append(l + Environment.NewLine);
                        }

                        // The first volume takes the chosen name; later ones append j to the base
                        // name, giving name2, name3 and so on with the default extension.
                        if (esPrimerVolumen)
                        {
                            saveFileDialog.FileName = directory + "\\" + fileName;
                            esPrimerVolumen = false;
                            j = 1;
                        }
                        else
                        {
                            saveFileDialog.FileName = directory + "\\" + fileNameWithoutExtension + j.ToString() + "." + saveFileDialog.DefaultExt;
                        }

                        // File.WriteAllText replaces any existing file at that path.
                        File.WriteAllText(saveFileDialog.FileName, rtn.ToString(), Encoding.Default);

                        j = j + 1;
                    }

                    // j ends one past the last volume number, so subtracting one gives the number
                    // of files written for AD168: three volumes leave j at 4, reported as 3.
                    j = j - 1;

                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD168", j.ToString()));
                    
                    // The screen closes only after every volume has been written.
                    Close();
                }
            }
            catch (Exception e)
            {
                // Failures while merging or writing are handled under the presentation policy with
                // code D0001, the action name and the method name; volumes already written stay on
                // disk.
                string[] parameters = { "Unificar Remesas", "UnificarRemesaViewModel.UnificarExecute" };
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }


        /// <summary>
        /// Failures are reported under D0001 with action "Nuevo", like the other inherited actions
        /// below.
        /// </summary>
        protected override void NuevoExecute()
        {

            try
            {

            }
            catch (Exception ex)
            {
                string[] parameters = { "Nuevo", "UnificarRemesaViewModel.NuevoExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }

        /// <summary>
        /// Restaura los datos de la pantalla al inicio
        /// </summary>
        protected override void RestaurarExecute()
        {

            try
            {
                // A fresh empty list replaces the current one, raising PropertyChanged, and InitUI
                // then resets captions and state to UIState.Consulta.
                LstFicheros = new BindingList<FicheroUnificar>();
                InitUI(UIState.Consulta);
            }
            catch (Exception ex)
            {
                string[] parameters = { "Restaurar", "UnificarRemesaViewModel.RestaurarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }

        protected override void BuscarExecute()
        {
            // Runs the search path with cancelablePorUsuario set to true.
            buscarExecute(true);
        }

        private void buscarExecute(bool cancelablePorUsuario)
        {
            try
            {
                
            }
            catch (Exception ex)
            {
                string[] parameters = { "Buscar", "UnificarRemesaViewModel.BuscarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
                // After a reported failure the screen is reset through RestaurarExecute, which
                // also clears the file list.
                RestaurarExecute();
            }
        }

        /// <summary>
        /// Failures are reported under D0001 with action "Editar".
        /// </summary>
        protected override void EditarExecute(string a)
        {
            try
            {

            }
            catch (Exception ex)
            {
                string[] parameters = { "Editar", "UnificarRemesaViewModel.EditarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }

        
        /// <summary>
        /// Allows visualizing for every parameter.
        /// </summary>
        protected override bool PuedeVisualizar(string param)
        {
            return true;
        }

        protected override void VisualizarExecute(string param)
        {
            try
            {

            }
            catch (Exception ex)
            {
                // Failures are reported under D0001 naming VisualizarExecute.
                string[] parameters = { "Editar", "UnificarRemesaViewModel.VisualizarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }

        /// <summary>
        /// Failures are reported under D0001 with action "Borrar".
        /// </summary>
        protected override void BorrarExecute(string param)
        {
            try
            {

            }
            catch (Exception ex)
            {
                string[] parameters = { "Borrar", "UnificarRemesaViewModel.BorrarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }

        /// <summary>
        /// Failures are reported under D0001 with action "ObtenerTraer".
        /// </summary>
        protected override void ObtenerTraerExecute(string campo)
        {
            try
            {


            }
            catch (Exception ex)
            {

                string[] parameters = { "ObtenerTraer", "UnificarRemesaViewModel.ObtenerTraerExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }

        /// <summary>
        /// Refuses ObtenerTraer for every parameter.
        /// </summary>
        protected override bool PuedeObtenerTraer(string param)
        {
            return false;
        }        
    }
}
