/*
 * Drives the detail screen of one injured-worker list: creating, loading, editing, validating,
 * saving, saving-and-sending and deleting the list and its workers. InitUI sets the screen state
 * and loads the list through RelacionSBBusiness. Assigning Detalle subscribes the change events of
 * the list and of its province, municipality, activity and entity objects; their handlers look up
 * descriptions and then run detalle_ValidarPropertyChanged, which sets the per-field errors and
 * the remesarOK flag that enables save-and-send. Saving and deleting run on two BackgroundWorkers
 * created in the constructor, and their completion handlers refresh the open
 * ConsultaRelacionSBViewModel workspaces. UIState, UIEnabled and the detalleClone snapshot taken
 * at load are shared by every command handler and decide what can be edited, cancelled or
 * restored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using FENLARO.Accidentes.AyudaDelta.Presentation.CodigoDescripcion.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;
using FENLARO.Accidentes.AyudaDelta.Presentation.Empresa.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Presentation.Properties;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using Fenlaro.Comun.Delta.MVVM;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Comun.WPF.Extensions;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel
{
    /// <summary>
    ///     Esta clase contiene las propiedades a las que se puede enlazar y los comandos que define la Vista.
    ///     Suscribe eventos del modelo y actualiza la propiedad correspondiente de la vista cuando el valor cambia.
    ///     Puedes usar estos datos directamente en los controles. Pero los datos de la vista deben estar
    ///     en la propia vista.  Incluye operaciones de manipulación de datos.
    /// </summary>
    internal class DetalleRelacionSBViewModel :
        DetalleViewModelBase<RelacionSBKey, string>
    {
        #region Campos -Fields-

        /// <summary>
        /// Receives the operation codes of securityOperations once, in the constructor; no other
        /// method here reads it.
        /// </summary>
        private SecurityProfile securityProfile;
        private readonly IOpenFileDialog openFileDialog;
        /// <summary>
        /// Runs both the plain save and save-and-send. Which of the two happens is decided by
        /// Detalle.GuardarRemesar at the moment DoWork reads it, not by which command started the
        /// worker.
        /// </summary>
        private BackgroundWorker _grabarBGWorker;
        /// <summary>
        /// Runs the delete of the current list; its DoWork catches its own exceptions, so its
        /// completion handler sees failures as a missing result rather than as e.Error.
        /// </summary>
        private BackgroundWorker _borrarBGWorker;
        /// <summary>
        /// Command fields start null and are filled on first read by their properties, then reused.
        /// </summary>
        private RelayCommand nuevoAccidentadoCommand;
        private RelayCommand editarAccidentadoCommand;
        private RelayCommand eliminarAccidentadoCommand;
        private RelayCommand visualizarAccidentadoCommand;
        private RelayCommand borrarCommand;
        private RelayCommand grabarRemesarCommand;
        /// <summary>
        /// Shared by every business object this view model creates (parameters, list, lookups,
        /// common operations), so all of them work over the same data facade.
        /// </summary>
        private FachadaDatosRelacionalBase fachadaDatos;
        /// <summary>
        /// Created empty in the constructor. The add, edit and delete worker handlers work on
        /// Detalle.Accidentados, not on this list.
        /// </summary>
        private BindingList<TrabajadorSB> lista;
        private RelacionSBBusiness relacionSBBusiness;
        private ComunBusiness comunBusiness;
        private CodigoDescripcionBusiness codigoDescripcionBusiness;
        private ParametrosBusiness paramBusiness;
        /// <summary>
        /// Parameters read once in the constructor. A null value collapses ModoCAT365Visibility and
        /// removes the FormatoRemesa requirement; RestaurarExecute reads its Mutua to prefill a new
        /// list.
        /// </summary>
        private ParametrosDetail param;
        private RelacionSBDetail detalle;
        /// <summary>
        /// Copy of the list taken right after each load in EditarExecute. Cancel and Restore hand
        /// the view a new clone of it, never this instance, so the snapshot stays untouched and can
        /// be reused any number of times.
        /// </summary>
        private RelacionSBDetail detalleClone;
        private ProviderCombos providerCombo;
        /// <summary>
        /// The worker chosen in the grid; the view, edit and delete worker handlers act on this
        /// instance.
        /// </summary>
        private TrabajadorSB accidentadoSeleccionado;
        /// <summary>
        /// Drives the CanExecute of the view, edit and delete worker commands; set from the view
        /// through ElementoSeleccionado.
        /// </summary>
        private bool elementoSeleccionado;
        private bool editarEnable;
        private bool permitidoEditar;
        /// <summary>
        /// Written by each validation pass (true when VerificarCampos returns no message) and by
        /// the worker add and delete handlers; read only by PuedeRemesar, so it decides whether
        /// save-and-send is offered.
        /// </summary>
        private bool remesarOK;

        #endregion

        #region Propiedades -Properties-

        public BindingList<TrabajadorSB> ListaAccidentadosSB
        {
            get { return lista; }
            set
            {
                if (value == lista) return;
                lista = value;
            }
        }

        /// <summary>
        /// Visible only when parameters were loaded and their presentation type is DELTACONTA; the
        /// same condition makes FormatoRemesa required in validar_relacionSB_FormatoRemesa. It has
        /// no backing field, so the view re-reads it only when MostrarOcultarControler raises its
        /// change.
        /// </summary>
        public Visibility ModoCAT365Visibility
        {
            get
            {
                return param != null && param.TipoPresentacion == Presentacion.DELTACONTA
                           ? Visibility.Visible
                           : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// PropiedadEditable and DatosAccidentadoEditable both mirror UIEnabled;
        /// HabilitarDeshabilitarControler raises their change after UIEnabled moves, since they
        /// have no notification of their own.
        /// </summary>
        public bool PropiedadEditable
        {
            get { return UIEnabled; }
        }

        public bool DatosAccidentadoEditable
        {
            get { return UIEnabled; }
        }

        /// <summary>
        ///     Obtiene o establece la colección de ventanas diálogos abiertas desde la ventana de Detalles
        ///     que NO son transaccionales y no han de estar bloqueadas mientras estén activas.
        /// </summary>
        /// <value>
        ///     <para>
        ///         Ejemplos de diálogos no transaccionales son ConsultarXYZ, DetallesXYZ transaccionales no
        ///         ya que estos últimos inician una nueva instancia de Negocio.
        ///     </para>
        /// </value>
        /// <remarks>
        ///     <para>
        ///         Se usan para precargar la colección de ventanas diálogos no transaccionales y así poder
        ///         permitir el trabajo de las mismas mientras la ventana de detalle esté disponible.
        ///     </para>
        ///     <para>
        ///         Cada vez que desde la ventana de detalle se abre un diálogo no transaccional, y éste no
        ///         existe ya en la colección, se crea expresamente este diálogo para que le proporcione el
        ///         Workspace como propiedad a través de UnityContainer y poder así aprovechar el contenedor Singleton de Negocios.
        ///     </para>
        ///     <para>
        ///         El uso de este Observable evita que cada vez que se abra uno de estos diálogos se resuelva a través de
        ///         UnityContainer y se pierda la consulta.
        ///     </para>
        /// </remarks>
        /// <seealso cref="ViewModelBase" />
        public ObservableCollection<ViewModelBase> DialogosAuxiliares { get; set; }

        public RelacionSBDetail Detalle
        {
            get { return detalle; }
            // The setter subscribes the validation handlers of the new list and of the four
            // code-description objects it holds at this moment. A null value, or one holding a
            // null ProvinciaCentro, MunicipioCentro, CodigoCNAE or Mutua, throws here. When a
            // lookup handler later replaces one of those objects, it has to subscribe the new one
            // itself, because this setter only saw the previous instance.
            set
            {
                if (value == detalle) return;
                detalle = value;
                detalle.ValidarPropertyChanged += detalle_ValidarPropertyChanged;
                detalle.ProvinciaCentro.ValidarPropertyChanged += detalle_provinciaCentro_ValidarPropertyChanged;
                detalle.MunicipioCentro.ValidarPropertyChanged += detalle_municipioCentro_ValidarPropertyChanged;
                detalle.CodigoCNAE.ValidarPropertyChanged += detalle_CNAE_ValidarPropertyChanged;
                detalle.Mutua.ValidarPropertyChanged += detalle_mutua_ValidarPropertyChanged;
                RaisePropertyChanged("Detalle");
            }
        }

        public bool EditarEnable
        {
            get { return editarEnable; }
            set
            {
                if (value == editarEnable) return;
                editarEnable = value;
                RaisePropertyChanged("EditarEnable");
            }
        }

        public bool PermitidoEditar
        {
            get { return permitidoEditar; }
            set
            {
                if (value == permitidoEditar) return;
                permitidoEditar = value;
                RaisePropertyChanged("PermitidoEditar");
            }
        }

        /// <summary>
        ///     Obtiene el negocio donde se establecen las operaciones a realizar sobre CodigoDescripcion.
        /// </summary>
        public CodigoDescripcionBusiness CodigoDescripcionBusiness
        {
            get { return codigoDescripcionBusiness; }
            set
            {
                if (codigoDescripcionBusiness == value) return;
                codigoDescripcionBusiness = value;
                RaisePropertyChanged("CodigoDescripcionBusiness");
            }
        }

        /// <summary>
        ///     Obtiene el negocio donde se establecen las operaciones a realizar sobre relaciones SB.
        /// </summary>
        public RelacionSBBusiness RelacionSBBusiness
        {
            // The business properties are replaced on every InitUI call, each built over
            // FachadaDatos and MensajesUsuario; the lookup handlers and the background save read
            // them, so InitUI must run before any edit reaches them.
            get { return relacionSBBusiness; }
            set
            {
                if (value == relacionSBBusiness) return;
                relacionSBBusiness = value;
                RaisePropertyChanged("RelacionSBBusiness");
            }
        }

        public ComunBusiness ComunBusiness
        {
            get { return comunBusiness; }
            set
            {
                if (value == comunBusiness) return;
                comunBusiness = value;
                RaisePropertyChanged("ComunBusiness");
            }
        }

        /// <summary>
        ///     Obtiene el FachadaDatos que accede a la fuente de datosfisica.
        /// </summary>
        public FachadaDatosRelacionalBase FachadaDatos
        {
            get { return fachadaDatos; }
            set
            {
                if (value == fachadaDatos) return;
                fachadaDatos = value;
                RaisePropertyChanged("FachadaDatos");
            }
        }

        /// <summary>
        /// Set by the grid selection. EditarAccidentadoExecute replaces it with the detail returned
        /// by the worker dialog.
        /// </summary>
        public TrabajadorSB AccidentadoSeleccionado
        {
            get { return accidentadoSeleccionado; }
            set
            {
                if (value == accidentadoSeleccionado) return;
                accidentadoSeleccionado = value;
                RaisePropertyChanged("AccidentadoSeleccionado");
            }
        }

        public bool ElementoSeleccionado
        {
            get { return elementoSeleccionado; }
            set
            {
                if (elementoSeleccionado == value) return;
                elementoSeleccionado = value;
                RaisePropertyChanged("ElementoSeleccionado");
            }
        }

        /// <summary>
        /// The tooltip texts are fetched from MensajesUsuario by message code on every read, not
        /// cached.
        /// </summary>
        public string ToolTipEmpresaCCC
        {
            get { return MensajesUsuario.ObtenerMensajeFuncional("AD017"); }
        }

        public string ToolTipEmpresasCIF
        {
            get { return MensajesUsuario.ObtenerMensajeFuncional("AD018"); }
        }

        public string ToolTipEmpresasPlantillas
        {
            get { return MensajesUsuario.ObtenerMensajeFuncional("AD020"); }
        }

        public string ToolTipTrabajadorNaff
        {
            get { return MensajesUsuario.ObtenerMensajeFuncional("AD012"); }
        }

        public ProviderCombos ProviderCombo
        {
            get { return providerCombo; }
            set
            {
                if (value == providerCombo) return;
                providerCombo = value;
                RaisePropertyChanged("ProviderCombo");
            }
        }

        #endregion

        #region Comandos -Commands-

        public RelayCommand NuevoAccidentadoCommand
        {
            get
            {
                // Created on first read together with its CanExecute predicate; later reads return
                // the same instance, so every binding shares one command.
                if (nuevoAccidentadoCommand == null)
                    nuevoAccidentadoCommand = new RelayCommand(
                        NuevoAccidentadoExecute, PuedeNuevoAccidentado);
                return nuevoAccidentadoCommand;
            }
        }

        public RelayCommand EditarAccidentadoCommand
        {
            get
            {
                if (editarAccidentadoCommand == null)
                    editarAccidentadoCommand = new RelayCommand(
                        EditarAccidentadoExecute, PuedeEditarAccidentado);
                return editarAccidentadoCommand;
            }
        }

        public RelayCommand EliminarAccidentadoCommand
        {
            get
            {
                if (eliminarAccidentadoCommand == null)
                    eliminarAccidentadoCommand = new RelayCommand(
                        EliminarAccidentadoExecute, PuedeEliminarAccidentado);
                return eliminarAccidentadoCommand;
            }
        }

        public RelayCommand VisualizarAccidentadoCommand
        {
            get
            {
                if (visualizarAccidentadoCommand == null)
                    visualizarAccidentadoCommand = new RelayCommand(
                        VisualizarAccidentadoExecute, PuedeVisualizarAccidentado);
                return visualizarAccidentadoCommand;
            }
        }

        public RelayCommand BorrarCommand
        {
            get
            {
                // Delete is offered only while the list is shown read-only: its CanExecute is
                // PuedeVisualizar, which is true just in UIState.Visualizacion.
                if (borrarCommand == null)
                    borrarCommand = new RelayCommand(
                        BorrarExecute, PuedeVisualizar);
                return borrarCommand;
            }
        }

        public RelayCommand GrabarRemesarCommand
        {
            get
            {
                // Save-and-send needs edit mode and a passing validation pass. A new list must
                // first be saved plainly, which moves it to Visualizacion, and then switched to
                // editing before this command enables.
                if (grabarRemesarCommand == null)
                    grabarRemesarCommand = new RelayCommand(
                        GrabarRemesarExecute, PuedeRemesar);
                return grabarRemesarCommand;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Inicializa una nueva instancia de la clase <see cref="DetalleRelacionSBViewModel" />.
        /// </summary>
        /// <param name="exceptionManager">
        ///     Servicio de tratamiento Centralizado de Excepciones no capturadas en toda la aplicación.
        /// </param>
        /// <param name="dialogService">
        ///     Servicio Dialogo
        /// </param>
        /// <param name="mensajesUsuario">
        ///     Servicio Mensajes de Usuario.
        /// </param>
        /// <param name="fachadaDatos">
        ///     Servicio Acceso a datos del mantenimiento de partes.
        /// </param>
        /// <param name="providerCombo">
        ///     Servicio acceso datos combos
        /// </param>
        /// <remarks>
        ///     En el constructor se inicializan el modelo, los comandos hay que suscribir los eventos correspondientes.
        /// </remarks>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = @"Se establecen propiedades que implementan INotifyPropertyChanged. 
                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")
        ]
        public DetalleRelacionSBViewModel(
            IDialogService dialogService,
            IOpenFileDialog openFileDialog,
            ExceptionManager exceptionManager,
            ProviderCombos providerCombo,
            MensajesUsuario mensajesUsuario,
            FachadaDatosRelacionalBase fachadaDatos, SecurityProfile securityProfile
            )
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
            this.securityProfile = securityProfile;
            // Detalle is assigned first so its validation handlers are subscribed before anything
            // else touches the list; the empty detail also serves InitUI calls that come with a
            // null key.
            Detalle = new RelacionSBDetail();
            ListaAccidentadosSB = new BindingList<TrabajadorSB>();
            this.openFileDialog = openFileDialog;
            FachadaDatos = fachadaDatos;
            DialogosAuxiliares = new ObservableCollection<ViewModelBase>();
            ProviderCombo = providerCombo;
            // The parameters are read here once per view model, over the same data facade.
            // ModoCAT365Visibility, validar_relacionSB_FormatoRemesa and RestaurarExecute use
            // param later without reloading it.
            paramBusiness = new ParametrosBusiness(FachadaDatos,MensajesUsuario);
            param = paramBusiness.Obtener();
            // Each worker gets its handlers once and is reused for every save or delete;
            // RunWorkerAsync throws InvalidOperationException if the same worker is started again
            // while still busy.
            _grabarBGWorker = new BackgroundWorker();
            _grabarBGWorker.DoWork += BgwGrabar_DoWork;
            _grabarBGWorker.RunWorkerCompleted += BgwGrabar_RunWorkerCompleted;
            _borrarBGWorker = new BackgroundWorker();
            _borrarBGWorker.DoWork += BgwBorrar_DoWork;
            _borrarBGWorker.RunWorkerCompleted += BgwBorrar_RunWorkerCompleted;

            // securityOperations is a static field declared below; static initializers run before
            // any instance constructor, so the array is already filled here.
            this.securityProfile.AgregarActualizar(securityOperations);
        }

        /// <summary>
        /// Operation codes registered with the security profile; they are passed as they are and
        /// not read anywhere else here.
        /// </summary>
        private static readonly string[] securityOperations= new string[]{"ADMU", "CONFP", "BORR", "GEST"};

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Prepares the screen for a state and an optional key and always returns true. It sets the
        /// texts, enables the UI, builds fresh business objects, then either starts a new list or
        /// loads the existing one, and ends with a full validation pass.
        /// </summary>
        public override bool InitUI(UIState estado, RelacionSBKey clave)
        {
            UIState = estado;
            EstablecerLiterales(estado, clave);
            UIEnabled = true;
            // Business objects are rebuilt on every InitUI call, all over the same FachadaDatos
            // and MensajesUsuario, so the lookup handlers and the save worker use the ones from
            // the latest call.
            RelacionSBBusiness = new RelacionSBBusiness(FachadaDatos, MensajesUsuario);
            CodigoDescripcionBusiness = new CodigoDescripcionBusiness(FachadaDatos, MensajesUsuario);
            ComunBusiness = new ComunBusiness(FachadaDatos, MensajesUsuario);

            #region Alta parte

            // A new list starts pending validation, with an editable code.
            if (UIState == UIState.Nuevo)
            {
                UIEnabled = true;
                CodigoEditable = true;
                Detalle.Estado = EnumMapper.DecodeEnumEstadoParteDes(EstadoParte.PendienteValidar);
            }

                #endregion

            else if (clave != null)
            {
                // For an existing list the key is loaded through EditarExecute, which replaces
                // Detalle, resubscribes its handlers and takes the snapshot used by Cancel and
                // Restore. In Visualizacion that load leaves UIEnabled false even though it was
                // set true above.
                PermisosEditarVisibility = Visibility.Visible;
                HabilitarDeshabilitarControler();
                EditarExecute(clave);
                
            }

            // Final notification and two forced passes. Calling the activity handler with 'Codigo'
            // fills or clears the CNAE description for the loaded period, and the pass with an
            // empty name recomputes every field error and remesarOK. With a null key outside
            // Nuevo, both run on the empty detail created in the constructor.
            HabilitarDeshabilitarControler();
            detalle_CNAE_ValidarPropertyChanged("Codigo");
            detalle_ValidarPropertyChanged("");
            return true;
        }

        public bool PuedeRemesar()
        {
            // True only in Edicion after a validation pass found every object valid and at least
            // one worker not deleted; Nuevo never qualifies.
            return remesarOK && UIState == UIState.Edicion;
        }

        public bool PuedeVisualizar()
        {
            // True only in Visualizacion; it is the CanExecute of BorrarCommand.
            return UIState == UIState.Visualizacion;
        }

        public bool PuedeNuevoAccidentado()
        {
            // Workers can be added in Edicion or Nuevo, with or without a selection.
            return UIState == UIState.Edicion || UIState == UIState.Nuevo;
        }

        public bool PuedeVisualizarAccidentado()
        {
            // Viewing a worker needs only a selection, so it also works while the list is
            // read-only.
            return elementoSeleccionado
                       ? true
                       : false;
        }

        public bool PuedeEditarAccidentado()
        {
            // Editing and deleting a worker need both an editable state (Edicion or Nuevo) and a
            // selected row.
            return (UIState == UIState.Edicion || UIState == UIState.Nuevo) && elementoSeleccionado
                       ? true
                       : false;
        }

        public bool PuedeEliminarAccidentado()
        {
            return (UIState == UIState.Edicion || UIState == UIState.Nuevo) && elementoSeleccionado
                       ? true
                       : false;
        }


        /// <summary>
        /// Central validation pass, run by the list's own change event, by the lookup handlers and
        /// after load, switch to edit, cancel and restore. It does nothing in Visualizacion. Each
        /// validar_ method clears its field's error and then sets at most one, so the errors always
        /// reflect the current values; validar_relacionSB_Naff runs after the CCC and Plantilla
        /// checks and can clear their errors, so its place in this sequence matters.
        /// </summary>
        public void detalle_ValidarPropertyChanged(string propertyName)
        {
            if (UIState != UIState.Visualizacion)
            {
                HabilitarDeshabilitarControler();
                MostrarOcultarControler();
                validar_relacionSB_CIF();
                validar_relacionSB_Provincia();
                validar_relacionSB_Municipio();
                validar_relacionSB_CodigoCNAE();
                validar_relacionSB_entidad();
                validar_relacionSB_FechaExpedicion();
                validar_relacionSB_FormatoRemesa();
                validar_relacionSB_Mes();
                validar_relacionSB_Anio();
                validar_relacionSB_RazonSocial();
                validar_relacionSB_DesCNAE();
                validar_relacionSB_NombreCompleto();
                validar_relacionSB_EnCalidad();
                validar_relacionSB_LugarExpedicion();
                validar_relacionSB_CCC_Correcto();
                validar_relacionSB_Plantilla();
                validar_relacionSB_Naff();
                // Only a change of CccCentro itself triggers the company lookup, so other edits
                // never overwrite the company fields copied from it.
                if (propertyName == "CccCentro")
                {
                    validar_relacionSB_CCC();
                }
                // A new period changes the validity date of the activity lookup. The CNAE handler
                // ends by calling this method with 'CNAE', which matches neither test, so the
                // nesting stops after one extra pass.
                if ((propertyName == "Anio") || (propertyName == "Mes"))
                {
                    detalle_CNAE_ValidarPropertyChanged("Codigo");
                }
                // remesarOK follows VerificarCampos: an empty message means every object reports
                // IsValid and at least one worker is not deleted.
                string ret = VerificarCampos();
                if (!String.IsNullOrEmpty(ret))
                {
                    remesarOK = false;
                }
                else
                {
                    remesarOK = true;
                }
            }
        }

        private void validar_relacionSB_FechaExpedicion()
        {
            // A null date passes; only a date later than the current moment gets AD153.
            Detalle.SetPropertyError("FechaExpedicion", null);
            if (Detalle.FechaExpedicion.HasValue && Detalle.FechaExpedicion.Value > DateTime.Now)
            {
                Detalle.SetPropertyError("FechaExpedicion",
                                         MensajesUsuario.ObtenerMensajeFuncional("AD153"));
            }
        }

        private void validar_relacionSB_Mes()
        {
            // Comparisons with a null Mes are false under lifted nullable operators, so null skips
            // the range test and reaches the second branch. Example: Mes 0 or 13 gives AD188, null
            // gives the D0015 required message with 'El Mes', and 1 to 12 leaves no error.
            Detalle.SetPropertyError("Mes", null);
            if (Detalle.Mes <= 0 || Detalle.Mes > 12)
            {
                Detalle.SetPropertyError("Mes",
                                         MensajesUsuario.ObtenerMensajeFuncional("AD188"));
            }
            else if (Detalle.Mes == null)
            {
                Detalle.SetPropertyError("Mes",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "El Mes" }));
            }
        }

        private void validar_relacionSB_FormatoRemesa()
        {
            // The remittance format is required only when parameters exist and their presentation
            // type is DELTACONTA; in any other mode an empty format passes.
            Detalle.SetPropertyError("FormatoRemesa", null);
            if (param != null &&
                param.TipoPresentacion == Presentacion.DELTACONTA &&
                string.IsNullOrEmpty(Detalle.FormatoRemesa))
            {
                Detalle.SetPropertyError("FormatoRemesa",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "El Formato de la Remesa" }));
            }
        }

        private void validar_relacionSB_Anio()
        {
            // The upper bound is read from the clock on each pass, so the accepted range grows by
            // one at each new year.
            int ano = DateTime.Now.Year;

            Detalle.SetPropertyError("Anio", null);
            // Accepted years run from 2003 to the current year inclusive. Example: 2002, or a year
            // after the current one, gives AD189; null makes both comparisons false and gets the
            // D0015 required message with 'El Año'.
            if (Detalle.Anio < 2003 || Detalle.Anio > ano)
            {
                Detalle.SetPropertyError("Anio",
                                         MensajesUsuario.ObtenerMensajeFuncional("AD189"));
            }
            else if (Detalle.Anio == null)
            {
                Detalle.SetPropertyError("Anio",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "El Año" }));
            }
        }

        private void validar_relacionSB_RazonSocial()
        {
            // Required-text checks follow one pattern: null or empty text sets D0015 with the
            // field's label as its argument, any other text clears the error. The same pattern
            // repeats for DesCNAE, NombreCompleto, EnCalidad and LugarExpedicion.
            Detalle.SetPropertyError("RazonSocial", null);
            if (string.IsNullOrEmpty(Detalle.RazonSocial))
            {
                Detalle.SetPropertyError("RazonSocial",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "El Nombre o Razón Social" }));
            }
        }

        private void validar_relacionSB_Plantilla()
        {
            Detalle.SetPropertyError("Plantilla", null);
            // Zero counts as missing just like null, so a workforce of 0 gets the required
            // message.
            if ((Detalle.Plantilla == null || Detalle.Plantilla == 0))
            {
                Detalle.SetPropertyError("Plantilla",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "La Plantilla" }));
            }
        }

        private void validar_relacionSB_DesCNAE()
        {
            Detalle.SetPropertyError("DesCNAE", null);
            if (string.IsNullOrEmpty(Detalle.DesCNAE))
            {
                Detalle.SetPropertyError("DesCNAE",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "El Texto Activ. Económica Ppal." }));
            }
        }

        private void validar_relacionSB_NombreCompleto()
        {
            Detalle.SetPropertyError("NombreCompleto", null);
            if (string.IsNullOrEmpty(Detalle.NombreCompleto))
            {
                Detalle.SetPropertyError("NombreCompleto",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "El Nombre y Apellidos" }));
            }
        }

        private void validar_relacionSB_EnCalidad()
        {
            Detalle.SetPropertyError("EnCalidad", null);
            if (string.IsNullOrEmpty(Detalle.EnCalidad))
            {
                Detalle.SetPropertyError("EnCalidad",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "En calidad" }));
            }
        }

        private void validar_relacionSB_LugarExpedicion()
        {
            Detalle.SetPropertyError("LugarExpedicion", null);
            if (string.IsNullOrEmpty(Detalle.LugarExpedicion))
            {
                Detalle.SetPropertyError("LugarExpedicion",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "El Lugar de Expedición " }));
            }
        }

        private void validar_relacionSB_Provincia()
        {
            // Three outcomes: code '99' gives AD058 with a label argument; a null or empty code
            // gives the D0015 required message; a code whose description is still empty, which is
            // how the province handler leaves a code it did not resolve, gives AD058 without
            // arguments.
            Detalle.ProvinciaCentro.SetPropertyError("Codigo", null);
            if (Detalle.ProvinciaCentro.Codigo != null &&
                Detalle.ProvinciaCentro.Codigo == "99")
            {
                Detalle.ProvinciaCentro.SetPropertyError("Codigo",
                                                         MensajesUsuario.ObtenerMensajeFuncional("AD058",
                                                                                                 new String[] { "La Provincia " }));
            }
            else
            {
                if (Detalle.ProvinciaCentro.Codigo == null ||
                    string.IsNullOrEmpty(Detalle.ProvinciaCentro.Codigo))
                {
                    Detalle.ProvinciaCentro.SetPropertyError("Codigo",
                                                             MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                                     new String[] { "La Provincia " }));
                }
                else if (Detalle.ProvinciaCentro.Codigo != null &&
                         !string.IsNullOrEmpty(Detalle.ProvinciaCentro.Codigo) &&
                         string.IsNullOrEmpty(Detalle.ProvinciaCentro.Descripcion))
                {
                    Detalle.ProvinciaCentro.SetPropertyError("Codigo",
                                                             MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                }
            }
        }

        private void validar_relacionSB_Municipio()
        {
            // Checked only when the province code is non-null and not '99'; a null province code
            // leaves the municipality unchecked. An empty province code clears the municipality
            // code instead of flagging it. Otherwise an empty municipality code is required, and
            // one without a resolved description gets AD058.
            Detalle.MunicipioCentro.SetPropertyError("Codigo", null);
            if (Detalle.ProvinciaCentro.Codigo != null &&
                Detalle.ProvinciaCentro.Codigo != "99")
            {
                if (string.IsNullOrEmpty(Detalle.ProvinciaCentro.Codigo))
                {
                    Detalle.MunicipioCentro.Codigo = string.Empty;
                }
                else
                {
                    if (Detalle.MunicipioCentro.Codigo == null ||
                        string.IsNullOrEmpty(Detalle.MunicipioCentro.Codigo))
                    {
                        Detalle.MunicipioCentro.SetPropertyError("Codigo",
                                                                 MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                                         new String[] { "El Municipio " }));
                    }
                    else if (Detalle.MunicipioCentro.Codigo != null &&
                             !string.IsNullOrEmpty(Detalle.MunicipioCentro.Codigo) &&
                             string.IsNullOrEmpty(Detalle.MunicipioCentro.Descripcion))
                    {
                        Detalle.MunicipioCentro.SetPropertyError("Codigo",
                                                                 MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                }
            }
        }

        private void validar_relacionSB_CodigoCNAE()
        {
            // Same pattern as the province check without the '99' case: an empty activity code is
            // required, and a code whose lookup left no description gets AD058.
            Detalle.CodigoCNAE.SetPropertyError("Codigo", null);
            if (Detalle.CodigoCNAE.Codigo == null ||
                string.IsNullOrEmpty(Detalle.CodigoCNAE.Codigo))
            {
                Detalle.CodigoCNAE.SetPropertyError("Codigo",
                                                    MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                            new String[] { "El CNAE " }));
            }
            else if (Detalle.CodigoCNAE.Codigo != null &&
                     !string.IsNullOrEmpty(Detalle.CodigoCNAE.Codigo) &&
                     string.IsNullOrEmpty(Detalle.CodigoCNAE.Descripcion))
            {
                Detalle.CodigoCNAE.SetPropertyError("Codigo",
                                                    MensajesUsuario.ObtenerMensajeFuncional("AD058"));
            }
        }

        private void validar_relacionSB_entidad()
        {
            // Entity check with the same pattern: empty code is required, a code without
            // description gets AD058.
            Detalle.Mutua.SetPropertyError("Codigo", null);
            if (Detalle.Mutua.Codigo == null ||
                string.IsNullOrEmpty(Detalle.Mutua.Codigo))
            {
                Detalle.Mutua.SetPropertyError("Codigo",
                                               MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                       new String[] { "La Entidad " }));
            }
            else if (Detalle.Mutua.Codigo != null &&
                     !string.IsNullOrEmpty(Detalle.Mutua.Codigo) &&
                     string.IsNullOrEmpty(Detalle.Mutua.Descripcion))
            {
                Detalle.Mutua.SetPropertyError("Codigo",
                                               MensajesUsuario.ObtenerMensajeFuncional("AD058"));
            }
        }

        private void validar_relacionSB_CCC_Correcto()
        {
            // A null CCC is reported as required. A CCC for which EstaIncompleto holds is an error
            // (AD152) only when its province or sequence part is filled; a complete one must also
            // pass CCC.ValidarCCCAyudaDelta on its digits without separators. An incomplete CCC
            // with neither province nor sequence sets no error.
            Detalle.SetPropertyError("CccCentro", null);
            if (Detalle.CccCentro != null)
            {
                if
                    ((Detalle.CccCentro.EstaIncompleto() &&
                      (Detalle.CccCentro.Provincia != null ||
                       Detalle.CccCentro.Secuencia != null)))
                {
                    Detalle.SetPropertyError("CccCentro",
                                             MensajesUsuario.ObtenerMensajeFuncional("AD152"));
                }
                else if (!Detalle.CccCentro.EstaIncompleto() &&
                         !CCC.ValidarCCCAyudaDelta(Detalle.CccCentro.ToStringSinBarras()))
                {
                    Detalle.SetPropertyError("CccCentro",
                                             MensajesUsuario.ObtenerMensajeFuncional("AD152"));
                }
            }
            else
            {
                Detalle.SetPropertyError("CccCentro", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El CCC " }));
            }
        }

        private void validar_relacionSB_CCC()
        {
            // Runs only when province, control and sequence are all present; a partial CCC leaves
            // the company fields alone.
            if (Detalle.CccCentro != null && Detalle.CccCentro.Provincia != null
                && Detalle.CccCentro.Control != null && Detalle.CccCentro.Secuencia != null)
            {
                EmpresasQuery consulta = new EmpresasQuery
                {
                    Ccc = new CCC
                    {
                        Provincia = Detalle.CccCentro.Provincia,
                        Control = Detalle.CccCentro.Control,
                        Secuencia = Detalle.CccCentro.Secuencia
                    }
                };

                // comunBusiness is the field set by InitUI, so this lookup depends on InitUI
                // having run.
                EmpresaDetail empresacalc = comunBusiness.ObtenerEmpresa(consulta);
                // The result counts as a match only when its CCC has all three parts. Then the
                // company's CIF (copied into a new CIF), name, activity text and workforce always
                // overwrite the list's values, while activity code, province and municipality are
                // copied only when the company has them.
                if (empresacalc.Ccc != null && empresacalc.Ccc.Provincia != null && empresacalc.Ccc.Control != null
                    && empresacalc.Ccc.Secuencia != null)
                {
                    detalle.CIFEmpresa = new CIF
                        {
                            DigitoControl = empresacalc.Cif.DigitoControl,
                            Numero = empresacalc.Cif.Numero,
                            Letra = empresacalc.Cif.Letra
                        };
                    detalle.RazonSocial = empresacalc.RazonSocial;
                    detalle.DesCNAE = empresacalc.DesCNAE;
                    if (empresacalc.CodigoCNAE != null)
                    {
                        detalle.CodigoCNAE.Codigo = empresacalc.CodigoCNAE.Codigo;
                    }
                    detalle.Plantilla = empresacalc.Plantilla;
                    if (empresacalc.Provincia != null)
                    {
                        detalle.ProvinciaCentro.Codigo = empresacalc.Provincia.Codigo;
                    }
                    if (empresacalc.Municipio != null)
                    {
                        detalle.MunicipioCentro.Codigo = empresacalc.Municipio.Codigo;
                    }
                    // Raised once after all copies so the view re-reads the whole detail.
                    RaisePropertyChanged("Detalle");
                }
            }
        }

        private void validar_relacionSB_Naff()
        {
            // A missing NAFF, or one for which both EstaIncompleto and EstaVacio hold, is
            // required. Any other NAFF clears the CCC and Plantilla errors set earlier in this
            // pass and empties Plantilla. Finally, any non-null CCC removes the NAFF error, so
            // either identifier on its own satisfies the pass.
            Detalle.SetPropertyError("NaffCentro", null);
            if (Detalle.NaffCentro == null ||
                ((Detalle.NaffCentro.EstaIncompleto()) && (Detalle.NaffCentro.EstaVacio())))
            {
                Detalle.SetPropertyError("NaffCentro", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El código NAFF" }));
            }
            else
            {
                Detalle.SetPropertyError("CccCentro", null);
                Detalle.SetPropertyError("Plantilla", null);
                // With Plantilla null, GrabarRemesarExecute skips its company comparison, so lists
                // identified by NAFF never ask to create or update a company.
                Detalle.Plantilla = null;
            }
            if (Detalle.CccCentro != null)
            {
                Detalle.SetPropertyError("NaffCentro", null);
            }
        }

        private void validar_relacionSB_CIF()
        {
            // A CIF with an empty number is rejected with D0017. With letter Y or Z, a number
            // longer than seven characters must start with '0': letter 'Y' with '12345678' is
            // rejected, with '01234567' it is accepted. An accepted CIF gets its control digit
            // calculated and is reformatted in place; a null CIF gets the D0015 required message.
            Detalle.SetPropertyError("CIFEmpresa", null);
            if (detalle.CIFEmpresa != null)
            {
                if (String.IsNullOrEmpty(detalle.CIFEmpresa.Numero))
                    Detalle.SetPropertyError("CIFEmpresa", MensajesUsuario.ObtenerMensajeFuncional("D0017", new string[] { "El CIF" }));
                else if (detalle.CIFEmpresa.Letra != null && (detalle.CIFEmpresa.Letra == 'Y' || detalle.CIFEmpresa.Letra == 'Z') && detalle.CIFEmpresa.Numero.Length > 7 && detalle.CIFEmpresa.Numero[0] != '0')
                    Detalle.SetPropertyError("CIFEmpresa", MensajesUsuario.ObtenerMensajeFuncional("D0017", new string[] { "El CIF" }));
                else
                {
                    Detalle.CIFEmpresa.CalcularDC();
                    Detalle.CIFEmpresa.FormatearNIEAyudaDelta();
                }
            }
            else
            {
                Detalle.SetPropertyError("CIFEmpresa",
                                         MensajesUsuario.ObtenerMensajeFuncional("D0015",
                                                                                 new String[] { "El CIF" }));
            }
            // Raised on every path because CalcularDC and FormatearNIEAyudaDelta change the CIF's
            // contents without replacing the object, which the view would otherwise not notice.
            Detalle.RaisePropertyChanged("CIFEmpresa");
        }

        public void detalle_relacionSB_ValidarPropertyChanged(string propertyName)
        {
            // Shared tail of the province, municipality and entity handlers. For 'Provincia' with
            // a resolved province description it may clear the municipality code under the test
            // below; every call, whatever the name, ends in a full validation pass. The activity
            // handler does not come through here.
            switch (propertyName)
            {
                case "Provincia":
                    //Si he borrado el codigo de la provincia, entonces se borra tmb el codigo del municipio
                    if (!String.IsNullOrEmpty(Detalle.ProvinciaCentro.Descripcion) &&
                        (!Detalle.MunicipioCentro.IsValid ||
                         String.IsNullOrEmpty(Detalle.MunicipioCentro.Codigo) ||
                         !Detalle.ProvinciaCentro.Equals(Detalle.MunicipioCentro.Codigo.Substring(0, 2))))
                    {
                        Detalle.MunicipioCentro.Codigo = string.Empty;
                    }
                    break;
            }
            detalle_ValidarPropertyChanged("DatosTrabajador");
        }

        public void detalle_provinciaCentro_ValidarPropertyChanged(string propertyName)
        {
            // Reacts only to 'Codigo'. An empty code clears the description. Any other code is
            // looked up for the province type with the current moment as validity date, and the
            // result's description is copied.
            switch (propertyName)
            {
                case "Codigo":

                    //Si he borrado el codigo de la provincia, entonces se borra tmb la descripción de la provincia
                    if (string.IsNullOrEmpty(Detalle.ProvinciaCentro.Codigo))
                    {
                        Detalle.ProvinciaCentro.Descripcion = string.Empty;
                    }
                    else
                    {
                        CodigoDescripcionDetail codigodesc =
                            CodigoDescripcionBusiness.ObtenerDescripcion(
                                new CodigoDescripcionKey
                                    {
                                        Codigo = Detalle.ProvinciaCentro.Codigo,
                                        Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion
                                            (Detalle.ProvinciaCentro.Tipo),
                                        FechaModificacion = DateTime.Now
                                    });
                        if (codigodesc != null)
                        {
                            Detalle.ProvinciaCentro.Descripcion = codigodesc.Descripcion;
                        }
                        else
                        {
                            // Nothing found: the whole ProvinciaCentro is replaced by an empty
                            // province object, which drops the typed code. The new instance is
                            // subscribed to this handler because the Detalle setter only
                            // subscribed the previous one.
                            Detalle.ProvinciaCentro = new CodigoDescripcionDetail(TiposCodigoDescripcion.PROVINCIAS);
                            Detalle.ProvinciaCentro.ValidarPropertyChanged += detalle_provinciaCentro_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            // Every event, whatever property it names, reaches the shared tail and so a full
            // validation pass.
            detalle_relacionSB_ValidarPropertyChanged("Provincia");
        }

        public void detalle_municipioCentro_ValidarPropertyChanged(string propertyName)
        {
            // Same as the province handler, except that the lookup also passes the current
            // province code as Filtro and the municipality type.
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.MunicipioCentro.Codigo))
                    {
                        Detalle.MunicipioCentro.Descripcion = string.Empty;
                    }
                    else
                    {
                        CodigoDescripcionDetail codigodesc =
                            CodigoDescripcionBusiness.ObtenerDescripcion(
                                new CodigoDescripcionKey
                                    {
                                        Codigo = Detalle.MunicipioCentro.Codigo,
                                        Tipo =
                                            EnumMapper.DecodeEnumTiposCodigoDescripcion(
                                                Detalle.MunicipioCentro.Tipo),
                                        Filtro = Detalle.ProvinciaCentro.Codigo,
                                        FechaModificacion = DateTime.Now
                                    });
                        if (codigodesc != null)
                        {
                            Detalle.MunicipioCentro.Descripcion = codigodesc.Descripcion;
                        }
                        else
                        {
                            // Replacing MunicipioCentro drops the entered code and its
                            // subscription; the new instance is subscribed again so later edits
                            // still reach validation.
                            Detalle.MunicipioCentro = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUNICIPIOS);
                            Detalle.MunicipioCentro.ValidarPropertyChanged += detalle_municipioCentro_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            detalle_relacionSB_ValidarPropertyChanged("Municipio");
        }

        public void detalle_CNAE_ValidarPropertyChanged(string propertyName)
        {
            // Same pattern as the province handler, but the validity date comes from the list's
            // period and the tail calls detalle_ValidarPropertyChanged directly with 'CNAE'.
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.CodigoCNAE.Codigo))
                    {
                        Detalle.CodigoCNAE.Descripcion = string.Empty;
                    }
                    else
                    {
                        // The activity description is looked up as valid on the first day of the
                        // list's period. For example, year 2021 and month 3 give 1 March 2021. A
                        // null or out-of-range year or month falls back to the current one, so the
                        // DateTime constructor never throws.
                        int anio = (Detalle.Anio == null || Detalle.Anio < DateTime.MinValue.Year || Detalle.Anio > DateTime.MaxValue.Year) ? DateTime.Now.Year : Detalle.Anio.Value;
                        int mes = (Detalle.Mes == null || Detalle.Mes < 1 || Detalle.Mes > 12) ? DateTime.Now.Month : Detalle.Mes.Value;
                        CodigoDescripcionDetail codigodesc =
                            CodigoDescripcionBusiness.ObtenerDescripcion(
                                new CodigoDescripcionKey
                                    {
                                        Codigo = Detalle.CodigoCNAE.Codigo,
                                        Tipo =
                                            EnumMapper.DecodeEnumTiposCodigoDescripcion(
                                                Detalle.CodigoCNAE.Tipo),
                                        FechaModificacion = new DateTime(anio, mes, 1),
                                    });
                        if (codigodesc != null)
                        {
                            Detalle.CodigoCNAE.Descripcion = codigodesc.Descripcion;
                        }
                        else
                        {
                            // Unknown activity for that period: the object is replaced by an empty
                            // activity object and resubscribed, as in the province handler.
                            Detalle.CodigoCNAE = new CodigoDescripcionDetail(TiposCodigoDescripcion.CNAEE);
                            Detalle.CodigoCNAE.ValidarPropertyChanged += detalle_CNAE_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            detalle_ValidarPropertyChanged("CNAE");
        }

        public void detalle_mutua_ValidarPropertyChanged(string propertyName)
        {
            // Entity lookup with the same pattern as the province handler, dated at the current
            // moment; an unresolved code replaces Mutua with an empty entity object.
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.Mutua.Codigo))
                    {
                        Detalle.Mutua.Descripcion = string.Empty;
                    }
                    else
                    {
                        CodigoDescripcionDetail codigodesc =
                            CodigoDescripcionBusiness.ObtenerDescripcion(
                                new CodigoDescripcionKey
                                    {
                                        Codigo = Detalle.Mutua.Codigo,
                                        Tipo =
                                            EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.Mutua.Tipo),
                                        FechaModificacion = DateTime.Now
                                    });
                        if (codigodesc != null)
                        {
                            Detalle.Mutua.Descripcion = codigodesc.Descripcion;
                        }
                        else
                        {
                            Detalle.Mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
                            Detalle.Mutua.ValidarPropertyChanged += detalle_mutua_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            detalle_relacionSB_ValidarPropertyChanged("Mutua");
        }

        /// <summary>
        ///     Valida que la empresa seleccionada coincida con el datos del 
        ///     parte de la trabajadora con los datos de la empresa encontrada con el código cc introducido
        /// </summary>
        private bool ValidarEmpresasIguales(EmpresaDetail emp1, RelacionSBDetail emp2)
        {
            // Compares nine fields in order and returns false at the first difference: CIF number,
            // letter and control digit, name, activity text and code, workforce, province and
            // municipality. Letter and control digit are compared as int?, so two nulls count as
            // equal and characters compare by code. Both workforce values are read with .Value, so
            // both must be set.
            if (emp1.Cif.Numero != emp2.CIFEmpresa.Numero)
                return false;

            if ((int?)emp1.Cif.Letra != (int?)emp2.CIFEmpresa.Letra)
                return false;

            if ((int?)emp1.Cif.DigitoControl != (int?)emp2.CIFEmpresa.DigitoControl)
                return false;

            if (emp1.RazonSocial != emp2.RazonSocial)
                return false;

            if (emp1.DesCNAE != emp2.DesCNAE)
                return false;

            if (emp1.CodigoCNAE.Codigo != emp2.CodigoCNAE.Codigo)
                return false;

            if (emp1.Plantilla.Value != emp2.Plantilla.Value)
                return false;

            if (emp1.Provincia.Codigo != emp2.ProvinciaCentro.Codigo)
                return false;

            if (emp1.Municipio.Codigo != emp2.MunicipioCentro.Codigo)
                return false;

            return true;
        }

        protected override void EditarExecute()
        {
            // Reloads the list by the key held in the current detail; used after a successful save
            // to show the stored version.
            EditarExecute(Detalle.ClaveRelacion);
        }

        private void EditarExecute(RelacionSBKey clave)
        {
            try
            {
                // The UI is disabled during the load. If Obtener throws, Detalle keeps its
                // previous value, UIEnabled stays false and the error goes to HandleException with
                // D0001.
                UIEnabled = false;
                Detalle = relacionSBBusiness.Obtener(clave);
                // The clone is the snapshot Cancel and Restore return to; it is retaken on every
                // load, including the reload after a save.
                detalleClone = RelacionSBDetail.Clonar(Detalle);
                // Only Edicion re-enables the UI; after a load in Visualizacion the screen stays
                // read-only.
                if (UIState == UIState.Edicion)
                {
                    RaisePropertyChanged("PropiedadEditable");
                    UIEnabled = true;
                }
                HabilitarDeshabilitarControler();
                // The validation pass has no effect in Visualizacion, so a read-only list keeps
                // whatever errors it had.
                detalle_ValidarPropertyChanged("");
            }
            catch (Exception ex)
            {
                // This param is a local array with context for the exception handler and hides the
                // parameters field inside this catch block only.
                string[] param = new string[] { "Editar", "DetalleRelacionSBViewModel.EditarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        protected override void GrabarExecute()
        {
            try
            {
                if (Detalle != null && Detalle.Estado=="REMESADO")
                {
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD063"));
                }
                else if (Detalle != null && Detalle.Estado == "PDTE. REMESAR")
                {
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD205"));
                }
                
                // A plain save is blocked only by errors on fields that carry some input, as
                // VerificarCamposErroneos checks; required fields left empty do not stop it. On a
                // failure its message is shown and the worker is not started.
                string mensajeerror = VerificarCamposErroneos();
                if (!string.IsNullOrEmpty(mensajeerror))
                {
                    ShowErrorMessageBox(mensajeerror);
                    return;
                }

                // A plain save never sends, even after a rejected save-and-send left the flag set.
                Detalle.GuardarRemesar = false;
                // The UI stays disabled until the completion handler either re-enables it after a
                // failure or reloads the list read-only after success.
                UIEnabled = false;
                _grabarBGWorker.RunWorkerAsync();

            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Grabar", "DetalleParteAccidenteViewModel.GrabarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        /// Runs the save on the worker thread. A new list goes through GrabarNuevo; an existing one
        /// through Grabar followed by GrabarEstadoPartes. Either way the returned key replaces
        /// ClaveRelacion and the local state text is set from GuardarRemesar. An exception thrown
        /// here reaches the completion handler as e.Error.
        /// </summary>
        private void BgwGrabar_DoWork(object sender, DoWorkEventArgs e)
        {
            RelacionSBResponse retValue = null;

            if (UIState == UIState.Nuevo)
            {
                retValue = RelacionSBBusiness.GrabarNuevo(Detalle);
                // With GuardarRemesar set, a new list is saved straight into pending batching.
                // Otherwise it stays pending validation.
                Detalle.ClaveRelacion = new RelacionSBKey { CodParteSB = retValue.RelacionSBKey.CodParteSB };
                if (Detalle.GuardarRemesar)
                {
                    Detalle.Estado = EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteRemesar);
                }
                else
                {
                    Detalle.Estado = EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteValidar);
                }
            }
            else
            {
                // For an existing list Grabar stores the data and GrabarEstadoPartes then writes
                // the state separately, passing the list's key, its current send code and the list
                // type.
                retValue = RelacionSBBusiness.Grabar(Detalle); 
                Detalle.ClaveRelacion = new RelacionSBKey { CodParteSB = retValue.RelacionSBKey.CodParteSB };
                ResponseBase validation = new ResponseBase();
                if (Detalle.GuardarRemesar)
                {
                    // On an existing list the state is written separately: pending batching when
                    // sending was asked for, otherwise pending validation. The local send code and
                    // date are cleared to match.
                    validation = ComunBusiness.GrabarEstadoPartes(Detalle.ClaveRelacion.CodParteSB, Detalle.CodigoRemesa, TipoParte.RelacionSB, EstadoParte.PendienteRemesar);
                    Detalle.Estado = EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteRemesar);
                    Detalle.CodigoRemesa = null;
                    Detalle.FechaRemesa = null;


                }
                else
                {
                    validation = ComunBusiness.GrabarEstadoPartes(Detalle.ClaveRelacion.CodParteSB, Detalle.CodigoRemesa, TipoParte.RelacionSB, EstadoParte.PendienteValidar);
                    Detalle.Estado = EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteValidar);
                    Detalle.CodigoRemesa = null;
                    Detalle.FechaRemesa = null;
                }
                
            }

            // e.Result is filled only for an invalid response; a null result means success to the
            // completion handler.
            if (retValue.ValidationResults.IsValidResponse == false)
            {
                e.Result = retValue;
            }
        }

        /// <summary>
        /// Runs after the save worker ends, on the thread that started it. An exception re-enables
        /// the UI and goes to HandleException; an invalid response re-enables the UI and shows its
        /// ErrorMessage; success reruns the search of every open list query without its message,
        /// switches to Visualizacion and reloads the stored list.
        /// </summary>
        [SuppressMessage("FENLARO.Comun.CodeAnalysis.Rules.Analyzers.CustomAnalyzer",
            "FR0034:ViewModelMethodShouldHaveCorrectProxyName",
            Justification = "Se usa un backgroundworker para no bloquear la interfaz en procesos pesados.")]
        private void BgwGrabar_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    UIEnabled = true;
                    string[] param = new string[] { "Modificar", "DetalleParteAccidenteViewModel.Grabar" };
                    HandleException(e.Error, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
                }
                else if (e.Result != null && ((RelacionSBResponse)e.Result).ValidationResults.IsValidResponse == false)
                {
                    UIEnabled = true;
                    ShowErrorMessageBox(((RelacionSBResponse)e.Result).ValidationResults.ErrorMessage);
                }
                else
                {
                    IEnumerable<ConsultaRelacionSBViewModel> consultasAbiertas = LocatorViewModel.Workspaces
                        .Where(op => (op is ConsultaRelacionSBViewModel) && LocatorViewModel.Workspaces.Contains(op))
                        .Select(op => (ConsultaRelacionSBViewModel)op);
                    // ToList takes the list of open queries once, before any of their searches
                    // run.
                    var consultas = consultasAbiertas.ToList();

                    foreach (var consultaRelacionSBViewModel in consultas)
                    {
                        consultaRelacionSBViewModel.MostrarMensaje = false;
                        consultaRelacionSBViewModel.BuscarExecute(false);
                    }
                    // The state must change before EditarExecute so the reload leaves UIEnabled
                    // false and the screen read-only; the reload also retakes the Cancel snapshot
                    // from the stored data.
                    UIState = UIState.Visualizacion;
                    EditarExecute();
                }
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Modificar", "DetalleParteAccidenteViewModel.Grabar" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        /// Stricter check used for save-and-send. It returns AD155 with the argument 'la grabación
        /// para remesar' unless the detail and its province, municipality, activity and entity
        /// objects all report IsValid, and an empty string otherwise. Its result only feeds
        /// remesarOK; no message box shows it.
        /// </summary>
        private string VerificarCampos()
        {
            string msj = "";

            // All five objects must be valid and the list must hold at least one injured worker.
            // Workers marked as deleted stay in the collection but are not counted.
            if (!(Detalle.IsValid && Detalle.ProvinciaCentro.IsValid && Detalle.MunicipioCentro.IsValid &&
                  Detalle.CodigoCNAE.IsValid && Detalle.Mutua.IsValid) ||
                !Detalle.Accidentados.Any(a => a.EstadoLogico != EstadoLogico.Borrado))
            {
                msj = MensajesUsuario.ObtenerMensajeFuncional("AD155", new string[] { "la grabación para remesar" });
            }

            return msj;
        }

        private void BorrarExecute()
        {
            try
            {
                string pregunta = string.Empty;

                // Asks for confirmation with AD149; only Yes disables the UI and starts the delete
                // worker, any other answer leaves everything unchanged.
                pregunta = MensajesUsuario.ObtenerMensajeFuncional("AD149");

                if (ShowConfirmationMessageBox(pregunta) == MessageBoxResult.Yes)
                {
                    UIEnabled = false;
                    _borrarBGWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Borrar Parte", "DetalleParteAccidenteViewModel.BorrarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }

        }

        private void BgwBorrar_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                RelacionSBResponse retValue = new RelacionSBResponse();

                // Deletes by the CodParteSB of the current key. An exception is caught here, so
                // e.Error stays null and e.Result stays unset, which the completion handler
                // reports with AD151.
                retValue = RelacionSBBusiness.Borrar(Detalle.ClaveRelacion.CodParteSB);

                e.Result = retValue;
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Borrar Parte", "DetalleParteAccidenteViewModel.BgwBorrar_DoWork" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        /// Runs after the delete worker ends. The splash window is closed on every path. A null or
        /// invalid result shows the response's ErrorMessage when it has one, or AD151 otherwise,
        /// and re-enables the UI. A valid result shows AD150, removes this workspace and reruns the
        /// search of every open list query.
        /// </summary>
        [SuppressMessage("FENLARO.Comun.CodeAnalysis.Rules.Analyzers.CustomAnalyzer",
            "FR0034:ViewModelMethodShouldHaveCorrectProxyName",
            Justification = "Se usa un backgroundworker para no bloquear la interfaz en procesos pesados.")]
        private void BgwBorrar_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                    string[] param = new string[] { "Borrar", "DetalleParteAccidenteViewModel.Borrar" };

                    HandleException(e.Error, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
                    UIEnabled = true;
                }
                else
                {
                    SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                    if (e.Result == null || ((RelacionSBResponse)e.Result).ValidationResults.IsValidResponse == false)
                    {
                        if (e.Result != null && !String.IsNullOrEmpty(((RelacionSBResponse)e.Result).ValidationResults.ErrorMessage)
                            )
                            ShowErrorMessageBox(((RelacionSBResponse)e.Result).ValidationResults.ErrorMessage);
                        else
                            ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD151", new string[] { "de borrado del parte" }));
                        UIEnabled = true;
                    }
                    else
                    {
                        ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD150"));
                        IEnumerable<ConsultaRelacionSBViewModel> consultasAbiertas = LocatorViewModel.Workspaces
                            .Where(op => (op is ConsultaRelacionSBViewModel) && LocatorViewModel.Workspaces.Contains(op))
                            .Select(op => (ConsultaRelacionSBViewModel)op);
                        // Materialized before Remove, so the lazy query over Workspaces is not
                        // evaluated while that collection changes.
                        var consultas = consultasAbiertas.ToList();

                        LocatorViewModel.Workspaces.Remove(this);
                        foreach (var consultaRelacionSBViewModel in consultas)
                        {
                            consultaRelacionSBViewModel.BuscarExecute(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Borrar Parte", "DetalleParteAccidenteViewModel.Borrar" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        /// Save-and-send. Before anything is changed it can reject with its own message and no
        /// save: a period equal to the current year and month (AD203), a non-deleted worker whose
        /// accident falls after the period (AD209), or a NAFF list without exactly one matching
        /// worker (AD176). It then disables the UI, sets GuardarRemesar, may flag company creation
        /// or update, and starts the same worker as a plain save.
        /// </summary>
        protected void GrabarRemesarExecute()
        {
            try
            {
                //Miro que el Parte no se haya remesado ya
                if (Detalle != null && Detalle.Estado=="REMESADO")
                {
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD206"));
                }

                //Hay que validar si el periodo del parte es igual o menor al mes en curso.
                if ((Detalle.Anio != null && Detalle.Mes != null &&
                     Detalle.Anio == DateTime.Now.Year && Detalle.Mes == DateTime.Now.Month))
                {
                    // Only the exact current year and month are rejected here; earlier periods go
                    // on to the worker checks.
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD203"));
                    return;
                }
                //Hay que validar que los que comiencen el proceso no generen errores
                foreach (TrabajadorSB acc in Detalle.Accidentados)
                {
                    // FechaAccidente.Value is read before the deleted check, so every worker in
                    // the collection needs an accident date. Example: period month 3 and an
                    // accident in month 4 of the same year give mesacc 4 > 3 and AD209; an
                    // accident in any month of an earlier year passes.
                    int anioacc = acc.FechaAccidente.Value.Year;
                    int mesacc = acc.FechaAccidente.Value.Month;
                    if (acc.EstadoLogico != EstadoLogico.Borrado && (anioacc > Detalle.Anio ||
                                                ((anioacc == Detalle.Anio && mesacc > Detalle.Mes))))
                    {
                        ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD209"));
                        return;
                    }
                }
                //Comprobar que la NAFF trabajadora y la del parte sean la misma si sólo hay un accidentado
                int nAccidentados = 0;
                // Counts only workers not marked Borrado; deleted ones stay in the collection.
                foreach (TrabajadorSB acc in detalle.Accidentados)
                {
                    if (acc.EstadoLogico != EstadoLogico.Borrado)
                    {
                        nAccidentados = nAccidentados + 1;
                    }
                }
                if ((detalle.NaffCentro != null) && (!detalle.NaffCentro.EstaVacio()))
                {
                    // With a non-empty list NAFF there must be exactly one non-deleted worker, and
                    // the first worker in the collection, when its NAFF is not empty, must not
                    // differ from the list's under the != test; otherwise AD176 stops the send.
                    if ((nAccidentados != 1) || ((!detalle.Accidentados[0].Naff.EstaVacio()) && (detalle.Accidentados[0].Naff != detalle.NaffCentro)))
                    {
                        ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD176"));
                        return;
                    }
                }
                
                //Comprobar que la empresa es correcta según el CCC de la empresa
                UIEnabled = false;
                Detalle.GuardarRemesar = true;
                // The company comparison runs only when Plantilla has a value;
                // validar_relacionSB_Naff empties it for NAFF-based lists. Each CCC part is read
                // with .Value here, so all three must be set whenever Plantilla is.
                if (Detalle.Plantilla != null)
                {
                    var parametroEmp1 = new EmpresasSnapshot();
                    var parametroEmp1Ccc = new CCC();
                    parametroEmp1Ccc.Control = Detalle.CccCentro.Control.Value;
                    parametroEmp1Ccc.Provincia = Detalle.CccCentro.Provincia.Value;
                    parametroEmp1Ccc.Secuencia = Detalle.CccCentro.Secuencia.Value;
                    parametroEmp1.Ccc = parametroEmp1Ccc;
                    EmpresaDetail empresacalc = CodigoDescripcionBusiness.ObtenerDatosEmpresa(parametroEmp1);
                    // A result without a sequence part means no company was found for this CCC;
                    // Yes to AD182 sets CrearEmpresa on the detail handed to the save. When a
                    // company exists but ValidarEmpresasIguales finds a difference, Yes to AD183
                    // sets ModificarEmpresa. A No in either case still saves and sends, just
                    // without that flag.
                    if (empresacalc.Ccc.Secuencia == null)
                    {
                        if (
                            ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD182")) ==
                            MessageBoxResult.Yes)
                        {
                            Detalle.CrearEmpresa = true;
                        }
                    }
                    else
                    {
                        if (!ValidarEmpresasIguales(empresacalc, Detalle))
                        {
                            if (
                                ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD183")) ==
                                MessageBoxResult.Yes)
                            {
                                Detalle.ModificarEmpresa = true;
                            }
                        }
                    }
                }
                // GuardarRemesar stays set on the detail. The background save reads it to move the
                // list to pending batching.
                _grabarBGWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "GrabarRemesar", "DetalleParteAccidenteViewModel.GrabarRemesarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        /// Lenient check for a plain save. A list with no CCC and no NAFF text returns AD196 at
        /// once. Otherwise each field's current error counts only when the field carries some
        /// input, so required-field errors on empty fields are ignored, and any counted error
        /// returns AD155 with 'la grabación'. Example: an empty RazonSocial has its D0015 error yet
        /// passes; a CCC with its province part set and an AD152 error blocks.
        /// </summary>
        private string VerificarCamposErroneos()
        {
            string msj = "";
            bool valido = true;

            // NaffCentro is dereferenced when CccCentro is null, so one of the two must exist for
            // this check to run.
            if ((detalle.CccCentro == null) && (string.IsNullOrEmpty(detalle.NaffCentro.ToStringSinBarras())))
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD196");
            }
            else
            {
                string mensajeerror = "";

                mensajeerror = detalle.GetError("Mes");
                // Month and year errors count only when a value was typed; an empty month or year
                // does not block a plain save.
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.Mes != null))
                    valido = false;

                mensajeerror = "";
                mensajeerror = detalle.GetError("Anio");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.Anio != null)) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.GetError("CIFEmpresa");
                // The CIF error counts when the CIF object exists and has a letter, a non-empty
                // number or a control digit; a CIF with all three empty passes.
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.CIFEmpresa != null) && ((!((detalle.CIFEmpresa.Letra == null) && string.IsNullOrEmpty(detalle.CIFEmpresa.Numero))) || (detalle.CIFEmpresa.DigitoControl != null))) 
                    valido = false;

                mensajeerror = "";
                mensajeerror = detalle.GetError("RazonSocial");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (!string.IsNullOrEmpty(detalle.RazonSocial))) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.GetError("CccCentro");
                // A CCC error counts only when at least one CCC part is filled; the NAFF check
                // below follows the same rule with its own parts.
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.CccCentro != null) &&
                    ((detalle.CccCentro.Control != null) || (detalle.CccCentro.Provincia != null) ||
                     (detalle.CccCentro.Secuencia != null)))
                {
                    valido = false;
                }

                mensajeerror = "";
                mensajeerror = detalle.GetError("Plantilla");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.Plantilla != null)) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.GetError("NaffCentro");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.NaffCentro != null) &&
                    ((detalle.NaffCentro.DigitoControl != null) || (detalle.NaffCentro.Provincia != null) ||
                     (detalle.NaffCentro.Secuencia != null)))
                {
                    valido = false;
                }

                mensajeerror = "";
                // Code-description errors count only when a code has been typed, so an empty
                // province, municipality, activity or entity code passes here.
                mensajeerror = detalle.ProvinciaCentro.GetError("Codigo");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.ProvinciaCentro != null) &&
                    (!string.IsNullOrEmpty(detalle.ProvinciaCentro.Codigo))) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.MunicipioCentro.GetError("Codigo");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.MunicipioCentro != null) &&
                    (!string.IsNullOrEmpty(detalle.MunicipioCentro.Codigo))) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.GetError("DesCNAE");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (!string.IsNullOrEmpty(detalle.DesCNAE))) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.CodigoCNAE.GetError("Codigo");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.CodigoCNAE != null) &&
                    (!string.IsNullOrEmpty(detalle.CodigoCNAE.Codigo))) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.GetError("NombreCompleto");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (!string.IsNullOrEmpty(detalle.NombreCompleto))) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.GetError("EnCalidad");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (!string.IsNullOrEmpty(detalle.EnCalidad))) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.GetError("LugarExpedicion");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (!string.IsNullOrEmpty(detalle.LugarExpedicion))) valido = false;

                mensajeerror = "";
                mensajeerror = detalle.Mutua.GetError("Codigo");
                if ((!string.IsNullOrEmpty(mensajeerror)) && (detalle.Mutua != null) &&
                    (!string.IsNullOrEmpty(detalle.Mutua.Codigo))) valido = false;

                mensajeerror = "";
                // The issue date is the one field whose error blocks whenever it is set, with no
                // input condition.
                mensajeerror = detalle.GetError("FechaExpedicion");
                if (!string.IsNullOrEmpty(mensajeerror))
                    valido = false;

                mensajeerror = "";
                if (!valido)
                {
                    msj = MensajesUsuario.ObtenerMensajeFuncional("AD155", new string[] { "la grabación" });
                }

                return msj;
            }
        }

        /// <summary>
        ///     Activa el modo edición de la entidad activa.
        /// </summary>
        protected override void CambiarAEdicionExecute()
        {
            try
            {
                // Switches to Edicion without reloading: the code stays locked, the titles show
                // the key, the computed properties are re-raised, and a validation pass recomputes
                // errors and remesarOK, which enables save-and-send when it passes.
                UIEnabled = true;
                UIState = UIState.Edicion;
                CodigoEditable = false;
                EstablecerLiterales(UIState, Detalle.ClaveRelacion);
                HabilitarDeshabilitarControler();
                MostrarOcultarControler();
                detalle_ValidarPropertyChanged("");
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "CambiarAEdicion", "DetalleParteAccidenteViewModel.CambiarAEdicionExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        ///     Cancela la edición.
        /// </summary>
        protected override void CancelarExecute()
        {
            try
            {
                // Only Yes to D0543 acts. In Edicion the detail returns to a clone of the load
                // snapshot and the screen goes read-only; in Nuevo this workspace is removed from
                // the open workspaces. Any other state changes nothing but the texts and
                // notifications.
                string pregunta = MensajesUsuario.ObtenerMensajeFuncional("D0543");

                if (ShowConfirmationMessageBox(pregunta) == MessageBoxResult.Yes)
                {
                    if (UIState == UIState.Edicion)
                    {
                        // Cloning again keeps detalleClone itself untouched, so the user can
                        // cancel or restore any number of times after one load.
                        Detalle = RelacionSBDetail.Clonar(detalleClone);
                        UIEnabled = false;
                        UIState = UIState.Visualizacion;
                    }
                    else if (UIState == UIState.Nuevo)
                    {
                        LocatorViewModel.Workspaces.Remove(this);
                    }

                    EstablecerLiterales(UIState, Detalle.ClaveRelacion);
                    HabilitarDeshabilitarControler();
                    MostrarOcultarControler();
                    // In Visualizacion this pass does nothing; it has effect only after cancelling
                    // a new list, whose state stays Nuevo.
                    detalle_ValidarPropertyChanged("Mes");
                }
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Cancelar", "DetalleParteAccidenteViewModel.CancelarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        ///     Restaura los valores del detalle.
        /// </summary>
        protected override void RestaurarExecute()
        {
            try
            {
                // Restores without confirmation. In Edicion the detail goes back to a new clone of
                // the snapshot. In Nuevo an empty detail replaces it, with null CIF, CCC and NAFF,
                // the entity code from the parameters and the pending-validation state text. Both
                // paths end with notifications and a validation pass.
                if (UIState == UIState.Edicion)
                {
                    var detallerestaura = RelacionSBDetail.Clonar(detalleClone);
                    Detalle = detallerestaura;
                    detalle_ValidarPropertyChanged("");
                }
                else if (UIState == UIState.Nuevo)
                {
                    Detalle = new RelacionSBDetail();
                    Detalle.CIFEmpresa = null;
                    Detalle.CccCentro = null;
                    Detalle.NaffCentro = null;
                    detalle_ValidarPropertyChanged("");
                    // param here is the parameters field loaded in the constructor; the param
                    // array declared in the catch block is a separate local.
                    Detalle.Mutua.Codigo = param.Mutua.Codigo;
                    Detalle.Estado = "PDTE. VALIDAR";
                }
                HabilitarDeshabilitarControler();
                detalle_ValidarPropertyChanged("");
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Restaurar", "DetalleParteAccidenteViewModel.RestaurarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        ///     Edita un detalle de mutua patronal alta en el parte
        /// </summary>
        /// <param name="campo">Campo que llama al popup</param>
        protected override void ObtenerTraerExecute(string campo)
        {
            // Opens a search dialog for the field named by campo and copies the choice back. One
            // code-description search view model is resolved per call; each case sets its type and
            // validity date, starts it in Traer state and shows it, then copies code and
            // description only when both are non-empty, so closing without a choice changes
            // nothing. Each case has its own try and catch; an unknown campo does nothing.
            try
            {
                var viewModel = MVVMContainer.Current.Resolve<ConsultarCodigoDescripcionViewModel>();
                switch (campo)
                {
                    case "MutuaSB":
                        ////////////////////////////////////////////////
                        //////               ENTIDAD              //////
                        ////////////////////////////////////////////////
                        try
                        {
                            // 'MutuaSB' here and 'EntidadSB' below both search the entity list and
                            // fill Detalle.Mutua, so the two field names behave the same.
                            viewModel.Consulta.Tipo = "MUTUAS";
                            viewModel.Consulta.FechaValidez = DateTime.Today;
                            bool ret = viewModel.InitUI(UIState.Traer);

                            ShowVentanaModal(viewModel, 600, 600, 600, 600, true);

                            if (viewModel.CodigoDescripcionSeleccionado != null &&
                                !string.IsNullOrEmpty(viewModel.CodigoDescripcionSeleccionado.Codigo) &&
                                !string.IsNullOrEmpty(
                                    viewModel.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.Mutua.Codigo = viewModel.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.Mutua.Descripcion =
                                    viewModel.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex)
                        {
                            string[] paramv1 = new string[]
                                {
                                    "Obtener Código-Descripción",
                                    "DetalleParteSBViewModel.ObtenerTraerExecute"
                                };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", paramv1);
                        }
                        break;

                    case "ProvinciaSB":
                        //////////////////////////////////////////////////
                        ////////////////    PROVINCIA   //////////////////
                        //////////////////////////////////////////////////

                        try
                        {
                            viewModel.Consulta.Tipo = "PROVINCIAS";
                            viewModel.Consulta.FechaValidez = DateTime.Today;
                            bool ret = viewModel.InitUI(UIState.Traer);

                            ShowVentanaModal(viewModel, 600, 600, 600, 600, true);

                            if (viewModel.CodigoDescripcionSeleccionado != null &&
                                !string.IsNullOrEmpty(viewModel.CodigoDescripcionSeleccionado.Codigo) &&
                                !string.IsNullOrEmpty(
                                    viewModel.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.ProvinciaCentro.Codigo = viewModel.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.ProvinciaCentro.Descripcion =
                                    viewModel.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex)
                        {
                            string[] paramv1 = new string[]
                                {
                                    "Obtener Código-Descripción",
                                    "DetalleParteSBViewModel.ObtenerTraerExecute"
                                };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", paramv1);
                        }
                        break;

                    case "MunicipioSB":
                        //////////////////////////////////////////////////
                        ////////////////    MUNICIPIO   //////////////////
                        //////////////////////////////////////////////////

                        try
                        {
                            viewModel.Consulta.Tipo = "MUNICIPIOS";
                            // The municipality search also receives the current province code as
                            // its filter.
                            viewModel.Consulta.Filtro = Detalle.ProvinciaCentro.Codigo;
                            viewModel.Consulta.FechaValidez = DateTime.Today;
                            bool ret = viewModel.InitUI(UIState.Traer);

                            ShowVentanaModal(viewModel, 600, 600, 600, 600, true);

                            if (viewModel.CodigoDescripcionSeleccionado != null &&
                                !string.IsNullOrEmpty(viewModel.CodigoDescripcionSeleccionado.Codigo) &&
                                !string.IsNullOrEmpty(
                                    viewModel.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.MunicipioCentro.Codigo = viewModel.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.MunicipioCentro.Descripcion =
                                    viewModel.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex)
                        {
                            string[] paramv1 = new string[]
                                {
                                    "Obtener Código-Descripción",
                                    "DetalleParteSBViewModel.ObtenerTraerExecute"
                                };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", paramv1);
                        }
                        break;

                    case "CNAESB":
                        /////////////////////////////////////////////
                        ////////            CNAE           //////////
                        /////////////////////////////////////////////

                        try
                        {
                            viewModel.Consulta.Tipo = "CNAEE";
                            //Establezco la fecha de validez de la actividad económica para la busqueda de la descripcion
                            //de la actividad
                            int anio = (Detalle.Anio == null || Detalle.Anio < DateTime.MinValue.Year || Detalle.Anio > DateTime.MaxValue.Year) ? DateTime.Now.Year : Detalle.Anio.Value;
                            int mes = (Detalle.Mes == null || Detalle.Mes < 1 || Detalle.Mes > 12) ? DateTime.Now.Month : Detalle.Mes.Value;
                            // The activity search uses the same validity date as the lookup: the
                            // first day of the list's period, or the current month when the period
                            // is empty or out of range.
                            viewModel.Consulta.FechaValidez = new DateTime(anio, mes, 1);
                            bool ret = viewModel.InitUI(UIState.Traer);

                            ShowVentanaModal(viewModel, 600, 600, 600, 600, true);

                            if (viewModel.CodigoDescripcionSeleccionado != null &&
                                   !string.IsNullOrEmpty(viewModel.CodigoDescripcionSeleccionado.Codigo) &&
                                   !string.IsNullOrEmpty(
                                       viewModel.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.CodigoCNAE.Codigo = viewModel.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.CodigoCNAE.Descripcion =
                                    viewModel.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex)
                        {
                            string[] paramv1 = new string[]
                                {
                                    "Obtener Código-Descripción",
                                    "DetalleParteSBViewModel.ObtenerTraerExecute"
                                };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", paramv1);
                        }
                        break;

                    case "EntidadSB":
                        /////////////////////////////////////////////
                        ////////            ENTIDAD           //////////
                        /////////////////////////////////////////////

                        try
                        {
                            viewModel.Consulta.Tipo = "MUTUAS";
                            viewModel.Consulta.FechaValidez = DateTime.Today;
                            bool ret = viewModel.InitUI(UIState.Traer);

                            ShowVentanaModal(viewModel, 600, 600, 600, 600, true);

                            if (viewModel.CodigoDescripcionSeleccionado != null &&
                                !string.IsNullOrEmpty(viewModel.CodigoDescripcionSeleccionado.Codigo) &&
                                !string.IsNullOrEmpty(
                                    viewModel.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.Mutua.Codigo = viewModel.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.Mutua.Descripcion =
                                    viewModel.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex)
                        {
                            string[] paramv1 = new string[]
                                {
                                    "Obtener Código-Descripción", "DetalleParteSBViewModel.ObtenerTraerExecute"
                                };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", paramv1);
                        }
                        break;

                    case "CCCSB":
                        /////////////////////////////////////////////
                        ////////            CCC           //////////
                        /////////////////////////////////////////////

                        try
                        {
                            // The CCC search uses a company search view model. When the chosen
                            // company has a CCC with some text, its CCC, workforce, province,
                            // municipality, activity text and code, CIF and name are copied into
                            // the list.
                            var viewModelEmpresa = MVVMContainer.Current.Resolve<ConsultarEmpresaViewModel>();
                            viewModel.Consulta.FechaValidez = DateTime.Today;
                            bool ret = viewModelEmpresa.InitUI(UIState.Traer);

                            ShowVentanaModal(viewModelEmpresa, 600, 600, 600, 600, true);

                            if (viewModelEmpresa.DetalleEmpresa != null && viewModelEmpresa.DetalleEmpresa.Ccc != null
                                && !string.IsNullOrEmpty(viewModelEmpresa.DetalleEmpresa.Ccc.ToStringSinBarras()))
                            {
                                // StringToCCC rebuilds a CCC for the list from the company's CCC
                                // text without separators.
                                Detalle.CccCentro = CCC.StringToCCC(viewModelEmpresa.DetalleEmpresa.Ccc.ToStringSinBarras());
                                Detalle.Plantilla = viewModelEmpresa.DetalleEmpresa.Plantilla;
                                Detalle.ProvinciaCentro.Codigo = viewModelEmpresa.DetalleEmpresa.Provincia.Codigo;
                                Detalle.MunicipioCentro.Codigo = viewModelEmpresa.DetalleEmpresa.Municipio.Codigo;
                                Detalle.DesCNAE = viewModelEmpresa.DetalleEmpresa.DesCNAE;
                                Detalle.CodigoCNAE.Codigo = viewModelEmpresa.DetalleEmpresa.CodigoCNAE.Codigo;
                                Detalle.CIFEmpresa = viewModelEmpresa.DetalleEmpresa.Cif;
                                Detalle.RazonSocial = viewModelEmpresa.DetalleEmpresa.RazonSocial;
                                Detalle.Plantilla = viewModelEmpresa.DetalleEmpresa.Plantilla;
                            }
                        }
                        catch (Exception ex)
                        {
                            string[] paramv1 = new string[]
                                {
                                    "Obtener Código-Descripción",
                                    "DetalleParteSBViewModel.ObtenerTraerExecute"
                                };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", paramv1);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                string[] param1 = new string[] { "ObtenerTraer", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001");
            }
        }

        /// <summary>
        ///     Indica si se dispara el evento de buscar Cod-Desc.
        /// </summary>
        /// <param name="param">Desde donde se llama.</param>
        /// <returns>Si se puede ir a buscar la lupa.</returns>
        protected override bool PuedeObtenerTraer(string param)
        {
            // Every search button is always enabled, in any state and for any field.
            return true;
        }

        private void EstablecerLiterales(UIState estado, RelacionSBKey clave)
        {
            // Sets the window name, title and description from resources by state. In Edicion and
            // Visualizacion the name ends with the key's CCC text, or with its NAFF text when the
            // CCC is null or prints as empty, so clave must not be null in those states. Nuevo
            // ignores clave; any other state leaves the texts as they were.
            string codigorelacion = string.Empty;
            switch (estado)
            {
                case UIState.Nuevo:
                    DisplayName = Resources.DetalleParteAccidenteSBViewModel_DisplayName_Nuevo;
                    TituloPantalla = Resources.DetalleParteAccidenteSBViewModel_TituloPantalla_Nuevo;
                    DescripcionPantalla = Resources.DetalleParteAccidenteSBViewModel_DescripcionPantalla_Nuevo;
                    break;

                case UIState.Edicion:
                    codigorelacion = (clave.Ccc != null && !string.IsNullOrEmpty(clave.Ccc.ToString()))
                                         ? clave.Ccc.ToString() : clave.Naff.ToString();
                    DisplayName = Resources.DetalleParteAccidenteSBViewModel_DisplayName_Edicion +
                                  codigorelacion.ToString().Trim();
                    TituloPantalla = Resources.DetalleParteAccidenteSBViewModel_TituloPantalla_Edicion;
                    DescripcionPantalla = Resources.DetalleParteAccidenteSBViewModel_DescripcionPantalla_Edicion;
                    break;

                case UIState.Visualizacion:
                    codigorelacion = (clave.Ccc != null && !string.IsNullOrEmpty(clave.Ccc.ToString()))
                                         ? clave.Ccc.ToString() : clave.Naff.ToString();
                    DisplayName = Resources.DetalleParteAccidenteSBViewModel_DisplayName_Visualizacion +
                                  codigorelacion.ToString().Trim();
                    TituloPantalla = Resources.DetalleParteAccidenteSBViewModel_TituloPantalla_Visualizacion;
                    DescripcionPantalla = Resources.DetalleParteAccidenteSBViewModel_DescripcionPantalla_Visualizacion;
                    break;
            }
        }

        /// <summary>
        ///     Método para abrir ventana modal para añadir un trabajador
        /// </summary>
        private void NuevoAccidentadoExecute()
        {
            try
            {

                // Counts the workers not marked Borrado.
                int n = detalle.Accidentados.Where(n1 => detalle.Accidentados.Count() > 0 && 
                                                    !(n1.EstadoLogico == EstadoLogico.Borrado)).Count();
                // A list with a non-empty NAFF holds at most one worker: when one non-deleted
                // worker already exists, AD201 is shown and no dialog opens.
                if ((n > 0) && ((detalle.NaffCentro != null) && (!detalle.NaffCentro.EstaVacio()) ))
                {
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD201"));
                    return;
                }
                var viewModel = MVVMContainer.Current.Resolve<DetalleAccidentadoViewModel>();
                // The dialog gets the list's own worker collection, its year and month, and its
                // NAFF, or a new empty NAFSS when EstaIncompleto holds for the list's NAFF.
                viewModel.ListaAccidentados = detalle.Accidentados;
                if (detalle.Anio != null) viewModel.AnioRelacion = detalle.Anio;
                else viewModel.AnioRelacion = null;
                if (detalle.Mes != null) viewModel.MesRelacion = detalle.Mes;
                else viewModel.MesRelacion = null;
                
                //Pasar las NAFF/CCC
                if (!detalle.NaffCentro.EstaIncompleto()) 
                    viewModel.NaffRelacion = detalle.NaffCentro;
                else
                     viewModel.NaffRelacion = new NAFSS();
                viewModel.InitUI(UIState.Nuevo);
                ShowVentanaModal(viewModel, 650, 650, 275, 275,false);
                if (viewModel.Detalle != null)
                {
                    // Only an accepted dialog adds the worker. After Add the count is at least
                    // one, so remesarOK becomes true until the next validation pass recomputes it.
                    if (viewModel.HaAceptado == true)
                    {
                        Detalle.Accidentados.Add(viewModel.Detalle);
                        if (Detalle.Accidentados.Count > 0)
                            remesarOK = true;
                        else
                        {
                            remesarOK = false;
                        }
                        RaisePropertyChanged("Detalle");
                    }
                    RaisePropertyChanged("Detalle");
                }
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "NuevoAccidentado", "DetalleParteAccidenteViewModel.NuevoAccidentadoExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001");
            }
        }

        private void EditarAccidentadoExecute()
        {
            try
            {
                // Opens the worker dialog on the selected worker with the same context a new
                // worker gets: the shared collection, the period and the list's NAFF or an empty
                // one.
                var viewModel = MVVMContainer.Current.Resolve<DetalleAccidentadoViewModel>();
                viewModel.ListaAccidentados = detalle.Accidentados;
                if (detalle.Anio != null) viewModel.AnioRelacion = detalle.Anio;
                else viewModel.AnioRelacion = null;
                if (detalle.Mes != null) viewModel.MesRelacion = detalle.Mes;
                else viewModel.MesRelacion = null;
                if (!detalle.NaffCentro.EstaIncompleto()) 
                    viewModel.NaffRelacion = detalle.NaffCentro;
                else
                    viewModel.NaffRelacion = new NAFSS();


                viewModel.InitUI(UIState.Edicion, this.AccidentadoSeleccionado);
                ShowVentanaModal(viewModel, 650, 650, 275, 275,false);
                if (viewModel.Detalle != null)
                {
                    // El diálogo devuelve el mismo trabajador al aceptar y, al cancelar, la copia
                    // tomada antes de editar; lo devuelto ocupa en la lista el lugar del editado.
                    detalle.Accidentados[detalle.Accidentados.IndexOf(this.AccidentadoSeleccionado)] = viewModel.Detalle;
                    this.AccidentadoSeleccionado = viewModel.Detalle;
                    // The entry is marked Modificado whenever the dialog returns a detail, whether
                    // or not it was accepted.
                    AccidentadoSeleccionado.EstadoLogico = EstadoLogico.Modificado;
                    RaisePropertyChanged("Detalle");
                }
                RaisePropertyChanged("Detalle");
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "EditarAccidentado", "DetalleParteAccidenteViewModel.EditarAccidentadoExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001");
            }
        }

        private void EliminarAccidentadoExecute()
        {
            try
            {
                // Deletion is logical: the worker stays in the collection marked Borrado, which
                // VerificarCampos, GrabarRemesarExecute and NuevoAccidentadoExecute skip.
                // remesarOK is then set from whether any undeleted worker remains.
                accidentadoSeleccionado.EstadoLogico = EstadoLogico.Borrado;
                //Control de guardar para remesar no permitido si no hay accidentados
                if (Detalle.Accidentados.Any(a => a.EstadoLogico != EstadoLogico.Borrado))
                    remesarOK = true;
                else
                {
                    remesarOK = false;
                }
                RaisePropertyChanged("Detalle");

                // Reassigning the collection through null gives Accidentados two real changes of
                // value, so views bound to it re-read the list and its new states.
                BindingList<TrabajadorSB> result = detalle.Accidentados;
                Detalle.Accidentados = null;
                Detalle.Accidentados = result;

                accidentadoSeleccionado = null;
                RaisePropertyChanged("Detalle");
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "EliminarAccidentado", "DetalleParteAccidenteViewModel.EliminarAccidentadoExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001");
            }
        }

        private void VisualizarAccidentadoExecute()
        {
            try
            {
                // Read-only view of the selected worker; the dialog gets neither the collection
                // nor the period, and nothing is read back from it.
                var viewModel = MVVMContainer.Current.Resolve<DetalleAccidentadoViewModel>();
                viewModel.InitUI(UIState.Visualizacion, this.AccidentadoSeleccionado);
                ShowVentanaModal(viewModel, 650, 650, 275, 275, true);
                RaisePropertyChanged("Detalle");
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "VisualizarAccidentado", "DetalleParteAccidenteViewModel.VisualizarAccidentadoExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001");
            }

        }
        #endregion

        #region aux

        private void MostrarOcultarControler()
        {
            // Re-raises ModoCAT365Visibility, which is computed from param and has no change
            // notification of its own.
            RaisePropertyChanged("ModoCAT365Visibility");
        }

        private void HabilitarDeshabilitarControler()
        {
            // Raises the six computed editability properties together; none has a backing field,
            // so the view re-reads them only through these notifications, which must follow every
            // change of UIEnabled or of the identifiers.
            RaisePropertyChanged("DatosRelacionEditable");
            RaisePropertyChanged("DatosAccidentadoEditable");
            RaisePropertyChanged("MunicipioEditable");
            RaisePropertyChanged("NAFEditable");
            RaisePropertyChanged("CCCEditable");
            RaisePropertyChanged("PropiedadEditable");
        }

        /// <summary>
        ///     Obtiene el valor de la propiedad DatosRelacionEditable.
        /// </summary>
        /// <remarks>
        ///     Propiedad que permite deshabilitar los datos cuando se visulaiza el registro.
        /// </remarks>
        public bool DatosRelacionEditable
        {
            // Mirrors UIEnabled; MunicipioEditable, NAFEditable and CCCEditable all start from it.
            get { return UIEnabled; }
        }

        /// <summary>
        ///     Obtiene el valor de la propiedad MunicipioEditable.
        /// </summary>
        /// <remarks>
        ///     Propiedad que permite deshabilitar el código del municipio.
        /// </remarks>
        public bool MunicipioEditable
        {
            get
            {
                // The municipality is editable only when the relation data is editable and the
                // province has a resolved description and is not '99'; an unknown or cleared
                // province locks it.
                return ((DatosRelacionEditable) && (Detalle != null) && (Detalle.ProvinciaCentro != null) &&
                    (!string.IsNullOrEmpty(Detalle.ProvinciaCentro.Descripcion) &&
                     Detalle.ProvinciaCentro.Codigo != "99"));
            }
        }

        /// <summary>
        ///     Obtiene el valor de la propiedad NAFEditable.
        /// </summary>
        /// <remarks>
        ///     Propiedad que permite deshabilitar el código NAF. 
        /// </remarks>
        public bool NAFEditable
        {
            get
            {
                // NAFF and CCC lock each other: the NAFF is editable only while the CCC is null or
                // has no part filled, and CCCEditable applies the same rule to the NAFF parts.
                // With both empty, both are open; filling any part of one locks the other.
                return ((DatosRelacionEditable) && (Detalle != null) && ((Detalle.CccCentro == null) ||
                    ((Detalle.CccCentro.Provincia == null) && (Detalle.CccCentro.Secuencia == null) &&
                    (Detalle.CccCentro.Control == null))));
            }
        }

        /// <summary>
        ///     Obtiene el valor de la propiedad CCCEditable.
        /// </summary>
        /// <remarks>
        ///     Propiedad que permite deshabilitar el código CCC.
        /// </remarks>
        public bool CCCEditable
        {
            get
            {
                return ((DatosRelacionEditable) && (Detalle != null) && ((Detalle.NaffCentro == null) ||
                    ((Detalle.NaffCentro.Provincia == null) && (Detalle.NaffCentro.Secuencia == null) &&
                    (Detalle.NaffCentro.DigitoControl == null))));
            }
        }

        /// <summary>
        /// Returns false for an empty number. Otherwise the nested tests reduce to: false when the
        /// number has 8 characters and exactly one of letter or control digit is present, the
        /// letter-only case counting only for letters other than X, Y and Z; true in every other
        /// case.
        /// </summary>
        public bool ValidarCIF(CIF cif)
        {
            bool retorno = true;
            bool haLetra = false;
            bool haDC = false;
            int longitud = 0;

            if (string.IsNullOrEmpty(cif.Numero)) return false;

            longitud = cif.Numero.Length;
            if (cif.Letra != null) haLetra = true;
            if (cif.DigitoControl != null) haDC = true;

            //Si hay letra debe haber una D.C.
            //Si hay letra debe haber numero
            //Si hay n y no hay letra
            if ((haLetra && haDC && longitud == 7) ||
                (haLetra && longitud == 8 && (cif.Letra.ToString() != "X") && (cif.Letra.ToString() != "Y")
                 && (cif.Letra.ToString() != "Z")) ||
                (haDC && longitud == 8))
                if ((haLetra && !haDC) || (!haLetra && haDC) || (!haLetra && !haDC))
                {
                    // Reached only for those failing shapes. Example: letter 'B', no digit,
                    // '12345678' gives false; letter 'X', no digit, same number gives true; letter
                    // and digit with a 7-character number give true.
                    retorno = false;
                }

            return retorno;
        }

        public bool ValidarFormatoCIFNIENIF(CIF cif)
        {
            // Joins the list's own CIF into one string: letter, number and control digit in that
            // order, each missing part adding nothing. Example: letter 'B', number '1234567' and
            // digit '8' give 'B12345678'.
            string nie = String.Empty;
            if (detalle.CIFEmpresa.Letra != null)
                nie = Convert.ToString(detalle.CIFEmpresa.Letra);
            else
                nie = "";
            nie += detalle.CIFEmpresa.Numero.ToString();
            if (detalle.CIFEmpresa.DigitoControl != null)
                nie += Convert.ToString(detalle.CIFEmpresa.DigitoControl);
            else
                nie += "";
            IPF ipf = new IPF { ClaveIPF = nie };
            // Returns false only when IPF.ComprobarNIE, IPF.ComprobarNIF and ValidarCIF all
            // reject; passing any one of the three checks is enough.
            if (!ipf.ComprobarNIE() && !ipf.ComprobarNIF() && !ValidarCIF(detalle.CIFEmpresa))
                return false;

            return true;
        }
        #endregion
    }
}
