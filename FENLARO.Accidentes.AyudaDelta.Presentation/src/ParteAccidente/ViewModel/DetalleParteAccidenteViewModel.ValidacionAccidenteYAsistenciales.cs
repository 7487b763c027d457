/*
 * Looks up descriptions for coded fields of an accident report and validates its accident, care
 * and economic sections, writing each problem onto the owning object with SetPropertyError and a
 * text from MensajesUsuario. The code-lookup handlers subscribe to a code object's
 * ValidarPropertyChanged. When Codigo changes, they fetch the description through
 * CodigoDescripcionBusiness and then hand off to the section-level validator. That validator in
 * turn notifies detalle_ValidarPropertyChanged. All methods read and write the shared
 * Detalle/detalle graph, and the economic checks also read limits from param. Whenever a handler
 * swaps in a fresh code object, it must subscribe itself to that object again, or later edits go
 * unvalidated.
 */
namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    using System;

    using Fenlaro.Comun.Delta.MVVM.ViewModel;

    using Entities;
    using Business;

    using Accidentes.AyudaDelta.Entities.CodigoDescripcion;
    using Accidentes.AyudaDelta.Entities.ParteAccidente;
    using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
    using Accidentes.AyudaDelta.Entities.Parametros;
    using ViewModel;
    using System.Windows;



    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region Metodos
        /// <summary>
        /// Runs when a property of the causing-agent code object changes; only a Codigo change
        /// triggers a lookup. An empty code clears the description. A code with a match copies in
        /// its description. A code with no match is dropped by swapping in a blank AGENTES object.
        /// </summary>
        public void detalle_datosAccidente_CodAgenteCausante_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail res = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteCausante.Codigo))
                    {
                       Detalle.DatosAccidente.CodAgenteCausante.Descripcion = String.Empty;
                    }
                    else
                    {
                        // The lookup key combines the typed code, its catalogue type decoded
                        // through EnumMapper and the current time as FechaModificacion.
                        CodigoDescripcionKey key = new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosAccidente.CodAgenteCausante.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAccidente.CodAgenteCausante.Tipo),
                            FechaModificacion = System.DateTime.Now
                        };
                        // A null result means the business layer found no description for this
                        // code and type, and that is the only case that discards the user's entry.
                        res = CodigoDescripcionBusiness.ObtenerDescripcion(key);
                        if (res != null)
                        {
                            Detalle.DatosAccidente.CodAgenteCausante.Descripcion = res.Descripcion;
                        }
                        else
                        {
                            // This replaces the object instead of clearing its fields, so the
                            // handler is attached again to the new instance.
                            Detalle.DatosAccidente.CodAgenteCausante = new CodigoDescripcionDetail(TiposCodigoDescripcion.AGENTES);
                            Detalle.DatosAccidente.CodAgenteCausante.ValidarPropertyChanged += detalle_datosAccidente_CodAgenteCausante_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            // This runs for every property name, not just Codigo, so the accident section is
            // revalidated after any change to this code object.
            detalle_datosAccidente_ValidarPropertyChanged("CodAgenteCausante");
        }

        /// <summary>
        /// Same lookup flow as the causing-agent handler, applied to the physical-activity code and
        /// falling back to a blank ACTFISICA object.
        /// </summary>
        public void detalle_datosAccidente_CodActFisica_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail res = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosAccidente.CodActFisica.Codigo))
                    {
                        Detalle.DatosAccidente.CodActFisica.Descripcion = String.Empty;
                    }
                    else
                    {
                        CodigoDescripcionKey key = new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosAccidente.CodActFisica.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAccidente.CodActFisica.Tipo),
                            FechaModificacion = System.DateTime.Now
                        };
                        res = CodigoDescripcionBusiness.ObtenerDescripcion(key);
                        if (res != null)
                        {
                            Detalle.DatosAccidente.CodActFisica.Descripcion = res.Descripcion;
                        }
                        else
                        {
                            // The replacement takes the place of the user's unknown code, and
                            // re-subscribing keeps later edits on the new object flowing through
                            // this handler.
                            Detalle.DatosAccidente.CodActFisica = new CodigoDescripcionDetail(TiposCodigoDescripcion.ACTFISICA);
                            Detalle.DatosAccidente.CodActFisica.ValidarPropertyChanged += detalle_datosAccidente_CodActFisica_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            detalle_datosAccidente_ValidarPropertyChanged("CodActFisica");
        }

        /// <summary>
        /// Same lookup flow again, for the place-type code, falling back to a blank TPLUGAR object
        /// when no description is found.
        /// </summary>
        public void detalle_datosAccidente_CodTipoLugar_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail res = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosAccidente.CodTipoLugar.Codigo))
                    {
                        Detalle.DatosAccidente.CodTipoLugar.Descripcion = String.Empty;
                    }
                    else
                    {
                        CodigoDescripcionKey key = new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosAccidente.CodTipoLugar.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAccidente.CodTipoLugar.Tipo),
                            FechaModificacion = System.DateTime.Now
                        };
                        res = CodigoDescripcionBusiness.ObtenerDescripcion(key);
                        if (res != null)
                        {
                            Detalle.DatosAccidente.CodTipoLugar.Descripcion = res.Descripcion;
                        }
                        else
                        {
                            Detalle.DatosAccidente.CodTipoLugar = new CodigoDescripcionDetail(TiposCodigoDescripcion.TPLUGAR);
                            Detalle.DatosAccidente.CodTipoLugar.ValidarPropertyChanged += detalle_datosAccidente_CodTipoLugar_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            detalle_datosAccidente_ValidarPropertyChanged("CodTipoLugar");
        }

        /// <summary>
        /// Checks the accident date against the current time, the worker's hire date and a range
        /// that depends on the report header type. Every check writes to the same FechaAccidente
        /// error key, in the order shown.
        /// </summary>
        public void validar_datosAccidente_FechaAccidente()
        {
            // Resetting first means a corrected date loses a message it no longer deserves before
            // the rules are applied again.
            Detalle.DatosAccidente.SetPropertyError("FechaAccidente", null);
            // The comparison uses the full current time, so a date-only value for today passes and
            // any later day fails with AD070.
            if (detalle.DatosAccidente.FechaAccidente != null && detalle.DatosAccidente.FechaAccidente > DateTime.Now)
                Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD070"));

            // Runs only when both dates are present, so a worker without a hire date skips this
            // rule.
            if (detalle.DatosAccidente.FechaAccidente != null && detalle.DatosTrabajador.FechaIngreso != null && detalle.DatosAccidente.FechaAccidente < detalle.DatosTrabajador.FechaIngreso)
                Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD120"));

            // For header type "1" the date must fall on or after 1 January 2003 and on or before
            // FechaBaja. If FechaBaja is null, the lifted comparison is false and only the lower
            // bound applies.
            if (!String.IsNullOrEmpty(detalle.DatosCabecera.Tipo) && detalle.DatosCabecera.Tipo == "1" && detalle.DatosAccidente.FechaAccidente != null && (detalle.DatosAccidente.FechaAccidente < new DateTime(2003, 1, 1) || detalle.DatosAccidente.FechaAccidente > detalle.DatosAccidente.FechaBaja))
                Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD131"));

            // For header type "2" the lower bound slides to 55 years before now and the upper
            // bound is exclusive. For example, with FechaBaja on 10 March, an accident on 10 March
            // passes under type "1" but fails here.
            if (!String.IsNullOrEmpty(detalle.DatosCabecera.Tipo) && detalle.DatosCabecera.Tipo == "2" && detalle.DatosAccidente.FechaAccidente != null && (detalle.DatosAccidente.FechaAccidente < DateTime.Now.AddYears(-55) || detalle.DatosAccidente.FechaAccidente >= detalle.DatosAccidente.FechaBaja))
                Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD131"));
        }

        #region datosAsistenciales
        /// <summary>
        /// Validates one field of the care section by name, then reports the section as changed to
        /// the detail-level validator. Unknown names skip straight to that report.
        /// </summary>
        public void detalle_datosAsistenciales_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "Lesion":
                    Detalle.DatosAsistenciales.Lesion.SetPropertyError("Codigo", null);
                    if (Detalle.DatosAsistenciales.Lesion == null || String.IsNullOrEmpty(Detalle.DatosAsistenciales.Lesion.Codigo))
                    {
                        // A missing lesion code gets the generic required-field message D0015,
                        // labelled with the field's display name.
                        Detalle.DatosAsistenciales.Lesion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Descripción de la Lesión"));
                    }
                    // A code that is filled in but has no description is flagged with AD058
                    // instead of the required-field message.
                    if (Detalle.DatosAsistenciales.Lesion != null && !String.IsNullOrEmpty(Detalle.DatosAsistenciales.Lesion.Codigo) && String.IsNullOrEmpty(Detalle.DatosAsistenciales.Lesion.Descripcion))
                    {
                        detalle.DatosAsistenciales.Lesion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    
                    // The grade rule below depends on the lesion code, so the grade is revalidated
                    // too. That nested call also reaches detalle_ValidarPropertyChanged, so a
                    // Lesion change notifies the detail level twice.
                    detalle_datosAsistenciales_ValidarPropertyChanged("GradoLesion");
                    break;
                case "GradoLesion":
                    Detalle.DatosAsistenciales.SetPropertyError("GradoLesion", null);
                    if (String.IsNullOrEmpty(Detalle.DatosAsistenciales.GradoLesion))
                        Detalle.DatosAsistenciales.SetPropertyError("GradoLesion", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Grado de la Lesión"));
                    // Beyond being required, the grade "4" is rejected with AD129 when the lesion
                    // code is "082"; every other combination passes this rule.
                    if (!string.IsNullOrEmpty(detalle.DatosAsistenciales.GradoLesion) && detalle.DatosAsistenciales.GradoLesion == "4" && detalle.DatosAsistenciales.Lesion != null && detalle.DatosAsistenciales.Lesion.Codigo == "082")
                        detalle.DatosAsistenciales.SetPropertyError("GradoLesion", MensajesUsuario.ObtenerMensajeFuncional("AD129"));
                    break;
                case "ParteCuerpo":
                    Detalle.DatosAsistenciales.ParteCuerpo.SetPropertyError("Codigo", null);
                    // Same two-step rule as the lesion: D0015 when the code is missing, AD058 when
                    // a code has no description.
                    if (Detalle.DatosAsistenciales.ParteCuerpo == null || String.IsNullOrEmpty(Detalle.DatosAsistenciales.ParteCuerpo.Codigo))
                    {
                        Detalle.DatosAsistenciales.ParteCuerpo.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Parte del Cuerpo"));
                    }
                    if (Detalle.DatosAsistenciales.ParteCuerpo != null && !String.IsNullOrEmpty(Detalle.DatosAsistenciales.ParteCuerpo.Codigo) && String.IsNullOrEmpty(Detalle.DatosAsistenciales.ParteCuerpo.Descripcion))
                    {
                        detalle.DatosAsistenciales.ParteCuerpo.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;
                case "TipoAsistencia":
                    Detalle.DatosAsistenciales.SetPropertyError("TipoAsistencia", null);
                    if (String.IsNullOrEmpty(Detalle.DatosAsistenciales.TipoAsistencia))
                        Detalle.DatosAsistenciales.SetPropertyError("TipoAsistencia", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Tipo de Asistencia"));
                    break;
                case "Hospitalizado":
                    // Whenever Hospitalizado is not true, whether null or false, the
                    // hospitalisation place is blanked. Nothing is validated here.
                    if ((detalle.DatosAsistenciales.Hospitalizado.HasValue && !detalle.DatosAsistenciales.Hospitalizado.Value) || !detalle.DatosAsistenciales.Hospitalizado.HasValue) detalle.DatosAsistenciales.LugarHospitalizacion = string.Empty;
                    break;
            }
            detalle_ValidarPropertyChanged("DatosAsistenciales");
        }

        /// <summary>
        /// Lookup handler for the body-part code, following the same pattern as the
        /// accident-section handlers. It falls back to a blank PRTCUERPO object and finishes by
        /// validating ParteCuerpo.
        /// </summary>
        public void detalle_datosAsistenciales_parteCuerpo_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail res = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosAsistenciales.ParteCuerpo.Codigo))
                    {
                        Detalle.DatosAsistenciales.ParteCuerpo.Descripcion = String.Empty;
                    }
                    else
                    {
                        CodigoDescripcionKey key = new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosAsistenciales.ParteCuerpo.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAsistenciales.ParteCuerpo.Tipo),
                            FechaModificacion = System.DateTime.Now
                        };
                        res = CodigoDescripcionBusiness.ObtenerDescripcion(key);
                        if (res != null)
                        {
                            Detalle.DatosAsistenciales.ParteCuerpo.Descripcion = res.Descripcion;
                        }
                        else
                        {
                            Detalle.DatosAsistenciales.ParteCuerpo = new CodigoDescripcionDetail(TiposCodigoDescripcion.PRTCUERPO);
                            Detalle.DatosAsistenciales.ParteCuerpo.ValidarPropertyChanged += detalle_datosAsistenciales_parteCuerpo_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            // The validator then checks whichever instance is current, so after a failed lookup it
            // sees the replacement object rather than the code that was typed.
            detalle_datosAsistenciales_ValidarPropertyChanged("ParteCuerpo");
        }

        /// <summary>
        /// Lookup handler for the lesion code. It falls back to a blank DESCLESION object. Its
        /// final call lands in the Lesion case, which also revalidates GradoLesion.
        /// </summary>
        public void detalle_datosAsistenciales_lesion_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail res = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosAsistenciales.Lesion.Codigo))
                    {
                        Detalle.DatosAsistenciales.Lesion.Descripcion = String.Empty;
                    }
                    else
                    {
                        CodigoDescripcionKey key = new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosAsistenciales.Lesion.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAsistenciales.Lesion.Tipo),
                            FechaModificacion = System.DateTime.Now
                        };
                        res = CodigoDescripcionBusiness.ObtenerDescripcion(key);
                        if (res != null)
                        {
                            Detalle.DatosAsistenciales.Lesion.Descripcion = res.Descripcion;
                        }
                        else
                        {
                            Detalle.DatosAsistenciales.Lesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.DESCLESION);
                            Detalle.DatosAsistenciales.Lesion.ValidarPropertyChanged += detalle_datosAsistenciales_lesion_ValidarPropertyChanged;
                        }
                    }
                    break;
            }
            detalle_datosAsistenciales_ValidarPropertyChanged("Lesion");
        }

        /// <summary>
        /// Checks the economic fields as entered, without recalculating any of them. Each field
        /// first has its message reset, then gets a required-field check and, for some, a range
        /// check against another field or against the daily limit derived from param.LimiteMensual.
        /// </summary>
        public void ValidacionSinCalculos_DatosEconomicos()
        {
            // These resets use an empty string, whereas the other validators in this class pass
            // null.
            Detalle.DatosEconomicos.SetPropertyError("BaseAMensualAnterior", "");
            detalle.DatosEconomicos.SetPropertyError("DiasCotizados", "");
            detalle.DatosEconomicos.SetPropertyError("BaseReguladoraA", "");
            detalle.DatosEconomicos.SetPropertyError("BaseBHorasExtra", "");
            detalle.DatosEconomicos.SetPropertyError("BaseBOtrosConceptos", "");
            detalle.DatosEconomicos.SetPropertyError("BaseBPromedio", "");
            detalle.DatosEconomicos.SetPropertyError("SubsidioBaseA", "");
            detalle.DatosEconomicos.SetPropertyError("SubsidioBaseB", "");
            detalle.DatosEconomicos.SetPropertyError("TotalBRDiaria", "");
            detalle.DatosEconomicos.SetPropertyError("TotalBaseAB", "");
            detalle.DatosEconomicos.SetPropertyError("Subsidio75", "");
            if (Detalle.DatosEconomicos.BaseAMensualAnterior == null) Detalle.DatosEconomicos.SetPropertyError("BaseAMensualAnterior", MensajesUsuario.ObtenerMensajeFuncional("D0015", "En el Mes Anterior"));
            // The range check runs only when a value exists, and it accepts 1 to 92 inclusive; 0
            // or 93 gives AD068.
            if (Detalle.DatosEconomicos.DiasCotizados == null) Detalle.DatosEconomicos.SetPropertyError("DiasCotizados", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Días Cotizados"));
            else if (detalle.DatosEconomicos.DiasCotizados != null && (detalle.DatosEconomicos.DiasCotizados < 1 || detalle.DatosEconomicos.DiasCotizados > 92)) detalle.DatosEconomicos.SetPropertyError("DiasCotizados", MensajesUsuario.ObtenerMensajeFuncional("AD068"));
            if (Detalle.DatosEconomicos.BaseReguladoraA == null) Detalle.DatosEconomicos.SetPropertyError("BaseReguladoraA", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Base Reguladora A"));

            // The daily limit is the monthly limit divided by 30 and rounded half away from zero
            // to two decimals. For example, 4000 gives 133.33. A null LimiteMensual gives 0, so
            // any positive base then fails AD147.
            double minimo = Math.Round((param.LimiteMensual ?? 0) / 30, 2, MidpointRounding.AwayFromZero);
            // When BaseReguladoraA is null the lifted comparison is false, so only the required
            // message from above remains.
            if (detalle.DatosEconomicos.BaseReguladoraA > minimo) detalle.DatosEconomicos.SetPropertyError("BaseReguladoraA", MensajesUsuario.ObtenerMensajeFuncional("AD147"));
            if (Detalle.DatosEconomicos.BaseBHorasExtra == null) Detalle.DatosEconomicos.SetPropertyError("BaseBHorasExtra", MensajesUsuario.ObtenerMensajeFuncional("D0015", "B.1 por horas extras"));
            if (Detalle.DatosEconomicos.BaseBOtrosConceptos == null) Detalle.DatosEconomicos.SetPropertyError("BaseBOtrosConceptos", MensajesUsuario.ObtenerMensajeFuncional("D0015", "B.2 por otros conceptos"));
            // This is computed exactly like minimo, so Base B's ceiling matches Base A's.
            double promedioB1 = Math.Round((param.LimiteMensual ?? 0) / 30, 2, MidpointRounding.AwayFromZero);
            if (Detalle.DatosEconomicos.BaseBPromedio == null) Detalle.DatosEconomicos.SetPropertyError("BaseBPromedio", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Promedio diario Base B"));
            // The accepted range is 0 through the limit inclusive. The limit is passed into AD091
            // through the default ToString, so its formatting follows the current culture.
            if (detalle.DatosEconomicos.BaseBPromedio != null && (detalle.DatosEconomicos.BaseBPromedio.Value > promedioB1 || detalle.DatosEconomicos.BaseBPromedio.Value < 0)) detalle.DatosEconomicos.SetPropertyError("BaseBPromedio", MensajesUsuario.ObtenerMensajeFuncional("AD091", promedioB1.ToString()));
            if (Detalle.DatosEconomicos.SubsidioBaseA == null) Detalle.DatosEconomicos.SetPropertyError("SubsidioBaseA", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Base Reguladora A"));
            // The Base A subsidy may not exceed Base Reguladora A; the check is skipped unless
            // both values are present.
            if (Detalle.DatosEconomicos.SubsidioBaseA != null && detalle.DatosEconomicos.BaseReguladoraA != null && detalle.DatosEconomicos.SubsidioBaseA.Value > detalle.DatosEconomicos.BaseReguladoraA.Value) Detalle.DatosEconomicos.SetPropertyError("SubsidioBaseA", MensajesUsuario.ObtenerMensajeFuncional("AD146"));
            if (Detalle.DatosEconomicos.SubsidioBaseB == null) Detalle.DatosEconomicos.SetPropertyError("SubsidioBaseB", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Base Reguladora B"));
            // The Base B subsidy is likewise capped by the Base B daily average, and AD050 is
            // shown when it goes over.
            if (Detalle.DatosEconomicos.SubsidioBaseB != null && detalle.DatosEconomicos.BaseBPromedio != null && detalle.DatosEconomicos.SubsidioBaseB.Value > detalle.DatosEconomicos.BaseBPromedio.Value) Detalle.DatosEconomicos.SetPropertyError("SubsidioBaseB", MensajesUsuario.ObtenerMensajeFuncional("AD050"));
            if (Detalle.DatosEconomicos.TotalBRDiaria == null) Detalle.DatosEconomicos.SetPropertyError("TotalBRDiaria", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Total B.R. diaria"));
            // The total must stay within both the A plus B sum and the same daily limit as above.
            // A missing part counts as 0. For example, A = 50.125 and B = 30 round to 80.13, so
            // 80.14 is rejected with AD094.
            double SumaMayor = Math.Round((param.LimiteMensual ?? 0) / 30, 2, MidpointRounding.AwayFromZero);
            double suma = 0;
            if (detalle.DatosEconomicos.BaseReguladoraA != null) suma = (double)detalle.DatosEconomicos.BaseReguladoraA;
            if (detalle.DatosEconomicos.BaseBPromedio != null) suma += (double)detalle.DatosEconomicos.BaseBPromedio;
            suma = Math.Round(suma, 2, MidpointRounding.AwayFromZero);
            if (detalle.DatosEconomicos.TotalBRDiaria != null && (detalle.DatosEconomicos.TotalBRDiaria.Value > suma || detalle.DatosEconomicos.TotalBRDiaria.Value > SumaMayor)) detalle.DatosEconomicos.SetPropertyError("TotalBRDiaria", MensajesUsuario.ObtenerMensajeFuncional("AD094", suma.ToString("N2"), SumaMayor.ToString()));
            // These last two totals are only checked for presence; no range applies to them here.
            if (Detalle.DatosEconomicos.TotalBaseAB == null) Detalle.DatosEconomicos.SetPropertyError("TotalBaseAB", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Total B1+B2"));
            if (Detalle.DatosEconomicos.Subsidio75 == null) Detalle.DatosEconomicos.SetPropertyError("Subsidio75", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Subsidio 75"));
        }
        #endregion
        #endregion
    }
}
