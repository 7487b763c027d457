/*
 * Backs the search screen for relations of work accidents without sick leave: it keeps a filter
 * query and a bindable list of result snapshots, and every filter change empties that list. InitUI
 * must run before anything else, because it creates the query, the business objects and the loaded
 * parameters, applies the default mutual and runs the first search. Each result opens in its own
 * workspace tab through LocatorViewModel. The remittance, regeneration, PDF and RSB import actions
 * show a splash window, delegate the work to the business layer and then search again. The
 * remittance and export commands are enabled only while the list has rows.
 */
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using FENLARO.Accidentes.AyudaDelta.Presentation.CodigoDescripcion.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Presentation.Empresa.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Presentation.Properties;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using Fenlaro.Comun.Delta.MVVM;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Comun.WPF.Extensions;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel
{
    /// <summary>
    /// Consulta de las relaciones de accidentes de trabajo sin baja.
    /// Sigue a ConsultaParteAccidenteViewModel: búsqueda, alta/edición/visualización, remesa y
    /// regeneración (.rsb), PDF, CSV e importación de ficheros RSB.
    /// </summary>
    public class ConsultaRelacionSBViewModel
        : ConsultaViewModelBase<RelacionSBSnapshot, RelacionSBSnapshot, string, RelacionSBSnapshot, RelacionSBSnapshot>
    {
        #region Constantes

        /// <summary>
        /// POLITICA is the exception-handling policy name passed to HandleException in every catch
        /// block. A remittance with more than MAX_PARTES relations is refused with AD178.
        /// </summary>
        private const string POLITICA = "Accidentes.AyudaDelta.Presentation Policy";
        private const int MAX_PARTES = 10000;
        /// <summary>
        /// Initial folder for both save dialogs, the .rsb remittance and the CSV export.
        /// </summary>
        private const string DIRECTORIO_INICIAL_REMESAR = @"c:\";
        private const string FILTRO_SAVEDIALOG_REMESAR = "rsb files (*.rsb)|*.rsb";
        private const string FILTRO_SAVEDIALOG_EXCEL = "csv files (*.csv)|*.csv";
        private const string EXTENSION_DEFECTO_REMESAR = "rsb";
        /// <summary>
        /// Compared with the lowercased extension of the imported file, so "X.RSB" is accepted as
        /// well.
        /// </summary>
        private const string EXTENSION_RSB = ".rsb";
        private const string EXTENSION_DEFECTO_EXCEL = "csv";

        #endregion

        #region Campos

        /// <summary>
        /// The save dialog is injected once and reused by remittance and CSV export, so each use
        /// sets every property it needs again.
        /// </summary>
        private readonly ISaveFileDialog saveFileDialog;
        private readonly IOpenFileDialog openFileDialog;
        private BindingList<RelacionSBSnapshot> lista;
        private RelacionSBQuery consulta;
        private readonly FachadaDatosRelacionalBase fachadaDatos;
        /// <summary>
        /// The business objects are created in InitUI and stay null until then.
        /// </summary>
        private RelacionSBBusiness relacionSBBussiness;
        private CodigoDescripcionBusiness codigoDescripcionBusiness;
        private ComunBusiness comunBussiness;
        /// <summary>
        /// Parameters loaded in InitUI. When they are null there is no default mutual and the
        /// import leaves Formato unset.
        /// </summary>
        private ParametrosDetail param;
        /// <summary>
        /// One-shot flag. BuscarExecute reads it to decide on the no-results notice and then sets
        /// it back to true.
        /// </summary>
        private bool mostrarMensaje;
        private RelayCommand remesarCommand;
        private RelayCommand regenerarRemesarCommand;
        private RelayCommandGeneric<RelacionSBSnapshot> imprimirPDFCommand;
        private RelayCommandGeneric<RelacionSBSnapshot> exportarExcelCommand;

        #endregion

        #region Constructor

        /// <summary>
        /// Consulta stays null here, and so do the business objects; InitUI or RestaurarExecute
        /// must set them before any search.
        /// </summary>
        public ConsultaRelacionSBViewModel(
                    IDialogService dialogService,
                    ISaveFileDialog saveFileDialog,
                    ExceptionManager exceptionManager,
                    MensajesUsuario mensajesUsuario,
                    FachadaDatosRelacionalBase fachadaDatos,
                    IOpenFileDialog openFileDialog) : base(dialogService, exceptionManager, mensajesUsuario)
        {
            this.openFileDialog = openFileDialog;
            this.saveFileDialog = saveFileDialog;
            this.fachadaDatos = fachadaDatos;

            Lista = new BindingList<RelacionSBSnapshot>();
            MostrarMensaje = true;
        }

        #endregion

        #region Comandos

        /// <summary>
        /// Generates a new remittance from the relations pending remittance. It can run only while
        /// the list has rows.
        /// </summary>
        public RelayCommand RemesarCommand
        {
            get
            {
                if (remesarCommand == null)
                    remesarCommand = new RelayCommand(() => RemesarRelaciones(false), PuedeRemesar);
                return remesarCommand;
            }
        }

        /// <summary>
        /// Same flow as RemesarCommand, but over relations already remitted, and with no
        /// confirmation prompts.
        /// </summary>
        public RelayCommand RegenerarRemesaCommand
        {
            get
            {
                if (regenerarRemesarCommand == null)
                    regenerarRemesarCommand = new RelayCommand(() => RemesarRelaciones(true), PuedeRemesar);
                return regenerarRemesarCommand;
            }
        }

        /// <summary>
        /// Enabled only when the command parameter, the selected relation, is not null.
        /// </summary>
        public RelayCommandGeneric<RelacionSBSnapshot> ImprimirPDFCommand
        {
            get
            {
                if (imprimirPDFCommand == null)
                    imprimirPDFCommand = new RelayCommandGeneric<RelacionSBSnapshot>(ImprimirPDFExecute, relacion => relacion != null);
                return imprimirPDFCommand;
            }
        }

        /// <summary>
        /// Its CanExecute ignores the parameter and only needs a non-empty list. A null parameter
        /// means the whole list is exported.
        /// </summary>
        public RelayCommandGeneric<RelacionSBSnapshot> ExportarExcelCommmand
        {
            get
            {
                if (exportarExcelCommand == null)
                    exportarExcelCommand = new RelayCommandGeneric<RelacionSBSnapshot>(ExportarExcelExecute, relacion => PuedeRemesar());
                return exportarExcelCommand;
            }
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// A new list is assigned on each search or reset. Replacing the reference raises the
        /// change that PuedeRemesar and the command states depend on.
        /// </summary>
        public BindingList<RelacionSBSnapshot> Lista
        {
            get { return this.lista; }
            set
            {
                if (value == this.lista)
                    return;
                this.lista = value;
                this.RaisePropertyChanged("Lista");
            }
        }

        /// <summary>
        /// The setter needs a non-null query whose Mutua is not null, because it subscribes the
        /// filter handler to the query and the description lookup to its Mutua.
        /// </summary>
        public RelacionSBQuery Consulta
        {
            get { return this.consulta; }
            set
            {
                if (value == this.consulta)
                    return;
                this.consulta = value;
                this.consulta.ValidarPropertyChanged += consulta_PropertyChanged;
                this.consulta.Mutua.ValidarPropertyChanged += consulta_mutua_ValidarPropertyChanged;
                this.RaisePropertyChanged("Consulta");
            }
        }

        /// <summary>
        /// Con false la siguiente búsqueda no avisa de que no hay resultados (refresco desde el detalle).
        /// </summary>
        public bool MostrarMensaje
        {
            get { return this.mostrarMensaje; }
            set
            {
                if (value == this.mostrarMensaje) return;
                this.mostrarMensaje = value;
                this.RaisePropertyChanged("MostrarMensaje");
            }
        }

        #endregion

        #region Inicialización

        /// <summary>
        /// Order matters: Consulta must exist before AplicarMutuaPorDefecto, and the business
        /// objects must exist before it too. Setting the mutual code fires
        /// consulta_mutua_ValidarPropertyChanged, which calls codigoDescripcionBusiness. The method
        /// always returns true and ends by running the first search.
        /// </summary>
        public override bool InitUI(UIState state)
        {
            this.Lista = new BindingList<RelacionSBSnapshot>();
            // Assigning the property, not the field, attaches the change handlers to the new
            // query.
            this.Consulta = new RelacionSBQuery();

            this.DisplayName = Resources.ConsultaParteAccidenteSBViewModel_DisplayName;
            this.TituloPantalla = Resources.ConsultaParteAccidenteSBViewModel_TituloPantalla;
            this.DescripcionPantalla = Resources.ConsultaParteAccidenteSBViewModel_DescripcionPantalla;

            this.UIState = state;

            this.relacionSBBussiness = new RelacionSBBusiness(this.fachadaDatos, this.MensajesUsuario);
            this.codigoDescripcionBusiness = new CodigoDescripcionBusiness(this.fachadaDatos, this.MensajesUsuario);
            this.comunBussiness = new ComunBusiness(this.fachadaDatos, this.MensajesUsuario);

            // Como en la consulta de partes: sin parámetros se avisa (AD184) y la pantalla carga sin mutua por defecto
            param = new ParametrosBusiness(this.fachadaDatos, this.MensajesUsuario).Obtener();
            // Either shows AD184 when no parameters exist, or copies the default mutual code,
            // which fires the description lookup.
            AplicarMutuaPorDefecto();

            // The screen is always enabled with edit and new allowed; no permission check is made
            // here.
            this.UIEnabled = true;
            this.PermisosEditarVisibility = Visibility.Visible;
            this.PermitidoEditar = true;
            this.PermisosNuevoVisibility = Visibility.Visible;
            this.PermitidoCrearNuevo = true;
            this.BuscarEnabled = true;

            // The first search may show AD185 only if this view model is already among the open
            // workspaces.
            BuscarExecute();
            return true;
        }

        /// <summary>
        /// Three cases: null parameters give an error message; parameters without a mutual, or with
        /// an empty code, leave the filter unchanged; otherwise the code is copied into the filter.
        /// </summary>
        private void AplicarMutuaPorDefecto()
        {
            if (param == null)
                this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD184"));
            else if (param.Mutua != null && !String.IsNullOrEmpty(param.Mutua.Codigo))
                this.Consulta.Mutua.Codigo = param.Mutua.Codigo;
        }

        /// <summary>
        /// Cualquier cambio en los filtros vacía los resultados obtenidos con los anteriores.
        /// </summary>
        public void consulta_PropertyChanged(string propertyName)
        {
            // The list is replaced only when it has rows, so an empty list is not re-raised
            // needlessly. Emptying it disables the remittance and export commands.
            if (this.Lista.Count > 0)
                this.Lista = new BindingList<RelacionSBSnapshot>();
            this.ElementoSeleccionado = false;
        }

        /// <summary>
        /// Completa la descripción de la mutua del filtro; un código desconocido deja la mutua vacía.
        /// </summary>
        public void consulta_mutua_ValidarPropertyChanged(string propertyName)
        {
            // Only a change of Codigo triggers the lookup, but any change of the mutual still
            // clears the results at the end. The lookup key combines the code, the type decoded
            // from Mutua.Tipo and the current time.
            if (propertyName == "Codigo")
            {
                if (String.IsNullOrEmpty(this.Consulta.Mutua.Codigo))
                {
                    this.Consulta.Mutua.Descripcion = string.Empty;
                }
                else
                {
                    CodigoDescripcionDetail resultado = codigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey
                    {
                        Codigo = this.Consulta.Mutua.Codigo,
                        Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(this.Consulta.Mutua.Tipo),
                        FechaModificacion = DateTime.Now
                    });

                    if (resultado != null)
                    {
                        this.Consulta.Mutua.Descripcion = resultado.Descripcion;
                    }
                    else
                    {
                        // An unknown code, for example "999" with no description found, replaces
                        // Mutua with a new empty MUTUAS entry. The new object has no subscribers,
                        // so the handler is attached again here; the Consulta setter is not
                        // involved.
                        this.Consulta.Mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
                        this.Consulta.Mutua.ValidarPropertyChanged += consulta_mutua_ValidarPropertyChanged;
                    }
                }
            }
            this.consulta_PropertyChanged("Mutua");
        }

        #endregion

        #region Búsqueda

        /// <summary>
        /// Ignores its argument and runs the search.
        /// </summary>
        public void BuscarExecute(bool ok)
        {
            this.BuscarExecute();
        }

        /// <summary>
        /// On success the flag goes back to true, so setting MostrarMensaje = false silences only
        /// the next search. If Consultar throws, the reset is skipped and the flag stays false for
        /// the following search.
        /// </summary>
        protected override void BuscarExecute()
        {
            try
            {
                this.Lista = relacionSBBussiness.Consultar(this.Consulta);

                // El aviso de "sin resultados" sólo sale con la pantalla abierta; MostrarMensaje = false lo calla en esta búsqueda
                if (this.Lista.Count == 0 && LocatorViewModel.Workspaces.Contains(this) && MostrarMensaje)
                    this.ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD185"));
                MostrarMensaje = true;
            }
            catch (Exception exc)
            {
                base.HandleException(exc, POLITICA, "D0001", "Buscar", "ConsultaRelacionSBViewModel.BuscarExecute");
            }
        }

        /// <summary>
        /// Resets the filters and the results and applies the default mutual again, which triggers
        /// its description lookup. It does not run a new search.
        /// </summary>
        protected override void RestaurarExecute()
        {
            try
            {
                this.Consulta = new RelacionSBQuery();
                this.Lista = new BindingList<RelacionSBSnapshot>();
                this.ElementoSeleccionado = false;
                AplicarMutuaPorDefecto();
            }
            catch (Exception exc)
            {
                base.HandleException(exc, POLITICA, "D0001", "Restaurar", "ConsultaRelacionSBViewModel.RestaurarExecute");
            }
        }

        /// <summary>
        /// The campo argument selects which picker opens. Any other value does nothing.
        /// </summary>
        protected override void ObtenerTraerExecute(string campo)
        {
            try
            {
                switch (campo)
                {
                    case "CCCConsulta":
                        var empresas = MVVMContainer.Current.Resolve<ConsultarEmpresaViewModel>();
                        // If the company picker cannot start in Traer mode, D0027 is shown and no
                        // dialog opens.
                        if (!empresas.InitUI(UIState.Traer))
                        {
                            this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("D0027"));
                            break;
                        }
                        this.ShowVentanaModal(empresas, 600, 600, 600, 600);
                        // The CCC is copied only when the picker returns a company with a
                        // non-empty CCC. It is rebuilt from its text without slashes.
                        if (empresas.DetalleEmpresa != null && empresas.DetalleEmpresa.Ccc != null && !String.IsNullOrEmpty(empresas.DetalleEmpresa.Ccc.ToStringSinBarras()))
                            Consulta.Ccc = CCC.StringToCCC(empresas.DetalleEmpresa.Ccc.ToStringSinBarras());
                        break;

                    case "MutuaConsulta":
                        // The picker is pre-filtered by the filter mutual's type and by today's
                        // date.
                        var codigos = MVVMContainer.Current.Resolve<ConsultarCodigoDescripcionViewModel>();
                        codigos.Consulta.Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Consulta.Mutua.Tipo);
                        codigos.Consulta.FechaValidez = DateTime.Today;
                        codigos.InitUI(UIState.Traer);
                        this.ShowVentanaModal(codigos, 600, 600, 600, 600);
                        if (codigos.CodigoDescripcionSeleccionado != null && !String.IsNullOrEmpty(codigos.CodigoDescripcionSeleccionado.Codigo) && !String.IsNullOrEmpty(codigos.CodigoDescripcionSeleccionado.Descripcion))
                        {
                            // Setting Codigo first fires the description lookup; the next line
                            // then overwrites the description with the picker's value.
                            this.Consulta.Mutua.Codigo = codigos.CodigoDescripcionSeleccionado.Codigo;
                            this.Consulta.Mutua.Descripcion = codigos.CodigoDescripcionSeleccionado.Descripcion;
                        }
                        break;
                }
            }
            catch (Exception exc)
            {
                base.HandleException(exc, POLITICA, "D0001", "Ver Consulta Relaciones sin baja", "ConsultaRelacionSBViewModel.ObtenerTraerExecute");
            }
        }

        protected override void BorrarExecute(RelacionSBSnapshot param)
        {
            // Las relaciones se borran desde su detalle
        }

        #endregion

        #region Detalle (nuevo, edición, visualización)

        /// <summary>
        /// A new relation has no key, so AbrirDetalle skips the open-tab search and always adds a
        /// fresh tab.
        /// </summary>
        protected override void NuevoExecute()
        {
            AbrirDetalle(UIState.Nuevo, null);
        }

        protected override void EditarExecute(RelacionSBSnapshot param)
        {
            AbrirDetalle(UIState.Edicion, param);
        }

        protected override void VisualizarExecute(RelacionSBSnapshot param)
        {
            AbrirDetalle(UIState.Visualizacion, param);
        }

        /// <summary>
        /// Abre la relación en una pestaña; si ya está abierta la trae al frente.
        /// </summary>
        private void AbrirDetalle(UIState estado, RelacionSBSnapshot relacion)
        {
            try
            {
                // For editing or viewing, a null relation gives AD167. A tab already showing the
                // same CodParteSB is brought forward instead of opening a duplicate.
                if (estado != UIState.Nuevo)
                {
                    if (relacion == null)
                    {
                        this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD167"));
                        return;
                    }

                    DetalleRelacionSBViewModel abierto = LocatorViewModel.Workspaces.OfType<DetalleRelacionSBViewModel>()
                        .FirstOrDefault(vm => vm.Detalle != null && vm.Detalle.ClaveRelacion != null && vm.Detalle.ClaveRelacion.CodParteSB == relacion.ClaveRelacion.CodParteSB);
                    if (abierto != null)
                    {
                        LocatorViewModel.NavigateToWorkspace(abierto);
                        return;
                    }
                }

                var detalle = MVVMContainer.Current.Resolve<DetalleRelacionSBViewModel>();
                // The detail receives a null key in Nuevo state, or the key of the chosen relation
                // otherwise.
                detalle.InitUI(estado, relacion == null ? null : relacion.ClaveRelacion);
                LocatorViewModel.Workspaces.Add(detalle);
            }
            catch (Exception exc)
            {
                base.HandleException(exc, POLITICA, "D0001", estado.ToString(), "ConsultaRelacionSBViewModel.AbrirDetalle");
            }
        }

        #endregion

        #region Remesa

        /// <summary>
        /// Shared CanExecute for both remittance commands and for CSV export.
        /// </summary>
        private bool PuedeRemesar()
        {
            return Lista != null && Lista.Count > 0;
        }

        /// <summary>
        /// Each snapshot's Estado is decoded to EstadoParte before comparing, and the filter only
        /// applies to the rows currently in Lista.
        /// </summary>
        private List<RelacionSBSnapshot> RelacionesEnEstado(EstadoParte estado)
        {
            return Lista.Where(r => EnumMapper.CodeEnumEstadoParteDes(r.Estado) == estado).ToList();
        }

        /// <summary>
        /// Genera el fichero .rsb con las relaciones pendientes de remesar o, al regenerar, con las
        /// ya remesadas; mismas reglas que la remesa de partes (una mutua, un formato, un código).
        /// </summary>
        private void RemesarRelaciones(bool regenerar)
        {
            // The first failing check decides the message. No relations in the required state
            // gives AD065 or AD062. More than one mutual gives AD087, for example mutuals A, A, B.
            // CAT365 mixed with empty or "Delt@" formats gives AD191. When regenerating, more than
            // one remittance code gives AD192.
            try
            {
                List<RelacionSBSnapshot> relaciones = RelacionesEnEstado(regenerar ? EstadoParte.Remesado : EstadoParte.PendienteRemesar);

                string mensaje = null;
                if (relaciones.Count == 0)
                    mensaje = regenerar ? "AD065" : "AD062";
                else if (relaciones.Select(r => r.Mutua).Distinct().Count() > 1)
                    mensaje = "AD087";
                else if (relaciones.Any(r => r.FormatoRemesa == "CAT365") && relaciones.Any(r => string.IsNullOrEmpty(r.FormatoRemesa) || r.FormatoRemesa == "Delt@"))
                    mensaje = "AD191";
                else if (regenerar && relaciones.Select(r => r.CodigoRemesa).Distinct().Count() > 1)
                    mensaje = "AD192";
                if (mensaje != null)
                {
                    this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional(mensaje));
                    return;
                }

                // Only a new remittance asks for confirmation. First comes the CAT365 warning
                // AD114, taken from the first relation's format; index 0 exists because an empty
                // set already returned. Then AD177 asks with the count, for example "2".
                if (!regenerar)
                {
                    if (relaciones[0].FormatoRemesa == "CAT365" && this.ShowConfirmationMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD114")) != MessageBoxResult.Yes)
                        return;
                    if (this.ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD177", relaciones.Count.ToString())) != MessageBoxResult.Yes)
                        return;
                }
                // The size limit is checked after the confirmations. For example, 10001 relations
                // are refused with AD178.
                if (relaciones.Count > MAX_PARTES)
                {
                    this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD178", MAX_PARTES.ToString()));
                    return;
                }

                // The next remittance code becomes the suggested file name and NombreFichero. The
                // name the user actually picks goes to NombreFicheroUsuario, and its folder to
                // Ruta.
                CodRemesaResponse nombre = relacionSBBussiness.ObtenerSiguienteCodigoRemesa();
                saveFileDialog.DefaultExt = EXTENSION_DEFECTO_REMESAR;
                saveFileDialog.FileName = nombre.CodRemesa;
                saveFileDialog.InitialDirectory = DIRECTORIO_INICIAL_REMESAR;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.Filter = FILTRO_SAVEDIALOG_REMESAR;
                if (this.ShowSaveFileDialog(saveFileDialog) != System.Windows.Forms.DialogResult.OK)
                    return;

                SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", regenerar ? "Regenerando remesa..." : "Generando remesa...", string.Empty, string.Empty, false, true);
                SplashWindowAsync.AddMessage(MensajesUsuario.ObtenerMensajeFuncional("AD179"));

                // Only the CodParteSB keys are sent; the business layer builds the file contents
                // from them.
                FicheroBase fichero = new FicheroBase
                {
                    ListaRelaciones = new BindingList<RelacionSBKey>(relaciones.Select(r => new RelacionSBKey { CodParteSB = r.ClaveRelacion.CodParteSB }).ToList()),
                    TipoParte = TipoParte.RelacionSB,
                    Ruta = Path.GetDirectoryName(saveFileDialog.FileName),
                    NombreFichero = nombre.CodRemesa,
                    NombreFicheroUsuario = Path.GetFileName(saveFileDialog.FileName)
                };
                comunBussiness.GenerarRemesa(fichero);

                // After success the list is searched again so the states of the remitted relations
                // are refreshed.
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                UIEnabled = true;
                BuscarExecute();
            }
            catch (Exception exc)
            {
                // The splash is closed even if the failure happened before it was launched.
                UIEnabled = true;
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                base.HandleException(exc, POLITICA, "D0001", regenerar ? "RegenerarRemesa" : "GenerarRemesa", "ConsultaRelacionSBViewModel.RemesarRelaciones");
            }
        }

        #endregion

        #region PDF y CSV

        /// <summary>
        /// The UI stays disabled while the PDF is generated from the relation's CodParteSB.
        /// </summary>
        private void ImprimirPDFExecute(RelacionSBSnapshot relacion)
        {
            try
            {
                this.UIEnabled = false;
                SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Generando documento...", string.Empty, string.Empty, false, true);
                SplashWindowAsync.AddMessage("Generando documento con la información de la relación...");

                FicheroResponse respuesta = comunBussiness.ImprimirPDF(new FicheroBase
                {
                    Codigo = relacion.ClaveRelacion.CodParteSB,
                    TipoParte = TipoParte.RelacionSB
                });
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();

                // A response without a contract or without file data gives AD181, and nothing is
                // written.
                if (respuesta.Contract == null || respuesta.Contract.FileData == null)
                {
                    this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD181"));
                }
                else
                {
                    try
                    {
                        // Igual que el PDF de partes: en la subcarpeta NombreAplicacion, abierto con el programa asociado
                        string pdfTempFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["NombreAplicacion"].ToString(), respuesta.Contract.FileName);
                        Directory.CreateDirectory(Path.GetDirectoryName(pdfTempFile));
                        FileDataContract.ToFile(respuesta.Contract, pdfTempFile);
                        Process.Start(new ProcessStartInfo(pdfTempFile) { UseShellExecute = true });
                    }
                    catch
                    {
                        this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD180"));
                    }
                }
                // The UI is re-enabled and the list searched again whether or not the PDF opened.
                this.UIEnabled = true;
                BuscarExecute();
            }
            catch (Exception exc)
            {
                this.UIEnabled = true;
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                base.HandleException(exc, POLITICA, "D0001", "ImprimirPDFExecute", "ConsultaRelacionSBViewModel.ImprimirPDFExecute");
            }
        }

        /// <summary>
        /// Cancelling the save dialog ends the export before anything is generated. Unlike the
        /// remittance, the UI is not disabled and no new search follows.
        /// </summary>
        private void ExportarExcelExecute(RelacionSBSnapshot relacion)
        {
            try
            {
                saveFileDialog.DefaultExt = EXTENSION_DEFECTO_EXCEL;
                saveFileDialog.FileName = string.Empty;
                saveFileDialog.InitialDirectory = DIRECTORIO_INICIAL_REMESAR;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.Filter = FILTRO_SAVEDIALOG_EXCEL;
                if (this.ShowSaveFileDialog(saveFileDialog) != System.Windows.Forms.DialogResult.OK)
                    return;

                // Con una relación seleccionada se pregunta si exportar sólo ésa; "No" exporta toda la lista
                IEnumerable<RelacionSBSnapshot> exportar = Lista;
                // With a relation given, answering Yes to AD157 exports only that relation.
                // Otherwise AD148 is shown and the whole current list is exported, which also
                // happens when no relation is given.
                if (relacion != null && this.ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD157")) == MessageBoxResult.Yes)
                    exportar = new[] { relacion };
                else
                    this.ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD148"));

                string csvFilename = saveFileDialog.FileName;
                SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Generando documento...", string.Empty, string.Empty, false, true);
                SplashWindowAsync.AddMessage("Generando documento con la información de las relaciones...");

                FicheroCSV csv = comunBussiness.ObtenerCSV(new FicheroCSV
                {
                    TipoParte = TipoParte.RelacionSB,
                    ListaRelaciones = new BindingList<RelacionSBKey>(exportar.Select(r => new RelacionSBKey { CodParteSB = r.ClaveRelacion.CodParteSB }).ToList())
                });
                // The CSV text returned by the business layer is written as UTF-8 and then opened
                // with its associated program.
                File.WriteAllText(csvFilename, csv.Contenido.ToString(), UTF8Encoding.UTF8);

                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                Process.Start(new ProcessStartInfo(csvFilename) { UseShellExecute = true });
            }
            catch (Exception exc)
            {
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                base.HandleException(exc, POLITICA, "D0001", "Exportar a CSV", "ConsultaRelacionSBViewModel.ExportarExcelExecute");
            }
        }

        #endregion

        #region Importación

        /// <summary>
        /// Importar fichero RSB de origen
        /// </summary>
        public void ImportarRSB()
        {
            try
            {
                // Cancelling the open dialog leaves without showing a splash or searching again.
                openFileDialog.Filter = "Ficheros RSB con Formato Delt@ (*.RSB)|*.rsb";
                if (this.ShowOpenFileDialog(openFileDialog) != System.Windows.Forms.DialogResult.OK)
                    return;

                SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Importación de relaciones...", "Obteniendo relaciones de accidentados sin baja...", string.Empty, false, true);

                // The selected file is read into the contract before its extension is checked.
                FicheroBase fichero = new FicheroBase
                {
                    TipoParte = TipoParte.RelacionSB,
                    Contract = FileDataContract.FromFile(this.openFileDialog.FileName)
                };
                // Formato "2" para la presentación CAT365 (DELTACONTA), "1" en otro caso
                if (this.param != null)
                    fichero.Formato = this.param.TipoPresentacion == Presentacion.DELTACONTA ? "2" : "1";

                // Sólo se aceptan ficheros .rsb; otra extensión cuenta como formato erróneo
                FicheroResponse respuestaComun = null;
                // A non-.rsb file skips the import, so respuestaComun stays null and AD136 is
                // reported.
                PartesImportadosResponse respuesta = null;
                if (Path.GetExtension(fichero.Contract.FileName).ToLower() == EXTENSION_RSB)
                {
                    SplashWindowAsync.AddMessage("Extrayendo información del fichero...");
                    respuestaComun = comunBussiness.ImportacionFicheros(fichero);
                    // Relations are saved only when no file had a format error and at least one
                    // relation was extracted.
                    if (respuestaComun.NumeroFormatoErroneo == 0 && respuestaComun.ListaRelaciones != null && respuestaComun.ListaRelaciones.Count > 0)
                    {
                        SplashWindowAsync.AddMessage("Grabando relaciones de accidentados...");
                        respuesta = relacionSBBussiness.GrabarPartesImportados(respuestaComun.ListaRelaciones);
                    }
                }
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();

                // A null or format-error response gives AD136. Otherwise AD174 reports four
                // values: relations read, saved, errors and ignored files.
                if (respuestaComun == null || respuestaComun.NumeroFormatoErroneo > 0)
                {
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD136"));
                }
                else
                {
                    int correctos = respuesta != null ? respuesta.Correctos : 0;
                    // Errors add the faulty files to the relations that failed to save. For
                    // example, 1 faulty file and 2 failed saves give 3; with nothing saved,
                    // correct is 0.
                    int errores = respuestaComun.NumeroFicherosErroneos + (respuesta != null ? respuesta.Incorrectos : 0);
                    this.ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD174", new string[] { respuestaComun.NumeroPartes.ToString(), correctos.ToString(), errores.ToString(), respuestaComun.NumeroFicherosIgnorados.ToString() }));
                }
                // The list is searched again after either message so the imported relations
                // appear.
                BuscarExecute();
            }
            catch (Exception exc)
            {
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                base.UIEnabled = true;
                base.HandleException(exc, POLITICA, "D0001", "ImportarRSB", "ConsultaRelacionSBViewModel.ImportarRSB");
            }
        }

        #endregion
    }
}
