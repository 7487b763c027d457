/*
 * Turns one DataRow with columns at fixed positions into a ParteAccidenteDetail, filling its
 * worker, company, place, accident, Asistenciales, economic, signature and header sections, mostly
 * in column order. Each cell passes the same guard: DBNull or empty cells are skipped, and other
 * text is copied, wrapped as a code, parsed or translated into another code. Some steps read
 * values set earlier: the place type from column 43 drives HoraTrabajo, PerteneceEmpresa gates
 * columns 53 to 56, and column 11 is resolved last because it needs the entry and accident dates.
 * Parse failures are not caught, so one malformed cell aborts the whole row.
 */
using System;
using System.Linq;
using System.Data;

using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;


namespace FENLARO.Accidentes.AyudaDelta.Business
{
    /// <summary>
    /// Clase que contiene todas las funcionalidades comunes de los request de negocio
    /// </summary>
    public partial class ComunBusiness
    {
        /// <summary>
        /// Most columns from 0 to 119 are read without checking the column count, so the row's
        /// table needs at least 120 columns or the DataRow indexer throws; columns 120 to 122 are
        /// read only when the table is wide enough. The returned object is new on every call, but
        /// the row is changed: column 118 is overwritten with its zero-padded form. Exceptions from
        /// int.Parse, double.Parse, DateTime.Parse, Substring and the DateTime constructor reach
        /// the caller unchanged.
        /// </summary>
        private ParteAccidenteDetail DescomponerLineaCSV_ParteAccidente(DataRow row)
        {
            ParteAccidenteDetail response = new ParteAccidenteDetail();

            // Worker section: columns 0 to 21 here, plus column 121 and the pair of columns 11 and
            // 122 at the end of the method. A new Trabajador is assigned before any of its
            // properties are set.
            response.DatosTrabajador = new Entities.Comunes.Trabajador();
            // The guard repeated for every column treats DBNull and the empty string alike as
            // absent. A cell holding only spaces passes it, so text fields keep the spaces and
            // numeric or date parses of such a cell throw.
            if (row[0] != DBNull.Value && !string.IsNullOrEmpty(row[0].ToString()))
                response.DatosTrabajador.Apellido1 = row[0].ToString();
            
            if (row[1] != DBNull.Value && !string.IsNullOrEmpty(row[1].ToString()))
                response.DatosTrabajador.Apellido2 = row[1].ToString();
            
            if (row[2] != DBNull.Value && !string.IsNullOrEmpty(row[2].ToString()))
                response.DatosTrabajador.Nombre = row[2].ToString();
            
            if (row[3] != DBNull.Value && !string.IsNullOrEmpty(row[3].ToString()))
            {
                // Dots are stripped before slicing, so at least 12 characters must remain and each
                // slice must be digits. For example "28.12345678.90" becomes "281234567890",
                // giving Provincia 28, Secuencia 12345678 and DigitoControl 90. A shorter value
                // makes Substring throw, letters make int.Parse throw, and characters past the
                // twelfth are ignored.
                string naf = row[3].ToString().Replace(".", "");
                response.DatosTrabajador.Naff =new Entities.Comunes.NAFSS()
                        {
                            Provincia=int.Parse(naf.Substring(0, 2)),
                            Secuencia=int.Parse(naf.Substring(2, 8)),
                            DigitoControl=int.Parse(naf.Substring(10, 2))
                        };
            }
            // DateTime.Parse uses the thread's current culture, so the day and month order
            // expected in this column follows that culture; columns 6, 67, 68 and 114 are parsed
            // the same way.
            if (row[4] != DBNull.Value && !string.IsNullOrEmpty(row[4].ToString()))
                response.DatosTrabajador.FechaIngreso = DateTime.Parse(row[4].ToString());
            
            // Exactly "1" stores "M"; any other non-empty value, including unexpected ones, stores
            // "H".
            if (row[5] != DBNull.Value && !string.IsNullOrEmpty(row[5].ToString()))
            {
                if (row[5].ToString() == "1")
                {
                    response.DatosTrabajador.Sexo = "M";
                }
                else
                {
                    response.DatosTrabajador.Sexo = "H";
                }
            }
            
            if (row[6] != DBNull.Value && !string.IsNullOrEmpty(row[6].ToString()))
                response.DatosTrabajador.FechaNacimiento = DateTime.Parse(row[6].ToString());
            
            // Code columns are wrapped in a CodigoDescripcionDetail with only Codigo set; the
            // description is not filled here and the text is not checked against any list.
            if (row[7] != DBNull.Value && !string.IsNullOrEmpty(row[7].ToString()))
                response.DatosTrabajador.Nacionalidad =new Entities.CodigoDescripcion.CodigoDescripcionDetail(){Codigo=row[7].ToString()};
            
            if (row[8] != DBNull.Value && !string.IsNullOrEmpty(row[8].ToString()))
            {
                // The first character gives TipoIPF and everything from index 2 on gives ClaveIPF,
                // so the character at index 1 is dropped. For example "1-12345678" yields TipoIPF
                // 1 and ClaveIPF "12345678". A value shorter than two characters makes Substring
                // throw, and a non-digit first character makes int.Parse throw.
                string ipf = row[8].ToString();
                // A leading "3" is rewritten to "6" before parsing, so "3-X1234567" is stored with
                // TipoIPF 6 and ClaveIPF "X1234567"; no other leading digit is changed.
                if (ipf[0].ToString() == "3")
                {
                    ipf = "6" + ipf.Substring(1);
                }
                response.DatosTrabajador.IPF = new Entities.Comunes.IPF() { TipoIPF = int.Parse(ipf.Substring(0, 1)), ClaveIPF = ipf.ToString().Substring(2) };
            }
            
            if (row[9] != DBNull.Value && !string.IsNullOrEmpty(row[9].ToString()))
                response.DatosTrabajador.TextoOcupacion = row[9].ToString();
            
            if (row[10] != DBNull.Value && !string.IsNullOrEmpty(row[10].ToString()))
                response.DatosTrabajador.CodigoOcupacion =new Entities.CodigoDescripcion.CodigoDescripcionDetail(){Codigo=row[10].ToString()};
            
            // Column 11 is skipped here and handled at the end of the method, because how it is
            // stored depends on columns 4, 67 and 122.
            if (row[12] != DBNull.Value && !string.IsNullOrEmpty(row[12].ToString()))
                response.DatosTrabajador.TipoContrato = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[12].ToString() };
            
            if (row[13] != DBNull.Value && !string.IsNullOrEmpty(row[13].ToString()))
                response.DatosTrabajador.RegimenSS = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[13].ToString() };
            
            if (row[14] != DBNull.Value && !string.IsNullOrEmpty(row[14].ToString()))
                response.DatosTrabajador.TextoConvenio = row[14].ToString();

            if (row[15] != DBNull.Value && !string.IsNullOrEmpty(row[15].ToString()))
                response.DatosTrabajador.CodigoCNAE = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[15].ToString() };
            
            if (row[16] != DBNull.Value && !string.IsNullOrEmpty(row[16].ToString()))
                response.DatosTrabajador.Ocupacion =new Entities.CodigoDescripcion.CodigoDescripcionDetail(){Codigo=row[16].ToString()};
            if (row[17] != DBNull.Value && !string.IsNullOrEmpty(row[17].ToString()))
                response.DatosTrabajador.Domicilio = row[17].ToString();
            
            if (row[18] != DBNull.Value && !string.IsNullOrEmpty(row[18].ToString()))
                response.DatosTrabajador.Telefono = row[18].ToString();
            
            // Provincia and Municipio are stored as separate codes; nothing here checks that one
            // matches the other.
            if (row[19] != DBNull.Value && !string.IsNullOrEmpty(row[19].ToString()))
                response.DatosTrabajador.Provincia = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[19].ToString() };
            
            if (row[20] != DBNull.Value && !string.IsNullOrEmpty(row[20].ToString()))
                response.DatosTrabajador.Municipio = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[20].ToString() };
            if (row[21] != DBNull.Value && !string.IsNullOrEmpty(row[21].ToString()))
                response.DatosTrabajador.CodigoPostal = row[21].ToString();
            
            // Company section: columns 22 to 42, written into a new EmpresaDetail.
            response.DatosEmpresa = new Entities.Empresas.EmpresaDetail();
            if (row[22] != DBNull.Value && !string.IsNullOrEmpty(row[22].ToString()))
            {
                // The CCC value is sliced as 11 digits: two for Provincia, seven for Secuencia,
                // two for Control. A 10-character value gets one leading zero first, so
                // "2812345678" becomes "02812345678" and yields Provincia 2, Secuencia 8123456 and
                // Control 78. Values of other lengths are sliced as they are, anything under 11
                // characters makes Substring throw, and characters past the eleventh are ignored.
                string ccc = row[22].ToString();
                if (ccc.ToString().Length==10) { ccc = ccc.ToString().PadLeft(11,'0'); }
                    response.DatosEmpresa.Ccc = new Entities.Comunes.CCC()
                        {
                            Provincia = string.IsNullOrEmpty(ccc.Substring(0,2)) ? (int?) null : int.Parse(ccc.Substring(0, 2)),
                            Secuencia = int.Parse(ccc.Substring(2,7)),
                            Control = string.IsNullOrEmpty(ccc.Substring(9, 2)) ? (int?) null : int.Parse(ccc.Substring(9, 2))
                        };
            }
            // Letra is the first character unless it parses as a digit, DigitoControl is the last
            // character unless it parses as a digit, and Numero keeps every digit in order.
            // "A1234567J" gives Letra 'A', DigitoControl 'J' and Numero "1234567"; "B12345678"
            // gives Letra 'B', no DigitoControl and Numero "12345678". For a one-character value
            // the same character is tested for both Letra and DigitoControl.
            if (row[23] != DBNull.Value && !string.IsNullOrEmpty(row[23].ToString()))
            {
                // number only receives the TryParse results, which are never read.
                int number;
                response.DatosEmpresa.Cif = new Entities.Comunes.CIF()
                { Letra = string.IsNullOrEmpty(row[23].ToString().Substring(0, 1)) || int.TryParse(row[23].ToString().Substring(0, 1), out number) ? (char?)null : char.Parse(row[23].ToString().Substring(0, 1)),
                    DigitoControl = string.IsNullOrEmpty(row[23].ToString().Substring(row[23].ToString().Length - 1, 1)) || int.TryParse(row[23].ToString().Substring(row[23].ToString().Length - 1, 1), out number) ? (char?)null : char.Parse(row[23].ToString().Substring(row[23].ToString().Length - 1, 1)),
                    Numero = new string(row[23].ToString().Where(c => char.IsDigit(c)).ToArray())
                };
            }
            
            // Unlike the later yes/no columns, any value other than exactly "Si" stores false
            // here, so "si" or "S" becomes false rather than being ignored.
            if (row[24] != DBNull.Value && !string.IsNullOrEmpty(row[24].ToString()))
            {
                if (row[24].ToString() == "Si")
                {
                    response.DatosEmpresa.AutoAseguradora = true;
                }
                else
                {
                    response.DatosEmpresa.AutoAseguradora = false;
                }
            }
            
            if (row[25] != DBNull.Value && !string.IsNullOrEmpty(row[25].ToString()))
                response.DatosEmpresa.CodAutoAseguradora = row[25].ToString();
            
            if (row[26] != DBNull.Value && !string.IsNullOrEmpty(row[26].ToString()))
                response.DatosEmpresa.RazonSocial = row[26].ToString();
            
            if (row[27] != DBNull.Value && !string.IsNullOrEmpty(row[27].ToString()))
                response.DatosEmpresa.CodigoCNAE =new Entities.CodigoDescripcion.CodigoDescripcionDetail(){Codigo=row[27].ToString()};
            
            if (row[28] != DBNull.Value && !string.IsNullOrEmpty(row[28].ToString()))
                response.DatosEmpresa.DesCNAE = row[28].ToString();
            
            // int.Parse accepts only a plain integer with optional sign and surrounding spaces, so
            // a value like "12.5" or one with group separators throws.
            if (row[29] != DBNull.Value && !string.IsNullOrEmpty(row[29].ToString()))
                response.DatosEmpresa.Plantilla = int.Parse(row[29].ToString());
            
            if (row[30] != DBNull.Value && !string.IsNullOrEmpty(row[30].ToString()))
                response.DatosEmpresa.Domicilio = row[30].ToString();
            
            if (row[31] != DBNull.Value && !string.IsNullOrEmpty(row[31].ToString()))
                response.DatosEmpresa.Provincia = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[31].ToString() };
            
            if (row[32] != DBNull.Value && !string.IsNullOrEmpty(row[32].ToString()))
                response.DatosEmpresa.Municipio = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[32].ToString() };
            
            if (row[33] != DBNull.Value && !string.IsNullOrEmpty(row[33].ToString()))
                response.DatosEmpresa.CodigoPostal = row[33].ToString();
            
            if (row[34] != DBNull.Value && !string.IsNullOrEmpty(row[34].ToString()))
                response.DatosEmpresa.Telefono = row[34].ToString();
            // Only the exact texts "Si" and "No" set ContrataSubcontrata; any other non-empty text
            // leaves it as it was. Column 36 for ETT follows the same rule.
            if (row[35] != DBNull.Value && !string.IsNullOrEmpty(row[35].ToString()))
            {
                if (row[35].ToString() == "Si")
                {
                    response.DatosEmpresa.ContrataSubcontrata = true;
                }
                else if (row[35].ToString() == "No")
                {
                    response.DatosEmpresa.ContrataSubcontrata = false;
                }
            }
            if (row[36] != DBNull.Value && !string.IsNullOrEmpty(row[36].ToString()))
            {
                if (row[36].ToString() == "Si")
                {
                    response.DatosEmpresa.ETT = true;
                }
                else if (row[36].ToString() == "No")
                {
                    response.DatosEmpresa.ETT = false;
                }
            }
            // Columns 37 to 42 use single letters: exactly "S" sets true, exactly "N" sets false,
            // and other text leaves the property untouched. The comparison is case-sensitive, so
            // "s" is ignored.
            if (row[37] != DBNull.Value && !string.IsNullOrEmpty(row[37].ToString()))
            {
                if (row[37].ToString() == "S")
                {
                    response.DatosEmpresa.PAsucionPersonal = true;
                }
                else if (row[37].ToString() == "N")
                {
                    response.DatosEmpresa.PAsucionPersonal = false;
                }
            }
            if (row[38] != DBNull.Value && !string.IsNullOrEmpty(row[38].ToString()))
            {
                if (row[38].ToString() == "S")
                {
                    response.DatosEmpresa.PAjena = true;
                }
                else if (row[38].ToString() == "N")
                {
                    response.DatosEmpresa.PAjena = false;
                }
            }
            if (row[39] != DBNull.Value && !string.IsNullOrEmpty(row[39].ToString()))
            {
                if (row[39].ToString() == "S")
                {
                    response.DatosEmpresa.PMancomunado = true;
                }
                else if (row[39].ToString() == "N")
                {
                    response.DatosEmpresa.PMancomunado = false;
                }
            }
            if (row[40] != DBNull.Value && !string.IsNullOrEmpty(row[40].ToString()))
            {
                if (row[40].ToString() == "S")
                {
                    response.DatosEmpresa.PPropia = true;
                }
                else if (row[40].ToString() == "N")
                {
                    response.DatosEmpresa.PPropia = false;
                }
            }
            if (row[41] != DBNull.Value && !string.IsNullOrEmpty(row[41].ToString()))
            {
                if (row[41].ToString() == "S")
                {
                    response.DatosEmpresa.PTrabajadorDesignado = true;
                }
                else if (row[41].ToString() == "N")
                {
                    response.DatosEmpresa.PTrabajadorDesignado = false;
                }
            }
            if (row[42] != DBNull.Value && !string.IsNullOrEmpty(row[42].ToString()))
            {
                if (row[42].ToString() == "S")
                {
                    response.DatosEmpresa.PNinguna = true;
                }
                else if (row[42].ToString() == "N")
                {
                    response.DatosEmpresa.PNinguna = false;
                }
            }
            // The place code is shifted up by one: "0" to "3" become "1" to "4", so "2" stores
            // "3". Other values leave Lugar unset. HoraTrabajo later checks Lugar against "4",
            // which therefore comes from a column value of "3".
            if (row[43] != DBNull.Value && !string.IsNullOrEmpty(row[43].ToString()))
            {
                if (row[43].ToString() == "0")
                {
                    response.DatosLugar.Lugar = "1";
                }
                else if (row[43].ToString() == "1")
                {
                    response.DatosLugar.Lugar = "2";
                }
                else if (row[43].ToString() == "2")
                {
                    response.DatosLugar.Lugar = "3";
                }
                else if (row[43].ToString() == "3")
                {
                    response.DatosLugar.Lugar = "4";
                }
            }
            // AccidenteTrafico uses the S/N letters rather than Si/No; other text leaves it
            // unchanged.
            if (row[44] != DBNull.Value && !string.IsNullOrEmpty(row[44].ToString()))
            {
                if (row[44].ToString() == "S")
                {
                    response.DatosLugar.AccidenteTrafico = true;
                }
                else if (row[44].ToString() == "N")
                {
                    response.DatosLugar.AccidenteTrafico = false;
                }
            }
            if (row[45] != DBNull.Value && !string.IsNullOrEmpty(row[45].ToString()))
                response.DatosLugar.Pais = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[45].ToString() };
            
            if (row[46] != DBNull.Value && !string.IsNullOrEmpty(row[46].ToString()))
                response.DatosLugar.Provincia = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[46].ToString() };
            
            if (row[47] != DBNull.Value && !string.IsNullOrEmpty(row[47].ToString()))
                response.DatosLugar.Municipio = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[47].ToString() };
            
            if (row[48] != DBNull.Value && !string.IsNullOrEmpty(row[48].ToString()))
                response.DatosLugar.CalleNumero = row[48].ToString();
            
            if (row[49] != DBNull.Value && !string.IsNullOrEmpty(row[49].ToString()))
                response.DatosLugar.ViaPublica = row[49].ToString();
            
            if (row[50] != DBNull.Value && !string.IsNullOrEmpty(row[50].ToString()))
                response.DatosLugar.OtroLugar = row[50].ToString();
            
            // Exactly "1" keeps "1"; any other non-empty value stores "0". Only "1" lets columns
            // 53 to 56 be read below.
            if (row[51] != DBNull.Value && !string.IsNullOrEmpty(row[51].ToString()))
            {
                if (row[51].ToString() == "1")
                {
                    response.DatosLugar.PerteneceEmpresa = "1";
                }
                else
                {
                    response.DatosLugar.PerteneceEmpresa = "0";
                }
            }
            // Here an unrecognised value is written as null explicitly instead of being left
            // alone, so "Si", "No" and anything else give true, false and null.
            if (row[52] != DBNull.Value && !string.IsNullOrEmpty(row[52].ToString()))
            {
                if (row[52].ToString() == "Si")
                {
                    response.DatosLugar.CoincideDatosEmpresa = true;
                }
                else if (row[52].ToString() == "No")
                {
                    response.DatosLugar.CoincideDatosEmpresa = false;
                }
                else
                {
                    response.DatosLugar.CoincideDatosEmpresa = null;
                }
            }
            // Column 53 is read only when PerteneceEmpresa was set to "1" from column 51, and its
            // number is raised by one before being stored as text: "0" becomes "1" and "2" becomes
            // "3". A non-numeric value throws.
            if (response.DatosLugar.PerteneceEmpresa == "1" && row[53] != DBNull.Value && !string.IsNullOrEmpty(row[53].ToString()))
            {
                int num = int.Parse(row[53].ToString()) + 1;
                response.DatosLugar.PerteneceOtraEmpresa = num.ToString();
            }
            // CIFOtraEmpresa takes the first non-empty of columns 54, 55 and 56, in that order;
            // later columns are not read once one is found, and nothing is set unless
            // PerteneceEmpresa is "1". Each is split the same way as the company CIF in column 23.
            if (response.DatosLugar.PerteneceEmpresa == "1")
            {
                if (row[54] != DBNull.Value && !string.IsNullOrEmpty(row[54].ToString()))
                {
                    int number;
                    response.DatosLugar.CIFOtraEmpresa = new Entities.Comunes.CIF()
                    {
                        Letra = string.IsNullOrEmpty(row[54].ToString().Substring(0, 1)) || int.TryParse(row[54].ToString().Substring(0, 1), out number) ? (char?)null : char.Parse(row[54].ToString().Substring(0, 1)),
                        DigitoControl = string.IsNullOrEmpty(row[54].ToString().Substring(row[54].ToString().Length - 1, 1)) || int.TryParse(row[54].ToString().Substring(row[54].ToString().Length - 1, 1), out number) ? (char?)null : char.Parse(row[54].ToString().Substring(row[54].ToString().Length - 1, 1)),
                        Numero = new string(row[54].ToString().Where(c => char.IsDigit(c)).ToArray())
                    };
                }
                else if (row[55] != DBNull.Value && !string.IsNullOrEmpty(row[55].ToString()))
                {
                    int number;
                    response.DatosLugar.CIFOtraEmpresa = new Entities.Comunes.CIF()
                    {
                        Letra = string.IsNullOrEmpty(row[55].ToString().Substring(0, 1)) || int.TryParse(row[55].ToString().Substring(0, 1), out number) ? (char?)null : char.Parse(row[55].ToString().Substring(0, 1)),
                        DigitoControl = string.IsNullOrEmpty(row[55].ToString().Substring(row[55].ToString().Length - 1, 1)) || int.TryParse(row[55].ToString().Substring(row[55].ToString().Length - 1, 1), out number) ? (char?)null : char.Parse(row[55].ToString().Substring(row[55].ToString().Length - 1, 1)),
                        Numero = new string(row[55].ToString().Where(c => char.IsDigit(c)).ToArray())
                    };
                }
                else if (row[56] != DBNull.Value && !string.IsNullOrEmpty(row[56].ToString()))
                {
                    int number;
                    response.DatosLugar.CIFOtraEmpresa = new Entities.Comunes.CIF()
                    {
                        Letra = string.IsNullOrEmpty(row[56].ToString().Substring(0, 1)) || int.TryParse(row[56].ToString().Substring(0, 1), out number) ? (char?)null : char.Parse(row[56].ToString().Substring(0, 1)),
                        DigitoControl = string.IsNullOrEmpty(row[56].ToString().Substring(row[56].ToString().Length - 1, 1)) || int.TryParse(row[56].ToString().Substring(row[56].ToString().Length - 1, 1), out number) ? (char?)null : char.Parse(row[56].ToString().Substring(row[56].ToString().Length - 1, 1)),
                        Numero = new string(row[56].ToString().Where(c => char.IsDigit(c)).ToArray())
                    };
                }
            }
            // Same 11-digit split as column 22, including the padding of a 10-character value,
            // stored in CccCentro.
            if (row[57] != DBNull.Value && !string.IsNullOrEmpty(row[57].ToString()))
            {
                string ccc = row[57].ToString();
                if (ccc.ToString().Length == 10) { ccc = ccc.ToString().PadLeft(11, '0'); }
                response.DatosLugar.CccCentro = new Entities.Comunes.CCC()
                {
                    Provincia = string.IsNullOrEmpty(ccc.Substring(0,2)) ? (int?) null: int.Parse(ccc.Substring(0, 2)),
                    Secuencia = int.Parse(ccc.Substring(2, 7)),
                    Control = string.IsNullOrEmpty(ccc.Substring(9,2)) ? (int?)null : int.Parse(ccc.Substring(9, 2))
                };
            }
            if (row[58] != DBNull.Value && !string.IsNullOrEmpty(row[58].ToString()))
                response.DatosLugar.RazonSocialCentro = row[58].ToString();
            
            if (row[59] != DBNull.Value && !string.IsNullOrEmpty(row[59].ToString()))
                response.DatosLugar.DomicilioCentro = row[59].ToString();
            
            if (row[60] != DBNull.Value && !string.IsNullOrEmpty(row[60].ToString()))
                response.DatosLugar.ProvinciaCentro = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[60].ToString() };
            
            if (row[61] != DBNull.Value && !string.IsNullOrEmpty(row[61].ToString()))
                response.DatosLugar.MunicipioCentro = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[61].ToString() };
            
            if (row[62] != DBNull.Value && !string.IsNullOrEmpty(row[62].ToString()))
                response.DatosLugar.CodigoPostalCentro = row[62].ToString();
            
            if (row[63] != DBNull.Value && !string.IsNullOrEmpty(row[63].ToString()))
                response.DatosLugar.TelefonoCentro = row[63].ToString();
            
            // PlantillaCentro, like Plantilla, must be a plain integer or int.Parse throws.
            if (row[64] != DBNull.Value && !string.IsNullOrEmpty(row[64].ToString()))
                response.DatosLugar.PlantillaCentro = int.Parse(row[64].ToString());

            if (row[65] != DBNull.Value && !string.IsNullOrEmpty(row[65].ToString()))
                response.DatosLugar.DesCNAECentro = row[65].ToString();
            
            if (row[66] != DBNull.Value && !string.IsNullOrEmpty(row[66].ToString()))
                response.DatosLugar.CodCNAECentro = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[66].ToString() };
            // Accident section: columns 67 to 90, written into a new Accidente.
            response.DatosAccidente = new Entities.Comunes.Accidente();
            // FechaAccidente is read again at the end of the method to choose the unit of column
            // 11, so this assignment has to happen before that step.
            if (row[67] != DBNull.Value && !string.IsNullOrEmpty(row[67].ToString()))
                response.DatosAccidente.FechaAccidente = DateTime.Parse(row[67].ToString());
            
            if (row[68] != DBNull.Value && !string.IsNullOrEmpty(row[68].ToString()))
                response.DatosAccidente.FechaBaja = DateTime.Parse(row[68].ToString());
            
            // HoraDia is parsed as a whole number; text with a separator, such as a clock time,
            // makes int.Parse throw.
            if (row[69] != DBNull.Value && !string.IsNullOrEmpty(row[69].ToString()))
                response.DatosAccidente.HoraDia = int.Parse(row[69].ToString());

            // HoraTrabajo depends on Lugar set from column 43. When Lugar is "4", the column is
            // read as a flag: "1" stores "0" and any other value stores "99". Otherwise the text
            // is copied as is, except that "0" leaves HoraTrabajo unset.
            if (row[70] != DBNull.Value && !string.IsNullOrEmpty(row[70].ToString()))
            {
                if (response.DatosLugar.Lugar == "4")
                {
                    if (row[70].ToString() == "1")
                    {
                        response.DatosAccidente.HoraTrabajo = "0";
                    }
                    else
                    {
                        response.DatosAccidente.HoraTrabajo = "99";
                    }
                }
                else
                {
                    if (row[70].ToString() != "0")
                    {
                        response.DatosAccidente.HoraTrabajo = row[70].ToString();
                    }
                }
            }
            // Columns 71, 72, 88, 89 and 98 follow the exact "Si"/"No" rule; other text leaves the
            // property unchanged.
            if (row[71] != DBNull.Value && !string.IsNullOrEmpty(row[71].ToString()))
            {
                if (row[71].ToString() == "Si")
                {
                    response.DatosAccidente.TrabajoHabitual = true;
                }
                else if (row[71].ToString() == "No")
                {
                    response.DatosAccidente.TrabajoHabitual = false;
                }
            }
            if (row[72] != DBNull.Value && !string.IsNullOrEmpty(row[72].ToString()))
            {
                if (row[72].ToString() == "Si")
                {
                    response.DatosAccidente.EvaluacionRiesgos = true;
                }
                else if (row[72].ToString() == "No")
                {
                    response.DatosAccidente.EvaluacionRiesgos = false;
                }
            }
            if (row[73] != DBNull.Value && !string.IsNullOrEmpty(row[73].ToString()))
                response.DatosAccidente.DesAccidente = row[73].ToString();
            
            if (row[74] != DBNull.Value && !string.IsNullOrEmpty(row[74].ToString()))
                response.DatosAccidente.TipoLugar = row[74].ToString();
            
            if (row[75] != DBNull.Value && !string.IsNullOrEmpty(row[75].ToString()))
                response.DatosAccidente.CodTipoLugar = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[75].ToString() };
            
            if (row[76] != DBNull.Value && !string.IsNullOrEmpty(row[76].ToString()))
                response.DatosAccidente.TipoTrabajo = row[76].ToString();
            
            if (row[77] != DBNull.Value && !string.IsNullOrEmpty(row[77].ToString()))
                response.DatosAccidente.CodTipoTrabajo = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[77].ToString() };
            
            if (row[78] != DBNull.Value && !string.IsNullOrEmpty(row[78].ToString()))
                response.DatosAccidente.ActFisica = row[78].ToString();
            
            if (row[79] != DBNull.Value && !string.IsNullOrEmpty(row[79].ToString()))
                response.DatosAccidente.CodActFisica = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[79].ToString() };
            
            if (row[80] != DBNull.Value && !string.IsNullOrEmpty(row[80].ToString()))
                response.DatosAccidente.CodAgenteMaterialAF = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[80].ToString() };
            if (row[81] != DBNull.Value && !string.IsNullOrEmpty(row[81].ToString()))
                response.DatosAccidente.Desviacion = row[81].ToString();
            
            if (row[82] != DBNull.Value && !string.IsNullOrEmpty(row[82].ToString()))
                response.DatosAccidente.CodAccDes = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[82].ToString() };
            
            if (row[83] != DBNull.Value && !string.IsNullOrEmpty(row[83].ToString()))
                response.DatosAccidente.CodAgenteMaterialDesv = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[83].ToString() };
            
            if (row[84] != DBNull.Value && !string.IsNullOrEmpty(row[84].ToString()))
                response.DatosAccidente.FormaLesion = row[84].ToString();
            
            if (row[85] != DBNull.Value && !string.IsNullOrEmpty(row[85].ToString()))
                response.DatosAccidente.CodFormaLesion = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[85].ToString() };
            
            if (row[86] != DBNull.Value && !string.IsNullOrEmpty(row[86].ToString()))
                response.DatosAccidente.AgenteCausante = row[86].ToString();
            
            if (row[87] != DBNull.Value && !string.IsNullOrEmpty(row[87].ToString()))
                response.DatosAccidente.CodAgenteCausante = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[87].ToString() };

            if (row[88] != DBNull.Value && !string.IsNullOrEmpty(row[88].ToString()))
            {
                if (row[88].ToString() == "Si")
                {
                    response.DatosAccidente.Mas1Trabajador = true;
                }
                else if (row[88].ToString() == "No")
                {
                    response.DatosAccidente.Mas1Trabajador = false;
                }
            }
            if (row[89] != DBNull.Value && !string.IsNullOrEmpty(row[89].ToString()))
            {
                if (row[89].ToString() == "Si")
                {
                    response.DatosAccidente.Testigos = true;
                }
                else if (row[89].ToString() == "No")
                {
                    response.DatosAccidente.Testigos = false;
                }
            }
            if (row[90] != DBNull.Value && !string.IsNullOrEmpty(row[90].ToString()))
                response.DatosAccidente.DatosTestigos = row[90].ToString();
            // Asistenciales section: columns 91 to 99, written into a new Asistenciales.
            response.DatosAsistenciales = new Entities.Comunes.Asistenciales();
            if (row[91] != DBNull.Value && !string.IsNullOrEmpty(row[91].ToString()))
                response.DatosAsistenciales.Lesion = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[91].ToString() };
            
            // Same shift by one as column 43: "0" to "3" become "1" to "4", and other values leave
            // GradoLesion unset.
            if (row[92] != DBNull.Value && !string.IsNullOrEmpty(row[92].ToString()))
            {
                if (row[92].ToString() == "0")
                {
                    response.DatosAsistenciales.GradoLesion = "1";
                }
                else if (row[92].ToString() == "1")
                {
                    response.DatosAsistenciales.GradoLesion = "2";
                }
                else if (row[92].ToString() == "2")
                {
                    response.DatosAsistenciales.GradoLesion = "3";
                }
                else if (row[92].ToString() == "3")
                {
                    response.DatosAsistenciales.GradoLesion = "4";
                }
            }
            if (row[93] != DBNull.Value && !string.IsNullOrEmpty(row[93].ToString()))
                response.DatosAsistenciales.ParteCuerpo = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[93].ToString() };
            
            if (row[94] != DBNull.Value && !string.IsNullOrEmpty(row[94].ToString()))
                response.DatosAsistenciales.NombreMedico = row[94].ToString();
            
            if (row[95] != DBNull.Value && !string.IsNullOrEmpty(row[95].ToString()))
                response.DatosAsistenciales.DomicilioMedico = row[95].ToString();
            
            if (row[96] != DBNull.Value && !string.IsNullOrEmpty(row[96].ToString()))
                response.DatosAsistenciales.TlfMedico = row[96].ToString();
            
            // "0" stores "1"; any other non-empty value, not only "1", stores "2".
            if (row[97] != DBNull.Value && !string.IsNullOrEmpty(row[97].ToString()))
            {
                if (row[97].ToString() == "0")
                {
                    response.DatosAsistenciales.TipoAsistencia = "1";
                }
                else
                {
                    response.DatosAsistenciales.TipoAsistencia = "2";
                }
            }
            if (row[98] != DBNull.Value && !string.IsNullOrEmpty(row[98].ToString()))
            {
                if (row[98].ToString() == "Si")
                {
                    response.DatosAsistenciales.Hospitalizado = true;
                }
                else if (row[98].ToString() == "No")
                {
                    response.DatosAsistenciales.Hospitalizado = false;
                }
            }
            if (row[99] != DBNull.Value && !string.IsNullOrEmpty(row[99].ToString()))
                response.DatosAsistenciales.LugarHospitalizacion = row[99].ToString();
            // Economic section: columns 100 to 110 except 101 are parsed with double.Parse in the
            // current culture, so the decimal separator in the cells must be the one that culture
            // uses, or the parse throws or reads a different number.
            response.DatosEconomicos = new Entities.Comunes.Economicos();
            if (row[100] != DBNull.Value && !string.IsNullOrEmpty(row[100].ToString()))
                response.DatosEconomicos.BaseAMensualAnterior = double.Parse(row[100].ToString());
            
            // DiasCotizados is the only integer in this block and uses int.Parse.
            if (row[101] != DBNull.Value && !string.IsNullOrEmpty(row[101].ToString()))
                response.DatosEconomicos.DiasCotizados = int.Parse(row[101].ToString());
            
            if (row[102] != DBNull.Value && !string.IsNullOrEmpty(row[102].ToString()))
                response.DatosEconomicos.BaseReguladoraA = double.Parse(row[102].ToString());
            
            if (row[103] != DBNull.Value && !string.IsNullOrEmpty(row[103].ToString()))
                response.DatosEconomicos.BaseBHorasExtra = double.Parse(row[103].ToString());
            
            if (row[104] != DBNull.Value && !string.IsNullOrEmpty(row[104].ToString()))
                response.DatosEconomicos.BaseBOtrosConceptos = double.Parse(row[104].ToString());
            
            if (row[105] != DBNull.Value && !string.IsNullOrEmpty(row[105].ToString()))
                response.DatosEconomicos.TotalBaseAB = double.Parse(row[105].ToString());
            
            if (row[106] != DBNull.Value && !string.IsNullOrEmpty(row[106].ToString()))
                response.DatosEconomicos.BaseBPromedio = double.Parse(row[106].ToString());
            
            if (row[107] != DBNull.Value && !string.IsNullOrEmpty(row[107].ToString()))
                response.DatosEconomicos.SubsidioBaseA = double.Parse(row[107].ToString());
            
            if (row[108] != DBNull.Value && !string.IsNullOrEmpty(row[108].ToString()))
                response.DatosEconomicos.SubsidioBaseB = double.Parse(row[108].ToString());
            
            if (row[109] != DBNull.Value && !string.IsNullOrEmpty(row[109].ToString()))
                response.DatosEconomicos.TotalBRDiaria = double.Parse(row[109].ToString());

            if (row[110] != DBNull.Value && !string.IsNullOrEmpty(row[110].ToString()))
                response.DatosEconomicos.Subsidio75 = double.Parse(row[110].ToString());
            // Firma section: columns 111 to 116, written into a new Firma.
            response.DatosFirma = new Entities.Comunes.Firma();
            if (row[111] != DBNull.Value && !string.IsNullOrEmpty(row[111].ToString()))
                response.DatosFirma.Nombre = row[111].ToString();
            
            if (row[112] != DBNull.Value && !string.IsNullOrEmpty(row[112].ToString()))
                response.DatosFirma.EnCalidad = row[112].ToString();
            
            if (row[113] != DBNull.Value && !string.IsNullOrEmpty(row[113].ToString()))
                response.DatosFirma.LugarExpedicion = row[113].ToString();
            
            if (row[114] != DBNull.Value && !string.IsNullOrEmpty(row[114].ToString()))
                response.DatosFirma.FechaExpedicion = DateTime.Parse(row[114].ToString());
            
            // The Entidad code is left-padded with zeros to three characters, so "5" becomes "005"
            // and "12" becomes "012"; longer values are kept as they are.
            if (row[115] != DBNull.Value && !string.IsNullOrEmpty(row[115].ToString()))
                response.DatosFirma.Entidad = new Entities.CodigoDescripcion.CodigoDescripcionDetail() { Codigo = row[115].ToString().PadLeft(3,'0') };
            
            if (row[116] != DBNull.Value && !string.IsNullOrEmpty(row[116].ToString()))
                response.DatosFirma.NumExpediente = row[116].ToString();

            // Cabecera section: columns 117 to 120, written into a new Cabecera.
            response.DatosCabecera = new Entities.Comunes.Cabecera();
            // The status text must match one of the three uppercase phrases exactly; any other
            // non-empty text stores an empty EstadoParte, while an absent cell leaves it unset.
            if (row[117] != DBNull.Value && !string.IsNullOrEmpty(row[117].ToString()))
            {
                if (row[117].ToString() == "REMESADO")
                {
                    response.DatosCabecera.EstadoParte = "R";
                }
                else if (row[117].ToString() == "PENDIENTE DE REMESAR")
                {
                    response.DatosCabecera.EstadoParte = "P";
                }
                else if (row[117].ToString() == "PENDIENTE DE VALIDAR")
                {
                    response.DatosCabecera.EstadoParte = "V";
                }
                else
                {
                    response.DatosCabecera.EstadoParte = "";
                }
            }
            if (row[118] != DBNull.Value && !string.IsNullOrEmpty(row[118].ToString()))
            {
                // The padded value is written back into the DataRow, so the caller's table also
                // sees the change. Padding to eight characters keeps day, month and year at
                // positions 0, 2 and 4 when the leading day digit is missing.
                row[118] = row[118].ToString().PadLeft(8,'0');
                // Characters 0-1 are the day, 2-3 the month and 4-7 the year. An out-of-range day
                // or month makes the DateTime constructor throw, and characters past the eighth
                // are ignored.
                response.DatosCabecera.FechaRemision = new DateTime(int.Parse(row[118].ToString().Substring(4, 4)), int.Parse(row[118].ToString().Substring(2, 2)), int.Parse(row[118].ToString().Substring(0, 2)));
            }
            
            if (row[119] != DBNull.Value && !string.IsNullOrEmpty(row[119].ToString()))
                response.DatosCabecera.CodigoRemision = row[119].ToString();

            // Column 120 may not exist; checking the column count first keeps the indexer from
            // throwing on narrower tables. Exactly "A" stores "1", other text stores "2", and a
            // missing or empty column falls back to "1".
            if (row.Table.Columns.Count > 120 && row[120] != DBNull.Value && !string.IsNullOrEmpty(row[120].ToString()))
            {
                if (row[120].ToString() == "A")
                {
                    response.DatosCabecera.Tipo = "1";
                }
                else
                {
                    response.DatosCabecera.Tipo = "2";
                }
            }
            else
            {
                response.DatosCabecera.Tipo = "1";
            }

            // Situacion gets an empty string instead of staying unset when column 121 is absent or
            // empty.
            if (row.Table.Columns.Count > 121 && row[121] != DBNull.Value && !string.IsNullOrEmpty(row[121].ToString()))
                response.DatosTrabajador.Situacion = row[121].ToString();
            else
                response.DatosTrabajador.Situacion = string.Empty;

            // Column 11 holds an Antiguedad number whose unit is decided here. One property gets
            // the number and the other gets null, except when column 122 holds text other than "D"
            // or "M", which leaves both unchanged. This runs last because it reads FechaIngreso
            // from column 4 and FechaAccidente from column 67.
            if (row[11] != DBNull.Value && !string.IsNullOrEmpty(row[11].ToString()))
            {
                // "D" forces days and "M" forces months, overriding any inference from dates or
                // size. For example "14" with "M" stores 14 in AntiguedadMeses even if the two
                // dates are a week apart.
                if (row.Table.Columns.Count > 122 && row[122] != DBNull.Value && !string.IsNullOrEmpty(row[122].ToString()))
                {
                    if (row[122].ToString() == "D")
                    {
                        response.DatosTrabajador.AntiguedadMeses = null;
                        response.DatosTrabajador.AntiguedadDias = int.Parse(row[11].ToString());
                    }
                    else if (row[122].ToString() == "M")
                    {
                        response.DatosTrabajador.AntiguedadMeses = int.Parse(row[11].ToString());
                        response.DatosTrabajador.AntiguedadDias = null;
                    }
                }
                else
                {
                    // Both dates must be present; if either column 4 or column 67 was empty, the
                    // unit is guessed from the number itself.
                    if (response.DatosTrabajador.FechaIngreso != null && response.DatosAccidente.FechaAccidente != null)
                    {
                        // With no seniority unit column but known entry and accident dates, the unit is
                        // inferred from the time between entry and accident. More than 30 days
                        // means column 11 is read as months, otherwise as days. For example, entry
                        // on day 1 and an accident 45 days later stores column 11 in
                        // AntiguedadMeses. This relies on FechaAccidente having been filled from
                        // column 67 earlier in this method.
                        if ((response.DatosAccidente.FechaAccidente.Value - response.DatosTrabajador.FechaIngreso.Value).Days > 30)
                        {
                            response.DatosTrabajador.AntiguedadMeses = int.Parse(row[11].ToString());
                            response.DatosTrabajador.AntiguedadDias = null;
                        }
                        else
                        {
                            response.DatosTrabajador.AntiguedadMeses = null;
                            response.DatosTrabajador.AntiguedadDias = int.Parse(row[11].ToString());
                        }
                    }
                    else
                    {
                        // Without both dates the unit is guessed from the value itself. A value
                        // above 30 is taken as months and 30 or less as days, so 31 becomes 31
                        // months and 12 becomes 12 days.
                        if (int.Parse(row[11].ToString()) > 30)
                        {
                            response.DatosTrabajador.AntiguedadMeses = int.Parse(row[11].ToString());
                            response.DatosTrabajador.AntiguedadDias = null;
                        }
                        else
                        {
                            response.DatosTrabajador.AntiguedadMeses = null;
                            response.DatosTrabajador.AntiguedadDias = int.Parse(row[11].ToString());
                        }
                    }
                }
            }
            // Every section assigned in this method is returned even when none of its columns were
            // filled.
            return response;
        }
    }
}
