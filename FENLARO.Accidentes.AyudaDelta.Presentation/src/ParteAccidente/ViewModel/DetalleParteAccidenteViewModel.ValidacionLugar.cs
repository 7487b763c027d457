/*
 * Validates the accident-location part of the detalle and keeps its dependent fields consistent
 * whenever one of them changes. The single method takes the name of the changed property, clears
 * that field's earlier error, applies required-field and consistency rules, and may blank fields
 * that no longer apply. Many cases call the method again with other property names, so one change
 * cascades down a chain such as Pais to Provincia to Municipio, or ProvinciaCentro to
 * MunicipioCentro and CodigoPostalCentro. Errors are attached with SetPropertyError on DatosLugar
 * or on a code object, using messages from MensajesUsuario, and every call ends by revalidating
 * DatosLugar as a whole.
 */
using System;
using System.Runtime.CompilerServices;

using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;

using Fenlaro.Comun.Delta.MVVM.ViewModel;

using Unity;
using System.IO.Compression;
using System.Windows;
using Microsoft.Win32.SafeHandles;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>    
    {
        /// <summary>
        /// Entry point for a change to one location field. A name that matches no case skips the
        /// switch and only runs the final DatosLugar check. Within this method each case calls only
        /// cases further down its own chain, so a cascade started here does not loop back to the
        /// case that began it.
        /// </summary>
        public void detalle_datosLugar_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                // Switching traffic accident on or off changes which country and street fields are
                // required, so the social security regime check and both Pais and CalleNumero are
                // rerun first.
                case "AccidenteTrafico":
                    validar_DatosTrabajador_RegimenSS();
                    detalle_datosLugar_ValidarPropertyChanged("Pais");
                    detalle_datosLugar_ValidarPropertyChanged("CalleNumero");
                    // For a non-traffic accident the country is blanked in place on the existing
                    // Pais object; this runs after the Pais check above, so that check saw the
                    // earlier value.
                    if (!detalle.DatosLugar.AccidenteTrafico)
                    {
                        Detalle.DatosLugar.Pais.Codigo = string.Empty;
                        Detalle.DatosLugar.Pais.Descripcion = string.Empty;
                    }

                    break;

                case "Pais":
                    // The old error is cleared first so that a country which is now valid keeps no
                    // message from a previous check.
                    Detalle.DatosLugar.Pais.SetPropertyError("Codigo", null);
                    // The country is required when the accident is a traffic one or when Lugar is
                    // "3" or "4"; the form A || !A && B reduces to exactly A || B. Example:
                    // AccidenteTrafico false, Lugar "3" and an empty Codigo give the D0015 error,
                    // while Lugar "1" gives none.
                    if ((Detalle.DatosLugar.Pais == null || string.IsNullOrEmpty(Detalle.DatosLugar.Pais.Codigo)) && (Detalle.DatosLugar.AccidenteTrafico || !Detalle.DatosLugar.AccidenteTrafico && (Detalle.DatosLugar.Lugar == "3" || Detalle.DatosLugar.Lugar == "4")))
                    {
                        Detalle.DatosLugar.Pais.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El País" }));
                    
                    }
                    else
                    {
                        // A code that is set but whose Descripcion is still empty gets the AD058
                        // message; the same pattern is used for every code object in this method.
                        if (Detalle.DatosLugar.Pais != null && !string.IsNullOrEmpty(Detalle.DatosLugar.Pais.Codigo) && string.IsNullOrEmpty(Detalle.DatosLugar.Pais.Descripcion))
                        {
                            Detalle.DatosLugar.Pais.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                          
                        }
                    }
                    // Province and municipality rules both depend on the country, so both are
                    // rechecked; the Provincia case also rechecks Municipio on its own.
                    detalle_datosLugar_ValidarPropertyChanged("Provincia");
                    detalle_datosLugar_ValidarPropertyChanged("Municipio"); //se recalcula
                    break;

                case "Provincia":
                    Detalle.DatosLugar.Provincia.SetPropertyError("Codigo",null);
                    //If Nacionalidad is not Spain, clear provincia (there are new nationalities that are not included in provincia list)
                    if (detalle.DatosLugar.Pais != null && !string.IsNullOrEmpty(Detalle.DatosLugar.Pais.Codigo) && Detalle.DatosLugar.Pais.Codigo != NacionalidadEspañola && detalle.DatosLugar.Provincia != null && !string.IsNullOrEmpty(detalle.DatosLugar.Provincia.Codigo))
                    {
                        detalle.DatosLugar.Provincia.Codigo = string.Empty;
                        detalle.DatosLugar.Provincia.Descripcion = string.Empty;
                    }

                    // This runs after the non-Spain clearing above, so a province that was just
                    // blanked raises no AD058 error.
                    if (Detalle.DatosLugar.Provincia != null && !String.IsNullOrEmpty(Detalle.DatosLugar.Provincia.Codigo) && string.IsNullOrEmpty(Detalle.DatosLugar.Provincia.Descripcion))
                    {
                        Detalle.DatosLugar.Provincia.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }

                    // The province is required only when the country code equals
                    // NacionalidadEspañola, and then under the same traffic-or-Lugar "3"/"4"
                    // condition used for Pais.
                    if (detalle.DatosLugar.Pais != null && detalle.DatosLugar.Pais.Codigo == NacionalidadEspañola && (detalle.DatosLugar.Provincia == null || string.IsNullOrEmpty(detalle.DatosLugar.Provincia.Codigo)) && (detalle.DatosLugar.AccidenteTrafico || !detalle.DatosLugar.AccidenteTrafico && (detalle.DatosLugar.Lugar == "3" || detalle.DatosLugar.Lugar == "4")))
                    {
                        Detalle.DatosLugar.Provincia.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "La Provincia" }));
                    }
                    if (!string.IsNullOrEmpty(Detalle.DatosLugar.Provincia.Descripcion))
                    {
                        // Once a province has a description, the municipality is kept only if it
                        // is valid, non-empty and its first two characters equal the province
                        // code. Example: Provincia "28" keeps Municipio "28079" but clears
                        // "08019". Only the code is blanked here.
                        if (!(Detalle.DatosLugar.Municipio.IsValid && !string.IsNullOrEmpty(Detalle.DatosLugar.Municipio.Codigo)) || !Detalle.DatosLugar.Provincia.Codigo.Equals(Detalle.DatosLugar.Municipio.Codigo.Substring(0, 2)))
                        {
                            Detalle.DatosLugar.Municipio.Codigo = string.Empty;
                        }
                    }
                    // Municipio is rechecked because its code may have just been blanked.
                    detalle_datosLugar_ValidarPropertyChanged("Municipio"); //se recalcula
                    break;

                case "Municipio":
                    Detalle.DatosLugar.Municipio.SetPropertyError("Codigo", null);
                    //If Nacionalidad is not Spain, clear municipio (there are new nationalities that are not included in municipio list)
                    if (detalle.DatosLugar.Pais != null && Detalle.DatosLugar.Pais.Codigo != NacionalidadEspañola && detalle.DatosLugar.Municipio != null && !string.IsNullOrEmpty(detalle.DatosLugar.Municipio.Codigo))
                    {
                        detalle.DatosLugar.Municipio.Codigo = string.Empty;
                        detalle.DatosLugar.Municipio.Descripcion = string.Empty;
                    }
                    // Runs after the non-Spain clearing above, so a municipality blanked there
                    // raises no AD058 error.
                    if (Detalle.DatosLugar.Municipio != null && !string.IsNullOrEmpty(Detalle.DatosLugar.Municipio.Codigo) && string.IsNullOrEmpty(Detalle.DatosLugar.Municipio.Descripcion))
                    {
                        Detalle.DatosLugar.Municipio.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    // Same requirement as Provincia, but the missing-municipality error is skipped
                    // when the province code is "99"; a null Provincia still raises it.
                    if (detalle.DatosLugar.Pais != null && detalle.DatosLugar.Pais.Codigo == NacionalidadEspañola && (detalle.DatosLugar.Municipio == null || string.IsNullOrEmpty(detalle.DatosLugar.Municipio.Codigo)) && (detalle.DatosLugar.AccidenteTrafico || !detalle.DatosLugar.AccidenteTrafico && (detalle.DatosLugar.Lugar == "3" || detalle.DatosLugar.Lugar == "4")))
                    {
                        if(detalle.DatosLugar.Provincia == null || (detalle.DatosLugar.Provincia != null && detalle.DatosLugar.Provincia.Codigo != "99"))
                            Detalle.DatosLugar.Municipio.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Municipio" }));
                    }

                    break;

                case "Lugar":
                    // Lugar feeds the "3"/"4" condition used by Pais and CalleNumero and is also
                    // used by the usual-work and working-hour checks, so all of those are rerun
                    // here.
                    detalle_datosLugar_ValidarPropertyChanged("Pais");
                    detalle_datosAccidente_ValidarPropertyChanged("TrabajoHabitual");
                    detalle_datosAccidente_ValidarPropertyChanged("HoraTrabajo");
                    // The view model raises HoraTrabajo itself so that bindings re-read that value
                    // after its check has run.
                    RaisePropertyChanged("HoraTrabajo");
                    detalle_datosLugar_ValidarPropertyChanged("CalleNumero");
                    validar_DatosTrabajador_RegimenSS_CON_Fecha_Accidente();
                    break;

                case "CalleNumero":
                    // Street data applies under the same traffic-or-Lugar "3"/"4" condition as the
                    // country; when it applies, the shared street, public road and other-place
                    // check runs.
                    if (Detalle.DatosLugar.AccidenteTrafico || !Detalle.DatosLugar.AccidenteTrafico && (Detalle.DatosLugar.Lugar == "3" || Detalle.DatosLugar.Lugar == "4"))
                    {
                        validar_DatosLugar_Calle_Via_Otro();
                    }
                    else
                    {
                        // Otherwise the three fields are blanked and their errors removed, so no
                        // message stays on fields that no longer apply.
                        Detalle.DatosLugar.CalleNumero = string.Empty;
                        Detalle.DatosLugar.OtroLugar = string.Empty;
                        Detalle.DatosLugar.ViaPublica = string.Empty;
                        Detalle.DatosLugar.SetPropertyError("ViaPublica", null);
                        Detalle.DatosLugar.SetPropertyError("CalleNumero", null);
                        Detalle.DatosLugar.SetPropertyError("OtroLugar", null);
                    }
                    break;

                case "ViaPublica":
                    // ViaPublica and OtroLugar run the same street check as CalleNumero, but
                    // without first testing the traffic-or-Lugar condition.
                    validar_DatosLugar_Calle_Via_Otro();
                    break;

                case "OtroLugar":
                    validar_DatosLugar_Calle_Via_Otro();
                    break;

                case "CoincideDatosEmpresa":
                    // CoincideDatosEmpresa is a nullable bool with three outcomes: true copies the
                    // company data into the centre fields, false blanks them, and null raises a
                    // required error only while CoincideDatosLugarCentroEditable is set.
                    Detalle.DatosLugar.SetPropertyError("CoincideDatosEmpresa", "");
                    if (Detalle.DatosLugar.CoincideDatosEmpresa == true)
                    {
                        // The CCC is copied only when the company's CCC exists and is complete;
                        // otherwise the centre CCC is set to null rather than keeping an older
                        // value.
                        if (detalle.DatosEmpresa.Ccc != null && !detalle.DatosEmpresa.Ccc.EstaIncompleto())
                        {
                                // A new CCC is built from the three parts, so the centre holds its
                                // own object rather than a reference to the company's CCC.
                                detalle.DatosLugar.CccCentro = new CCC
                                {
                                    Control = detalle.DatosEmpresa.Ccc.Control,
                                    Provincia = detalle.DatosEmpresa.Ccc.Provincia,
                                    Secuencia = detalle.DatosEmpresa.Ccc.Secuencia
                                };
                        }
                        else
                        {
                            if (detalle.DatosLugar.CccCentro != null)
                            {
                                detalle.DatosLugar.CccCentro = null;
                            }
                        }
                            // The remaining fields are copied whatever the CCC outcome. Province,
                            // municipality and CNAE are written field by field into the existing
                            // centre objects, which assumes those objects are not null; a null
                            // company value leaves the centre value as it was.
                            detalle.DatosLugar.RazonSocialCentro = detalle.DatosEmpresa.RazonSocial;
                            detalle.DatosLugar.DomicilioCentro = detalle.DatosEmpresa.Domicilio;
                            if (detalle.DatosEmpresa.Provincia != null)
                            {
                                detalle.DatosLugar.ProvinciaCentro.Codigo = detalle.DatosEmpresa.Provincia.Codigo;
                                detalle.DatosLugar.ProvinciaCentro.Descripcion = detalle.DatosEmpresa.Provincia.Descripcion;
                            }

                            if (detalle.DatosEmpresa.Municipio != null)
                            {
                                detalle.DatosLugar.MunicipioCentro.Codigo = detalle.DatosEmpresa.Municipio.Codigo;
                                detalle.DatosLugar.MunicipioCentro.Descripcion = detalle.DatosEmpresa.Municipio.Descripcion;
                            }

                            detalle.DatosLugar.CodigoPostalCentro = detalle.DatosEmpresa.CodigoPostal;

                            detalle.DatosLugar.TelefonoCentro = detalle.DatosEmpresa.Telefono;

                            detalle.DatosLugar.PlantillaCentro = detalle.DatosEmpresa.Plantilla;

                            detalle.DatosLugar.DesCNAECentro = detalle.DatosEmpresa.DesCNAE;

                            if (detalle.DatosEmpresa.CodigoCNAE != null)
                            {
                                detalle.DatosLugar.CodCNAECentro.Codigo = detalle.DatosEmpresa.CodigoCNAE.Codigo;
                                detalle.DatosLugar.CodCNAECentro.Descripcion = detalle.DatosEmpresa.CodigoCNAE.Descripcion;
                            }

                        
                        // Each centre field is revalidated after copying. With
                        // CoincideDatosEmpresa true the required checks are skipped, so mainly the
                        // description, prefix, CCC and postal-code checks still apply.
                        detalle_datosLugar_ValidarPropertyChanged("CccCentro");
                        detalle_datosLugar_ValidarPropertyChanged("RazonSocialCentro");
                        detalle_datosLugar_ValidarPropertyChanged("DomicilioCentro");
                        detalle_datosLugar_ValidarPropertyChanged("ProvinciaCentro");
                        detalle_datosLugar_ValidarPropertyChanged("MunicipioCentro");
                        detalle_datosLugar_ValidarPropertyChanged("CodigoPostalCentro");
                        detalle_datosLugar_ValidarPropertyChanged("TelefonoCentro");
                        detalle_datosLugar_ValidarPropertyChanged("PlantillaCentro");
                        detalle_datosLugar_ValidarPropertyChanged("DesCNAECentro");
                        detalle_datosLugar_ValidarPropertyChanged("CNAE");
                    }
                    else if (Detalle.DatosLugar.CoincideDatosEmpresa == false)
                    {
                        // Strings are set to empty and CccCentro and PlantillaCentro to null; the
                        // revalidation below then raises a required error on each blank field,
                        // because false makes every centre field mandatory.
                        detalle.DatosLugar.CccCentro = null;
                        detalle.DatosLugar.RazonSocialCentro = "";
                        detalle.DatosLugar.DomicilioCentro = "";
                        detalle.DatosLugar.ProvinciaCentro.Codigo = "";
                        detalle.DatosLugar.ProvinciaCentro.Descripcion = "";
                        detalle.DatosLugar.MunicipioCentro.Codigo = "";
                        detalle.DatosLugar.MunicipioCentro.Descripcion = "";
                        detalle.DatosLugar.CodigoPostalCentro = "";
                        detalle.DatosLugar.TelefonoCentro = "";
                        detalle.DatosLugar.PlantillaCentro = null;
                        detalle.DatosLugar.DesCNAECentro = "";
                        detalle.DatosLugar.CodCNAECentro.Codigo = "";
                        detalle.DatosLugar.CodCNAECentro.Descripcion = "";
                        detalle_datosLugar_ValidarPropertyChanged("CccCentro");
                        detalle_datosLugar_ValidarPropertyChanged("RazonSocialCentro");
                        detalle_datosLugar_ValidarPropertyChanged("DomicilioCentro");
                        detalle_datosLugar_ValidarPropertyChanged("ProvinciaCentro");
                        detalle_datosLugar_ValidarPropertyChanged("MunicipioCentro");
                        detalle_datosLugar_ValidarPropertyChanged("CodigoPostalCentro");
                        detalle_datosLugar_ValidarPropertyChanged("TelefonoCentro");
                        detalle_datosLugar_ValidarPropertyChanged("PlantillaCentro");
                        detalle_datosLugar_ValidarPropertyChanged("DesCNAECentro");
                        detalle_datosLugar_ValidarPropertyChanged("CNAE");
                    }
                    else
                    {
                        // With no answer given, the question itself is flagged as required only
                        // while it is editable.
                        if (CoincideDatosLugarCentroEditable && !Detalle.DatosLugar.CoincideDatosEmpresa.HasValue)
                        {
                            Detalle.DatosLugar.SetPropertyError("CoincideDatosEmpresa", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "Coincide con los datos de la empresa" }));
                        }
                    }


                    break;

                    //Datos Centro
                case "CccCentro":
                    detalle.DatosLugar.SetPropertyError("CccCentro", "");
                    // The centre CCC is required only when CoincideDatosEmpresa is false, and
                    // counts as empty when all three parts are unset; a partly filled CCC passes
                    // this check and then goes through validar_DatosLugar_CCC.
                    if (detalle.DatosLugar.CoincideDatosEmpresa == false && (detalle.DatosLugar.CccCentro == null || !detalle.DatosLugar.CccCentro.Control.HasValue && !detalle.DatosLugar.CccCentro.Provincia.HasValue && !detalle.DatosLugar.CccCentro.Secuencia.HasValue))
                    {
                        detalle.DatosLugar.SetPropertyError("CccCentro", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El CCC del Centro" }));
                    }
                    validar_DatosLugar_CCC();
                    break;

                case "RazonSocialCentro":
                    detalle.DatosLugar.SetPropertyError("RazonSocialCentro", "");
                    // Here and in the other centre fields, != true makes the field required both
                    // when the answer is false and when it is still null.
                    if (detalle.DatosLugar.CoincideDatosEmpresa != true && string.IsNullOrEmpty(detalle.DatosLugar.RazonSocialCentro))
                    {
                        detalle.DatosLugar.SetPropertyError("RazonSocialCentro", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "La Razón Social del Centro" }));
                    }
                    break;

                case "DomicilioCentro":
                    detalle.DatosLugar.SetPropertyError("DomicilioCentro", "");
                    if (detalle.DatosLugar.CoincideDatosEmpresa != true && string.IsNullOrEmpty(detalle.DatosLugar.DomicilioCentro))
                    {
                        detalle.DatosLugar.SetPropertyError("DomicilioCentro", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Domicilio del Centro" }));
                    }
                    break;

                case "CodigoPostalCentro":
                    detalle.DatosLugar.SetPropertyError("CodigoPostalCentro","");
                    // Without a centre province the postal code is blanked, so a code never stays
                    // set once its province is gone.
                    if (Detalle.DatosLugar.ProvinciaCentro == null || string.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Codigo))
                    {
                        Detalle.DatosLugar.CodigoPostalCentro = "";
                    }
                    if (detalle.DatosLugar.CoincideDatosEmpresa != true && string.IsNullOrEmpty(detalle.DatosLugar.CodigoPostalCentro))
                    {
                        // A missing postal code is an error unless the centre province code is
                        // exactly "99"; an empty or null province always raises it.
                        if(Detalle.DatosLugar.ProvinciaCentro == null || string.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Codigo) || Detalle.DatosLugar.ProvinciaCentro.Codigo != "99")
                            detalle.DatosLugar.SetPropertyError("CodigoPostalCentro", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El CP del Centro" }));
                    }
                    // The format check runs after the required check, whatever that check found.
                    validar_DatosLugar_CodigoPostal();
                    break;

                case "ProvinciaCentro":
                    // ProvinciaCentro may be null here, so its error is cleared only when the
                    // object exists.
                    if (detalle.DatosLugar.ProvinciaCentro != null)
                        detalle.DatosLugar.ProvinciaCentro.SetPropertyError("Codigo","");
                    if (detalle.DatosLugar.CoincideDatosEmpresa != true && (Detalle.DatosLugar.ProvinciaCentro == null || string.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Codigo)))
                    {
                        detalle.DatosLugar.ProvinciaCentro.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "La Provincia Centro" }));
                    }
                    if (Detalle.DatosLugar.ProvinciaCentro != null && !string.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Codigo) && string.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Descripcion))
                    {
                        Detalle.DatosLugar.ProvinciaCentro.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    if (!string.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Descripcion))
                    {
                        // With a described province, the centre municipality is kept only when it
                        // is valid, non-empty and starts with the province code, as in the
                        // Provincia case above.
                        if (!(Detalle.DatosLugar.MunicipioCentro.IsValid && !string.IsNullOrEmpty(Detalle.DatosLugar.MunicipioCentro.Codigo)) || !Detalle.DatosLugar.ProvinciaCentro.Codigo.Equals(Detalle.DatosLugar.MunicipioCentro.Codigo.Substring(0, 2)))
                        {
                            Detalle.DatosLugar.MunicipioCentro.Codigo = string.Empty;
                        }
                        // The postal code is padded to five digits before its first two are
                        // compared with the province. Example: CodigoPostalCentro "8001" becomes
                        // "08001", prefix "08"; with ProvinciaCentro "08" it is kept, with "28" it
                        // is blanked. An empty code stays empty.
                        if (string.IsNullOrEmpty(Detalle.DatosLugar.CodigoPostalCentro) || !string.IsNullOrEmpty(Detalle.DatosLugar.CodigoPostalCentro) && !Detalle.DatosLugar.ProvinciaCentro.Codigo.Equals(Detalle.DatosLugar.CodigoPostalCentro.PadLeft(5,'0').Substring(0, 2)))
                        {
                            Detalle.DatosLugar.CodigoPostalCentro = string.Empty;
                        }
                    }
                    // Both dependants are rechecked after a province change because either may
                    // have just been blanked.
                    detalle_datosLugar_ValidarPropertyChanged("MunicipioCentro");
                    detalle_datosLugar_ValidarPropertyChanged("CodigoPostalCentro");
                    break;

                case "MunicipioCentro":
                    if (detalle.DatosLugar.MunicipioCentro != null)
                        detalle.DatosLugar.MunicipioCentro.SetPropertyError("Codigo","");
                    // The centre municipality is required when the company data is not reused,
                    // except when the centre province code is "99".
                    if (detalle.DatosLugar.CoincideDatosEmpresa != true && (Detalle.DatosLugar.MunicipioCentro == null || string.IsNullOrEmpty(Detalle.DatosLugar.MunicipioCentro.Codigo)))
                    {
                        if(Detalle.DatosLugar.ProvinciaCentro == null || string.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Codigo) || Detalle.DatosLugar.ProvinciaCentro.Codigo != "99")
                            detalle.DatosLugar.MunicipioCentro.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Municipio del Centro" }));
                    }
                    if (Detalle.DatosLugar.MunicipioCentro != null && !string.IsNullOrEmpty(Detalle.DatosLugar.MunicipioCentro.Codigo) && string.IsNullOrEmpty(Detalle.DatosLugar.MunicipioCentro.Descripcion))
                    {
                        Detalle.DatosLugar.MunicipioCentro.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    // Without a centre province the municipality is blanked; the checks above ran
                    // on the value before blanking.
                    if (Detalle.DatosLugar.ProvinciaCentro == null || string.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Codigo))
                    {
                        Detalle.DatosLugar.MunicipioCentro.Codigo = "";
                        Detalle.DatosLugar.MunicipioCentro.Descripcion = "";
                    }
                    break;

                case "TelefonoCentro":
                    detalle.DatosLugar.SetPropertyError("TelefonoCentro","" );
                    // The phone is required when the company data is not reused; no format is
                    // checked here.
                    if (detalle.DatosLugar.CoincideDatosEmpresa != true && string.IsNullOrEmpty(detalle.DatosLugar.TelefonoCentro))
                        detalle.DatosLugar.SetPropertyError("TelefonoCentro", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El teléfono del Centro" }));
                    break;

                case "PlantillaCentro":
                    detalle.DatosLugar.SetPropertyError("PlantillaCentro","" );
                    // PlantillaCentro is a nullable value, so emptiness is tested with HasValue
                    // rather than a string check.
                    if (detalle.DatosLugar.CoincideDatosEmpresa != true && !detalle.DatosLugar.PlantillaCentro.HasValue)
                        detalle.DatosLugar.SetPropertyError("PlantillaCentro", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "La Plantilla del Centro" }));
                    break;

                case "DesCNAECentro":
                    detalle.DatosLugar.SetPropertyError("DesCNAECentro", "");
                    if (detalle.DatosLugar.CoincideDatosEmpresa != true && string.IsNullOrEmpty(detalle.DatosLugar.DesCNAECentro))
                        detalle.DatosLugar.SetPropertyError("DesCNAECentro", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Texto de la Actividad Económica del Centro" }));
                    break;

                case "CNAE":
                    // The "CNAE" case validates CodCNAECentro, with the same required and AD058
                    // checks as the centre province.
                    if (detalle.DatosLugar.CodCNAECentro != null)
                        detalle.DatosLugar.CodCNAECentro.SetPropertyError("Codigo", "");
                    if (detalle.DatosLugar.CoincideDatosEmpresa != true && (Detalle.DatosLugar.CodCNAECentro == null || string.IsNullOrEmpty(Detalle.DatosLugar.CodCNAECentro.Codigo)))
                    {
                        detalle.DatosLugar.CodCNAECentro.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El CNAE del Centro" }));
                    }
                    if (Detalle.DatosLugar.CodCNAECentro != null && !string.IsNullOrEmpty(Detalle.DatosLugar.CodCNAECentro.Codigo) && string.IsNullOrEmpty(Detalle.DatosLugar.CodCNAECentro.Descripcion))
                    {
                        Detalle.DatosLugar.CodCNAECentro.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;

                //Otra Empresa
                case "PerteneceEmpresa":
                    // A PerteneceEmpresa value of "1" resets CoincideDatosEmpresa to unanswered
                    // and blanks every centre field. With the answer null, the != true checks then
                    // raise a required error on every blank centre field except CccCentro, whose
                    // check needs false.
                    if (detalle.DatosLugar.PerteneceEmpresa == "1")
                    {
                        //Datos Centro
                        detalle.DatosLugar.CoincideDatosEmpresa = null;

                        if (Detalle.DatosLugar.CccCentro != null)
                        {
                            detalle.DatosLugar.CccCentro = null;
                        }
                        Detalle.DatosLugar.RazonSocialCentro = "";
                        Detalle.DatosLugar.DomicilioCentro = "";
                        Detalle.DatosLugar.ProvinciaCentro.Codigo = "";
                        Detalle.DatosLugar.ProvinciaCentro.Descripcion = "";
                        Detalle.DatosLugar.MunicipioCentro.Codigo = "";
                        Detalle.DatosLugar.MunicipioCentro.Descripcion = "";
                        Detalle.DatosLugar.CodigoPostalCentro = "";
                        Detalle.DatosLugar.TelefonoCentro = "";
                        Detalle.DatosLugar.DesCNAECentro = "";
                        Detalle.DatosLugar.CodCNAECentro.Codigo = "";
                        Detalle.DatosLugar.CodCNAECentro.Descripcion = "";
                        Detalle.DatosLugar.PlantillaCentro = null; 
                        detalle_datosLugar_ValidarPropertyChanged("CccCentro");
                        detalle_datosLugar_ValidarPropertyChanged("RazonSocialCentro");
                        detalle_datosLugar_ValidarPropertyChanged("DomicilioCentro");
                        detalle_datosLugar_ValidarPropertyChanged("ProvinciaCentro");
                        detalle_datosLugar_ValidarPropertyChanged("MunicipioCentro");
                        detalle_datosLugar_ValidarPropertyChanged("CodigoPostalCentro");
                        detalle_datosLugar_ValidarPropertyChanged("TelefonoCentro");
                        detalle_datosLugar_ValidarPropertyChanged("DesCNAECentro");
                        detalle_datosLugar_ValidarPropertyChanged("CNAE");
                        detalle_datosLugar_ValidarPropertyChanged("PlantillaCentro");
                    }
                    // These three run for any PerteneceEmpresa value, since the unanswered
                    // question, CIF and company type rules all depend on it.
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    detalle_datosLugar_ValidarPropertyChanged("CIFOtraEmpresa");
                    detalle_datosLugar_ValidarPropertyChanged("PerteneceOtraEmpresa");
                    break;

                case "CIFOtraEmpresa":
                    Detalle.DatosLugar.SetPropertyError("CIFOtraEmpresa","");
                    // The CIF is required when PerteneceEmpresa is "1" and the CIF is null or has
                    // no letter, no check digit and no number; when it is "0" the CIF is dropped
                    // to null.
                    if (detalle.DatosLugar.PerteneceEmpresa == "1" && (detalle.DatosLugar.CIFOtraEmpresa == null || detalle.DatosLugar.CIFOtraEmpresa.Letra == null && detalle.DatosLugar.CIFOtraEmpresa.DigitoControl == null && string.IsNullOrEmpty(detalle.DatosLugar.CIFOtraEmpresa.Numero)))
                        Detalle.DatosLugar.SetPropertyError("CIFOtraEmpresa", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El CIF" }));
                    else if (detalle.DatosLugar.PerteneceEmpresa == "0")
                    {
                        if (Detalle.DatosLugar.CIFOtraEmpresa != null)
                        {
                            Detalle.DatosLugar.CIFOtraEmpresa = null;
                        }
                    }

                    // Only an existing CIF is checked further. When it exists but Numero is empty,
                    // the D0017 message set next replaces any D0015 message set above.
                    if (detalle.DatosLugar.CIFOtraEmpresa != null)
                    {
                        if (string.IsNullOrEmpty(detalle.DatosLugar.CIFOtraEmpresa.Numero))
                            Detalle.DatosLugar.SetPropertyError("CIFOtraEmpresa", MensajesUsuario.ObtenerMensajeFuncional("D0017", new string[] { "El CIF" }));
                        else if(detalle.DatosLugar.CIFOtraEmpresa.Letra != null && (detalle.DatosLugar.CIFOtraEmpresa.Letra == 'Y' || detalle.DatosLugar.CIFOtraEmpresa.Letra == 'Z') && detalle.DatosLugar.CIFOtraEmpresa.Numero.Length > 7 && (detalle.DatosLugar.CIFOtraEmpresa.Numero[0] != '0'))
                            Detalle.DatosLugar.SetPropertyError("CIFOtraEmpresa", MensajesUsuario.ObtenerMensajeFuncional("D0017", new string[] { "El CIF" }));
                        else
                        {
                            // Only a CIF that passed both checks reaches these calls, and the
                            // check digit is computed before formatting.
                            Detalle.DatosLugar.CIFOtraEmpresa.CalcularDC();
                            Detalle.DatosLugar.CIFOtraEmpresa.FormatearNIEAyudaDelta();
                        }
                    }

                    // The notification lets views bound to CIFOtraEmpresa re-read it after the
                    // calls above or after it was set to null.
                    Detalle.DatosLugar.RaisePropertyChanged("CIFOtraEmpresa");
                    break;

                case "PerteneceOtraEmpresa":
                    Detalle.DatosLugar.SetPropertyError("PerteneceOtraEmpresa","" );
                    // The company type is required when PerteneceEmpresa is "1" and set to null
                    // when it is "0"; any other value leaves it unchanged.
                    if (detalle.DatosLugar.PerteneceEmpresa == "1" && string.IsNullOrEmpty(detalle.DatosLugar.PerteneceOtraEmpresa))
                        Detalle.DatosLugar.SetPropertyError("PerteneceOtraEmpresa", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Tipo de Empresa" }));
                    else if (detalle.DatosLugar.PerteneceEmpresa == "0")
                    {
                        Detalle.DatosLugar.PerteneceOtraEmpresa = null;
                    }
                    break;
            }
            // This runs after every case, including each nested call, so a single change can
            // trigger the DatosLugar check several times.
            detalle_ValidarPropertyChanged("DatosLugar");
        }
    }
}
