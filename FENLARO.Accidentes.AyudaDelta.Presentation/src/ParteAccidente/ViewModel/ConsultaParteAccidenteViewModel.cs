using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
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
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Comun.WPF.Extensions;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Configuration;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    /// <summary>
    /// Consulta de Parte Accidente
    /// </summary>
    public class ConsultaParteAccidenteViewModel
        : ConsultaViewModelBase<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot,
        FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot,
        string,
        FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot,
        FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot>
    {
        private const string CABECERA_DATOS_TRABAJADOR_PAT = "Apellido 1º;" +
                                                             "Apellido 2º;" +
                                                             "Nombre;" +
                                                             "NAF;" +
                                                             "F.Ingreso;" +
                                                             "Sexo;" +
                                                             "F.Nacimiento;" +
                                                             "Nacionalidad;" +
                                                             "IPF;" +
                                                             "Ocupación;" +
                                                             "Código Ocupación;" +
                                                             "Antigüedad;" +
                                                             "Tipo Contrato;" +
                                                             "Réguimen SS;" +
                                                             "Convenio Aplicable;" +
                                                             "CNAE;" +
                                                             "Ocupación;" +
                                                             "Domicilio;" +
                                                             "TLF;" +
                                                             "Provincia;" +
                                                             "Municipio;" +
                                                             "CP;";
        private const string CABECERA_DATOS_EMPRESA_PAT = "CCC;CIF;AutoAseg.;Código;Nombre;CNAE;DesCNAE;Plantilla;Domicilio;Provincia;Municipio;CP;TLF;Contrata;EETT;Preventiva1;Preventiva2;Preventiva3;Preventiva4;Preventiva5;Preventiva6;";
        private const string CABECERA_DATOS_LUGARCENTRO_PAT = "Lugar;Accidente;País;Provincia;Municipio;Calle;Vía Pública;Otro Lugar;Centro;Coincide;Contrata-Subcontrata/ETT/Otra;NIF Contrata;NIF ETT;NIF Otra;CCC;Razón Social;Domicilio;Provincia;Municipio;CP;TLF;Plantilla;DesCNAE;CNAE;";
        private const string CABECERA_DATOS_ACCIDENTE_PAT = "F.Accidente;F.Baja Médica;Hora Día;Hora Trabajo;Trabajo Habitual;Eval.Riesgos;Descr.Accidente;Descr. Lugar Accte.;Lugar Accte.;Descr. Realizando Trabajo.;Realizando Trabajo.;Descr. Actividad Física;Actividad Física;Agente Material Asociado A.F.;Descr. Desviación Desencadenante;Desviación Desencadenante.; Agente Material Asociado D.D.;Descr. Forma de la lesión;Forma de la lesión;Descr. Agente Material Causante;Agente Material Causante;Más de un trabajador;Testigos;Datos testigos;";
        private const string CABECERA_DATOS_ASISTENCIALES_PAT = "Lesión;Grado Lesión;Parte Lesionada;Nombre;Domicilio;TLF;Tipo Asistencia;Hospitalizado;Nombre Establecimiento;";
        private const string CABECERA_DATOS_ECONOMICOS_PAT = "B.Cotización Mensual (Mes Ant);Días Cotizados;Base Reguladora A;B1. Horas Extra;B2. Otros Conceptos;Total;\tPromdio Diario Base B;Base Reg. A;Base Reg. B;Total Base Reg.;Cuantía Sub.75%;";
        private const string CABECERA_DATOS_FIRMA_PAT = "Nombre;En calidad de;Expide en;Expdide en Fecha;Entidad Gestora/Colaboradora;Expediente;Estado;F.Última Remisión;Cod.Última Remisión;";
        private const string TABULADOR = "\t";
        private const string SEPARADOR_CSV = ";";
        private const int MAX_PARTES = 10000;
        private static readonly string[] securityOperations = new[] { "ADMU", "CONFP", "BORR", "GEST" };
        private const string DIRECTORIO_INICIAL_REMESAR = @"c:\";
        private const string FILTRO_SAVEDIALOG_REMESAR = "pat files (*.pat)|*.pat";
        private const string FILTRO_SAVEDIALOG_EXCEL = "csv files (*.csv)|*.csv";
        private const string EXTENSION_DEFECTO_REMESAR = "pat";
        private const string EXTENSION_PAT = ".pat";
        private const string EXTENSION_DEFECTO_EXCEL = "csv";
        private readonly SecurityProfile securityProfile;
        private readonly ISaveFileDialog saveFileDialog;
        private BindingList<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot> lista;
        private FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteQuery consulta;
        private ProviderCombos providerCombo;
        private FachadaDatosRelacionalBase fachadaDatos;
        private ParteAccidenteBusiness parteAccidenteBusiness;
        private RelacionSBBusiness relacionSBBussiness;
        private CodigoDescripcionBusiness codigoDescripcionBusiness;
        private ParteAccidenteSnapshot ElementoParaGenerar;
        private ComunBusiness comunBussiness;
        private readonly IOpenFileDialog openFileDialog;
        private ParametrosBusiness paramBusiness;
        private BindingList<ParteAccidenteDetail> listaPartesInsertar = new BindingList<ParteAccidenteDetail>();
        private FENLARO.Accidentes.AyudaDelta.Entities.Parametros.ParametrosDetail param;
        private int numeroFicherosIgnorados, numeroFicherosErroneos, numeroPartes, numeroFicherosFormatoErroneo, numeroFicherosIgnoradosTrabajadoresProcesados;
        private string CSVFilename;
        private BindingList<ParteAccidenteKey> listaClaves;
        private string nombreFicheroRemesa;
        private bool mostrarMensaje;
        private RelayCommand remesarCommand;
        private RelayCommand regenerarRemesarCommand;
        private RelayCommandGeneric<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot> imprimirPDFCommand;
        private RelayCommandGeneric<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot> exportarExcelCommand;

        public RelayCommand RemesarCommand
        {
            get
            {
                if (remesarCommand == null)
                    remesarCommand = new RelayCommand(GenerarRemesaExecute, PuedeRemesar);

                return remesarCommand;
            }

        }

        public RelayCommand RegenerarRemesaCommand
        {
            get
            {
                if (regenerarRemesarCommand == null)
                    regenerarRemesarCommand = new RelayCommand(RegenerarRemesaExecute, PuedeRemesar);

                return regenerarRemesarCommand;
            }

        }

        public RelayCommandGeneric<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot> ImprimirPDFCommand
        {
            get
            {
                if (imprimirPDFCommand == null)
                    imprimirPDFCommand = new RelayCommandGeneric<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot>(ImprimirPDFExecute, PuedeImprimirPDF);

                return imprimirPDFCommand;
            }

        }
        public RelayCommandGeneric<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot> ExportarExcelCommmand
        {
            get
            {
                if (exportarExcelCommand == null)
                    exportarExcelCommand = new RelayCommandGeneric<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot>(ExportarExcelExecute, PuedeExportarExcel);

                return exportarExcelCommand;
            }

        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
                    Justification = @"Se establecen propiedades que implementan INotifyPropertyChanged. 
                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]
        public ConsultaParteAccidenteViewModel(
                    IDialogService dialogService,
                    ISaveFileDialog saveFileDialog,
                    ExceptionManager exceptionManager,
                    ProviderCombos providerCombo,
                    MensajesUsuario mensajesUsuario,
                    FachadaDatosRelacionalBase fachadaDatos,
                    SecurityProfile securityProfile,
                    IOpenFileDialog openFileDialog) : base(dialogService, exceptionManager, mensajesUsuario)
        {
            this.securityProfile = securityProfile;
            this.openFileDialog = openFileDialog;
            this.saveFileDialog = saveFileDialog;

            ProviderCombo = providerCombo;
            FachadaDatos = fachadaDatos;

            Lista = new BindingList<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot>();

            this.securityProfile.AgregarActualizar(securityOperations);
            MostrarMensaje = true;

            ElementoParaGenerar = new FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot();
        }


        public Visibility ModoCAT365Visibility
        {
            get
            {
                return (this.param == null || this.param.TipoPresentacion == null || this.param.TipoPresentacion.Value != FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.Presentacion.DELTACONTA) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        #region Properties

        public BindingList<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot> Lista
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

        public BindingList<ParteAccidenteDetail> ListaPartesInsertar
        {
            get { return this.listaPartesInsertar; }
            set
            {
                if (value == this.listaPartesInsertar)
                    return;

                this.listaPartesInsertar = value;

                this.RaisePropertyChanged("ListaPartesInsertar");
            }
        }

        public FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteQuery Consulta
        {
            get { return this.consulta; }
            set
            {
                if (value == this.consulta)
                    return;

                this.consulta = value;
                // Subscriptions are added on every assignment, and handlers on a replaced query
                // are never removed.
                this.consulta.ValidarPropertyChanged += consulta_PropertyChanged;
                this.consulta.Ipf.ValidarPropertyChanged += consulta_PropertyChanged;
                this.consulta.Mutua.ValidarPropertyChanged += consulta_mutua_ValidarPropertyChanged;
                this.RaisePropertyChanged("Consulta");
            }
        }

        public ProviderCombos ProviderCombo
        {
            get { return this.providerCombo; }
            set
            {
                if (value == this.providerCombo)
                    return;

                this.providerCombo = value;

                this.RaisePropertyChanged("ProviderCombo");
            }
        }

        public FachadaDatosRelacionalBase FachadaDatos
        {
            get { return this.fachadaDatos; }
            set
            {
                if (value == this.fachadaDatos)
                    return;

                this.fachadaDatos = value;

                this.RaisePropertyChanged("FachadaDatos");
            }
        }

        public ParteAccidenteBusiness ParteAccidenteBussiness
        {
            get { return this.parteAccidenteBusiness; }
            set
            {
                if (value == this.parteAccidenteBusiness)
                    return;

                this.parteAccidenteBusiness = value;

                this.RaisePropertyChanged("ParteAccidenteBussiness");
            }
        }

        public RelacionSBBusiness RelacionSBBussiness
        {
            get { return this.relacionSBBussiness; }
            set
            {
                if (value == this.relacionSBBussiness)
                    return;

                this.relacionSBBussiness = value;

                this.RaisePropertyChanged("RelacionSBBussiness");
            }
        }

        public CodigoDescripcionBusiness CodigoDescripcionBusiness
        {
            get { return this.codigoDescripcionBusiness; }
            set
            {
                if (value == this.codigoDescripcionBusiness)
                    return;

                this.codigoDescripcionBusiness = value;

                this.RaisePropertyChanged("CodigoDescripcionBusiness");
            }
        }
        public ComunBusiness ComunBussiness
        {
            get { return this.comunBussiness; }
            set
            {
                if (value == this.comunBussiness)
                    return;

                this.comunBussiness = value;

                this.RaisePropertyChanged("ComunBussiness");
            }
        }
        #endregion

        public int NumeroFicherosIgnorados
        {
            get { return this.numeroFicherosIgnorados; }
            set
            {
                if (value == this.numeroFicherosIgnorados) return;

                this.numeroFicherosIgnorados = value;


                this.RaisePropertyChanged("NumeroFicherosIgnorados");
            }
        }
        public int NumeroFicherosIgnoradosTrabajadoresProcesados
        {
            get { return this.numeroFicherosIgnoradosTrabajadoresProcesados; }
            set
            {
                if (value == this.numeroFicherosIgnoradosTrabajadoresProcesados) return;

                this.numeroFicherosIgnoradosTrabajadoresProcesados = value;


                this.RaisePropertyChanged("NumeroFicherosIgnoradosTrabajadoresProcesados");
            }
        }
        public int NumeroFicherosErroneos
        {
            get { return this.numeroFicherosErroneos; }
            set
            {
                if (value == this.numeroFicherosErroneos) return;

                this.numeroFicherosErroneos = value;


                this.RaisePropertyChanged("NumeroFicherosErroneos");
            }
        }

        public int NumeroPartes
        {
            get { return this.numeroPartes; }
            set
            {
                if (value == this.numeroPartes) return;

                this.numeroPartes = value;


                this.RaisePropertyChanged("NumeroPartes");
            }
        }

        public int NumeroFicherosFormatoErroneo
        {
            get { return this.numeroFicherosFormatoErroneo; }
            set
            {
                if (value == this.numeroFicherosFormatoErroneo) return;

                this.numeroFicherosFormatoErroneo = value;


                this.RaisePropertyChanged("NumeroFicherosFormatoErroneo");
            }
        }

        public String NombreFicheroRemesa
        {
            get { return this.nombreFicheroRemesa; }
            set
            {
                if (value == this.nombreFicheroRemesa) return;

                this.nombreFicheroRemesa = value;


                this.RaisePropertyChanged("NombreFicheroRemesa");
            }
        }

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

        public override bool InitUI(UIState state)
        {
            bool retorno = true;

            this.Lista = new BindingList<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot>();

            // The connection is opened and closed at once to check it.
            this.fachadaDatos.Abrir();
            this.fachadaDatos.Cerrar();

            this.Consulta = new FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteQuery();


            this.DisplayName = Resources.ConsultaParteAccidenteViewModel_DisplayName;
            this.TituloPantalla = Resources.ConsultaParteAccidenteViewModel_TituloPantalla;
            this.DescripcionPantalla = Resources.ConsultaParteAccidenteViewModel_DescripcionPantalla;

            this.UIState = state;

            this.ParteAccidenteBussiness = new ParteAccidenteBusiness(this.FachadaDatos, this.MensajesUsuario);
            this.RelacionSBBussiness = new RelacionSBBusiness(this.FachadaDatos, this.MensajesUsuario);
            this.CodigoDescripcionBusiness = new CodigoDescripcionBusiness(this.FachadaDatos, this.MensajesUsuario);
            this.ComunBussiness = new ComunBusiness(this.FachadaDatos, this.MensajesUsuario);

            paramBusiness = new ParametrosBusiness(this.FachadaDatos, this.MensajesUsuario);
            param = paramBusiness.Obtener();
            // Missing parameters are reported, but the screen still loads without a default mutua
            // filter.
            if (param == null)
            {
                this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD184"));
            }
            else
            {
                // The configured mutua is set as the default filter, which runs the mutua lookup
                // through the change handlers.
                if (param != null && param.Mutua != null && !String.IsNullOrEmpty(param.Mutua.Codigo))
                {
                    consulta.Mutua.Codigo = param.Mutua.Codigo;
                }

            }

            this.UIEnabled = true;
            this.PermisosEditarVisibility = Visibility.Visible;
            this.PermitidoEditar = true;
            this.PermisosNuevoVisibility = Visibility.Visible;
            this.PermitidoCrearNuevo = true;

            HabDeshabBuscar();
            // A search is run as soon as the screen opens, so the list starts filled.
            BuscarExecute();

            return retorno;
        }

        /// <summary>
        /// Proceso que se realiza si cambia alguna propiedad de la consulta
        /// </summary>
        public void consulta_PropertyChanged(string PropertyName)
        {
            // Any change to a filter clears results obtained with the old criteria, so the list
            // never shows results that do not match the filters.
            if (this.Lista.Count > 0)
            {
                this.Lista = new BindingList<ParteAccidenteSnapshot>();
            }

            this.ElementoSeleccionado = false;

            switch (PropertyName)
            {
                case "Mutua":
                    if (String.IsNullOrEmpty(Consulta.Mutua.Codigo))
                    {
                        Consulta.Mutua.Descripcion = string.Empty;
                    }
                    else
                    {
                        CodigoDescripcionDetail cdd = this.CodigoDescripcionBusiness.ObtenerDescripcion(new FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion.CodigoDescripcionKey
                                {
                                    Codigo = this.Consulta.Mutua.Codigo,
                                    Tipo = "MUTUAS",
                                    FechaModificacion = DateTime.Now
                                });

                        if (cdd != null)
                        {
                            Consulta.Mutua.Descripcion = cdd.Descripcion;
                        }
                        else
                        {
                            // An unknown mutua code resets the filter to an empty Mutuas entry.
                            // This replaces the object, so the mutua handler is attached to the
                            // new one.
                            Consulta.Mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
                            Consulta.Mutua.ValidarPropertyChanged += consulta_mutua_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            this.HabDeshabBuscar();
        }

        /// <summary>
        /// Proceso que se realiza si cambia alguna propiedad de la mutua de la consulta
        /// </summary>
        public void consulta_mutua_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail resultado = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (String.IsNullOrEmpty(this.Consulta.Mutua.Codigo))
                    {
                        this.Consulta.Mutua.Descripcion = string.Empty;
                    }
                    else
                    {
                        resultado = this.CodigoDescripcionBusiness.ObtenerDescripcion(new FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion.CodigoDescripcionKey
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
                            // An unknown code resets the mutua to an empty MUTUAS entry. The new
                            // object gets the same change subscription.
                            this.Consulta.Mutua = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
                            this.Consulta.Mutua.ValidarPropertyChanged += consulta_mutua_ValidarPropertyChanged;
                        }
                    }
                    break;
                default:
                    break;
            }

            // Every mutua change is passed on as a "Mutua" change, so the results are cleared and
            // the search button is re-evaluated.
            this.consulta_PropertyChanged("Mutua");
        }

        protected override void RestaurarExecute()
        {
            try
            {
                this.Consulta.Ccc = null;

                // The query is replaced, so the default mutua below is applied to the new query.
                this.Consulta = new FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteQuery();
                this.Lista = new BindingList<FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot>();
                this.ElementoSeleccionado = false;

                HabDeshabBuscar();

                if (param == null)
                {
                    this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD184"));
                }
                else
                {
                    if (param != null && param.Mutua != null && !String.IsNullOrEmpty(param.Mutua.Codigo))
                    {
                        consulta.Mutua.Codigo = param.Mutua.Codigo;
                    }

                }
            }
            catch (Exception exc)
            {
                string[] param = { "Restaurar", "ConsultaParteAccidenteViewModel.RestaurarExecute" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        public void BuscarExecute(bool ok)
        {
            this.BuscarExecute();
        }

        /// <summary>
        /// Ejecuta la recuperación de datos 
        /// </summary>
        protected override void BuscarExecute()
        {
            try
            {
                if (!ComprobarCriterioBusqueda())
                {
                    string mensaje = this.MensajesUsuario.ObtenerMensajeFuncional("D0501", new string[] { "ParteAccidente" });
                    this.ShowInfoMessageBox(mensaje);
                    return;
                }

                this.Lista = this.ParteAccidenteBussiness.Consultar(this.Consulta);

                HabDeshabBuscar();

                // The "no results" message appears only when this screen is open as a workspace
                // and messages are enabled. The flag then resets to true, so suppressing it lasts
                // for a single search.
                if (this.Lista.Count == 0 && LocatorViewModel.Workspaces.Contains(this) && MostrarMensaje)
                {
                    this.ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD185"));
                }
                MostrarMensaje = true;
            }
            catch (Exception exc)
            {
                string[] param = { "Buscar", "ConsultaParteAccidenteViewModel.BuscarExecute" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        private bool ComprobarCriterioBusqueda()
        {

            return true;
        }

        protected override void EditarExecute(FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot param)
        {
            try
            {
                if (param == null)
                {
                    string msg = MensajesUsuario.ObtenerMensajeFuncional("AD167");
                    this.ShowErrorMessageBox(msg);
                    return;
                }

                if (ComprobarDetalleParteAccidenteAbierto(param.ClaveAccidente))
                {
                    return;
                }


                var def = MVVMContainer.Current.Resolve<DetalleParteAccidenteViewModel>();
                def.InitUI(UIState.Edicion, param.ClaveAccidente);
                LocatorViewModel.Workspaces.Add(def);

            }
            catch (Exception exc)
            {
                string[] arg = { "Editar", "ConsultaParteAccidenteViewModel.EditarExecute" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", arg);
            }
        }


        protected override void VisualizarExecute(FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot param)
        {
            try
            {
                // In selection mode a double click returns the report to the caller instead of
                // opening its detail.
                if (UIState == UIState.Traer)
                {
                    TraerCommand.Execute(param);
                    return;
                }
                if (param == null)
                {
                    string msg = MensajesUsuario.ObtenerMensajeFuncional("AD167");
                    this.ShowErrorMessageBox(msg);
                    return;
                }

                if (ComprobarDetalleParteAccidenteAbierto(param.ClaveAccidente))
                {
                    return;
                }

                var def = MVVMContainer.Current.Resolve<DetalleParteAccidenteViewModel>();
                def.InitUI(UIState.Visualizacion, param.ClaveAccidente);
                LocatorViewModel.Workspaces.Add(def);

            }
            catch (Exception exc)
            {
                string[] arg = { "Visualizar", "ConsultaParteAccidenteViewModel.VisualizarExecute" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", arg);
            }
        }

        protected override void ObtenerTraerExecute(string campo)
        {
            switch (campo)
            {
                case "CCCConsulta":
                    try
                    {
                        var def = MVVMContainer.Current.Resolve<ConsultarEmpresaViewModel>();

                        bool hayDatos = def.InitUI(UIState.Traer);
                        if (!hayDatos)
                        {
                            this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("D0027"));
                        }
                        else
                        {
                            this.ShowVentanaModal(def, 600, 600, 600, 600);
                            // The CCC is taken only when the company chosen in the modal has a
                            // non-empty CCC without slashes.
                            if (def.DetalleEmpresa != null && def.DetalleEmpresa.Ccc != null && !String.IsNullOrEmpty(def.DetalleEmpresa.Ccc.ToStringSinBarras()))
                            {
                                Consulta.Ccc = FENLARO.Accidentes.AyudaDelta.Entities.Comunes.CCC.StringToCCC(def.DetalleEmpresa.Ccc.ToStringSinBarras());
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        string[] arg = { "Ver Consulta Parte Accidentes", "ConsultaParteAccidenteViewModel.ObtenerTraerExecute" };
                        base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", arg);
                    }
                    break;

                case "MutuaConsulta":
                    try
                    {
                        var def = MVVMContainer.Current.Resolve<ConsultarCodigoDescripcionViewModel>();

                        def.Consulta.Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Consulta.Mutua.Tipo);
                        def.Consulta.FechaValidez = DateTime.Today;

                        def.InitUI(UIState.Traer);

                        this.ShowVentanaModal(def, 600, 600, 600, 600);
                        // A mutua is taken only when both its code and its description are
                        // non-empty, so closing the dialog without choosing keeps the current
                        // filter.
                        if (def.CodigoDescripcionSeleccionado != null && !String.IsNullOrEmpty(def.CodigoDescripcionSeleccionado.Codigo) && !String.IsNullOrEmpty(def.CodigoDescripcionSeleccionado.Descripcion))
                        {
                            this.Consulta.Mutua.Codigo = def.CodigoDescripcionSeleccionado.Codigo;
                            this.Consulta.Mutua.Descripcion = def.CodigoDescripcionSeleccionado.Descripcion;
                        }
                    }
                    catch (Exception exc)
                    {
                        string[] arg = { "Ver Consulta Parte Accidentes", "ConsultaParteAccidenteViewModel.ObtenerTraerExecute" };
                        base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", arg);
                    }
                    break;

                default:
                    break;
            }
        }

        protected override bool PuedeObtenerTraer(string param)
        {
            return true;
        }

        protected override void BorrarExecute(FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot param)
        {
            try
            {
            }
            catch (Exception exc)
            {
                string[] arg = { "Borrar", "ConsultaParteAccidenteViewModel.BorrarExecute" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", arg);
            }
        }

        protected override void NuevoExecute()
        {
            try
            {
                var def = MVVMContainer.Current.Resolve<DetalleParteAccidenteViewModel>();
                def.InitUI(UIState.Nuevo, null);
                LocatorViewModel.Workspaces.Add(def);
            }
            catch (Exception exc)
            {
                string[] param = { "Nuevo", "ConsultaParteAccidenteViewModel.NuevoExecute" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        /// Importar fichero PAT de origen
        /// </summary>
        public void ImportarPat()
        {
            try
            {
                // The filter only narrows what the dialog lists; the extension is checked again
                // below, because a typed file name can bypass the filter.
                openFileDialog.Filter = "Ficheros PAT con Formato Delt@ (*.PAT)|*.pat";
                if (this.ShowOpenFileDialog(openFileDialog) == System.Windows.Forms.DialogResult.OK)
                {
                    SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Importación de partes...", "Obteniendo Partes de Accidente...", string.Empty, false, true);


                    FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroBase fichero = new FicheroBase();
                    fichero.TipoParte = TipoParte.ParteConBaja;
                    // Formato "2" is sent for CAT365 presentation and "1" otherwise. When no
                    // parameters were loaded, Formato is left unset.
                    if (this.param != null)
                        fichero.Formato = this.param.TipoPresentacion == FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.Presentacion.DELTACONTA ? "2" : "1";
                    fichero.Contract = FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FileDataContract.FromFile(this.openFileDialog.FileName);

                    PartesImportadosResponse respuesta = null;

                    string extension = System.IO.Path.GetExtension(fichero.Contract.FileName);
                    // Only ".pat" is accepted, compared without regard to case. Any other
                    // extension counts as one wrongly formatted file, and nothing is imported.
                    if (extension.ToLower() != EXTENSION_PAT)
                    {
                        this.NumeroFicherosFormatoErroneo = 1;
                    }
                    else
                    {
                        SplashWindowAsync.AddMessage("Extrayendo información del fichero...");
                        FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroResponse respuestaComun = this.ComunBussiness.ImportacionFicheros(fichero);
                        NumeroFicherosFormatoErroneo = respuestaComun.NumeroFormatoErroneo;
                        NumeroPartes = respuestaComun.NumeroPartes;
                        NumeroFicherosFormatoErroneo = respuestaComun.NumeroFormatoErroneo;
                        NumeroFicherosIgnorados = respuestaComun.NumeroFicherosIgnorados;
                        NumeroFicherosErroneos = respuestaComun.NumeroFicherosErroneos;

                        // Reports are saved only when the import produced at least one. Otherwise
                        // an invalid response is built so the summary below still has an object to
                        // read.
                        if (respuestaComun.ListaPartes != null && respuestaComun.ListaPartes.Count > 0)
                        {
                            SplashWindowAsync.AddMessage("Grabando partes de accidente...");
                            respuesta = ParteAccidenteBussiness.GrabarPartesImportados(respuestaComun.ListaPartes);
                        }
                        else
                        {
                            //Si tenemos los ficheros con formato erroneo, como no se hará nunca la grabación, no hay resultado 
                            //provocando un fallo de acceso a la memoria, ya que no se puede acceder a lo que no hay
                            respuesta = new PartesImportadosResponse();
                            respuesta.ValidationResults = new ValidationResponse();
                            respuesta.ValidationResults.IsValidResponse = false;
                        }
                    }
                    SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                    if (respuesta != null)
                    {
                        // A format error takes priority over the import summary, so the counts are
                        // not shown when any file had the wrong format.
                        if (NumeroFicherosFormatoErroneo > 0)
                            ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD136"));
                        else
                        {
                            // Errors add files that failed during extraction to reports that
                            // failed on save. For example, 2 failed files and 3 rejected reports
                            // give 5.
                            int errores = NumeroFicherosErroneos + respuesta.Incorrectos;
                            this.ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD174", new string[] { NumeroPartes.ToString(), respuesta.Correctos.ToString(), errores.ToString(), NumeroFicherosIgnorados.ToString() }));
                        }
                    }
                    // The list is reloaded even when nothing was imported, so newly saved reports
                    // appear.
                    BuscarExecute();
                }
            }
            catch (Exception exc)
            {
                // The splash window and the enabled state are restored before handling, so the
                // screen is not left blocked.
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                base.UIEnabled = true;
                string[] param = { "ImportarPAT", "ConsultaParteAccidenteViewModel.ImportarPat" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }
        /// <summary>
        /// Importar fichero CSV de origen
        /// </summary>
        public void ImportarCSV()
        {

            try
            {
                openFileDialog.Filter = "Ficheros con información de AyudaDelta (*.CSV)|*.csv";
                if (this.ShowOpenFileDialog(openFileDialog) == System.Windows.Forms.DialogResult.OK)
                {
                    SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Importación de partes...", "Obteniendo información del fichero...", string.Empty, false, true);

                    this.UIEnabled = false;

                    FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroBase fichero = new FicheroBase();
                    fichero.NombreFichero = this.openFileDialog.FileName;
                    fichero.TipoParte = TipoParte.PartesCSV;
                    fichero.Contract = FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FileDataContract.FromFile(this.openFileDialog.FileName);
                    FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroResponse respuestaComun = this.comunBussiness.ImportacionFicheros(fichero);

                    if (respuestaComun.NumeroFormatoErroneo > 0)
                    {
                        SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                        this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD136"));
                    }
                    else
                    {
                        PartesImportadosResponse respuesta = null;
                        SplashWindowAsync.AddMessage("Guardando la información recuperada...");

                        // Accident reports take priority over worker relations. When the file
                        // yields both, only the reports are saved, and when it yields neither, no
                        // summary is shown.
                        if (respuestaComun.ListaPartes.Count != 0)
                            respuesta = ParteAccidenteBussiness.GrabarPartesImportados(respuestaComun.ListaPartes);
                        else if (respuestaComun.ListaRelaciones.Count != 0)
                            respuesta = RelacionSBBussiness.GrabarPartesImportados(respuestaComun.ListaRelaciones);

                        SplashWindowAsync.CloseSplashWindowWithNoFadeout();

                        if (respuesta != null)
                        {
                            int errores = respuestaComun.NumeroFicherosErroneos + respuesta.Incorrectos;
                            // Workers skipped because they were already processed are counted
                            // together with those saved now. For example, 4 skipped plus 6 saved
                            // shows as 10.
                            int trabajadoresactualizados = respuestaComun.NumeroFicherosIgnoradosTrabajadoresProcesados + respuesta.Correctos;
                            // NumeroPartes and NumeroFicherosIgnorados are not updated by this
                            // import, so they show the values left by the last PAT import.
                            this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD174", new string[] { NumeroPartes.ToString(), trabajadoresactualizados.ToString(), errores.ToString(), NumeroFicherosIgnorados.ToString() }));
                        }
                    }
                    this.UIEnabled = true;
                }
            }
            catch (Exception exc)
            {
                this.UIEnabled = true;
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                string[] param = { "ImportarCSV", "ConsultaParteAccidenteViewModel.ImportarCSV" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        private bool PuedeRemesar()
        {
            // Generation and regeneration need at least one report in the list. The finer checks
            // on state happen when the command runs.
            return Lista != null && Lista.Count > 0;
        }

        private bool PuedeImprimirPDF(FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot param)
        {
            if (param == null) return false;
            return true;
        }

        private bool PuedeExportarExcel(FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot param)
        {
            // Exporting needs a non-empty list, even when a single report is selected.
            if (Lista == null || Lista.Count == 0) return false;
            return true;
        }

        private void GenerarRemesaExecute()
        {
            CodRemesaResponse nombre = new CodRemesaResponse();
            try
            {
                // A batch can be generated only when the list holds at least one report pending
                // submission.
                if (Lista.Where(element => FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumEstadoParteDes(element.Estado) == EstadoParte.PendienteRemesar).ToList().Count == 0)
                {
                    this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD062"));
                    return;
                }
                else if (Lista.Where(a => a.Estado == "PDTE. REMESAR").GroupBy(item => item.Mutua, (key, elements) => new { Mutua = key, Total = elements.Distinct().Count() }).Count() > 1)
                {
                    this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD087"));
                    return;
                }
                else if (Lista.Where(a => a.FormatoRemesa == "CAT365" && a.Estado == "PDTE. REMESAR").ToList().Count > 0 && Lista.Where(a => (string.IsNullOrEmpty(a.FormatoRemesa) || a.FormatoRemesa == "Delt@") && a.Estado == "PDTE. REMESAR").ToList().Count > 0)
                {
                    this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD191"));
                    return;
                }

                MessageBoxResult resultado = MessageBoxResult.Yes;
                // The format of the first pending report decides whether the CAT365 confirmation
                // is asked. The checks above ensure that all pending reports share that format.
                ParteAccidenteSnapshot parte = Lista.Where(a => FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumEstadoParteDes(a.Estado) == EstadoParte.PendienteRemesar).First();
                if (parte.FormatoRemesa == "CAT365")
                {
                    resultado = this.ShowConfirmationMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD114"));
                }
                if (resultado == MessageBoxResult.Yes)
                {
                    // Only the part codes of pending reports are sent; other states in the list
                    // are left out.
                    listaClaves = new BindingList<ParteAccidenteKey>(Lista.Where(a => FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumEstadoParteDes(a.Estado) == EstadoParte.PendienteRemesar).Select(c => new ParteAccidenteKey { CodParte = c.ClaveAccidente.CodParte }).ToList());

                    if (this.ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD177", listaClaves.Count().ToString())) == MessageBoxResult.Yes)
                    {
                        // More than MAX_PARTES (10000) reports are refused as a whole rather than
                        // split into several batches.
                        if (listaClaves.Count > MAX_PARTES)
                            this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD178", MAX_PARTES.ToString()));
                        else
                        {
                            // The next batch code is requested before the dialog and becomes the
                            // proposed file name, so cancelling the dialog still requests a code.
                            nombre = ParteAccidenteBussiness.ObtenerSiguienteCodigoRemesa();
                            saveFileDialog.DefaultExt = EXTENSION_DEFECTO_REMESAR;
                            saveFileDialog.FileName = nombre.CodRemesa;
                            saveFileDialog.InitialDirectory = DIRECTORIO_INICIAL_REMESAR;
                            saveFileDialog.CheckFileExists = false;
                            saveFileDialog.Filter = FILTRO_SAVEDIALOG_REMESAR;
                            if (this.ShowSaveFileDialog(saveFileDialog) == System.Windows.Forms.DialogResult.OK)
                            {
                                // The stored batch name is the generated code, not the name the
                                // user typed. The typed name travels separately in
                                // NombreFicheroUsuario.
                                NombreFicheroRemesa = nombre.CodRemesa;

                                SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Generando remesa...", string.Empty, string.Empty, false, true);
                                SplashWindowAsync.AddMessage(MensajesUsuario.ObtenerMensajeFuncional("AD179"));

                                // The folder comes from the path the user chose. The batch code
                                // and the user's file name are passed separately.
                                FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroBase fichero = new FicheroBase{
                                    ListaPartes=listaClaves,                                    
                                    TipoParte=TipoParte.ParteConBaja,
                                    Ruta=Path.GetDirectoryName(saveFileDialog.FileName),
                                    NombreFichero=NombreFicheroRemesa,
                                    NombreFicheroUsuario=Path.GetFileName(saveFileDialog.FileName)
                                };

                                this.ComunBussiness.GenerarRemesa(fichero);
                                SplashWindowAsync.CloseSplashWindowWithNoFadeout();

                                UIEnabled = true;

                                // The list is reloaded so that report states changed by the
                                // generation are shown.
                                BuscarExecute();

                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                UIEnabled = true;
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                string[] param = { "GenerarRemesa", "ConsultaParteAccidenteViewModel.GenerarRemesaExecute" };
                base.HandleException(exc, "Accidentes.Recobros.Presentation Policy", "D0001", param);
            }
        }

        private void RegenerarRemesaExecute()
        {
            try
            {
                CodRemesaResponse nombre = new CodRemesaResponse();
                string mensaje = string.Empty;

                // Regeneration follows the same rules as generation but applies to reports already
                // submitted. The first rule that fails sets the message, and nothing is generated.
                if (Lista.Where(element => FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumEstadoParteDes(element.Estado) == EstadoParte.Remesado).ToList().Count == 0)
                {
                    mensaje = this.MensajesUsuario.ObtenerMensajeFuncional("AD065");
                }
                else
                    if (Lista.Where(a => a.Estado == "REMESADO").GroupBy(item => item.Mutua, (key, elements) => new { Mutua = key, Total = elements.Distinct().Count() }).Count() > 1)
                    {
                        mensaje = this.MensajesUsuario.ObtenerMensajeFuncional("AD087");
                    }
                    else
                        if (Lista.Where(a => a.FormatoRemesa == "CAT365" && a.Estado == "REMESADO").ToList().Count > 0 && Lista.Where(a => (string.IsNullOrEmpty(a.FormatoRemesa) || a.FormatoRemesa == "Delt@") && a.Estado == "REMESADO").ToList().Count > 0)
                        {
                            mensaje = this.MensajesUsuario.ObtenerMensajeFuncional("AD191");
                        }
                        else if (Lista.Where(a => a.Estado == "REMESADO").GroupBy(item => item.CodigoRemesa, (key, elements) => new { Codigo = key, Total = elements.Distinct().Count() }).Count() > 1)
                        {
                            mensaje = this.MensajesUsuario.ObtenerMensajeFuncional("AD192");
                        }

                if (!string.IsNullOrEmpty(mensaje))
                    this.ShowInfoMessageBox(mensaje);
                else
                {
                    listaClaves = new BindingList<ParteAccidenteKey>(Lista.Where(a => FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumEstadoParteDes(a.Estado) == EstadoParte.Remesado).Select(c => new ParteAccidenteKey { CodParte = c.ClaveAccidente.CodParte }).ToList());

                    if (listaClaves.Count > MAX_PARTES)
                        this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD178", MAX_PARTES.ToString()));
                    else
                    {
                        // A new batch code is requested for the regenerated file as well.
                        nombre = ParteAccidenteBussiness.ObtenerSiguienteCodigoRemesa();
                        saveFileDialog.DefaultExt = EXTENSION_DEFECTO_REMESAR;
                        saveFileDialog.FileName = nombre.CodRemesa;
                        saveFileDialog.InitialDirectory = DIRECTORIO_INICIAL_REMESAR;
                        saveFileDialog.CheckFileExists = false;
                        saveFileDialog.Filter = FILTRO_SAVEDIALOG_REMESAR;

                        if (this.ShowSaveFileDialog(saveFileDialog) == System.Windows.Forms.DialogResult.OK)
                        {
                            NombreFicheroRemesa = nombre.CodRemesa;
                            SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Regenerando remesa...", string.Empty, string.Empty, false, true);
                            SplashWindowAsync.AddMessage("Regenerando la remesa con la información de los partes...");


                            FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroBase fichero = new FicheroBase{
                                ListaPartes=listaClaves,
                                TipoParte=TipoParte.ParteConBaja,
                                Ruta=Path.GetDirectoryName(saveFileDialog.FileName),
                                NombreFichero=NombreFicheroRemesa,
                                NombreFicheroUsuario=Path.GetFileName(saveFileDialog.FileName)
                            };                            

                            this.ComunBussiness.GenerarRemesa(fichero);
                            
                            SplashWindowAsync.CloseSplashWindowWithNoFadeout();

                            BuscarExecute();

                            UIEnabled = true;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                UIEnabled = true;
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                string[] param = { "RegenerarRemesa", "ConsultaParteAccidenteViewModel.RegenerarRemesaExecute" };
                base.HandleException(exc, "Accidentes.Recobros.Presentation Policy", "D0001", param);
            }
        }


        private void ImprimirPDFExecute(FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot parte)
        {
            try
            {
                this.UIEnabled = false;
                SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Generando documento...", string.Empty, string.Empty, false, true);
                SplashWindowAsync.AddMessage("Generando documento con la información del parte...");

                ElementoParaGenerar = parte;

                FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroResponse respuesta = new FicheroResponse();

                FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroBase fichero = new FicheroBase
                {
                    Codigo = ElementoParaGenerar.ClaveAccidente.CodParte,
                    TipoParte = TipoParte.ParteConBaja
                };

                respuesta = ComunBussiness.ImprimirPDF(fichero);

                // The PDF window is opened before the splash closes. MostrarImprimirDocumentoPDF
                // enables the UI again on every path.
                MostrarImprimirDocumentoPDF(respuesta.Contract);
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();

                BuscarExecute();
            }
            catch (Exception exc)
            {
                UIEnabled = true;
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                string[] param = { "ImprimirPDFExecute", "ConsultaParteAccidenteViewModel.ImprimirPDFExecute" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        private void MostrarImprimirDocumentoPDF(FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FileDataContract ficheroPDF)
        {
            try
            {
                if (ficheroPDF != null && ficheroPDF.FileData != null)
                {
                    try
                    {
                        // The PDF is written under the application folder, in a subfolder named by
                        // the NombreAplicacion setting. A missing setting throws, and the inner
                        // catch turns that into message AD180.
                        string pdfTempFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["NombreAplicacion"].ToString(), ficheroPDF.FileName);
                        Directory.CreateDirectory(Path.GetDirectoryName(pdfTempFile));
                        FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FileDataContract.ToFile(ficheroPDF, pdfTempFile);

                        // The PDF opens in the program the shell associates with its extension.
                        Process.Start(new ProcessStartInfo(pdfTempFile) { UseShellExecute = true });
                    }
                    catch
                    {
                        this.ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD180"));
                        return;
                    }
                }
                else
                {
                    string msg = this.MensajesUsuario.ObtenerMensajeFuncional("AD181");
                    this.ShowErrorMessageBox(msg);
                    return;
                }
            }
            catch (Exception exc)
            {
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                string[] param = { "ImprimirDocumentoPDF", "ConsultaParteAccidenteViewModel.MostrarImprimirDocumentoPDF" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
            // This runs after both success and failure, because UIEnabled was set to false by the
            // caller.
            UIEnabled = true;
        }

        private void ExportarExcelExecute(FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente.ParteAccidenteSnapshot parte)
        {
            try
            {
                CSVFilename = string.Empty;
                listaClaves = new BindingList<ParteAccidenteKey>();

                saveFileDialog.DefaultExt = EXTENSION_DEFECTO_EXCEL;
                saveFileDialog.InitialDirectory = DIRECTORIO_INICIAL_REMESAR;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.Filter = FILTRO_SAVEDIALOG_EXCEL;

                System.Windows.Forms.DialogResult continuar = this.ShowSaveFileDialog(saveFileDialog);
                // The destination is chosen before deciding which reports to export. Cancelling
                // the dialog exports nothing.
                if (continuar == System.Windows.Forms.DialogResult.OK)
                {
                    if (parte != null)
                    {
                        // With a report selected, the user chooses between exporting that one
                        // report and exporting the whole list. "No" exports the whole list.
                        if (this.ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD157")) == MessageBoxResult.Yes)
                        {
                            listaClaves.Add(new ParteAccidenteKey() { CodParte = parte.ClaveAccidente.CodParte });
                        }
                        else
                        {
                            this.ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD148"));
                            listaClaves = new BindingList<ParteAccidenteKey>(Lista.Select(c => new ParteAccidenteKey { CodParte = c.ClaveAccidente.CodParte }).ToList());

                        }
                    }
                    else
                    {
                        this.ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD148"));
                        listaClaves = new BindingList<ParteAccidenteKey>(Lista.Select(c => new ParteAccidenteKey { CodParte = c.ClaveAccidente.CodParte }).ToList());
                    }
                    // The file chosen in the dialog is overwritten without asking again here.
                    CSVFilename = saveFileDialog.FileName;

                    SplashWindowAsync.LaunchSplashWindow("Ayuda Delt@", "Generando documento...", string.Empty, string.Empty, false, true);
                    SplashWindowAsync.AddMessage("Generando documento con la información de los partes...");

                    FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroCSV csv = new FENLARO.Accidentes.AyudaDelta.Entities.Comunes.FicheroCSV();
                    csv.TipoParte = TipoParte.ParteConBaja;
                    csv.ListaPartes = listaClaves;

                    csv = ComunBussiness.ObtenerCSV(csv);

                    // The CSV is written as UTF-8 so accented column headers and data keep their
                    // characters.
                    File.WriteAllText(CSVFilename, csv.Contenido.ToString(), UTF8Encoding.UTF8);

                    SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                    // The exported file opens in the program associated with .csv.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(CSVFilename) { UseShellExecute = true });
                }
            }
            catch (Exception exc)
            {
                SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                string[] param = { "Exportar a CSV", "ConsultaParteAccidenteViewModel.ExportarExcelExecute" };
                base.HandleException(exc, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        /// Habilita o deshabilita el botón Buscar dependiendo de los criterios de búsqueda.
        /// </summary>
        private void HabDeshabBuscar()
        {
            this.BuscarEnabled = false;

            // Searching is enabled only while the IPF filter validates as valid.
            if (this.Consulta.Ipf.IPFValido == EstadoValidacion.Valido)
            {
                this.BuscarEnabled = true;
            }
        } //HabDeshabBuscar

        private bool ComprobarDetalleParteAccidenteAbierto(ParteAccidenteKey clave)
        {
            // Detail screens are matched by CodParte alone. An already open report is brought to
            // front instead of opening a second copy.
            var abiertos = LocatorViewModel.Workspaces.Where(vm =>
                    vm is DetalleParteAccidenteViewModel &&
                    ((DetalleParteAccidenteViewModel)vm).Detalle.ClaveAccidente.CodParte == clave.CodParte);

            // When more than one detail screen matches, only the first one is brought to front.
            DetalleParteAccidenteViewModel viewModel = (DetalleParteAccidenteViewModel)abiertos.FirstOrDefault();
            if (viewModel != null)
            {
                LocatorViewModel.NavigateToWorkspace(viewModel);
                return true;
            }

            return false;
        }

    }
}
