/*
 * Copies the contents of an accident report (ParteAccidenteDetail) into a caller-supplied
 * Hashtable as display strings under fixed keys, and returns that same table. The data is read
 * section by section: header, worker, company, place, accident, medical care, economic data and
 * signature. Every value added is a string, and a missing section or value becomes an empty
 * string, "No" or a fixed default instead of an exception. Coded values such as accident type or
 * sex are turned into text by chaining an EnumMapper Code... call into the matching Decode...Des
 * call. Each entry is added with Hashtable.Add, which throws ArgumentException on a repeated key,
 * so the table must not already hold any of these keys. Lookups in a default Hashtable are
 * case-sensitive, so a consumer must use each key exactly as written, including mixed forms such
 * as "Naf", "cp" and "ettt".
 */
using System;
using System.Collections;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using CEnumeraciones = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public partial class ComunBusiness
    {
        /// <summary>
        /// Mutates and returns the table it is given instead of building a new one. Both arguments
        /// must be non-null, and so must detalle.DatosCabecera, which is read without a check.
        /// Every other section (DatosTrabajador, DatosEmpresa, DatosLugar, DatosAccidente,
        /// DatosAsistenciales, DatosEconomicos, DatosFirma) is null-checked inside each expression.
        /// A report missing a whole section therefore still yields a complete set of keys, with
        /// defaults for that section.
        /// </summary>
        private Hashtable SustitucionCamposConBaja(Hashtable campos, ParteAccidenteDetail detalle)
        {
            #region A

            // Starts as "" and stays "" when Tipo is null or empty. Otherwise the raw Tipo string
            // goes to CodeEnumTipoAccidente, and that result goes to DecodeEnumTipoAccidenteDes.
            // The same two-step pattern is used below for Sexo, TipoIPF, Situacion, Lugar,
            // HoraTrabajo, GradoLesion and TipoAsistencia. The guards differ: Tipo and Sexo use
            // IsNullOrEmpty, so a whitespace-only value still reaches the mapper, while the others
            // use IsNullOrWhiteSpace and leave it as "".
            string tipoDes = "";
            if (!string.IsNullOrEmpty(detalle.DatosCabecera.Tipo))
                tipoDes = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumTipoAccidenteDes(
                   FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumTipoAccidente(detalle.DatosCabecera.Tipo));
            campos.Add("Tipo", tipoDes);
            // Plain text fields follow one rule. The value is trimmed when the section exists and
            // the value is not null or whitespace; otherwise the entry is string.Empty. A name of
            // only spaces therefore ends up as "", the same as a missing one. ToString() on a
            // string returns that string, so only the Trim changes the text.
            campos.Add("Apellido1", detalle.DatosTrabajador != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Apellido1) ? detalle.DatosTrabajador.Apellido1.ToString().Trim() : string.Empty);
            campos.Add("Apellido2", detalle.DatosTrabajador != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Apellido2) ? detalle.DatosTrabajador.Apellido2.ToString().Trim() : string.Empty);
            campos.Add("Nombre", detalle.DatosTrabajador != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Nombre) ? detalle.DatosTrabajador.Nombre.ToString().Trim() : string.Empty);
            // Starts empty, and only a worker with a Naff whose Secuencia has a value gets a
            // formatted number.
            string naff = string.Empty;
            // The three parts are zero-padded to 2, 8 and 2 characters and joined with slashes.
            // For example, Provincia 8, Secuencia 1234 and DigitoControl 5 give "08/00001234/05".
            // PadLeft never truncates, so a part longer than its width is kept whole. The inner
            // whitespace test looks at Secuencia's text, which is non-empty whenever HasValue is
            // true.
            if (detalle.DatosTrabajador != null && detalle.DatosTrabajador.Naff != null && detalle.DatosTrabajador.Naff.Secuencia.HasValue)
                if (!string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Naff.Secuencia.ToString()))
                    naff = detalle.DatosTrabajador.Naff.Provincia.ToString().PadLeft(2, '0').ToString() + "/" + detalle.DatosTrabajador.Naff.Secuencia.ToString().PadLeft(8, '0').ToString() + "/" + detalle.DatosTrabajador.Naff.DigitoControl.ToString().PadLeft(2, '0').ToString();

            campos.Add("Naf", naff);
            // ToShortDateString uses the current thread culture's short date pattern, so the same
            // date can render differently depending on the server culture. The same applies to
            // FecNacimiento, fechaAccidente, fechaBaja and fechaExpideFirma.
            campos.Add("FecIngreso", detalle.DatosTrabajador != null && detalle.DatosTrabajador.FechaIngreso.HasValue ? detalle.DatosTrabajador.FechaIngreso.Value.ToShortDateString() : string.Empty);
            string sexoDes = "";
            if (detalle.DatosTrabajador != null && !string.IsNullOrEmpty(detalle.DatosTrabajador.Sexo))
                sexoDes = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumSexoDes(
                    FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumSexo(detalle.DatosTrabajador.Sexo));
            // Holds "" when there is no worker or Sexo is null or empty; otherwise it holds the
            // decoded description.
            campos.Add("Sexo", sexoDes);

            campos.Add("FecNacimiento", detalle.DatosTrabajador != null && detalle.DatosTrabajador.FechaNacimiento.HasValue ? detalle.DatosTrabajador.FechaNacimiento.Value.ToShortDateString() : string.Empty);

            // Code and description of each lookup object are gated separately, by the same kind of
            // check on each property. If a lookup has a code but a blank Descripcion, the code
            // entry is filled and the description entry stays "".
            campos.Add("CodPais", detalle.DatosTrabajador != null && detalle.DatosTrabajador.Nacionalidad != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Nacionalidad.Codigo) ? detalle.DatosTrabajador.Nacionalidad.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesPais", detalle.DatosTrabajador != null && detalle.DatosTrabajador.Nacionalidad != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Nacionalidad.Descripcion) ? detalle.DatosTrabajador.Nacionalidad.Descripcion.ToString().Trim() : string.Empty);
            string tipoIPF = "";
            // TipoIPF is decoded only when the worker has an IPF object and TipoIPF has a value.
            // Inside that branch the inner conditional always passes TipoIPF.ToString(), which is
            // the text of the underlying value, to CodeEnumTipoIPF.
            if (detalle.DatosTrabajador != null && detalle.DatosTrabajador.IPF != null)
            {
                if (detalle.DatosTrabajador.IPF.TipoIPF.HasValue)
                    tipoIPF = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumTipoIPFDes(
                    FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumTipoIPF(detalle.DatosTrabajador.IPF.TipoIPF.HasValue ? detalle.DatosTrabajador.IPF.TipoIPF.ToString() : ""));
            }
            campos.Add("TipoIPF", tipoIPF);
            // The identity key value ClaveIPF is filled independently of TipoIPF. A report can
            // therefore carry a key with an empty type, or the reverse.
            campos.Add("ipf", detalle.DatosTrabajador != null && detalle.DatosTrabajador.IPF != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.IPF.ClaveIPF) ? detalle.DatosTrabajador.IPF.ClaveIPF.ToString().Trim() : string.Empty);

            string situProfDes = "";
            // Uses IsNullOrWhiteSpace, so a Situacion of only spaces is never passed to the mapper
            // and SituProf stays "".
            if (detalle.DatosTrabajador != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Situacion))
                situProfDes = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumSituacionProfesionalDes(
                    FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumSituacionProfesional(detalle.DatosTrabajador.Situacion));
            campos.Add("SituProf", situProfDes);
            campos.Add("TextoOcupacion", detalle.DatosTrabajador != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.TextoOcupacion) ? detalle.DatosTrabajador.TextoOcupacion.ToString().Trim() : string.Empty);
            // These two use IsNullOrEmpty and then Trim, so a whitespace-only code passes the
            // guard but is still written as "".
            campos.Add("CodOcupacion94", detalle.DatosTrabajador != null && detalle.DatosTrabajador.CodigoOcupacion != null && !string.IsNullOrEmpty(detalle.DatosTrabajador.CodigoOcupacion.Codigo) ? detalle.DatosTrabajador.CodigoOcupacion.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesOcupacion94", detalle.DatosTrabajador != null && detalle.DatosTrabajador.CodigoOcupacion != null && !string.IsNullOrEmpty(detalle.DatosTrabajador.CodigoOcupacion.Descripcion) ? detalle.DatosTrabajador.CodigoOcupacion.Descripcion.ToString().Trim() : string.Empty);
            // Missing seniority gives fixed defaults of "000" months and "00" days. Present values
            // are not padded, so 7 months and 3 days are written as "7" and "3", not "007" and
            // "03".
            campos.Add("meses", detalle.DatosTrabajador == null || !detalle.DatosTrabajador.AntiguedadMeses.HasValue ? "000" : detalle.DatosTrabajador.AntiguedadMeses.Value.ToString().Trim());
            campos.Add("Dias", detalle.DatosTrabajador == null || !detalle.DatosTrabajador.AntiguedadDias.HasValue ? "00" : detalle.DatosTrabajador.AntiguedadDias.Value.ToString().Trim());
            // The remaining worker lookups (contract, social security regime, CNAE, occupation,
            // province, municipality) repeat the separate code/description pattern under their own
            // key pairs.
            campos.Add("CodContrato", detalle.DatosTrabajador != null && detalle.DatosTrabajador.TipoContrato != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.TipoContrato.Codigo) ? detalle.DatosTrabajador.TipoContrato.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesContrato", detalle.DatosTrabajador != null && detalle.DatosTrabajador.TipoContrato != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.TipoContrato.Descripcion) ? detalle.DatosTrabajador.TipoContrato.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("CodRegimenSS", detalle.DatosTrabajador != null && detalle.DatosTrabajador.RegimenSS != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.RegimenSS.Codigo) ? detalle.DatosTrabajador.RegimenSS.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesRegimenSS", detalle.DatosTrabajador != null && detalle.DatosTrabajador.RegimenSS != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.RegimenSS.Descripcion) ? detalle.DatosTrabajador.RegimenSS.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("TextoConvenio", detalle.DatosTrabajador != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.TextoConvenio) ? detalle.DatosTrabajador.TextoConvenio.ToString().Trim() : string.Empty);
            campos.Add("CodCNAE", detalle.DatosTrabajador != null && detalle.DatosTrabajador.CodigoCNAE != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.CodigoCNAE.Codigo) ? detalle.DatosTrabajador.CodigoCNAE.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesCNAE", detalle.DatosTrabajador != null && detalle.DatosTrabajador.CodigoCNAE != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.CodigoCNAE.Descripcion) ? detalle.DatosTrabajador.CodigoCNAE.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("CodOcupacion", detalle.DatosTrabajador != null && detalle.DatosTrabajador.Ocupacion != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Ocupacion.Codigo) ? detalle.DatosTrabajador.Ocupacion.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesOcupacion", detalle.DatosTrabajador != null && detalle.DatosTrabajador.Ocupacion != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Ocupacion.Descripcion) ? detalle.DatosTrabajador.Ocupacion.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("Domicilio", detalle.DatosTrabajador != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Domicilio) ? detalle.DatosTrabajador.Domicilio.ToString().Trim() : string.Empty);
            campos.Add("Telefono", detalle.DatosTrabajador != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Telefono) ? detalle.DatosTrabajador.Telefono.ToString().Trim() : string.Empty);
            campos.Add("CodProvincia", detalle.DatosTrabajador != null && detalle.DatosTrabajador.Provincia != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Provincia.Codigo) ? detalle.DatosTrabajador.Provincia.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesProvincia", detalle.DatosTrabajador != null && detalle.DatosTrabajador.Provincia != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Provincia.Descripcion) ? detalle.DatosTrabajador.Provincia.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("CodMunicipio", detalle.DatosTrabajador != null && detalle.DatosTrabajador.Municipio != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Municipio.Codigo) ? detalle.DatosTrabajador.Municipio.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesMunicipio", detalle.DatosTrabajador != null && detalle.DatosTrabajador.Municipio != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.Municipio.Descripcion) ? detalle.DatosTrabajador.Municipio.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("cp", detalle.DatosTrabajador != null && !string.IsNullOrWhiteSpace(detalle.DatosTrabajador.CodigoPostal) ? detalle.DatosTrabajador.CodigoPostal.ToString().Trim() : string.Empty);
            // The guard checks Cif.Numero, but the value written is Cif.ToString(), trimmed. The
            // text therefore depends on that type's ToString and may contain more than Numero.
            // cifOtraEmpresa below works the same way.
            campos.Add("cif", detalle.DatosEmpresa != null && detalle.DatosEmpresa.Cif != null && !string.IsNullOrWhiteSpace(detalle.DatosEmpresa.Cif.Numero) ? detalle.DatosEmpresa.Cif.ToString().Trim() : string.Empty);
            campos.Add("RazonSocial", detalle.DatosEmpresa != null && !string.IsNullOrWhiteSpace(detalle.DatosEmpresa.RazonSocial) ? detalle.DatosEmpresa.RazonSocial.ToString().Trim() : string.Empty);
            // Present only when the Ccc object exists and its Secuencia has a value; the whole
            // object's ToString() is what gets written. cccCentro below uses the same gate.
            campos.Add("ccc", detalle.DatosEmpresa != null && detalle.DatosEmpresa.Ccc != null && detalle.DatosEmpresa.Ccc.Secuencia.HasValue ? detalle.DatosEmpresa.Ccc.ToString().Trim() : string.Empty);
            // ActividadEmpresa comes from the free-standing DesCNAE text, while DesAct comes from
            // CodigoCNAE.Descripcion. The two can hold different text.
            campos.Add("ActividadEmpresa", detalle.DatosEmpresa != null && !string.IsNullOrEmpty(detalle.DatosEmpresa.DesCNAE) ? detalle.DatosEmpresa.DesCNAE.ToString().Trim() : string.Empty);
            campos.Add("CodAct", detalle.DatosEmpresa != null && detalle.DatosEmpresa.CodigoCNAE != null && !string.IsNullOrWhiteSpace(detalle.DatosEmpresa.CodigoCNAE.Codigo) ? detalle.DatosEmpresa.CodigoCNAE.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesAct", detalle.DatosEmpresa != null && detalle.DatosEmpresa.CodigoCNAE != null && !string.IsNullOrWhiteSpace(detalle.DatosEmpresa.CodigoCNAE.Descripcion) ? detalle.DatosEmpresa.CodigoCNAE.Descripcion.ToString().Trim() : string.Empty);
            // A nullable number is written with its own ToString, for example 25 becomes "25"; a
            // null Plantilla or missing company gives "".
            campos.Add("Plantilla", detalle.DatosEmpresa == null || !detalle.DatosEmpresa.Plantilla.HasValue ? string.Empty : detalle.DatosEmpresa.Plantilla.ToString().Trim());
            // Only null is tested here, not blank content. Whatever Domicilio.ToString() returns
            // is trimmed, so a blank address still ends up as "". cpEmpresa is handled the same
            // way.
            campos.Add("DomicilioEmpresa", detalle.DatosEmpresa != null && detalle.DatosEmpresa.Domicilio != null ? detalle.DatosEmpresa.Domicilio.ToString().Trim() : string.Empty);
            campos.Add("CodProvinEmpresa", detalle.DatosEmpresa != null && detalle.DatosEmpresa.Provincia != null && !string.IsNullOrWhiteSpace(detalle.DatosEmpresa.Provincia.Codigo) ? detalle.DatosEmpresa.Provincia.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesProvinEmpresa", detalle.DatosEmpresa != null && detalle.DatosEmpresa.Provincia != null && !string.IsNullOrWhiteSpace(detalle.DatosEmpresa.Provincia.Descripcion) ? detalle.DatosEmpresa.Provincia.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("CodMuniEmpresa", detalle.DatosEmpresa != null && detalle.DatosEmpresa.Municipio != null && !string.IsNullOrWhiteSpace(detalle.DatosEmpresa.Municipio.Codigo) ? detalle.DatosEmpresa.Municipio.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesMuniEmpresa", detalle.DatosEmpresa != null && detalle.DatosEmpresa.Municipio != null && !string.IsNullOrWhiteSpace(detalle.DatosEmpresa.Municipio.Descripcion) ? detalle.DatosEmpresa.Municipio.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("cpEmpresa", detalle.DatosEmpresa != null && detalle.DatosEmpresa.CodigoPostal != null ? detalle.DatosEmpresa.CodigoPostal.ToString().Trim() : string.Empty);
            campos.Add("tlfEmpresa", detalle.DatosEmpresa != null && !string.IsNullOrEmpty(detalle.DatosEmpresa.Telefono) ? detalle.DatosEmpresa.Telefono.ToString().Trim() : string.Empty);
            // Nullable flags map two ways. Only an explicit true gives "Sí"; null, false or a
            // missing company all give "No". ettt follows the same rule.
            campos.Add("Contrata", detalle.DatosEmpresa == null || !detalle.DatosEmpresa.ContrataSubcontrata.HasValue || !detalle.DatosEmpresa.ContrataSubcontrata.Value ? "No" : "Sí");
            campos.Add("ettt", detalle.DatosEmpresa == null || !detalle.DatosEmpresa.ETT.HasValue || !detalle.DatosEmpresa.ETT.Value ? "No" : "Sí");
            // The six prevention flags are plain booleans, each tested on its own. Several can be
            // "Sí" at once, and all six are "No" when DatosEmpresa is null.
            campos.Add("checkAsuncion", detalle.DatosEmpresa != null && detalle.DatosEmpresa.PAsucionPersonal ? "Sí" : "No");
            campos.Add("checkAjeno", detalle.DatosEmpresa != null && detalle.DatosEmpresa.PAjena ? "Sí" : "No");
            campos.Add("checkMancomunado", detalle.DatosEmpresa != null && detalle.DatosEmpresa.PMancomunado ? "Sí" : "No");
            campos.Add("checkPropio", detalle.DatosEmpresa != null && detalle.DatosEmpresa.PPropia ? "Sí" : "No");
            campos.Add("checkTrabajador", detalle.DatosEmpresa != null && detalle.DatosEmpresa.PTrabajadorDesignado ? "Sí" : "No");
            campos.Add("checkNinguna", detalle.DatosEmpresa != null && detalle.DatosEmpresa.PNinguna ? "Sí" : "No");
            string lugarAccidenteDes = "";
            // LugarActe stays "" unless there is a place section with a non-blank Lugar code to
            // decode.
            if (detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.Lugar))
            {
                lugarAccidenteDes = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumLugarAccidenteDes(
                   FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumLugarAccidente(detalle.DatosLugar.Lugar));
            }
            campos.Add("LugarActe", lugarAccidenteDes);
            // A missing place section and a false AccidenteTrafico both give "No".
            campos.Add("ActeTrafico", detalle.DatosLugar != null && detalle.DatosLugar.AccidenteTrafico ? "Sí" : "No");
            campos.Add("CodPaisLugar", detalle.DatosLugar != null && detalle.DatosLugar.Pais != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.Pais.Codigo) ? detalle.DatosLugar.Pais.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesPaisLugar", detalle.DatosLugar != null && detalle.DatosLugar.Pais != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.Pais.Descripcion) ? detalle.DatosLugar.Pais.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("CodProvinLugar", detalle.DatosLugar != null && detalle.DatosLugar.Provincia != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.Provincia.Codigo) ? detalle.DatosLugar.Provincia.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesProvinLugar", detalle.DatosLugar != null && detalle.DatosLugar.Provincia != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.Provincia.Descripcion) ? detalle.DatosLugar.Provincia.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("CodMuniLugar", detalle.DatosLugar != null && detalle.DatosLugar.Municipio != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.Municipio.Codigo) ? detalle.DatosLugar.Municipio.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesMuniLugar", detalle.DatosLugar != null && detalle.DatosLugar.Municipio != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.Municipio.Descripcion) ? detalle.DatosLugar.Municipio.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("CalleLugar", detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.CalleNumero) ? detalle.DatosLugar.CalleNumero.ToString().Trim() : string.Empty);
            campos.Add("ViaLugar", detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.ViaPublica) ? detalle.DatosLugar.ViaPublica.ToString().Trim() : string.Empty);
            campos.Add("OtroLugar", detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.OtroLugar) ? detalle.DatosLugar.OtroLugar.ToString().Trim() : string.Empty);
            // "Sí" only when PerteneceEmpresa is exactly the string "0". The comparison is ordinal
            // and exact, so " 0" or "00" count as other values.
            campos.Add("PerteneceCentro", detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.PerteneceEmpresa) && detalle.DatosLugar.PerteneceEmpresa == "0" ? "Sí" : "No");
            // CoincideCentro is three-way. A true CoincideDatosEmpresa selects the first sentence,
            // false selects the second, and null or a missing place section leaves "". The two
            // blocks test opposite values, so at most one of them assigns and their order does not
            // matter.
            string coincideCentro = "";
            if (detalle.DatosLugar != null && detalle.DatosLugar.CoincideDatosEmpresa.HasValue)
            {
                if (detalle.DatosLugar.CoincideDatosEmpresa.Value)
                    coincideCentro = "Los datos del Centro de Trabajo coinciden con los que figuran en el apartado 2";
            }

            if (detalle.DatosLugar != null && detalle.DatosLugar.CoincideDatosEmpresa.HasValue)
            {
                if (!detalle.DatosLugar.CoincideDatosEmpresa.Value)
                    coincideCentro = "Los datos del Centro de Trabajo no coinciden con los que figuran en el apartado 2";
            }

            campos.Add("CoincideCentro", coincideCentro);

            // The exact opposite of PerteneceCentro. "No" only when PerteneceEmpresa is "0", and
            // "Sí" in every other case, including a null DatosLugar or an empty PerteneceEmpresa.
            // With no place section, PerteneceCentro is "No" and PerteneceOtraEmpresa is "Sí".
            campos.Add("PerteneceOtraEmpresa", detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.PerteneceEmpresa) && detalle.DatosLugar.PerteneceEmpresa == "0" ? "No" : "Sí");
            campos.Add("cifOtraEmpresa", detalle.DatosLugar != null && detalle.DatosLugar.CIFOtraEmpresa != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.CIFOtraEmpresa.Numero) ? detalle.DatosLugar.CIFOtraEmpresa.ToString().Trim() : string.Empty);
            campos.Add("RazonCentro", detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.RazonSocialCentro) ? detalle.DatosLugar.RazonSocialCentro.ToString().Trim() : string.Empty);
            campos.Add("DomicilioCentro", detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.DomicilioCentro) ? detalle.DatosLugar.DomicilioCentro.ToString().Trim() : string.Empty);
            campos.Add("CodProvinCentro", detalle.DatosLugar != null && detalle.DatosLugar.ProvinciaCentro != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.ProvinciaCentro.Codigo) ? detalle.DatosLugar.ProvinciaCentro.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesProvinCentro", detalle.DatosLugar != null && detalle.DatosLugar.ProvinciaCentro != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.ProvinciaCentro.Descripcion) ? detalle.DatosLugar.ProvinciaCentro.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("CodMuniCentro", detalle.DatosLugar != null && detalle.DatosLugar.MunicipioCentro != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.MunicipioCentro.Codigo) ? detalle.DatosLugar.MunicipioCentro.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesMuniCentro", detalle.DatosLugar != null && detalle.DatosLugar.MunicipioCentro != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.MunicipioCentro.Descripcion) ? detalle.DatosLugar.MunicipioCentro.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("cpCentro", detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.CodigoPostalCentro) ? detalle.DatosLugar.CodigoPostalCentro.ToString().Trim() : string.Empty);
            campos.Add("tlfCentro", detalle.DatosLugar != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.TelefonoCentro) ? detalle.DatosLugar.TelefonoCentro.ToString().Trim() : string.Empty);
            // Workplace headcount follows the same nullable-number rule as Plantilla.
            campos.Add("plantillaCentro", detalle.DatosLugar == null || !detalle.DatosLugar.PlantillaCentro.HasValue ? string.Empty : detalle.DatosLugar.PlantillaCentro.ToString().Trim());
            // The condition is the negation of "CccCentro exists and its Secuencia has a value".
            // Only then is CccCentro.ToString() written, trimmed; otherwise the entry is "".
            campos.Add("cccCentro", detalle.DatosLugar == null || !(detalle.DatosLugar.CccCentro != null) || !detalle.DatosLugar.CccCentro.Secuencia.HasValue ? string.Empty : detalle.DatosLugar.CccCentro.ToString().Trim());
            // As with the company, the free text DesCNAECentro and the lookup CodCNAECentro are
            // read separately and may disagree.
            campos.Add("actividadCentro", detalle.DatosLugar != null && !string.IsNullOrEmpty(detalle.DatosLugar.DesCNAECentro) ? detalle.DatosLugar.DesCNAECentro.ToString().Trim() : string.Empty);
            campos.Add("CodActCentro", detalle.DatosLugar != null && detalle.DatosLugar.CodCNAECentro != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.CodCNAECentro.Codigo) ? detalle.DatosLugar.CodCNAECentro.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesActCentro", detalle.DatosLugar != null && detalle.DatosLugar.CodCNAECentro != null && !string.IsNullOrWhiteSpace(detalle.DatosLugar.CodCNAECentro.Descripcion) ? detalle.DatosLugar.CodCNAECentro.Descripcion.ToString().Trim() : string.Empty);
            // Both dates give "" when the accident section or the value is missing, otherwise the
            // culture-dependent short date.
            campos.Add("fechaAccidente", detalle.DatosAccidente == null || !detalle.DatosAccidente.FechaAccidente.HasValue ? string.Empty : detalle.DatosAccidente.FechaAccidente.Value.ToShortDateString());
            campos.Add("fechaBaja", detalle.DatosAccidente == null || !detalle.DatosAccidente.FechaBaja.HasValue ? string.Empty : detalle.DatosAccidente.FechaBaja.Value.ToShortDateString());
            // ToUpper() uses the current culture's casing rules. DiaSemana is not trimmed, so
            // surrounding spaces are kept.
            campos.Add("diaAccidente", detalle.DatosAccidente != null && !string.IsNullOrEmpty(detalle.DatosAccidente.DiaSemana) ? detalle.DatosAccidente.DiaSemana.ToString().ToUpper() : string.Empty);
            // The text comes from HoraDia's own ToString on the nullable; missing gives "".
            campos.Add("horaDiaAccidente", detalle.DatosAccidente == null || !detalle.DatosAccidente.HoraDia.HasValue ? string.Empty : detalle.DatosAccidente.HoraDia.ToString());
            string horaTrabajoDes = "";
            if (detalle.DatosAccidente != null && !string.IsNullOrWhiteSpace(detalle.DatosAccidente.HoraTrabajo))
                horaTrabajoDes = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumHoraTrabajoDes(
                    FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumHoraTrabajo(detalle.DatosAccidente.HoraTrabajo));
            campos.Add("horaTrabajoAccidente", horaTrabajoDes);
            // The conditional groups as (missing) ? "" : (value ? "Sí" : "No"), giving three
            // results. No section or null gives "", true gives "Sí" and false gives "No".
            // evaluacionAccidente, masTrabajadoresAccidente, testigosAccidente and
            // hospitalizadoAsistencial use the same shape.
            campos.Add("habitualAccidente", detalle.DatosAccidente == null || !detalle.DatosAccidente.TrabajoHabitual.HasValue ? "" : detalle.DatosAccidente.TrabajoHabitual.Value ? "Sí" : "No");
            campos.Add("evaluacionAccidente", detalle.DatosAccidente == null || !detalle.DatosAccidente.EvaluacionRiesgos.HasValue ? "" : detalle.DatosAccidente.EvaluacionRiesgos.Value ? "Sí" : "No");
            // From here on, accident, care and signature texts are guarded with IsNullOrEmpty and
            // written without Trim. A whitespace-only value is copied as-is, unlike the worker and
            // company fields above.
            campos.Add("desAccidente", detalle.DatosAccidente != null && !string.IsNullOrEmpty(detalle.DatosAccidente.DesAccidente) ? detalle.DatosAccidente.DesAccidente.ToString() : string.Empty);
            // Each accident classification is written as three independent entries: a free-text
            // value, a lookup code and a lookup description. For example TipoLugar feeds
            // tipoLugarAccidente and CodTipoLugar feeds the code and description keys. Any of the
            // three can be empty while the others are filled.
            campos.Add("tipoLugarAccidente", detalle.DatosAccidente != null && !string.IsNullOrEmpty(detalle.DatosAccidente.TipoLugar) ? detalle.DatosAccidente.TipoLugar.ToString() : string.Empty);
            campos.Add("codLugarccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodTipoLugar != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodTipoLugar.Codigo) ? detalle.DatosAccidente.CodTipoLugar.Codigo.ToString() : string.Empty);
            campos.Add("desLugarAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodTipoLugar != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodTipoLugar.Descripcion) ? detalle.DatosAccidente.CodTipoLugar.Descripcion.ToString() : string.Empty);
            campos.Add("tipoTrabajoAccidente", detalle.DatosAccidente != null && !string.IsNullOrEmpty(detalle.DatosAccidente.TipoTrabajo) ? detalle.DatosAccidente.TipoTrabajo.ToString() : string.Empty);
            campos.Add("codTrabajoAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodTipoTrabajo != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodTipoTrabajo.Codigo) ? detalle.DatosAccidente.CodTipoTrabajo.Codigo.ToString() : string.Empty);
            campos.Add("desTrabajoAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodTipoTrabajo != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodTipoTrabajo.Descripcion) ? detalle.DatosAccidente.CodTipoTrabajo.Descripcion.ToString() : string.Empty);
            // Physical activity, deviation, injury form and causing agent repeat the
            // text/code/description triple. Their material-agent lookups (CodAgenteMaterialAF,
            // CodAgenteMaterialDesv) add code/description pairs of their own.
            campos.Add("actFisicaAccidente", detalle.DatosAccidente != null && !string.IsNullOrEmpty(detalle.DatosAccidente.ActFisica) ? detalle.DatosAccidente.ActFisica.ToString() : string.Empty);
            campos.Add("codAFAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodActFisica != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodActFisica.Codigo) ? detalle.DatosAccidente.CodActFisica.Codigo.ToString() : string.Empty);
            campos.Add("desAFAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodActFisica != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodActFisica.Descripcion) ? detalle.DatosAccidente.CodActFisica.Descripcion.ToString() : string.Empty);
            campos.Add("codAgenteAFAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodAgenteMaterialAF != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteMaterialAF.Codigo) ? detalle.DatosAccidente.CodAgenteMaterialAF.Codigo.ToString() : string.Empty);
            campos.Add("desAgenteAFAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodAgenteMaterialAF != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteMaterialAF.Descripcion) ? detalle.DatosAccidente.CodAgenteMaterialAF.Descripcion.ToString() : string.Empty);
            campos.Add("desvAccidente", detalle.DatosAccidente != null && !string.IsNullOrEmpty(detalle.DatosAccidente.Desviacion) ? detalle.DatosAccidente.Desviacion.ToString() : string.Empty);
            campos.Add("codDesvAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodAccDes != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAccDes.Codigo) ? detalle.DatosAccidente.CodAccDes.Codigo.ToString() : string.Empty);
            campos.Add("desDesvAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodAccDes != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAccDes.Descripcion) ? detalle.DatosAccidente.CodAccDes.Descripcion.ToString() : string.Empty);
            campos.Add("codAgenteDesvAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodAgenteMaterialDesv != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo) ? detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo.ToString() : string.Empty);
            campos.Add("desAgenteDesvAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodAgenteMaterialDesv != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteMaterialDesv.Descripcion) ? detalle.DatosAccidente.CodAgenteMaterialDesv.Descripcion.ToString() : string.Empty);
            campos.Add("lesionAccidente", detalle.DatosAccidente != null && !string.IsNullOrEmpty(detalle.DatosAccidente.FormaLesion) ? detalle.DatosAccidente.FormaLesion.ToString() : string.Empty);
            campos.Add("codLesionAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodFormaLesion != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodFormaLesion.Codigo) ? detalle.DatosAccidente.CodFormaLesion.Codigo.ToString() : string.Empty);
            campos.Add("desLesionAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodFormaLesion != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodFormaLesion.Descripcion) ? detalle.DatosAccidente.CodFormaLesion.Descripcion.ToString() : string.Empty);
            campos.Add("causanteAccidente", detalle.DatosAccidente != null && !string.IsNullOrEmpty(detalle.DatosAccidente.AgenteCausante) ? detalle.DatosAccidente.AgenteCausante.ToString() : string.Empty);
            campos.Add("codCausanteAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodAgenteCausante != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteCausante.Codigo) ? detalle.DatosAccidente.CodAgenteCausante.Codigo.ToString() : string.Empty);
            campos.Add("desCausanteAccidente", detalle.DatosAccidente != null && detalle.DatosAccidente.CodAgenteCausante != null && !string.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteCausante.Descripcion) ? detalle.DatosAccidente.CodAgenteCausante.Descripcion.ToString() : string.Empty);
            campos.Add("masTrabajadoresAccidente", detalle.DatosAccidente == null || !detalle.DatosAccidente.Mas1Trabajador.HasValue ? "" : detalle.DatosAccidente.Mas1Trabajador.Value ? "Sí" : "No");
            campos.Add("testigosAccidente", detalle.DatosAccidente == null || !detalle.DatosAccidente.Testigos.HasValue ? "" : detalle.DatosAccidente.Testigos.Value ? "Sí" : "No");
            // The witness text is filled independently of the Testigos flag. A report can
            // therefore have witness details with testigosAccidente "" or "No".
            campos.Add("datosTestigosAccidente", detalle.DatosAccidente != null && !string.IsNullOrEmpty(detalle.DatosAccidente.DatosTestigos) ? detalle.DatosAccidente.DatosTestigos.ToString() : string.Empty);
            // The medical-care section follows the same untrimmed, code/description-pair pattern,
            // with the injury degree decoded through EnumMapper below.
            campos.Add("codLesionAsistencial", detalle.DatosAsistenciales != null && detalle.DatosAsistenciales.Lesion != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.Lesion.Codigo) ? detalle.DatosAsistenciales.Lesion.Codigo.ToString() : string.Empty);
            campos.Add("desLesionAsistencial", detalle.DatosAsistenciales != null && detalle.DatosAsistenciales.Lesion != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.Lesion.Descripcion) ? detalle.DatosAsistenciales.Lesion.Descripcion.ToString() : string.Empty);
            string gradoLesionDes = "";
            if (detalle.DatosAsistenciales != null && !string.IsNullOrWhiteSpace(detalle.DatosAsistenciales.GradoLesion))
                gradoLesionDes = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumGradoLesionDes(
                    FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumGradoLesion(detalle.DatosAsistenciales.GradoLesion));
            campos.Add("gradoLesionAsistencial", gradoLesionDes);
            // The key parteCuerpoAsistencial holds the body-part code, and its description goes
            // under desParteCuerpoAsistencial.
            campos.Add("parteCuerpoAsistencial", detalle.DatosAsistenciales != null && detalle.DatosAsistenciales.ParteCuerpo != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.ParteCuerpo.Codigo) ? detalle.DatosAsistenciales.ParteCuerpo.Codigo.ToString() : string.Empty);
            campos.Add("desParteCuerpoAsistencial", detalle.DatosAsistenciales != null && detalle.DatosAsistenciales.ParteCuerpo != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.ParteCuerpo.Descripcion) ? detalle.DatosAsistenciales.ParteCuerpo.Descripcion.ToString() : string.Empty);
            // Doctor name, address and phone are copied verbatim, untrimmed, and are "" only when
            // null or empty.
            campos.Add("medicoAsistencial", detalle.DatosAsistenciales != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.NombreMedico) ? detalle.DatosAsistenciales.NombreMedico.ToString() : string.Empty);
            campos.Add("domicilioAsistencial", detalle.DatosAsistenciales != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.DomicilioMedico) ? detalle.DatosAsistenciales.DomicilioMedico.ToString() : string.Empty);
            campos.Add("tlfAsistencial", detalle.DatosAsistenciales != null && !string.IsNullOrEmpty(detalle.DatosAsistenciales.TlfMedico) ? detalle.DatosAsistenciales.TlfMedico.ToString() : string.Empty);
            string tipoAsistenciaDes = "";
            // A blank or missing TipoAsistencia leaves asistenciaAsistencial as "" without calling
            // the mapper.
            if (detalle.DatosAsistenciales != null && !string.IsNullOrWhiteSpace(detalle.DatosAsistenciales.TipoAsistencia))
                tipoAsistenciaDes = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.DecodeEnumTipoAsistenciaDes(
                    FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.EnumMapper.CodeEnumTipoAsistencia(detalle.DatosAsistenciales.TipoAsistencia));
            campos.Add("asistenciaAsistencial", tipoAsistenciaDes);
            campos.Add("hospitalizadoAsistencial", detalle.DatosAsistenciales == null || !detalle.DatosAsistenciales.Hospitalizado.HasValue ? "" : detalle.DatosAsistenciales.Hospitalizado.Value ? "Sí" : "No");
            // Amounts use the custom format "0.00": always two decimals, rounded, with no
            // thousands grouping and the current culture's decimal separator. For example, 1234.5
            // becomes "1234.50", or "1234,50" under a comma-decimal culture, and 0.004 becomes
            // "0.00".
            campos.Add("mesAnteriorEco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.BaseAMensualAnterior.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.BaseAMensualAnterior.Value));
            // Days contributed is written as a plain number with no decimals, unlike the
            // surrounding amounts.
            campos.Add("diasCotEco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.DiasCotizados.HasValue ? string.Empty : detalle.DatosEconomicos.DiasCotizados.Value.ToString());
            // Each stored figure is formatted as read; nothing is summed or recomputed here.
            // TotalBaseAB, TotalBRDiaria and Subsidio75 appear exactly as stored, even if they do
            // not match their component values.
            campos.Add("baseCotEco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.BaseReguladoraA.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.BaseReguladoraA.Value));
            campos.Add("baseB1Eco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.BaseBHorasExtra.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.BaseBHorasExtra.Value));
            campos.Add("baseB2Eco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.BaseBOtrosConceptos.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.BaseBOtrosConceptos.Value));
            campos.Add("baseB1B2Eco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.TotalBaseAB.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.TotalBaseAB.Value));
            campos.Add("promedioBEco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.BaseBPromedio.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.BaseBPromedio.Value));
            campos.Add("baseregAEco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.SubsidioBaseA.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.SubsidioBaseA.Value));
            campos.Add("baseregBEco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.SubsidioBaseB.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.SubsidioBaseB.Value));
            campos.Add("totalBaseRegEco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.TotalBRDiaria.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.TotalBRDiaria.Value));
            campos.Add("subsidio75Eco", detalle.DatosEconomicos == null || !detalle.DatosEconomicos.Subsidio75.HasValue ? string.Empty : string.Format("{0:0.00}", detalle.DatosEconomicos.Subsidio75.Value));
            // Signature texts are copied verbatim like the accident texts, and a missing
            // DatosFirma gives "" for all of them.
            campos.Add("nombreFirma", detalle.DatosFirma != null && !string.IsNullOrEmpty(detalle.DatosFirma.Nombre) ? detalle.DatosFirma.Nombre.ToString() : string.Empty);
            campos.Add("calidadFirma", detalle.DatosFirma != null && !string.IsNullOrEmpty(detalle.DatosFirma.EnCalidad) ? detalle.DatosFirma.EnCalidad.ToString() : string.Empty);
            campos.Add("lugarFirma", detalle.DatosFirma != null && !string.IsNullOrEmpty(detalle.DatosFirma.LugarExpedicion) ? detalle.DatosFirma.LugarExpedicion.ToString() : string.Empty);
            campos.Add("fechaExpideFirma", detalle.DatosFirma == null || !detalle.DatosFirma.FechaExpedicion.HasValue ? string.Empty : detalle.DatosFirma.FechaExpedicion.Value.ToShortDateString());
            // The signing entity is split into code and description entries, each filled only when
            // its own value is non-empty.
            campos.Add("entidadFirma", detalle.DatosFirma != null && detalle.DatosFirma.Entidad != null && !string.IsNullOrEmpty(detalle.DatosFirma.Entidad.Codigo) ? detalle.DatosFirma.Entidad.Codigo.ToString() : string.Empty);
            campos.Add("desEntidadFirma", detalle.DatosFirma != null && detalle.DatosFirma.Entidad != null && !string.IsNullOrEmpty(detalle.DatosFirma.Entidad.Descripcion) ? detalle.DatosFirma.Entidad.Descripcion.ToString() : string.Empty);


            #endregion A


            // The same instance that came in is returned, already holding all the new entries. A
            // caller that keeps its own reference sees the additions without using the return
            // value.
            return campos;
        }
    }
}
