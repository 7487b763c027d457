/*
 * Handles the edit, cancel and restore transitions of the accident-report detail view model, and
 * keeps the check arrays bound to the view in step with the place and workplace codes in Detalle.
 * Command predicates decide when deletion and save-and-send are allowed. Edit and cancel set
 * UIState before refreshing labels and raising change notifications, so bindings re-read values
 * for the new state. Place codes "1", "3", "4", "2" map to IsLugarCheckedList positions 0 to 3,
 * and workplace codes "0" and "1" map to IsCentroTrabajoCheckedList positions 0 and 1. That order
 * must match in the Poner* setters and the DesdeCheck readers.
 */
using System;
using System.Windows;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using Fenlaro.Comun.Delta.MVVM.Model;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region declare

        /// <summary>
        /// Four operation codes held in one static read-only array shared by every instance.
        /// </summary>
        private static readonly string[] securityOperations = { "ADMU", "CONFP", "BORR", "GEST" };

        #endregion

        #region Comprobaciones de los comandos

        /// <summary>
        /// Returns true for any parameter, including null.
        /// </summary>
        protected override bool PuedeObtenerTraer(string param)
        {
            return true;

        }
        
        /// <summary>
        /// Deletion is allowed only while the report is being viewed, not while it is being edited
        /// or created.
        /// </summary>
        private bool PuedeBorrar()
        {
            return UIState == UIState.Visualizacion;
        }

        private bool PuedeGrabarRemesar()
        {
            // VerificarCampos returns a message describing invalid fields; a null or empty message
            // means the fields passed.
            string strMensaje;
            strMensaje = this.VerificarCampos();

            // VerificarCampos runs on every query, even when PuedeGrabar is false.
            return this.PuedeGrabar() && string.IsNullOrEmpty(strMensaje);
        }

        #endregion

        #region Métodos propios

        protected override void CambiarAEdicionExecute()
        {
            try
            {
                UIEnabled = true;
                // The state is set before EstablecerLiterales and the notification calls so that
                // they see Edicion.
                UIState = UIState.Edicion;
                // The code stays read-only when editing an existing report.
                CodigoEditable = false;
                EstablecerLiterales(UIState);
                HabilitarDeshabilitarControler();
                MostrarOcultarControler();
                ValidacionInicial();
            }
            catch (Exception ex)
            {
                // The error is reported under code D0001, with the action label and method name as
                // arguments.
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy",
                                "D0001", new string[] { "Consultar", "DetalleParteAccidenteViewModel.CambiarAEdicionExecute" });
            }
        }

        protected override void CancelarExecute()
        {
            try
            {
                String strMensaje;
                // Fetches the confirmation text for message D0543; nothing changes unless the user
                // answers Yes.
                strMensaje = MensajesUsuario.ObtenerMensajeFuncional("D0543");

                if (ShowConfirmationMessageBox(strMensaje) == MessageBoxResult.Yes)
                {
                    if (UIState == UIState.Edicion)
                    {
                        // Replaces the edited detail with the result of Clonar on detalleClone,
                        // which discards the user's edits.
                        Detalle = ParteAccidenteDetail.Clonar(detalleClone);
                        string lugar = Detalle.DatosLugar.Lugar;
                        // Any place code other than "3", "4" or "2", null included, checks
                        // position 0. For example, Lugar "4" gives {false, false, true, false}.
                        this.IsLugarCheckedList = new bool[4] { lugar != "3" && lugar != "4" && lugar != "2", lugar == "3", lugar == "4", lugar == "2" };
                        // Any PerteneceEmpresa other than "1" checks position 0, and "1" checks
                        // position 1.
                        this.IsCentroTrabajoCheckedList = new bool[2] { Detalle.DatosLugar.PerteneceEmpresa != "1", Detalle.DatosLugar.PerteneceEmpresa == "1" };
                        UIEnabled = false;
                        UIState = UIState.Visualizacion;
                    }
                    else if (UIState == UIState.Nuevo)
                    {
                        // A new report that is cancelled closes its workspace instead of returning
                        // to view mode.
                        LocatorViewModel.Workspaces.Remove(this);
                    }

                    // Runs for both states after a Yes answer, so the bindings refresh whichever
                    // branch was taken.
                    HabilitarDeshabilitarControler();
                    EstablecerLiterales(UIState);
                    MostrarOcultarControler();
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy",
                               "D0001", new string[] { "Cancelar", "DetalleParteAccidenteViewModel.CancelarExecute" });
            }
        }

        protected override void RestaurarExecute()
        {

            try
            {
                // In edit mode the detail is rebuilt from detalleClone and the checks are
                // re-derived from it. In Nuevo mode an empty detail replaces it. In any other
                // state Detalle is left unchanged.
                if (UIState == UIState.Edicion)
                {
                    ParteAccidenteDetail parte = ModelUtilities.Clone(detalleClone);

                    Detalle = parte;
                    switch (Detalle.DatosLugar.Lugar)
                    {
                        case "1":
                            this.PonerCheckLugarALugarTrabajo();
                            break;
                        case "3":
                            this.PonerCheckLugarADesplazamientoJornada();
                            break;
                        case "4":
                            this.PonerCheckLugarAInItinere();
                            break;
                        case "2":
                            this.PonerCheckLugarAOtro();
                            break;
                        // An unknown or null place code falls back to the workplace option, as in
                        // CancelarExecute.
                        default:
                            this.PonerCheckLugarALugarTrabajo();
                            break;
                    }

                    // Only "1" selects the second option; "0", null and any other value select the
                    // first.
                    switch (Detalle.DatosLugar.PerteneceEmpresa)
                    {
                        case "0":
                            this.PonerCentroTrabajoAPertecene();
                            break;
                        case "1":
                            this.PonerCentroTrabajoANoPertecene();
                            break;
                        default:
                            this.PonerCentroTrabajoAPertecene();
                            break;
                    }
                }
                else if (UIState == UIState.Nuevo)
                {
                    Detalle = new ParteAccidenteDetail();
                    // The employer's Ccc and Cif start as null on a fresh report.
                    Detalle.DatosEmpresa.Ccc = null;
                    Detalle.DatosEmpresa.Cif = null;
                    this.PonerCheckLugarALugarTrabajo();
                    this.PonerCentroTrabajoAPertecene();
                }

                // Runs in every state after the branch above, reloading the data and re-running
                // validation.
                CargaInicial();
                ValidacionInicial();
            }
            catch (Exception ex)
            {
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy",
                                "D0001", new string[] { "Restaurar", "DetalleParteAccidenteViewModel.RestaurarExecute" });
            }
        }

        /// <summary>
        /// Each Poner* method assigns a new array with exactly one true entry, so only one option
        /// is checked.
        /// </summary>
        private void PonerCheckLugarALugarTrabajo()
        {
            this.IsLugarCheckedList = new bool[4] { true, false, false, false };
        }

        private void PonerCheckLugarADesplazamientoJornada()
        {
            this.IsLugarCheckedList = new bool[4] { false, true, false, false };
        }

        private void PonerCheckLugarAInItinere()
        {
            this.IsLugarCheckedList = new bool[4] { false, false, true, false };
        }

        private void PonerCheckLugarAOtro()
        {
            this.IsLugarCheckedList = new bool[4] { false, false, false, true };
        }

        private void PonerCentroTrabajoAPertecene()
        {
            this.IsCentroTrabajoCheckedList = new bool[2] { true, false };
        }

        private void PonerCentroTrabajoANoPertecene()
        {
            this.IsCentroTrabajoCheckedList = new bool[2] { false, true };
        }

        /// <summary>
        /// Each check is tested in turn. If several are true, the last one wins (index 3 gives
        /// "2"). If none is true, Lugar keeps its previous value.
        /// </summary>
        private void PonerLugarDesdeCheck()
        {
            if (isLugarCheckedList[0])
            {
                Detalle.DatosLugar.Lugar = "1";
            }
            if (isLugarCheckedList[1])
            {
                Detalle.DatosLugar.Lugar = "3";
            }
            if (isLugarCheckedList[2])
            {
                Detalle.DatosLugar.Lugar = "4";
            }
            if (isLugarCheckedList[3])
            {
                Detalle.DatosLugar.Lugar = "2";
            }
        }

        /// <summary>
        /// Writes "0" for position 0 and "1" for position 1. Position 1 overrides position 0 when
        /// both are true, and Detalle is left unchanged when neither is.
        /// </summary>
        private void PonerCentroDesdeCheck()
        {
            if (isCentroTrabajoCheckedList[0])
            {
                Detalle.DatosLugar.PerteneceEmpresa = "0";
            }
            if (isCentroTrabajoCheckedList[1])
            {
                Detalle.DatosLugar.PerteneceEmpresa = "1";
            }

        }

        #endregion

        #region Metodos auxiliares

        /// <summary>
        /// Raises change notifications for each editable-flag property by name, so the view
        /// re-reads them after a state change. The names are plain strings, so renaming one of
        /// these properties requires updating its string here.
        /// </summary>
        private void HabilitarDeshabilitarControler()
        {
            RaisePropertyChanged("CabeceraEditable");
            //// Solapa datos del accidente
            RaisePropertyChanged("DatosAccidenteEditable");
            RaisePropertyChanged("TrabajoHabitualDatosAccidenteEditable");

            //// Datos asistenciales
            RaisePropertyChanged("DatosAsistencialesEditable");
            RaisePropertyChanged("LugarHospiDatosAsistencialesEditable");

            // Datos economicos
            RaisePropertyChanged("DatosEconomicosEditable");

            //// Datos de la empresa
            RaisePropertyChanged("DatosEmpresaEditable");
            RaisePropertyChanged("CCCDatosEmpresaEditable");
            RaisePropertyChanged("CodigoAutoDatosEmpresaEditable");
            RaisePropertyChanged("PlantillaDatosEmpresaEditable");
            RaisePropertyChanged("MunicipioEmpDatosEmpresaEditable");

            //// Datos del firmante
            RaisePropertyChanged("DatosFirmaEditable");
            RaisePropertyChanged("EntidadDatosFirmaEditable");
            RaisePropertyChanged("ExpedienteDatosFirmaEditable");

            //// Solapa lugar y empresa del accidente
            //// Datos del Lugar / Centro de trabajo
            RaisePropertyChanged("DatosLugarCentroEditable");
            RaisePropertyChanged("PaisDatosLugarCentroEditable");
            RaisePropertyChanged("ProvinciaDatosLugarCentroEditable");
            RaisePropertyChanged("MunicipioDatosLugarCentroEditable");
            RaisePropertyChanged("CalleDatosLugarCentroEditable");
            RaisePropertyChanged("ViaDatosLugarCentroEditable");
            RaisePropertyChanged("OtroDatosLugarCentroEditable");
            RaisePropertyChanged("CoincideDatosLugarCentroEditable");
            RaisePropertyChanged("OtraEmpresaDatosLugarCentroEditable");
            RaisePropertyChanged("CIFDatosLugarCentroEditable");
            RaisePropertyChanged("CCCDatosLugarCentroEditable");
            RaisePropertyChanged("DomicilioDatosLugarCentroEditable");
            RaisePropertyChanged("RazonSocialDatosLugarCentroEditable");
            RaisePropertyChanged("CPDatosLugarCentroEditable");
            RaisePropertyChanged("ProvinciaCentroDatosLugarCentroEditable");
            RaisePropertyChanged("TelefonoDatosLugarCentroEditable");
            RaisePropertyChanged("MunicipioCentroDatosLugarCentroEditable");
            RaisePropertyChanged("PlantillaDatosLugarCentroEditable");
            RaisePropertyChanged("CodCNAEDatosLugarCentroEditable");
            RaisePropertyChanged("DesCNAEDatosLugarCentroEditable");

            //// Solapa datos del trabajador
            RaisePropertyChanged("DatosTrabajadorEditable");
            //// Datos personales del trabajador
            RaisePropertyChanged("DatosTrabajadorEditable");
            RaisePropertyChanged("NacionalidadDatosTrabajadorEditable");
            RaisePropertyChanged("ProvinciaDatosTrabajadorEditable");
            RaisePropertyChanged("MunicipioDatosTrabajadorEditable");

            //// Secuelas
            RaisePropertyChanged("DiasDatosTrabajadorEditable");
            RaisePropertyChanged("MesesDatosTrabajadorEditable");
            RaisePropertyChanged("DatosTestigosAccidenteEditable");
            RaisePropertyChanged("CodigoPostalDatosTrabajadorEditable");
        }

        /// <summary>
        /// Raises a change notification for the single visibility property so its binding is
        /// re-read after a state change.
        /// </summary>
        private void MostrarOcultarControler()
        {
            RaisePropertyChanged("ModoCAT365Visibility");
        }

        #endregion
    }
}
