using System;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Empresa.ViewModel
{
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

    using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;
    using Fenlaro.Comun.Delta.MVVM.ViewModel;
    using Fenlaro.Comun.Delta.MVVM.Dialogs;
    using System.ComponentModel;
    using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
    using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
    using FENLARO.Accidentes.AyudaDelta.Business;
    using FENLARO.Comun.Delta.Fachada.MensajesUsuario;

    ///<summary>
    /// ViewModel asociada a la vista ConsultarEmpresa (Consulta de Empresas). 
    ///</summary>
    public class ConsultarEmpresaViewModel : ConsultaViewModelBase<EmpresasSnapshot, EmpresasSnapshot,
                                                                    EmpresasSnapshot, EmpresasSnapshot, 
                                                                    EmpresasSnapshot>
    {
        private bool permitidoVisualizar;
        private BindingList<EmpresasSnapshot> listaEmpresas;
        private EmpresasQuery consulta;

        private FachadaDatosRelacionalBase fachadaDatos;
        private CodigoDescripcionBusiness codigoDescripcionBusiness;   //Fachada para acceder al negocio de los codigos y descripciones

        private EmpresaDetail detalleEmpresa;

        #region Propiedades
        /// <summary>
        /// Every change replaces the whole list rather than clearing it in place. A new instance is
        /// what reaches the grid binding and makes the view recompute the selection flag.
        /// </summary>
        public BindingList<EmpresasSnapshot> ListaEmpresas
        {
            get { return this.listaEmpresas; }
            set
            {
                if (value == this.listaEmpresas) return;
                this.listaEmpresas = value;
                this.RaisePropertyChanged("ListaEmpresas");
            }
        }

        public EmpresaDetail DetalleEmpresa
        {
            get
            {
                return this.detalleEmpresa;
            }
            // Raises no change notification. It is filled in TraerExecute just before the screen
            // closes.
            set
            {
                if (value == this.detalleEmpresa) return;
                this.detalleEmpresa = value;

            }
        }

        public FachadaDatosRelacionalBase FachadaDatos
        {
            get { return this.fachadaDatos; }
            set
            {
                if (value == this.fachadaDatos) return;
                this.fachadaDatos = value;
                this.RaisePropertyChanged("FachadaDatos");
            }
        }

        public CodigoDescripcionBusiness CodigoDescripcionBusiness
        {
            get { return this.codigoDescripcionBusiness; }
            set
            {
                if (value == this.codigoDescripcionBusiness) return;
                this.codigoDescripcionBusiness = value;
                this.RaisePropertyChanged("CodigoDescripcionBusiness");
            }
        }

        /// <summary>
        /// Criterios de consulta de empresas.
        /// </summary>
        public EmpresasQuery Consulta
        {
            get { return this.consulta; }
            set
            {
                // The new value must not be null, because its PropertyChanged event is subscribed
                // below. From then on any change to the criteria empties the results.
                if (value == this.consulta) return;
                this.consulta = value;

                //Nos damos de alta en eventos de cambio de propiedad
                this.consulta.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(consulta_PropertyChanged);
                
                this.RaisePropertyChanged("Consulta");
            }
        }

        public bool PermitidoVisualizar
        {
            get { return this.permitidoVisualizar; }
            set
            {
                if (value == this.permitidoVisualizar) return;
                this.permitidoVisualizar = value;
                this.RaisePropertyChanged("PermitidoVisualizar");
            }
        }

        #endregion //Propiedades

        #region Constructor
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Se establecen propiedades que implementan INotifyPropertyChanged. \r\n                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]
        public ConsultarEmpresaViewModel
            (
            IDialogService dialogService,
            ExceptionManager exceptionManager,
            ProviderCombos providerCombo,
            MensajesUsuario mensajesUsuario,
            FachadaDatosRelacionalBase fachadaDatos)
            : base (dialogService, exceptionManager, mensajesUsuario)
        {
            // Created first so consulta_PropertyChanged never reads Count on a null list.
            this.ListaEmpresas = new BindingList<EmpresasSnapshot>();

            this.FachadaDatos = fachadaDatos;

        }
        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Ejecuta la acción asociada con el RestaurarCommand, 
        /// establece el estado inicial
        /// </summary>       
        protected override void RestaurarExecute()
        {
            // Returns to the initial state: new criteria, an empty list and the accept option
            // disabled.
            try
            {

                //Restauramos los datos de búsqueda y los controles asociados        
                this.Consulta = new EmpresasQuery();

                //Restauramos los datos de búsqueda y los controles asociados            
                this.ListaEmpresas = new BindingList<EmpresasSnapshot>();

                ElementoSeleccionado = false;


            }
            catch (Exception ex)
            {
                // The action and method names go to the exception policy together with code D0001.
                String[] excepcionPolitica = new String[] { "Restaurar", "ConsultaEmpresaViewModel.RestaurarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", excepcionPolitica);
            }
        }

        public override bool InitUI(UIState state)
        {

            //Establecemos los textos genéricos de los diálogos.
            this.DisplayName = Properties.Resources.ConsultaEmpresasViewModel_DisplayName;
            this.TituloPantalla = Properties.Resources.ConsultaEmpresasViewModel_TituloPantalla;
            this.DescripcionPantalla = Properties.Resources.ConsultaEmpresasViewModel_DescripcionPantalla;

            this.UIState = state;
            this.UIEnabled = true;
            this.BuscarEnabled = true;

            // Must be built before BuscarExecute below, which calls it. Until InitUI runs, a
            // search fails and ends in the catch of buscarExecute.
            this.CodigoDescripcionBusiness = new CodigoDescripcionBusiness(this.FachadaDatos, this.MensajesUsuario);

            //Restauramos los datos de la vista
            this.ListaEmpresas = new BindingList<EmpresasSnapshot>();
            // Assigned after the list so the handler it hooks always finds a list to check.
            this.Consulta = new EmpresasQuery();
             
            // Loads results with empty criteria as soon as the screen opens.
            this.BuscarExecute();
            return true;
        }
        #endregion

        #region Acciones

        /// <summary>
        /// Ejecuta la llamada a la consulta de los datos de Empresas. 
        /// </summary>      
        protected override void BuscarExecute()
        {
            this.buscarExecute(true);
        }
        #endregion

        #region Acciones

        /// <summary>
        /// Método privada para ejecutar la buscar, 
        /// </summary>
        /// <param name="cancelablePorUsuario"><c>true</c> si el usuario tiene la opción de cancelar un
        /// proceso en curso.</param>
        private void buscarExecute(bool cancelablePorUsuario)
        {
            try
            {
                // The result replaces the whole list, and the grid rebinds to it.
                ListaEmpresas = CodigoDescripcionBusiness.ConsultarEmpresas(Consulta);
            }
            catch (Exception ex)
            {
                String[] excepcionPolitica = new String[] { "Buscar", "ConsultarEmpresaViewModel.BuscarExecute" };
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", excepcionPolitica);
                // After the error is handled the screen goes back to its initial state, so the
                // grid never shows results from an earlier search next to criteria that failed.
                this.RestaurarExecute();
            }
        }
        #endregion

        #region Eventos

        public void consulta_PropertyChanged
           (object source, PropertyChangedEventArgs eventArgs)
        {
            //Si la lista esta cargada la borramos al cambiar de filtros
            if (this.ListaEmpresas.Count > 0)
            {
                // Replaced only when it holds rows, which avoids a needless rebind of an empty
                // grid. BuscarEnabled is set again so the new criteria can be searched.
                this.ListaEmpresas = new BindingList<EmpresasSnapshot>();
            }
            //Ponemos a estado buscar operativo por si hay cambios de filtros y volvemos a realizar la busqueda
            this.BuscarEnabled = true;
        }
        #endregion

        #region Acciones TerminarBusqueda

        /// <summary>
        /// Método al que se llama en la confirmación de traer la información de una empresa
        /// </summary>
        /// <param name="param">empresa seleccionada para traer</param>
        override protected void TraerExecute(EmpresasSnapshot param)
        {

            // There is no try here. If loading the details throws, CloseCommand is never reached
            // and the screen stays open with its list.
            DetalleEmpresa = CodigoDescripcionBusiness.ObtenerDatosEmpresa(param);

            this.CloseCommand.Execute(null);
        }
        #endregion

        #region Acciones Lista Maestro

        /// <summary>
        /// Left empty because this screen only looks up and picks a company. Creating, editing,
        /// viewing, deleting and ObtenerTraer do nothing here.
        /// </summary>
        protected override void NuevoExecute()
        {
            try
            {
                //No hay ningún proceso relacionado. Es un maestro en sí mismo.
            }
            catch (Exception ex)
            {
                String[] excepcionPolitica = new String[] { "Nuevo", "ConsultarEmpresaViewModel.NuevoExecute" };
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", excepcionPolitica);
                this.RestaurarExecute();
            }
        }

        protected override void EditarExecute(EmpresasSnapshot param)
        {
            try
            {
                //No hay ningún proceso relacionado. Es un maestro en sí mismo.

            }
            catch (Exception ex)
            {
                String[] excepcionPolitica = new String[] { "Editar", "ConsultarEmpresaViewModel.EditarExecute" };
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", excepcionPolitica);
            }
        }

        protected override bool PuedeVisualizar(EmpresasSnapshot param)
        {
            // Viewing is always allowed, although VisualizarExecute does nothing.
            return true;
        }

        protected override void VisualizarExecute(EmpresasSnapshot param)
        {
            
            try
            {
                //No hay ningún proceso relacionado. Es un maestro en sí mismo.

            }
            catch (Exception ex)
            {
                String[] excepcionPolitica = new String[] { "Visualizar", "ConsultarEmpresaViewModel.VisualizarExecute" };
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", excepcionPolitica);
            }
        }

        protected override void BorrarExecute(EmpresasSnapshot param)
        {
            try
            {
                //No hay ningún proceso relacionado. Es un maestro en sí mismo.

            }
            catch (Exception ex)
            {
                String[] excepcionPolitica = new String[] { "Borrar", "ConsultarEmpresaViewModel.BorrarExecute" };
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", excepcionPolitica);
            }
        }

        protected override void ObtenerTraerExecute(EmpresasSnapshot param)
        {
            try
            {
                //No hay ningún proceso relacionado. Es un maestro en sí mismo.

            }
            catch (Exception ex)
            {
                String[] excepcionPolitica = new String[] { "ObtenerTraer", "ConsultarEmpresaViewModel.ObtenerTraerExecute" };
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", excepcionPolitica);
            }
        }

        #endregion

    }
}
