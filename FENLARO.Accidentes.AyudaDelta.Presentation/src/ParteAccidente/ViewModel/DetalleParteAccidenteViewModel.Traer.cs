/*
 * Lets the user fill coded fields of an accident report by picking an entry in a lookup window and
 * copying it back into the report held in Detalle. ObtenerTraerExecute receives a field key and
 * resolves a code-and-description lookup view model from the shared container. It sets that
 * lookup's validity date and catalogue type, plus a parent filter for dependent lists, shows the
 * window, and copies the chosen code and description into the matching report property once the
 * window call returns. The CCCEmpresa key instead opens a company lookup and copies a whole block
 * of company data. Each case traps its own exceptions under code D0001, and an outer handler under
 * D0545 covers failures outside the cases.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Unity;
using Fenlaro.Comun.Delta.MVVM;
using Fenlaro.Comun.Delta.MVVM.Commands;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Presentation.Empresa.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Presentation.CodigoDescripcion.ViewModel;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region Protected and Internal Methods
        /// <summary>
        /// Dispatches on campo, the key for the field whose search was requested. A key that
        /// matches no case falls through the switch, so nothing happens beyond resolving the lookup
        /// view model and setting its date. Every code-and-description case follows one order:
        /// configure Consulta, call InitUI in the Traer state, show the window, then read
        /// CodigoDescripcionSeleccionado. The selection is read only after the window call returns,
        /// so whatever the user picked in the window is what gets copied.
        /// </summary>
        protected override void ObtenerTraerExecute(string campo)
        {
            // This outer try catches what the per-case handlers cannot, such as a failure to
            // resolve the lookup view model or a null Detalle or DatosAccidente on the next two
            // lines. Those failures are reported under D0545 with "ObtenerTraer" as context
            // instead of D0001.
            try
            {
                // One lookup instance is resolved per call and shared by all the
                // code-and-description cases, although only the single case chosen by campo uses
                // it. It is also resolved for CCCEmpresa, which opens a different view model, so a
                // failure here stops that case too.
                var vmCodigoDescripcion = Fenlaro.Comun.Delta.MVVM.MVVMContainer.Current.Resolve<ConsultarCodigoDescripcionViewModel>();
                // Catalogue entries are filtered by validity at the report's leave date
                // (FechaBaja) when one is set, and at today's date otherwise. A report whose leave
                // date is already filled gets the list valid on that day, while a report with no
                // leave date yet gets today's list. This is set before the switch, so every lookup
                // case inherits it.
                vmCodigoDescripcion.Consulta.FechaValidez = Detalle.DatosAccidente.FechaBaja != null ? Detalle.DatosAccidente.FechaBaja : DateTime.Today;

                // Keys are grouped by report section: worker, company, place and accident data.
                // Each key writes exactly one target property, except CCCEmpresa, and several keys
                // share the same catalogue type while writing different properties.
                switch (campo)
                {
                    #region "** TRABAJADOR **"
                    // Worker nationality is chosen from the PAISES catalogue, the same type that
                    // PaisLugar uses for the country where the accident happened.
                    case "Nacionalidad":
                        try
                        {
                            // Tipo is set before InitUI, so the lookup is initialised against the
                            // catalogue this key needs. Every case follows the same order.
                            vmCodigoDescripcion.Consulta.Tipo = "PAISES";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            // The four 600 values and the trailing true are passed unchanged in
                            // every case. Execution continues past this call only when it returns,
                            // and only then is the user's choice inspected.
                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            // The choice is accepted only when a selection exists and both its
                            // code and description are non-empty. A null selection, or an entry
                            // with either part empty, leaves the worker's nationality with its
                            // previous value.
                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                // Code and description are copied one at a time into the existing
                                // Nacionalidad object rather than replacing it, so that object
                                // must already exist in the report. No property-change
                                // notification is raised here, unlike in the company case.
                                Detalle.DatosTrabajador.Nacionalidad.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosTrabajador.Nacionalidad.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        // Execution reaches this break whether the case succeeded or its exception
                        // was handled by the D0001 catch above. As a result, a failing lookup
                        // never reaches the outer D0545 handler.
                        break;

                    // The CNO catalogue fills the worker's occupation code (CodigoOcupacion). This
                    // is a different property from the one written by the Ocupacion key further
                    // down, which queries OCUPACION with a CNAE filter.
                    case "CNO":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "CNO";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            // This uses the same acceptance rule as nationality: a missing
                            // selection, or one with an empty part, leaves CodigoOcupacion
                            // unchanged.
                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosTrabajador.CodigoOcupacion.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosTrabajador.CodigoOcupacion.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The contract type comes from the CONTRATOS catalogue and is written into
                    // TipoContrato.
                    case "Contrato":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "CONTRATOS";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                // Only code and description are written. TipoContrato keeps any
                                // other state it already had.
                                Detalle.DatosTrabajador.TipoContrato.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosTrabajador.TipoContrato.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The social security regime key maps to the REGSSOCIAL catalogue and writes
                    // RegimenSS.
                    case "RegimenSS":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "REGSSOCIAL";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosTrabajador.RegimenSS.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosTrabajador.RegimenSS.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The worker's CNAE is picked from the CNAET catalogue, while the company and
                    // workplace CNAE keys query CNAEE. The three keys therefore search different
                    // catalogue types even though they fill similar pairs.
                    case "CNAE":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "CNAET";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                // The code written here becomes the filter for later Ocupacion
                                // searches. Changing it does not clear an Ocupacion chosen earlier
                                // under a different CNAE.
                                Detalle.DatosTrabajador.CodigoCNAE.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosTrabajador.CodigoCNAE.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // Occupation is a dependent lookup: its list is narrowed by the worker's CNAE
                    // code that is already in the report, so choosing CNAE first is what narrows
                    // this list.
                    case "Ocupacion":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "OCUPACION";
                            // The filter is read from DatosTrabajador.CodigoCNAE.Codigo at the
                            // moment of the search. If CodigoCNAE itself is null, this access
                            // throws and the D0001 handler of this case reports it.
                            vmCodigoDescripcion.Consulta.Filtro = Detalle.DatosTrabajador.CodigoCNAE.Codigo;
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosTrabajador.Ocupacion.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosTrabajador.Ocupacion.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // Worker province from PROVINCIAS. The code chosen here becomes the filter for
                    // the worker's Municipio search.
                    case "Provincia":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "PROVINCIAS";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                // Province and municipality are separate properties. Writing a new
                                // province here leaves an earlier Municipio in place, even one
                                // picked under the previous province.
                                Detalle.DatosTrabajador.Provincia.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosTrabajador.Provincia.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The municipality list is filtered by the worker's province code, so the
                    // province is expected to be chosen first.
                    case "Municipio":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "MUNICIPIOS";
                            // Only the province code narrows the list; the province description
                            // plays no part in the search.
                            vmCodigoDescripcion.Consulta.Filtro = Detalle.DatosTrabajador.Provincia.Codigo;
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosTrabajador.Municipio.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosTrabajador.Municipio.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;
                    #endregion

                    #region "** EMPRESA **"
                    // The company case uses its own lookup view model and copies a block of
                    // company fields instead of a single code and description. If a copy fails,
                    // the D0001 handler logs it. Any fields already copied before the failure stay
                    // in place.
                    case "CCCEmpresa":
                        try
                        {
                            // The company search uses ConsultarEmpresaViewModel, resolved here
                            // from the same container. It ignores the code-and-description
                            // instance and the validity date prepared before the switch.
                            var vmEmpresa = Fenlaro.Comun.Delta.MVVM.MVVMContainer.Current.Resolve<ConsultarEmpresaViewModel>();
                            // InitUI with Traer gives the company lookup the same pick-and-return
                            // state that the other lookups get.
                            vmEmpresa.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmEmpresa, 600, 600, 600, 600, true);

                            // The block runs only when a company came back with a CCC whose text
                            // without separators is non-empty. If no company is returned or its
                            // CCC is empty, none of the company fields change and no notification
                            // is raised.
                            if (vmEmpresa.DetalleEmpresa != null && vmEmpresa.DetalleEmpresa.Ccc != null && !string.IsNullOrEmpty(vmEmpresa.DetalleEmpresa.Ccc.ToStringSinBarras()))
                            {
                                // A new CCC is built from its three parts (Control, Provincia,
                                // Secuencia), so the report does not hold the lookup's own CCC
                                // instance. These writes go through the lowercase detalle member,
                                // and the RaisePropertyChanged call at the end of the block
                                // notifies the bindings.
                                detalle.DatosEmpresa.Ccc = new CCC { Control = vmEmpresa.DetalleEmpresa.Ccc.Control, Provincia = vmEmpresa.DetalleEmpresa.Ccc.Provincia, Secuencia = vmEmpresa.DetalleEmpresa.Ccc.Secuencia };
                                detalle.DatosEmpresa.CodigoPostal = vmEmpresa.DetalleEmpresa.CodigoPostal;
                                // The CIF is rebuilt the same way from DigitoControl, Numero and
                                // Letra. Cif is read without a null check, so a company with no
                                // CIF throws here after Ccc and CodigoPostal have already been
                                // written.
                                detalle.DatosEmpresa.Cif = new CIF { DigitoControl = vmEmpresa.DetalleEmpresa.Cif.DigitoControl, Numero = vmEmpresa.DetalleEmpresa.Cif.Numero, Letra = vmEmpresa.DetalleEmpresa.Cif.Letra };
                                // The self-insurer value and its code are copied as plain values
                                // from the chosen company.
                                detalle.DatosEmpresa.AutoAseguradora = vmEmpresa.DetalleEmpresa.AutoAseguradora;
                                detalle.DatosEmpresa.CodAutoAseguradora = vmEmpresa.DetalleEmpresa.CodAutoAseguradora;

                                // The company name and the CNAE description text are copied
                                // directly. DesCNAE is a separate property from the CodigoCNAE
                                // pair below and is overwritten even when that pair is skipped.
                                detalle.DatosEmpresa.RazonSocial = vmEmpresa.DetalleEmpresa.RazonSocial;
                                detalle.DatosEmpresa.DesCNAE = vmEmpresa.DetalleEmpresa.DesCNAE;
                                // The CNAE, province and municipality pairs are copied only when
                                // the chosen company has them. A null pair leaves the report's
                                // current code and description in place rather than clearing them.
                                // For example, a company with a province but no municipality
                                // updates Provincia and keeps whatever Municipio the report
                                // already had.
                                if (vmEmpresa.DetalleEmpresa.CodigoCNAE != null)
                                {
                                    detalle.DatosEmpresa.CodigoCNAE.Codigo = vmEmpresa.DetalleEmpresa.CodigoCNAE.Codigo;
                                    detalle.DatosEmpresa.CodigoCNAE.Descripcion = vmEmpresa.DetalleEmpresa.CodigoCNAE.Descripcion;
                                }
                                // Staff size and address are copied directly, including null
                                // values, which overwrite what the report held.
                                detalle.DatosEmpresa.Plantilla = vmEmpresa.DetalleEmpresa.Plantilla;
                                detalle.DatosEmpresa.Domicilio = vmEmpresa.DetalleEmpresa.Domicilio;
                                if (vmEmpresa.DetalleEmpresa.Provincia != null)
                                {
                                    detalle.DatosEmpresa.Provincia.Codigo = vmEmpresa.DetalleEmpresa.Provincia.Codigo;
                                    detalle.DatosEmpresa.Provincia.Descripcion = vmEmpresa.DetalleEmpresa.Provincia.Descripcion;
                                }
                                if (vmEmpresa.DetalleEmpresa.Municipio != null)
                                {
                                    detalle.DatosEmpresa.Municipio.Codigo = vmEmpresa.DetalleEmpresa.Municipio.Codigo;
                                    detalle.DatosEmpresa.Municipio.Descripcion = vmEmpresa.DetalleEmpresa.Municipio.Descripcion;
                                }
                                detalle.DatosEmpresa.CodigoPostal = vmEmpresa.DetalleEmpresa.CodigoPostal;
                                // The phone number is the last field copied before the
                                // notification.
                                detalle.DatosEmpresa.Telefono = vmEmpresa.DetalleEmpresa.Telefono;

                                // The notification is raised once, after all company fields are
                                // written, so views bound to Detalle refresh the whole company
                                // block together. The single-field lookup cases do not raise this
                                // notification.
                                this.RaisePropertyChanged("Detalle");
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The company CNAE is picked from CNAEE, the same catalogue CNAECentroLugar
                    // uses. Unlike the company lookup above, this case changes only the CodigoCNAE
                    // pair and leaves DesCNAE as it was.
                    case "CNAEEmpresa":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "CNAEE";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosEmpresa.CodigoCNAE.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosEmpresa.CodigoCNAE.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // Company province from PROVINCIAS, the same catalogue as the worker province
                    // and the two place provinces; only the target property differs.
                    case "ProvinciaEmpresa":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "PROVINCIAS";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                // This choice becomes the filter for MunicipioEmpresa, so it has
                                // to be set before that search to narrow the municipality list.
                                Detalle.DatosEmpresa.Provincia.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosEmpresa.Provincia.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The company municipality search is narrowed by the company's own province
                    // code, not the worker's or the place's.
                    case "MunicipioEmpresa":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "MUNICIPIOS";
                            // The company province code is read at search time. A company province
                            // set earlier by the CCCEmpresa lookup applies here as well.
                            vmCodigoDescripcion.Consulta.Filtro = Detalle.DatosEmpresa.Provincia.Codigo;
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosEmpresa.Municipio.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosEmpresa.Municipio.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;
                    #endregion

                    #region "** LUGAR **"
                    // The country of the accident place comes from PAISES and is written into
                    // DatosLugar.Pais, independently of the worker's nationality.
                    case "PaisLugar":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "PAISES";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosLugar.Pais.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosLugar.Pais.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The province of the accident place becomes the filter for the MunicipioLugar
                    // search.
                    case "ProvinciaLugar":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "PROVINCIAS";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosLugar.Provincia.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosLugar.Provincia.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    case "MunicipioLugar":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "MUNICIPIOS";
                            // The filter is DatosLugar.Provincia, so this list depends only on the
                            // place province chosen above.
                            vmCodigoDescripcion.Consulta.Filtro = Detalle.DatosLugar.Provincia.Codigo;
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosLugar.Municipio.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosLugar.Municipio.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // ProvinciaCentro is a second province pair inside DatosLugar. It filters
                    // MunicipioCentroLugar, while the place province filters MunicipioLugar.
                    case "ProvinciaCentroLugar":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "PROVINCIAS";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosLugar.ProvinciaCentro.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosLugar.ProvinciaCentro.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    case "MunicipioCentroLugar":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "MUNICIPIOS";
                            // The filter comes from ProvinciaCentro, not DatosLugar.Provincia, so
                            // the two municipality searches in this section can return different
                            // lists.
                            vmCodigoDescripcion.Consulta.Filtro = Detalle.DatosLugar.ProvinciaCentro.Codigo;
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosLugar.MunicipioCentro.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosLugar.MunicipioCentro.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The workplace CNAE comes from the CNAEE catalogue and is written into
                    // CodCNAECentro.
                    case "CNAECentroLugar":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "CNAEE";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosLugar.CodCNAECentro.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosLugar.CodCNAECentro.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;
                    #endregion

                    #region "** ACCIDENTE **"
                    // The type of place comes from the TPLUGAR catalogue and is written into
                    // DatosAccidente.CodTipoLugar.
                    case "TipoLugar":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "TPLUGAR";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAccidente.CodTipoLugar.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAccidente.CodTipoLugar.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The type of work comes from the TPTRABAJO catalogue and is written into
                    // CodTipoTrabajo.
                    case "TipoTrabajo":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "TPTRABAJO";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAccidente.CodTipoTrabajo.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAccidente.CodTipoTrabajo.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The TipoActividad key queries the ACTFISICA catalogue and writes
                    // CodActFisica. The key name and the target name differ, so both must be
                    // changed together when editing this case.
                    case "TipoActividad":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "ACTFISICA";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAccidente.CodActFisica.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAccidente.CodActFisica.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // Three keys share the AGENTES catalogue: TipoAgenteAF, TipoAgenteD and
                    // TipoCausante. They differ only in which property receives the choice:
                    // CodAgenteMaterialAF here, then CodAgenteMaterialDesv and CodAgenteCausante.
                    case "TipoAgenteAF":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "AGENTES";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAccidente.CodAgenteMaterialAF.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAccidente.CodAgenteMaterialAF.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The TipoHecho key queries the DESVIACION catalogue and writes CodAccDes.
                    case "TipoHecho":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "DESVIACION";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAccidente.CodAccDes.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAccidente.CodAccDes.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // This is the second AGENTES case. Its result goes to CodAgenteMaterialDesv
                    // and leaves the other two agent properties unchanged.
                    case "TipoAgenteD":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "AGENTES";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAccidente.CodAgenteMaterialDesv.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The TipoLesion key queries FRCONTACTO and writes CodFormaLesion.
                    case "TipoLesion":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "FRCONTACTO";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAccidente.CodFormaLesion.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAccidente.CodFormaLesion.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // This is the third AGENTES case. Its choice is stored in CodAgenteCausante.
                    case "TipoCausante":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "AGENTES";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAccidente.CodAgenteCausante.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAccidente.CodAgenteCausante.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // DesLesion is the first key that writes outside DatosAccidente. It fills
                    // DatosAsistenciales.Lesion from the DESCLESION catalogue.
                    case "DesLesion":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "DESCLESION";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAsistenciales.Lesion.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAsistenciales.Lesion.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The injured body part comes from PRTCUERPO and is written into
                    // DatosAsistenciales.ParteCuerpo.
                    case "ParteCuerpo":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "PRTCUERPO";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosAsistenciales.ParteCuerpo.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosAsistenciales.ParteCuerpo.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "DetalleParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        break;

                    // The signing entity is picked from the MUTUAS catalogue and stored in
                    // DatosFirma.Entidad. This is the last case.
                    case "EntidadFirma":
                        try
                        {
                            vmCodigoDescripcion.Consulta.Tipo = "MUTUAS";
                            vmCodigoDescripcion.InitUI(Fenlaro.Comun.Delta.MVVM.ViewModel.UIState.Traer);

                            this.ShowVentanaModal(vmCodigoDescripcion, 600, 600, 600, 600, true);

                            if (vmCodigoDescripcion.CodigoDescripcionSeleccionado != null && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo) && !string.IsNullOrEmpty(vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion))
                            {
                                Detalle.DatosFirma.Entidad.Codigo = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Codigo;
                                Detalle.DatosFirma.Entidad.Descripcion = vmCodigoDescripcion.CodigoDescripcionSeleccionado.Descripcion;
                            }
                        }
                        catch (Exception ex) { var datos = new string[] { "Ver Consulta Parte Accidentes", "PrincipalViewModel.CodigoDescripcionPaises" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", datos); }
                        // After this final case the switch ends, and the method returns with no
                        // further step beyond the outer handler.
                        break;

                        #endregion
                }
            }
            catch (Exception ex) { var datos = new string[] { "ObtenerTraer", "ConsultaParteAccidenteViewModel.ObtenerTraerExecute" }; base.HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0545", datos); }
        }
        #endregion
    }
}
