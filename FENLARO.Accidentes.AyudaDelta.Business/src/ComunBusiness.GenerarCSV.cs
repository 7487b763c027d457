/*
 * Builds one semicolon-separated export from the report data held on ComunBusiness, choosing the
 * layout from the TipoParte argument. GenerarCSV reads the lstDetallePartes field for the PAT
 * layout and the lstDetalleRelaciones field for relations, so the matching list must be filled
 * before the call. Each value is null-checked, sometimes recoded into an export code, and, when it
 * is free text, passed through EntrecomillarCSV so that separators, quotes or line breaks inside
 * it cannot split a column or a row. The result comes back as a StringBuilder. Thread
 * interruptions and data-access errors pass through unchanged, and every other failure is wrapped
 * in a BusinessException.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;




using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;

using FENLARO.Comun.Exceptions.Business;
using FENLARO.Comun.Exceptions.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;


using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public partial class ComunBusiness
    {
        #region Métodos privados
        /// <summary>
        /// Builds the whole semicolon-separated export in memory for the given report type. For
        /// PAT, it writes one header line and then one line per accident report in
        /// lstDetallePartes. For RelacionSB, it writes a block for each monthly relation: a
        /// header line and a company line, then a header line and one line per injured worker, and
        /// finally a blank line. Any other TipoParte value gives an empty builder. Each column ends
        /// with ";", so the value order must stay exactly in step with the CABECERA_* header
        /// constants.
        /// </summary>
        private StringBuilder GenerarCSV(TipoParte tipo)
        {
            // One builder collects every line. It is returned only when the switch finishes
            // without an exception, so a failure part-way through never hands back half an export.
            StringBuilder strCSV = new StringBuilder();
            // Everything that can fail runs inside this try, so the catch blocks below can sort
            // it. That includes a null list field or a null nested section on a report, which
            // raise a NullReferenceException.
            try
            {
                // The cases match TipoParte values. A value with no case falls out of the switch
                // with nothing appended, and the empty builder is returned.
                switch (tipo)
                {
                    // The header is written even when lstDetallePartes is empty, so this case
                    // always yields at least one line.
                    case TipoParte.ParteConBaja:
                        // The PAT header is built from the section constants in the same order as
                        // the row sections below: worker, company, place, accident, medical,
                        // economic, signature, final.
                        strCSV.Append(CABECERA_DATOS_TRABAJADOR_PAT);
                        strCSV.Append(CABECERA_DATOS_EMPRESA_PAT);
                        strCSV.Append(CABECERA_DATOS_LUGARCENTRO_PAT);
                        strCSV.Append(CABECERA_DATOS_ACCIDENTE_PAT);
                        strCSV.Append(CABECERA_DATOS_ASISTENCIALES_PAT);
                        strCSV.Append(CABECERA_DATOS_ECONOMICOS_PAT);
                        strCSV.Append(CABECERA_DATOS_FIRMA_PAT);
                        strCSV.Append(CABECERA_DATOS_FINALES_PAT);
                        // The section constants are joined with nothing between them, so any
                        // separator between sections has to come from the constants themselves.
                        // This line break closes the single header line before the first data row.
                        strCSV.Append(Environment.NewLine);
                        // Each report becomes exactly one line, in list order. Within a row the
                        // same rules repeat. Free text is trimmed and passed through
                        // EntrecomillarCSV. Catalogue objects write their Codigo only when the
                        // object exists and the code is non-empty. Dates use ToShortDateString, so
                        // their format follows the current culture. Nullable flags write Si, No or
                        // nothing, while plain bool flags always write S/N or Si/No. A null or
                        // empty source still writes its ';', which keeps every later column in
                        // place.
                        foreach (ParteAccidenteDetail oParte in lstDetallePartes)
                        {
                            //Apellido1
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosTrabajador.Apellido1) ? EntrecomillarCSV(oParte.DatosTrabajador.Apellido1.ToString().Trim()) + ";" : ";");
                            //Apellido2
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosTrabajador.Apellido2) ? EntrecomillarCSV(oParte.DatosTrabajador.Apellido2.ToString().Trim()) + ";" : ";");
                            //Nombre
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosTrabajador.Nombre) ? EntrecomillarCSV(oParte.DatosTrabajador.Nombre.ToString().Trim()) + ";" : ";");
                            //NAFF
                            string strNAFFTrab = string.Empty;
                            // The NAFF column stays empty unless the sequence part holds non-blank
                            // text. The Naff object itself is read without a null check, so each
                            // report is expected to carry one.
                            if (oParte.DatosTrabajador.Naff.Secuencia != null && !string.IsNullOrWhiteSpace(oParte.DatosTrabajador.Naff.Secuencia.ToString()))
                            {
                                // The text returned by ToStringSinBarras is used as the whole
                                // column. It is not passed through EntrecomillarCSV, so it is
                                // written exactly as returned.
                                strNAFFTrab = oParte.DatosTrabajador.Naff.ToStringSinBarras();
                            }
                            // An empty strNAFFTrab still writes its ';', so the column count does
                            // not change.
                            strCSV.Append(strNAFFTrab + ";");
                            //FechaIngreso
                            strCSV.Append(oParte.DatosTrabajador.FechaIngreso != null ? oParte.DatosTrabajador.FechaIngreso.Value.ToShortDateString() + ";" : ";");
                            //Sexo
                            strCSV.Append(oParte.DatosTrabajador.Sexo != null && oParte.DatosTrabajador.Sexo == "M" ? "1;" : "0;");
                            //FechaNacimiento
                            strCSV.Append(oParte.DatosTrabajador.FechaNacimiento != null ? oParte.DatosTrabajador.FechaNacimiento.Value.ToShortDateString() + ";" : ";");
                            //Nacionalidad
                            strCSV.Append(oParte.DatosTrabajador.Nacionalidad != null && !string.IsNullOrEmpty(oParte.DatosTrabajador.Nacionalidad.Codigo) ? oParte.DatosTrabajador.Nacionalidad.Codigo + ";" : ";");
                            //IPF
                            string strIPF = oParte.DatosTrabajador.IPF != null ? oParte.DatosTrabajador.IPF.ToStringFormatoCSV() : string.Empty;
                            // IPF values whose formatted text starts with "6" are exported with a
                            // leading "3" instead, and the rest of the string is kept. For
                            // example, "6X1234567" becomes "3X1234567". Only the first character
                            // is replaced. A missing or empty IPF leaves the column empty.
                            if (!string.IsNullOrEmpty(strIPF) && strIPF[0].ToString() == "6")
                            {
                                // Substring(1) keeps everything after the first character, so the
                                // length is unchanged. A one-character IPF "6" becomes just "3".
                                strIPF = "3" + strIPF.Substring(1);
                            }
                            // Changed or not, the IPF is written without EntrecomillarCSV. The
                            // occupation columns that follow come from two different sources: the
                            // free text TextoOcupacion, and later the codes CodigoOcupacion and
                            // Ocupacion.
                            strCSV.Append(strIPF + ";");
                            //Ocupacion
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosTrabajador.TextoOcupacion) ? EntrecomillarCSV(oParte.DatosTrabajador.TextoOcupacion.ToString().Trim()) + ";" : ";");
                            //CodOcupacion
                            strCSV.Append(oParte.DatosTrabajador.CodigoOcupacion != null && !string.IsNullOrEmpty(oParte.DatosTrabajador.CodigoOcupacion.Codigo) ? oParte.DatosTrabajador.CodigoOcupacion.Codigo.ToString().Trim() + ";" : ";");
                            //Antiguedad
                            if (oParte.DatosTrabajador.AntiguedadMeses != null)
                            {
                                // Seniority uses a single column that holds either months or days.
                                // Months take precedence when both are set: AntiguedadMeses 14
                                // with AntiguedadDias 420 writes "14;". The unit is written
                                // separately near the end of the row.
                                strCSV.Append(oParte.DatosTrabajador.AntiguedadMeses.ToString().Trim() + ";");
                            }
                            else if (oParte.DatosTrabajador.AntiguedadDias != null)
                            {
                                // Reached only when the months value is null. The days value is
                                // written as its plain ToString text.
                                strCSV.Append(oParte.DatosTrabajador.AntiguedadDias.ToString().Trim() + ";");
                            }
                            else
                            {
                                // With neither value, the column is left empty but still
                                // separated. The company block that follows writes the Ccc only
                                // when its Secuencia has a value and the CIF only when its Numero
                                // is not blank. It encodes AutoAseguradora as Si/No, but the six
                                // P-prefixed flags as S/N.
                                strCSV.Append(";");
                            }
                            //TipoContrato
                            strCSV.Append(oParte.DatosTrabajador.TipoContrato != null && !string.IsNullOrEmpty(oParte.DatosTrabajador.TipoContrato.Codigo) ? oParte.DatosTrabajador.TipoContrato.Codigo + ";" : ";");
                            //Regimen seguridad SOCIAL
                            strCSV.Append(oParte.DatosTrabajador.RegimenSS != null && !string.IsNullOrEmpty(oParte.DatosTrabajador.RegimenSS.Codigo) ? oParte.DatosTrabajador.RegimenSS.Codigo + ";" : ";");
                            //Convenio
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosTrabajador.TextoConvenio) ? EntrecomillarCSV(oParte.DatosTrabajador.TextoConvenio.ToString().Trim()) + ";" : ";");
                            //CNAE
                            strCSV.Append(oParte.DatosTrabajador.CodigoCNAE != null && !string.IsNullOrEmpty(oParte.DatosTrabajador.CodigoCNAE.Codigo) ? oParte.DatosTrabajador.CodigoCNAE.Codigo.ToString().Trim() + ";" : ";");
                            //Ocupacion
                            strCSV.Append(oParte.DatosTrabajador.Ocupacion != null && !string.IsNullOrEmpty(oParte.DatosTrabajador.Ocupacion.Codigo) ? oParte.DatosTrabajador.Ocupacion.Codigo.ToString().Trim() + ";" : ";");
                            //DOMICILIO
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosTrabajador.Domicilio) ? EntrecomillarCSV(oParte.DatosTrabajador.Domicilio.ToString().Trim()) + ";" : ";");
                            //Telefono
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosTrabajador.Telefono) ? EntrecomillarCSV(oParte.DatosTrabajador.Telefono.ToString().Trim()) + ";" : ";");
                            //PROVINCIA
                            strCSV.Append(oParte.DatosTrabajador.Provincia != null && !string.IsNullOrEmpty(oParte.DatosTrabajador.Provincia.Codigo) ? oParte.DatosTrabajador.Provincia.Codigo.ToString().Trim() + ";" : ";");
                            //MUNICIPIO
                            strCSV.Append(oParte.DatosTrabajador.Municipio != null && !string.IsNullOrEmpty(oParte.DatosTrabajador.Municipio.Codigo) ? oParte.DatosTrabajador.Municipio.Codigo.ToString().Trim() + ";" : ";");
                            //CODPOSTAL TRABAJADOR
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosTrabajador.CodigoPostal) ? oParte.DatosTrabajador.CodigoPostal.ToString().Trim() + ";" : ";");

                            //CCC
                            strCSV.Append(oParte.DatosEmpresa.Ccc != null && oParte.DatosEmpresa.Ccc.Secuencia.HasValue ? oParte.DatosEmpresa.Ccc.ToStringSinBarras().Trim() + ";" : ";");
                            //CIFe
                            strCSV.Append(oParte.DatosEmpresa.Cif != null && !string.IsNullOrWhiteSpace(oParte.DatosEmpresa.Cif.Numero) ? oParte.DatosEmpresa.Cif.ToStringSinGuiones().Trim() + ";" : ";");
                            //Autoaseg
                            strCSV.Append(oParte.DatosEmpresa.AutoAseguradora ? "Si;" : "No;");
                            //CodAutoAseg
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosEmpresa.CodAutoAseguradora) ? oParte.DatosEmpresa.CodAutoAseguradora.ToString() + ";" : ";");
                            //RazonSocial
                            strCSV.Append(!string.IsNullOrWhiteSpace(oParte.DatosEmpresa.RazonSocial) ? EntrecomillarCSV(oParte.DatosEmpresa.RazonSocial.ToString().Trim()) + ";" : ";");
                            //CNAE
                            strCSV.Append(oParte.DatosEmpresa.CodigoCNAE != null && !string.IsNullOrEmpty(oParte.DatosEmpresa.CodigoCNAE.Codigo) ? oParte.DatosEmpresa.CodigoCNAE.Codigo.ToString().Trim() + ";" : ";");
                            //DesCNAE
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosEmpresa.DesCNAE) ? EntrecomillarCSV(oParte.DatosEmpresa.DesCNAE.ToString().Trim()) + ";" : ";");
                            //Plantilla
                            strCSV.Append(oParte.DatosEmpresa.Plantilla != null ? oParte.DatosEmpresa.Plantilla.Value.ToString().Trim() + ";" : ";");
                            //Domicilio
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosEmpresa.Domicilio) ? EntrecomillarCSV(oParte.DatosEmpresa.Domicilio.ToString().Trim()) + ";" : ";");
                            //Provincia
                            strCSV.Append(oParte.DatosEmpresa.Provincia != null && !string.IsNullOrEmpty(oParte.DatosEmpresa.Provincia.Codigo) ? oParte.DatosEmpresa.Provincia.Codigo.ToString().Trim() + ";" : ";");
                            //Municipio
                            strCSV.Append(oParte.DatosEmpresa.Municipio != null && !string.IsNullOrEmpty(oParte.DatosEmpresa.Municipio.Codigo) ? oParte.DatosEmpresa.Municipio.Codigo.ToString().Trim() + ";" : ";");
                            //CodPostal
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosEmpresa.CodigoPostal) ? oParte.DatosEmpresa.CodigoPostal.ToString().Trim() + ";" : ";");
                            //Telefono
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosEmpresa.Telefono) ? EntrecomillarCSV(oParte.DatosEmpresa.Telefono.ToString().Trim()) + ";" : ";");
                            //ContrataSubcontrata
                            strCSV.Append(oParte.DatosEmpresa.ContrataSubcontrata == null ? ";" : oParte.DatosEmpresa.ContrataSubcontrata.Value ? "Si;" : "No;");
                            //ETT
                            strCSV.Append(oParte.DatosEmpresa.ETT == null ? ";" : oParte.DatosEmpresa.ETT.Value ? "Si;" : "No;");
                            //PAsumceded
                            strCSV.Append(oParte.DatosEmpresa.PAsucionPersonal ? "S;" : "N;");
                            //PAjena
                            strCSV.Append(oParte.DatosEmpresa.PAjena ? "S;" : "N;");
                            //PMan
                            strCSV.Append(oParte.DatosEmpresa.PMancomunado ? "S;" : "N;");
                            //PPro
                            strCSV.Append(oParte.DatosEmpresa.PPropia ? "S;" : "N;");
                            //PTrab
                            strCSV.Append(oParte.DatosEmpresa.PTrabajadorDesignado ? "S;" : "N;");
                            //PNinguna
                            strCSV.Append(oParte.DatosEmpresa.PNinguna ? "S;" : "N;");

                            //Lugar
                            if (oParte.DatosLugar.Lugar == "1")
                            {
                                // Lugar codes are shifted down by one for the export: "1" becomes
                                // "0", "2" becomes "1", "3" becomes "2" and "4" becomes "3". For
                                // example, a report with Lugar "3" writes "2;".
                                strCSV.Append("0;");
                            }
                            else if (oParte.DatosLugar.Lugar == "2")
                            {
                                strCSV.Append("1;");
                            }
                            else if (oParte.DatosLugar.Lugar == "3")
                            {
                                strCSV.Append("2;");
                            }
                            else if (oParte.DatosLugar.Lugar == "4")
                            {
                                strCSV.Append("3;");
                            }
                            else
                            {
                                // Any other Lugar value, including null or empty, leaves the
                                // column empty.
                                strCSV.Append(";");
                            }
                            //AccTrafico
                            strCSV.Append(oParte.DatosLugar.AccidenteTrafico ? "S;" : "N;");
                            //Pais
                            strCSV.Append(oParte.DatosLugar.Pais != null && !string.IsNullOrEmpty(oParte.DatosLugar.Pais.Codigo) ? oParte.DatosLugar.Pais.Codigo.ToString().Trim() + ";" : ";");
                            //Provincia
                            strCSV.Append(oParte.DatosLugar.Provincia != null && !string.IsNullOrEmpty(oParte.DatosLugar.Provincia.Codigo) ? oParte.DatosLugar.Provincia.Codigo.ToString().Trim() + ";" : ";");
                            //Municipio
                            strCSV.Append(oParte.DatosLugar.Municipio != null && !string.IsNullOrEmpty(oParte.DatosLugar.Municipio.Codigo) ? oParte.DatosLugar.Municipio.Codigo.ToString().Trim() + ";" : ";");
                            //CALLE
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosLugar.CalleNumero) ? EntrecomillarCSV(oParte.DatosLugar.CalleNumero.ToString().Trim()) + ";" : ";");
                            //VIA PUBLICA
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosLugar.ViaPublica) ? EntrecomillarCSV(oParte.DatosLugar.ViaPublica.ToString().Trim()) + ";" : ";");
                            //OtroLugar
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosLugar.OtroLugar) ? EntrecomillarCSV(oParte.DatosLugar.OtroLugar.ToString().Trim()) + ";" : ";");
                            //PerteneceEmpresa
                            strCSV.Append(oParte.DatosLugar.PerteneceEmpresa == "1" ? "1;" : "0;");
                            //CoincideDatosEmpresa
                            strCSV.Append(oParte.DatosLugar.CoincideDatosEmpresa == null ? ";" : oParte.DatosLugar.CoincideDatosEmpresa.Value ? "Si;" : "No;");

                            // The next four columns are a type code followed by three CIF slots,
                            // and at most one slot is filled. When PerteneceEmpresa is "0", the
                            // type is "0" and all three slots are empty.
                            if (oParte.DatosLugar.PerteneceEmpresa == "0")
                            {
                                strCSV.Append("0;");
                                // All three branches write the same three empty slots, so
                                // CoincideDatosEmpresa does not change these columns. Its own
                                // Si/No value was already written just above.
                                if (oParte.DatosLugar.CoincideDatosEmpresa != null && oParte.DatosLugar.CoincideDatosEmpresa.Value == true)
                                {
                                    strCSV.Append(";;;");
                                }
                                else if (oParte.DatosLugar.CoincideDatosEmpresa != null && oParte.DatosLugar.CoincideDatosEmpresa.Value == false)
                                {
                                    strCSV.Append(";;;");
                                }
                                else
                                {
                                    strCSV.Append(";;;");
                                }
                            }
                            else if (oParte.DatosLugar.PerteneceOtraEmpresa == "1")
                            {//CENTRO
                                // Type "0" puts the CIF in the first slot, so a CIF formatted as X
                                // gives "0;X;;;". CIFOtraEmpresa is read without a null check in
                                // these branches, so it is expected to be set.
                                strCSV.Append("0;" + oParte.DatosLugar.CIFOtraEmpresa.ToStringSinGuiones() + ";;;");
                            }
                            else if (oParte.DatosLugar.PerteneceOtraEmpresa == "2")
                            {//CONTRATA
                                // Type "1" puts the CIF in the second slot. "1;" + ";" + CIF +
                                // ";;" still makes exactly four fields.
                                strCSV.Append("1;" + ";" + oParte.DatosLugar.CIFOtraEmpresa.ToStringSinGuiones() + ";;");
                            }
                            else
                            {//PPRA
                                // Reached for any PerteneceOtraEmpresa other than "1" or "2", null
                                // included, whenever PerteneceEmpresa is not "0". It writes type
                                // "2" with the CIF in the third slot.
                                strCSV.Append("2;" + ";;" + oParte.DatosLugar.CIFOtraEmpresa.ToStringSinGuiones() + ";");
                            }
                            //Ccc
                            strCSV.Append(oParte.DatosLugar.CccCentro != null ? oParte.DatosLugar.CccCentro.ToStringSinBarras().Trim() + ";" : ";");
                            //RazonSocial
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosLugar.RazonSocialCentro) ? EntrecomillarCSV(oParte.DatosLugar.RazonSocialCentro.ToString().Trim()) + ";" : ";");
                            //Domicilio
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosLugar.DomicilioCentro) ? EntrecomillarCSV(oParte.DatosLugar.DomicilioCentro.ToString().Trim()) + ";" : ";");
                            //Provincia
                            strCSV.Append(oParte.DatosLugar.ProvinciaCentro != null && !string.IsNullOrEmpty(oParte.DatosLugar.ProvinciaCentro.Codigo) ? oParte.DatosLugar.ProvinciaCentro.Codigo.ToString().Trim() + ";" : ";");
                            //Municipio
                            strCSV.Append(oParte.DatosLugar.MunicipioCentro != null && !string.IsNullOrEmpty(oParte.DatosLugar.MunicipioCentro.Codigo) ? oParte.DatosLugar.MunicipioCentro.Codigo.ToString().Trim() + ";" : ";");
                            //CodPostal
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosLugar.CodigoPostalCentro) ? oParte.DatosLugar.CodigoPostalCentro.ToString().Trim() + ";" : ";");
                            //Telefono
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosLugar.TelefonoCentro) ? EntrecomillarCSV(oParte.DatosLugar.TelefonoCentro.ToString().Trim()) + ";" : ";");
                            //Plantilla
                            strCSV.Append(oParte.DatosLugar.PlantillaCentro != null ? oParte.DatosLugar.PlantillaCentro.Value.ToString().Trim() + ";" : ";");
                            //DesCNAE
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosLugar.DesCNAECentro) ? EntrecomillarCSV(oParte.DatosLugar.DesCNAECentro.ToString().Trim()) + ";" : ";");
                            //CNAE
                            strCSV.Append(oParte.DatosLugar.CodCNAECentro != null && !string.IsNullOrEmpty(oParte.DatosLugar.CodCNAECentro.Codigo) ? oParte.DatosLugar.CodCNAECentro.Codigo.ToString().Trim() + ";" : ";");

                            //FechaAccidente
                            strCSV.Append(oParte.DatosAccidente.FechaAccidente != null ? oParte.DatosAccidente.FechaAccidente.Value.ToShortDateString() + ";" : ";");
                            //FecSupBaja
                            strCSV.Append(oParte.DatosAccidente.FechaBaja != null ? oParte.DatosAccidente.FechaBaja.Value.ToShortDateString() + ";" : ";");
                            //HoraAccidente
                            strCSV.Append(oParte.DatosAccidente.HoraDia != null ? oParte.DatosAccidente.HoraDia.Value + ";" : ";");
                            //DenTrabajo
                            if (oParte.DatosLugar.Lugar == "4")
                            {
                                // When Lugar is "4", the HoraTrabajo text is recoded. "0" becomes
                                // "1", and any other non-empty value becomes "2".
                                if (!string.IsNullOrEmpty(oParte.DatosAccidente.HoraTrabajo))
                                {
                                    if (oParte.DatosAccidente.HoraTrabajo == "0")
                                    {
                                        strCSV.Append("1;");
                                    }
                                    else
                                    {
                                        strCSV.Append("2;");
                                    }
                                }
                                else
                                {
                                    // Under Lugar "4", a missing HoraTrabajo leaves the column
                                    // empty.
                                    strCSV.Append(";");
                                }
                            }
                            else if (!string.IsNullOrEmpty(oParte.DatosAccidente.HoraTrabajo))
                            {
                                // For every other place, the HoraTrabajo text is copied as it
                                // stands, without trimming or quoting.
                                strCSV.Append(oParte.DatosAccidente.HoraTrabajo.ToString() + ";");
                            }
                            else
                            {
                                // Outside Lugar "4", a missing HoraTrabajo is written as "0"
                                // rather than left empty. An empty column in this position can
                                // therefore only come from the Lugar "4" path.
                                strCSV.Append("0;");
                            }


                            //TrabajoHabitual
                            strCSV.Append(oParte.DatosAccidente.TrabajoHabitual == null ? ";" : oParte.DatosAccidente.TrabajoHabitual.Value ? "Si;" : "No;");
                            //EvaluacionRiesgos
                            strCSV.Append(oParte.DatosAccidente.EvaluacionRiesgos == null ? ";" : oParte.DatosAccidente.EvaluacionRiesgos.Value ? "Si;" : "No;");
                            //DesAccidente
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAccidente.DesAccidente) ? EntrecomillarCSV(oParte.DatosAccidente.DesAccidente.ToString()) + ";" : ";");
                            //TipoLugar
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAccidente.TipoLugar) ? EntrecomillarCSV(oParte.DatosAccidente.TipoLugar.ToString()) + ";" : ";");
                            //CodLugar
                            strCSV.Append(oParte.DatosAccidente.CodTipoLugar != null && !string.IsNullOrEmpty(oParte.DatosAccidente.CodTipoLugar.Codigo) ? oParte.DatosAccidente.CodTipoLugar.Codigo.ToString() + ";" : ";");
                            //TipoTrabajo
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAccidente.TipoTrabajo) ? EntrecomillarCSV(oParte.DatosAccidente.TipoTrabajo.ToString()) + ";" : ";");
                            //CodTipoTrabajo
                            strCSV.Append(oParte.DatosAccidente.CodTipoTrabajo != null && !string.IsNullOrEmpty(oParte.DatosAccidente.CodTipoTrabajo.Codigo) ? oParte.DatosAccidente.CodTipoTrabajo.Codigo.ToString() + ";" : ";");
                            //ActFisica
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAccidente.ActFisica) ? EntrecomillarCSV(oParte.DatosAccidente.ActFisica.ToString()) + ";" : ";");
                            //CodActFisica
                            strCSV.Append(oParte.DatosAccidente.CodActFisica != null && !string.IsNullOrEmpty(oParte.DatosAccidente.CodActFisica.Codigo) ? oParte.DatosAccidente.CodActFisica.Codigo.ToString() + ";" : ";");
                            //MatUsado1
                            strCSV.Append(oParte.DatosAccidente.CodAgenteMaterialAF != null && !string.IsNullOrEmpty(oParte.DatosAccidente.CodAgenteMaterialAF.Codigo) ? oParte.DatosAccidente.CodAgenteMaterialAF.Codigo.ToString() + ";" : ";");
                            //Desvinc
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAccidente.Desviacion) ? EntrecomillarCSV(oParte.DatosAccidente.Desviacion.ToString()) + ";" : ";");
                            //CodDesv
                            strCSV.Append(oParte.DatosAccidente.CodAccDes != null && !string.IsNullOrEmpty(oParte.DatosAccidente.CodAccDes.Codigo) ? oParte.DatosAccidente.CodAccDes.Codigo.ToString() + ";" : ";");
                            //MatUsado2
                            strCSV.Append(oParte.DatosAccidente.CodAgenteMaterialDesv != null && !string.IsNullOrEmpty(oParte.DatosAccidente.CodAgenteMaterialDesv.Codigo) ? oParte.DatosAccidente.CodAgenteMaterialDesv.Codigo.ToString() + ";" : ";");
                            //FormaLesion
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAccidente.FormaLesion) ? EntrecomillarCSV(oParte.DatosAccidente.FormaLesion.ToString()) + ";" : ";");
                            //CodFomaLesion
                            strCSV.Append(oParte.DatosAccidente.CodFormaLesion != null && !string.IsNullOrEmpty(oParte.DatosAccidente.CodFormaLesion.Codigo) ? oParte.DatosAccidente.CodFormaLesion.Codigo.ToString() + ";" : ";");
                            //AgenteCausante
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAccidente.AgenteCausante) ? EntrecomillarCSV(oParte.DatosAccidente.AgenteCausante.ToString()) + ";" : ";");
                            //CodAgCausa
                            strCSV.Append(oParte.DatosAccidente.CodAgenteCausante != null && !string.IsNullOrEmpty(oParte.DatosAccidente.CodAgenteCausante.Codigo) ? oParte.DatosAccidente.CodAgenteCausante.Codigo.ToString() + ";" : ";");
                            //AltaMasUnTrabajador
                            strCSV.Append(oParte.DatosAccidente.Mas1Trabajador == null ? ";" : oParte.DatosAccidente.Mas1Trabajador.Value ? "Si;" : "No;");
                            //ExisteTestigos
                            strCSV.Append(oParte.DatosAccidente.Testigos == null ? ";" : oParte.DatosAccidente.Testigos.Value ? "Si;" : "No;");
                            //DatosTestigos
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAccidente.DatosTestigos) ? EntrecomillarCSV(oParte.DatosAccidente.DatosTestigos.ToString()) + ";" : ";");

                            //natureza de la lesion
                            strCSV.Append(oParte.DatosAsistenciales.Lesion != null && !string.IsNullOrEmpty(oParte.DatosAsistenciales.Lesion.Codigo) ? oParte.DatosAsistenciales.Lesion.Codigo.ToString() + ";" : ";");
                            //GravedadLesion
                            if (!string.IsNullOrWhiteSpace(oParte.DatosAsistenciales.GradoLesion))
                            {
                                // Gravity codes use the same shift by one as Lugar, so GradoLesion
                                // "2" writes "1;". The medical and economic columns that follow
                                // write codes and numbers without quoting. The numeric amounts use
                                // their default ToString, so their decimal and group separators
                                // follow the current culture.
                                if (oParte.DatosAsistenciales.GradoLesion == "1")
                                {
                                    strCSV.Append("0;");
                                }
                                else if (oParte.DatosAsistenciales.GradoLesion == "2")
                                {
                                    strCSV.Append("1;");
                                }
                                else if (oParte.DatosAsistenciales.GradoLesion == "3")
                                {
                                    strCSV.Append("2;");
                                }
                                else if (oParte.DatosAsistenciales.GradoLesion == "4")
                                {
                                    strCSV.Append("3;");
                                }
                                else
                                {
                                    // A non-blank value outside "1" to "4" is written as an empty
                                    // column, the same as a blank one.
                                    strCSV.Append(";");
                                }
                            }
                            else
                            {
                                // Whitespace-only GradoLesion also lands here, because the outer
                                // check uses IsNullOrWhiteSpace. Further on, TipoAsistencia "1" is
                                // written as "0" and any other non-empty value as "1".
                                strCSV.Append(";");
                            }
                            //ParteCuerpo
                            strCSV.Append(oParte.DatosAsistenciales.ParteCuerpo != null && !string.IsNullOrEmpty(oParte.DatosAsistenciales.ParteCuerpo.Codigo) ? oParte.DatosAsistenciales.ParteCuerpo.Codigo.ToString() + ";" : ";");
                            //NomMedProxVis
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAsistenciales.NombreMedico) ? EntrecomillarCSV(oParte.DatosAsistenciales.NombreMedico.ToString()) + ";" : ";");
                            //DomMedProxVis
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAsistenciales.DomicilioMedico) ? EntrecomillarCSV(oParte.DatosAsistenciales.DomicilioMedico.ToString()) + ";" : ";");
                            //TfMedProxVis
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAsistenciales.TlfMedico) ? EntrecomillarCSV(oParte.DatosAsistenciales.TlfMedico.ToString()) + ";" : ";");
                            //TipoAsistencia
                            strCSV.Append(string.IsNullOrEmpty(oParte.DatosAsistenciales.TipoAsistencia) ? ";" : oParte.DatosAsistenciales.TipoAsistencia == "1" ? "0;" : "1;");
                            //Hospitalizado
                            strCSV.Append(oParte.DatosAsistenciales.Hospitalizado == null ? ";" : oParte.DatosAsistenciales.Hospitalizado.Value ? "Si;" : "No;");
                            //LugarHosp
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosAsistenciales.LugarHospitalizacion) ? EntrecomillarCSV(oParte.DatosAsistenciales.LugarHospitalizacion.ToString()) + ";" : ";");
                            //BaseCotizacionANterior
                            strCSV.Append(oParte.DatosEconomicos.BaseAMensualAnterior == null ? ";" : oParte.DatosEconomicos.BaseAMensualAnterior.Value.ToString() + ";");
                            //DiasCotizados
                            strCSV.Append(oParte.DatosEconomicos.DiasCotizados == null ? ";" : oParte.DatosEconomicos.DiasCotizados.Value.ToString() + ";");
                            //BR
                            strCSV.Append(oParte.DatosEconomicos.BaseReguladoraA == null ? ";" : oParte.DatosEconomicos.BaseReguladoraA.Value.ToString() + ";");
                            //BRBB
                            strCSV.Append(oParte.DatosEconomicos.BaseBHorasExtra == null ? ";" : oParte.DatosEconomicos.BaseBHorasExtra.Value.ToString() + ";");
                            //BROtrosConcep
                            strCSV.Append(oParte.DatosEconomicos.BaseBOtrosConceptos == null ? ";" : oParte.DatosEconomicos.BaseBOtrosConceptos.Value.ToString() + ";");
                            //TotalBRAB
                            strCSV.Append(oParte.DatosEconomicos.TotalBaseAB == null ? ";" : oParte.DatosEconomicos.TotalBaseAB.Value.ToString() + ";");
                            //BRHBH
                            strCSV.Append(oParte.DatosEconomicos.BaseBPromedio == null ? ";" : oParte.DatosEconomicos.BaseBPromedio.Value.ToString() + ";");
                            //TopeBRA
                            strCSV.Append(oParte.DatosEconomicos.SubsidioBaseA == null ? ";" : oParte.DatosEconomicos.SubsidioBaseA.Value.ToString() + ";");
                            //TopeBRB
                            strCSV.Append(oParte.DatosEconomicos.SubsidioBaseB == null ? ";" : oParte.DatosEconomicos.SubsidioBaseB.Value.ToString() + ";");
                            //BRDiaria
                            strCSV.Append(oParte.DatosEconomicos.TotalBRDiaria == null ? ";" : oParte.DatosEconomicos.TotalBRDiaria.Value.ToString() + ";");
                            //Subsidio75
                            strCSV.Append(oParte.DatosEconomicos.Subsidio75 == null ? ";" : oParte.DatosEconomicos.Subsidio75.Value.ToString() + ";");

                            //FIRMANTE
                            strCSV.Append(string.IsNullOrEmpty(oParte.DatosFirma.Nombre) ? ";" : EntrecomillarCSV(oParte.DatosFirma.Nombre.ToString().Trim()) + ";");
                            //CALIDAD
                            strCSV.Append(string.IsNullOrEmpty(oParte.DatosFirma.EnCalidad) ? ";" : EntrecomillarCSV(oParte.DatosFirma.EnCalidad.ToString().Trim()) + ";");
                            //LGAR_EXPEDICION
                            strCSV.Append(string.IsNullOrEmpty(oParte.DatosFirma.LugarExpedicion) ? ";" : EntrecomillarCSV(oParte.DatosFirma.LugarExpedicion.ToString().Trim()) + ";");
                            //FECHA_EXPEDICION
                            strCSV.Append(oParte.DatosFirma.FechaExpedicion == null ? ";" : oParte.DatosFirma.FechaExpedicion.Value.ToShortDateString() + ";");
                            //ENTIDAD
                            strCSV.Append(oParte.DatosFirma.Entidad != null && !string.IsNullOrEmpty(oParte.DatosFirma.Entidad.Codigo) ? oParte.DatosFirma.Entidad.Codigo + ";" : ";");
                            //NUMEXPEDIENTE
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosFirma.NumExpediente) ? EntrecomillarCSV(oParte.DatosFirma.NumExpediente.ToString().Trim()) + ";" : ";");

                            //ESTADOPARTE
                            if (!string.IsNullOrEmpty(oParte.DatosCabecera.EstadoParte))
                            {
                                // Three known states are expanded to full uppercase wording. The
                                // stored text is trimmed before each comparison, so " REMESADO "
                                // still matches.
                                if (oParte.DatosCabecera.EstadoParte.ToString().Trim() == "PDTE. VALIDAR")
                                {
                                    strCSV.Append("PENDIENTE DE VALIDAR;");
                                }
                                else if (oParte.DatosCabecera.EstadoParte.ToString().Trim() == "PDTE. REMESAR")
                                {
                                    strCSV.Append("PENDIENTE DE REMESAR;");
                                }
                                else if (oParte.DatosCabecera.EstadoParte.ToString().Trim() == "REMESADO")
                                {
                                    strCSV.Append("REMESADO;");
                                }
                                else
                                {
                                    // Any other state is passed through
                                    // EnumMapper.CodeEnumEstadoParteDes. What
                                    // DecodeEnumEstadoParteDes returns for that result is written,
                                    // unquoted.
                                    strCSV.Append(EnumMapper.DecodeEnumEstadoParteDes(EnumMapper.CodeEnumEstadoParteDes(oParte.DatosCabecera.EstadoParte.ToString())) + ";");
                                }
                            }
                            else
                            {
                                // A null or empty state leaves the column empty. The remittance
                                // date that follows is built by hand as day, month and year with
                                // no separators. For example, day 5 and month 3 give "0503"
                                // followed by the year padded to four digits. Unlike the other
                                // dates, this one does not depend on culture.
                                strCSV.Append(";");
                            }
                            //FecRema
                            strCSV.Append(oParte.DatosCabecera.FechaRemision == null ? ";" : oParte.DatosCabecera.FechaRemision.Value.Day.ToString().PadLeft(2, '0') + oParte.DatosCabecera.FechaRemision.Value.Month.ToString().PadLeft(2, '0') + oParte.DatosCabecera.FechaRemision.Value.Year.ToString().PadLeft(4, '0') + ";");
                            //CodRema
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosCabecera.CodigoRemision) ? oParte.DatosCabecera.CodigoRemision.ToString().Trim() + ";" : ";");
                            //TipoCabecera
                            if (oParte.DatosCabecera.Tipo == "1")
                            {
                                // Tipo "1" is exported as "A". Every other value, null included,
                                // is exported as "R".
                                strCSV.Append("A;");
                            }
                            else
                            {
                                strCSV.Append("R;");
                            }

                            //SituacionTrabajador ACTIVO/BAJA                            
                            strCSV.Append(!string.IsNullOrEmpty(oParte.DatosTrabajador.Situacion) ? oParte.DatosTrabajador.Situacion.ToString() + ";" : ";");
                            //TIPOANTIGUEDAD D/M                            
                            if (oParte.DatosTrabajador.AntiguedadDias != null)
                            {
                                // The unit marker checks days before months.
                                strCSV.Append("D;");
                            }
                            else if (oParte.DatosTrabajador.AntiguedadMeses != null)
                            {
                                strCSV.Append("M;");
                            }
                            else
                            {
                                // With neither seniority value, the marker column is empty, just
                                // like the value column.
                                strCSV.Append(";");
                            }

                            // The row ends with the marker's ';' and then the line break, so every
                            // PAT data row has a trailing separator before its newline.
                            strCSV.Append(Environment.NewLine);
                        }
                        // Leaves the PAT case after every report is written.
                        break;
                    // Relations have no single file header, because each relation repeats both of
                    // its headers. An empty lstDetalleRelaciones gives an empty builder.
                    case TipoParte.RelacionSB:
                        foreach (RelacionSBDetail oRSB in lstDetalleRelaciones)
                        {
                            // The company header sits on its own line, directly above the company
                            // values of the same relation.
                            strCSV.Append(CABECERA_DATOS_EMPRESA_RSB);
                            strCSV.Append(Environment.NewLine);
                            //Mes
                            strCSV.Append(oRSB.Mes.ToString() + ";");
                            //Anio
                            strCSV.Append(oRSB.Anio.ToString() + ";");
                            //Estado
                            if (!string.IsNullOrEmpty(oRSB.Estado))
                            {
                                // Relation states use short mixed-case wording, unlike the full
                                // uppercase used in the PAT export.
                                if (oRSB.Estado.ToString().Trim() == "PDTE. VALIDAR")
                                {
                                    strCSV.Append("Pte. de Validar;");
                                }
                                else if (oRSB.Estado.ToString().Trim() == "PDTE. REMESAR")
                                {
                                    strCSV.Append("Pte. de Remesar;");
                                }
                                else if (oRSB.Estado.ToString().Trim() == "REMESADO")
                                {
                                    strCSV.Append("Remesado;");
                                }
                                else
                                {
                                    // Other states are copied trimmed as they stand, with no enum
                                    // mapping, unlike PAT.
                                    strCSV.Append(oRSB.Estado.ToString().Trim() + ";");
                                }
                            }
                            else
                            {
                                // A null or empty state leaves the column empty. On the company
                                // line that follows, ProvinciaCentro, MunicipioCentro, CodigoCNAE
                                // and Mutua are null-checked only as objects before their Codigo
                                // is read. The remittance and issue dates use ToShortDateString.
                                strCSV.Append(";");
                            }
                            //FEcRem
                            strCSV.Append(oRSB.FechaRemesa != null ? oRSB.FechaRemesa.Value.ToShortDateString() + ";" : ";");
                            //CodRem
                            strCSV.Append(!string.IsNullOrEmpty(oRSB.CodigoRemesa) ? oRSB.CodigoRemesa.ToString().Trim() + ";" : ";");
                            //CIFEmpresa
                            strCSV.Append(oRSB.CIFEmpresa != null && !string.IsNullOrWhiteSpace(oRSB.CIFEmpresa.Numero) ? oRSB.CIFEmpresa.ToStringSinGuiones().Trim() + ";" : ";");
                            //RazonSocial
                            strCSV.Append(!string.IsNullOrEmpty(oRSB.RazonSocial) ? EntrecomillarCSV(oRSB.RazonSocial.ToString().Trim()) + ";" : ";");
                            //CCCempresa
                            strCSV.Append(oRSB.CccCentro != null && oRSB.CccCentro.Secuencia.HasValue ? oRSB.CccCentro.ToStringSinBarras() + ";" : ";");
                            //PlantillaEmpresa
                            strCSV.Append(oRSB.Plantilla != null ? oRSB.Plantilla.ToString().Trim() + ";" : ";");

                            //NAFF                            
                            strCSV.Append(oRSB.NaffCentro != null && oRSB.NaffCentro.Secuencia != null ? oRSB.NaffCentro.ToStringSinBarras() + ";" : ";");
                            //CodProvincia
                            strCSV.Append(oRSB.ProvinciaCentro != null ? oRSB.ProvinciaCentro.Codigo.ToString().Trim() + ";" : ";");
                            //CodMunicipio
                            strCSV.Append(oRSB.MunicipioCentro != null ? oRSB.MunicipioCentro.Codigo.ToString().Trim() + ";" : ";");
                            //DescripcionCNAE
                            strCSV.Append(!string.IsNullOrEmpty(oRSB.DesCNAE) ? EntrecomillarCSV(oRSB.DesCNAE.ToString().Trim()) + ";" : ";");
                            //CNAE
                            strCSV.Append(oRSB.CodigoCNAE != null ? oRSB.CodigoCNAE.Codigo.ToString().Trim() + ";" : ";");
                            //Representante
                            strCSV.Append(!string.IsNullOrEmpty(oRSB.NombreCompleto) ? EntrecomillarCSV(oRSB.NombreCompleto.ToString().Trim()) + ";" : ";");
                            //Calidad
                            strCSV.Append(!string.IsNullOrEmpty(oRSB.EnCalidad) ? EntrecomillarCSV(oRSB.EnCalidad.ToString().Trim()) + ";" : ";");
                            //LugarExpediciones
                            strCSV.Append(!string.IsNullOrEmpty(oRSB.LugarExpedicion) ? EntrecomillarCSV(oRSB.LugarExpedicion.ToString().Trim()) + ";" : ";");
                            //FechaEmision
                            strCSV.Append(oRSB.FechaExpedicion != null ? oRSB.FechaExpedicion.Value.ToShortDateString() + ";" : ";");
                            //MutuaCP
                            strCSV.Append(oRSB.Mutua != null ? oRSB.Mutua.Codigo.ToString().Trim() + Environment.NewLine : Environment.NewLine);

                            // The company line is already closed. Its last column, Mutua, appends
                            // a line break in place of ';', so company lines have no trailing
                            // separator. The worker header follows on a line of its own.
                            strCSV.Append(CABECERA_DATOS_RELACION_ACCIDENTADOS_RSB);
                            strCSV.Append(Environment.NewLine);
                            // Each injured worker becomes one line, and an empty Accidentados
                            // collection leaves the header with no rows below it. Unlike PAT, Sexo
                            // is copied trimmed as stored, and the IPF keeps its leading character
                            // with no replacement. The accident date is day and month padded to
                            // two digits, followed by the year's plain ToString with no padding.
                            foreach (TrabajadorSB oTrab in oRSB.Accidentados)
                            {
                                //NOMBRE_COMPLETO
                                strCSV.Append(!string.IsNullOrEmpty(oTrab.NombreCompleto) ? EntrecomillarCSV(oTrab.NombreCompleto.ToString().Trim()) + ";" : ";");
                                //Sexo
                                strCSV.Append(!string.IsNullOrEmpty(oTrab.Sexo) ? oTrab.Sexo.ToString().Trim() + ";" : ";");
                                //Naff                    
                                strCSV.Append(oTrab.Naff != null ? oTrab.Naff.ToStringSinBarras() + ";" : ";");
                                //IPF
                                strCSV.Append(oTrab.IPF != null ? oTrab.IPF.ToStringFormatoCSV() + ";" : ";");

                                //TipoContrato
                                if (!string.IsNullOrEmpty(oTrab.Contrato))
                                {
                                    // The contract code is trimmed before the comparison, so "I"
                                    // with surrounding spaces still gives "Indefinido". Any other
                                    // non-empty code is written as "Contrato".
                                    if (oTrab.Contrato.Trim() == "I")
                                    {
                                        strCSV.Append("Indefinido;");
                                    }
                                    else
                                    {
                                        strCSV.Append("Contrato;");
                                    }
                                }
                                else
                                {
                                    // An empty contract code leaves the column empty. As on the
                                    // company line, the last column, Lesion, ends the line with a
                                    // line break instead of ';'.
                                    strCSV.Append(";");
                                }
                                //FecAcci
                                strCSV.Append(oTrab.FechaAccidente != null ? oTrab.FechaAccidente.Value.Day.ToString().PadLeft(2, '0') + oTrab.FechaAccidente.Value.Month.ToString().PadLeft(2, '0') + oTrab.FechaAccidente.Value.Year.ToString() + ";" : ";");
                                //Forma de Lesion
                                strCSV.Append(oTrab.FormaLesion != null ? oTrab.FormaLesion.Codigo.ToString().Trim() + ";" : ";");
                                //Parte de Lesion
                                strCSV.Append(oTrab.ParteCuerpo != null ? oTrab.ParteCuerpo.Codigo.ToString().Trim() + ";" : ";");
                                //Naturaleza de la Lesion
                                strCSV.Append(oTrab.Lesion != null ? oTrab.Lesion.Codigo.ToString().Trim() + Environment.NewLine : Environment.NewLine);
                            }
                            // A blank line closes each relation block, the last one included. The
                            // text therefore ends with an empty line whenever at least one
                            // relation exists.
                            strCSV.Append(Environment.NewLine);
                        }
                        break;
                }
            }
            catch (ThreadInterruptedException) { throw; }
            catch (DataAccessException) { throw; }
            catch (Exception ex)
            {
                // ThreadInterruptedException and DataAccessException are rethrown with a bare
                // throw just above, which keeps their stack traces. Every other exception reaches
                // this block, including a NullReferenceException from a missing section. The two
                // strings name the operation and the method for the BusinessException.
                string[] parArea = { "Generar CSV", "ComunBusiness.GenerarCSV" };
                // The original exception becomes the inner exception, so its details are kept. The
                // builder is dropped, and the caller gets no partial text.
                throw new BusinessException("D0001", false, parArea, ex);
            }
            // Reached only when no exception occurred. The caller receives the builder itself and
            // turns it into text or writes it out.
            return strCSV;
        }

        /// <summary>
        /// Texto libre como columna del CSV: si lleva el separador, comillas o saltos de línea va
        /// entre comillas, con las comillas interiores dobladas, para no partir la columna ni la fila.
        /// </summary>
        private static string EntrecomillarCSV(string texto)
        {
            // IndexOfAny returns -1 when none of the four characters occurs, so such text comes
            // back unchanged and unquoted. Otherwise each quote is doubled and the whole text is
            // wrapped in quotes: a;b "c" becomes "a;b ""c""". Every caller checks IsNullOrEmpty
            // first, because a null texto would throw on IndexOfAny.
            return texto.IndexOfAny(new char[] { ';', '"', '\r', '\n' }) < 0 ? texto : "\"" + texto.Replace("\"", "\"\"") + "\"";
        }
        #endregion
    }
}
