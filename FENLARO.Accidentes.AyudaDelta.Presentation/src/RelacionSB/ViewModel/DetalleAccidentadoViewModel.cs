/*
 * Drives a dialog that adds, edits or views one TrabajadorSB record of an accident relation.
 * InitUI chooses the mode and creates the code lookup object. The two-argument overload also takes
 * the worker and keeps a copy for undo. Every change reported by the worker or by its ParteCuerpo,
 * FormaLesion and Lesion details re-runs all field validators through
 * detalle_ValidarPropertyChanged, which store errors on the entities. TraerExecute reads those
 * stored errors, rejects duplicates found in ListaAccidentados, sets HaAceptado and closes.
 * CancelarExecute either restores the copy or drops the workspace. ObtenerTraerExecute fills code
 * fields from a modal search window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using System.ComponentModel;
using Fenlaro.Comun.Delta.MVVM.Commands;
using System.Windows;
using Fenlaro.Comun.Delta.MVVM.Dialogs;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using System.Windows.Controls;
using FENLARO.Accidentes.AyudaDelta.Presentation.CodigoDescripcion.ViewModel;
namespace FENLARO.Accidentes.AyudaDelta.Presentation.RelacionSB.ViewModel
{
    /// <summary>
    /// Overrides the command hooks of DetalleViewModelBase&lt;string, string&gt;. The string key
    /// that the base passes to InitUI(state, clave) is not used here.
    /// </summary>
    public class DetalleAccidentadoViewModel
        : DetalleViewModelBase<string, string>
    {
        #region Propiedades

        /// <summary>
        /// Null until InitUI sets it to false. Only TraerExecute sets it to true, and only after
        /// validation and the duplicate check both pass.
        /// </summary>
        private bool? haAceptado;
        private TrabajadorSB detalle;
        private ProviderCombos providerCombo;
        private BindingList<TrabajadorSB> listaAccidentados;
        /// <summary>
        /// Month and year of the relation. FechaAccidente may not fall after that month. While
        /// either is null, the lifted comparisons with it are false, so the later-than-relation
        /// check never fires.
        /// </summary>
        private int? mesRelacion;
        private int? anioRelacion;
        /// <summary>
        /// Relation-level NAFSS. The worker's Naff must match it once both are complete.
        /// </summary>
        private NAFSS naffRelacion;

        private FachadaDatosRelacionalBase fachadaDatos;

        /// <summary>
        /// Created by InitUI. The three code handlers call it, so InitUI has to run before any code
        /// field changes.
        /// </summary>
        private CodigoDescripcionBusiness codigoDescripcionBusiness;

        /// <summary>
        /// Copy of the worker taken in InitUI(estado, trabajador). CancelarExecute clones it again
        /// into Detalle when cancelling in Edicion.
        /// </summary>
        private TrabajadorSB detalleClone;

        /// <summary>
        /// Each read fetches the text again by message key; nothing is cached.
        /// </summary>
        public string ToolTipTipoContrato
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD040");
            }
        }
        public string ToolTipAsistencialesCodDescrip
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD026");
            }
        }
        public string ToolTipAccidenteFormaLesion
        {
            get
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD037");
            }
        }

        public TrabajadorSB Detalle
        {
            get { return detalle; }
            set
            {
                // Assigning the same instance returns early. No handlers are attached a second
                // time and no notification is raised.
                if (detalle == value)
                    return;
                detalle = value;
                // The setter dereferences value and its ParteCuerpo, FormaLesion and Lesion, so
                // none of them may be null.
                detalle.ValidarPropertyChanged += detalle_ValidarPropertyChanged;
                detalle.ParteCuerpo.ValidarPropertyChanged += detalle_accidentado_parteCuerpo_ValidarPropertyChanged;
                detalle.FormaLesion.ValidarPropertyChanged += detalle_accidentado_formaLesion_ValidarPropertyChanged;
                detalle.Lesion.ValidarPropertyChanged += detalle_accidentado_Lesion_ValidarPropertyChanged;

                RaisePropertyChanged("Detalle");
            }
        }

        public CodigoDescripcionBusiness CodigoDescripcionBusiness
        {
            get { return codigoDescripcionBusiness; }
            set
            {
                if (value == codigoDescripcionBusiness)
                    return;
                codigoDescripcionBusiness = value;
                RaisePropertyChanged("CodigoDescripcionBusiness");
            }
        }


        public ProviderCombos ProviderCombo
        {
            get { return providerCombo; }
            set
            {
                if (value == providerCombo)
                    return;
                providerCombo = value;
                RaisePropertyChanged("ProviderCombo");
            }
        }

        public FachadaDatosRelacionalBase FachadaDatos
        {
            get { return fachadaDatos; }
            set
            {
                if (value == fachadaDatos)
                    return;
                fachadaDatos = value;
                RaisePropertyChanged("FachadaDatos");
            }
        }

        /// <summary>
        /// These setters raise no PropertyChanged. They carry relation data in for validation and
        /// the acceptance result out.
        /// </summary>
        public bool? HaAceptado
        {
            get { return haAceptado; }
            set
            {
                if (haAceptado == value)
                    return;
                haAceptado = value;
            }
        }
        /// <summary>
        /// Searched by the duplicate check in TraerExecute. It must be set before Traer runs in
        /// Nuevo or Edicion.
        /// </summary>
        public BindingList<TrabajadorSB> ListaAccidentados
        {
            get { return listaAccidentados; }
            set
            {
                if (listaAccidentados == value)
                    return;
                listaAccidentados = value;
            }
        }
        public int? MesRelacion
        {
            get { return mesRelacion; }
            set
            {
                if (mesRelacion == value)
                    return;
                mesRelacion = value;
            }
        }
        public int? AnioRelacion
        {
            get { return anioRelacion; }
            set
            {
                if (anioRelacion == value)
                    return;
                anioRelacion = value;
            }
        }
        public NAFSS NaffRelacion
        {
            get { return naffRelacion; }
            set
            {
                if (naffRelacion == value)
                    return;
                naffRelacion = value;
            }
        }

        #endregion Propiedades

        #region Metodos

        /// <summary>
        /// PropiedadEditable just returns UIEnabled, so raising it makes bound controls re-read
        /// their enabled state.
        /// </summary>
        private void HabilitarDeshabilitarControler()
        {
            RaisePropertyChanged("PropiedadEditable");
        }
        #region Validar Campos Trabajador


        private void validar_accidentado_NombreCompleto()
        {
            // Each validator first clears its own error and sets one only when its rule fails. A
            // corrected field therefore loses its message on the next validation pass.
            Detalle.SetPropertyError("NombreCompleto", null);
            if (String.IsNullOrEmpty(Detalle.NombreCompleto))
            {
                Detalle.SetPropertyError("NombreCompleto", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Nombre y Apellidos"));
            }
        }

        private void validar_accidentado_Sexo()
        {

            Detalle.SetPropertyError("Sexo", null);
            if (String.IsNullOrEmpty(Detalle.Sexo))
            {
                Detalle.SetPropertyError("Sexo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Sexo"));
            }

        }

        private void validar_accidentado_TipoContrato()
        {
            Detalle.SetPropertyError("Contrato", null);

            if (String.IsNullOrEmpty(Detalle.Contrato))
            {
                Detalle.SetPropertyError("Contrato", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El TipoContrato"));
            }

        }
        private void validar_accidentado_FechaAccidente()
        {
            Detalle.SetPropertyError("FechaAccidente", null);

            // Lower bound, parsed from the literal with the current culture's date rules.
            DateTime minDate = Convert.ToDateTime("01-01-2002");
            // && binds tighter than ||, so the test is (has a value and is before the bound) or
            // (is after now). For a null date the lifted > is false, so a null falls through to
            // the last branch.
            if (Detalle.FechaAccidente.HasValue && Detalle.FechaAccidente.Value < minDate.Date || Detalle.FechaAccidente > System.DateTime.Now)
            {
                Detalle.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD190"));
            }
            else if (Detalle.FechaAccidente.HasValue &&
                    (Detalle.FechaAccidente.Value.Year > AnioRelacion ||
                    Detalle.FechaAccidente.Value.Year == AnioRelacion && Detalle.FechaAccidente.Value.Month > MesRelacion))
            {
                // Reached when the date is in range but after the relation month. With
                // AnioRelacion equal to the accident year and MesRelacion 4, an accident in month
                // 5 gets AD198 and month 4 passes. Any later year fails whatever the month.
                Detalle.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD198"));
            }
            else if (!Detalle.FechaAccidente.HasValue)
            {
                Detalle.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de accidente"));
            }
        }
        private void validar_accidentado_Naff()
        {
            Detalle.SetPropertyError("Naff", null);
            // A null, incomplete or empty Naff counts as missing. The mismatch check runs only
            // when both this Naff and NaffRelacion are complete, and it uses the != operator of
            // NAFSS.
            if (Detalle.Naff == null || Detalle.Naff.EstaIncompleto() || Detalle.Naff.EstaVacio())
            {
                Detalle.SetPropertyError("Naff", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El NAFFS"));
            }
            else if (Detalle.Naff != null && !Detalle.Naff.EstaIncompleto() && NaffRelacion != null && !NaffRelacion.EstaIncompleto() && Detalle.Naff != NaffRelacion)
            {
                Detalle.SetPropertyError("Naff", MensajesUsuario.ObtenerMensajeFuncional("AD200"));
            }
        }
        private void validar_accidentado_IPF()
        {
            Detalle.SetPropertyError("IPF", null);
            // Here both parts of the IPF are required. VerificarCamposErroneos blocks in its first
            // pass only when both parts are missing; a partial IPF is caught later through the IPF
            // error stored here.
            if (Detalle.IPF == null || Detalle.IPF.ClaveIPF == null || !Detalle.IPF.TipoIPF.HasValue)
            {
                Detalle.SetPropertyError("IPF", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El IPF"));
            }
        }
        private void validar_accidentado_parteCuerpo()
        {
            // In both branches the detail gets the code error AD058 and the worker gets a required
            // message under ParteCuerpo. The first covers a code with no description, the second
            // an empty code.
            Detalle.ParteCuerpo.SetPropertyError("Codigo", null);

            if (Detalle.ParteCuerpo != null && !String.IsNullOrEmpty(Detalle.ParteCuerpo.Codigo) && String.IsNullOrEmpty(Detalle.ParteCuerpo.Descripcion))
            {
                Detalle.ParteCuerpo.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                Detalle.SetPropertyError("ParteCuerpo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Parte Cuerpo"));
            }
            else
                if (String.IsNullOrEmpty(Detalle.ParteCuerpo.Codigo))
                {
                    Detalle.ParteCuerpo.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    Detalle.SetPropertyError("ParteCuerpo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Parte Cuerpo"));
                }
        }

        /// <summary>
        /// Raised by the ParteCuerpo detail with the name of the changed property. Only Codigo
        /// triggers a lookup, but every call ends with a full validation pass.
        /// </summary>
        public void detalle_accidentado_parteCuerpo_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail detalle = null;
            switch (propertyName)
            {
                case "Codigo":
                    // An emptied code also clears the description, so no stale text stays next to
                    // a blank code.
                    if (String.IsNullOrEmpty(this.Detalle.ParteCuerpo.Codigo))
                    {
                        this.Detalle.ParteCuerpo.Descripcion = String.Empty;
                        break;
                    }
                    // The key is the code, the decoded detail type, and the current time as
                    // FechaModificacion.
                    detalle = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey
                    {
                        Codigo = Detalle.ParteCuerpo.Codigo,
                        Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.ParteCuerpo.Tipo),
                        FechaModificacion = DateTime.Now
                    });
                    if (detalle != null)
                    {
                        Detalle.ParteCuerpo.Descripcion = detalle.Descripcion;
                    }
                    else
                    {
                        // An unknown code replaces the whole detail with an empty one of the same
                        // type. The new instance gets the same ValidarPropertyChanged handler
                        // that the Detalle setter attached to the old one.
                        Detalle.ParteCuerpo = new CodigoDescripcionDetail(TiposCodigoDescripcion.PRTCUERPO);
                        Detalle.ParteCuerpo.ValidarPropertyChanged += detalle_accidentado_parteCuerpo_ValidarPropertyChanged;
                    }
                    break;
            }
            // Runs every validator, not only ParteCuerpo. The argument is not read there.
            detalle_ValidarPropertyChanged("ParteCuerpo");
        }
        private void validar_accidentado_formaLesion()
        {
            // Same rule pair as ParteCuerpo, storing its errors on FormaLesion and under
            // FormaLesion on the worker.
            Detalle.FormaLesion.SetPropertyError("Codigo", null);

            if (Detalle.ParteCuerpo != null && !String.IsNullOrEmpty(Detalle.FormaLesion.Codigo) && String.IsNullOrEmpty(Detalle.FormaLesion.Descripcion))
            {
                Detalle.FormaLesion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                Detalle.SetPropertyError("FormaLesion", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Forma Lesion"));
            }
            else
                if (String.IsNullOrEmpty(Detalle.FormaLesion.Codigo))
                {
                    Detalle.FormaLesion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    Detalle.SetPropertyError("FormaLesion", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Forma Lesion"));
                }
        }
        /// <summary>
        /// Same flow as the ParteCuerpo handler, using FormaLesion and type FRCONTACTO for the
        /// replacement detail.
        /// </summary>
        public void detalle_accidentado_formaLesion_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail detalle = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (String.IsNullOrEmpty(this.Detalle.FormaLesion.Codigo))
                    {
                        this.Detalle.FormaLesion.Descripcion = String.Empty;
                        break;
                    }
                    detalle = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey
                    {
                        Codigo = Detalle.FormaLesion.Codigo,
                        Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.FormaLesion.Tipo),
                        FechaModificacion = DateTime.Now
                    });
                    if (detalle != null)
                    {
                        Detalle.FormaLesion.Descripcion = detalle.Descripcion;
                    }
                    else
                    {
                        // Same as for ParteCuerpo: the new empty detail gets this handler
                        // again.
                        Detalle.FormaLesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.FRCONTACTO);
                        Detalle.FormaLesion.ValidarPropertyChanged += detalle_accidentado_formaLesion_ValidarPropertyChanged;
                    }
                    break;
            }
            detalle_ValidarPropertyChanged("FormaLesion");
        }

        private void validar_accidentado_Lesion()
        {
            // Same rule pair as ParteCuerpo, storing its errors on Lesion and under Lesion on the
            // worker.
            Detalle.Lesion.SetPropertyError("Codigo", null);

            if (Detalle.Lesion != null && !String.IsNullOrEmpty(Detalle.Lesion.Codigo) && String.IsNullOrEmpty(Detalle.Lesion.Descripcion))
            {
                Detalle.Lesion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                Detalle.SetPropertyError("Lesion", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Lesion"));
            }
            else
                if (String.IsNullOrEmpty(Detalle.Lesion.Codigo))
                {
                    Detalle.Lesion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    Detalle.SetPropertyError("Lesion", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Lesion"));
                }
        }
        /// <summary>
        /// Same flow as the ParteCuerpo handler, using Lesion and type DESCLESION for the
        /// replacement detail.
        /// </summary>
        public void detalle_accidentado_Lesion_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail detalle = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (String.IsNullOrEmpty(this.Detalle.Lesion.Codigo))
                    {
                        this.Detalle.Lesion.Descripcion = String.Empty;
                        break;
                    }
                    detalle = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey
                    {
                        Codigo = Detalle.Lesion.Codigo,
                        Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.Lesion.Tipo),
                        FechaModificacion = DateTime.Now
                    });
                    if (detalle != null)
                    {
                        Detalle.Lesion.Descripcion = detalle.Descripcion;
                    }
                    else
                    {
                        // Same as for ParteCuerpo: the new empty detail gets this handler
                        // again.
                        Detalle.Lesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.DESCLESION);
                        Detalle.Lesion.ValidarPropertyChanged += detalle_accidentado_Lesion_ValidarPropertyChanged;
                    }
                    break;
            }
            detalle_ValidarPropertyChanged("Lesion");
        }
        #endregion Validar Campos Trabajador

        /// <summary>
        /// Returns an empty string when the worker can be accepted, otherwise one message for the
        /// whole form. The first pass checks that required values are present and returns AD171 as
        /// soon as any is missing. The second pass reads the errors stored by the validators.
        /// </summary>
        private string VerificarCamposErroneos()
        {
            string camposErroneos = "";
            bool camposCorrectos = true;

            if (String.IsNullOrEmpty(detalle.NombreCompleto))
            {
                camposCorrectos = false;
            }
            if (detalle.Naff == null)
            {
                camposCorrectos = false;
            }
            // This pass treats the IPF as present if either its type or its key is set.
            if (!detalle.IPF.TipoIPF.HasValue && String.IsNullOrEmpty(detalle.IPF.ClaveIPF))
            {
                camposCorrectos = false;
            }
            if (detalle.Sexo == null)
            {
                camposCorrectos = false;
            }
            if (detalle.Contrato == null)
            {
                camposCorrectos = false;
            }
            if (!detalle.FechaAccidente.HasValue)
            {
                camposCorrectos = false;
            }
            if (String.IsNullOrEmpty(detalle.FormaLesion.Codigo))
            {
                camposCorrectos = false;
            }
            if (String.IsNullOrEmpty(detalle.ParteCuerpo.Codigo))
            {
                camposCorrectos = false;
            }
            if (String.IsNullOrEmpty(detalle.Lesion.Codigo))
            {
                camposCorrectos = false;
            }
            // Presence failures are reported before any stored error is looked at, so AD171 always
            // wins over AD155.
            if (!camposCorrectos)
            {
                return camposErroneos = MensajesUsuario.ObtenerMensajeFuncional("AD171");
            }
            else
            {
                string error = "";
                #region Datos Personales
                error = "";
                // GetError returns what the validators stored with SetPropertyError, so these
                // checks are only as current as the last detalle_ValidarPropertyChanged run.
                error = detalle.GetError("NombreCompleto");
                // An error counts only when the field has a value. Missing values were already
                // handled by the first pass.
                if (!String.IsNullOrEmpty(error) && detalle.NombreCompleto != null) camposCorrectos = false;

                error = "";
                error = detalle.GetError("IPF");
                if (!String.IsNullOrEmpty(error) && detalle.IPF != null) camposCorrectos = false;

                error = "";
                error = detalle.GetError("Sexo");
                if (!String.IsNullOrEmpty(error) && detalle.Sexo != null) camposCorrectos = false;

                error = "";
                error = detalle.GetError("Contrato");
                if (!String.IsNullOrEmpty(error) && detalle.Contrato != null) camposCorrectos = false;

                error = "";
                error = detalle.GetError("Naff");
                if (!String.IsNullOrEmpty(error) && detalle.Naff != null) camposCorrectos = false;

                #endregion
                error = "";
                error = detalle.GetError("FechaAccidente");
                if (!String.IsNullOrEmpty(error) && detalle.FechaAccidente.HasValue)
                {
                    camposCorrectos = false;
                }

                #region Trabajador
                error = "";
                error = detalle.GetError("TipoContrato");
                if (!String.IsNullOrEmpty(error) && detalle.TipoContrato != null) camposCorrectos = false;

                error = "";
                error = detalle.ParteCuerpo.GetError("Codigo");
                // For the code details only a non-empty code counts. For example, a ParteCuerpo
                // with a code but no description holds AD058 and blocks acceptance.
                if (!String.IsNullOrEmpty(error) && detalle.ParteCuerpo != null && !String.IsNullOrEmpty(detalle.ParteCuerpo.Codigo)) camposCorrectos = false;

                error = "";
                error = detalle.FormaLesion.GetError("Codigo");
                if (!String.IsNullOrEmpty(error) && detalle.FormaLesion != null && !String.IsNullOrEmpty(detalle.FormaLesion.Codigo)) camposCorrectos = false;

                error = "";
                error = detalle.Lesion.GetError("Codigo");
                if (!String.IsNullOrEmpty(error) && detalle.Lesion != null && !String.IsNullOrEmpty(detalle.Lesion.Codigo)) camposCorrectos = false;
                #endregion 

                error = "";
                if (!camposCorrectos)
                {
                    // The parameter text is inserted into the AD155 message.
                    camposErroneos = MensajesUsuario.ObtenerMensajeFuncional("AD155", "la grabación");
                }
                return camposErroneos;
            }
        }
        #endregion Metodos

        #region Command

        private RelayCommand traerCommand;
        public RelayCommand TraerCommand
        {
            // Created on first read and then cached. PuedeTraer returns true, so the command is
            // never disabled.
            get { return traerCommand ?? (traerCommand = new RelayCommand(TraerExecute, PuedeTraer)); }
        }
        #endregion
        #region constructor
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification =
            "Se establecen propiedades que implementan INotifyPropertyChanged. \r\n" +
            "                La forma de notificar el cambio de valor es mediante la llamada al método virtual RaisePropertyChanged.")]
        public DetalleAccidentadoViewModel(IDialogService dialogService, ExceptionManager exceptionManager,
                        ProviderCombos providerCombo, MensajesUsuario mensajesUsuario, FachadaDatosRelacionalBase fachadaDatos)
            : base(dialogService, exceptionManager, mensajesUsuario)
        {
            TituloPantalla = "Detalle del trabajador";
            ProviderCombo = providerCombo;
            FachadaDatos = fachadaDatos;
            // Assigning through the setter attaches the change handlers to an empty worker, so
            // even the default record is validated when it changes.
            Detalle = new TrabajadorSB();
        }
        #endregion

        #region Comportamiento
        /// <summary>
        /// In Editable mode, cancelling hands back the copy taken in InitUI(estado, trabajador),
        /// which the caller puts in the list in place of the edited TrabajadorSB, so the edits are
        /// undone. detalleClone is only set by that overload. In Adicion mode the workspace is
        /// removed before closing.
        /// </summary>
        protected override void CancelarExecute()
        {
            try
            {
                // Nothing changes unless the user answers Yes.
                var mensaje = MensajesUsuario.ObtenerMensajeFuncional("D0543");
                if (ShowConfirmationMessageBox(mensaje) == MessageBoxResult.Yes)
                {
                    if (this.UIState == UIState.Edicion)
                    {
                        // A fresh clone is assigned so detalleClone itself stays untouched and can
                        // be restored again. The setter attaches the handlers to the restored
                        // object.
                        Detalle = RelacionSBDetail.ClonarTRSB(detalleClone);
                        UIEnabled = false;
                    }
                    else if (this.UIState == UIState.Nuevo)
                    {
                        LocatorViewModel.Workspaces.Remove(this);

                    }

                    // Closes for every confirmed state, Visualizacion included.
                    CloseCommand.Execute(null);
                }
            }

            catch (Exception ex)
            {
                string[] param = new string[] { "Cancelar", "DetalleAccidentadoViewModel.CancelarExecute" };
                // Any exception goes to the shared handler with the presentation policy, message
                // key D0001, and the operation and method names as parameters.
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }


        private void TraerExecute()
        {
            try
            {
                // In any other state nothing is validated, and the dialog closes with HaAceptado
                // unchanged.
                if (UIState == UIState.Nuevo || UIState == UIState.Edicion)
                {
                    // Refreshes PropiedadEditable before validating; the UI state itself is not
                    // changed here.
                    HabilitarDeshabilitarControler();

                    string camposErroneos = VerificarCamposErroneos();
                    if (!String.IsNullOrEmpty(camposErroneos))
                    {
                        ShowErrorMessageBox(camposErroneos);
                        return;
                    }
                    else
                    {
                        // Counts list entries that are not Borrado and share the accident day with
                        // this worker, plus the same IPF type and key. Days are compared as short
                        // date strings, so the time of day is ignored.
                        int dupe = ListaAccidentados.Where(n => n.FechaAccidente.Value.ToShortDateString() == Detalle.FechaAccidente.Value.ToShortDateString() && n.IPF.TipoIPF == Detalle.IPF.TipoIPF && n.IPF.ClaveIPF == Detalle.IPF.ClaveIPF && n.EstadoLogico != EstadoLogico.Borrado).Count();
                        // In Nuevo, any match is a duplicate. In Edicion one match is tolerated,
                        // for the edited entry itself when it sits in the list: 1 match passes, 2
                        // fail with AD175.
                        if (this.UIState == UIState.Nuevo && dupe > 0 ||
                            (this.UIState == UIState.Edicion && dupe > 1))
                        {
                            ShowErrorMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD175"));
                            return;
                        }

                        // Set only after both checks pass; the dialog then closes.
                        HaAceptado = true;
                    }
                }
                CloseCommand.Execute(null);
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Traer", "DetalleAccidentadoViewModel.TraerExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        protected override void ObtenerTraerExecute(string param)
        {
            // Declared outside the try so that both exit paths can dispose it.
            ConsultarCodigoDescripcionViewModel ventana = null;
            try
            {
                ventana = new ConsultarCodigoDescripcionViewModel(this.DialogService, this.ExceptionManager, this.MensajesUsuario, FachadaDatos);
                // The search shows codes valid today. Each case below restricts it to one code
                // type.
                ventana.Consulta.FechaValidez = DateTime.Today;
                // Each case has its own try/catch, so a failure in the modal is reported and
                // control still reaches Dispose. Any other param opens nothing and only disposes
                // the window.
                switch (param)
                {
                    case "DesLesion":
                        try
                        {
                            ventana.Consulta.Tipo = "DESCLESION";
                            ventana.InitUI(UIState.Consulta);
                            this.ShowVentanaModal(ventana, 600, 600, 600, 600, true);
                            if (ventana.CodigoDescripcionSeleccionado != null)
                            {
                                // Copied only when the selection has both a code and a
                                // description. Closing without choosing, or choosing an empty row,
                                // keeps the current values.
                                if (!String.IsNullOrEmpty(ventana.CodigoDescripcionSeleccionado.Codigo) && !String.IsNullOrEmpty(ventana.CodigoDescripcionSeleccionado.Descripcion))
                                {
                                    Detalle.Lesion.Codigo = ventana.CodigoDescripcionSeleccionado.Codigo;
                                    Detalle.Lesion.Descripcion = ventana.CodigoDescripcionSeleccionado.Descripcion;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string[] par = new string[] { "ObtenerTraer", "DetalleAccidentadoViewModel.ObtenerTraerExecute" };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", par);
                        }
                        break;
                    case "ParteCuerpo":
                        try
                        {
                            ventana.Consulta.Tipo = "PRTCUERPO";
                            ventana.InitUI(UIState.Consulta);
                            this.ShowVentanaModal(ventana, 600, 600, 600, 600, true);
                            if (ventana.CodigoDescripcionSeleccionado != null)
                            {
                                if (!String.IsNullOrEmpty(ventana.CodigoDescripcionSeleccionado.Codigo) && !String.IsNullOrEmpty(ventana.CodigoDescripcionSeleccionado.Descripcion))
                                {
                                    Detalle.ParteCuerpo.Codigo = ventana.CodigoDescripcionSeleccionado.Codigo;
                                    Detalle.ParteCuerpo.Descripcion = ventana.CodigoDescripcionSeleccionado.Descripcion;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string[] par = new string[] { "ObtenerTraer", "DetalleAccidentadoViewModel.ObtenerTraerExecute" };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", par);
                        }
                        break;
                    case "FormaContacto":
                        try
                        {
                            ventana.Consulta.Tipo = "FRCONTACTO";
                            ventana.InitUI(UIState.Consulta);
                            this.ShowVentanaModal(ventana, 600, 600, 600, 600, true);

                            if (ventana.CodigoDescripcionSeleccionado != null)
                            {
                                if (!String.IsNullOrEmpty(ventana.CodigoDescripcionSeleccionado.Codigo) && !String.IsNullOrEmpty(ventana.CodigoDescripcionSeleccionado.Descripcion))
                                {
                                    Detalle.FormaLesion.Codigo = ventana.CodigoDescripcionSeleccionado.Codigo;
                                    Detalle.FormaLesion.Descripcion = ventana.CodigoDescripcionSeleccionado.Descripcion;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string[] par = new string[] { "ObtenerTraerExecute", "DetalleAccidentadoViewModel.ObtenerTraerExecute" };
                            HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", par);
                        }
                        break;
                }
                if (ventana != null) ventana.Dispose();
            }
            catch (Exception ex)
            {
                if (ventana != null) ventana.Dispose();
                string[] par = new string[] { "ObtenerTraer", "DetalleAccidentadoViewModel.ObtenerTraerExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", par);
            }
        }

        /// <summary>
        /// Allowed for every param.
        /// </summary>
        protected override bool PuedeObtenerTraer(string param)
        {
            return true;
        }


        /// <summary>
        /// Ignores propertyName and runs every validator in a fixed order. Each one recomputes its
        /// own error entries from the current field values.
        /// </summary>
        public void detalle_ValidarPropertyChanged(string propertyName)
        {
            HabilitarDeshabilitarControler();
            validar_accidentado_IPF();
            validar_accidentado_NombreCompleto();
            validar_accidentado_Sexo();
            validar_accidentado_TipoContrato();
            validar_accidentado_FechaAccidente();
            validar_accidentado_Naff();
            validar_accidentado_parteCuerpo();
            validar_accidentado_Lesion();
            validar_accidentado_formaLesion();
        }
        /// <summary>
        /// Exceptions from the base close are reported instead of propagating.
        /// </summary>
        public override void Close()
        {
            try
            {
                base.Close();
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Cerrar aplicación", "DetalleAccidentadoViewModel.Close" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        /// Has to run before any code field changes, because it creates the
        /// CodigoDescripcionBusiness used by the lookup handlers. It validates the current Detalle,
        /// so required-field errors show from the start.
        /// </summary>
        public void InitUI(UIState estado)
        {
            CodigoDescripcionBusiness = new CodigoDescripcionBusiness(FachadaDatos, MensajesUsuario);
            UIEnabled = true;
            UIState = estado;
            switch (UIState)
            {
                case UIState.Edicion:
                    DescripcionPantalla = "Modificar información del trabajador";
                    break;
                case UIState.Nuevo:
                    DescripcionPantalla = "Añadir nuevo trabajador";
                    break;
                // Unlike the two-argument overload, Visualizacion leaves UIEnabled true here.
                case UIState.Visualizacion:
                    DescripcionPantalla = "Visualizar detalle del trabajador";
                    break;
                default:
                    DescripcionPantalla = "Detalle del trabajador accidentado";
                    break;
            }
            detalle_ValidarPropertyChanged("");
            TituloPantalla = "Detalle";
            this.DisplayName = "Detalle del trabajador";
            HaAceptado = false;

            if (UIState == UIState.Nuevo)
            {
                // Marks the current Detalle as new only in Nuevo.
                Detalle.Nuevo = true;
            }
        }
        /// <summary>
        /// Takes the worker to edit or view and keeps a clone of it for CancelarExecute.
        /// </summary>
        public void InitUI(UIState estado, TrabajadorSB trabajador)
        {
            CodigoDescripcionBusiness = new CodigoDescripcionBusiness(FachadaDatos, MensajesUsuario);

            UIEnabled = true;
            UIState = estado;
            switch (UIState)
            {
                case UIState.Edicion:
                    DescripcionPantalla = "Modificar información del trabajador";
                    break;
                case UIState.Nuevo:
                    DescripcionPantalla = "Añadir nuevo trabajador";
                    break;
                case UIState.Visualizacion:
                    DescripcionPantalla = "Visualizar detalle del trabajador";
                    UIEnabled = false;
                    break;
                default:
                    DescripcionPantalla = "Detalle del trabajador accidentado";
                    break;
            }
            TituloPantalla = "Detalle";
            this.DisplayName = "Detalle del trabajador";
            // This validation runs against the Detalle held before this call. trabajador is
            // validated on its next reported change.
            detalle_ValidarPropertyChanged("");
            // The setter attaches the handlers to trabajador unless it is already the current
            // Detalle.
            Detalle = trabajador;
            detalleClone = RelacionSBDetail.ClonarTRSB(trabajador);

            // Raised again because the setter stays silent when trabajador is already the current
            // Detalle.
            RaisePropertyChanged("Detalle");
            HaAceptado = false;

        }
        /// <summary>
        /// clave is not used. Any exception during setup becomes a false result instead of
        /// propagating.
        /// </summary>
        public override bool InitUI(UIState state, string clave)
        {
            try
            {
                InitUI(state);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Read-only mirror of UIEnabled for binding, refreshed through
        /// HabilitarDeshabilitarControler.
        /// </summary>
        public bool PropiedadEditable
        {
            get
            {
                return UIEnabled;
            }
        }
        public bool PuedeTraer()
        {
            return true;
        }

        /// <summary>
        /// This dialog has no restore step. Any exception would still reach the shared handler.
        /// </summary>
        protected override void RestaurarExecute()
        {
            try
            {

            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Restaurar", "DetalleAccidentadoViewModel.RestaurarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        protected override void EditarExecute()
        {
            try
            {
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Editar", "DetalleAccidentadoViewModel.EditarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }

        /// <summary>
        /// Nothing is saved from here. The worker goes back to the caller through TraerExecute and
        /// HaAceptado instead.
        /// </summary>
        protected override void GrabarExecute()
        {
            try
            {
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "Grabar", "DetalleAccidentadoViewModel.GrabarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }
        #endregion Comportamiento
        /// <summary>
        /// No action when switching to edit mode. Any exception would still reach the shared
        /// handler.
        /// </summary>
        protected override void CambiarAEdicionExecute()
        {
            try
            {
            }
            catch (Exception ex)
            {
                string[] param = new string[] { "CambiarAEdicion", "DetalleAccidentadoViewModel.CambiarAEdicionExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }
    }

}
