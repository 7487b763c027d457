using System;
using System.Windows;
using Fenlaro.Comun.Delta.MVVM.ViewModel;
using FENLARO.Accidentes.AyudaDelta.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.ParteAccidente.ViewModel
{
    public partial class DetalleParteAccidenteViewModel :
        DetalleViewModelBase<ParteAccidenteKey, string>
    {
        #region Métodos Protegidos

        /// <summary>
        /// Checks the whole report field by field and returns an empty string when everything is
        /// acceptable, or a user message otherwise. Missing required fields return early with
        /// AD156; every other check only clears esCorrecto, so all sections are still visited
        /// before AD155 is returned.
        /// </summary>
        private string VerificarCamposErroneos()
        {
            // hemos de recorrer todos los datacontext y comprobar
            // que todos los controles de entrada de datos es correcto.
            string mensajeDevuelto = "";
            bool esCorrecto = true;
            // la devolucion del resultado en la validación de cada datacontext,
            // no es suficiente dado que aunque la finalidad de la validación sea
            // correcta, puede ser un paso necesario para actualizar las propiedades GetError
            // y IsValid


            //Hemos de controlar los campos obligatorios
            if (string.IsNullOrEmpty(detalle.DatosCabecera.Tipo)) esCorrecto = false;
            // IPF is tested for null before its members are read. The IPF type and the IPF key are
            // both required.
            if (detalle.DatosTrabajador.IPF == null || !detalle.DatosTrabajador.IPF.TipoIPF.HasValue || string.IsNullOrEmpty(detalle.DatosTrabajador.IPF.ClaveIPF)) esCorrecto = false;
            if (!detalle.DatosAccidente.FechaAccidente.HasValue) esCorrecto = false;
            if (!detalle.DatosAccidente.FechaBaja.HasValue) esCorrecto = false;

            // Required fields are reported on their own, before any format check, so the user
            // first sees what is missing.
            if (!esCorrecto)
            {
                return MensajesUsuario.ObtenerMensajeFuncional("AD156");
            }
            {
                //Controles de IPF
                string lsResultado = "";
                // Throughout this block, an error from GetError counts only when the field
                // actually holds a value. Empty optional fields therefore pass even if GetError
                // reports them.
                lsResultado = detalle.DatosTrabajador.GetError("IPF");
                if (!string.IsNullOrEmpty(lsResultado))
                {
                    // ha dado error a la validación.
                    // en este caso, hemos de controlar que alguno de los dos campos
                    // esté relleno (a falta de control en el PKTable y/o BD)
                    if (!string.IsNullOrEmpty(detalle.DatosTrabajador.IPF.ClaveIPF) || detalle.DatosTrabajador.IPF.TipoIPF != null)
                    {
                        esCorrecto = false;
                    }
                }
                // Hemos de comprobar también que la Fecha de Nacimiento, si está, sea válida. De lo demás se encarga el tipo DateTime?
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.GetError("FechaNacimiento");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.FechaNacimiento.HasValue)
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar también que la Fecha de Ingreso, si está, sea válida. De lo demás se encarga el tipo DateTime?
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.GetError("FechaIngreso");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.FechaIngreso.HasValue)
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar que la Nacionalidad (controlados los eventos de salida, si es que se ha cumplimentado algo
                // está correcto, deberíamos también comprobar que estuviera controlado por la propiedad GetError).
                lsResultado = "";
                // Nacionalidad must not be null here, because GetError is called on it before the
                // null test on the next line. The same applies to every GetError("Codigo") call on
                // a sub-object below.
                lsResultado = detalle.DatosTrabajador.Nacionalidad.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.Nacionalidad != null &&
                    !string.IsNullOrEmpty(detalle.DatosTrabajador.Nacionalidad.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar también que el Tipo de Ocupacion, si lo hay sea válido. De lo demás se encarga el tipo Tipo Ocupacion
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.CodigoOcupacion.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.CodigoOcupacion != null &&
                    !string.IsNullOrEmpty(detalle.DatosTrabajador.CodigoOcupacion.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar también que el Tipo de Contrato, si lo hay sea válido. De lo demás se encarga el tipo ComboCodigoDescripcion
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.TipoContrato.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.TipoContrato != null && !string.IsNullOrEmpty(detalle.DatosTrabajador.TipoContrato.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar también que la Regimen SS, si la hay sea válida. De lo demás se encarga el tipo ComboCodigoDescripcion
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.RegimenSS.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.RegimenSS != null && !string.IsNullOrEmpty(detalle.DatosTrabajador.RegimenSS.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar también que la Codigo CNAE, si lo hay sea válido. De lo demás se encarga el tipo CodigoCNAE
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.CodigoCNAE.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.CodigoCNAE != null && !string.IsNullOrEmpty(detalle.DatosTrabajador.CodigoCNAE.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar también que la Ocupacion, si lo hay sea válido. De lo demás se encarga el tipo Ocupacion
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.Ocupacion.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.Ocupacion != null && !string.IsNullOrEmpty(detalle.DatosTrabajador.Ocupacion.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar que la Provincia (controlados los eventos de salida, si la hay hayestá correcto, deberíamos también comprobar que estuviera controlado por la propiedad GetError).
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.Provincia.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.Provincia != null &&
                    !string.IsNullOrEmpty(detalle.DatosTrabajador.Provincia.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar que el Municipio (controlados los eventos de salida, si lo hay está correcto, deberíamos también comprobar que estuviera controlado por la propiedad GetError).
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.Municipio.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosTrabajador.Municipio != null &&
                    !string.IsNullOrEmpty(detalle.DatosTrabajador.Municipio.Codigo))
                {
                    esCorrecto = false;
                }

                // y el CP.
                lsResultado = "";
                lsResultado = detalle.DatosTrabajador.GetError("CodigoPostal");
                if (!string.IsNullOrEmpty(lsResultado) && !string.IsNullOrEmpty(detalle.DatosTrabajador.CodigoPostal))
                {
                    esCorrecto = false;
                }


                // Si llegamos a este punto, hemos validado sin marcar los errores de los datos
                // del Trabajador, hemos de validar los errores de los datos de la Empresa
                lsResultado = detalle.DatosEmpresa.GetError("Ccc");
                // A CCC error counts only when at least one of Control, Provincia or Secuencia is
                // filled, so a fully empty CCC passes this check.
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosEmpresa.Ccc != null && (detalle.DatosEmpresa.Ccc.Control != null || detalle.DatosEmpresa.Ccc.Provincia != null || detalle.DatosEmpresa.Ccc.Secuencia != null))
                    esCorrecto = false;

                // validamos los datos del cif
                lsResultado = detalle.DatosEmpresa.GetError("Cif");
                // A CIF error counts only when the letter, the number or the control digit is
                // present.
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosEmpresa.Cif != null && (detalle.DatosEmpresa.Cif.Letra != null || !String.IsNullOrEmpty(detalle.DatosEmpresa.Cif.Numero) || detalle.DatosEmpresa.Cif.DigitoControl != null)) esCorrecto = false;

                // Validamos el código CNAE de la tabla.
                lsResultado = detalle.DatosEmpresa.CodigoCNAE.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosEmpresa.CodigoCNAE != null && !string.IsNullOrEmpty(detalle.DatosEmpresa.CodigoCNAE.Codigo))
                {
                    esCorrecto = false;
                }

                // Validamos la provincia
                lsResultado = detalle.DatosEmpresa.Provincia.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosEmpresa.Provincia != null &&
                    !string.IsNullOrEmpty(detalle.DatosEmpresa.Provincia.Codigo))
                {
                    esCorrecto = false;
                }

                // Validamos el municipio
                lsResultado = detalle.DatosEmpresa.Municipio.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosEmpresa.Municipio != null &&
                    !string.IsNullOrEmpty(detalle.DatosEmpresa.Municipio.Codigo))
                {
                    esCorrecto = false;
                }
                // y el CP.
                lsResultado = detalle.DatosEmpresa.GetError("CodigoPostal");
                if (!string.IsNullOrEmpty(lsResultado) && !string.IsNullOrEmpty(detalle.DatosEmpresa.CodigoPostal))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar que el Pais (controlados los eventos de salida, si la hay hayestá correcto, deberíamos también comprobar que estuviera controlado por la propiedad GetError).
                lsResultado = "";
                lsResultado = detalle.DatosLugar.Pais.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosLugar.Pais != null &&
                    !string.IsNullOrEmpty(detalle.DatosLugar.Pais.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar que la Provincia (controlados los eventos de salida, si la hay hayestá correcto, deberíamos también comprobar que estuviera controlado por la propiedad GetError).
                lsResultado = detalle.DatosLugar.Provincia.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosLugar.Provincia != null &&
                    !string.IsNullOrEmpty(detalle.DatosLugar.Provincia.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar que el Municipio (controlados los eventos de salida, si lo hay esté correcto, deberíamos también comprobar que estuviera controlado por la propiedad GetError).
                lsResultado = "";
                lsResultado = detalle.DatosLugar.Municipio.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosLugar.Municipio != null &&
                    !string.IsNullOrEmpty(detalle.DatosLugar.Municipio.Codigo))
                {
                    esCorrecto = false;
                }
                //Hemos de comprobar el cif de la otra empresa
                lsResultado = detalle.DatosLugar.GetError("CIFOtraEmpresa");
                // The other company's CIF follows the same rule: it is ignored when entirely
                // empty.
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosLugar.CIFOtraEmpresa != null && (detalle.DatosLugar.CIFOtraEmpresa.Letra != null || !String.IsNullOrEmpty(detalle.DatosLugar.CIFOtraEmpresa.Numero) || detalle.DatosLugar.CIFOtraEmpresa.DigitoControl != null)) esCorrecto = false;

                // validamos los datos del ccc del centro
                lsResultado = detalle.DatosLugar.GetError("CccCentro");
                // The work centre CCC follows the same rule as the employer's CCC.
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosLugar.CccCentro != null && (detalle.DatosLugar.CccCentro.Control != null || detalle.DatosLugar.CccCentro.Provincia != null || detalle.DatosLugar.CccCentro.Secuencia != null))
                    esCorrecto = false;

                // Hemos de comprobar que la Provincia (controlados los eventos de salida, si la hay hayestá correcto, deberíamos también comprobar que estuviera controlado por la propiedad GetError).
                lsResultado = detalle.DatosLugar.ProvinciaCentro.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosLugar.ProvinciaCentro != null &&
                    !string.IsNullOrEmpty(detalle.DatosLugar.ProvinciaCentro.Codigo))
                {
                    esCorrecto = false;
                }

                // Hemos de comprobar que el Municipio (controlados los eventos de salida, si lo hay esté correcto, deberíamos también comprobar que estuviera controlado por la propiedad GetError).
                lsResultado = "";
                lsResultado = detalle.DatosLugar.MunicipioCentro.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosLugar.MunicipioCentro != null &&
                    !string.IsNullOrEmpty(detalle.DatosLugar.MunicipioCentro.Codigo))
                {
                    esCorrecto = false;
                }

                // y el CP del centro.
                lsResultado = "";
                lsResultado = detalle.DatosLugar.GetError("CodigoPostalCentro");
                if (!string.IsNullOrEmpty(lsResultado) && !string.IsNullOrEmpty(detalle.DatosLugar.CodigoPostalCentro))
                {
                    esCorrecto = false;
                }

                // Validamos el código CNAE de la tabla.
                lsResultado = detalle.DatosLugar.CodCNAECentro.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosLugar.CodCNAECentro != null && !string.IsNullOrEmpty(detalle.DatosLugar.CodCNAECentro.Codigo))
                {
                    esCorrecto = false;
                }

                // Si llegamos a este punto, hemos validado sin marcar los errores de los datos
                // del sección de lugar y trabajo, hemos de validar los errores de los datos del accidente
                lsResultado = "";
                lsResultado = detalle.DatosAccidente.GetError("FechaAccidente");
                // The accident and leave dates are known to have values at this point, because the
                // required check above returned otherwise. Their GetError result therefore always
                // counts.
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.FechaAccidente.HasValue)
                {
                    esCorrecto = false;
                }

                lsResultado = "";
                lsResultado = detalle.DatosAccidente.GetError("FechaBaja");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.FechaBaja.HasValue)
                {
                    esCorrecto = false;
                }

                // Validamos el código CodAccDes de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAccidente.CodAccDes.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.CodAccDes != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAccDes.Codigo))
                {
                    esCorrecto = false;
                }
                // Validamos el código CodActFisica de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAccidente.CodActFisica.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.CodActFisica != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodActFisica.Codigo))
                {
                    esCorrecto = false;
                }
                // Validamos el código CodAgenteCausante de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAccidente.CodAgenteCausante.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.CodAgenteCausante != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteCausante.Codigo))
                {
                    esCorrecto = false;
                }
                // Validamos el código CodAgenteMaterialAF de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAccidente.CodAgenteMaterialAF.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.CodAgenteMaterialAF != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteMaterialAF.Codigo))
                {
                    esCorrecto = false;
                }
                // Validamos el código CodAgenteMaterialDesv de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAccidente.CodAgenteMaterialDesv.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.CodAgenteMaterialDesv != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo))
                {
                    esCorrecto = false;
                }

                // Validamos el código CodFormaLesion de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAccidente.CodFormaLesion.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.CodFormaLesion != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodFormaLesion.Codigo))
                {
                    esCorrecto = false;
                }
                // Validamos el código CodTipoLugar de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAccidente.CodTipoLugar.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.CodTipoLugar != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodTipoLugar.Codigo))
                {
                    esCorrecto = false;
                }
                // Validamos el código CodTipoTrabajo de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAccidente.CodTipoTrabajo.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAccidente.CodTipoTrabajo != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodTipoTrabajo.Codigo))
                {
                    esCorrecto = false;
                }


                // Si llegamos a este punto, hemos validado sin marcar los errores de los datos
                // del accidente, hemos de validar los errores de los datos de las asistenciales
                lsResultado = "";
                lsResultado = detalle.DatosAsistenciales.Lesion.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAsistenciales.Lesion != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.Lesion.Codigo))
                {
                    esCorrecto = false;
                }
                // Validamos el código GradoLesion de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAsistenciales.GetError("GradoLesion");
                // GradoLesion is a plain string, not a coded sub-object, so its error is read from
                // DatosAsistenciales itself.
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAsistenciales.GradoLesion != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.GradoLesion))
                {
                    esCorrecto = false;
                }
                // Validamos el código ParteCuerpo de la tabla.
                lsResultado = "";
                lsResultado = detalle.DatosAsistenciales.ParteCuerpo.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosAsistenciales.ParteCuerpo != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.ParteCuerpo.Codigo))
                {
                    esCorrecto = false;
                }

                // Si llegamos a este punto, hemos validado sin marcar los errores de los datos
                // de las asistenciales, hemos de validar los errores de los datos economicos
                lsResultado = "";
                lsResultado = detalle.DatosEconomicos.GetError("BaseBPromedio");
                // An economic amount with an error counts only when it has a value. Empty amounts
                // pass.
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosEconomicos.BaseBPromedio.HasValue)
                {
                    esCorrecto = false;
                }
                lsResultado = "";
                lsResultado = detalle.DatosEconomicos.GetError("TotalBRDiaria");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosEconomicos.TotalBRDiaria.HasValue)
                {
                    esCorrecto = false;
                }
                lsResultado = "";
                lsResultado = detalle.DatosEconomicos.GetError("BaseReguladoraA");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosEconomicos.BaseReguladoraA.HasValue)
                {
                    esCorrecto = false;
                }

                // Si llegamos a este punto, hemos validado sin marcar los errores de los datos
                // economicos, hemos de validar los errores de los datos de la firma
                lsResultado = "";
                lsResultado = detalle.DatosFirma.Entidad.GetError("Codigo");
                if (!string.IsNullOrEmpty(lsResultado) && detalle.DatosFirma.Entidad != null && !string.IsNullOrEmpty(detalle.DatosFirma.Entidad.Codigo))
                {
                    esCorrecto = false;
                }

                // Si llegamos a este punto y algún dato no es correcto, devolvemos el mensaje de error.
                lsResultado = "";
                // AD155 is returned only after every section has been checked. An empty return
                // means the report may be saved.
                if (!esCorrecto)
                {
                    mensajeDevuelto = MensajesUsuario.ObtenerMensajeFuncional("AD155", "la grabación");
                }

                return mensajeDevuelto;

            }
        }


        protected void GrabarRemesarExecute()
        {
            try
            {
                // This only informs the user. The flow does not return here, so the validations
                // and the save below still run for a report in this state.
                if (Detalle != null && Detalle.Estado == "REMESADO")
                {
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD206"));
                }

                // The checks are chained. Each one runs only while mensajeDevuelto is still empty,
                // so the first failing check decides the single message shown and the later checks
                // are skipped.
                string mensajeDevuelto = VerificarCampos();

                if (string.IsNullOrEmpty(mensajeDevuelto))
                {
                    if (!AlgunaModalidadMarcada()) // Independiente de que esté guardrar a true o false
                    {
                        mensajeDevuelto = MensajesUsuario.ObtenerMensajeFuncional("AD115");
                    }
                }

                if (string.IsNullOrEmpty(mensajeDevuelto))
                {
                    if (!ValidacionDocumentoAutonomo())
                    {
                        mensajeDevuelto = MensajesUsuario.ObtenerMensajeFuncional("AD193");
                    }
                }

                if (string.IsNullOrEmpty(mensajeDevuelto))
                {
                    if (!ValidacionCIFEmpresas())
                    {
                        mensajeDevuelto = MensajesUsuario.ObtenerMensajeFuncional("AD194");
                    }
                }

                if (string.IsNullOrEmpty(mensajeDevuelto))
                {
                    if (!ValidacionCCCEmpresas())
                    {
                        mensajeDevuelto = MensajesUsuario.ObtenerMensajeFuncional("AD195");
                    }
                }

                #region Mejoras VALIDAR PARTE
                if (!string.IsNullOrEmpty(mensajeDevuelto))
                {
                    ShowErrorMessageBox(mensajeDevuelto);
                    return;
                }
                #region Validar que el acta no exista o que exista para la misma entidad_cod
                // The .Value reads on both dates assume the earlier checks have filled them. A
                // null date would throw InvalidOperationException, which the catch below handles.
                // This copy carries only the fields ValidarParte needs: the key, the employer's
                // CCC and CIF, and the worker's situation.
                var detailParteAccidente = new ParteAccidenteDetail
                {
                    ClaveAccidente = new ParteAccidenteKey()
                    {
                        FechaAccidente = Detalle.DatosAccidente.FechaAccidente.Value,
                        FechaBaja = Detalle.DatosAccidente.FechaBaja.Value,
                        ActeReca = Detalle.DatosCabecera.Tipo,
                        Ipf = new IPF { TipoIPF = Detalle.DatosTrabajador.IPF.TipoIPF, ClaveIPF = Detalle.DatosTrabajador.IPF.ClaveIPF },
                        CodParte = Detalle.ClaveAccidente.CodParte
                    },
                    DatosEmpresa = new EmpresaDetail()
                    {
                        Ccc = new CCC()
                        {
                            Provincia = Detalle.DatosEmpresa.Ccc == null ? null : Detalle.DatosEmpresa.Ccc.Provincia == null ? (int?)null : Detalle.DatosEmpresa.Ccc.Provincia,
                            Secuencia = Detalle.DatosEmpresa.Ccc == null ? null : Detalle.DatosEmpresa.Ccc.Secuencia == null ? (int?)null : Detalle.DatosEmpresa.Ccc.Secuencia,
                            Control = Detalle.DatosEmpresa.Ccc == null ? null : Detalle.DatosEmpresa.Ccc.Control == null ? (int?)null : Detalle.DatosEmpresa.Ccc.Control,
                        },
                        Cif = new CIF()
                        {
                            Letra = Detalle.DatosEmpresa.Cif == null ? null : Detalle.DatosEmpresa.Cif.Letra == null ? (char?)null : Detalle.DatosEmpresa.Cif.Letra,
                            DigitoControl = Detalle.DatosEmpresa.Cif == null ? null : Detalle.DatosEmpresa.Cif.DigitoControl == null ? (char?)null : Detalle.DatosEmpresa.Cif.DigitoControl,
                            Numero = Detalle.DatosEmpresa.Cif == null ? "" : Detalle.DatosEmpresa.Cif.Numero == null ? "" : Detalle.DatosEmpresa.Cif.Numero
                        }
                    },
                    DatosTrabajador = new Trabajador()
                    {
                        Situacion = Detalle.DatosTrabajador.Situacion
                    }
                };

                // Looks up whether this report is already registered.
                var result = parteAccidenteBusiness.ValidarParte(detailParteAccidente);

                // A valid response stops the save here. The stop happens before UIEnabled is
                // cleared and before any flag is set on Detalle, so nothing needs to be undone.
                if (result.ValidationResults.IsValidResponse)
                {
                    ShowInfoMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD197"));
                    return;
                }
                #endregion

                // The UI is disabled only after every validation has passed. From this point the
                // save goes ahead unless an exception occurs.
                UIEnabled = false;

                // Marks this save as the one meant for submission.
                Detalle.GuardarRemesar = true;

                // The employer lookup runs only when all three CCC parts are present, which is
                // what makes the int casts below unable to fail. With an incomplete CCC, the
                // employer is neither created nor modified.
                if (Detalle.DatosEmpresa.Ccc != null && Detalle.DatosEmpresa.Ccc.Control != null &&
                                                       Detalle.DatosEmpresa.Ccc.Provincia != null &&
                                                       Detalle.DatosEmpresa.Ccc.Secuencia != null)
                {
                    var ccc = new EmpresasSnapshot
                    {
                        Ccc = new CCC
                        {
                            Control = (int)Detalle.DatosEmpresa.Ccc.Control,
                            Provincia = (int)Detalle.DatosEmpresa.Ccc.Provincia,
                            Secuencia = (int)Detalle.DatosEmpresa.Ccc.Secuencia
                        }
                    };

                    var detailEmpresaBDD = CodigoDescripcionBusiness.ObtenerDatosEmpresa(ccc);

                    // A stored record with no Secuencia is taken to mean that the employer does
                    // not exist yet.
                    if (detailEmpresaBDD.Ccc.Secuencia == null)
                    {
                        // Answering No leaves CrearEmpresa unset, but the report is still saved.
                        if (ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD182")) == MessageBoxResult.Yes)
                        {
                            Detalle.CrearEmpresa = true;
                        }
                    }
                    else
                    {
                        // When the employer exists but differs from the data entered, the user is
                        // offered an update. Answering No still saves the report without touching
                        // the stored employer.
                        if (!ValidarEmpresasIguales(detailEmpresaBDD, Detalle.DatosEmpresa))
                        {
                            if (ShowConfirmationMessageBox(MensajesUsuario.ObtenerMensajeFuncional("AD183")) == MessageBoxResult.Yes)
                            {
                                Detalle.ModificarEmpresa = true;
                            }
                        }
                    }
                }
                #endregion Fin Modificaciones

                // The save itself runs in the background worker. This method returns straight
                // away.
                _grabarBGWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // These parameters identify the operation and method in the exception policy log.
                string[] parameters = { "GrabarRemesar", "DetalleParteAccidenteViewModel.GrabarRemesarExecute" };
                HandleException(ex, "Accidentes.AyudaDelta.Presentation Policy", "D0001", parameters);
            }
        }


        /// <summary>
        /// Each section must report IsValid. Every section except the header and the economic data
        /// must also pass CamposCorrectos. Returns an empty string when all of them pass.
        /// </summary>
        private string VerificarCampos()
        {
            // Hay que verificar que todos los datos del parte sean correctos.
            string mensajeDevuelto = "";
            //El parte está rellanado al completo
            if (!(Detalle.DatosCabecera.IsValid && Detalle.DatosTrabajador.IsValid && Detalle.DatosTrabajador.CamposCorrectos() &&
                  Detalle.DatosEmpresa.IsValid && Detalle.DatosEmpresa.CamposCorrectos() &&
                  Detalle.DatosLugar.IsValid && Detalle.DatosLugar.CamposCorrectos() &&
                  Detalle.DatosAccidente.IsValid && Detalle.DatosAccidente.CamposCorrectos() &&
                  Detalle.DatosAsistenciales.IsValid && Detalle.DatosAsistenciales.CamposCorrectos() &&
                  Detalle.DatosEconomicos.IsValid &&
                  Detalle.DatosFirma.IsValid && Detalle.DatosFirma.CamposCorrectos()))
            {
                mensajeDevuelto = MensajesUsuario.ObtenerMensajeFuncional("AD155", "la grabación para remesar");
            }

            return mensajeDevuelto;
        }

        /// <summary>
        /// At least one of the six modality flags must be set, whatever the value of the save flag.
        /// </summary>
        private bool AlgunaModalidadMarcada()
        {
            if (Detalle.DatosEmpresa.PAsucionPersonal || Detalle.DatosEmpresa.PMancomunado || Detalle.DatosEmpresa.PNinguna ||
                Detalle.DatosEmpresa.PAjena || Detalle.DatosEmpresa.PPropia || Detalle.DatosEmpresa.PTrabajadorDesignado)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requires the worker's IPF to equal the employer's CIF, but only when Situacion is "3" or
        /// "4". If either the IPF or the CIF is missing, the comparison is skipped and the check
        /// passes.
        /// </summary>
        private bool ValidacionDocumentoAutonomo()
        {
            // la validación consistente en que el IPF sea igual al CIF de la empresa cuando el trabajador sea autonomo
            // o sea familiar de un autonomo/societario

            //busco que el tipo de ocupacion sea autonomo
            if (Detalle.DatosTrabajador.Situacion == "4" || Detalle.DatosTrabajador.Situacion == "3")
            {
                // en su caso, busco que la IPF y el CIf esten cubiertos para realizar la comparación
                if (Detalle.DatosTrabajador.IPF != null && Detalle.DatosEmpresa.Cif != null)
                {
                    // Both sides are padded on the left with '0' to 10 characters so that keys of
                    // different length can still match. For example, "123" becomes "0000000123".
                    // The CIF side uses its string form from ToStringSinGuiones.
                    if ((Detalle.DatosTrabajador.IPF.ClaveIPF).ToString().PadLeft(10, '0') != Detalle.DatosEmpresa.Cif.ToStringSinGuiones().PadLeft(10, '0'))
                        return false;
                }
            }
            return true;
        }
        #endregion
    }
}
