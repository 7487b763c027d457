/*
 * Saves an accident report in two stages: a UI-thread command checks the report's state, its
 * mandatory fields and a server validation, then hands the actual save to a BackgroundWorker so
 * the window stays responsive. The worker either creates the report or updates it and its state,
 * copying the key returned by the business layer back into Detalle, and passes a failed response
 * to the completion handler through e.Result. The completion handler, back on the UI thread,
 * either reports the failure and re-enables the UI, or refreshes every open search workspace and
 * puts the detail back into view mode. UIEnabled is switched off just before the worker starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;


namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {

        /// <summary>
        /// Runs the pre-save checks in order (state notice, field check, server validation) and
        /// only starts the background save when all of them let it through.
        /// </summary>
        protected override void GrabarExecute()
        {
            try
            {
                // These two state messages are informational only: neither returns, so execution
                // continues into the field check and possibly the save.
                if (Detalle != null && Detalle.Estado == "REMESADO")
                {
                    ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD063"));
                }
                else if (Detalle != null && Detalle.Estado == "PDTE. REMESAR")
                {
                    ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD205"));
                }

                // Returns the text describing incomplete fields; any non-empty text stops the
                // command here, before anything reaches the business layer.
                var parteIncompleto = VerificarCamposErroneos();

                if (!string.IsNullOrEmpty(parteIncompleto))
                {
                    ShowErrorMessageBox(parteIncompleto);

                    return;
                }

                // Builds a reduced copy for ValidarParte holding only the key, the company CCC and
                // CIF, and the worker situation. Missing CCC or CIF parts become null and a
                // missing CIF number becomes "". FechaAccidente and FechaBaja use .Value, so a
                // null date throws InvalidOperationException and ends in the catch below.
                var detalleValidar = new ParteAccidenteDetail
                                         {
                                             ClaveAccidente =
                                                 new ParteAccidenteKey
                                                     {
                                                         FechaAccidente = Detalle.DatosAccidente.FechaAccidente.Value,
                                                         FechaBaja = Detalle.DatosAccidente.FechaBaja.Value,
                                                         ActeReca = Detalle.DatosCabecera.Tipo,
                                                         Ipf = new IPF
                                                         {
                                                             TipoIPF = Detalle.DatosTrabajador.IPF.TipoIPF,
                                                             ClaveIPF = Detalle.DatosTrabajador.IPF.ClaveIPF
                                                         },
                                                         CodParte = Detalle.ClaveAccidente.CodParte
                                                     },
                                             DatosEmpresa =
                                                 new EmpresaDetail
                                                 {
                                                     Ccc =
                                                         new CCC
                                                         {
                                                             Provincia = Detalle.DatosEmpresa.Ccc != null && Detalle.DatosEmpresa.Ccc.Provincia != null ? Detalle.DatosEmpresa.Ccc.Provincia.Value : (int?)null,
                                                             Secuencia = Detalle.DatosEmpresa.Ccc != null && Detalle.DatosEmpresa.Ccc.Secuencia != null ? Detalle.DatosEmpresa.Ccc.Secuencia.Value : (int?)null,
                                                             Control = Detalle.DatosEmpresa.Ccc != null && Detalle.DatosEmpresa.Ccc.Control != null ? Detalle.DatosEmpresa.Ccc.Control.Value : (int?)null,
                                                         },
                                                     Cif =
                                                         new CIF
                                                         {
                                                             Letra = Detalle.DatosEmpresa.Cif != null ? Detalle.DatosEmpresa.Cif.Letra != null ? Detalle.DatosEmpresa.Cif.Letra.Value : (char?)null : (char?)null,
                                                             DigitoControl = Detalle.DatosEmpresa.Cif != null ? Detalle.DatosEmpresa.Cif.DigitoControl != null ? Detalle.DatosEmpresa.Cif.DigitoControl.Value : (char?)null : (char?)null,
                                                             Numero = Detalle.DatosEmpresa.Cif != null && !string.IsNullOrEmpty(Detalle.DatosEmpresa.Cif.Numero) ? Detalle.DatosEmpresa.Cif.Numero : "",
                                                         }
                                                 },
                                             DatosTrabajador =
                                                 new Trabajador
                                                 {
                                                     Situacion = Detalle.DatosTrabajador.Situacion
                                                 }
                                         };

                
                var result = parteAccidenteBusiness.ValidarParte(detalleValidar);
                // A valid response here ends the command with message AD197 and nothing saved; the
                // save only goes ahead when ValidarParte answers with a response that is not
                // valid.
                if(result.ValidationResults.IsValidResponse)
                {
                    ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD197"));
                    return;
                }

                // A plain save never sends, even after a rejected save-and-send left the flag set.
                Detalle.GuardarRemesar = false;
                // Disabled before starting so the user cannot launch a second save while the
                // worker is busy; RunWorkerAsync throws InvalidOperationException if the worker is
                // already running, which the catch below would handle.
                UIEnabled = false;
                _grabarBGWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", new string[] { "Grabar", "DetalleParteAccidenteViewModel.GrabarExecute" });
            }
        }

        /// <summary>
        /// Runs on a background thread and writes straight into Detalle; a failed business response
        /// is returned through e.Result, and exceptions are rethrown so they arrive as e.Error.
        /// </summary>
        private void BgwGrabar_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {

                ParteAccidenteResponse result = null;
                // A report in Nuevo state is created; any other state is treated as an update of
                // an existing report.
                if (UIState == UIState.Nuevo)
                {
                    result = ParteAccidenteBussiness.GrabarNuevo(Detalle);
                    // The key returned by GrabarNuevo replaces the local one, so the
                    // server-assigned CodParte is kept; once completion moves UIState to
                    // Visualizacion, later saves take the update branch with this key.
                    Detalle.ClaveAccidente = new ParteAccidenteKey
                    {
                        CodParte = result.ParteAccidenteKey.CodParte,
                        ActeReca = result.ParteAccidenteKey.ActeReca,
                        Ipf = new IPF
                        {
                            TipoIPF = result.ParteAccidenteKey.Ipf.TipoIPF,
                            ClaveIPF = result.ParteAccidenteKey.Ipf.ClaveIPF
                        },
                        FechaAccidente = result.ParteAccidenteKey.FechaAccidente,
                        FechaBaja = result.ParteAccidenteKey.FechaBaja
                    };
                    // The PendienteRemesar state applies only when GuardarRemesar is true at this
                    // point; after GrabarExecute it is false, giving PendienteValidar.
                    if (Detalle.GuardarRemesar) Detalle.Estado = EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteRemesar);
                    else Detalle.Estado = EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteValidar);
                }
                else
                {
                    result = ParteAccidenteBussiness.Grabar(Detalle);
                    // An invalid update returns before the key or Estado are touched, so Detalle
                    // keeps its previous values and the completion handler shows the error.
                    if (!result.ValidationResults.IsValidResponse)
                    {
                        e.Result = result;
                        return;
                    }

                    Detalle.ClaveAccidente = new ParteAccidenteKey
                    {
                        CodParte = result.ParteAccidenteKey.CodParte,
                        ActeReca = result.ParteAccidenteKey.ActeReca,
                        Ipf = new IPF { TipoIPF = result.ParteAccidenteKey.Ipf.TipoIPF, ClaveIPF = result.ParteAccidenteKey.Ipf.ClaveIPF },
                        FechaAccidente = result.ParteAccidenteKey.FechaAccidente,
                        FechaBaja = result.ParteAccidenteKey.FechaBaja
                    };

                    var resultadoParte = new ResponseBase();
                    if (Detalle.GuardarRemesar)
                    {
                        // CodigoRemesa is passed to the state change before being cleared on the
                        // following lines; afterwards the detail carries no remittance code or
                        // date in either branch.
                        resultadoParte = ComunBusiness.GrabarEstadoPartes(Detalle.ClaveAccidente.CodParte, Detalle.CodigoRemesa, TipoParte.ParteConBaja, EstadoParte.PendienteRemesar);
                        Detalle.Estado = EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteRemesar);
                        Detalle.CodigoRemesa = string.Empty;
                        Detalle.FechaRemesa = null;
                    }
                    else
                    {
                        resultadoParte = ComunBusiness.GrabarEstadoPartes(Detalle.ClaveAccidente.CodParte, Detalle.CodigoRemesa, TipoParte.ParteConBaja, EstadoParte.PendienteValidar);
                        Detalle.Estado = EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteValidar);
                        Detalle.CodigoRemesa = string.Empty;
                        Detalle.FechaRemesa = null;
                    }
                }

                // Only the creation path can reach this point with an invalid result, because the
                // update path returned earlier; by then the creation path has already rewritten
                // the key and Estado.
                if (!result.ValidationResults.IsValidResponse)
                {
                    e.Result = result;
                }

            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", new string[] { "Grabar Parte", "DetalleParteAccidenteViewModel.GrabarParte" });
                // Rethrowing makes BackgroundWorker store the exception in e.Error, which is how
                // the completion handler learns of the failure and re-enables the UI.
                throw;
            }
        }

        /// <summary>
        /// Handles the three outcomes of the worker: exception, invalid business response, or
        /// success. When the worker was started from the UI thread this runs back on that thread,
        /// so it can touch bindings and open message boxes directly.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("FENLARO.Comun.CodeAnalysis.Rules.Analyzers.CustomAnalyzer", "FR0034:ViewModelMethodShouldHaveCorrectProxyName", Justification = "Se usa un backgroundworker para no bloquear la interfaz en procesos pesados.")]
        private void BgwGrabar_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Both failure branches restore UIEnabled, which GrabarExecute turned off, so the
                // user can correct the report and try again.
                if (e.Error != null)
                {
                    UIEnabled = true;
                    HandleException(e.Error, "Accidentes.AyudaDelta.Presentation Policy", "D0001", new string[] { "Modificar", "DetalleParteAccidenteViewModel.Grabar" });
                }
                else if (e.Result != null && !((ParteAccidenteResponse)e.Result).ValidationResults.IsValidResponse)
                {
                    UIEnabled = true;
                    ShowErrorMessageBox(((ParteAccidenteResponse)e.Result).ValidationResults.ErrorMessage);
                }
                else
                {
                    // Collects every open search workspace and takes a snapshot with ToList, so
                    // the refresh loop does not enumerate Workspaces while the searches run.
                    IEnumerable<ConsultaParteAccidenteViewModel> conParteAccidenteViewModel = LocatorViewModel.Workspaces.Where(op => op is ConsultaParteAccidenteViewModel && LocatorViewModel.Workspaces.Contains(op)).Select(op => (ConsultaParteAccidenteViewModel)op);
                    List<ConsultaParteAccidenteViewModel> lParteAccidenteVM = conParteAccidenteViewModel.ToList();
                    foreach (ConsultaParteAccidenteViewModel parteAccidenteVM in lParteAccidenteVM)
                    {
                        // Each search is re-run with MostrarMensaje off and false passed, so lists
                        // that are already open pick up the saved report.
                        parteAccidenteVM.MostrarMensaje = false;
                        parteAccidenteVM.BuscarExecute(false);
                    }
                    
                    // Switching to Visualizacion is what routes a later save of a newly created
                    // report to the update branch of the worker.
                    UIState = UIState.Visualizacion;

                    EditarExecute();
                }

            }
            catch (Exception ex)
            {
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", new string[] { "Grabar", "DetalleParteAccidenteViewModel.Grabar" });
            }

        }

    }
}
