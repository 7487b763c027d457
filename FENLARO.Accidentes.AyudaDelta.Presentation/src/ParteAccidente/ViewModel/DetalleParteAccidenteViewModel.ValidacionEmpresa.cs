/*
 * Validates the company section of an accident report each time one of its fields changes, writing
 * per-field error messages back onto the bound entity and keeping related fields in step. The main
 * handler picks a rule from the name of the changed property. The three lookup handlers below
 * first resolve a code to its description and then call into the main handler. Most cases also
 * re-check whether the workplace data coincides with the company data, and every call ends by
 * re-validating the company section as a whole. Some cases call the main handler again for a
 * dependent field, so one change can cascade through several validations.
 */
#region Using Directives
using System;
using System.Windows;


using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using Fenlaro.Comun.Delta.MVVM.ViewModel;

using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;

using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
#endregion

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region Suscripcion eventos Subpropiedades
        #region DatosEmpresa

        /// <summary>
        /// Each case first clears the error on its field and then sets it again if the rule fails,
        /// so a field that becomes valid loses its old message. Errors go through SetPropertyError
        /// with texts from MensajesUsuario; D0015 is the message used wherever a required value is
        /// empty.
        /// </summary>
        public void detalle_datosEmpresas_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                // The CCC is required only when the worker situation is "1" or "2". For "3" or "4"
                // it is wiped, and with an empty situation it is left as it is.
                case "Ccc":

                    Detalle.DatosEmpresa.SetPropertyError("Ccc", null);

                    if (!String.IsNullOrEmpty(Detalle.DatosTrabajador.Situacion))
                    {
                        if (Detalle.DatosTrabajador.Situacion == "1" || Detalle.DatosTrabajador.Situacion == "2")
                        {
                            // A CCC object whose secuencia, provincia and control are all empty
                            // counts the same as no CCC at all.
                            if (Detalle.DatosEmpresa.Ccc == default(CCC) || (!Detalle.DatosEmpresa.Ccc.Secuencia.HasValue && !Detalle.DatosEmpresa.Ccc.Provincia.HasValue && !Detalle.DatosEmpresa.Ccc.Control.HasValue))
                                Detalle.DatosEmpresa.SetPropertyError("Ccc", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El CCC" }));
                        }
                        else if (Detalle.DatosTrabajador.Situacion == "4" || Detalle.DatosTrabajador.Situacion == "3")
                        {
                            // The null set here is what the CCC check and the company lookup below
                            // then see, so no company is searched for situations "3" or "4".
                            Detalle.DatosEmpresa.Ccc = null;
                        }
                    }

                    // Runs after the situation rule, so it checks the CCC as it stands once it may
                    // have been cleared.
                    validar_DatosEmpresa_CCC();

                    //Buscar empresa
                    if (Detalle.DatosEmpresa.Ccc != default(CCC) && Detalle.DatosEmpresa.Ccc.Provincia.HasValue && Detalle.DatosEmpresa.Ccc.Control.HasValue && Detalle.DatosEmpresa.Ccc.Secuencia.HasValue)
                    {
                        // The company lookup runs only when all three CCC parts have values. The
                        // query gets a fresh CCC holding copies of those parts rather than the
                        // bound object.
                        var empresasQuery = new EmpresasQuery
                        {
                            Ccc = new CCC()
                            {
                                Provincia = Detalle.DatosEmpresa.Ccc.Provincia,
                                Control = Detalle.DatosEmpresa.Ccc.Control,
                                Secuencia = Detalle.DatosEmpresa.Ccc.Secuencia
                            }
                        };
                        // The company returned for that CCC supplies the values that overwrite the
                        // form's company data below.
                        var empresa = comunBusiness.ObtenerEmpresa(empresasQuery);
                        // Only a result with a complete CCC is copied in; any other result leaves
                        // the values already in the form untouched.
                        if (empresa.Ccc != default(CCC) && empresa.Ccc.Provincia.HasValue && empresa.Ccc.Control.HasValue && empresa.Ccc.Secuencia.HasValue)
                        {
                            detalle.DatosEmpresa.CodigoPostal = empresa.CodigoPostal;
                            // A new CIF is built from the returned parts instead of sharing the
                            // result's object.
                            detalle.DatosEmpresa.Cif = new CIF()
                            {
                                DigitoControl = empresa.Cif.DigitoControl,
                                Numero = empresa.Cif.Numero,
                                Letra = empresa.Cif.Letra
                            };
                            detalle.DatosEmpresa.AutoAseguradora = empresa.AutoAseguradora;
                            detalle.DatosEmpresa.CodAutoAseguradora = empresa.CodAutoAseguradora;
                            detalle.DatosEmpresa.RazonSocial = empresa.RazonSocial;
                            detalle.DatosEmpresa.DesCNAE = empresa.DesCNAE;
                            // For CNAE, provincia and municipio, only the Codigo of the existing
                            // sub-object is overwritten, and only when the result has that
                            // sub-object. Keeping the same instance keeps any
                            // ValidarPropertyChanged subscription on it, which a new instance
                            // would need re-attached, as the lookup handlers below do.
                            if (empresa.CodigoCNAE != null)
                            {
                                detalle.DatosEmpresa.CodigoCNAE.Codigo = empresa.CodigoCNAE.Codigo;
                            }
                            detalle.DatosEmpresa.Plantilla = empresa.Plantilla;
                            detalle.DatosEmpresa.Domicilio = empresa.Domicilio;
                            if (empresa.Provincia != null)
                            {
                                detalle.DatosEmpresa.Provincia.Codigo = empresa.Provincia.Codigo;
                            }
                            if (empresa.Municipio != null)
                            {
                                detalle.DatosEmpresa.Municipio.Codigo = empresa.Municipio.Codigo;
                            }
                            detalle.DatosEmpresa.CodigoPostal = empresa.CodigoPostal;
                            detalle.DatosEmpresa.Telefono = empresa.Telefono;

                            // Raised for the whole Detalle so that bindings pick up all the copied
                            // fields at once.
                            RaisePropertyChanged("Detalle");

                        }
                    }
                    // Ends the CCC case by re-checking whether the workplace data coincides with
                    // the company, since the lookup may have replaced most company fields.
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    break;
                case "Cif":
                    Detalle.DatosEmpresa.SetPropertyError("Cif", null);

                    if (detalle.DatosEmpresa.Cif != default(CIF))
                    {


                        // An empty number fails with D0017. When the letter is Y or Z, a number
                        // longer than seven characters fails unless it starts with '0': "01234567"
                        // passes, "12345678" fails.
                        if (string.IsNullOrEmpty(detalle.DatosEmpresa.Cif.Numero))
                            Detalle.DatosEmpresa.SetPropertyError("Cif", MensajesUsuario.ObtenerMensajeFuncional("D0017", new string[] { "El CIF" }));
                        else if (detalle.DatosEmpresa.Cif.Letra.HasValue && (detalle.DatosEmpresa.Cif.Letra.Value == 'Y' || detalle.DatosEmpresa.Cif.Letra.Value == 'Z') && detalle.DatosEmpresa.Cif.Numero.Length > 7 && detalle.DatosEmpresa.Cif.Numero[0] != '0')
                            Detalle.DatosEmpresa.SetPropertyError("Cif", MensajesUsuario.ObtenerMensajeFuncional("D0017", new string[] { "El CIF" }));
                        else
                        {
                            // Only a CIF that passed both checks reaches this point. The control
                            // digit is computed first, and the Y/Z letter formatting runs
                            // afterwards.
                            Detalle.DatosEmpresa.Cif.CalcularDC();
                            Detalle.DatosEmpresa.Cif.FormatearNIEAyudaDelta(); //Corregir letras NIE:Y,Z
                        }

                    }
                    else if (Detalle.DatosEmpresa.Cif == default(CIF) || string.IsNullOrEmpty(Detalle.DatosEmpresa.Cif.Numero))
                        Detalle.DatosEmpresa.SetPropertyError("Cif", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El CIF" }));
                    Detalle.DatosEmpresa.RaisePropertyChanged("Cif");// Para actualizar IsValid
                    break;
                case "RazonSocial":
                    detalle.DatosEmpresa.SetPropertyError("RazonSocial", null);
                    if (string.IsNullOrEmpty(detalle.DatosEmpresa.RazonSocial))
                        Detalle.DatosEmpresa.SetPropertyError("RazonSocial", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "La Razón Social" }));
                    // When the company is self-insured, the signature entity's description mirrors
                    // the razón social, so renaming the company updates it as well. A null Entidad
                    // skips this.
                    if (Detalle.DatosEmpresa.AutoAseguradora && Detalle.DatosFirma.Entidad != null)
                        Detalle.DatosFirma.Entidad.Descripcion = Detalle.DatosEmpresa.RazonSocial;
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");

                    break;
                case "Domicilio":
                    detalle.DatosEmpresa.SetPropertyError("Domicilio", null);
                    if (string.IsNullOrEmpty(detalle.DatosEmpresa.Domicilio))
                        Detalle.DatosEmpresa.SetPropertyError("Domicilio", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Domicilio" }));
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    break;
                case "AutoAseguradora":
                    // The code error is cleared with an empty string here. The CodAutoAseguradora
                    // case, run at the end of this case, sets it again if the code is required and
                    // empty.
                    detalle.DatosEmpresa.SetPropertyError("CodAutoAseguradora", string.Empty);
                    if (detalle.DatosEmpresa.AutoAseguradora)
                    {
                        // With self-insurance and a loaded param, the signature entity takes the
                        // company's own code and name. Without param, only its code is blanked.
                        if (param != null)
                        {
                            detalle.DatosFirma.Entidad.Codigo = detalle.DatosEmpresa.CodAutoAseguradora;
                            detalle.DatosFirma.Entidad.Descripcion = detalle.DatosEmpresa.RazonSocial;

                        }
                        else
                        {
                            detalle.DatosFirma.Entidad.Codigo = string.Empty;
                        }
                    }
                    else
                    {
                        // Leaving self-insurance clears the company's code. The signature entity
                        // goes back to the mutua code from param, or to "" when param, its Mutua
                        // or that code is empty. The entity code is then re-validated.
                        detalle.DatosEmpresa.CodAutoAseguradora = "";
                        detalle.DatosFirma.Entidad.Codigo = param != null && param.Mutua != null && !string.IsNullOrEmpty(param.Mutua.Codigo) ? param.Mutua.Codigo : "";
                        detalle_datosfirma_entidad_ValidarPropertyChanged("Codigo");
                    }
                    // The nested call re-applies the code rule for the new state. Each nested call
                    // also ends with its own DatosEmpresas validation, so that runs more than once
                    // here. The signature entity and NumExpediente are re-validated after the
                    // entity change.
                    detalle_datosEmpresas_ValidarPropertyChanged("CodAutoAseguradora");
                    detalle_datosfirma_ValidarPropertyChanged("Entidad");
                    detalle_datosfirma_ValidarPropertyChanged("NumExpediente");
                    break;
                case "CodAutoAseguradora":
                    // The code is required only while the company is self-insured; otherwise the
                    // cleared error stays empty.
                    Detalle.DatosEmpresa.SetPropertyError("CodAutoAseguradora", "");
                    if (Detalle.DatosEmpresa.AutoAseguradora)
                    {
                        Detalle.DatosFirma.Entidad.Codigo = Detalle.DatosEmpresa.CodAutoAseguradora; // Es para que vuelva a cargar la descripcion.
                        Detalle.DatosFirma.Entidad.Descripcion = Detalle.DatosEmpresa.RazonSocial;

                        if (Detalle.DatosEmpresa.AutoAseguradora && string.IsNullOrEmpty(Detalle.DatosEmpresa.CodAutoAseguradora))
                            Detalle.DatosEmpresa.SetPropertyError("CodAutoAseguradora", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Código" }));

                    }
                    break;
                case "DesCNAE":
                    detalle.DatosEmpresa.SetPropertyError("DesCNAE", null);
                    if (string.IsNullOrEmpty(detalle.DatosEmpresa.DesCNAE))
                        Detalle.DatosEmpresa.SetPropertyError("DesCNAE", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Texto de la Actividad Económica Ppal." }));
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    break;
                case "CNAE":
                    // This error lives on the Codigo of the CodigoCNAE sub-object, not on
                    // DatosEmpresa itself.
                    Detalle.DatosEmpresa.CodigoCNAE.SetPropertyError("Codigo", null);
                    if (Detalle.DatosEmpresa.CodigoCNAE == null || string.IsNullOrEmpty(Detalle.DatosEmpresa.CodigoCNAE.Codigo))
                    {
                        Detalle.DatosEmpresa.CodigoCNAE.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Código de la Actividad Económica Ppal." }));
                    }
                    // A code that has no description is flagged with AD058. This applies only when
                    // a code is present, so it never overlaps with the D0015 check above.
                    if (Detalle.DatosEmpresa.CodigoCNAE != null && !string.IsNullOrEmpty(Detalle.DatosEmpresa.CodigoCNAE.Codigo) && string.IsNullOrEmpty(Detalle.DatosEmpresa.CodigoCNAE.Descripcion))
                    {
                        Detalle.DatosEmpresa.CodigoCNAE.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    break;
                case "Plantilla":
                    Detalle.DatosEmpresa.SetPropertyError("Plantilla", "");
                    // Plantilla is required only when a situation is set and it is neither "3" nor
                    // "4". For example, situation "1" with no plantilla fails, while "3" or an
                    // empty situation passes.
                    if (!string.IsNullOrEmpty(Detalle.DatosTrabajador.Situacion) &&
                         (Detalle.DatosTrabajador.Situacion != "3" && Detalle.DatosTrabajador.Situacion != "4" && !Detalle.DatosEmpresa.Plantilla.HasValue))
                    {
                        Detalle.DatosEmpresa.SetPropertyError("Plantilla", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "La Plantilla" }));
                    }
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    break;
                case "Provincia":
                    Detalle.DatosEmpresa.Provincia.SetPropertyError("Codigo", null);

                    if (Detalle.DatosEmpresa.Provincia == null || String.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Codigo))
                    {
                        Detalle.DatosEmpresa.Provincia.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "La Provincia" }));
                    }
                    else if (Detalle.DatosEmpresa.Provincia != null && !string.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Codigo) && string.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Descripcion))
                    {
                        Detalle.DatosEmpresa.Provincia.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    else if (Detalle.DatosEmpresa.Provincia != null && Detalle.DatosEmpresa.Provincia.Codigo == "99")
                    {
                        // Code "99" is rejected with AD058 even when it resolved to a description.
                        Detalle.DatosEmpresa.Provincia.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }

                    // The postal code is re-validated right after the province check, before the
                    // block below may clear it.
                    detalle_datosEmpresas_ValidarPropertyChanged("CodigoPostal");

                    if (!string.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Descripcion))
                    {
                        // The municipio is cleared when it is invalid, empty, or its first two
                        // characters differ from the province code. For example, province "08"
                        // with municipio "28079" clears it.
                        if (!(Detalle.DatosEmpresa.Municipio.IsValid && !string.IsNullOrEmpty(Detalle.DatosEmpresa.Municipio.Codigo)) || !Detalle.DatosEmpresa.Provincia.Codigo.Equals(Detalle.DatosEmpresa.Municipio.Codigo.Substring(0, 2)))
                        {
                            Detalle.DatosEmpresa.Municipio.Codigo = string.Empty;
                        }

                        // The postal code is left-padded with zeros to five digits before its
                        // first two characters are compared. Province "08" keeps "8001" (read as
                        // "08001") but clears "28001"; an empty postal code is simply set to empty
                        // again.
                        if (string.IsNullOrEmpty(Detalle.DatosEmpresa.CodigoPostal) || ((!string.IsNullOrEmpty(Detalle.DatosEmpresa.CodigoPostal)) && (!Detalle.DatosEmpresa.Provincia.Codigo.Equals(Detalle.DatosEmpresa.CodigoPostal.PadLeft(5, '0').Substring(0, 2)))))
                        {
                            Detalle.DatosEmpresa.CodigoPostal = string.Empty;
                        }
                    }
                    // The municipio is re-validated after it may have been cleared, and the
                    // initial CCC check runs again because the province changed.
                    detalle_datosEmpresas_ValidarPropertyChanged("Municipio");

                    Validacion_CCC_Empresas_Inicial();

                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    break;
                case "Municipio":
                    Detalle.DatosEmpresa.Municipio.SetPropertyError("Codigo", null);
                    if (Detalle.DatosEmpresa.Municipio == null || string.IsNullOrEmpty(Detalle.DatosEmpresa.Municipio.Codigo))
                    {
                        Detalle.DatosEmpresa.Municipio.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "El Municipio" }));
                    }
                    else if (Detalle.DatosEmpresa.Municipio != null && !string.IsNullOrEmpty(Detalle.DatosEmpresa.Municipio.Codigo) && string.IsNullOrEmpty(Detalle.DatosEmpresa.Municipio.Descripcion))
                    {
                        Detalle.DatosEmpresa.Municipio.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    else if (Detalle.DatosEmpresa.Provincia == null || (string.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Codigo)))
                    {
                        // This branch is reached only when the municipio has both a code and a
                        // description but the province is empty; the municipio code and
                        // description are then both wiped.
                        Detalle.DatosEmpresa.Municipio.Codigo = "";
                        Detalle.DatosEmpresa.Municipio.Descripcion = "";
                    }
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    break;
                case "CodigoPostal":
                    Detalle.DatosEmpresa.SetPropertyError("CodigoPostal", null);

                    // The postal code rules themselves are in validar_DatosEmpresa_CodigoPostal;
                    // this case only clears the previous error first.
                    validar_DatosEmpresa_CodigoPostal();
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    break;
                case "Telefono":
                    detalle.DatosEmpresa.SetPropertyError("Telefono", null);
                    if (string.IsNullOrEmpty(detalle.DatosEmpresa.Telefono))
                        Detalle.DatosEmpresa.SetPropertyError("Telefono", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "La Teléfono" }));
                    detalle_datosLugar_ValidarPropertyChanged("CoincideDatosEmpresa");
                    break;
                case "ContrataSubcontrata":
                    detalle.DatosEmpresa.SetPropertyError("ContrataSubcontrata", null);
                    if (!detalle.DatosEmpresa.ContrataSubcontrata.HasValue)
                        Detalle.DatosEmpresa.SetPropertyError("ContrataSubcontrata", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "Contrata o Subcontrata" }));
                    break;
                case "ETT":
                    detalle.DatosEmpresa.SetPropertyError("ETT", null);
                    if (!detalle.DatosEmpresa.ETT.HasValue)
                        Detalle.DatosEmpresa.SetPropertyError("ETT", MensajesUsuario.ObtenerMensajeFuncional("D0015", new string[] { "ETT" }));
                    break;
                // PNinguna excludes the other five P flags: setting any of those five to true
                // clears PNinguna.
                case "PAsucionPersonal":
                    if (Detalle.DatosEmpresa.PAsucionPersonal)
                        Detalle.DatosEmpresa.PNinguna = false;
                    break;
                case "PPropia":
                    if (Detalle.DatosEmpresa.PPropia)
                        Detalle.DatosEmpresa.PNinguna = false;
                    break;
                case "PAjena":
                    if (Detalle.DatosEmpresa.PAjena)
                        Detalle.DatosEmpresa.PNinguna = false;
                    break;
                case "PTrabajadorDesignado":
                    if (Detalle.DatosEmpresa.PTrabajadorDesignado)
                        Detalle.DatosEmpresa.PNinguna = false;
                    break;
                case "PMancomunado":
                    if (Detalle.DatosEmpresa.PMancomunado)
                        Detalle.DatosEmpresa.PNinguna = false;
                    break;
                case "PNinguna":
                    // Setting PNinguna to true clears all five flags. Setting any flag to false
                    // changes nothing else, so all six can end up false.
                    if (Detalle.DatosEmpresa.PNinguna)
                    {
                        Detalle.DatosEmpresa.PAsucionPersonal = false;
                        Detalle.DatosEmpresa.PPropia = false;
                        Detalle.DatosEmpresa.PAjena = false;
                        Detalle.DatosEmpresa.PTrabajadorDesignado = false;
                        Detalle.DatosEmpresa.PMancomunado = false;
                    }
                    break;
            }
            // Runs after every case, including property names that match no case at all.
            detalle_ValidarPropertyChanged("DatosEmpresas");
        }

        /// <summary>
        /// Keeps the CNAE description in step with its code and then hands control to the main
        /// handler's "CNAE" case.
        /// </summary>
        public void detalle_datosEmpresas_CNAE_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;
            switch (propertyName)
            {
                // Only a change to Codigo triggers a lookup. Any other property name goes straight
                // to the CNAE validation at the end.
                case "Codigo":
                    if (String.IsNullOrEmpty(Detalle.DatosEmpresa.CodigoCNAE.Codigo))
                    {
                        Detalle.DatosEmpresa.CodigoCNAE.Descripcion = string.Empty;
                    }
                    else
                    {

                        // The lookup key uses the decoded Tipo, or "CNAEE" when Tipo has no value.
                        // Its reference date is the accident's FechaBaja, falling back to the
                        // current time.
                        codigoDescripcion = CodigoDescripcionBusiness.ObtenerDescripcion(
                            new CodigoDescripcionKey 
                            { 
                                Codigo = Detalle.DatosEmpresa.CodigoCNAE.Codigo, 
                                Tipo = Detalle.DatosEmpresa.CodigoCNAE.Tipo.HasValue 
                                        ? EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosEmpresa.CodigoCNAE.Tipo) 
                                        : "CNAEE", 
                                FechaModificacion = Detalle.DatosAccidente.FechaBaja ?? DateTime.Now 
                            });
                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosEmpresa.CodigoCNAE.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // When no description is found, the sub-object is replaced by a new
                            // CNAEE instance and this handler is subscribed to it, because the old
                            // subscription belonged to the discarded instance. The CNAE validation
                            // at the end then runs against the new instance.
                            Detalle.DatosEmpresa.CodigoCNAE = new CodigoDescripcionDetail(TiposCodigoDescripcion.CNAEE);                            
                            Detalle.DatosEmpresa.CodigoCNAE.ValidarPropertyChanged += detalle_datosEmpresas_CNAE_ValidarPropertyChanged;
                        }

                    }
                    break;
            }
            // Always ends in the main handler's "CNAE" case, so that case checks the description
            // as set or cleared here.
            detalle_datosEmpresas_ValidarPropertyChanged("CNAE");
        }

        /// <summary>
        /// Resolves the province code to its description and then runs the main handler's
        /// "Provincia" case, which also reconciles the municipio and postal code.
        /// </summary>
        public void detalle_datosEmpresas_Provincia_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosEmpresa.Provincia.Codigo))
                    {
                        Detalle.DatosEmpresa.Provincia.Descripcion = string.Empty;
                    }
                    else
                    {
                        // Unlike the CNAE lookup, Tipo is decoded with no fallback, and the
                        // reference date is always the current time.
                        codigoDescripcion = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey { Codigo = Detalle.DatosEmpresa.Provincia.Codigo, Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosEmpresa.Provincia.Tipo), FechaModificacion = DateTime.Now });
                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosEmpresa.Provincia.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // The same replacement as for CNAE: a fresh PROVINCIAS instance with
                            // this handler re-attached, which the "Provincia" case then validates.
                            Detalle.DatosEmpresa.Provincia = new CodigoDescripcionDetail(TiposCodigoDescripcion.PROVINCIAS);
                            Detalle.DatosEmpresa.Provincia.ValidarPropertyChanged += detalle_datosEmpresas_Provincia_ValidarPropertyChanged;
                        }

                    }
                    break;
            }
            detalle_datosEmpresas_ValidarPropertyChanged("Provincia");
        }

        /// <summary>
        /// Resolves the municipio code to its description and then runs the main handler's
        /// "Municipio" case.
        /// </summary>
        public void detalle_datosEmpresas_Municipio_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosEmpresa.Municipio.Codigo))
                    {
                        Detalle.DatosEmpresa.Municipio.Descripcion = string.Empty;
                    }
                    else
                    {
                        // The current province code is passed as Filtro, so the lookup result
                        // depends on the province selected at that moment.
                        codigoDescripcion = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey { Codigo = Detalle.DatosEmpresa.Municipio.Codigo, Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosEmpresa.Municipio.Tipo), Filtro = Detalle.DatosEmpresa.Provincia.Codigo, FechaModificacion = DateTime.Now });
                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosEmpresa.Municipio.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // The same replacement again, with a fresh MUNICIPIOS instance and
                            // this handler re-attached.
                            Detalle.DatosEmpresa.Municipio = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUNICIPIOS);
                            Detalle.DatosEmpresa.Municipio.ValidarPropertyChanged += detalle_datosEmpresas_Municipio_ValidarPropertyChanged;
                        }

                    }
                    break;
            }
            detalle_datosEmpresas_ValidarPropertyChanged("Municipio");
        }

        #endregion
        #endregion
    }

}
