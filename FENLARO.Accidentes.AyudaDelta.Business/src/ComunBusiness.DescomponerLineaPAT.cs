/*
 * Turns one tab-separated text line of an accident report into a ParteAccidenteDetail, filling its
 * header, worker, company, place, accident, care, economic and signature sections by fixed column
 * index. The boolean flag selects between two line layouts: when it is set, the first column is
 * dropped and the header is marked with submission format "2", otherwise with "1". Each column
 * read is skipped when it is empty, leaving the matching property at its default. A non-empty
 * column is copied as text, wrapped as a code, parsed as a number or date, or mapped to another
 * value. The method returns null when the line does not have exactly 124 columns or when any parse
 * throws.
 */
using System;
using System.Linq;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public partial class ComunBusiness
    {
        #region GenerarFicherosTextoPlano
        /// <summary>
        /// Reads the split line by fixed position only, so each field's meaning depends solely on
        /// its index, and inserting or removing a column in the source format shifts every later
        /// field. The result is either a new detail object or null, and the caller is never told
        /// which column caused a null.
        /// </summary>
        private ParteAccidenteDetail DescomponerLinea(string linea, bool esCAT365)
        {
            // Any exception raised below ends up in the catch and turns the whole line into null.
            // That includes FormatException from int.Parse or double.Parse,
            // ArgumentOutOfRangeException from a Substring on a value that is too short, and an
            // invalid day or month passed to the DateTime constructor.
            try
            {
                ParteAccidenteDetail parteAccidente = new ParteAccidenteDetail();
                // String.Split keeps empty entries, so two adjacent tabs yield an empty column and
                // every later value keeps its index; this is what lets the IsNullOrEmpty checks
                // below treat a blank column as absent.
                string[] datoslinea = linea.Split('\t');
                if (esCAT365)
                {
                    // In the CAT365 layout the first column is dropped, so after this step both
                    // layouts share the same indexes. The 124-column check below applies to the
                    // array after the drop, so a CAT365 line must carry 125 columns in total.
                    datoslinea = datoslinea.Skip(1).ToArray();
                }
                // Exactly 124 columns are required; a line with more or fewer is rejected with
                // null rather than partly read. Indexes run from 0 to 123, and the highest one
                // read below is 117.
                if (datoslinea.Length == 124)
                {
                    //CAPTURAR DATOS
                    //Datos Cabecera Parte
                    parteAccidente.DatosCabecera = new Cabecera();                    
                    if (!String.IsNullOrEmpty(datoslinea[1]))
                    {
                        // Tipo is copied as read, with no check against a set of allowed values.
                        parteAccidente.DatosCabecera.Tipo = datoslinea[1].ToString();
                    }
                    // FormatoRemision records which layout the line came from, "2" for CAT365
                    // lines and "1" otherwise, and does not depend on any column value.
                    if (esCAT365)
                    {
                        parteAccidente.DatosCabecera.FormatoRemision = "2";
                    }
                    else
                    {
                        parteAccidente.DatosCabecera.FormatoRemision = "1";
                    }
                    
                    //Datos Trabajador
                    parteAccidente.DatosTrabajador = new Trabajador();
                    if (!String.IsNullOrEmpty(datoslinea[2]))
                    {
                        // Text columns all follow this pattern. An empty value skips the
                        // assignment, so the property keeps whatever the new object gives it. A
                        // non-empty value is stored as is, including any surrounding spaces.
                        parteAccidente.DatosTrabajador.Apellido1 = datoslinea[2].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[3]))
                    {
                        parteAccidente.DatosTrabajador.Apellido2 = datoslinea[3].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[4]))
                    {
                        parteAccidente.DatosTrabajador.Nombre = datoslinea[4].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[5]))
                    {
                        // The affiliation number is cut by fixed positions into two digits of
                        // province, eight of sequence and two of control digit, so "281234567890"
                        // gives Provincia 28, Secuencia 12345678 and DigitoControl 90. Fewer than
                        // 12 characters makes Substring throw and the line returns null;
                        // characters after the twelfth are ignored.
                        parteAccidente.DatosTrabajador.Naff = new NAFSS() { Provincia = int.Parse(datoslinea[5].Substring(0, 2)), Secuencia = int.Parse(datoslinea[5].Substring(2, 8)), DigitoControl = int.Parse(datoslinea[5].Substring(10, 2)) };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[6]))
                    {
                        // Dates are read without separators as day, month and year: characters 0-1
                        // are the day, 2-3 the month and 4-7 the year. A value shorter than eight
                        // characters, or one that is not a real calendar day, throws and the line
                        // returns null.
                        parteAccidente.DatosTrabajador.FechaIngreso = new DateTime(int.Parse(datoslinea[6].Substring(4, 4)), int.Parse(datoslinea[6].Substring(2, 2)), int.Parse(datoslinea[6].Substring(0, 2)));
                    }
                    if (!String.IsNullOrEmpty(datoslinea[7]))
                    {
                        // Only the exact value "H" is kept as "H"; any other non-empty value,
                        // including a lowercase "h", is stored as "M".
                        if (datoslinea[7].ToString() == "H")
                        {
                            parteAccidente.DatosTrabajador.Sexo = "H";
                        }
                        else
                        {
                            parteAccidente.DatosTrabajador.Sexo = "M";
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[8]))
                    {
                        // Same day, month, year layout as FechaIngreso, with the same
                        // eight-character minimum.
                        parteAccidente.DatosTrabajador.FechaNacimiento = new DateTime(int.Parse(datoslinea[8].Substring(4, 4)), int.Parse(datoslinea[8].Substring(2, 2)), int.Parse(datoslinea[8].Substring(0, 2)));
                    }
                    if (!String.IsNullOrEmpty(datoslinea[9]))
                    {
                        // Code columns are wrapped in a CodigoDescripcionDetail that holds only
                        // Codigo; no description is set in this method.
                        parteAccidente.DatosTrabajador.Nacionalidad = new CodigoDescripcionDetail { Codigo = datoslinea[9].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[10]))
                    {
                        // The first character is parsed as the numeric document type and the rest
                        // becomes the key, so "112345678Z" gives TipoIPF 1 and ClaveIPF
                        // "12345678Z". A non-digit first character throws and the line returns
                        // null, and a one-character value yields an empty key.
                        parteAccidente.DatosTrabajador.IPF = new IPF() { TipoIPF = int.Parse(datoslinea[10].ToString().Substring(0, 1)), ClaveIPF = datoslinea[10].ToString().Substring(1, datoslinea[10].Length - 1) };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[11]))
                    {
                        parteAccidente.DatosTrabajador.Situacion = datoslinea[11].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[12]))
                    {
                        parteAccidente.DatosTrabajador.TextoOcupacion = datoslinea[12].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[13]))
                    {
                        parteAccidente.DatosTrabajador.CodigoOcupacion = new CodigoDescripcionDetail { Codigo = datoslinea[13].ToString() };
                    }
                    // "000" counts as absent and leaves AntiguedadMeses unset, while any other
                    // value is parsed, so "012" becomes 12. A zero written another way, such as
                    // "0", is still parsed and stored as 0.
                    if (!String.IsNullOrEmpty(datoslinea[14]) && datoslinea[14].ToString() != "000")
                    {
                        parteAccidente.DatosTrabajador.AntiguedadMeses = int.Parse(datoslinea[14].ToString());
                    }
                    // Same rule as the months column, with "00" as the value that counts as
                    // absent, so "07" becomes 7.
                    if (!String.IsNullOrEmpty(datoslinea[15]) && datoslinea[15].ToString() != "00")
                    {
                        parteAccidente.DatosTrabajador.AntiguedadDias = int.Parse(datoslinea[15].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[16]))
                    {
                        // Contract type and Social Security regime are stored as bare codes, like
                        // the other code columns.
                        parteAccidente.DatosTrabajador.TipoContrato = new CodigoDescripcionDetail { Codigo = datoslinea[16].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[17]))
                    {
                        parteAccidente.DatosTrabajador.RegimenSS = new CodigoDescripcionDetail { Codigo = datoslinea[17].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[18]))
                    {
                        parteAccidente.DatosTrabajador.TextoConvenio = datoslinea[18].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[19]))
                    {
                        parteAccidente.DatosTrabajador.CodigoCNAE = new CodigoDescripcionDetail { Codigo = datoslinea[19].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[20]))
                    {
                        parteAccidente.DatosTrabajador.Ocupacion = new CodigoDescripcionDetail { Codigo = datoslinea[20].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[21]))
                    {
                        parteAccidente.DatosTrabajador.Domicilio = datoslinea[21].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[22]))
                    {
                        // Phone numbers stay as text, so leading zeros, spaces or a plus sign are
                        // kept exactly as written.
                        parteAccidente.DatosTrabajador.Telefono = datoslinea[22].ToString();
                    }

                    if (!String.IsNullOrEmpty(datoslinea[23]))
                    {
                        parteAccidente.DatosTrabajador.Provincia = new CodigoDescripcionDetail { Codigo = datoslinea[23].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[24]))
                    {
                        parteAccidente.DatosTrabajador.Municipio = new CodigoDescripcionDetail { Codigo = datoslinea[24].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[25]))
                    {
                        // Postal codes are kept as text, so a leading zero as in "01234" survives;
                        // a numeric parse would drop it.
                        parteAccidente.DatosTrabajador.CodigoPostal = datoslinea[25].ToString();
                    }

                    //Datos Empresa
                    parteAccidente.DatosEmpresa = new EmpresaDetail();
                    if (!String.IsNullOrEmpty(datoslinea[26]))
                    {
                        // entero only receives the discarded result of the int.TryParse tests that
                        // decide whether an end character of the tax ID is a digit.
                        int entero;
                        // The tax ID is split three ways: Letra is the first character when it is
                        // not a digit, DigitoControl is the last character when it is not a digit,
                        // and Numero keeps every digit in the value. "A1234567J" gives 'A', 'J'
                        // and "1234567". "B12345678" gives 'B', null and "12345678". A lone "X"
                        // sets both Letra and DigitoControl to 'X' and leaves Numero empty.
                        parteAccidente.DatosEmpresa.Cif = new CIF { Letra = !String.IsNullOrEmpty(datoslinea[26].ToString().Substring(0, 1)) && !int.TryParse(datoslinea[26].ToString().Substring(0, 1), out entero) ? (char?)char.Parse(datoslinea[26].ToString().Substring(0, 1)) : null, DigitoControl = !String.IsNullOrEmpty(datoslinea[26].ToString().Substring(datoslinea[26].Length - 1, 1)) && !int.TryParse(datoslinea[26].ToString().Substring(datoslinea[26].Length - 1, 1), out entero) ? (char?)char.Parse(datoslinea[26].ToString().Substring(datoslinea[26].Length - 1, 1)) : null, Numero = new string(datoslinea[26].ToString().Where(c => char.IsDigit(c)).ToArray()) };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[27]))
                    {
                        parteAccidente.DatosEmpresa.RazonSocial = datoslinea[27].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[28]))
                    {
                        // The account code is cut into two digits of province, seven of sequence
                        // and two of control, so "28123456789" gives Provincia 28, Secuencia
                        // 1234567 and Control 89. A value shorter than eleven characters makes
                        // Substring throw and the line returns null.
                        parteAccidente.DatosEmpresa.Ccc = new CCC { Provincia = !String.IsNullOrEmpty(datoslinea[28].ToString().Substring(0, 2)) ? (int?)int.Parse(datoslinea[28].ToString().Substring(0, 2)) : null, Secuencia = int.Parse(datoslinea[28].ToString().Substring(2, 7)), Control = !String.IsNullOrEmpty(datoslinea[28].ToString().Substring(9, 2)) ? (int?)int.Parse(datoslinea[28].ToString().Substring(9, 2)) : null };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[29]))
                    {
                        parteAccidente.DatosEmpresa.DesCNAE = datoslinea[29].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[30]))
                    {
                        parteAccidente.DatosEmpresa.CodigoCNAE = new CodigoDescripcionDetail { Codigo = datoslinea[30].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[31]))
                    {
                        // Plantilla must be a plain integer; a value with a thousands separator or
                        // decimals throws under int.Parse's default integer style and the line
                        // returns null.
                        parteAccidente.DatosEmpresa.Plantilla = int.Parse(datoslinea[31].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[32]))
                    {
                        parteAccidente.DatosEmpresa.Domicilio = datoslinea[32].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[33]))
                    {
                        parteAccidente.DatosEmpresa.Provincia = new CodigoDescripcionDetail { Codigo = datoslinea[33].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[34]))
                    {
                        parteAccidente.DatosEmpresa.Municipio = new CodigoDescripcionDetail { Codigo = datoslinea[34].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[35]))
                    {
                        parteAccidente.DatosEmpresa.CodigoPostal = datoslinea[35].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[36]))
                    {
                        parteAccidente.DatosEmpresa.Telefono = datoslinea[36].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[37]))
                    {
                        // Yes/no columns accept only "1" and "0". Any other non-empty value leaves
                        // the property as the new object set it, just as an empty column does. The
                        // company flags that follow repeat this pattern.
                        if (datoslinea[37].ToString() == "1")
                        {
                            parteAccidente.DatosEmpresa.ContrataSubcontrata = true;
                        }
                        else if (datoslinea[37].ToString() == "0")
                        {
                            parteAccidente.DatosEmpresa.ContrataSubcontrata = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[38]))
                    {
                        if (datoslinea[38].ToString() == "1")
                        {
                            parteAccidente.DatosEmpresa.ETT = true;
                        }
                        else if (datoslinea[38].ToString() == "0")
                        {
                            parteAccidente.DatosEmpresa.ETT = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[39]))
                    {
                        if (datoslinea[39].ToString() == "1")
                        {
                            parteAccidente.DatosEmpresa.PAsucionPersonal = true;
                        }
                        else if (datoslinea[39].ToString() == "0")
                        {
                            parteAccidente.DatosEmpresa.PAsucionPersonal = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[40]))
                    {
                        if (datoslinea[40].ToString() == "1")
                        {
                            parteAccidente.DatosEmpresa.PPropia = true;
                        }
                        else if (datoslinea[40].ToString() == "0")
                        {
                            parteAccidente.DatosEmpresa.PPropia = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[41]))
                    {
                        if (datoslinea[41].ToString() == "1")
                        {
                            parteAccidente.DatosEmpresa.PAjena = true;
                        }
                        else if (datoslinea[41].ToString() == "0")
                        {
                            parteAccidente.DatosEmpresa.PAjena = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[42]))
                    {
                        if (datoslinea[42].ToString() == "1")
                        {
                            parteAccidente.DatosEmpresa.PTrabajadorDesignado = true;
                        }
                        else if (datoslinea[42].ToString() == "0")
                        {
                            parteAccidente.DatosEmpresa.PTrabajadorDesignado = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[43]))
                    {
                        if (datoslinea[43].ToString() == "1")
                        {
                            parteAccidente.DatosEmpresa.PMancomunado = true;
                        }
                        else if (datoslinea[43].ToString() == "0")
                        {
                            parteAccidente.DatosEmpresa.PMancomunado = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[44]))
                    {
                        if (datoslinea[44].ToString() == "1")
                        {
                            parteAccidente.DatosEmpresa.PNinguna = true;
                        }
                        else if (datoslinea[44].ToString() == "0")
                        {
                            parteAccidente.DatosEmpresa.PNinguna = false;
                        }
                    }

                    //Datos Lugar
                    if (!String.IsNullOrEmpty(datoslinea[45]))
                    {
                        // The place code is renumbered, not copied: "1" stays "1", "4" becomes
                        // "2", "2" becomes "3" and "3" becomes "4", while any other value leaves
                        // Lugar unset. Unlike the other sections, DatosLugar is not created in
                        // this method, so these assignments rely on ParteAccidenteDetail providing
                        // it. If it is null, the exception sends the line to the catch and the
                        // result is null.
                        if (datoslinea[45].ToString() == "1")
                        {
                            parteAccidente.DatosLugar.Lugar = "1";
                        }
                        else if (datoslinea[45].ToString() == "4")
                        {
                            parteAccidente.DatosLugar.Lugar = "2";
                        }
                        else if (datoslinea[45].ToString() == "2")
                        {
                            parteAccidente.DatosLugar.Lugar = "3";
                        }
                        else if (datoslinea[45].ToString() == "3")
                        {
                            parteAccidente.DatosLugar.Lugar = "4";
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[46]))
                    {
                        if (datoslinea[46].ToString() == "1")
                        {
                            // Same "1"/"0" rule as the company flags; other values leave
                            // AccidenteTrafico untouched.
                            parteAccidente.DatosLugar.AccidenteTrafico = true;
                        }
                        else if (datoslinea[46].ToString() == "0")
                        {
                            parteAccidente.DatosLugar.AccidenteTrafico = false;
                        }

                    }
                    if (!String.IsNullOrEmpty(datoslinea[47]))
                    {
                        // Country, province and municipality of the accident place are stored as
                        // bare codes, like the worker and company location columns.
                        parteAccidente.DatosLugar.Pais = new CodigoDescripcionDetail { Codigo = datoslinea[47].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[48]))
                    {
                        parteAccidente.DatosLugar.Provincia = new CodigoDescripcionDetail { Codigo = datoslinea[48].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[49]))
                    {
                        parteAccidente.DatosLugar.Municipio = new CodigoDescripcionDetail { Codigo = datoslinea[49].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[50]))
                    {
                        parteAccidente.DatosLugar.CalleNumero = datoslinea[50].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[51]))
                    {
                        parteAccidente.DatosLugar.ViaPublica = datoslinea[51].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[52]))
                    {
                        parteAccidente.DatosLugar.OtroLugar = datoslinea[52].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[53]))
                    {
                        // The column value is inverted: "0" is stored as "1", and any other
                        // non-empty value, not only "1", is stored as "0".
                        if (datoslinea[53].ToString() == "0")
                        {
                            parteAccidente.DatosLugar.PerteneceEmpresa = "1";
                        }
                        else
                        {
                            parteAccidente.DatosLugar.PerteneceEmpresa = "0";
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[54]))
                    {
                        // Unlike the other yes/no columns, anything other than "1" counts as false
                        // here, so an unexpected value such as "2" sets CoincideDatosEmpresa to
                        // false instead of leaving it untouched.
                        if (datoslinea[54].ToString() == "1")
                        {
                            parteAccidente.DatosLugar.CoincideDatosEmpresa = true;
                        }
                        else
                        {
                            parteAccidente.DatosLugar.CoincideDatosEmpresa = false;
                        }
                    }

                    if (!String.IsNullOrEmpty(datoslinea[55]))
                    {
                        // PerteneceOtraEmpresa keeps the raw column text, whereas PerteneceEmpresa
                        // above is remapped.
                        parteAccidente.DatosLugar.PerteneceOtraEmpresa = datoslinea[55].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[56]))
                    {
                        // The other company's tax ID is split by the same rules as the employer's
                        // CIF: a leading non-digit goes to Letra, a trailing non-digit to
                        // DigitoControl, and all digits to Numero.
                        int entero; parteAccidente.DatosLugar.CIFOtraEmpresa = new CIF { Letra = !String.IsNullOrEmpty(datoslinea[56].ToString().Substring(0, 1)) && !int.TryParse(datoslinea[56].ToString().Substring(0, 1), out entero) ? (char?)char.Parse(datoslinea[56].ToString().Substring(0, 1)) : null, DigitoControl = !String.IsNullOrEmpty(datoslinea[56].ToString().Substring(datoslinea[56].Length - 1, 1)) && !int.TryParse(datoslinea[56].ToString().Substring(datoslinea[56].Length - 1, 1), out entero) ? (char?)char.Parse(datoslinea[56].ToString().Substring(datoslinea[56].Length - 1, 1)) : null, Numero = new string(datoslinea[56].ToString().Where(c => char.IsDigit(c)).ToArray()) };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[57]))
                    {
                        parteAccidente.DatosLugar.RazonSocialCentro = datoslinea[57].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[58]))
                    {
                        parteAccidente.DatosLugar.DomicilioCentro = datoslinea[58].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[59]))
                    {
                        parteAccidente.DatosLugar.ProvinciaCentro = new CodigoDescripcionDetail { Codigo = datoslinea[59].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[60]))
                    {
                        parteAccidente.DatosLugar.MunicipioCentro = new CodigoDescripcionDetail { Codigo = datoslinea[60].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[61]))
                    {
                        parteAccidente.DatosLugar.CodigoPostalCentro = datoslinea[61].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[62]))
                    {
                        parteAccidente.DatosLugar.TelefonoCentro = datoslinea[62].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[63]))
                    {
                        // Parsed like the company Plantilla, so a value that is not a plain
                        // integer makes the whole line null.
                        parteAccidente.DatosLugar.PlantillaCentro = int.Parse(datoslinea[63].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[64]))
                    {
                        // Same two, seven and two character split as the company Ccc, so at least
                        // eleven characters are required.
                        parteAccidente.DatosLugar.CccCentro = new CCC { Provincia = !String.IsNullOrEmpty(datoslinea[64].ToString().Substring(0, 2)) ? (int?)int.Parse(datoslinea[64].ToString().Substring(0, 2)) : null, Secuencia = int.Parse(datoslinea[64].ToString().Substring(2, 7)), Control = !String.IsNullOrEmpty(datoslinea[64].ToString().Substring(9, 2)) ? (int?)int.Parse(datoslinea[64].ToString().Substring(9, 2)) : null };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[65]))
                    {
                        parteAccidente.DatosLugar.DesCNAECentro = datoslinea[65].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[66]))
                    {
                        parteAccidente.DatosLugar.CodCNAECentro = new CodigoDescripcionDetail { Codigo = datoslinea[66].ToString() };
                    }

                    //Datos Accidente
                    parteAccidente.DatosAccidente = new Accidente();
                    if (!String.IsNullOrEmpty(datoslinea[67]))
                    {
                        // Accident and leave dates use the same day, month, year layout as the
                        // worker dates.
                        parteAccidente.DatosAccidente.FechaAccidente = new DateTime(int.Parse(datoslinea[67].Substring(4, 4)), int.Parse(datoslinea[67].Substring(2, 2)), int.Parse(datoslinea[67].Substring(0, 2)));
                    }
                    if (!String.IsNullOrEmpty(datoslinea[68]))
                    {
                        parteAccidente.DatosAccidente.FechaBaja = new DateTime(int.Parse(datoslinea[68].Substring(4, 4)), int.Parse(datoslinea[68].Substring(2, 2)), int.Parse(datoslinea[68].Substring(0, 2)));
                    }
                    if (!String.IsNullOrEmpty(datoslinea[69]))
                    {
                        // Days are numbered 1 for Monday through 7 for Sunday and stored as the
                        // English DayOfWeek name, so "3" becomes "Wednesday". A direct cast would
                        // not match, because DayOfWeek counts from Sunday = 0 and has no 7. Values
                        // outside 1-7 reach default and leave DiaSemana unset.
                        switch (datoslinea[69].ToString())
                        {
                            case "7":
                                parteAccidente.DatosAccidente.DiaSemana = DayOfWeek.Sunday.ToString();
                                break;
                            case "1":
                                parteAccidente.DatosAccidente.DiaSemana = DayOfWeek.Monday.ToString();
                                break;
                            case "2":
                                parteAccidente.DatosAccidente.DiaSemana = DayOfWeek.Tuesday.ToString();
                                break;
                            case "3":
                                parteAccidente.DatosAccidente.DiaSemana = DayOfWeek.Wednesday.ToString();
                                break;
                            case "4":
                                parteAccidente.DatosAccidente.DiaSemana = DayOfWeek.Thursday.ToString();
                                break;
                            case "5":
                                parteAccidente.DatosAccidente.DiaSemana = DayOfWeek.Friday.ToString();
                                break;
                            case "6":
                                parteAccidente.DatosAccidente.DiaSemana = DayOfWeek.Saturday.ToString();
                                break;
                            default:
                                break;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[70]))
                    {
                        // HoraDia must be an integer: a value such as "10:30" throws and the line
                        // returns null, while HoraTrabajo below is kept as text.
                        parteAccidente.DatosAccidente.HoraDia = int.Parse(datoslinea[70].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[71]))
                    {
                        // HoraTrabajo is stored as given, so any format passes through without
                        // parsing.
                        parteAccidente.DatosAccidente.HoraTrabajo = datoslinea[71].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[72]))
                    {
                        if (datoslinea[72].ToString() == "1")
                        {
                            parteAccidente.DatosAccidente.TrabajoHabitual = true;
                        }
                        else if (datoslinea[72].ToString() == "0")
                        {
                            parteAccidente.DatosAccidente.TrabajoHabitual = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[73]))
                    {
                        if (datoslinea[73].ToString() == "1")
                        {
                            parteAccidente.DatosAccidente.EvaluacionRiesgos = true;
                        }
                        else if (datoslinea[73].ToString() == "0")
                        {
                            parteAccidente.DatosAccidente.EvaluacionRiesgos = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[74]))
                    {
                        // Descriptive accident texts are stored as written, and each is paired
                        // with a separate code column read right after it.
                        parteAccidente.DatosAccidente.DesAccidente = datoslinea[74].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[75]))
                    {
                        parteAccidente.DatosAccidente.TipoLugar = datoslinea[75].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[76]))
                    {
                        parteAccidente.DatosAccidente.CodTipoLugar = new CodigoDescripcionDetail { Codigo = datoslinea[76].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[77]))
                    {
                        parteAccidente.DatosAccidente.TipoTrabajo = datoslinea[77].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[78]))
                    {
                        parteAccidente.DatosAccidente.CodTipoTrabajo = new CodigoDescripcionDetail { Codigo = datoslinea[78].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[79]))
                    {
                        parteAccidente.DatosAccidente.ActFisica = datoslinea[79].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[80]))
                    {
                        parteAccidente.DatosAccidente.CodActFisica = new CodigoDescripcionDetail { Codigo = datoslinea[80].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[81]))
                    {
                        parteAccidente.DatosAccidente.CodAgenteMaterialAF = new CodigoDescripcionDetail { Codigo = datoslinea[81].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[82]))
                    {
                        parteAccidente.DatosAccidente.Desviacion = datoslinea[82].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[83]))
                    {
                        parteAccidente.DatosAccidente.CodAccDes = new CodigoDescripcionDetail { Codigo = datoslinea[83].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[84]))
                    {
                        parteAccidente.DatosAccidente.CodAgenteMaterialDesv = new CodigoDescripcionDetail { Codigo = datoslinea[84].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[85]))
                    {
                        parteAccidente.DatosAccidente.FormaLesion = datoslinea[85].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[86]))
                    {
                        parteAccidente.DatosAccidente.CodFormaLesion = new CodigoDescripcionDetail { Codigo = datoslinea[86].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[87]))
                    {
                        parteAccidente.DatosAccidente.AgenteCausante = datoslinea[87].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[88]))
                    {
                        parteAccidente.DatosAccidente.CodAgenteCausante = new CodigoDescripcionDetail { Codigo = datoslinea[88].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[89]))
                    {
                        // Same "1"/"0" rule as the other yes/no columns; other values leave the
                        // flag untouched.
                        if (datoslinea[89].ToString() == "1")
                        {
                            parteAccidente.DatosAccidente.Mas1Trabajador = true;
                        }
                        else if (datoslinea[89].ToString() == "0")
                        {
                            parteAccidente.DatosAccidente.Mas1Trabajador = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[90]))
                    {
                        if (datoslinea[90].ToString() == "1")
                        {
                            parteAccidente.DatosAccidente.Testigos = true;
                        }
                        else if (datoslinea[90].ToString() == "0")
                        {
                            parteAccidente.DatosAccidente.Testigos = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[91]))
                    {
                        parteAccidente.DatosAccidente.DatosTestigos = datoslinea[91].ToString();
                    }

                    //Datos Asistenciales
                    parteAccidente.DatosAsistenciales = new Asistenciales();
                    if (!String.IsNullOrEmpty(datoslinea[92]))
                    {
                        // Injury type and body part are stored as codes, while GradoLesion and
                        // TipoAsistencia stay as text.
                        parteAccidente.DatosAsistenciales.Lesion = new CodigoDescripcionDetail { Codigo = datoslinea[92].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[93]))
                    {
                        parteAccidente.DatosAsistenciales.GradoLesion = datoslinea[93].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[94]))
                    {
                        parteAccidente.DatosAsistenciales.ParteCuerpo = new CodigoDescripcionDetail { Codigo = datoslinea[94].ToString() };
                    }
                    if (!String.IsNullOrEmpty(datoslinea[95]))
                    {
                        parteAccidente.DatosAsistenciales.NombreMedico = datoslinea[95].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[96]))
                    {
                        parteAccidente.DatosAsistenciales.DomicilioMedico = datoslinea[96].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[97]))
                    {
                        parteAccidente.DatosAsistenciales.TlfMedico = datoslinea[97].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[98]))
                    {
                        parteAccidente.DatosAsistenciales.TipoAsistencia = datoslinea[98].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[99]))
                    {
                        if (datoslinea[99].ToString() == "1")
                        {
                            // Same "1"/"0" rule; any other value leaves Hospitalizado untouched.
                            parteAccidente.DatosAsistenciales.Hospitalizado = true;
                        }
                        else if (datoslinea[99].ToString() == "0")
                        {
                            parteAccidente.DatosAsistenciales.Hospitalizado = false;
                        }
                    }
                    if (!String.IsNullOrEmpty(datoslinea[100]))
                    {
                        parteAccidente.DatosAsistenciales.LugarHospitalizacion = datoslinea[100].ToString();
                    }


                    //Datos Economicos
                    parteAccidente.DatosEconomicos = new Economicos();

                    if (!String.IsNullOrEmpty(datoslinea[101]))
                    {
                        // double.Parse without a culture argument uses the current thread culture,
                        // so the decimal separator it expects depends on where the process runs. A
                        // value it cannot read throws and the line returns null. The same holds
                        // for every amount in this section.
                        parteAccidente.DatosEconomicos.BaseAMensualAnterior = double.Parse(datoslinea[101].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[102]))
                    {
                        // DiasCotizados is an integer count, parsed with the same all-or-nothing
                        // rule as the other numbers.
                        parteAccidente.DatosEconomicos.DiasCotizados = int.Parse(datoslinea[102].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[103]))
                    {
                        parteAccidente.DatosEconomicos.BaseReguladoraA = double.Parse(datoslinea[103].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[104]))
                    {
                        parteAccidente.DatosEconomicos.BaseBHorasExtra = double.Parse(datoslinea[104].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[105]))
                    {
                        parteAccidente.DatosEconomicos.BaseBOtrosConceptos = double.Parse(datoslinea[105].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[106]))
                    {
                        // Totals such as TotalBaseAB are read from their own columns and not
                        // computed from the parts, so they can disagree with the parts without any
                        // error.
                        parteAccidente.DatosEconomicos.TotalBaseAB = double.Parse(datoslinea[106].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[107]))
                    {
                        parteAccidente.DatosEconomicos.BaseBPromedio = double.Parse(datoslinea[107].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[108]))
                    {
                        parteAccidente.DatosEconomicos.SubsidioBaseA = double.Parse(datoslinea[108].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[109]))
                    {
                        parteAccidente.DatosEconomicos.SubsidioBaseB = double.Parse(datoslinea[109].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[110]))
                    {
                        parteAccidente.DatosEconomicos.TotalBRDiaria = double.Parse(datoslinea[110].ToString());
                    }
                    if (!String.IsNullOrEmpty(datoslinea[111]))
                    {
                        parteAccidente.DatosEconomicos.Subsidio75 = double.Parse(datoslinea[111].ToString());
                    }


                    //Datos Firma

                    parteAccidente.DatosFirma = new Firma();
                    if (!String.IsNullOrEmpty(datoslinea[112]))
                    {
                        // Signature fields are copied as text, and no check ties them to the
                        // worker or company data above.
                        parteAccidente.DatosFirma.Nombre = datoslinea[112].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[113]))
                    {
                        parteAccidente.DatosFirma.EnCalidad = datoslinea[113].ToString();
                    }
                    if (!String.IsNullOrEmpty(datoslinea[114]))
                    {
                        parteAccidente.DatosFirma.LugarExpedicion = datoslinea[114].ToString();
                    }
                    if (!string.IsNullOrEmpty(datoslinea[116]))
                    {
                        // Entidad keeps only the first three characters of the column as its code,
                        // so "123ABC" gives Codigo "123". A value shorter than three characters
                        // throws and the line returns null.
                        parteAccidente.DatosFirma.Entidad = new CodigoDescripcionDetail() { Codigo = datoslinea[116].Substring(0, 3) };
                    }
                    if (!string.IsNullOrEmpty(datoslinea[117]))
                    {
                        // The file number is stored as given, with no parsing or trimming.
                        parteAccidente.DatosFirma.NumExpediente = datoslinea[117];
                    }
                    // Reached only when every parse above succeeded, so a non-null result means
                    // every non-empty column read here was in a usable form.
                    return parteAccidente;

                }
                // A line whose column count is not 124 ends here, and callers see the same null as
                // for a line that failed to parse.
                return null;
            }
            catch (Exception)
            {
                // The exception is discarded without logging, so a single bad column loses the
                // whole line and its cause is not kept.
                return null;
            }
        }
        #endregion
      
    }
}
