/*
 * Checks that the report's employer company and the company where the accident happened do not
 * share a CIF or a CCC, compares two company details field by field, and deletes the report.
 * Deleting asks for confirmation, disables the UI and starts _borrarBGWorker. Its DoWork calls the
 * business layer and stores the response in e.Result. Its completion handler closes the splash
 * window and shows the outcome. On success it removes this view from Workspaces and reruns the
 * search of the query views that were open. UIEnabled is set back to true when the completion
 * handler sees an error or a response that is not valid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Comun.WPF.Extensions;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using System.Diagnostics.CodeAnalysis;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{

    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        /// <summary>
        /// Returns false only when both CIFs are present and equal. A null CIF on either side
        /// passes the check.
        /// </summary>
        private bool ValidacionCIFEmpresas()
        {

            if (Detalle.DatosEmpresa.Cif != null && Detalle.DatosLugar.CIFOtraEmpresa != null)
            {
                // Both sides are compared by their ToStringSinGuiones form rather than as objects,
                // so two CIF values give the same result whenever those strings match.
                if (Detalle.DatosEmpresa.Cif.ToStringSinGuiones() == Detalle.DatosLugar.CIFOtraEmpresa.
                    ToStringSinGuiones())
                {
                    return false;

                }
            }
            return true;
        }

        /// <summary>
        /// Applies only when PerteneceOtraEmpresa is the string "1". For any other value, or when
        /// either CCC is null, it returns true.
        /// </summary>
        private bool ValidacionCCCEmpresas()
        {

            if (Detalle.DatosLugar.PerteneceOtraEmpresa == "1" && Detalle.DatosEmpresa.Ccc != null &&
                Detalle.DatosLugar.CccCentro != null)
            {
                // Both CCCs are compared by their ToStringSinBarras form.
                if (Detalle.DatosEmpresa.Ccc.ToStringSinBarras() == Detalle.DatosLugar.CccCentro.
                    ToStringSinBarras())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true only when every listed field matches. It stops at the first difference,
        /// starting with the CIF number, letter and check digit and ending with the phone number.
        /// </summary>
        private bool ValidarEmpresasIguales(EmpresaDetail emp1, EmpresaDetail emp2)
        {
            if (emp1.Cif.Numero != emp2.Cif.Numero)
                return false;
            else if ((int?)emp1.Cif.Letra != (int?)emp2.Cif.Letra)
                return false;
            else if ((int?)emp1.Cif.DigitoControl != (int?)emp2.Cif.DigitoControl)
                return false;
            else if (emp1.RazonSocial != emp2.RazonSocial)
                return false;
            else if (emp1.AutoAseguradora != emp2.AutoAseguradora)
                return false;
            else if (emp1.CodAutoAseguradora != emp2.CodAutoAseguradora)
                return false;
            else if (emp1.DesCNAE != emp2.DesCNAE)
                return false;
            else if (emp1.CodigoCNAE.Codigo != emp2.CodigoCNAE.Codigo)
                return false;
            else if (emp1.Plantilla.Value != emp2.Plantilla.Value)
                return false;
            else if (emp1.Provincia.Codigo != emp2.Provincia.Codigo)
                return false;
            else if (emp1.Municipio.Codigo != emp2.Municipio.Codigo)
                return false;
            else if (emp1.CodigoPostal != emp2.CodigoPostal)
                return false;
            else if (emp1.Telefono != emp2.Telefono)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Acción del botón Borrar
        /// </summary>
        private void BorrarExecute()
        {
            try
            {
                string mensaje = String.Empty;
                
                // Message AD149 is the confirmation text. The delete starts only when the user
                // answers Yes.
                mensaje = this.MensajesUsuario.ObtenerMensajeFuncional("AD149");
                if (this.ShowConfirmationMessageBox(mensaje) == MessageBoxResult.Yes)
                {
                    // The UI is disabled before the worker starts. The completion handler
                    // re-enables it on its failure branches.
                    this.UIEnabled = false;
                    _borrarBGWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Borrar Parte", "DetalleParteAccidenteViewModel.BorrarExecute");
            }
        }


        /// <summary>
        /// Borra el parte
        /// </summary>
        private void BgwBorrar_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                ParteAccidenteResponse result = new ParteAccidenteResponse();
                // The delete is keyed only by CodParte. The response goes into e.Result so the
                // completion handler can read it on the UI thread.
                result = ParteAccidenteBussiness.Borrar(this.Detalle.ClaveAccidente.CodParte);
                e.Result = result;
            }
            catch (Exception ex)
            {
                // HandleException runs here on the worker thread. Because the exception is caught,
                // it does not reach e.Error.
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Borrar Parte", "DetalleParteAccidenteViewModel.BgwBorrar_DoWork");
            }
        }

        /// <summary>
        /// Método terminado el borrado del Parte
        /// </summary>
        [SuppressMessage("FENLARO.Comun.CodeAnalysis.Rules.Analyzers.CustomAnalyzer", "FR0034:ViewModelMethodShouldHaveCorrectProxyName", Justification = "Se usa un backgroundworker para no bloquear la interfaz en procesos pesados.")]
        private void BgwBorrar_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            try
            {
                // e.Error is set only by an exception that escapes DoWork, which here means one
                // thrown from inside its catch block.
                if (e.Error != null)
                {
                    // The splash window is closed on both branches before any message box is
                    // shown.
                    SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                    this.HandleException(e.Error, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Borrar", "DetalleParteAccidenteViewModel.Borrar");
                    this.UIEnabled = true;
                }
                else
                {
                    SplashWindowAsync.CloseSplashWindowWithNoFadeout();
                    ParteAccidenteResponse result = (ParteAccidenteResponse)e.Result;

                    // A null result takes the error branch, so the generic error message appears
                    // when DoWork caught an exception and left e.Result unset.
                    if (result == null || !result.ValidationResults.IsValidResponse)
                    {
                        // The server's error message is preferred. When it is empty, or when
                        // result is null, the generic AD151 text is used with "de borrado del
                        // parte" as its argument.
                        if (result != null && !String.IsNullOrEmpty(result.ValidationResults.ErrorMessage))
                            this.ShowErrorMessageBox(result.ValidationResults.ErrorMessage);
                        else
                            this.ShowErrorMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD151", "de borrado del parte"));
                        this.UIEnabled = true;
                    }
                    else
                    {
                        // Message AD150 confirms the deletion before the workspaces are updated.
                        this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD150"));
                        IEnumerable<ConsultaParteAccidenteViewModel> viewModels = LocatorViewModel.Workspaces.Where(op => op is ConsultaParteAccidenteViewModel && LocatorViewModel.Workspaces.Contains(op)).Select(op => ((ConsultaParteAccidenteViewModel)op));
                        // The matching workspaces are copied to a list first, because this view
                        // is then removed from Workspaces and a lazy query over that same
                        // collection would be enumerated while it changes.
                        List<ConsultaParteAccidenteViewModel> consultasAbiertas = viewModels.ToList<ConsultaParteAccidenteViewModel>();
                        // Removes this detail view from the open workspaces. This ends its use
                        // once the delete has succeeded.
                        LocatorViewModel.Workspaces.Remove(this);
                        foreach (var viewModel in consultasAbiertas)
                        {
                            // Each query view that was open reruns its search, passing false.
                            viewModel.BuscarExecute(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown while showing messages or updating workspaces end up here.
                // This path does not set UIEnabled back to true.
                this.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", "Borrar Parte", "DetalleParteAccidenteViewModel.Borrar");
            }
        }
    }
}
