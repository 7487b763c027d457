/*
 * Validates and recalculates the economic and signature sections of an accident report as single
 * properties change, and loads a report for editing. Each validator clears the error of the
 * changed property, re-checks it and, for economic fields, derives dependent values and calls
 * itself again for them. A change to a base amount therefore cascades through base A or B, the
 * subsidies and the daily total down to the 75% subsidy. Both section validators end by re-running
 * the detail-level check for their section, and the entity handler re-runs the signature "Entidad"
 * check. Loading fetches the report, sets the location and work-centre checks, keeps a clone,
 * adjusts the controls and runs the initial validation.
 */
#region Using Directives

using System;
using System.Windows;
using Fenlaro.Comun.Delta.MVVM.ViewModel;

using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Business;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.View;

#endregion

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    /// <summary>
    /// ViewModel para la creación y detalle de parte de accidente
    /// </summary>
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region Methods

        /// <summary>
        /// Re-validates one DatosEconomicos property by name and recomputes the values derived from
        /// it. Several cases call this method again for dependent properties. The recursion stops
        /// because the SubsidioBaseA, SubsidioBaseB, TotalBRDiaria, TotalBaseAB and Subsidio75
        /// cases make no further calls. A name that matches no case skips the switch but still
        /// reaches the section check at the end.
        /// </summary>
        public void detalle_datoseconomicos_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {

                case @"BaseAMensualAnterior":
                    Detalle.DatosEconomicos.SetPropertyError(@"BaseAMensualAnterior", null);
                    // BaseReguladoraA is recomputed before the required check, so the derived base
                    // follows the new monthly amount even when this field ends up with an error.
                    detalle_datoseconomicos_ValidarPropertyChanged("BaseReguladoraA");
                    // When the monthly amount is empty, the cascade above leaves BaseReguladoraA
                    // at its previous value and only this required error is added.
                    if (!Detalle.DatosEconomicos.BaseAMensualAnterior.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError(@"BaseAMensualAnterior", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "En el Mes Anterior"));
                    break;
                case @"DiasCotizados":
                    detalle.DatosEconomicos.SetPropertyError(@"DiasCotizados", "");
                    // Empty days get the required message. Otherwise the valid range is 1 to 92
                    // inclusive, so 0 or 93 gets AD068.
                    if (!Detalle.DatosEconomicos.DiasCotizados.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError("DiasCotizados", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "Días Cotizados"));
                    else if (detalle.DatosEconomicos.DiasCotizados.HasValue && (detalle.DatosEconomicos.DiasCotizados.Value < 1 || detalle.DatosEconomicos.DiasCotizados.Value > 92))
                        detalle.DatosEconomicos.SetPropertyError("DiasCotizados", this.MensajesUsuario.ObtenerMensajeFuncional("AD068"));
                    // The day count is the divisor of base A, so base A is recomputed after every
                    // change to it.
                    detalle_datoseconomicos_ValidarPropertyChanged("BaseReguladoraA");
                    break;
                case @"BaseReguladoraA":
                    detalle.DatosEconomicos.SetPropertyError(@"BaseReguladoraA", "");
                    // Base A is derived only when a monthly amount exists. Otherwise
                    // BaseReguladoraA keeps whatever value it already holds.
                    if (detalle.DatosEconomicos.BaseAMensualAnterior.HasValue)/*BaseReguladoraA SE calcula auntomaticamente*/
                    {
                        if (detalle.DatosEconomicos.DiasCotizados.HasValue)
                        {
                            // Daily base A is the monthly amount divided by the days, rounded half
                            // away from zero to two decimals. For example, 3100 over 31 days gives
                            // 100.00.
                            detalle.DatosEconomicos.BaseReguladoraA = Math.Round(detalle.DatosEconomicos.BaseAMensualAnterior.Value / detalle.DatosEconomicos.DiasCotizados.Value, 2, MidpointRounding.AwayFromZero);
                        }
                        else
                            //si no introduce número de dias cotizados se pone 0
                            detalle.DatosEconomicos.BaseReguladoraA = 0;
                    }

                    // The required check runs after the derivation, so it only fires when there
                    // was no monthly amount and no earlier value.
                    if (!Detalle.DatosEconomicos.BaseReguladoraA.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError("BaseReguladoraA", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "Base Reguladora A"));

                    // The daily cap is the monthly limit divided by 30 and rounded to two
                    // decimals. A limit of 3000 gives 100.00. A missing LimiteMensual gives a cap
                    // of 0, so any positive base exceeds it.
                    double? topeDiaS1 = Math.Round(((param.LimiteMensual ?? 0) / 30), 2, MidpointRounding.AwayFromZero);
                    // A base above the cap, such as 120.00 against 100.00, gets AD147. An empty
                    // base is never compared.
                    if ((detalle.DatosEconomicos.BaseReguladoraA) > (topeDiaS1) && detalle.DatosEconomicos.BaseReguladoraA.HasValue && topeDiaS1.HasValue)
                        detalle.DatosEconomicos.SetPropertyError("BaseReguladoraA", this.MensajesUsuario.ObtenerMensajeFuncional("AD147"));

                    // Subsidy A is overwritten with base A on every pass. It is validated first
                    // because that case recomputes TotalBRDiaria. The total must be fresh before
                    // its own case checks it and derives Subsidio75.
                    detalle.DatosEconomicos.SubsidioBaseA = detalle.DatosEconomicos.BaseReguladoraA;
                    detalle_datoseconomicos_ValidarPropertyChanged("SubsidioBaseA");
                    detalle_datoseconomicos_ValidarPropertyChanged("TotalBRDiaria");
                    break;
                // The total B1+B2 starts from B1 and adds B2 only when B2 has a value. With B1
                // empty and B2 present the total equals B2; with both empty it stays null.
                case @"BaseBHorasExtra":
                    detalle.DatosEconomicos.SetPropertyError(@"BaseBHorasExtra", "");
                    if (!Detalle.DatosEconomicos.BaseBHorasExtra.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError("BaseBHorasExtra", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "B.1 por horas extras"));

                    detalle.DatosEconomicos.TotalBaseAB = detalle.DatosEconomicos.BaseBHorasExtra;

                    if (detalle.DatosEconomicos.BaseBOtrosConceptos.HasValue)
                        detalle.DatosEconomicos.TotalBaseAB = (detalle.DatosEconomicos.TotalBaseAB ?? 0) + detalle.DatosEconomicos.BaseBOtrosConceptos.Value;

                    if (detalle.DatosEconomicos.TotalBaseAB.HasValue)
                        detalle.DatosEconomicos.TotalBaseAB = Math.Round(detalle.DatosEconomicos.TotalBaseAB.Value, 2, MidpointRounding.AwayFromZero);

                    // The total is spread over 365 days and kept in valorAuxiliarBaseBPromedio.
                    // For example, 7300.00 gives 20.00, and a null total gives null. The same
                    // value then feeds both the average and subsidy B.
                    this.valorAuxiliarBaseBPromedio = detalle.DatosEconomicos.TotalBaseAB.HasValue ? Math.Round((detalle.DatosEconomicos.TotalBaseAB.Value / 365), 2, MidpointRounding.AwayFromZero) : (double?)null;

                    // The average and subsidy B are assigned directly here without calling the
                    // BaseBPromedio or SubsidioBaseB cases, so their errors and TotalBRDiaria are
                    // not refreshed from this case.
                    detalle.DatosEconomicos.BaseBPromedio = valorAuxiliarBaseBPromedio;
                    detalle.DatosEconomicos.SubsidioBaseB = valorAuxiliarBaseBPromedio;
                    break;
                // Repeats the B1 case step for step, so B1 and B2 produce the same total and
                // average whichever of them changed.
                case @"BaseBOtrosConceptos":
                    detalle.DatosEconomicos.SetPropertyError(@"BaseBOtrosConceptos", "");
                    if (!Detalle.DatosEconomicos.BaseBOtrosConceptos.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError("BaseBOtrosConceptos", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "B.2 por otros conceptos"));

                    detalle.DatosEconomicos.TotalBaseAB = detalle.DatosEconomicos.BaseBHorasExtra;

                    if (detalle.DatosEconomicos.BaseBOtrosConceptos.HasValue)
                        detalle.DatosEconomicos.TotalBaseAB = (detalle.DatosEconomicos.TotalBaseAB ?? 0) + detalle.DatosEconomicos.BaseBOtrosConceptos.Value;

                    if (detalle.DatosEconomicos.TotalBaseAB.HasValue)
                        detalle.DatosEconomicos.TotalBaseAB = Math.Round(detalle.DatosEconomicos.TotalBaseAB.Value, 2, MidpointRounding.AwayFromZero);

                    this.valorAuxiliarBaseBPromedio = detalle.DatosEconomicos.TotalBaseAB.HasValue ? Math.Round((detalle.DatosEconomicos.TotalBaseAB.Value / 365), 2, MidpointRounding.AwayFromZero) : (double?)null;

                    detalle.DatosEconomicos.BaseBPromedio = valorAuxiliarBaseBPromedio;
                    detalle.DatosEconomicos.SubsidioBaseB = valorAuxiliarBaseBPromedio;
                    break;
                case @"BaseBPromedio":
                    detalle.DatosEconomicos.SetPropertyError(@"BaseBPromedio", "");
                    // Uses the same cap as base A: the monthly limit over 30, rounded to two
                    // decimals.
                    var topeBaseReguladoraB = Math.Round(((param.LimiteMensual ?? 0) / 30), 2, MidpointRounding.AwayFromZero);
                    if (!Detalle.DatosEconomicos.BaseBPromedio.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError("BaseBPromedio", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "Promedio diario Base B"));
                    // Comparisons with an empty average are false, so only a value above the cap
                    // or below zero gets AD091. The cap is passed into the message with default
                    // formatting.
                    if ((detalle.DatosEconomicos.BaseBPromedio > topeBaseReguladoraB) || detalle.DatosEconomicos.BaseBPromedio < 0)
                        detalle.DatosEconomicos.SetPropertyError("BaseBPromedio", this.MensajesUsuario.ObtenerMensajeFuncional("AD091", topeBaseReguladoraB.ToString()));
                    // Subsidy B is overwritten with the average and then validated, which
                    // recomputes the total before the total itself is checked.
                    detalle.DatosEconomicos.SubsidioBaseB = detalle.DatosEconomicos.BaseBPromedio;
                    detalle_datoseconomicos_ValidarPropertyChanged("SubsidioBaseB");
                    detalle_datoseconomicos_ValidarPropertyChanged("TotalBRDiaria");
                    break;
                case @"SubsidioBaseA":
                    detalle.DatosEconomicos.SetPropertyError(@"SubsidioBaseA", "");
                    if (!Detalle.DatosEconomicos.SubsidioBaseA.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError("SubsidioBaseA", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "Base Reguladora A"));
                    // Subsidy A may not exceed base A (AD146). The check only runs when both
                    // values are present.
                    if (detalle.DatosEconomicos.SubsidioBaseA.HasValue && detalle.DatosEconomicos.BaseReguladoraA.HasValue && detalle.DatosEconomicos.SubsidioBaseA.Value > detalle.DatosEconomicos.BaseReguladoraA.Value)
                        detalle.DatosEconomicos.SetPropertyError("SubsidioBaseA", this.MensajesUsuario.ObtenerMensajeFuncional("AD146"));
                    // The total is the sum of both subsidies, with an empty one counted as 0. For
                    // example, 100.00 + 20.00 gives 120.00. This case does not validate the total
                    // or derive Subsidio75; the cases that set a subsidy call "TotalBRDiaria"
                    // afterwards for that.
                    Detalle.DatosEconomicos.TotalBRDiaria = Math.Round(((detalle.DatosEconomicos.SubsidioBaseA == null) ? 0 : Convert.ToDouble(detalle.DatosEconomicos.SubsidioBaseA)) + ((detalle.DatosEconomicos.SubsidioBaseB == null) ? 0 : Convert.ToDouble(detalle.DatosEconomicos.SubsidioBaseB)), 2, MidpointRounding.AwayFromZero);
                    break;
                case @"SubsidioBaseB":
                    detalle.DatosEconomicos.SetPropertyError(@"SubsidioBaseB", "");
                    if (!Detalle.DatosEconomicos.SubsidioBaseB.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError("SubsidioBaseB", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "Base Reguladora B"));
                    // Subsidy B may not exceed the average of base B (AD050).
                    if (detalle.DatosEconomicos.SubsidioBaseB.HasValue && detalle.DatosEconomicos.BaseBPromedio.HasValue && detalle.DatosEconomicos.SubsidioBaseB.Value > detalle.DatosEconomicos.BaseBPromedio.Value)
                        detalle.DatosEconomicos.SetPropertyError("SubsidioBaseB", this.MensajesUsuario.ObtenerMensajeFuncional("AD050"));
                    Detalle.DatosEconomicos.TotalBRDiaria = Math.Round(((detalle.DatosEconomicos.SubsidioBaseA == null) ? 0 : Convert.ToDouble(detalle.DatosEconomicos.SubsidioBaseA)) + ((detalle.DatosEconomicos.SubsidioBaseB == null) ? 0 : Convert.ToDouble(detalle.DatosEconomicos.SubsidioBaseB)), 2, MidpointRounding.AwayFromZero);
                    break;
                case @"TotalBRDiaria":
                    detalle.DatosEconomicos.SetPropertyError(@"TotalBRDiaria", "");
                    if (!Detalle.DatosEconomicos.TotalBRDiaria.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError("TotalBRDiaria", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "Total B.R. diaria"));
                    // There are two ceilings: the monthly limit over 30, and the sum of the two
                    // subsidies rounded to two decimals.
                    double? maxTotalBRDiaria = Math.Round(((param.LimiteMensual ?? 0) / 30), 2, MidpointRounding.AwayFromZero);
                    double topeTotalBRDiaria = 0;
                    if (detalle.DatosEconomicos.SubsidioBaseA.HasValue)
                        topeTotalBRDiaria = detalle.DatosEconomicos.SubsidioBaseA.Value;
                    if (detalle.DatosEconomicos.SubsidioBaseB.HasValue)
                        topeTotalBRDiaria = topeTotalBRDiaria + detalle.DatosEconomicos.SubsidioBaseB.Value;
                    topeTotalBRDiaria = Math.Round(topeTotalBRDiaria, 2, MidpointRounding.AwayFromZero);
                    // Exceeding either ceiling gets AD094. For example, subsidies of 100.00 and
                    // 20.00 with a cap of 100.00 fail the second ceiling for any total above
                    // 100.00. The sum goes into the message as "N2" and the cap with default
                    // formatting.
                    if (detalle.DatosEconomicos.TotalBRDiaria.HasValue && ((detalle.DatosEconomicos.TotalBRDiaria > topeTotalBRDiaria) || (detalle.DatosEconomicos.TotalBRDiaria > maxTotalBRDiaria)))
                        detalle.DatosEconomicos.SetPropertyError("TotalBRDiaria", this.MensajesUsuario.ObtenerMensajeFuncional("AD094", topeTotalBRDiaria.ToString("N2"), maxTotalBRDiaria.ToString()));
                    // An empty total leaves Subsidio75 at its previous value.
                    if (detalle.DatosEconomicos.TotalBRDiaria.HasValue)
                    {
                        // Seventy-five percent is computed as a double and converted to decimal
                        // before rounding half away from zero. For example, 133.33 gives 99.9975
                        // and then 100.00.
                        var subsidto75 = Convert.ToDecimal((detalle.DatosEconomicos.TotalBRDiaria.Value * 75) / 100);
                        detalle.DatosEconomicos.Subsidio75 = Convert.ToDouble(Math.Round(subsidto75, 2, MidpointRounding.AwayFromZero));
                    }
                    break;
                // TotalBaseAB and Subsidio75 are only checked as required; their values are
                // derived in other cases.
                case @"TotalBaseAB":
                    detalle.DatosEconomicos.SetPropertyError(@"TotalBaseAB", "");
                    if (!Detalle.DatosEconomicos.TotalBaseAB.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError(@"TotalBaseAB", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "Total B1+B2"));
                    break;
                case @"Subsidio75":
                    detalle.DatosEconomicos.SetPropertyError(@"Subsidio75", "");
                    if (!Detalle.DatosEconomicos.Subsidio75.HasValue)
                        Detalle.DatosEconomicos.SetPropertyError("Subsidio75", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "Subsidio 75"));
                    break;
            }
            // After every call, including nested recursive ones and unmatched names, the whole
            // DatosEconomicos section is re-checked at detail level. A single edit can therefore
            // trigger this check several times.
            this.detalle_ValidarPropertyChanged(@"DatosEconomicos");

        }

        /// <summary>
        /// Re-validates one DatosFirma property. Text fields fail the required check when they are
        /// null or empty. Every call ends with the detail-level check for the DatosFirma section.
        /// </summary>
        public void detalle_datosfirma_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case @"Nombre":
                    detalle.DatosFirma.SetPropertyError(@"Nombre", null);
                    if (string.IsNullOrEmpty(detalle.DatosFirma.Nombre))
                        Detalle.DatosFirma.SetPropertyError("Nombre", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Nombre y Apellidos"));
                    break;
                case @"EnCalidad":
                    detalle.DatosFirma.SetPropertyError(@"EnCalidad", null);
                    if (string.IsNullOrEmpty(detalle.DatosFirma.EnCalidad))
                        Detalle.DatosFirma.SetPropertyError("EnCalidad", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "En Calidad"));
                    break;
                case @"LugarExpedicion":
                    detalle.DatosFirma.SetPropertyError(@"LugarExpedicion", null);
                    if (string.IsNullOrEmpty(detalle.DatosFirma.LugarExpedicion))
                        Detalle.DatosFirma.SetPropertyError("LugarExpedicion", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Lugar de Expedición"));
                    break;
                case "FechaExpedicion":
                    detalle.DatosFirma.SetPropertyError("FechaExpedicion", "");
                    if (!detalle.DatosFirma.FechaExpedicion.HasValue)
                        Detalle.DatosFirma.SetPropertyError("FechaExpedicion", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Expedición"));

                    // The expedition date may not be later than the current local date and time.
                    if (detalle.DatosFirma.FechaExpedicion.HasValue && detalle.DatosFirma.FechaExpedicion.Value > DateTime.Now)
                        detalle.DatosFirma.SetPropertyError("FechaExpedicion", this.MensajesUsuario.ObtenerMensajeFuncional("AD153"));

                    // The expedition date also may not be earlier than the accident's FechaBaja.
                    // This reuses AD153 and is only checked when both dates are present.
                    if (detalle.DatosFirma.FechaExpedicion.HasValue && detalle.DatosAccidente.FechaBaja.HasValue && detalle.DatosFirma.FechaExpedicion.Value < detalle.DatosAccidente.FechaBaja.Value)
                        detalle.DatosFirma.SetPropertyError("FechaExpedicion", this.MensajesUsuario.ObtenerMensajeFuncional("AD153"));
                    break;
                // Errors for the entity are set on the nested object's Codigo rather than on
                // DatosFirma. When Entidad is null, nothing is cleared or checked.
                case @"Entidad":
                    if (Detalle.DatosFirma.Entidad != null)
                        Detalle.DatosFirma.Entidad.SetPropertyError("Codigo", null);
                    // A code with no description means the lookup in the entity handler did not
                    // fill one in, which gets AD058.
                    if (Detalle.DatosFirma.Entidad != null && !string.IsNullOrEmpty(Detalle.DatosFirma.Entidad.Codigo) && string.IsNullOrEmpty(Detalle.DatosFirma.Entidad.Descripcion))
                    {
                        Detalle.DatosFirma.Entidad.SetPropertyError("Codigo", this.MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    // An empty code is required to be filled only when the company is not
                    // AutoAseguradora.
                    if (!detalle.DatosEmpresa.AutoAseguradora && detalle.DatosFirma.Entidad != null && string.IsNullOrEmpty(detalle.DatosFirma.Entidad.Codigo))
                        detalle.DatosFirma.Entidad.SetPropertyError("Codigo", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Entidad"));
                    break;
                case @"NumExpediente":
                    detalle.DatosFirma.SetPropertyError(@"NumExpediente", "");
                    // The expedient number is required only for AutoAseguradora companies, which
                    // is the opposite of the entity rule above.
                    if (detalle.DatosEmpresa.AutoAseguradora && string.IsNullOrEmpty(detalle.DatosFirma.NumExpediente))
                        detalle.DatosFirma.SetPropertyError("NumExpediente", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El número de Expediente"));
                    break;
            }
            this.detalle_ValidarPropertyChanged(@"DatosFirma");
            
        }

        /// <summary>
        /// Handles changes on the signature entity and reacts only to Codigo. Every call, including
        /// for other property names, ends by re-running the "Entidad" check on DatosFirma, so AD058
        /// and the required error match the new code and description.
        /// </summary>
        public void detalle_datosfirma_entidad_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail entidad = null;
            switch (propertyName)
            {
                case @"Codigo":
                    // Clearing the description keeps an earlier description from pairing with an
                    // empty code.
                    if (string.IsNullOrEmpty(Detalle.DatosFirma.Entidad.Codigo))
                    {
                        Detalle.DatosFirma.Entidad.Descripcion = string.Empty;//Se limpia la descripción
                    }
                    else
                    {
                        // The description is looked up with the typed code, the entity's decoded
                        // type and the current time as FechaModificacion.
                        entidad = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey() { Codigo = Detalle.DatosFirma.Entidad.Codigo, Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosFirma.Entidad.Tipo), FechaModificacion = DateTime.Now });
                        if (entidad != null)
                        {
                            // For AutoAseguradora companies the found description is not copied.
                            // If the description is empty, the "Entidad" check then reports AD058
                            // for the code.
                            if(!Detalle.DatosEmpresa.AutoAseguradora)
                                Detalle.DatosFirma.Entidad.Descripcion = entidad.Descripcion;
                        }
                        else
                        {
                            // An unresolved code replaces the whole entity with an empty MUTUAS
                            // one, which drops the typed code.
                            Detalle.DatosFirma.Entidad = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUTUAS);
                            // The handler is attached to each object separately, so the
                            // replacement must be subscribed again; otherwise later code edits on
                            // it would not be looked up. Its code is empty afterwards, so a
                            // non-AutoAseguradora company gets the required error.
                            Detalle.DatosFirma.Entidad.ValidarPropertyChanged += detalle_datosfirma_entidad_ValidarPropertyChanged;
                        }
                    }
                    break;
                default:
                    break;
            }
            this.detalle_datosfirma_ValidarPropertyChanged(@"Entidad");
        }

        /// <summary>
        /// Requires Detalle to be set, because its key is read here before the try block of the
        /// overload.
        /// </summary>
        protected override void EditarExecute()
        {
            EditarExecute(Detalle.ClaveAccidente); //Se edita pasandole la clave que ha obtenido en el search           
        }

        /// <summary>
        /// Reloads the report for the key and rebuilds the screen state. The UI is disabled first,
        /// and this method re-enables it only in Edicion state. Any exception from loading, the
        /// check helpers or validation goes to HandleException.
        /// </summary>
        private void EditarExecute(ParteAccidenteKey clave)
        {

            try
            {
                this.UIEnabled = false;
              
                // Detalle is replaced with the stored report, so every step below works on the
                // freshly loaded instance.
                Detalle = parteAccidenteBusiness.Obtener(clave);

                #region Gestión del check de Lugar del accidente
                // Maps the stored place code to a radio check: "1" work place, "3" travel during
                // the working day, "4" in itinere, "2" other. Null or any other value falls back
                // to the work place.
                switch (Detalle.DatosLugar.Lugar)
                {
                    case "1":
                        PonerCheckLugarALugarTrabajo();
                        break;
                    case "3":
                        PonerCheckLugarADesplazamientoJornada();
                        break;
                    case "4":
                        PonerCheckLugarAInItinere();
                        break;
                    case "2":
                        PonerCheckLugarAOtro();
                        break;
                    default:
                        PonerCheckLugarALugarTrabajo();
                        break;
                }

                #endregion

                #region Gestión del check de Centro de trabajo
                // "0" selects the centre as belonging to the company and "1" as not belonging.
                // Null or any other value falls back to belonging.
                switch (Detalle.DatosLugar.PerteneceEmpresa)
                {
                    case "0":
                        PonerCentroTrabajoAPertecene();
                        break;
                    case "1":
                        PonerCentroTrabajoANoPertecene();
                        break;
                    default:
                        PonerCentroTrabajoAPertecene();
                        break;
                }
                #endregion

                //Ponemos el detalle en un clone porque tenemos que mirar posteriormente para salir y el back
                detalleClone = ParteAccidenteDetail.Clonar(Detalle);
                // Only Edicion re-enables the UI. A report in REMESADO state stays editable but
                // first shows the AD063 notice.
                if (UIState == UIState.Edicion)
                {
                    this.UIEnabled = true;
                    if ((Detalle.DatosCabecera != null) && (Detalle.DatosCabecera.EstadoParte == "REMESADO"))
                        this.ShowInfoMessageBox(this.MensajesUsuario.ObtenerMensajeFuncional("AD063"));
                }

                //Metodo para desbloqueo de controles segun la lgica de negocio y configurar la visibilidad de los botones
                HabilitarDeshabilitarControler();
                // Runs after UIEnabled has been set, so the control logic sees the final enabled
                // state.
                MostrarOcultarControler();

                //Realiza la validación de los campos
                ValidacionInicial();
            }
            catch (Exception ex)
            {
                // The action name and method name are passed as message parameters for D0001. If
                // loading fails, UIEnabled stays false.
                string[] param = { "Editar", "DetalleParteAccidenteViewModel.EditarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", param);
            }
        }
        #endregion
    }
}
