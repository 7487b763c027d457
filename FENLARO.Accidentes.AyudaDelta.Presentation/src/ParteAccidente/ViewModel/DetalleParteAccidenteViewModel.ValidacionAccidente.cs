/*
 * Validation for the accident-data part of an accident-report detail, plus lookups that fill
 * descriptions for its coded fields. The main method receives a property name, runs that
 * property's checks and records any error message with SetPropertyError. It then re-runs checks on
 * other sections, and on other properties of its own, that depend on the changed value. Each code
 * field has its own handler: it looks up the entered code's description, swaps in an empty object
 * when the code is not found, and then hands back to the main method so the code field's error is
 * recomputed. Every path ends by revalidating the whole DatosAccidente section.
 */
using System;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Business;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Comun.WPF.Extensions;
using System.Windows.Controls;
using System.Windows.Threading;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    /// <summary>
    /// DetalleParteAccidenteViewModel es la clase hija del que contendrá la información, las propiedades y los comandos
    /// necesarios para la gestión de la apertura del detalle de parte de accidente, en una nueva ventana.
    /// </summary>
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region Validaciones de datos de accidente
        /// <summary>
        /// Metodo que hace las validaciones para datosAccidente
        /// </summary>
        /// <param name="propertyName"></param>
        public void detalle_datosAccidente_ValidarPropertyChanged(string propertyName)
        {
            // Dispatches on the property name raised by DatosAccidente or by one of the handlers
            // below. A name with no case falls straight through to the section revalidation after
            // the switch.
            switch (propertyName)
            {
                // The checks in this case run in order. Each failing check calls SetPropertyError
                // again for FechaAccidente, so when several fail, the one placed last decides the
                // message that is passed last.
                case "FechaAccidente":
                    //Validaciones de Fecha de accidente
                    detalle.DatosAccidente.SetPropertyError("FechaAccidente", null);

                    // Missing date gives the generic required-field message D0015, with the field
                    // label as its argument.
                    if (!detalle.DatosAccidente.FechaAccidente.HasValue)
                        detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Accidente"));

                    // These branches for Situacion "1" to "4" with Tipo "1" repeat the
                    // missing-date check with the same message. Any other Situacion or Tipo value
                    // skips them.
                    if (!string.IsNullOrEmpty(Detalle.DatosTrabajador.Situacion))
                    {
                        if (Detalle.DatosTrabajador.Situacion == "3" || Detalle.DatosTrabajador.Situacion == "4")
                        {
                            if (!string.IsNullOrEmpty(Detalle.DatosCabecera.Tipo))
                            {
                                if (Detalle.DatosCabecera.Tipo == "1")
                                {
                                    if (!Detalle.DatosAccidente.FechaAccidente.HasValue)
                                        Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Accidente"));
                                }
                            }
                        }
                        else if (Detalle.DatosTrabajador.Situacion == "1" || Detalle.DatosTrabajador.Situacion == "2")
                        {
                            if (!string.IsNullOrEmpty(Detalle.DatosCabecera.Tipo))
                            {
                                if (Detalle.DatosCabecera.Tipo == "1")
                                {
                                    if (!Detalle.DatosAccidente.FechaAccidente.HasValue)
                                        Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Accidente"));
                                }
                            }
                        }

                    }


                    // Dates compare against DateTime.Now including the time of day, so a date and
                    // time later than this moment is rejected with AD070.
                    if (detalle.DatosAccidente.FechaAccidente.HasValue && detalle.DatosAccidente.FechaAccidente.Value > DateTime.Now)
                        Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD070"));

                    // && binds tighter than ?:, so this reads as (both dates present) ? accident <
                    // ingreso : false. If either date is missing, the check is skipped. Example:
                    // ingreso on day 10 and accident on day 9 gives AD120.
                    if (detalle.DatosAccidente.FechaAccidente.HasValue && detalle.DatosTrabajador.FechaIngreso.HasValue ? detalle.DatosAccidente.FechaAccidente.Value < detalle.DatosTrabajador.FechaIngreso.Value : false)
                        Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD120"));

                    // For Tipo "1", the nested ternary reads as follows. With no accident date,
                    // there is no error. An accident date before the fixed cutoff is always an
                    // error. An accident date on or after the cutoff is an error only when a
                    // FechaBaja exists and the accident is strictly later than it. Example: baja
                    // on day 5 and accident on day 6 gives AD131. The same day passes.
                    if (!string.IsNullOrEmpty(detalle.DatosCabecera.Tipo) && detalle.DatosCabecera.Tipo == "1")
                        if (detalle.DatosAccidente.FechaAccidente.HasValue ? detalle.DatosAccidente.FechaAccidente.Value.Date >= new DateTime(2003, 1, 1).Date ? detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaAccidente.Value > detalle.DatosAccidente.FechaBaja.Value : false : true : false)
                            Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD131"));


                    // For Tipo "2", the same shape applies, but the floor is a rolling date 55
                    // years before today, and the baja comparison is >=. An accident on the same
                    // day as the baja is rejected with AD202 here, unlike under Tipo "1". Example:
                    // an accident 60 years ago fails whatever the baja.
                    if (!string.IsNullOrEmpty(detalle.DatosCabecera.Tipo) && detalle.DatosCabecera.Tipo == "2")
                        if (detalle.DatosAccidente.FechaAccidente.HasValue ? detalle.DatosAccidente.FechaAccidente.Value.Date >= DateTime.Now.AddYears(-55).Date ? detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaAccidente.Value >= detalle.DatosAccidente.FechaBaja.Value : false : true : false)
                            Detalle.DatosAccidente.SetPropertyError("FechaAccidente", MensajesUsuario.ObtenerMensajeFuncional("AD202"));

                    #region Validación de los datos que dependen de esta fecha
                    //Valida datos de trabajador.
                    detalle_datosTrabajador_ValidarPropertyChanged("FechaNacimiento");
                    //Valida fecha de accidente con respecto a la fecha de ingreso en trabajador.
                    validar_DatosTrabajador_FechaIngreso();
                    //Valida regimen para fecha de accidente.
                    validar_DatosTrabajador_RegimenSS_CON_Fecha_Accidente();
                    #endregion

                    // The dependent revalidations above run after all of this property's own
                    // checks, so they see the accident date's final state.
                    break;

                // As with FechaAccidente, the checks below run in order, and the last failing one
                // sets the message last.
                case "FechaBaja":
                    //Validaciones de Fecha de baja
                    Detalle.DatosAccidente.SetPropertyError("FechaBaja", null);

                    // Required-field check. The Situacion/Tipo "2" branches below can only
                    // re-issue the same D0015 message.
                    if (!detalle.DatosAccidente.FechaBaja.HasValue)
                        detalle.DatosAccidente.SetPropertyError("FechaBaja", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Baja"));

                    if (!string.IsNullOrEmpty(Detalle.DatosTrabajador.Situacion))
                    {
                        if (Detalle.DatosTrabajador.Situacion == "3" || Detalle.DatosTrabajador.Situacion == "4")
                        {

                            if (!string.IsNullOrEmpty(Detalle.DatosCabecera.Tipo))
                            {
                                if (Detalle.DatosCabecera.Tipo == "2")
                                {
                                    if (!Detalle.DatosAccidente.FechaBaja.HasValue)
                                        Detalle.DatosAccidente.SetPropertyError("FechaBaja", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Baja"));
                                }
                            }
                        }
                        else if (Detalle.DatosTrabajador.Situacion == "1" || Detalle.DatosTrabajador.Situacion == "2")
                        {
                            if (!string.IsNullOrEmpty(Detalle.DatosCabecera.Tipo))
                            {
                                if (Detalle.DatosCabecera.Tipo == "2")
                                {
                                    if (!Detalle.DatosAccidente.FechaBaja.HasValue)
                                        Detalle.DatosAccidente.SetPropertyError("FechaBaja", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Baja"));
                                }
                            }
                        }
                    }

                    // The leave date must lie between the fixed cutoff and the current moment.
                    // Either bound failing gives the single message AD072.
                    if (detalle.DatosAccidente.FechaBaja.HasValue && (detalle.DatosAccidente.FechaBaja.Value > DateTime.Now || detalle.DatosAccidente.FechaBaja.Value < new DateTime(2003, 1, 1)))
                        Detalle.DatosAccidente.SetPropertyError("FechaBaja", MensajesUsuario.ObtenerMensajeFuncional("AD072"));

                    #region Validación de los datos que dependen de esta fecha
                    //Valida campos dependientes de esta.
                    detalle_datosTrabajador_ValidarPropertyChanged("FechaIngreso");
                    // Re-entering this method for FechaAccidente is how the accident-versus-baja
                    // rules (AD131, AD202) get rechecked after the baja changes. The
                    // FechaAccidente case never calls back into FechaBaja, so this recursion stops
                    // after one level.
                    detalle_datosAccidente_ValidarPropertyChanged("FechaAccidente");
                    // Validators in other sections whose rules depend on the leave date are re-run
                    // next. Each is given the property name it would receive from its own section.
                    detalle_datosfirma_ValidarPropertyChanged("FechaExpedicion");
                    detalle_datosTrabajador_CNAE_ValidarPropertyChanged("Codigo");
                    detalle_datosTrabajador_CNO_ValidarPropertyChanged("Codigo");
                    detalle_datosEmpresas_CNAE_ValidarPropertyChanged("Codigo");
                    #endregion

                    break;
                // HoraDia uses an empty string rather than null to reset its error before
                // checking.
                case "HoraDia":
                    //Validaciones Hora del dia
                    detalle.DatosAccidente.SetPropertyError("HoraDia", "");

                    // A missing hour gets the required message. The else-if only sees a present
                    // value, which must fall within 1 to 24 inclusive. Example: 0 or 25 gives
                    // AD076, while 24 passes.
                    if (!detalle.DatosAccidente.HoraDia.HasValue)
                    {
                        Detalle.DatosAccidente.SetPropertyError("HoraDia", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Hora Día"));
                    }
                    else if (detalle.DatosAccidente.HoraDia.HasValue && (detalle.DatosAccidente.HoraDia.Value < 1 || detalle.DatosAccidente.HoraDia.Value > 24))
                        detalle.DatosAccidente.SetPropertyError("HoraDia", MensajesUsuario.ObtenerMensajeFuncional("AD076"));
                    break;

                // HoraTrabajo is a string. Besides the required check, this case may clear the
                // value instead of reporting an error, depending on DatosLugar.Lugar.
                case "HoraTrabajo":
                    //Validaciones Hora de Trabajo
                    Detalle.DatosAccidente.SetPropertyError("HoraTrabajo", "");

                    // Null and empty are treated alike. An empty string is normalized to null
                    // before the required error is set.
                    if (string.IsNullOrEmpty(detalle.DatosAccidente.HoraTrabajo))
                    {
                        Detalle.DatosAccidente.HoraTrabajo = null;
                        Detalle.DatosAccidente.SetPropertyError("HoraTrabajo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Hora Trabajo"));
                    }
                    else if (Detalle.DatosLugar.Lugar == "4" && Detalle.DatosAccidente.HoraTrabajo != "0" && Detalle.DatosAccidente.HoraTrabajo != "99")
                    {
                        // With Lugar "4", only the values "0" and "99" are kept. Any other entry
                        // is cleared to null without an error message.
                        Detalle.DatosAccidente.HoraTrabajo = null;
                    }
                    else if (Detalle.DatosLugar.Lugar != "4" && (Detalle.DatosAccidente.HoraTrabajo == "0" || Detalle.DatosAccidente.HoraTrabajo == "99"))
                    {
                        // The reverse rule applies: when Lugar is anything other than "4", "0" and
                        // "99" are not allowed and are cleared silently. Example: Lugar "1" with
                        // "99" gives null, while Lugar "1" with "3" is kept.
                        Detalle.DatosAccidente.HoraTrabajo = null;
                    }
                    break;


                // TrabajoHabitual is required only when Lugar is not "4". With Lugar "4", any
                // value is discarded.
                case "TrabajoHabitual":
                    //Validaciones Trabajo Habitual
                    Detalle.DatosAccidente.SetPropertyError("TrabajoHabitual", "");

                    // Because of the && condition, a missing value with Lugar "4" skips this
                    // branch and lands in the else-if below, which sets null again rather than
                    // raising the required error.
                    if (!Detalle.DatosAccidente.TrabajoHabitual.HasValue && Detalle.DatosLugar.Lugar != "4")
                    {
                        Detalle.DatosAccidente.SetPropertyError("TrabajoHabitual", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Trabajo Habitual"));
                    }
                    else if (Detalle.DatosLugar.Lugar == "4")
                    {
                        Detalle.DatosAccidente.TrabajoHabitual = null;
                    }
                    break;

                // Free-text fields such as this one are only checked for being non-empty.
                case "DesAccidente":
                    //Validaciones Descripción Accidente
                    detalle.DatosAccidente.SetPropertyError("DesAccidente", null);
                    if (string.IsNullOrEmpty(detalle.DatosAccidente.DesAccidente))
                        Detalle.DatosAccidente.SetPropertyError("DesAccidente", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Descripción del Accidente"));
                    break;
                case "TipoLugar":
                    //Validaciones Tipo lugar
                    detalle.DatosAccidente.SetPropertyError("TipoLugar", null);
                    if (string.IsNullOrEmpty(detalle.DatosAccidente.TipoLugar))
                        Detalle.DatosAccidente.SetPropertyError("TipoLugar", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Tipo de Lugar"));
                    break;
                // Each Cod* case checks two things in sequence: a code is required, and a
                // non-empty code must have a non-empty description. A code whose lookup found no
                // description is flagged with AD058.
                case "CodTipoLugar":
                    //Validaciones Codigo Tipo lugar
                    Detalle.DatosAccidente.CodTipoLugar.SetPropertyError("Codigo", null);
                    // The null test guards the Codigo read on this line. Both tests lead to the
                    // same required message.
                    if (Detalle.DatosAccidente.CodTipoLugar == null || string.IsNullOrEmpty(Detalle.DatosAccidente.CodTipoLugar.Codigo))
                    {
                        Detalle.DatosAccidente.CodTipoLugar.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Tipo de Lugar"));
                    }
                    // Description is filled by the matching *_ValidarPropertyChanged handler in
                    // this class through the code-description lookup. An empty description beside
                    // a code therefore means that lookup did not supply one.
                    if (Detalle.DatosAccidente.CodTipoLugar != null && !string.IsNullOrEmpty(Detalle.DatosAccidente.CodTipoLugar.Codigo) && string.IsNullOrEmpty(Detalle.DatosAccidente.CodTipoLugar.Descripcion))
                    {
                        Detalle.DatosAccidente.CodTipoLugar.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }

                    break;
                case "TipoTrabajo":
                    //Validaciones Tipo Trabajo
                    detalle.DatosAccidente.SetPropertyError("TipoTrabajo", null);
                    if (string.IsNullOrEmpty(detalle.DatosAccidente.TipoTrabajo))
                        Detalle.DatosAccidente.SetPropertyError("TipoTrabajo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Tipo de Trabajo"));
                    break;
                // Same two-step pattern as CodTipoLugar: required code first, then AD058 when a
                // code has no description.
                case "CodTipoTrabajo":
                    //Validaciones Codigo Tipo Trabajo
                    Detalle.DatosAccidente.CodTipoTrabajo.SetPropertyError("Codigo", null);
                    if (Detalle.DatosAccidente.CodTipoTrabajo == null || string.IsNullOrEmpty(Detalle.DatosAccidente.CodTipoTrabajo.Codigo))
                    {
                        Detalle.DatosAccidente.CodTipoTrabajo.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Tipo de Trabajo"));
                    }
                    if (Detalle.DatosAccidente.CodTipoTrabajo != null && !string.IsNullOrEmpty(Detalle.DatosAccidente.CodTipoTrabajo.Codigo) && string.IsNullOrEmpty(Detalle.DatosAccidente.CodTipoTrabajo.Descripcion))
                    {
                        Detalle.DatosAccidente.CodTipoTrabajo.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;
                case "ActFisica":
                    //Validaciones Actividad Fisica
                    detalle.DatosAccidente.SetPropertyError("ActFisica", null);
                    if (string.IsNullOrEmpty(detalle.DatosAccidente.ActFisica))
                        Detalle.DatosAccidente.SetPropertyError("ActFisica", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Actividad Física"));
                    break;
                // Same two-step code/description rule, applied to the physical-activity code
                // object.
                case "CodActFisica":
                    //Validaciones Codigo Actividad Fisica
                    Detalle.DatosAccidente.CodActFisica.SetPropertyError("Codigo", null);
                    if (Detalle.DatosAccidente.CodActFisica == null || string.IsNullOrEmpty(Detalle.DatosAccidente.CodActFisica.Codigo))
                    {
                        Detalle.DatosAccidente.CodActFisica.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Actividad Física"));
                    }
                    if (Detalle.DatosAccidente.CodActFisica != null && !string.IsNullOrEmpty(Detalle.DatosAccidente.CodActFisica.Codigo) && string.IsNullOrEmpty(Detalle.DatosAccidente.CodActFisica.Descripcion))
                    {
                        Detalle.DatosAccidente.CodActFisica.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;
                // Runs at the end of detalle_datosAccidente_CodAccDes_ValidarPropertyChanged,
                // after its lookup has either filled Descripcion or replaced the object with an
                // empty one. The empty replacement then fails the required-code check here.
                case "CodAccDes":
                    //Validaciones Codigo Tipo Hecho
                    Detalle.DatosAccidente.CodAccDes.SetPropertyError("Codigo", null);
                    if (Detalle.DatosAccidente.CodAccDes == null || string.IsNullOrEmpty(Detalle.DatosAccidente.CodAccDes.Codigo))
                    {
                        Detalle.DatosAccidente.CodAccDes.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Tipo Hecho"));
                    }
                    if (Detalle.DatosAccidente.CodAccDes != null && !string.IsNullOrEmpty(Detalle.DatosAccidente.CodAccDes.Codigo) && string.IsNullOrEmpty(Detalle.DatosAccidente.CodAccDes.Descripcion))
                    {
                        Detalle.DatosAccidente.CodAccDes.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;
                // Validated after the AF code handler's lookup. The same required/AD058 pair
                // applies.
                case "CodAgenteMaterialAF":
                    //Validaciones Codigo Agente Material AF
                    Detalle.DatosAccidente.CodAgenteMaterialAF.SetPropertyError("Codigo", null);
                    if (Detalle.DatosAccidente.CodAgenteMaterialAF == null || string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteMaterialAF.Codigo))
                    {
                        Detalle.DatosAccidente.CodAgenteMaterialAF.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Agente Material A.F."));
                    }
                    if (Detalle.DatosAccidente.CodAgenteMaterialAF != null && !string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteMaterialAF.Codigo) && string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteMaterialAF.Descripcion))
                    {
                        Detalle.DatosAccidente.CodAgenteMaterialAF.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;
                case "Desviacion":
                    //Validaciones Desviacion
                    detalle.DatosAccidente.SetPropertyError("Desviacion", null);
                    if (string.IsNullOrEmpty(detalle.DatosAccidente.Desviacion))
                        Detalle.DatosAccidente.SetPropertyError("Desviacion", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Desviacion"));
                    break;
                // Validated after the Desv code handler's lookup. The same required/AD058 pair
                // applies.
                case "CodAgenteMaterialDesv":
                    //Validaciones Codigo Agente Material Desv
                    Detalle.DatosAccidente.CodAgenteMaterialDesv.SetPropertyError("Codigo", null);
                    if (Detalle.DatosAccidente.CodAgenteMaterialDesv == null || string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo))
                    {
                        Detalle.DatosAccidente.CodAgenteMaterialDesv.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Agente Material Desv."));
                    }
                    if (Detalle.DatosAccidente.CodAgenteMaterialDesv != null && !string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo) && string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteMaterialDesv.Descripcion))
                    {
                        Detalle.DatosAccidente.CodAgenteMaterialDesv.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;
                case "FormaLesion":
                    //Validaciones Forma Lesion
                    detalle.DatosAccidente.SetPropertyError("FormaLesion", null);
                    if (string.IsNullOrEmpty(detalle.DatosAccidente.FormaLesion))
                        Detalle.DatosAccidente.SetPropertyError("FormaLesion", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Forma de Lesión"));
                    break;
                // Validated after the form-of-injury handler's lookup. The same required/AD058
                // pair applies.
                case "CodFormaLesion":
                    //Validaciones Codigo Forma Lesion
                    Detalle.DatosAccidente.CodFormaLesion.SetPropertyError("Codigo", null);
                    if (Detalle.DatosAccidente.CodFormaLesion == null || string.IsNullOrEmpty(Detalle.DatosAccidente.CodFormaLesion.Codigo))
                    {
                        Detalle.DatosAccidente.CodFormaLesion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Forma de Lesión"));
                    }
                    if (Detalle.DatosAccidente.CodFormaLesion != null && !string.IsNullOrEmpty(Detalle.DatosAccidente.CodFormaLesion.Codigo) && string.IsNullOrEmpty(Detalle.DatosAccidente.CodFormaLesion.Descripcion))
                    {
                        Detalle.DatosAccidente.CodFormaLesion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;
                case "AgenteCausante":
                    //Validaciones Agente Causante
                    detalle.DatosAccidente.SetPropertyError("AgenteCausante", null);
                    if (string.IsNullOrEmpty(detalle.DatosAccidente.AgenteCausante))
                        Detalle.DatosAccidente.SetPropertyError("AgenteCausante", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Agente Causante"));
                    break;
                // Same required/AD058 pair for the causing-agent code object.
                case "CodAgenteCausante":
                    //Validaciones Codigo Agente Causante
                    Detalle.DatosAccidente.CodAgenteCausante.SetPropertyError("Codigo", null);
                    if (Detalle.DatosAccidente.CodAgenteCausante == null || string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteCausante.Codigo))
                    {
                        Detalle.DatosAccidente.CodAgenteCausante.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Agente Causante"));
                    }
                    if (Detalle.DatosAccidente.CodAgenteCausante != null && !string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteCausante.Codigo) && string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteCausante.Descripcion))
                    {
                        Detalle.DatosAccidente.CodAgenteCausante.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;
                // Testigos produces no error of its own. It either clears the witness details or
                // delegates to the DatosTestigos case.
                case "Testigos":
                    //Validaciones Testigos
                    if (!Detalle.DatosAccidente.Testigos.HasValue || !Detalle.DatosAccidente.Testigos.Value)
                    {
                        // When Testigos is null or false, the witness text is emptied so no
                        // details remain for a report without witnesses.
                        Detalle.DatosAccidente.DatosTestigos = string.Empty;
                    }
                    else
                    {
                        // When Testigos is true, the witness details are re-checked. That case
                        // does not recurse back here, and its nested call also performs the
                        // section revalidation at the end.
                        detalle_datosAccidente_ValidarPropertyChanged("DatosTestigos");
                    }
                    break;
                // Witness details are required only when Testigos is explicitly true. A null or
                // false Testigos leaves the field without error.
                case "DatosTestigos":
                    //Validaciones Datos Testigos
                    Detalle.DatosAccidente.SetPropertyError("DatosTestigos", "");
                    if (Detalle.DatosAccidente.Testigos.HasValue && Detalle.DatosAccidente.Testigos.Value && string.IsNullOrEmpty(Detalle.DatosAccidente.DatosTestigos))
                    {
                        Detalle.DatosAccidente.SetPropertyError("DatosTestigos", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Datos Testigos"));
                    }

                    break;
            }

            // Runs after every case, including for names with no case. Nested calls such as the
            // FechaBaja to FechaAccidente call run it too, so one change can trigger it more than
            // once.
            detalle_ValidarPropertyChanged("DatosAccidente");
        }

        /// <summary>
        /// Metodo que hace las validaciones para datos de codigo accidente
        /// </summary>
        /// <param name="propertyName"></param>
        public void detalle_datosAccidente_CodAccDes_ValidarPropertyChanged(string propertyName)
        {
            // Holds the lookup result. It stays null when the code is empty or when the property
            // name is not "Codigo".
            CodigoDescripcionDetail codigoDescripcion = null;

            switch (propertyName)
            {
                case "Codigo":
                    // Only a change to Codigo triggers a lookup. Clearing the code also clears the
                    // description, so the AD058 rule cannot fire on stale text.
                    if (string.IsNullOrEmpty(Detalle.DatosAccidente.CodAccDes.Codigo))
                    {
                        Detalle.DatosAccidente.CodAccDes.Descripcion = string.Empty;
                    }
                    else
                    {
                        // The lookup key combines the entered code, the object's Tipo decoded
                        // through EnumMapper, and the current time as FechaModificacion.
                        codigoDescripcion = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = Detalle.DatosAccidente.CodAccDes.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAccidente.CodAccDes.Tipo),
                            FechaModificacion = DateTime.Now
                        });

                        // A non-null result copies its description into the existing object. A
                        // null result means the code was not found.
                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosAccidente.CodAccDes.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // When the code is not found, the whole object is replaced with a new
                            // empty one, which drops the entered code and description together.
                            // The type given to the constructor decides the Tipo used by later
                            // lookups.
                            Detalle.DatosAccidente.CodAccDes = new CodigoDescripcionDetail(TiposCodigoDescripcion.DESVIACION);
                            // The replacement instance has no subscribers, so this handler is
                            // attached again. Without it, later edits to the new object would skip
                            // the lookup and validation.
                            Detalle.DatosAccidente.CodAccDes.ValidarPropertyChanged += detalle_datosAccidente_CodAccDes_ValidarPropertyChanged;

                        }
                    }
                    break;
            }

            // Hands control to the main validator with this field's case name. That recomputes the
            // required/AD058 error for whichever object is now in place and then revalidates the
            // section.
            detalle_datosAccidente_ValidarPropertyChanged("CodAccDes");
        }

        /// <summary>
        /// Metodo que hace las validaciones para codigo tipo trabajo
        /// </summary>
        /// <param name="propertyName"></param>
        public void detalle_datosAccidente_CodTipoTrabajo_ValidarPropertyChanged(string propertyName)
        {
            // Same lookup-and-validate flow as the CodAccDes handler, applied to CodTipoTrabajo.
            CodigoDescripcionDetail codigoDescripcion = null;

            switch (propertyName)
            {
                case "Codigo":
                    // An empty code clears the description, so the later AD058 check has no
                    // leftover text to consider.
                    if (string.IsNullOrEmpty(Detalle.DatosAccidente.CodTipoTrabajo.Codigo))
                    {
                        Detalle.DatosAccidente.CodTipoTrabajo.Descripcion = string.Empty;
                    }
                    else
                    {
                        // The lookup key uses this object's own Tipo, decoded by EnumMapper, and
                        // the current time.
                        codigoDescripcion = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = Detalle.DatosAccidente.CodTipoTrabajo.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAccidente.CodTipoTrabajo.Tipo),
                            FechaModificacion = DateTime.Now
                        });

                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosAccidente.CodTipoTrabajo.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // An unknown code replaces the object with an empty one of the type
                            // given in the constructor. The CodTipoTrabajo case then reports the
                            // required-code error.
                            Detalle.DatosAccidente.CodTipoTrabajo = new CodigoDescripcionDetail(TiposCodigoDescripcion.TPTRABAJO);
                            // Subscribes this handler on the new instance so future code edits
                            // still trigger the lookup.
                            Detalle.DatosAccidente.CodTipoTrabajo.ValidarPropertyChanged += detalle_datosAccidente_CodTipoTrabajo_ValidarPropertyChanged;
                        }
                    }
                    break;
            }

            // Re-runs the CodTipoTrabajo checks against the object that now holds the result.
            detalle_datosAccidente_ValidarPropertyChanged("CodTipoTrabajo");
        }

        /// <summary>
        /// Metodo que hace las validaciones para codigo forma de lesion
        /// </summary>
        /// <param name="propertyName"></param>
        public void detalle_datosAccidente_CodFormaLesion_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;

            switch (propertyName)
            {
                case "Codigo":
                    // The form-of-injury code follows the same flow: an empty code clears the
                    // description, and any other code is looked up.
                    if (string.IsNullOrEmpty(Detalle.DatosAccidente.CodFormaLesion.Codigo))
                    {
                        Detalle.DatosAccidente.CodFormaLesion.Descripcion = string.Empty;
                    }
                    else
                    {
                        codigoDescripcion = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = Detalle.DatosAccidente.CodFormaLesion.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAccidente.CodFormaLesion.Tipo),
                            FechaModificacion = DateTime.Now
                        });

                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosAccidente.CodFormaLesion.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // Not found: the object is replaced by an empty one built with the
                            // constructor's type, and the handler below is re-attached to it.
                            Detalle.DatosAccidente.CodFormaLesion = new CodigoDescripcionDetail(TiposCodigoDescripcion.FRCONTACTO);
                            Detalle.DatosAccidente.CodFormaLesion.ValidarPropertyChanged += detalle_datosAccidente_CodFormaLesion_ValidarPropertyChanged;

                        }
                    }
                    break;
            }

            // Re-runs the CodFormaLesion checks after the lookup has updated or replaced the
            // object.
            detalle_datosAccidente_ValidarPropertyChanged("CodFormaLesion");
        }

        /// <summary>
        /// Metodo que hace las validaciones para codigo agente material desviacion
        /// </summary>
        /// <param name="propertyName"></param>
        public void detalle_datosAccidente_CodAgenteMaterialDesv_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;

            switch (propertyName)
            {
                case "Codigo":
                    // Same flow as the other code handlers, for the deviation material-agent code.
                    if (string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo))
                    {
                        Detalle.DatosAccidente.CodAgenteMaterialDesv.Descripcion = string.Empty;
                    }
                    else
                    {
                        codigoDescripcion = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = Detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAccidente.CodAgenteMaterialDesv.Tipo),
                            FechaModificacion = DateTime.Now
                        });

                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosAccidente.CodAgenteMaterialDesv.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // An unknown code gives a new empty object with the type named in the
                            // constructor. The handler is then re-attached so later edits are
                            // still looked up.
                            Detalle.DatosAccidente.CodAgenteMaterialDesv = new CodigoDescripcionDetail(TiposCodigoDescripcion.AGENTES);
                            Detalle.DatosAccidente.CodAgenteMaterialDesv.ValidarPropertyChanged += detalle_datosAccidente_CodAgenteMaterialDesv_ValidarPropertyChanged;

                        }
                    }
                    break;
            }

            // Re-runs the CodAgenteMaterialDesv checks against the updated or replaced object.
            detalle_datosAccidente_ValidarPropertyChanged("CodAgenteMaterialDesv");
        }

        /// <summary>
        /// Metodo que hace las validaciones para codigo agente material actividad fisica
        /// </summary>
        /// <param name="propertyName"></param>
        public void detalle_datosAccidente_CodAgenteMaterialAF_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;

            switch (propertyName)
            {
                case "Codigo":
                    // Same flow for the physical-activity material-agent code. Its replacement
                    // uses the same constructor type as the Desv handler.
                    if (string.IsNullOrEmpty(Detalle.DatosAccidente.CodAgenteMaterialAF.Codigo))
                    {
                        Detalle.DatosAccidente.CodAgenteMaterialAF.Descripcion = string.Empty;
                    }
                    else
                    {
                        codigoDescripcion = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = Detalle.DatosAccidente.CodAgenteMaterialAF.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosAccidente.CodAgenteMaterialAF.Tipo),
                            FechaModificacion = DateTime.Now
                        });

                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosAccidente.CodAgenteMaterialAF.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // Not found: the code is discarded by swapping in an empty object. The
                            // next line re-attaches this handler to it.
                            Detalle.DatosAccidente.CodAgenteMaterialAF = new CodigoDescripcionDetail(TiposCodigoDescripcion.AGENTES);
                            Detalle.DatosAccidente.CodAgenteMaterialAF.ValidarPropertyChanged += detalle_datosAccidente_CodAgenteMaterialAF_ValidarPropertyChanged;

                        }
                    }
                    break;
            }

            // Re-runs the CodAgenteMaterialAF checks. An object replaced above now has an empty
            // code and receives the required message.
            detalle_datosAccidente_ValidarPropertyChanged("CodAgenteMaterialAF");
        }
        #endregion
    }
}
