/*
 * Validates the company section of an accident report detail by writing messages onto the company
 * entity and its nested code objects through SetPropertyError, where a null message clears the
 * error. Messages come from MensajesUsuario, with "D0015" taking the field label. The CNAE,
 * province and municipality checks first clear the errors they own and then set at most the latest
 * matching one. The province check also blanks the municipality and postal code when they don't
 * start with the province code, and the municipality check blanks itself when no province is set.
 */
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using Unity;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region Validacion

        /// <summary>
        /// The CIF is required only when the worker's Situacion is "3" or "4". This method sets an
        /// error but never resets one, so an earlier Cif error is not removed here.
        /// </summary>
        public void detalle_datosEmpresas_CIF()
        {
            if (!string.IsNullOrEmpty(this.Detalle.DatosTrabajador.Situacion))
            {
                if(this.Detalle.DatosTrabajador.Situacion == "3" || this.Detalle.DatosTrabajador.Situacion == "4")
                {
                    if (this.Detalle.DatosEmpresa.Cif == null || string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Cif.Numero)){           
                        this.Detalle.DatosEmpresa.SetPropertyError("Cif", base.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El CIF"));
                    }                    
                }                
            }                        
        }

        public void detalle_datosEmpresas_CNAE()
        {
            // Errors are cleared on both the parent property and the nested Codigo, so a message
            // from an earlier run doesn't survive a corrected value.
            this.Detalle.DatosEmpresa.SetPropertyError("CodigoCNAE", null);
            if (this.Detalle.DatosEmpresa.CodigoCNAE != null)
            {
                this.Detalle.DatosEmpresa.CodigoCNAE.SetPropertyError("Codigo", null);
            }
            if (this.Detalle.DatosEmpresa.CodigoCNAE == null)
            {
                this.Detalle.DatosEmpresa.SetPropertyError("CodigoCNAE", base.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Código de la Actividad Económica Ppal."));
            }
            else if (string.IsNullOrEmpty(this.Detalle.DatosEmpresa.CodigoCNAE.Codigo))
            {
                this.Detalle.DatosEmpresa.CodigoCNAE.SetPropertyError("Codigo", base.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Código de la Actividad Económica Ppal."));
            }
            // A code with no description gets AD058 on the same Codigo key. This replaces nothing,
            // because it can only run when the code is non-empty and the branches above set no
            // error.
            if (this.Detalle.DatosEmpresa.CodigoCNAE != null && !string.IsNullOrEmpty(this.Detalle.DatosEmpresa.CodigoCNAE.Codigo) && string.IsNullOrEmpty(this.Detalle.DatosEmpresa.CodigoCNAE.Descripcion))
            {
                this.Detalle.DatosEmpresa.CodigoCNAE.SetPropertyError("Codigo", base.MensajesUsuario.ObtenerMensajeFuncional("AD058"));
            }
        }

        public void detalle_datosEmpresas_Provincia()
        {
            this.Detalle.DatosEmpresa.SetPropertyError("Provincia", null);
            if (this.Detalle.DatosEmpresa.Provincia != null)
            {
                this.Detalle.DatosEmpresa.Provincia.SetPropertyError("Codigo", null);
            }
            if (this.Detalle.DatosEmpresa.Provincia == null)
            {
                this.Detalle.DatosEmpresa.SetPropertyError("Provincia", base.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Provincia"));
            }
            else if (string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Provincia.Codigo))
            {
                this.Detalle.DatosEmpresa.Provincia.SetPropertyError("Codigo", base.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Provincia"));
            }
            else if (this.Detalle.DatosEmpresa.Provincia != null && !string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Provincia.Codigo) && string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Provincia.Descripcion))
            {
                this.Detalle.DatosEmpresa.Provincia.SetPropertyError("Codigo", base.MensajesUsuario.ObtenerMensajeFuncional("AD058"));
            }
            else if (this.Detalle.DatosEmpresa.Provincia != null && this.Detalle.DatosEmpresa.Provincia.Codigo == "99")
            {
                this.Detalle.DatosEmpresa.Provincia.SetPropertyError("Codigo", base.MensajesUsuario.ObtenerMensajeFuncional("AD058"));
            }

            // Dependent fields are checked only once the province has a description.
            if (this.Detalle.DatosEmpresa.Provincia != null && !string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Provincia.Descripcion))
            {
                // The municipality code is kept only when its first two characters equal the
                // province code. For example, with province "28", "28079" stays and "08019" is
                // emptied.
                if (!this.Detalle.DatosEmpresa.Municipio.IsValid || string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Municipio.Codigo) || !this.Detalle.DatosEmpresa.Provincia.Codigo.Equals(this.Detalle.DatosEmpresa.Municipio.Codigo.Substring( 0 , 2 )))
                {
                    this.Detalle.DatosEmpresa.Municipio.Codigo = string.Empty;
                }

                // The postal code is left-padded to five digits before its prefix is taken. So
                // "8001" becomes "08001", giving "08", which matches province "08".
                if (string.IsNullOrEmpty(this.Detalle.DatosEmpresa.CodigoPostal) || (!string.IsNullOrEmpty(this.Detalle.DatosEmpresa.CodigoPostal) && !this.Detalle.DatosEmpresa.Provincia.Codigo.Equals(this.Detalle.DatosEmpresa.CodigoPostal.PadLeft(5, '0').Substring(0, 2))))
                {
                    this.Detalle.DatosEmpresa.CodigoPostal = string.Empty;
                }
            }
        }

        public void detalle_datosEmpresas_Municipio()
        {
            this.Detalle.DatosEmpresa.SetPropertyError("Municipio", null);
            if (this.Detalle.DatosEmpresa.Municipio != null)
            {
                this.Detalle.DatosEmpresa.Municipio.SetPropertyError("Codigo", null);
            }
            if (this.Detalle.DatosEmpresa.Municipio == null)
            {
                this.Detalle.DatosEmpresa.SetPropertyError("Municipio", base.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Municipio"));
            }
            else if (string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Municipio.Codigo))
            {
                this.Detalle.DatosEmpresa.Municipio.SetPropertyError("Codigo", base.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Municipio"));
            }
            else if (this.Detalle.DatosEmpresa.Municipio != null && !string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Municipio.Codigo) && string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Municipio.Descripcion))
            {
                this.Detalle.DatosEmpresa.Municipio.SetPropertyError("Codigo", base.MensajesUsuario.ObtenerMensajeFuncional("AD058"));
            }
            else if (this.Detalle.DatosEmpresa.Provincia == null || string.IsNullOrEmpty(this.Detalle.DatosEmpresa.Provincia.Codigo))
            {
                this.Detalle.DatosEmpresa.Municipio.Codigo = "";
                this.Detalle.DatosEmpresa.Municipio.Descripcion = "";
            }
        }
        #endregion
    }
}
