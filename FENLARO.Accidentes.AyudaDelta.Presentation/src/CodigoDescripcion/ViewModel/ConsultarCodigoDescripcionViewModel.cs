/*
 * View model for a paged lookup of code/description pairs, from which the user picks one. InitUI
 * creates the business object from FachadaDatos, sets the page size to 301 and runs a first
 * search. Each search copies the page size and the current Consulta into Paginacion, then replaces
 * Lista with the page returned by CodigoDescripcionBusiness.ConsultarCodigoDescripcion. The four
 * paging commands keep Paginacion.Page between 1 and Lista.TotalPages and search again. Editing
 * the query clears the shown rows, and TraerExecute stores the chosen item and closes the view.
 * InitUI must run before any search, because it creates both the business object and Paginacion.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using FENLARO.Accidentes.AyudaDelta.Presentation.Properties;

#endregion

namespace FENLARO.Accidentes.AyudaDelta.Presentation.CodigoDescripcion.ViewModel {
    public class ConsultarCodigoDescripcionViewModel : ConsultaViewModelBase<CodigoDescripcionDetail, CodigoDescripcionDetail, string, CodigoDescripcionDetail, CodigoDescripcionDetail> {
        #region Member Variables

        /// <summary>
        /// InitUI uses this size for both Paginacion.PageSize and tamanioPaginacion.
        /// </summary>
        private const int TAMANIO_PAGINA_DEFECTO = 301;

        //valores recuperados de la búsqueda
        private PageList<BindingList<CodigoDescripcionDetail>> lista;
        /// <summary>
        /// Holds both the page number and the filter. buscarExecute overwrites PageSize and Value
        /// before every query, so only Page carries over from one search to the next.
        /// </summary>
        private PageQuery<CodigoDescripcionQuery> paginacion;
        private int tamanioPaginacion;
        private bool enabledPaginacion;
        private CodigoDescripcionQuery consulta;
        private CodigoDescripcionDetail codigoDescripcionSeleccionado;
        private FachadaDatosRelacionalBase fachadaDatos;

        //Business
        private CodigoDescripcionBusiness codigoDescripcionBusiness;

        //commands
        private RelayCommand irInicioCommand;
        private RelayCommand irFinalCommand;
        private RelayCommand irSiguienteCommand;
        private RelayCommand irAnteriorCommand;

        #endregion

        #region Properties

        public PageList<BindingList<CodigoDescripcionDetail>> Lista {
            get { return lista; }
            set {
                if (value == lista) return;

                lista = value;
                RaisePropertyChanged("Lista");
            }
        }

        public PageQuery<CodigoDescripcionQuery> Paginacion {
            get { return paginacion; }
            set {
                if (value == paginacion) return;

                paginacion = value;
                RaisePropertyChanged("Paginacion");
            }
        }

        public int TamanioPaginacion {
            get { return tamanioPaginacion; }
            set {
                if (value == tamanioPaginacion) return;

                tamanioPaginacion = value;
                // A new page size sends the view back to page 1 because the old page may no longer
                // exist. For example, 1000 records make 4 pages at size 301 but only 2 pages at
                // size 500.
                if (paginacion != null)
                    paginacion.Page = 1;
                // Clears the list and copies the size into Paginacion before listeners are
                // notified. A search runs only when EnabledPaginacion is true.
                Consulta_ValidarPropertyChanged("TamanioPaginacion");
                RaisePropertyChanged("TamanioPaginacion");
            }
        }

        public bool EnabledPaginacion {
            get { return enabledPaginacion; }
            set {
                if (value == enabledPaginacion) return;

                enabledPaginacion = value;
                RaisePropertyChanged("EnabledPaginacion");
            }
        }

        public CodigoDescripcionQuery Consulta {
            get { return consulta; }
            set {
                if (value == consulta) return;

                consulta = value;

                // The change handler is attached directly to the new query, so callers must pass a
                // non-null value.
                consulta.PropertyChanged += consulta_PropertyChanged;
                RaisePropertyChanged("Consulta");
            }
        }

        public CodigoDescripcionDetail CodigoDescripcionSeleccionado {
            get { return codigoDescripcionSeleccionado; }
            set {
                // Unlike the other properties, this one raises no change notification.
                if (value == codigoDescripcionSeleccionado) return;

                codigoDescripcionSeleccionado = value;
            }
        }

        public FachadaDatosRelacionalBase FachadaDatos {
            get { return fachadaDatos; }
            set {
                if (value == fachadaDatos) return;

                fachadaDatos = value;
                RaisePropertyChanged("FachadaDatos");
            }
        }

        public CodigoDescripcionBusiness CodigoDescripcionBusiness {
            get { return codigoDescripcionBusiness; }
            set {
                if (value == codigoDescripcionBusiness) return;

                codigoDescripcionBusiness = value;
                RaisePropertyChanged("CodigoDescripcionBusiness");
            }
        }

        /// <summary>
        /// Each paging command is created on first read and then reused, so bindings always receive
        /// the same instance.
        /// </summary>
        public RelayCommand IrInicioCommand {
            get {
                if (irInicioCommand == null) irInicioCommand = new RelayCommand(IrInicioExecute);
                return irInicioCommand;
            }
        }

        public RelayCommand IrFinalCommand {
            get {
                if (irFinalCommand == null) irFinalCommand = new RelayCommand(IrFinalExecute);
                return irFinalCommand;
            }
        }

        public RelayCommand IrSiguienteCommand {
            get {
                if (irSiguienteCommand == null) irSiguienteCommand = new RelayCommand(IrSiguienteExecute);
                return irSiguienteCommand;
            }
        }

        public RelayCommand IrAnteriorCommand {
            get {
                if (irAnteriorCommand == null) irAnteriorCommand = new RelayCommand(IrAnteriorExecute);
                return irAnteriorCommand;
            }
        }

        #endregion


        #region Constructors

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = 
                    "Se establecen propiedades que implementan INotifyPropertyChanged. \r\n                " +
                    "La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]
        public ConsultarCodigoDescripcionViewModel(IDialogService dialogService, ExceptionManager exceptionManager, MensajesUsuario mensajesUsuario, FachadaDatosRelacionalBase fachadaDatos)
            : base(dialogService, exceptionManager, mensajesUsuario) {
            // Consulta is set through its property so that the change handler gets attached.
            // FachadaDatos is only stored here; the business object is built from it in InitUI.
            Consulta = new CodigoDescripcionQuery();
            Lista = new PageList<BindingList<CodigoDescripcionDetail>>();
            FachadaDatos = fachadaDatos;
        }

        #endregion

        /// <summary>
        /// Runs after a failed search. It shows an empty page, returns Paginacion to page 1 with
        /// the current TamanioPaginacion, and builds a fresh query that keeps Tipo and Filtro.
        /// </summary>
        protected override void RestaurarExecute() {
            Lista = new PageList<BindingList<CodigoDescripcionDetail>> {
                Page = 0,
                TotalPages = 0,
                TotalRecords = 0,
                Value = new BindingList<CodigoDescripcionDetail>()
            };
            Paginacion = new PageQuery<CodigoDescripcionQuery> {
                Page = 1,
                PageSize = TamanioPaginacion,
            };

            // The initializer reads Tipo and Filtro from the old query before the setter replaces
            // it, and the setter attaches the change handler to the new one.
            Consulta = new CodigoDescripcionQuery {
                Tipo = Consulta.Tipo,
                Filtro = Consulta.Filtro
            };
            
            ElementoSeleccionado = false;
            // Search stays enabled so the user can try again.
            BuscarEnabled = true;
        }
        #region ViewModelBase

        #region Initialize

        /// <summary>
        /// Obtiene el contenido de la forma.
        /// </summary>
        public override bool InitUI(UIState state) {
            DisplayName = Resources.ConsultaCodigoDescripcionViewModel_DisplayName;
            TituloPantalla = Resources.ConsultaCodigoDescripcionViewModel_TituloPantalla;
            DescripcionPantalla = Resources.ConsultaCodigoDescripcionViewModel_DescripcionPantalla;
            UIState = state;
            // This needs the FachadaDatos passed to the constructor. Searching before InitUI has
            // run would fail on a null business object.
            CodigoDescripcionBusiness = new CodigoDescripcionBusiness(FachadaDatos, MensajesUsuario);

            UIEnabled = true;

            Lista = new PageList<BindingList<CodigoDescripcionDetail>> {
                Page = 0,
                TotalPages = 0,
                TotalRecords = 0,
                Value = new BindingList<CodigoDescripcionDetail>()
            };
            // The backing fields are written directly to skip the TamanioPaginacion setter, which
            // would otherwise reset the page, clear the list and possibly trigger a search.
            paginacion = new PageQuery<CodigoDescripcionQuery> {
                Page = 1,
                PageSize = TAMANIO_PAGINA_DEFECTO,
            };
            tamanioPaginacion = TAMANIO_PAGINA_DEFECTO;
            if (Consulta == null)
                Consulta = new CodigoDescripcionQuery();
            // buscarExecute re-enables search in its finally block, so the next line disables it
            // again until the query or the page size changes.
            BuscarExecute();
            BuscarEnabled = false;
            return true;
        }

        #endregion
        #endregion

        #region Búsqueda

        protected override void BuscarExecute() {
            buscarExecute(true);           
        }

        public void buscarExecute(bool cancelablePorUsuario){

            // BuscarEnabled is false while the query runs and is switched back on in finally,
            // whether the query succeeds or fails.
            try {
                BuscarEnabled = false;

                paginacion.PageSize = tamanioPaginacion;
                paginacion.Value = consulta;

                // The returned page replaces Lista as a whole, and its TotalPages value bounds the
                // paging commands.
                Lista = CodigoDescripcionBusiness.ConsultarCodigoDescripcion(paginacion);
            }
            catch (Exception e) {
                String[] partesMetodo = {"Buscar", "ConsultaParteAccidenteViewModel.BuscarExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
                // After the error is reported, RestaurarExecute empties the list and goes back to
                // page 1. The finally block still re-enables search.
                RestaurarExecute();
            } finally {
                BuscarEnabled = true;
            }
        }

        #endregion

        #region Traer

        /// <summary>
        /// Stores the chosen detail and then closes the view through CloseCommand.
        /// </summary>
        protected override void TraerExecute(CodigoDescripcionDetail param) {
            CodigoDescripcionSeleccionado = param;
            CloseCommand.Execute(null);
        }

        #endregion

        #region Consulta

        /// <summary>
        /// Any change to a property of the query empties a result list that holds rows, so the rows
        /// on screen never come from an outdated filter. Search is then enabled again.
        /// </summary>
        public void consulta_PropertyChanged(object source, PropertyChangedEventArgs eventArgs) {
            if (Lista != null && Lista.Value != null && Lista.Value.Count > 0)
                Lista = new PageList<BindingList<CodigoDescripcionDetail>>();

            BuscarEnabled = true;
        }

        public void Consulta_ValidarPropertyChanged(string propiedad) {
            // The list is cleared to an empty zero-count page whatever the property name is. Only
            // "TamanioPaginacion" gets any further handling.
            Lista = new PageList<BindingList<CodigoDescripcionDetail>>
            {
                Page = 0,
                TotalPages = 0,
                TotalRecords = 0,
                Value = new BindingList<CodigoDescripcionDetail>()
            };

            switch (propiedad) {
                case "TamanioPaginacion":
                    if (Paginacion == null)
                        break;
                    Paginacion.PageSize = TamanioPaginacion;
                    // A new query runs only when EnabledPaginacion is true; otherwise the list
                    // stays empty until the user searches again.
                    if (EnabledPaginacion)
                        BuscarExecute();
                    break;
            }

            BuscarEnabled = true;
        }

        #endregion

        #region Paginacion

        public void IrInicioExecute() {
            try {
                // Does nothing when TotalPages is 0, as it is after a reset or InitUI's
                // placeholder page before results arrive.
                if (Lista.TotalPages > 0) {
                    Paginacion.Page = 1;
                    BuscarExecute();
                }
            }
            catch (Exception e) {
                String[] partesMetodo = {"IrInicioExecute", "ConsultarCodigoDescripcionViewModel.IrInicioExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
            }
        }

        public void IrFinalExecute() {
            try {
                if (Lista.TotalPages > 0) {
                    // For example, with TotalPages 4 this requests page 4.
                    Paginacion.Page = Lista.TotalPages;
                    BuscarExecute();
                }
            }
            catch (Exception e) {
                String[] partesMetodo = {"IrFinalExecute", "ConsultarCodigoDescripcionViewModel.IrFinalExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
            }
        }

        public void IrSiguienteExecute() {
            try {
                // For example, page 3 of 4 moves to page 4, while page 4 of 4 stays where it is
                // and no search runs.
                if (Paginacion.Page < Lista.TotalPages) {
                    paginacion.Page++;
                    BuscarExecute();
                }
            }
            catch (Exception e) {
                String[] partesMetodo = {"IrSiguienteExecute", "ConsultarCodigoDescripcionViewModel.IrSiguienteExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
            }
        }

        public void IrAnteriorExecute() {
            try {
                // The page number never drops below 1, so page 1 stays on page 1 without
                // searching.
                if (Paginacion.Page > 1) {
                    paginacion.Page--;
                    BuscarExecute();
                }
            }
            catch (Exception e) {
                String[] partesMetodo = {"IrAnteriorExecute", "ConsultarCodigoDescripcionViewModel.IrAnteriorExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
            }
        }

        #endregion

        #region Commands

        #region Nuevo

        protected override void NuevoExecute() {
            try {
            }
            catch (Exception e) {
                String[] partesMetodo = {"Nuevo", "ConsultaParteAccidenteViewModel.NuevoExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
            }
        }

        #endregion

        #region Editar

        protected override void EditarExecute(CodigoDescripcionDetail param) {
            try {
            }
            catch (Exception e) {
                String[] partesMetodo = {"Editar", "ConsultarCodigoDescripcionViewModel.EditarExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
            }
        }

        #endregion

        #region Visualizar

        /// <summary>
        /// Every item is reported as viewable, without checking param.
        /// </summary>
        protected override bool PuedeVisualizar(CodigoDescripcionDetail param) {
            return true;
        }

        protected override void VisualizarExecute(CodigoDescripcionDetail param) {
            try {
            }
            catch (Exception e) {
                String[] partesMetodo = {"Visualizar", "ConsultarCodigoDescripcionViewModel.VisualizarExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
            }
        }

        #endregion

        #region Borrar

        protected override void BorrarExecute(CodigoDescripcionDetail param) {
            try {
            }
            catch (Exception e) {
                String[] partesMetodo = {"Borrar", "ConsultarCodigoDescripcionViewModel.BorrarExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
            }
        }

        #endregion

        #region Obtener Traer

        protected override void ObtenerTraerExecute(string campo) {
            try {
            }
            catch (Exception e) {
                String[] partesMetodo = {"ObtenerTraer", "ConsultarCodigoDescripcionViewModel.ObtenerTraerExecute"};
                HandleException(e, "Accidentes.AyudaDelta.Presentation Policy", "D0001", partesMetodo);
            }
        }

        #endregion
        #endregion
    }
}
