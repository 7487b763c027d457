/*
 * Backs the accident-help parameters screen. It loads one ParametrosDetail through
 * ParametrosBusiness, lets the user switch from read-only Consulta to Edicion, validates fields as
 * they change, and saves on a BackgroundWorker. Every assignment through the Detalle setter hooks
 * detalle_ValidarPropertyChanged and detalle_mutua_ValidarPropertyChanged, so edits on the detail
 * drive a validation cascade that blanks inapplicable fields, sets per-field errors and refreshes
 * the computed Editable flags. InitUI loads the data and then stores a clone in detalleClone.
 * RestaurarExecute rebuilds the screen from that clone, and the save-completion handler compares
 * against it to warn about open accident or SB screens.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;
using Fenlaro.Comun.Delta.MVVM.Commands;
using FENLARO.Accidentes.AyudaDelta.Presentation.Properties;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using System.Windows;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Presentation.CodigoDescripcion.ViewModel;
using Unity;
using Fenlaro.Comun.Delta.MVVM;
using FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Parametros.ViewModel
{
    public class ParametrosViewModel : SimpleViewModelBase<string, string>
    {		
        /// <summary>
        /// Operation codes registered with the injected SecurityProfile through AgregarActualizar
        /// in the constructor; nothing else in this class reads them.
        /// </summary>
        private static readonly string[] securityOperations = { "ADMU", 
                                                                "CONFP", 
                                                                "BORR", 
                                                                "GEST"  };
		
        private bool permisoEditar;
        public bool PermisoEditar
        {
            // The getter ignores the backing field and reads UIState, so it is true only in
            // Edicion. The field only decides whether the setter raises a notification, which is
            // why callers assign UIState before setting this property.
            get { return base.UIState == UIState.Edicion; }
            set
            {
                if (value == this.permisoEditar) return; // shortcut exit
                this.permisoEditar = value;
                RaisePropertyChanged("PermisoEditar");
            }
        }

        private bool esDELTACONTA;
        public bool EsDELTACONTA
        {
            get { return esDELTACONTA; }
            set
            {
                if (value == this.esDELTACONTA) return; // shortcut exit
                this.esDELTACONTA = value;
                RaisePropertyChanged("EsDELTACONTA");
            }
        }
		
        private bool esEmpresa;
        public bool EsEmpresa
        {
            get { return esEmpresa; }
            set
            {
                if (value == this.esEmpresa) return; // shortcut exit
                this.esEmpresa = value;
                RaisePropertyChanged("EsEmpresa");
            }
        }	
		
        private bool esMutua;
        public bool EsMutua
        {
            get { return esMutua; }
            set
            {
                if (value == this.esMutua) return; // shortcut exit
                this.esMutua = value;
                RaisePropertyChanged("EsMutua");
            }
        }
		
        private bool esGestoria;
        public bool EsGestoria
        {
            get { return esGestoria; }
            set
            {
                if (value == this.esGestoria) return; // shortcut exit
                this.esGestoria = value;
                RaisePropertyChanged("EsGestoria");
            }
        }

        #region Properties
        private ProviderCombos providerCombo;
        /// <summary>
        /// Combos
        /// </summary>
        public ProviderCombos ProviderCombo
        {
            get
            {
                return providerCombo;
            }
            set
            {
                if (value == this.providerCombo) return; // shortcut exit
                this.providerCombo = value;
                RaisePropertyChanged("ProviderCombo");
            }
        }

        /// <summary>
        /// The detail bound to the screen; it is replaced through the Detalle setter so the
        /// validation handlers get attached to each new instance.
        /// </summary>
        private ParametrosDetail detalle;
        /// <summary>
        /// Snapshot cloned from Detalle at the end of InitUI. RestaurarExecute rebuilds Detalle
        /// from it, and BgwGrabar_RunWorkerCompleted compares LimiteMensual and TipoPresentacion
        /// against it before InitUI retakes it.
        /// </summary>
        private ParametrosDetail detalleClone;

        private ParametrosBusiness paramBussiness;
        public ParametrosBusiness ParamBussiness
        {
            get
            {
                return paramBussiness;
            }
            
            set
            {
                if (paramBussiness == value) return;
                paramBussiness = value;
                RaisePropertyChanged("ParamBussiness");
            }
        }
		
        /// <summary>
        /// Kept from the constructor; this class uses it only to register securityOperations.
        /// </summary>
        private SecurityProfile securityProfile;

        #endregion 

        #region Propiedades para Acceso a datos
        /// <summary>
        /// Data facade handed to both business objects this class creates.
        /// </summary>
        private FachadaDatosRelacionalBase fachadaDatos;

        public FachadaDatosRelacionalBase FachadaDatos
        {

            get
            {
                return this.fachadaDatos;
            }

            set
            {
                if (this.fachadaDatos != value)
                {
                    this.fachadaDatos = value;
                    RaisePropertyChanged("FachadaDatos");
                }
            }
        }
        #endregion

        public ParametrosDetail Detalle
        {
            get
            {
                return this.detalle;
            }

            set
            {
                // The setter dereferences value and value.Mutua to attach handlers, so it needs a
                // non-null detail whose Mutua is set. Assigning the same instance returns early
                // and attaches nothing more.
                if (this.detalle == value) return;
                this.detalle = value;
                // Apart from the resubscription in detalle_mutua_ValidarPropertyChanged, these two
                // subscriptions are the only link from the detail's changes to this view model's
                // validation.
                this.detalle.ValidarPropertyChanged += detalle_ValidarPropertyChanged;
                this.detalle.Mutua.ValidarPropertyChanged += detalle_mutua_ValidarPropertyChanged;
                RaisePropertyChanged("Detalle");
            }
        }

        private CodigoDescripcionBusiness codigoDescripcionBusiness;
        public CodigoDescripcionBusiness CodigoDescripcionBusiness
        {
            get
            {
                return this.codigoDescripcionBusiness;
            }

            set
            {
                if (this.codigoDescripcionBusiness != value)
                {
                    this.codigoDescripcionBusiness = value;
                    RaisePropertyChanged("CodigoDescripcionBusiness");
                }
            }
        }

        private System.Windows.Visibility visibleExpander;

        /// <summary>
        /// Visible only when the presentation is DELTACONTA and Hidden otherwise; it is set from
        /// buscarExecute and from the TipoPresentacion validation case.
        /// </summary>
        public System.Windows.Visibility VisibleExpander
        {
            get {
                return visibleExpander;
            }
            set {
                if (value == this.visibleExpander) return;
                this.visibleExpander = value;
                RaisePropertyChanged("VisibleExpander");
            }
        }
		

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = @"Se establecen propiedades que implementan INotifyPropertyChanged.
                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]
        public ParametrosViewModel(IDialogService dialogService, ExceptionManager exceptionManager, ProviderCombos providerCombo, MensajesUsuario mensajesUsuario, FachadaDatosRelacionalBase fachadaDatos, SecurityProfile securityProfile)
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
            this.securityProfile = securityProfile;
			ProviderCombo = providerCombo;
            FachadaDatos = fachadaDatos;
            // Assigning a fresh ParametrosDetail through the setter attaches the validation
            // handlers before any data is loaded; InitUI later replaces it with the stored
            // parameters.
            Detalle = new ParametrosDetail();
            ParamBussiness = new ParametrosBusiness(fachadaDatos, mensajesUsuario);
			
            this.securityProfile.AgregarActualizar(securityOperations);

            // One worker serves every save of this view model: DoWork calls the business save and
            // RunWorkerCompleted handles the outcome on the calling side.
            _grabarBGWorker = new BackgroundWorker();
            _grabarBGWorker.DoWork += BgwGrabar_DoWork;
            _grabarBGWorker.RunWorkerCompleted += BgwGrabar_RunWorkerCompleted;
        }

        protected override void RestaurarExecute()
        {
            try
            {
                // The clone is made from the snapshot first. The three CAT365 documents are then
                // cleared on the detail being dropped, and the clone goes through the Detalle
                // setter so it gets the handlers.
                ParametrosDetail clone = ParametrosDetail.Clonar(detalleClone);
                Detalle.DocuEmpresaCAT365 = null;
                Detalle.DocuMutuaCAT365 = null;
                Detalle.DocuPersonaCAT365 = null;
                this.Detalle = clone;
                HabilitarDeshabilitarControler();
                // The setter runs no validation, so the cascade is rerun from TipoPresentacion.
                // That revalidates the representation, the three CAT365 types and their documents.
                // The Mutua call refreshes the description and its error.
                detalle_ValidarPropertyChanged("TipoPresentacion");
                detalle_mutua_ValidarPropertyChanged("Codigo");
            }
            catch (Exception ex)
            {
                string[] parameters = { "Restaurar", "ParametrosViewModel.RestaurarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }

        private BackgroundWorker _grabarBGWorker;
        protected override void GrabarExecute()
        {
            try
            {
                // A failed check shows the message and returns with the UI still enabled; only a
                // passing check disables the UI and starts the worker.
                string errorMessage = VerificarCampos();
                
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    ShowErrorMessageBox(errorMessage);
                    return;
                }

                UIEnabled = false;


                // RunWorkerAsync throws InvalidOperationException if the worker is still busy, and
                // that exception ends up in the catch below.
                _grabarBGWorker.RunWorkerAsync();

            }
            catch (Exception ex)
            {
                string[] parameters = { "Grabar", "ParametrosViewModel.GrabarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }

        private string VerificarCampos()
        {
            // Returns an empty string when the detail can be saved and the AD171 message
            // otherwise. Besides IsValid, DELTACONTA requires a TipoRepresentacion: a DELTACONTA
            // detail with no representation fails even when IsValid is true.
            string error = "";

            if (!Detalle.IsValid || (Detalle.TipoPresentacion == Presentacion.DELTACONTA && Detalle.TipoRepresentacion == null))
            {
                error = MensajesUsuario.ObtenerMensajeFuncional("AD171");
            }
           
            return error;
        }

        /// <summary>
        /// Runs on a worker thread. A rejected save is handed to RunWorkerCompleted through
        /// e.Result. A successful save leaves e.Result null, which the completion handler reads as
        /// success. An exception caught here is handled and rethrown, so it reaches the completion
        /// handler as e.Error.
        /// </summary>
        private void BgwGrabar_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ParametrosResponse response = null;

                response = ParamBussiness.Grabar(this.Detalle);

                if (!response.ValidationResults.IsValidResponse)
                {
                    e.Result = response;
                    return;
                }
                
            }
            catch (Exception ex)
            {
                string[] parameters = { "Grabar", "ParametrosViewModel.GrabarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
                throw;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("FENLARO.Comun.CodeAnalysis.Rules.Analyzers.CustomAnalyzer", "FR0034:ViewModelMethodShouldHaveCorrectProxyName", Justification = "Se usa un backgroundworker para no bloquear la interfaz en procesos pesados.")]
        private void BgwGrabar_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // An exception from DoWork arrives here as e.Error. When HandleException returns
                // true, the screen is restored from the snapshot; otherwise the current edits stay
                // and the UI is re-enabled below.
                if (e.Error != null)
                {
                    string[] parameters = { "Modificar", "ParametrosViewModel.Grabar" };
                    if (HandleException(e.Error, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters))
                       RestaurarExecute();
                }
                else if (e.Result != null && !((ParametrosResponse)e.Result).ValidationResults.IsValidResponse)
                {
                    // A rejected save stays in Edicion with the user's edits, so they can be
                    // corrected and saved again.
                    ShowErrorMessageBox(((ParametrosResponse)e.Result).ValidationResults.ErrorMessage);
                }
                else
                {
                    // Both checks read detalleClone, which still holds the pre-save snapshot
                    // because InitUI runs after them. They form an else-if: if LimiteMensual went
                    // from 100 in the snapshot to 150, only AD204 can show, and a TipoPresentacion
                    // change in the same save is not reported.
                    if (detalleClone != null && detalleClone.LimiteMensual != null && detalle.LimiteMensual != null && detalle.LimiteMensual != detalleClone.LimiteMensual)
                    {
                        // Only the first open DetalleParteAccidenteViewModel workspace is taken,
                        // so the message shows once whatever the number of open screens.
                        var abiertos = LocatorViewModel.Workspaces.Where(vm => vm is DetalleParteAccidenteViewModel);
                        DetalleParteAccidenteViewModel detalleParteAccidenteViewModel = (DetalleParteAccidenteViewModel)abiertos.FirstOrDefault();
                        if (detalleParteAccidenteViewModel != null)
                        {
                            this.ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD204"));
                        }
                    }
                    else if (detalleClone != null && detalleClone.TipoPresentacion != null && detalle.TipoPresentacion != null 
                        && detalleClone.TipoPresentacion != detalle.TipoPresentacion)
                    {
                        // Each lookup keeps the first matching workspace; AD207 shows once if any
                        // of the four accident or SB screens is open.
                        var abiertos = LocatorViewModel.Workspaces.Where(vm => vm is ConsultaParteAccidenteViewModel);
                        ConsultaParteAccidenteViewModel consultaParteAccidenteViewModel = (ConsultaParteAccidenteViewModel)abiertos.FirstOrDefault();
                        abiertos = LocatorViewModel.Workspaces.Where(vm => vm is DetalleParteAccidenteViewModel);
                        DetalleParteAccidenteViewModel detalleParteAccidenteViewModel = (DetalleParteAccidenteViewModel)abiertos.FirstOrDefault();
                        abiertos = LocatorViewModel.Workspaces.Where(vm => vm is ConsultaRelacionSBViewModel);
                        ConsultaRelacionSBViewModel consultaRelacionSBViewModel = (ConsultaRelacionSBViewModel)abiertos.FirstOrDefault();
                        abiertos = LocatorViewModel.Workspaces.Where(vm => vm is DetalleRelacionSBViewModel);
                        DetalleRelacionSBViewModel detalleRelacionSBViewModel = (DetalleRelacionSBViewModel)abiertos.FirstOrDefault();
                        if (detalleParteAccidenteViewModel != null || consultaParteAccidenteViewModel != null || detalleRelacionSBViewModel != null || consultaRelacionSBViewModel != null)
                        {
                            this.ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD207"));
                        }
                    }
                    // Returning to Consulta reloads from storage and retakes the snapshot, so the
                    // next save is compared with what was just stored.
                    InitUI(UIState.Consulta);
                }
                // UIEnabled is restored on every path, the catch included, because GrabarExecute
                // disabled it before starting the worker.
                UIEnabled = true;

            }
            catch (Exception ex)
            {
                UIEnabled = true;

                string[] parameters = { "Grabar", "DetalleParteAccidenteViewModel.Grabar" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }

        protected override void CancelarExecute()
        {
            try
            {
                string pregunta = MensajesUsuario.ObtenerMensajeFuncional("D0543");

                // Only Yes discards the edits: InitUI reloads from storage and returns to
                // Consulta. Any other answer leaves the edit session as it is.
                if (ShowConfirmationMessageBox(pregunta) == MessageBoxResult.Yes)
                {
                    InitUI(UIState.Consulta);
                }
            }
            catch (Exception ex)
            {
                string[] parameters = { "Cancelar", "ParametrosViewModel.CancelarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
                // After a failure, the snapshot from the last InitUI is put back on screen.
                RestaurarExecute();
            }
        }

        public override bool InitUI(UIState state)
        {
            // Always returns true. CodigoDescripcionBusiness is created before the Mutua call at
            // the end, because detalle_mutua_ValidarPropertyChanged looks up descriptions through
            // it.
            DisplayName = Resources.ParametrosViewModel_DisplayName;
            TituloPantalla = Resources.ParametrosViewModel_TituloPantalla;
            DescripcionPantalla = Resources.ParametrosViewModel_DescripcionPantalla;
            UIState = state;
            CodigoDescripcionBusiness = new CodigoDescripcionBusiness(FachadaDatos, MensajesUsuario);

            UIEnabled = true;
            PermitidoEditar = true;
            // UIState is assigned first so that the PermisoEditar getter, which reads UIState,
            // reflects the new state when the notification fires.
            PermisoEditar = UIState == UIState.Edicion;

            BuscarExecute();
            // The snapshot is taken after loading so it matches stored data; RestaurarExecute and
            // the save-completion checks rely on this order.
            detalleClone = ParametrosDetail.Clonar(Detalle);
            HabilitarDeshabilitarControler();
            detalle_mutua_ValidarPropertyChanged("Codigo");
            return true;
        }

        private void HabilitarDeshabilitarControler()
        {
            // The four Editable properties have no setters and depend on UIState and
            // Detalle.TipoRepresentacion, so any change to those must be followed by this call for
            // bindings to update.
            RaisePropertyChanged("EmpresaEditable");
            RaisePropertyChanged("GestoriaEditable");
            RaisePropertyChanged("MutuaEditable");
            RaisePropertyChanged("RepresentacionEditable");
            RaisePropertyChanged("Detalle");
        }


        protected override void BuscarExecute()
        {
            buscarExecute(true);
        }
        private void buscarExecute(bool cancelablePorUsuario)
        {
            try
            {
                
                // Loads the stored parameters and derives the DELTACONTA flag and the expander
                // visibility from the loaded TipoPresentacion. On failure, the error is handled
                // and the snapshot from the last InitUI is restored.
                this.Detalle = ParamBussiness.Obtener();
                if (this.Detalle == null)
                {
                    this.Detalle = new ParametrosDetail();
                }
                this.esDELTACONTA = Detalle.TipoPresentacion == Presentacion.DELTACONTA ? true : false;
                VisibleExpander = (!this.EsDELTACONTA) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
            }
            catch (Exception ex)
            {
                string[] parameters = { "Buscar", "ParametrosViewModel.BuscarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
                RestaurarExecute();
            }
        }

        protected override void EditarExecute()
        {
            try
            {
                // Reloads from storage and refreshes editability without changing UIState; the
                // switch to Edicion is made by CambiarAEdicionExecute.
                BuscarExecute();
                
                HabilitarDeshabilitarControler();
            }
            catch (Exception ex)
            {


                string[] parameters = { "Editar", "ParametrosViewModel.EditarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }}
		
        private Fenlaro.Comun.Delta.MVVM.Commands.RelayCommand cambiarAEdicionCommand;
        public Fenlaro.Comun.Delta.MVVM.Commands.RelayCommand CambiarAEdicionCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                if (cambiarAEdicionCommand == null)
                    cambiarAEdicionCommand = new Fenlaro.Comun.Delta.MVVM.Commands.RelayCommand(CambiarAEdicionExecute);
                return cambiarAEdicionCommand;
            }
        }
        private void CambiarAEdicionExecute()
        {
            try
            {
                // Edicion is set before PermisoEditar so its getter returns true, and
                // PermitidoEditar is turned off. The snapshot is not retaken here, so a restore
                // still returns to the state of the last InitUI.
                UIEnabled = true;
                base.UIState = UIState.Edicion;
                PermitidoEditar = false;
                PermisoEditar = UIState == UIState.Edicion;
                HabilitarDeshabilitarControler();            
            }
            catch (Exception ex)
            {
                string[] parameters = { "CambiarAEdicionExecute", "ParametrosViewModel.CambiarAEdicionExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
		}

        protected override void ObtenerTraerExecute(string campo)
        {
            // Only the "Mutua" field is handled; any other value does nothing.
            switch (campo)
            {
                case "Mutua":
                    {
                        try
                        {

                            ConsultarCodigoDescripcionViewModel CodDescConsultaViewModel = MVVMContainer.Current.Resolve<ConsultarCodigoDescripcionViewModel>();
                            // The lookup is limited to Mutua's own type and to entries valid on
                            // the current day.
                            CodDescConsultaViewModel.Consulta.Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.Mutua.Tipo);
                            CodDescConsultaViewModel.Consulta.FechaValidez = DateTime.Today;

                            CodDescConsultaViewModel.InitUI(UIState.Traer);

                            // The selection is read after the modal window returns.
                            this.ShowVentanaModal(CodDescConsultaViewModel, 600, 600, 600, 600, true);

                            // A row is copied only when it has both a code and a description; with
                            // no selection or an incomplete row, Mutua stays unchanged.
                            if (CodDescConsultaViewModel.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(CodDescConsultaViewModel.CodigoDescripcionSeleccionado.Codigo)
                                && !string.IsNullOrEmpty(CodDescConsultaViewModel.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.Mutua.Codigo = CodDescConsultaViewModel.CodigoDescripcionSeleccionado.Codigo;
                            }

                        }
                        catch (Exception ex)
                        {
                            string[] parameters = { "ObtenerTraerExecute", "ParametrosViewModel.ObtenerTraerExecute" };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
                        }
                        break;
                    }
            }
        }

        protected override bool PuedeObtenerTraer(string param)
        {
            // The lookup is allowed in any UI state.
            return true;
        }

        /// <summary>
        /// Indica si el campo Empresa es editable
        /// </summary>
        public bool EmpresaEditable
        {
            get
            {
                return (UIState == UIState.Edicion && Detalle != null && Detalle.TipoRepresentacion == TipoRepresentante.Empresa);
                
            }
        }

        /// <summary>
        /// Indica si el campo Gestoría es editable
        /// </summary>
        public bool GestoriaEditable
        {
            get
            {
                // Unlike the Empresa and Mutua fields, which open only for their own
                // representation, Gestoría opens for any of the three representations.
                return (UIState == UIState.Edicion && Detalle != null  && ( Detalle.TipoRepresentacion == TipoRepresentante.Empresa || Detalle.TipoRepresentacion == TipoRepresentante.Gestoria || Detalle.TipoRepresentacion == TipoRepresentante.Mutua));

            }
        }
        
        /// <summary>
        /// Indica si el campo Mutua es editable
        /// </summary>
        public bool MutuaEditable
        {
            get
            {
                return (UIState == UIState.Edicion && Detalle != null && Detalle.TipoRepresentacion == TipoRepresentante.Mutua);

            }
        }

        /// <summary>
        /// Indica si el campo Representacion es editable
        /// </summary>
        public bool RepresentacionEditable
        {
            get
            {
                return (UIState == UIState.Edicion && Detalle != null);

            }
        }  
      
        public void detalle_ValidarPropertyChanged(string propertyName)
        {
            // Entry point of the validation cascade, called by the detail on property changes and
            // directly by this class. Cases call each other: TipoPresentacion leads to
            // TipoRepresentacion, which leads to each CAT365 type and then its document. Each case
            // first clears its own error so no stale message survives. It then blanks a field that
            // does not apply, or reports D0017 when a required field is empty.
            bool validarCIF = true;
            switch (propertyName)
            {
                case "TipoPresentacion":
                    EsDELTACONTA = this.Detalle.TipoPresentacion == Presentacion.DELTACONTA ? true : false;
                    VisibleExpander = (!this.EsDELTACONTA) ? System.Windows.Visibility.Hidden : System.Windows.Visibility.Visible;
                    // Starting from TipoPresentacion makes eight calls in all: this one,
                    // TipoRepresentacion, TipoMutuaCAT365, DocuMutuaCAT365, TipoEmpresaCAT365,
                    // DocuEmpresaCAT365, TipoPersonaCAT365 and DocuPersonaCAT365. Each ends with
                    // its own editability refresh.
                    detalle_ValidarPropertyChanged("TipoRepresentacion");
                    break;
                case "TipoRepresentacion":
                    {
                        this.Detalle.SetPropertyError("TipoRepresentacion", "");

                        // The type cases run before the DELTA check below, but each tests DELTA
                        // itself, so their outcome does not depend on this order.
                        detalle_ValidarPropertyChanged("TipoMutuaCAT365");
                        detalle_ValidarPropertyChanged("TipoEmpresaCAT365");
                        detalle_ValidarPropertyChanged("TipoPersonaCAT365");
                        // A DELTA presentation carries no representation, so the value is
                        // cleared instead of reporting an error. Any other presentation requires
                        // one (D0017).
                        if (this.Detalle.TipoPresentacion == Presentacion.DELTA)
                            this.Detalle.TipoRepresentacion = null;
                        else if (this.Detalle.TipoRepresentacion == null)
                            this.Detalle.SetPropertyError("TipoRepresentacion", MensajesUsuario.ObtenerMensajeFuncional("D0017", "La Entidad"));
                        break;
                    }
                case "TipoEmpresaCAT365":
                    {
                        this.Detalle.SetPropertyError("TipoEmpresaCAT365", "");
                        
                            // The company type applies only to the Empresa representation; it is
                            // blanked for DELTA, a missing representation, Gestoria or Mutua.
                            if (this.Detalle.TipoPresentacion == Presentacion.DELTA || this.Detalle.TipoRepresentacion == null
                                || this.Detalle.TipoRepresentacion == TipoRepresentante.Gestoria || this.Detalle.TipoRepresentacion == TipoRepresentante.Mutua)
                                this.Detalle.TipoEmpresaCAT365 = "";
                            else if (string.IsNullOrEmpty( this.Detalle.TipoEmpresaCAT365))
                                this.Detalle.SetPropertyError("TipoEmpresaCAT365", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El Tipo"));
                        
                        // The document is rechecked after its type, because ValidacionCIF reads
                        // the type.
                        detalle_ValidarPropertyChanged("DocuEmpresaCAT365");
                        break;
                    }
                case "TipoMutuaCAT365":
                    {
                        this.Detalle.SetPropertyError("TipoMutuaCAT365", "");

                        // Same pattern as the Empresa type, but this type is kept only when the
                        // representation is Mutua.
                        if (this.Detalle.TipoPresentacion == Presentacion.DELTA || this.Detalle.TipoRepresentacion == null
                            || this.Detalle.TipoRepresentacion == TipoRepresentante.Empresa || this.Detalle.TipoRepresentacion == TipoRepresentante.Gestoria)
                            this.Detalle.TipoMutuaCAT365 = "";
                        else if (string.IsNullOrEmpty(this.Detalle.TipoMutuaCAT365))
                            this.Detalle.SetPropertyError("TipoMutuaCAT365", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El Tipo"));

                        detalle_ValidarPropertyChanged("DocuMutuaCAT365");
                        break;
                    }
                case "TipoPersonaCAT365":
                    {
                        this.Detalle.SetPropertyError("TipoPersonaCAT365", "");
                        // The person type applies to every representation. It is cleared only for
                        // DELTA or a missing representation.
                        if ( this.Detalle.TipoPresentacion == Presentacion.DELTA || this.Detalle.TipoRepresentacion == null)
                            this.Detalle.TipoPersonaCAT365 = "";
                        else if (string.IsNullOrEmpty(this.Detalle.TipoPersonaCAT365))
                            this.Detalle.SetPropertyError("TipoPersonaCAT365", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El Tipo"));

                        detalle_ValidarPropertyChanged("DocuPersonaCAT365");
                        break;
                    }
                case "DocuEmpresaCAT365":
                    {
                        this.Detalle.SetPropertyError("DocuEmpresaCAT365", "");
                        validarCIF = true;

                        // Same applicability as TipoEmpresaCAT365. A document counts as empty when
                        // it is null, or has no Letra, no DigitoControl and a blank Numero. Empty
                        // gives D0017; otherwise ValidacionCIF checks it against
                        // TipoEmpresaCAT365.
                        if (this.Detalle.TipoPresentacion == Presentacion.DELTA || this.Detalle.TipoRepresentacion == null
                            || this.Detalle.TipoRepresentacion == TipoRepresentante.Gestoria || this.Detalle.TipoRepresentacion == TipoRepresentante.Mutua)
                            this.Detalle.DocuEmpresaCAT365 = null;
                        else if (this.Detalle.DocuEmpresaCAT365 == null || (this.Detalle.DocuEmpresaCAT365.Letra == null && this.Detalle.DocuEmpresaCAT365.DigitoControl == null
                            && string.IsNullOrWhiteSpace(this.Detalle.DocuEmpresaCAT365.Numero)))
                            this.Detalle.SetPropertyError("DocuEmpresaCAT365", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El Documento"));
                        else if (this.detalle.DocuEmpresaCAT365 != null && (this.detalle.DocuEmpresaCAT365.DigitoControl != null 
                            || this.detalle.DocuEmpresaCAT365.Letra != null || !string.IsNullOrEmpty(this.detalle.DocuEmpresaCAT365.Numero)))
                        {
                            validarCIF = this.ValidacionCIF(this.detalle.DocuEmpresaCAT365, this.detalle.TipoEmpresaCAT365);
                            if (!validarCIF)
                            {
                                this.Detalle.SetPropertyError("DocuEmpresaCAT365", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El CIF"));
                            }
                        }

                        break;
                    }
                case "DocuPersonaCAT365":
                    {
                        this.Detalle.SetPropertyError("DocuPersonaCAT365", "");
                        validarCIF = true;

                        // Like its type, the person document is required for every representation
                        // and is set to null only under DELTA or with no representation.
                        if (this.Detalle.TipoPresentacion == Presentacion.DELTA || this.Detalle.TipoRepresentacion == null)
                            this.Detalle.DocuPersonaCAT365 = null;
                        else if (this.Detalle.DocuPersonaCAT365 == null || (this.Detalle.DocuPersonaCAT365.Letra == null && this.Detalle.DocuPersonaCAT365.DigitoControl == null
                            && string.IsNullOrWhiteSpace(this.Detalle.DocuPersonaCAT365.Numero)))
                            this.Detalle.SetPropertyError("DocuPersonaCAT365", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El Documento"));
                        else if (this.detalle.DocuPersonaCAT365 != null && (this.detalle.DocuPersonaCAT365.DigitoControl != null
                            || this.detalle.DocuPersonaCAT365.Letra != null || !string.IsNullOrEmpty(this.detalle.DocuPersonaCAT365.Numero)))
                        {
                            validarCIF = this.ValidacionCIF(this.detalle.DocuPersonaCAT365, this.detalle.TipoPersonaCAT365);
                            if (!validarCIF)
                            {
                                this.Detalle.SetPropertyError("DocuPersonaCAT365", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El CIF"));
                            }
                        }

                        break;
                    }
                case "DocuMutuaCAT365":
                    {
                        this.Detalle.SetPropertyError("DocuMutuaCAT365", "");
                        validarCIF = true;

                        // Kept only for the Mutua representation and checked against
                        // TipoMutuaCAT365.
                        if (this.Detalle.TipoPresentacion == Presentacion.DELTA || this.Detalle.TipoRepresentacion == null
                            || this.Detalle.TipoRepresentacion == TipoRepresentante.Empresa || this.Detalle.TipoRepresentacion == TipoRepresentante.Gestoria)
                            this.Detalle.DocuMutuaCAT365 = null;
                        else if (this.Detalle.DocuMutuaCAT365 == null || (this.Detalle.DocuMutuaCAT365.Letra == null && this.Detalle.DocuMutuaCAT365.DigitoControl == null
                            && string.IsNullOrWhiteSpace(this.Detalle.DocuMutuaCAT365.Numero)))
                            this.Detalle.SetPropertyError("DocuMutuaCAT365", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El Documento"));
                        else if (this.detalle.DocuMutuaCAT365 != null && (this.detalle.DocuMutuaCAT365.DigitoControl != null
                            || this.detalle.DocuMutuaCAT365.Letra != null || !string.IsNullOrEmpty(this.detalle.DocuMutuaCAT365.Numero)))
                        {
                            validarCIF = this.ValidacionCIF(this.detalle.DocuMutuaCAT365, this.detalle.TipoMutuaCAT365);
                            if (!(validarCIF))
                            {
                                this.Detalle.SetPropertyError("DocuMutuaCAT365", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El CIF"));
                            }
                        }

                        break;
                    }
                case "Mutua":
                    {
                        // A code without a description gives AD058, and no code gives D0015;
                        // otherwise the Codigo error stays cleared.
                        this.Detalle.Mutua.SetPropertyError("Codigo", null);

                        if (this.Detalle.Mutua != null && !System.String.IsNullOrEmpty(this.Detalle.Mutua.Codigo) && string.IsNullOrEmpty(this.Detalle.Mutua.Descripcion))
                        {
                            this.Detalle.Mutua.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));

                        }
                        else if (this.Detalle.Mutua == null  || string.IsNullOrEmpty(Detalle.Mutua.Codigo))
                        {
                            this.Detalle.Mutua.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Mutua"));
                        }

                        break;
                    }
                default:
                    break;
            }

            // Runs after every case, each nested call included, so a cascade refreshes the
            // bindings once per step.
            HabilitarDeshabilitarControler();
        }

        private bool ValidacionCIF(CIF cif, string tipo)
        {
            // Returns true for a null document, an empty type, or any type other than "3", "4" or
            // "6", and false for an empty Numero. Those three types select the "NIE", "CIF" and
            // "NIF" check passed to CalcularDC.
            bool validarCIF = true;
            if (cif != null)
            {
                if (string.IsNullOrEmpty(cif.Numero)) return false;
                if (!string.IsNullOrEmpty(tipo))
                {
                    switch (tipo)                        
                    {
                        case "3":
                            // Rejected before any check: letter Y or Z with more than seven
                            // characters not starting with '0'. For example, Letra 'Y' with Numero
                            // "12345678" returns false, while Numero "01234567" goes on to
                            // CalcularDC.
                            if (cif.Letra != null && (cif.Letra.Value == 'Y' || cif.Letra.Value == 'Z') && cif.Numero.Length > 7 && cif.Numero[0] != '0')
                                return false;

                            validarCIF = cif.CalcularDC("NIE");

                            // Called after CalcularDC whatever its result, on the same CIF
                            // instance that Detalle holds.
                            cif.FormatearNIEAyudaDelta();
                            break;
                        case "4":
                            validarCIF = cif.CalcularDC("CIF");

                            break;
                        case "6":
                            validarCIF = cif.CalcularDC("NIF");

                            break;
                    }
                }
            }
            return validarCIF;
        }

        public void detalle_mutua_ValidarPropertyChanged(string propertyName)
        {
            // Keeps Mutua.Descripcion in step with Mutua.Codigo: an empty code blanks the
            // description, and a known code takes the description found for Mutua's type at the
            // current time. Only "Codigo" triggers the lookup, but every call ends with the
            // "Mutua" validation case.
            CodigoDescripcionDetail CodDesc = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(this.Detalle.Mutua.Codigo))
                    {
                        this.Detalle.Mutua.Descripcion = string.Empty;
                    }
                    else
                    {
                        // Uses the CodigoDescripcionBusiness that InitUI creates.
                        CodDesc = this.CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey { Codigo = this.Detalle.Mutua.Codigo, Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(this.Detalle.Mutua.Tipo), FechaModificacion = System.DateTime.Now});
                        if (CodDesc != null)
                        {
                            this.Detalle.Mutua.Descripcion = CodDesc.Descripcion;
                        }
                        else
                        {
                            // An unknown code replaces Mutua with a new object, which gets this
                            // handler again, so edits to the new Mutua still reach this method.
                            this.Detalle.Mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
                            this.Detalle.Mutua.ValidarPropertyChanged += detalle_mutua_ValidarPropertyChanged;
                        }
                    }
                    break;
            }

            // For example, if an entered code has no match, Mutua is replaced; when the new
            // object's Codigo is empty, this check then reports D0015.
            detalle_ValidarPropertyChanged("Mutua");
        }
    }
}
