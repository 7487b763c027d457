/*
 * Keeps the worker's coded fields (CNAE, occupation, province, municipality) consistent with their
 * descriptions, and checks the professional situation and the company CCC. Each handler runs when
 * a property changes on its code/description sub-object. When "Codigo" changes, it clears the
 * description for an empty code. Otherwise it asks CodigoDescripcionBusiness.ObtenerDescripcion
 * for the matching description. If no match is found, it swaps in a fresh empty sub-object.
 * Occupation lookups are filtered by the current CNAE code and municipality lookups by the current
 * province code, so those parents should be set first. Every handler ends by reporting its field
 * name to detalle_datosTrabajador_ValidarPropertyChanged.
 */
using System;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;


namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, String>
    {
        #region Validaciones P1

         

        /// <summary>
        /// Handles changes on the CNAE sub-object; only a change to "Codigo" triggers a lookup,
        /// while any other property name goes straight to the final notification.
        /// </summary>
        public void detalle_datosTrabajador_CNAE_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    // A null or empty code means nothing to look up, so the stale description is
                    // blanked instead of querying.
                    if (string.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoCNAE.Codigo))
                    {
                        Detalle.DatosTrabajador.CodigoCNAE.Descripcion = String.Empty;
                    }
                    else
                    {                        
                        // The lookup type comes from the sub-object's Tipo when it has one and
                        // falls back to the literal "CNAET" otherwise. The reference date is the
                        // accident's FechaBaja, or the current time when that is null.
                        codigoDescripcion =
                            CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                            {
                                Codigo = Detalle.DatosTrabajador.CodigoCNAE.Codigo,
                                Tipo = Detalle.DatosTrabajador.CodigoCNAE.Tipo.HasValue ? (EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosTrabajador.CodigoCNAE.Tipo) as string) : "CNAET",
                                FechaModificacion = Detalle.DatosAccidente.FechaBaja ?? System.DateTime.Now
                            });

                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosTrabajador.CodigoCNAE.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // An unknown code is discarded by replacing the whole sub-object with
                            // an empty CNAET one. The new instance has no subscribers, so this
                            // handler is attached again; without that, later code edits would no
                            // longer be looked up.
                            Detalle.DatosTrabajador.CodigoCNAE = new CodigoDescripcionDetail(TiposCodigoDescripcion.CNAET);
                            Detalle.DatosTrabajador.CodigoCNAE.ValidarPropertyChanged += detalle_datosTrabajador_CNAE_ValidarPropertyChanged;
                        }
                    }
                    break;
                default:
                    break;
            }
            // Runs on every call, including non-"Codigo" changes and after a replacement, so the
            // parent worker data re-validates the "CNAE" field.
            detalle_datosTrabajador_ValidarPropertyChanged("CNAE");
        }

        public void detalle_datosTrabajador_ocupacion_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosTrabajador.Ocupacion.Codigo))
                    {
                        Detalle.DatosTrabajador.Ocupacion.Descripcion = String.Empty;
                    }
                    else
                    {                        
                        // Filtro carries the current CNAE code, so the same occupation code can
                        // resolve differently, or not at all, depending on the CNAE chosen. Tipo
                        // is decoded from the sub-object without the fallback used for CNAE.
                        codigoDescripcion =
                            
                        CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                            {
                                Codigo = Detalle.DatosTrabajador.Ocupacion.Codigo,
                                Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosTrabajador.Ocupacion.Tipo) as string,
                                Filtro = Detalle.DatosTrabajador.CodigoCNAE.Codigo,
                                FechaModificacion = Detalle.DatosAccidente.FechaBaja ?? System.DateTime.Now
                            });

                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosTrabajador.Ocupacion.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // On a miss, the occupation is reset to an empty OCUPACION entry and
                            // re-subscribed, mirroring the CNAE case.
                            Detalle.DatosTrabajador.Ocupacion = new CodigoDescripcionDetail(TiposCodigoDescripcion.OCUPACION);
                            Detalle.DatosTrabajador.Ocupacion.ValidarPropertyChanged += detalle_datosTrabajador_ocupacion_ValidarPropertyChanged;
                        }
                    }
                    break;
                default:
                    break;
            }
            detalle_datosTrabajador_ValidarPropertyChanged("Ocupacion");
        }

        public void detalle_datosTrabajador_provincia_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Codigo))
                    {
                        Detalle.DatosTrabajador.Provincia.Descripcion = String.Empty;
                    }
                    else
                    {
                        // Unlike CNAE and occupation, the province lookup always uses the current
                        // time rather than the accident's FechaBaja.
                        codigoDescripcion =
                            
                        CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = Detalle.DatosTrabajador.Provincia.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosTrabajador.Provincia.Tipo) as string,
                            FechaModificacion = System.DateTime.Now
                        });

                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosTrabajador.Provincia.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // An unknown province is replaced by an empty PROVINCIAS entry. Its
                            // handler is attached again so further edits still trigger lookups.
                            Detalle.DatosTrabajador.Provincia = new CodigoDescripcionDetail(TiposCodigoDescripcion.PROVINCIAS);
                            Detalle.DatosTrabajador.Provincia.ValidarPropertyChanged += detalle_datosTrabajador_provincia_ValidarPropertyChanged;
                        }
                    }
                    break;
                default:
                    break;
            }
            detalle_datosTrabajador_ValidarPropertyChanged("Provincia");
        }

        public void detalle_datosTrabajador_municipio_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail codigoDescripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosTrabajador.Municipio.Codigo))
                    {
                        Detalle.DatosTrabajador.Municipio.Descripcion = String.Empty;
                    }
                    else
                    {
                        // Filtro is the current province code, so a municipality is only resolved
                        // within the selected province. Changing the province does not re-run this
                        // lookup by itself.
                        codigoDescripcion =
                            
                        CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = Detalle.DatosTrabajador.Municipio.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosTrabajador.Municipio.Tipo) as string,
                            Filtro = Detalle.DatosTrabajador.Provincia.Codigo,
                            FechaModificacion = System.DateTime.Now
                        });

                        if (codigoDescripcion != null)
                        {
                            Detalle.DatosTrabajador.Municipio.Descripcion = codigoDescripcion.Descripcion;
                        }
                        else
                        {
                            // A miss resets the municipality to an empty MUNICIPIOS entry with
                            // this handler re-attached.
                            Detalle.DatosTrabajador.Municipio = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUNICIPIOS);
                            Detalle.DatosTrabajador.Municipio.ValidarPropertyChanged += detalle_datosTrabajador_municipio_ValidarPropertyChanged;
                        }
                    }
                    break;
                default:
                    break;
            }
            detalle_datosTrabajador_ValidarPropertyChanged("Municipio");
        }

        /// <summary>
        /// Marks the professional situation as required when it is null or empty. A non-empty value
        /// is left untouched, and no existing error is cleared here.
        /// </summary>
        public void validar_datosTrabajador_Situacion()
        {
            if (string.IsNullOrEmpty(Detalle.DatosTrabajador.Situacion))
            {                
                // The D0015 message is built with "La Situación Profesional" as its argument and
                // attached to the "Situacion" property.
                Detalle.DatosTrabajador.SetPropertyError("Situacion", MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Situación Profesional"));
                try
                {
                    // Normalises an empty string to null. Any exception from the setter is
                    // swallowed, so the error set just above still stands.
                    Detalle.DatosTrabajador.Situacion = null;
                }
                catch
                {
                    
                }
            }
        }

        


        /// <summary>
        /// Validar Ccc al cargar vista
        /// </summary>
        public void Validacion_CCC_Empresas_Inicial()
        {
            // Clears any previous CCC error first, so the result reflects only the current
            // situation.
            Detalle.DatosEmpresa.SetPropertyError("Ccc", null);
            if (!string.IsNullOrEmpty(Detalle.DatosTrabajador.Situacion))
            {
                // Situations "1" and "2" require a CCC. For example, a Ccc with only Provincia set
                // passes this check because the error needs all three parts absent.
                if (Detalle.DatosTrabajador.Situacion == "1" || Detalle.DatosTrabajador.Situacion == "2")
                {
                    // The CCC counts as missing when the object is null or when Secuencia,
                    // Provincia and Control all lack a value.
                    if (Detalle.DatosEmpresa.Ccc == null || (!Detalle.DatosEmpresa.Ccc.Secuencia.HasValue && !Detalle.DatosEmpresa.Ccc.Provincia.HasValue && !Detalle.DatosEmpresa.Ccc.Control.HasValue))
                        Detalle.DatosEmpresa.SetPropertyError("Ccc", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El CCC"));
                }
                else if (Detalle.DatosTrabajador.Situacion == "4" || Detalle.DatosTrabajador.Situacion == "3")
                {
                    // For situations "3" and "4" the CCC is not applicable and is dropped; any
                    // other non-empty situation leaves it unchanged.
                    Detalle.DatosEmpresa.Ccc = null;
                }
            }
            // Always runs, even when Situacion is empty, so the separate CCC check applies after
            // the adjustments above.
            validar_DatosEmpresa_CCC();
        }
        #endregion
    }
}
