/*
 * Presents one accident report (a ParteAccidenteDetail) for editing. It decides which options the
 * combo boxes offer and which fields the user may change, based on the values already entered.
 * Assigning Detalle subscribes this view model to the ValidarPropertyChanged events of the detail
 * and of each of its nested sections and coded values, and then raises the change notification for
 * the whole detail. The filtered lists Situacion and HoraTrabajo are rebuilt from ProviderCombos
 * on every read. Each editability flag combines the base UIEnabled switch with conditions on the
 * current detail. Reading a check-list property can also trigger a side step when exactly one box
 * is ticked.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.OpenFile;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;
using File = System.IO.File;
using MessageBox = System.Windows.MessageBox;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        /// <summary>
        /// Compared against DatosLugar.Pais.Codigo: the province and municipality of the place are
        /// editable only when no country code is set or the code equals this value.
        /// </summary>
        private const string NacionalidadEspañola = "724";

        #region Variables privadas

        /// <summary>
        /// Backing field for TextoParametros; its setter stores a new value without raising
        /// PropertyChanged.
        /// </summary>
        private string textoParametros;
        private FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model.SecurityProfile securityProfile;

        private ParteAccidenteDetail detalle;

        private ParteAccidenteDetail detalleClone;

        private ProviderCombos providerCombo;
        private readonly IOpenFileDialog openFileDialog;

        private FachadaDatosRelacionalBase fachadaDatos;

        private ParteAccidenteBusiness parteAccidenteBusiness;
        private ComunBusiness comunBusiness;
        private CodigoDescripcionBusiness codigoDescripcionBusiness;
        /// <summary>
        /// Both start as null; ModoCAT365Visibility reports Collapsed until param is assigned.
        /// </summary>
        private ParametrosBusiness paramBusiness = null;
        private ParametrosDetail param = null;
        private RelayCommand borrarCommand;
        private RelayCommand grabarRemesarCommand;
        private BackgroundWorker _grabarBGWorker;
        private BackgroundWorker _borrarBGWorker;
        #endregion
        #region "Propiedades"

        /// <summary>
        /// Gets or sets the texto parametros.
        /// </summary>
        /// <value>The texto parametros.</value>
        public string TextoParametros
        {
            get { return textoParametros; }
            set
            {
                if (value == textoParametros) return;
                textoParametros = value;          
            }
        }

        /// <summary>
        /// Detalle del parte de accidente
        /// </summary>
        public ParteAccidenteDetail Detalle
        {
            get { return detalle; }
            set
            {
                // Comparing by reference means re-assigning the same instance neither subscribes
                // the handlers a second time nor raises a notification; any other instance gets
                // the full set of subscriptions below.
                if (ReferenceEquals(value, detalle)) return;
                detalle = value;
                detalle.ValidarPropertyChanged += detalle_ValidarPropertyChanged;
                detalle.DatosCabecera.ValidarPropertyChanged += detalle_datosCabecera_ValidarPropertyChanged;

                detalle.DatosTrabajador.ValidarPropertyChanged += detalle_datosTrabajador_ValidarPropertyChanged;
                // IPF reports through the same handler as DatosTrabajador itself, so changes in
                // either reach one place.
                detalle.DatosTrabajador.IPF.ValidarPropertyChanged += detalle_datosTrabajador_ValidarPropertyChanged;
                detalle.DatosTrabajador.Naff.ValidarPropertyChanged += detalle_datosTrabajador_Naff_ValidarPropertyChanged;
                detalle.DatosTrabajador.Nacionalidad.ValidarPropertyChanged += detalle_datosTrabajador_nacionalidad_ValidarPropertyChanged;
                detalle.DatosTrabajador.CodigoOcupacion.ValidarPropertyChanged += detalle_datosTrabajador_CNO_ValidarPropertyChanged;
                detalle.DatosTrabajador.TipoContrato.ValidarPropertyChanged += detalle_datosTrabajador_tipoContrato_ValidarPropertyChanged;
                detalle.DatosTrabajador.RegimenSS.ValidarPropertyChanged += detalle_datosTrabajador_regimenSS_ValidarPropertyChanged;
                detalle.DatosTrabajador.CodigoCNAE.ValidarPropertyChanged += detalle_datosTrabajador_CNAE_ValidarPropertyChanged;
                detalle.DatosTrabajador.Ocupacion.ValidarPropertyChanged += detalle_datosTrabajador_ocupacion_ValidarPropertyChanged;
                detalle.DatosTrabajador.Provincia.ValidarPropertyChanged += detalle_datosTrabajador_provincia_ValidarPropertyChanged;
                detalle.DatosTrabajador.Municipio.ValidarPropertyChanged += detalle_datosTrabajador_municipio_ValidarPropertyChanged;

                detalle.DatosEmpresa.ValidarPropertyChanged += detalle_datosEmpresas_ValidarPropertyChanged;
                detalle.DatosEmpresa.CodigoCNAE.ValidarPropertyChanged += detalle_datosEmpresas_CNAE_ValidarPropertyChanged;
                detalle.DatosEmpresa.Provincia.ValidarPropertyChanged += detalle_datosEmpresas_Provincia_ValidarPropertyChanged;
                detalle.DatosEmpresa.Municipio.ValidarPropertyChanged += detalle_datosEmpresas_Municipio_ValidarPropertyChanged;

                detalle.DatosLugar.ValidarPropertyChanged += detalle_datosLugar_ValidarPropertyChanged;
                detalle.DatosLugar.Pais.ValidarPropertyChanged += detalle_datosLugar_Pais_ValidarPropertyChanged;
                detalle.DatosLugar.Provincia.ValidarPropertyChanged += detalle_datosLugar_Provincia_ValidarPropertyChanged;
                detalle.DatosLugar.Municipio.ValidarPropertyChanged += detalle_datosLugar_Municipio_ValidarPropertyChanged;
                detalle.DatosLugar.ProvinciaCentro.ValidarPropertyChanged += detalle_datosLugar_ProvinciaCentro_ValidarPropertyChanged;
                detalle.DatosLugar.MunicipioCentro.ValidarPropertyChanged += detalle_datosLugar_MunicipioCentro_ValidarPropertyChanged;
                detalle.DatosLugar.CodCNAECentro.ValidarPropertyChanged += detalle_datosLugar_CNAE_ValidarPropertyChanged;

                detalle.DatosAccidente.ValidarPropertyChanged += detalle_datosAccidente_ValidarPropertyChanged;
                detalle.DatosAccidente.CodTipoLugar.ValidarPropertyChanged += detalle_datosAccidente_CodTipoLugar_ValidarPropertyChanged;
                detalle.DatosAccidente.CodTipoTrabajo.ValidarPropertyChanged += detalle_datosAccidente_CodTipoTrabajo_ValidarPropertyChanged;
                detalle.DatosAccidente.CodAgenteMaterialAF.ValidarPropertyChanged += detalle_datosAccidente_CodAgenteMaterialAF_ValidarPropertyChanged;
                detalle.DatosAccidente.CodActFisica.ValidarPropertyChanged += detalle_datosAccidente_CodActFisica_ValidarPropertyChanged;
                Detalle.DatosAccidente.CodAccDes.ValidarPropertyChanged += detalle_datosAccidente_CodAccDes_ValidarPropertyChanged;
                detalle.DatosAccidente.CodAgenteMaterialDesv.ValidarPropertyChanged += detalle_datosAccidente_CodAgenteMaterialDesv_ValidarPropertyChanged;
                detalle.DatosAccidente.CodFormaLesion.ValidarPropertyChanged += detalle_datosAccidente_CodFormaLesion_ValidarPropertyChanged;
                detalle.DatosAccidente.CodAgenteCausante.ValidarPropertyChanged += detalle_datosAccidente_CodAgenteCausante_ValidarPropertyChanged;

                detalle.DatosAsistenciales.ValidarPropertyChanged += detalle_datosAsistenciales_ValidarPropertyChanged;
                detalle.DatosAsistenciales.ParteCuerpo.ValidarPropertyChanged += detalle_datosAsistenciales_parteCuerpo_ValidarPropertyChanged;
                detalle.DatosAsistenciales.Lesion.ValidarPropertyChanged += detalle_datosAsistenciales_lesion_ValidarPropertyChanged;

                detalle.DatosEconomicos.ValidarPropertyChanged += detalle_datoseconomicos_ValidarPropertyChanged;

                detalle.DatosFirma.ValidarPropertyChanged += detalle_datosfirma_ValidarPropertyChanged;
                detalle.DatosFirma.Entidad.ValidarPropertyChanged += detalle_datosfirma_entidad_ValidarPropertyChanged;
                
                // Raised only after every subscription is in place, so views reacting to the new
                // detail already see a fully wired object.
                RaisePropertyChanged("Detalle");
            }
        }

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

        public BindingList<ComboCodigoDescripcion> Situacion
        {
            get
            {
                // RegimenSS.Codigo "05" offers every SituacionProf entry whose ValorDos is not
                // "0". A null detail, worker, regime or empty code falls through to the last
                // return.
                if (Detalle != null
                    && Detalle.DatosTrabajador != null
                    && Detalle.DatosTrabajador.RegimenSS != null
                    && !string.IsNullOrEmpty(Detalle.DatosTrabajador.RegimenSS.Codigo)
                    && Detalle.DatosTrabajador.RegimenSS.Codigo.Equals("05"))
                {
                    // A new BindingList is built on each read, so the view receives a fresh
                    // filtered copy rather than the shared source list.
                    return new BindingList<ComboCodigoDescripcion>(ProviderCombos.SituacionProf.Where(n => !n.ValorDos.Equals("0")).ToList());
                }
                else if(Detalle != null
                    && Detalle.DatosTrabajador != null
                    && Detalle.DatosTrabajador.RegimenSS != null
                    && !string.IsNullOrEmpty(Detalle.DatosTrabajador.RegimenSS.Codigo)
                    && Detalle.DatosTrabajador.RegimenSS.Codigo.Equals("08"))
                {
                    // Regime "08" returns the ProviderCombos.SituacionProf list itself, unfiltered
                    // and not copied.
                    return ProviderCombos.SituacionProf;
                }
                // Any other regime, including none, drops the entries whose ValorDos is "1". For
                // example, code "01" keeps items whose ValorDos is "0" or any value other than
                // "1".
                return new BindingList<ComboCodigoDescripcion>(ProviderCombos.SituacionProf.Where(n => !n.ValorDos.Equals("1")).ToList());
            }
        }

        public BindingList<ComboCodigoDescripcion> HoraTrabajo
        {
            get
            {
                // Only Detalle is checked for null; DatosLugar is assumed present. Lugar "4"
                // offers the HoraTrabajo items whose ValorDos is "0", and every other Lugar, empty
                // included, offers those with ValorDos "1", so the two sets never mix.
                if (Detalle != null && !string.IsNullOrEmpty(Detalle.DatosLugar.Lugar) && Detalle.DatosLugar.Lugar.Equals("4"))
                {
                    return new BindingList<ComboCodigoDescripcion>(ProviderCombos.HoraTrabajo.Where(n => n.ValorDos.Equals("0")).ToList());
                }
                return new BindingList<ComboCodigoDescripcion>(ProviderCombos.HoraTrabajo.Where(n => n.ValorDos.Equals("1")).ToList());
            }
        }

        public ParteAccidenteBusiness ParteAccidenteBussiness
        {
            get { return parteAccidenteBusiness; }
            set
            {
                if (value == parteAccidenteBusiness) return;
                parteAccidenteBusiness = value;
                RaisePropertyChanged("ParteAccidenteBussiness");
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

        public CodigoDescripcionBusiness CodigoDescripcionBusiness
        {
            get { return codigoDescripcionBusiness; }
            set
            {
                if (value == codigoDescripcionBusiness) return;
                codigoDescripcionBusiness = value;
                RaisePropertyChanged("CodigoDescripcionBusiness");
            }
        }

        private bool[] isLugarCheckedList;
        public bool[] IsLugarCheckedList
        {
            get
            {
                // A null array counts as zero ticks. When exactly one box is ticked, for example
                // [false, true, false], PonerLugarDesdeCheck runs before the array is returned;
                // zero or two or more ticks skip it.
                var marcados = isLugarCheckedList != null ? isLugarCheckedList.Where(n => n).Count() : 0;
                if (marcados == 1)
                {
                    PonerLugarDesdeCheck();
                }
                return isLugarCheckedList;
            }
            set
            {
                // Reference comparison: changing elements of the current array in place raises no
                // notification; only assigning a different array does.
                if (value == isLugarCheckedList) return;
                isLugarCheckedList = value;
                RaisePropertyChanged("IsLugarCheckedList");
            }
        }

        private bool[] isCentroTrabajoCheckedList;
        public bool[] IsCentroTrabajoCheckedList
        {
            get
            {
                // Same rule as the place list: PonerCentroDesdeCheck runs on a read only when
                // exactly one entry is true, and a null array counts as zero.
                var marcados = isCentroTrabajoCheckedList != null ? isCentroTrabajoCheckedList.Where(n => n).Count() : 0;
                if (marcados == 1)
                {
                    PonerCentroDesdeCheck();
                }
                return isCentroTrabajoCheckedList;
            }
            set
            {
                if (value == isCentroTrabajoCheckedList) return;
                isCentroTrabajoCheckedList = value;
                RaisePropertyChanged("IsCentroTrabajoCheckedList");
            }
        }
        public Visibility ModoCAT365Visibility
        {
            // Visible only when parameters have been loaded and their TipoPresentacion is
            // DELTACONTA; otherwise the controls are collapsed.
            get { return param!=null && param.TipoPresentacion==Presentacion.DELTACONTA? Visibility.Visible : Visibility.Collapsed; }
        }
        #endregion
        
        #region Ocultacion de controles
        /// <summary>
        /// The section flags below simply mirror UIEnabled; the per-field flags AND one of them
        /// with conditions on the data, so disabling the UI locks every field at once.
        /// </summary>
        public bool CabeceraEditable
        {
            get { return UIEnabled; }
        }

        public bool DatosAccidenteEditable
        {
            get { return UIEnabled; }
        }

        public bool DatosTestigosAccidenteEditable
        {
            get
            {
                // Testigos is a nullable bool, so a null value locks the witness fields just like
                // false does.
                return DatosAccidenteEditable && Detalle != null && Detalle.DatosAccidente != null &&
                       Detalle.DatosAccidente.Testigos.HasValue && Detalle.DatosAccidente.Testigos.Value;
            }
        }
        public bool TrabajoHabitualDatosAccidenteEditable
        {
            get
            {
                // True when DatosLugar is missing, its Lugar is empty, or Lugar is anything other
                // than "4". For example, Lugar "4" locks the field and Lugar "" leaves it
                // editable.
                return DatosAccidenteEditable && (!(Detalle.DatosLugar != null &&
                       !string.IsNullOrEmpty(Detalle.DatosLugar.Lugar))
                       || !detalle.DatosLugar.Lugar.Equals("4"));
            }
        }

        public bool DatosAsistencialesEditable
        {
            get { return base.UIEnabled; }
        }

        public bool LugarHospiDatosAsistencialesEditable
        {
            get
            {
                // Hospitalizado must be explicitly true; null or false keeps the hospital fields
                // locked.
                return DatosAsistencialesEditable && Detalle != null && Detalle.DatosAsistenciales != null &&
                       Detalle.DatosAsistenciales.Hospitalizado.HasValue && Detalle.DatosAsistenciales.Hospitalizado.Value;
            }
        }

        public bool DatosEconomicosEditable
        {
            get { return UIEnabled; }
        }

        public bool DatosEmpresaEditable
        {
            get { return UIEnabled; }
        }

        public bool CCCDatosEmpresaEditable
        {
            // Locked when the worker's Situacion is "3" or "4". A null Situacion differs from both
            // values, so the field stays editable.
            get { return DatosEmpresaEditable && Detalle.DatosTrabajador != null && Detalle.DatosTrabajador.Situacion != "3" && Detalle.DatosTrabajador.Situacion != "4"; }
        }

        public bool PlantillaDatosEmpresaEditable
        {
            // Uses exactly the same Situacion rule as CCCDatosEmpresaEditable, so both fields lock
            // and unlock together.
            get { return DatosEmpresaEditable && Detalle.DatosTrabajador != null && Detalle.DatosTrabajador.Situacion != "3" && Detalle.DatosTrabajador.Situacion != "4"; }
        }

        public bool CodigoAutoDatosEmpresaEditable
        {
            // Follows the AutoAseguradora flag directly; it is the same condition that enables
            // ExpedienteDatosFirmaEditable.
            get { return DatosEmpresaEditable && Detalle != null && Detalle.DatosEmpresa != null && Detalle.DatosEmpresa.AutoAseguradora; }
        }

        public bool MunicipioEmpDatosEmpresaEditable
        {
            get
            {
                // The company municipality opens only once a province with a non-empty description
                // is chosen and its code is not "99".
                return DatosEmpresaEditable && Detalle != null && Detalle.DatosEmpresa != null &&
                       Detalle.DatosEmpresa.Provincia != null
                       && !string.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Descripcion)
                       && Detalle.DatosEmpresa.Provincia.Codigo != "99";
            }
        }

        public bool DatosFirmaEditable
        {
            get { return UIEnabled; }
        }

        public bool EntidadDatosFirmaEditable
        {
            // The inverse of ExpedienteDatosFirmaEditable within an editable signature section:
            // AutoAseguradora false enables Entidad, true enables the file number instead.
            get { return DatosFirmaEditable && Detalle != null && Detalle.DatosEmpresa != null && !Detalle.DatosEmpresa.AutoAseguradora; }
        }

        public bool ExpedienteDatosFirmaEditable
        {
            get { return DatosFirmaEditable && Detalle != null && Detalle.DatosEmpresa != null && Detalle.DatosEmpresa.AutoAseguradora; }
        }

        public bool DatosLugarCentroEditable
        {
            get { return UIEnabled; }
        }

        public bool PaisDatosLugarCentroEditable
        {
            // Editable when Lugar is neither "1" nor "2", or when AccidenteTrafico is set. For
            // example, Lugar "1" without the traffic flag locks the country, while Lugar "3"
            // unlocks it.
            get { return DatosLugarCentroEditable && Detalle != null && Detalle.DatosLugar != null && ((Detalle.DatosLugar.Lugar != "1" && Detalle.DatosLugar.Lugar != "2") || Detalle.DatosLugar.AccidenteTrafico); }
        }

        public bool ProvinciaDatosLugarCentroEditable
        {
            get
            {
                // Adds a country condition to the Lugar rule: the province opens when no country
                // code is set or the code equals NacionalidadEspañola. For example, Lugar "3" with
                // a country code other than NacionalidadEspañola stays locked.
                return DatosLugarCentroEditable && Detalle != null && Detalle.DatosLugar != null && ((Detalle.DatosLugar.Lugar != "1" && Detalle.DatosLugar.Lugar != "2") || Detalle.DatosLugar.AccidenteTrafico) && (!(Detalle.DatosLugar.Pais != null && !string.IsNullOrEmpty(Detalle.DatosLugar.Pais.Codigo)) || Detalle.DatosLugar.Pais.Codigo.Equals(NacionalidadEspañola));
            }
        }

        public bool MunicipioDatosLugarCentroEditable
        {
            get
            {
                // Does not apply the Lugar rule. It requires a province with a description and a
                // code other than "99", plus the same country condition as the province.
                return DatosLugarCentroEditable && Detalle != null && Detalle.DatosLugar.Provincia != null && !string.IsNullOrEmpty(Detalle.DatosLugar.Provincia.Descripcion) && Detalle.DatosLugar.Provincia.Codigo != "99"
                    && (!(Detalle.DatosLugar.Pais != null && !string.IsNullOrEmpty(Detalle.DatosLugar.Pais.Codigo)) || Detalle.DatosLugar.Pais.Codigo.Equals(NacionalidadEspañola));
            }

        }

        public bool CalleDatosLugarCentroEditable
        {
            // The street, road type and other-address flags repeat the country field's
            // Lugar/AccidenteTrafico rule, so these fields lock and unlock together.
            get { return DatosLugarCentroEditable && Detalle != null && Detalle.DatosLugar != null && ((Detalle.DatosLugar.Lugar != "1" && Detalle.DatosLugar.Lugar != "2") || Detalle.DatosLugar.AccidenteTrafico); }

        }

        public bool ViaDatosLugarCentroEditable
        {
            get { return DatosLugarCentroEditable && Detalle != null && Detalle.DatosLugar != null && ((Detalle.DatosLugar.Lugar != "1" && Detalle.DatosLugar.Lugar != "2") || Detalle.DatosLugar.AccidenteTrafico); }
        }

        public bool OtroDatosLugarCentroEditable
        {
            get { return DatosLugarCentroEditable && Detalle != null && Detalle.DatosLugar != null && ((Detalle.DatosLugar.Lugar != "1" && Detalle.DatosLugar.Lugar != "2") || Detalle.DatosLugar.AccidenteTrafico); }
        }

        public bool CoincideDatosLugarCentroEditable
        {
            // Editable only when PerteneceEmpresa holds exactly "0"; null, empty or any other
            // value locks it.
            get { return DatosLugarCentroEditable && Detalle != null && Detalle.DatosLugar != null && !string.IsNullOrEmpty(Detalle.DatosLugar.PerteneceEmpresa) && Detalle.DatosLugar.PerteneceEmpresa.Equals("0"); }
        }

    #endregion
    }
}
