/*
 * Validates the header, workplace and worker data of an accident-report detail as individual
 * properties change, recording errors on the bound entities through SetPropertyError with
 * functional messages looked up by code. Most checks first reset the error on the affected
 * property, re-check it, and then cascade into related checks: dates against each other, contract
 * against situation and workforce, and province against municipality and postal code. Handlers for
 * code/description sub-objects resolve the description through CodigoDescripcionBusiness and then
 * re-enter the worker validator with the parent property name. Every header or worker pass ends by
 * notifying its section through detalle_ValidarPropertyChanged, so one edit can set off several
 * nested passes.
 */
#region Usings

using System;
using Unity;
using System.Windows;
using Fenlaro.Comun.Delta.MVVM.ViewModel;

using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Comun.WPF.Extensions;
using System.Windows.Controls;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;


#endregion

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel : DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region DatosLugar

        /// <summary>
        /// Checks the workplace postal code against the workplace province. The province code must
        /// equal the first two characters of the postal code after padding it to five characters.
        /// For example, "8001" pads to "08001", so it passes only with province "08". The mismatch
        /// check runs only when a postal code exists and the province has both a code and a
        /// description. When the province is null or has no code, the postal code is emptied
        /// instead, so a code never stays without a province to match.
        /// </summary>
        private void validar_DatosLugar_CodigoPostal()
        {
            // Validamos el cp del centro
            if (!String.IsNullOrEmpty(Detalle.DatosLugar.CodigoPostalCentro) && Detalle.DatosLugar.ProvinciaCentro != null && !String.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Codigo) && !String.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Descripcion) && !Detalle.DatosLugar.ProvinciaCentro.Codigo.Equals(Detalle.DatosLugar.CodigoPostalCentro.PadLeft(5, '0').Substring(0, 2)))
            {
                // A province that does not match the postal-code prefix is reported on the postal
                // code field with AD058.
                Detalle.DatosLugar.SetPropertyError("CodigoPostalCentro", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
            }
            else if (Detalle.DatosLugar.ProvinciaCentro == null || String.IsNullOrEmpty(Detalle.DatosLugar.ProvinciaCentro.Codigo))
            {
                Detalle.DatosLugar.CodigoPostalCentro = "";
            }
        }

        #endregion

        #region "detalle_ValidarPropertyChanged"

        /// <summary>
        /// Handles a change in the header section. After the per-property check it always notifies
        /// "DatosCabecera", including for property names that have no case.
        /// </summary>
        public void detalle_datosCabecera_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "Tipo":
                    // The report type takes part in the leave-date rules, so changing it reruns
                    // the accident FechaBaja validation.
                    detalle_datosAccidente_ValidarPropertyChanged("FechaBaja");
                    break;
                case "FormatoRemision":
                    Detalle.DatosCabecera.SetPropertyError("FormatoRemision", null);
                    // The remittance format is required only for DELTACONTA presentations. When
                    // param is null or another presentation type is used, the error stays cleared.
                    if (param != null && param.TipoPresentacion == Presentacion.DELTACONTA && string.IsNullOrEmpty(Detalle.DatosCabecera.FormatoRemision))
                        Detalle.DatosCabecera.SetPropertyError("FormatoRemision", MensajesUsuario.ObtenerMensajeFuncional("D0017", "El Formato de la Remesa"));
                    break;
            }
            this.detalle_ValidarPropertyChanged("DatosCabecera");
        }

        /// <summary>
        /// Central validator for the worker section. It calls itself with other property names:
        /// Nacionalidad from TipoIPF, CodigoPostal and Municipio from Provincia, and TipoContrato
        /// from Situacion. Each nested call also ends by notifying "DatosTrabajador", so that
        /// notification can fire several times per edit. Apellido2, Telefono, TextoConvenio and any
        /// unlisted name only trigger the final notification.
        /// </summary>
        public void detalle_datosTrabajador_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "Nombre":
                    // Nombre uses the reset-then-require pattern: null or empty yields D0015 with
                    // the field label as its argument. Apellido1, Sexo, TextoOcupacion and
                    // Domicilio follow the same pattern.
                    Detalle.DatosTrabajador.SetPropertyError("Nombre", null);
                    if (String.IsNullOrEmpty(detalle.DatosTrabajador.Nombre))
                        Detalle.DatosTrabajador.SetPropertyError("Nombre", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Nombre"));
                   
                    break;
                case "Apellido1":
                    Detalle.DatosTrabajador.SetPropertyError("Apellido1", null);
                    if (String.IsNullOrEmpty(detalle.DatosTrabajador.Apellido1))
                        Detalle.DatosTrabajador.SetPropertyError("Apellido1", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Apellido 1"));                       
                    break;
                case "Apellido2":
                    break;
                case "Sexo":
                    Detalle.DatosTrabajador.SetPropertyError("Sexo", null);
                    if (String.IsNullOrEmpty(detalle.DatosTrabajador.Sexo))
                        Detalle.DatosTrabajador.SetPropertyError("Sexo", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Sexo"));
                    break;
                case "Naff":
                    Detalle.DatosTrabajador.SetPropertyError("Naff", null);
                    // The Naff is rejected when it is null, empty or incomplete, and all three
                    // cases give the same required-field message.
                    if ((detalle.DatosTrabajador.Naff == null || detalle.DatosTrabajador.Naff.EstaVacio()) || detalle.DatosTrabajador.Naff.EstaIncompleto())
                        Detalle.DatosTrabajador.SetPropertyError("Naff", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Naff"));
                    
                    break;
                case "FechaNacimiento":
                    Detalle.DatosTrabajador.SetPropertyError("FechaNacimiento", null);
                    if (detalle.DatosTrabajador.FechaNacimiento == null)
                        Detalle.DatosTrabajador.SetPropertyError("FechaNacimiento", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Nacimiento"));
                    else
                    {
                        // Birth and entry dates are validated as a pair. Changing the birth date
                        // runs its own check and then refreshes the entry-date error, so a stale
                        // error on the other date does not survive.
                        validar_DatosTrabajador_FechaNacimiento();

                        // Al cambiar la fecha nacimiento, hay que revalidar la fecha de ingreso
                       Detalle.DatosTrabajador.SetPropertyError("FechaIngreso", null);
                       if (detalle.DatosTrabajador.FechaIngreso == null)                           
                            Detalle.DatosTrabajador.SetPropertyError("FechaIngreso", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Ingreso"));                       
                       else
                       {
                            validar_DatosTrabajador_FechaIngreso();                         
                       }
                     
                    }

                    break;
                
                case "FechaIngreso":
                    Detalle.DatosTrabajador.SetPropertyError("FechaIngreso", null);
                    if (detalle.DatosTrabajador.FechaIngreso == null)
                        Detalle.DatosTrabajador.SetPropertyError("FechaIngreso", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Ingreso"));

                    validar_DatosTrabajador_FechaIngreso();

                    // After the entry-date checks, the birth date is revalidated from scratch,
                    // which mirrors the FechaNacimiento case.
                    Detalle.DatosTrabajador.SetPropertyError("FechaNacimiento", null);
                    if (detalle.DatosTrabajador.FechaNacimiento == null)
                    {
                        Detalle.DatosTrabajador.SetPropertyError("FechaNacimiento", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Fecha de Nacimiento"));
                    }
                    else
                    {
                        validar_DatosTrabajador_FechaNacimiento();
                    }
          
                    // A change to the entry date also reruns the accident-date validation.
                    validar_datosAccidente_FechaAccidente();

                    break;
                case "TipoIPF":
                    // Changing the document type clears any error on the nationality code and
                    // reruns the Nacionalidad case, which delegates to
                    // validar_DatosTrabajador_Nacionalidad.
                    Detalle.DatosTrabajador.Nacionalidad.SetPropertyError("Codigo", null);
                    detalle_datosTrabajador_ValidarPropertyChanged("Nacionalidad");
                    break;

                case "ClaveIPF":
                    // This applies only when IPF exists and its type equals TipoIPF.NIF; every
                    // other document type leaves the nationality untouched.
                    if (Detalle.DatosTrabajador.IPF != null && Detalle.DatosTrabajador.IPF.TipoIPF.HasValue && Detalle.DatosTrabajador.IPF.TipoIPF == (int)TipoIPF.NIF)
                    {                      
                        // Si es tipo comun hay que informar la nacionalidad por defecto Esp. de forma automatica.
                        if (Detalle.DatosTrabajador.Nacionalidad == null)
                        {
                            // A missing nationality is created as an empty PAISES entry so that a
                            // code can be assigned to it.
                            Detalle.DatosTrabajador.Nacionalidad = new CodigoDescripcionDetail(TiposCodigoDescripcion.PAISES);
                        }
                        
                        // Any nationality code already chosen is overwritten here, not only an
                        // empty one.
                        Detalle.DatosTrabajador.Nacionalidad.Codigo = NacionalidadEspañola;
                    }
                    break;

                case "Nacionalidad":
                    validar_DatosTrabajador_Nacionalidad();
                    break;

                case "TextoOcupacion":
                    Detalle.DatosTrabajador.SetPropertyError("TextoOcupacion", null);
                    if (String.IsNullOrEmpty(detalle.DatosTrabajador.TextoOcupacion))
                        Detalle.DatosTrabajador.SetPropertyError("TextoOcupacion", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Texto Ocupación"));
                    break;

                case "CNO":
                    // The occupation code gets one of two errors: an empty code gives the required
                    // message D0015, and a code whose description is empty gives AD058. The reset
                    // here passes an empty string rather than null.
                    Detalle.DatosTrabajador.CodigoOcupacion.SetPropertyError("Codigo", "");
                    if (Detalle.DatosTrabajador.CodigoOcupacion == null || String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoOcupacion.Codigo))
                    {
                        Detalle.DatosTrabajador.CodigoOcupacion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Código de Ocupación"));
                    }
                    else if (Detalle.DatosTrabajador.CodigoOcupacion != null && !String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoOcupacion.Codigo) && String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoOcupacion.Descripcion))
                    {
                        Detalle.DatosTrabajador.CodigoOcupacion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    break;

                case "AntiguedadDias":
                    Detalle.DatosTrabajador.SetPropertyError("AntiguedadDias", null);
                    // Seniority is given either in days or in months. When both are null, both
                    // fields receive a required error, so the user can fill either one.
                    if (Detalle.DatosTrabajador.AntiguedadDias == null && Detalle.DatosTrabajador.AntiguedadMeses == null)
                    {
                        Detalle.DatosTrabajador.SetPropertyError("AntiguedadDias", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Antigüedad en Días"));
                        Detalle.DatosTrabajador.SetPropertyError("AntiguedadMeses", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Antigüedad en Meses"));
                    }
                    else
                    {
                        if (Detalle.DatosTrabajador.AntiguedadDias != null)
                        {
                            // Entering days clears months and its error, which keeps the two
                            // mutually exclusive. Days must be within 1 to 30, so for example 31
                            // or 0 yields AD186.
                            Detalle.DatosTrabajador.AntiguedadMeses = null;
                            Detalle.DatosTrabajador.SetPropertyError("AntiguedadMeses", null);

                            if (Detalle.DatosTrabajador.AntiguedadDias < 1 || Detalle.DatosTrabajador.AntiguedadDias > 30)
                                Detalle.DatosTrabajador.SetPropertyError("AntiguedadDias", this.MensajesUsuario.ObtenerMensajeFuncional("AD186"));
                        }                       
                    }
                    break;

                case "AntiguedadMeses":
                    Detalle.DatosTrabajador.SetPropertyError("AntiguedadMeses", null);
                    // This case mirrors the days case, with the roles of the two fields swapped.
                    if (Detalle.DatosTrabajador.AntiguedadMeses == null && Detalle.DatosTrabajador.AntiguedadDias == null)
                    {
                        Detalle.DatosTrabajador.SetPropertyError("AntiguedadDias", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Antigüedad en Días"));
                        Detalle.DatosTrabajador.SetPropertyError("AntiguedadMeses", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Antigüedad en Meses"));
                    }
                    else
                    {
                        if (Detalle.DatosTrabajador.AntiguedadMeses != null)
                        {
                            // Entering months clears days and its error. Months must be within 1
                            // to 660, so for example 661 yields AD187.
                            Detalle.DatosTrabajador.AntiguedadDias = null;
                            Detalle.DatosTrabajador.SetPropertyError("AntiguedadDias", null);
                            if (Detalle.DatosTrabajador.AntiguedadMeses < 1 || Detalle.DatosTrabajador.AntiguedadMeses > 660)
                                Detalle.DatosTrabajador.SetPropertyError("AntiguedadMeses", this.MensajesUsuario.ObtenerMensajeFuncional("AD187"));
                        }  
                    }
                    break;

                case "TipoContrato":
                    // The contract code gets AD058 when it has no description. A missing code is
                    // required unless Situacion is "3" or "4". The two conditions cannot both
                    // hold, so at most one error remains.
                    Detalle.DatosTrabajador.TipoContrato.SetPropertyError("Codigo", null);
                    if (Detalle.DatosTrabajador.TipoContrato != null && !String.IsNullOrEmpty(Detalle.DatosTrabajador.TipoContrato.Codigo) && String.IsNullOrEmpty(Detalle.DatosTrabajador.TipoContrato.Descripcion))
                    {
                        Detalle.DatosTrabajador.TipoContrato.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }

                    if ((Detalle.DatosTrabajador.TipoContrato == null || String.IsNullOrEmpty(Detalle.DatosTrabajador.TipoContrato.Codigo))
                            && (Detalle.DatosTrabajador.Situacion != "3" && Detalle.DatosTrabajador.Situacion != "4" ))
                    {
                        Detalle.DatosTrabajador.TipoContrato.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Tipo de Contrato"));
                    }

                    // Al cambiar el tipo de contrato, revalidamos la plantilla               
                    detalle_datosEmpresas_ValidarPropertyChanged("Plantilla");
                    break;

                case "RegimenSS":
                    // After the regime is validated, Situacion is emptied and a "Situacion" change
                    // is raised on this view model so the bound view refreshes. Every regime
                    // change therefore forces the situation to be chosen again.
                    validar_DatosTrabajador_RegimenSS();
                    Detalle.DatosTrabajador.Situacion = "";
                    this.RaisePropertyChanged("Situacion");                                     
                    break;

                case "Situacion":
                    // An empty situation is required. The cascade below follows because the leave
                    // date, CCC, CIF and contract rules all read the situation.
                    Detalle.DatosTrabajador.SetPropertyError("Situacion", null);
                    if (String.IsNullOrEmpty(Detalle.DatosTrabajador.Situacion))
                    {
                        Detalle.DatosTrabajador.SetPropertyError("Situacion", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Situación Profesional"));
                    }                    
                    // Al cambiar la situacion, revalidamos la fecha de baja
                    detalle_datosAccidente_ValidarPropertyChanged("FechaBaja");

                    // Al cambiar la situacion, revalidamos el CCC, tipo de contrato y la plantilla
                    Validacion_CCC_Empresas_Inicial();
                    detalle_datosEmpresas_ValidarPropertyChanged("Cif");                                     
                    // This reruns the contract check, since its requirement is waived only for
                    // situations "3" and "4".
                    detalle_datosTrabajador_ValidarPropertyChanged("TipoContrato");                   
                    break;

                case "TextoConvenio":
                    break;

                case "CNAE":
                    // The CNAE is required, and a code without a description gets AD058. The two
                    // conditions are disjoint, so at most one error is set.
                    Detalle.DatosTrabajador.CodigoCNAE.SetPropertyError("Codigo", null);
                    if (Detalle.DatosTrabajador.CodigoCNAE == null || String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoCNAE.Codigo))
                    {
                        Detalle.DatosTrabajador.CodigoCNAE.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("D0015", "El CNAE"));
                    }
                    if (Detalle.DatosTrabajador.CodigoCNAE != null && !String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoCNAE.Codigo) && String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoCNAE.Descripcion))
                    {
                        Detalle.DatosTrabajador.CodigoCNAE.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }

                    // Como es un desplegable hijo de CNAE, validamos en cascada la ocupación
                    detalle_datosTrabajador_ocupacion_ValidarPropertyChanged("Codigo");
                    break;

                case "Ocupacion":
                    // An empty occupation is accepted with no error; only a code whose description
                    // is empty is flagged with AD058.
                    Detalle.DatosTrabajador.Ocupacion.SetPropertyError("Codigo", null);
                    if (Detalle.DatosTrabajador.Ocupacion == null || String.IsNullOrEmpty(Detalle.DatosTrabajador.Ocupacion.Codigo))
                    {
                    }
                    else if (Detalle.DatosTrabajador.Ocupacion != null && !String.IsNullOrEmpty(Detalle.DatosTrabajador.Ocupacion.Codigo) && String.IsNullOrEmpty(Detalle.DatosTrabajador.Ocupacion.Descripcion))
                    {
                        Detalle.DatosTrabajador.Ocupacion.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }

                    break;

                case "Domicilio":
                    Detalle.DatosTrabajador.SetPropertyError("Domicilio", null);
                    //Validacion informacion del trabajador
                    if (String.IsNullOrEmpty(detalle.DatosTrabajador.Domicilio))
                        Detalle.DatosTrabajador.SetPropertyError("Domicilio", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Domicilio"));
                    break;

                case "Telefono":
                    break;

                case "Provincia":
                    // The province is required, and a province code without a description gets
                    // AD058.
                    Detalle.DatosTrabajador.Provincia.SetPropertyError("Codigo", null);
                    //Validacion informacion del trabajador
                    if (Detalle.DatosTrabajador.Provincia == null || String.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Codigo))
                    {
                        Detalle.DatosTrabajador.Provincia.SetPropertyError("Codigo", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "La Provincia"));
                    }
                    else if (Detalle.DatosTrabajador.Provincia != null && !String.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Codigo) && String.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Descripcion))
                    {
                        Detalle.DatosTrabajador.Provincia.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }

                    // Validamos el cp en caso de que se informe
                    detalle_datosTrabajador_ValidarPropertyChanged("CodigoPostal");

                    // Comprobamos el Municipio y el CodigoPostal de acuerdo a la Provincia
                    if (!String.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Descripcion))
                    {
                        // The municipality is kept only if it is valid, has a code, and its first
                        // two characters equal the province code. For example, province "28" keeps
                        // municipality "28079", while "08019" is emptied.
                        if (!(Detalle.DatosTrabajador.Municipio.IsValid && !String.IsNullOrEmpty(Detalle.DatosTrabajador.Municipio.Codigo)) || !Detalle.DatosTrabajador.Provincia.Codigo.Equals(Detalle.DatosTrabajador.Municipio.Codigo.Substring(0, 2)))
                        {
                            Detalle.DatosTrabajador.Municipio.Codigo = string.Empty;
                        }

                        // The postal code is emptied when it is missing or its padded prefix
                        // differs from the province. For example, province "28" keeps "28001",
                        // while "8001" becomes "08001" and is cleared.
                        if (String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoPostal) || (!String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoPostal) && Detalle.DatosTrabajador.Provincia.Codigo.Equals(Detalle.DatosTrabajador.CodigoPostal.PadLeft(5, '0').Substring(0, 2)) == false))
                        {
                            Detalle.DatosTrabajador.CodigoPostal = string.Empty;
                        }
                    }

                    // The municipality is revalidated after any clearing above, so an emptied
                    // municipality now shows its required error unless the province is "99".
                    detalle_datosTrabajador_ValidarPropertyChanged("Municipio");
                    break;

                case "Municipio":
                    Detalle.DatosTrabajador.Municipio.SetPropertyError("Codigo", null);
                    //Validacion informacion del trabajador
                    if (Detalle.DatosTrabajador.Municipio == null || String.IsNullOrEmpty(Detalle.DatosTrabajador.Municipio.Codigo))
                    {
                        // The municipality is required unless the province code is "99". It is
                        // also required when there is no province at all.
                        if (Detalle.DatosTrabajador.Provincia == null || String.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Codigo) || Detalle.DatosTrabajador.Provincia.Codigo != "99")
                        {
                            Detalle.DatosTrabajador.Municipio.SetPropertyError("Codigo", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Municipio"));
                        }
                    }
                    // A municipality code without a description gets AD058, which replaces any
                    // required error set just above.
                    if (Detalle.DatosTrabajador.Municipio != null && !String.IsNullOrEmpty(Detalle.DatosTrabajador.Municipio.Codigo) && String.IsNullOrEmpty(Detalle.DatosTrabajador.Municipio.Descripcion))
                    {

                        Detalle.DatosTrabajador.Municipio.SetPropertyError("Codigo", MensajesUsuario.ObtenerMensajeFuncional("AD058"));
                    }
                    else if (Detalle.DatosTrabajador.Provincia == null || String.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Codigo))
                    {
                        Detalle.DatosTrabajador.Municipio.Codigo = "";
                        Detalle.DatosTrabajador.Municipio.Descripcion = "";
                    }

                    break;

                case "CodigoPostal":
                    Detalle.DatosTrabajador.SetPropertyError("CodigoPostal", null);
                    //Validacion informacion del trabajador
                    if (String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoPostal))
                    {
                        // The postal code is required unless the province code is "99". A
                        // non-empty code is passed to validar_DatosTrabajador_CodigoPostal for the
                        // format and province checks.
                        if (Detalle.DatosTrabajador.Provincia == null || String.IsNullOrEmpty(Detalle.DatosTrabajador.Provincia.Codigo) || Detalle.DatosTrabajador.Provincia.Codigo != "99")
                        {
                            Detalle.DatosTrabajador.SetPropertyError("CodigoPostal", this.MensajesUsuario.ObtenerMensajeFuncional("D0015", "El Código Postal"));
                        }
                    }
                    else
                    {
                        validar_DatosTrabajador_CodigoPostal();
                    }
                 
                    break;          

            }
            // Every worker pass ends here, including the nested passes started from the cases
            // above.
            this.detalle_ValidarPropertyChanged("DatosTrabajador");
        }

        #endregion

        #region "detalle_XXX_ValidarPropertyChaged"

        /// <summary>
        /// Any change inside the Naff object, whatever its property name, is handled as a change to
        /// Naff itself.
        /// </summary>
        public void detalle_datosTrabajador_Naff_ValidarPropertyChanged(string propertyName)
        {
            this.detalle_datosTrabajador_ValidarPropertyChanged("Naff");
        }

        /// <summary>
        /// Resolves the nationality description from its code through CodigoDescripcionBusiness,
        /// using the entry's own catalogue type and the current time as FechaModificacion. An empty
        /// code empties the description without a lookup.
        /// </summary>
        public void detalle_datosTrabajador_nacionalidad_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "Codigo":
                    if (String.IsNullOrEmpty(Detalle.DatosTrabajador.Nacionalidad.Codigo))
                        Detalle.DatosTrabajador.Nacionalidad.Descripcion = string.Empty;
                    else
                    {
                        CodigoDescripcionDetail descripcionDetail = null;

                        descripcionDetail = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = this.Detalle.DatosTrabajador.Nacionalidad.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosTrabajador.Nacionalidad.Tipo),
                            FechaModificacion = DateTime.Now
                        });

                        if (descripcionDetail != null)
                        {
                            Detalle.DatosTrabajador.Nacionalidad.Descripcion = descripcionDetail.Descripcion;
                        }
                        else
                        {
                            // When the lookup finds nothing, the whole object is replaced with a
                            // fresh empty PAISES entry. The handler is subscribed again because
                            // the new instance has no subscribers, and the unknown code is
                            // discarded.
                            Detalle.DatosTrabajador.Nacionalidad = new CodigoDescripcionDetail(TiposCodigoDescripcion.PAISES);
                            Detalle.DatosTrabajador.Nacionalidad.ValidarPropertyChanged += detalle_datosTrabajador_nacionalidad_ValidarPropertyChanged;
                        }
                    }

                    break;

            }
            // After the lookup, or for any other property name, the parent Nacionalidad field is
            // revalidated in the worker section.
            this.detalle_datosTrabajador_ValidarPropertyChanged("Nacionalidad");
        }

        /// <summary>
        /// Same lookup pattern for the occupation code. Here FechaModificacion is the accident
        /// leave date when it is set, and the current time otherwise, so the description is
        /// resolved as of the leave date if one exists.
        /// </summary>
        public void detalle_datosTrabajador_CNO_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "Codigo":
                    if (String.IsNullOrEmpty(Detalle.DatosTrabajador.CodigoOcupacion.Codigo))
                        Detalle.DatosTrabajador.CodigoOcupacion.Descripcion = string.Empty;
                    else
                    {
                        CodigoDescripcionDetail descripcionDetail = null;

                        descripcionDetail = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = this.Detalle.DatosTrabajador.CodigoOcupacion.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosTrabajador.CodigoOcupacion.Tipo),
                            FechaModificacion = Detalle.DatosAccidente.FechaBaja ?? DateTime.Now
                        });

                        if (descripcionDetail != null)
                        {
                            Detalle.DatosTrabajador.CodigoOcupacion.Descripcion = descripcionDetail.Descripcion;
                        }
                        else
                        {
                            // An unknown occupation code is replaced by an empty CNO entry with
                            // the handler re-attached. The CNO case then reports it as required.
                            Detalle.DatosTrabajador.CodigoOcupacion = new CodigoDescripcionDetail(TiposCodigoDescripcion.CNO);
                            Detalle.DatosTrabajador.CodigoOcupacion.ValidarPropertyChanged += detalle_datosTrabajador_CNO_ValidarPropertyChanged;
                        }
                    }

                    break;

            }
            this.detalle_datosTrabajador_ValidarPropertyChanged("CNO");
        }

        /// <summary>
        /// Same lookup pattern for the contract type with the CONTRATOS catalogue. The final
        /// TipoContrato pass applies the situation rule and revalidates the workforce.
        /// </summary>
        public void detalle_datosTrabajador_tipoContrato_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "Codigo":
                    if (String.IsNullOrEmpty(Detalle.DatosTrabajador.TipoContrato.Codigo))
                        Detalle.DatosTrabajador.TipoContrato.Descripcion = string.Empty;
                    else
                    {
                        CodigoDescripcionDetail descripcionDetail = null;

                        descripcionDetail = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = this.Detalle.DatosTrabajador.TipoContrato.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosTrabajador.TipoContrato.Tipo),
                            FechaModificacion = DateTime.Now
                        });

                        if (descripcionDetail != null)
                        {
                            Detalle.DatosTrabajador.TipoContrato.Descripcion = descripcionDetail.Descripcion;
                        }
                        else
                        {
                            // An unknown contract code becomes an empty entry with the handler
                            // re-attached. The contract case then requires a code unless Situacion
                            // is "3" or "4".
                            Detalle.DatosTrabajador.TipoContrato = new CodigoDescripcionDetail(TiposCodigoDescripcion.CONTRATOS);
                            Detalle.DatosTrabajador.TipoContrato.ValidarPropertyChanged += detalle_datosTrabajador_tipoContrato_ValidarPropertyChanged;
                        }
                    }

                    break;

            }
            this.detalle_datosTrabajador_ValidarPropertyChanged("TipoContrato");
        }

        /// <summary>
        /// Same lookup pattern for the Social Security regime with the REGSSOCIAL catalogue.
        /// </summary>
        public void detalle_datosTrabajador_regimenSS_ValidarPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "Codigo":
                    if (String.IsNullOrEmpty(Detalle.DatosTrabajador.RegimenSS.Codigo))
                        Detalle.DatosTrabajador.RegimenSS.Descripcion = string.Empty;
                    else
                    {
                        CodigoDescripcionDetail descripcionDetail = null;

                        descripcionDetail = CodigoDescripcionBusiness.ObtenerDescripcion(new CodigoDescripcionKey()
                        {
                            Codigo = this.Detalle.DatosTrabajador.RegimenSS.Codigo,
                            Tipo = EnumMapper.DecodeEnumTiposCodigoDescripcion(Detalle.DatosTrabajador.RegimenSS.Tipo),
                            FechaModificacion = DateTime.Now
                        });

                        if (descripcionDetail != null)
                        {
                            Detalle.DatosTrabajador.RegimenSS.Descripcion = descripcionDetail.Descripcion;
                        }
                        else
                        {
                            // An unknown regime code becomes an empty entry with the handler
                            // re-attached before the regime is revalidated.
                            Detalle.DatosTrabajador.RegimenSS = new CodigoDescripcionDetail(TiposCodigoDescripcion.REGSSOCIAL);
                            Detalle.DatosTrabajador.RegimenSS.ValidarPropertyChanged += detalle_datosTrabajador_regimenSS_ValidarPropertyChanged;
                        }
                    }

                    break;

            }
            // The final RegimenSS pass empties Situacion, so even a regime code that resolves
            // correctly resets the situation.
            this.detalle_datosTrabajador_ValidarPropertyChanged("RegimenSS");
        }

        #endregion
    }
}
