/*
 * Keeps the place-section code fields of Detalle.DatosLugar (Pais, Provincia, Municipio,
 * ProvinciaCentro, MunicipioCentro, CodCNAECentro) in step with their catalogue descriptions, and
 * flags CoincideDatosEmpresa when it is left unanswered. Each handler listens to one field's
 * ValidarPropertyChanged event. When that field's Codigo changes, the handler does one of three
 * things: it clears the description, fills it from CodigoDescripcionBusiness.ObtenerDescripcion,
 * or swaps the field for a new detail of the same catalogue type and subscribes itself again.
 * Whatever property changed, each handler then calls detalle_datosLugar_ValidarPropertyChanged
 * with a field name, so the whole place section is re-checked. The two municipality lookups are
 * filtered by the matching province code, so that province should be set before them.
 */
using FENLARO.Accidentes.AyudaDelta.Business;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using System;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region Validar Datos Lugar

        /// <summary>
        /// Handles changes raised by the Pais detail. Only a change to Codigo triggers a catalogue
        /// lookup; any other property name skips straight to the section validation at the end.
        /// </summary>
        public void detalle_datosLugar_Pais_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail descripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    // A null or empty code clears the description and skips the lookup. For
                    // example, Codigo "" leaves Descripcion "" and no catalogue query is made.
                    if (string.IsNullOrEmpty(Detalle.DatosLugar.Pais.Codigo))
                    {
                        Detalle.DatosLugar.Pais.Descripcion = String.Empty;
                        break;
                    }                  
                    // The key takes its type from the field's own Tipo, decoded through
                    // EnumMapper, and stamps FechaModificacion with the current time. The result
                    // is either a matching detail or null.
                    descripcion = CodigoDescripcionBusiness.ObtenerDescripcion(
                        new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosLugar.Pais.Codigo,
                            Tipo = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosLugar.Pais.Tipo),
                            FechaModificacion = DateTime.Now
                        });
                    if (descripcion != null)
                    {
                        Detalle.DatosLugar.Pais.Descripcion = descripcion.Descripcion;
                    }
                    else
                    {
                        // An unknown code does not survive: the whole Pais object is replaced with
                        // a new PAISES detail instead of keeping the wrong code.
                        Detalle.DatosLugar.Pais = new CodigoDescripcionDetail(TiposCodigoDescripcion.PAISES);
                        // The new instance has no subscribers, so without this line later edits to
                        // Pais would no longer be looked up or validated.
                        Detalle.DatosLugar.Pais.ValidarPropertyChanged += detalle_datosLugar_Pais_ValidarPropertyChanged;
                    }
                    break;
                default:
                    break;
            }
            // Runs for every property name, including those handled by the default branch, so the
            // section validation always sees the latest Pais state.
            detalle_datosLugar_ValidarPropertyChanged("Pais");
        }

        /// <summary>
        /// Same flow as the Pais handler, applied to Provincia and the PROVINCIAS catalogue.
        /// </summary>
        public void detalle_datosLugar_Provincia_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail descripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosLugar.Provincia.Codigo))
                    {
                        Detalle.DatosLugar.Provincia.Descripcion = String.Empty;
                        break;
                    }
                    descripcion = CodigoDescripcionBusiness.ObtenerDescripcion(
                        new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosLugar.Provincia.Codigo,
                            Tipo = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosLugar.Provincia.Tipo),
                            FechaModificacion = DateTime.Now
                        });
                    if (descripcion != null)
                    {
                        Detalle.DatosLugar.Provincia.Descripcion = descripcion.Descripcion;
                    }
                    else
                    {
                        // On a failed lookup the replacement keeps the PROVINCIAS type and, on the
                        // next line, this handler, so the next code typed is checked the same way.
                        Detalle.DatosLugar.Provincia = new CodigoDescripcionDetail(TiposCodigoDescripcion.PROVINCIAS);
                        Detalle.DatosLugar.Provincia.ValidarPropertyChanged += detalle_datosLugar_Provincia_ValidarPropertyChanged;
                    }
                    break;
                default:
                    break;
            }
            detalle_datosLugar_ValidarPropertyChanged("Provincia");
        }

        /// <summary>
        /// Same flow as the Provincia handler, but the lookup is narrowed to the current Provincia
        /// code.
        /// </summary>
        public void detalle_datosLugar_Municipio_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail descripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosLugar.Municipio.Codigo))
                    {
                        Detalle.DatosLugar.Municipio.Descripcion = String.Empty;
                        break;
                    }
                    descripcion = CodigoDescripcionBusiness.ObtenerDescripcion(
                        new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosLugar.Municipio.Codigo,
                            Tipo = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosLugar.Municipio.Tipo),
                            Filtro = Detalle.DatosLugar.Provincia.Codigo,
                            FechaModificacion = DateTime.Now
                        });
                    if (descripcion != null)
                    {
                        Detalle.DatosLugar.Municipio.Descripcion = descripcion.Descripcion;
                    }
                    else
                    {
                        // A Municipio code not found under the current Provincia is discarded by
                        // replacing the field with a new MUNICIPIOS detail.
                        Detalle.DatosLugar.Municipio = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUNICIPIOS);
                        Detalle.DatosLugar.Municipio.ValidarPropertyChanged += detalle_datosLugar_Municipio_ValidarPropertyChanged;
                    }
                    break;
                default:
                    break;
            }
            detalle_datosLugar_ValidarPropertyChanged("Municipio");
        }

        /// <summary>
        /// Same flow as the Provincia handler, applied to the centre's province field, which uses
        /// the PROVINCIAS catalogue as well.
        /// </summary>
        public void detalle_datosLugar_ProvinciaCentro_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail descripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Codigo))
                    {
                        Detalle.DatosLugar.ProvinciaCentro.Descripcion = String.Empty;
                        break;
                    }
                    descripcion = CodigoDescripcionBusiness.ObtenerDescripcion(
                        new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosLugar.ProvinciaCentro.Codigo,
                            Tipo = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosLugar.ProvinciaCentro.Tipo),
                            FechaModificacion = DateTime.Now
                        });
                    if (descripcion != null)
                    {
                        Detalle.DatosLugar.ProvinciaCentro.Descripcion = descripcion.Descripcion;
                    }
                    else
                    {
                        // Resetting ProvinciaCentro does not touch MunicipioCentro; only the
                        // province detail object is replaced.
                        Detalle.DatosLugar.ProvinciaCentro = new CodigoDescripcionDetail(TiposCodigoDescripcion.PROVINCIAS);
                        Detalle.DatosLugar.ProvinciaCentro.ValidarPropertyChanged += detalle_datosLugar_ProvinciaCentro_ValidarPropertyChanged;
                    }
                    break;
                default:
                    break;
            }
            detalle_datosLugar_ValidarPropertyChanged("ProvinciaCentro");
        }
        /// <summary>
        /// Same flow as the Municipio handler, for the centre fields, with the lookup filtered by
        /// ProvinciaCentro.
        /// </summary>
        public void detalle_datosLugar_MunicipioCentro_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail descripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosLugar.MunicipioCentro.Codigo))
                    {
                        Detalle.DatosLugar.MunicipioCentro.Descripcion = String.Empty;
                        break;
                    }
                    descripcion = CodigoDescripcionBusiness.ObtenerDescripcion(
                        new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosLugar.MunicipioCentro.Codigo,
                            Tipo = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosLugar.MunicipioCentro.Tipo),
                            Filtro = Detalle.DatosLugar.ProvinciaCentro.Codigo,
                            FechaModificacion = DateTime.Now
                        });
                    if (descripcion != null)
                    {
                        Detalle.DatosLugar.MunicipioCentro.Descripcion = descripcion.Descripcion;
                    }
                    else
                    {
                        Detalle.DatosLugar.MunicipioCentro = new CodigoDescripcionDetail(TiposCodigoDescripcion.MUNICIPIOS);
                        Detalle.DatosLugar.MunicipioCentro.ValidarPropertyChanged += detalle_datosLugar_MunicipioCentro_ValidarPropertyChanged;
                    }
                    break;
                default:
                    break;
            }
            detalle_datosLugar_ValidarPropertyChanged("MunicipioCentro");
        }

        /// <summary>
        /// Handles changes to CodCNAECentro and looks the code up in the CNAEE catalogue without
        /// any filter.
        /// </summary>
        public void detalle_datosLugar_CNAE_ValidarPropertyChanged(string propertyName)
        {
            CodigoDescripcionDetail descripcion = null;
            switch (propertyName)
            {
                case "Codigo":
                    if (string.IsNullOrEmpty(Detalle.DatosLugar.CodCNAECentro.Codigo))
                    {
                        Detalle.DatosLugar.CodCNAECentro.Descripcion = String.Empty;
                        break;
                    }
                    descripcion = CodigoDescripcionBusiness.ObtenerDescripcion(
                        new CodigoDescripcionKey
                        {
                            Codigo = Detalle.DatosLugar.CodCNAECentro.Codigo,
                            Tipo = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosLugar.CodCNAECentro.Tipo),
                            FechaModificacion = DateTime.Now
                        });
                    if (descripcion != null)
                    {
                        Detalle.DatosLugar.CodCNAECentro.Descripcion = descripcion.Descripcion;
                    }
                    else
                    {
                        // Like the other handlers, the reset keeps the field's type and handler,
                        // so a later code is looked up in the same catalogue.
                        Detalle.DatosLugar.CodCNAECentro = new CodigoDescripcionDetail(TiposCodigoDescripcion.CNAEE);
                        Detalle.DatosLugar.CodCNAECentro.ValidarPropertyChanged += detalle_datosLugar_CNAE_ValidarPropertyChanged;
                    }
                    break;
                default:
                    break;
            }
            // The name passed on is "CNAE", not the property name CodCNAECentro, so the section
            // validation must recognise this name.
            detalle_datosLugar_ValidarPropertyChanged("CNAE");
        }

        /// <summary>
        /// Marks CoincideDatosEmpresa with an error when it is unanswered and PerteneceEmpresa is
        /// empty or "0". In every other case it leaves the error state as it is; it never clears an
        /// existing error.
        /// </summary>
        public void Validar_CoincideDatosEmpresa()
        {
            // Only a null answer is checked; any set value, true or false, passes.
            if (!Detalle.DatosLugar.CoincideDatosEmpresa.HasValue)
            {
                // For example, with CoincideDatosEmpresa null: PerteneceEmpresa null, "" or "0"
                // sets the error, while "1" sets nothing.
                if (string.IsNullOrEmpty(Detalle.DatosLugar.PerteneceEmpresa) || Detalle.DatosLugar.PerteneceEmpresa.Equals("0"))
                {
                    // The message text comes from functional message D0015, with the given Spanish
                    // text as the fallback argument.
                    Detalle.DatosLugar.SetPropertyError("CoincideDatosEmpresa", MensajesUsuario.ObtenerMensajeFuncional("D0015", "Coincide con los datos de la empresa"));
                }
            }
        }

        #endregion
    }
}
