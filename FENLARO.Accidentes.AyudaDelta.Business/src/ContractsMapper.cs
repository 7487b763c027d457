/*
 * Converts ADO.NET DataRow values into the program's entity objects, with one static method per
 * entity and generic helpers that run such a method over many rows. The helpers take a
 * DataRowMapper delegate, call it once per row in row order, build the whole result with ToList
 * and wrap it in a BindingList; one variant stops after 301 rows. Each row mapper creates a fresh
 * entity and then handles each column the same way: it checks that the column is present (in some
 * mappers only), that the value is not DBNull and not blank, then trims, converts and assigns it.
 * Values that are absent or empty leave the entity's initial values in place. The class keeps no
 * state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ComponentModel;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Entities.CodigoDescripcion;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    /// <summary>
    /// Has only static members and no fields. Each mapper reads only the row it is given and
    /// returns a new object, so calls share nothing and a failure in one row leaves no partial
    /// state behind.
    /// </summary>
    internal class ContractsMapper
    {
        /// <summary>
        /// This table overload uses Cast&lt;DataRow&gt; to turn the non-generic Rows collection
        /// into an IEnumerable&lt;DataRow&gt;. It then hands the work to the row-sequence overload
        /// below, so the table result carries the same 301-row cap. dataTable must not be null.
        /// </summary>
        internal static BindingList<T> MapFromDataTableToBindingList<T>(DataTable dataTable, DataRowMapper<T> map)
        {
            return MapFromDataTableToBindingList<T>(dataTable.Rows.Cast<DataRow>().Select(row => row), map);
        }

        /// <summary>
        /// Does the same conversion as the capped table overload but forwards to the uncapped
        /// row-sequence overload, so every row of the table is mapped. For example, a 5,000-row
        /// table yields 5,000 items.
        /// </summary>
        internal static BindingList<T> MapFromDataTableToBindingListNoLimit<T>(DataTable dataTable, DataRowMapper<T> map)
        {
            return MapFromDataTableToBindingListNoLimit<T>(dataTable.Rows.Cast<DataRow>().Select(row => row), map);
        }

        /// <summary>
        /// Maps at most the first 301 rows of the sequence, keeping their order. Extra rows are
        /// never passed to map, and the caller gets no sign that rows were dropped. Examples: 450
        /// rows in gives 301 items out, 12 rows in gives 12 items, and an empty sequence gives an
        /// empty BindingList. ToList runs the whole projection inside this call, so an exception
        /// thrown by map for any of those rows comes out of this method and no list is returned.
        /// </summary>
        internal static BindingList<T> MapFromDataTableToBindingList<T>(IEnumerable<DataRow> rows, DataRowMapper<T> map)
        {                      
            // This is the row cap. Take stops reading the source as soon as this many rows have
            // been yielded, so later rows are not even enumerated.
            var maxFilas = 301;
            return new BindingList<T>(
                rows.Take(maxFilas)
                    .Select(row => map(row))
                    .ToList());        
        }

        /// <summary>
        /// This is the uncapped variant. map runs for every row of the sequence, in order, and the
        /// full list is built before the BindingList wraps it. As in the capped form, one failing
        /// row aborts the whole call.
        /// </summary>
        internal static BindingList<T> MapFromDataTableToBindingListNoLimit<T>(IEnumerable<DataRow> rows, DataRowMapper<T> map)
        {
            return new BindingList<T>(
                rows
                    .Select(row => map(row))
                    .ToList());
        }

        /// <summary>
        /// Builds a list entry for an accident report from a row. Almost every column is optional:
        /// it is read only when Columns.Contains finds it and its value is neither DBNull nor
        /// blank. Rows from result sets with fewer columns therefore still map. codparte is the
        /// exception and must exist in the table, because the DataRow indexer throws
        /// ArgumentException for an unknown column name. Values are written into ClaveAccidente and
        /// its Ipf without creating them, so those objects must be non-null on a new
        /// ParteAccidenteSnapshot, or these assignments throw NullReferenceException.
        /// </summary>
        internal static ParteAccidenteSnapshot MapFromDataRowToParteAccidenteSnapshot(DataRow row)
        {
            ParteAccidenteSnapshot contrato = new ParteAccidenteSnapshot();

                if (row.Table.Columns.Contains("tipoipf") && row["tipoipf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["tipoipf"].ToString().Trim()))
                {
                    // Convert.ToInt32 runs on the trimmed text. A non-numeric tipoipf throws
                    // FormatException, which aborts this row and, through the list helpers, the
                    // whole batch.
                    contrato.ClaveAccidente.Ipf.TipoIPF = Convert.ToInt32(row["tipoipf"].ToString().Trim());
                }
                if (row.Table.Columns.Contains("claveipf") && row["claveipf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["claveipf"].ToString().Trim()))
                {
                    contrato.ClaveAccidente.Ipf.ClaveIPF = row["claveipf"].ToString().Trim();
                }
                if (row.Table.Columns.Contains("fechbaja") && row.Table.Columns.Contains("fechbaja") && row["fechbaja"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechbaja"].ToString()))
                {
                    // DateTime.Parse uses the current culture, so fechbaja must be in a format
                    // that culture accepts; otherwise FormatException is thrown. The same holds
                    // for every date column in this class.
                    contrato.ClaveAccidente.FechaBaja = DateTime.Parse(row["fechbaja"].ToString().Trim());
                }
                if (row.Table.Columns.Contains("fechacte") && row.Table.Columns.Contains("fechacte") && row["fechacte"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechacte"].ToString()))
                {
                    // The accident date is stored twice, once inside the ClaveAccidente key and
                    // once on the snapshot itself. Both come from the same trimmed text, so the
                    // two values are always equal after mapping.
                    contrato.ClaveAccidente.FechaAccidente = DateTime.Parse(row["fechacte"].ToString().Trim());
                    contrato.FechaAccidente = DateTime.Parse(row["fechacte"].ToString().Trim());
                }
                if (row.Table.Columns.Contains("actereca") && row.Table.Columns.Contains("actereca") && row["actereca"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["actereca"].ToString()))
                {
                    contrato.ClaveAccidente.ActeReca = row["actereca"].ToString().Trim();
                }
                // There is no Columns.Contains guard here, so the table must include codparte.
                // Convert.ToInt64 accepts codes beyond the int range, while non-numeric text
                // throws FormatException.
                if (row["codparte"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codparte"].ToString().Trim()))
                {
                    contrato.ClaveAccidente.CodParte = Convert.ToInt64(row["codparte"].ToString().Trim());
                }

                // Ccc is set to null first. A missing, blank or "0" ccc then always ends as null,
                // whatever value the new entity started with.
                contrato.Ccc = null;
                // The "0" test compares the untrimmed text, so only a value that is exactly "0"
                // counts as no CCC. Any other non-blank text is trimmed and parsed by
                // CCC.StringToCCC.
                if (row.Table.Columns.Contains("ccc") && row["ccc"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["ccc"].ToString()) && row["ccc"].ToString() != "0")
                {
                    contrato.Ccc = CCC.StringToCCC(row["ccc"].ToString().Trim());
                }

                // The name is built from nombre, apellido1 and apellido2, joined by single spaces,
                // skipping any part that is missing or blank. Example: nombre "X", apellido1
                // absent and apellido2 "Z" gives "X Z". With nombre absent and apellido1 "Y", the
                // string is " Y" until the final Trim turns it into "Y". With all three absent,
                // Nombre becomes the empty string, never null.
                string nombreCompleto = "";
                if (row.Table.Columns.Contains("nombre") && row["nombre"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nombre"].ToString()))
                {
                    nombreCompleto = row["nombre"].ToString().Trim();
                }

                if (row.Table.Columns.Contains("apellido1") && row["apellido1"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["apellido1"].ToString()))
                {
                    nombreCompleto = nombreCompleto + " " + row["apellido1"].ToString().Trim();
                }
                if (row.Table.Columns.Contains("apellido2") && row["apellido2"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["apellido2"].ToString()))
                {
                    nombreCompleto = nombreCompleto + " " + row["apellido2"].ToString().Trim();
                }

                contrato.Nombre = nombreCompleto.Trim();
                
                // mutua is stored as plain trimmed text here. The relation detail mapper writes
                // the same column into a nested Codigo instead.
                if (row.Table.Columns.Contains("mutua") && row["mutua"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["mutua"].ToString()))
                {
                    contrato.Mutua = row["mutua"].ToString().Trim();
                }

                // fechremesa is parsed like the other dates. It fills FechaRemesa, while the
                // header mapper stores the same column as FechaRemision.
                if (row.Table.Columns.Contains("fechremesa") && row.Table.Columns.Contains("fechremesa") && row["fechremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechremesa"].ToString()))
                {
                    contrato.FechaRemesa = DateTime.Parse(row["fechremesa"].ToString().Trim());
                }

                // The trimmed estado code is converted by EnumMapper.CodeEnumEstadoParte, and that
                // result is passed to DecodeEnumEstadoParteDes; what the second call returns is
                // stored. The header and relation mappers use the same two-step chain, so a given
                // code gives the same Estado in all of them.
                if (row.Table.Columns.Contains("estado") && row["estado"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["estado"].ToString()))
                {
                    contrato.Estado = EnumMapper.DecodeEnumEstadoParteDes(EnumMapper.CodeEnumEstadoParte(row["estado"].ToString().Trim()));
                }

                // codremesa is kept as text. The relation mappers read the code from a column
                // named remesa instead.
                if (row.Table.Columns.Contains("codremesa") && row["codremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codremesa"].ToString()))
                {
                    contrato.CodigoRemesa = row["codremesa"].ToString().Trim();
                }

                // formatoremesa codes become display text: "2" gives "CAT365" and "1" gives
                // "Delt@". The comparisons use the untrimmed text, so " 1", "3" or any other code
                // leaves FormatoRemesa at its initial value.
                if (row.Table.Columns.Contains("formatoremesa") && row["formatoremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["formatoremesa"].ToString()))
                {
                    if (row["formatoremesa"].ToString() == "2")
                    {
                        contrato.FormatoRemesa = "CAT365";
                    }
                    else if (row["formatoremesa"].ToString() == "1")
                    {
                        contrato.FormatoRemesa = "Delt@";
                    }
                }

                // Impreso is always assigned. It is true only when the trimmed value is exactly
                // the uppercase "S", since string.Equals is ordinal and case-sensitive. It is
                // false for "s", "N", a blank value, DBNull or a missing column.
                if (row.Table.Columns.Contains("impreso") && row["impreso"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["impreso"].ToString()) && string.Equals(row["impreso"].ToString().Trim(), "S"))
                {
                    contrato.Impreso = true;
                }
                else
                {
                    contrato.Impreso = false;
                }
                

                // Every mapped record leaves here with EstadoLogico set to Inalterado.
                contrato.EstadoLogico = EstadoLogico.Inalterado;

            return contrato;
        }

        /// <summary>
        /// Metodo para crear un empresa detalle desde un datarow
        /// </summary>
        internal static EmpresaDetail MapFromDataRowToEmpresaDetail(DataRow row)
        {
            // Builds a company detail. Every column is guarded by Columns.Contains, so any subset
            // of columns maps without error. On the way in, the identifier is split into parts,
            // address codes are zero-padded and yes/no columns become flags.
            EmpresaDetail contrato = new EmpresaDetail();

            if (row.Table.Columns.Contains("ccc") && row["ccc"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["ccc"].ToString().Trim()))
            {
                // The trimmed ccc goes to CCC.StringToCCC. Unlike the accident snapshot mapper,
                // this one does not treat "0" as no CCC, and Ccc is not reset to null when the
                // column is absent.
                contrato.Ccc = (CCC.StringToCCC(row["ccc"].ToString().Trim()));
            }

            // All the yes/no columns in this method follow one rule. Trimmed "1" sets true and
            // trimmed "0" sets false. Any other non-blank text, such as "S" or "2", leaves the
            // property untouched, as do blank, DBNull and a missing column. The rule repeats for
            // ett, subcontrata and each prevent* column.
            if (row.Table.Columns.Contains("autoaseg") && row["autoaseg"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["autoaseg"].ToString()))
            {
                if (string.Equals(row["autoaseg"].ToString().Trim(), "1"))
                {
                    contrato.AutoAseguradora = true;
                }
                else if (string.Equals(row["autoaseg"].ToString().Trim(), "0"))
                {
                    contrato.AutoAseguradora = false;
                }
            }

            if (row.Table.Columns.Contains("codigo") && row["codigo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codigo"].ToString().Trim()))
            {
                contrato.CodAutoAseguradora = row["codigo"].ToString().Trim();
            }

            // The identifier is read from nif when that column holds non-blank text. cif is
            // consulted only otherwise, so a row with both keeps the nif split. The split depends
            // on the length of the untrimmed text: 10 and 9 characters are handled. Any other
            // length, such as a 9-character code padded to 11, leaves Cif unchanged.
            if (row.Table.Columns.Contains("nif") && row["nif"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nif"].ToString().Trim()))
            {
                if (row["nif"].ToString().Length == 10)
                {
                    // Ten-character layout: position 0 is the letter, 1 to 8 the eight-digit
                    // number, 9 the control character. A blank at 0 or 9 becomes null; for example
                    // " 12345678Z" gives no letter, number "12345678" and control 'Z'.
                    contrato.Cif.Letra = string.IsNullOrWhiteSpace(row["nif"].ToString()[0].ToString()) ? (char?)null : row["nif"].ToString()[0];
                    contrato.Cif.Numero = row["nif"].ToString().Substring(1, 8);
                    contrato.Cif.DigitoControl = string.IsNullOrWhiteSpace(row["nif"].ToString()[9].ToString()) ? (char?)null : row["nif"].ToString()[9];
                }
                else if (row["nif"].ToString().Length == 9)
                {
                    // For nine characters, a leading digit means there is no letter: characters 0
                    // to 7 are the number and character 8 is the control, so "12345678Z" gives
                    // Numero "12345678" and control 'Z'. A leading non-digit becomes the letter.
                    // If position 8 is a digit, the eight characters after the letter are the
                    // number with no control ("B12345678" gives 'B', "12345678", null). If it is a
                    // non-digit, it is the control and the number is seven characters ("X1234567L"
                    // gives 'X', "1234567", 'L').
                    int numeric;
                    // TryParse on a single character succeeds only for a decimal digit. The parsed
                    // value in numeric is never used; only the true or false result picks the
                    // branch.
                    if (int.TryParse(row["nif"].ToString()[0].ToString(), out numeric))
                    {
                        contrato.Cif.Letra = null;
                        contrato.Cif.Numero = row["nif"].ToString().Substring(0, 8);
                        contrato.Cif.DigitoControl = row["nif"].ToString()[8];
                    }
                    else
                    {
                        contrato.Cif.Letra = row["nif"].ToString()[0];
                        if (int.TryParse(row["nif"].ToString()[8].ToString(), out numeric))
                        {
                            contrato.Cif.Numero = row["nif"].ToString().Substring(1, 8);
                            contrato.Cif.DigitoControl = null;
                        }
                        else
                        {
                            contrato.Cif.Numero = row["nif"].ToString().Substring(1, 7);
                            contrato.Cif.DigitoControl = row["nif"].ToString()[8];
                        }
                    }
                }
            }
            else if (row.Table.Columns.Contains("cif") && row["cif"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cif"].ToString().Trim()))
            {
                // The ten-character cif follows the nif layout: the letter and the control come
                // from the two ends and become null when blank, and the middle eight characters
                // form the number.
                if (row["cif"].ToString().Length == 10)
                {
                    contrato.Cif.Letra = string.IsNullOrWhiteSpace(row["cif"].ToString()[0].ToString()) ? (char?)null : row["cif"].ToString()[0];
                    contrato.Cif.Numero = row["cif"].ToString().Substring(1, 8);
                    contrato.Cif.DigitoControl = string.IsNullOrWhiteSpace(row["cif"].ToString()[9].ToString()) ? (char?)null : row["cif"].ToString()[9];
                }
                else if (row["cif"].ToString().Length == 9)
                {
                    int numeric;
                    if (int.TryParse(row["cif"].ToString()[0].ToString(), out numeric))
                    {
                        contrato.Cif.Letra = null;
                        contrato.Cif.Numero = row["cif"].ToString().Substring(0, 8);
                        contrato.Cif.DigitoControl = row["cif"].ToString()[8];
                    }
                    else
                    {
                        contrato.Cif.Letra = row["cif"].ToString()[0];
                        if (int.TryParse(row["cif"].ToString()[8].ToString(), out numeric))
                        {
                            contrato.Cif.Numero = row["cif"].ToString().Substring(1, 8);
                            contrato.Cif.DigitoControl = null;
                        }
                        else
                        {
                            contrato.Cif.Numero = row["cif"].ToString().Substring(1, 7);
                            contrato.Cif.DigitoControl = row["cif"].ToString()[8];
                        }
                    }
                }
            }

            if (row.Table.Columns.Contains("razonsocial") && row["razonsocial"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["razonsocial"].ToString().Trim()))
            {
                contrato.RazonSocial = row["razonsocial"].ToString().Trim();
            }

            if (row.Table.Columns.Contains("plantilla") && row["plantilla"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["plantilla"].ToString().Trim()))
            {
                // plantilla must be integer text. Convert.ToInt32 throws FormatException for
                // "12.5" or other non-integer text, and OverflowException for values beyond the
                // int range.
                contrato.Plantilla = Convert.ToInt32(row["plantilla"].ToString().Trim());
            }

            if (row.Table.Columns.Contains("domicilio") && row["domicilio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["domicilio"].ToString().Trim()))
            {
                contrato.Domicilio = row["domicilio"].ToString().Trim();
            }

            if (row.Table.Columns.Contains("provincia") && row["provincia"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["provincia"].ToString().Trim()))
            {
                // The province code is left-padded with zeros to two characters, so "8" becomes
                // "08". PadLeft never shortens, so a longer value such as "123" is kept as it is.
                contrato.Provincia.Codigo = row["provincia"].ToString().Trim().PadLeft(2, '0');
            }

            if (row.Table.Columns.Contains("municipio") && row["municipio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["municipio"].ToString().Trim()))
            {
                // The municipality code is padded to five characters, so "8019" becomes "08019".
                // The workplace and worker mappers store their municipality codes unpadded.
                contrato.Municipio.Codigo = row["municipio"].ToString().Trim().PadLeft(5, '0');
            }

            if (row.Table.Columns.Contains("codpostal") && row["codpostal"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codpostal"].ToString().Trim()))
            {
                // The postal code is padded to five characters, so "8001" becomes "08001" and
                // "28001" is unchanged.
                contrato.CodigoPostal = row["codpostal"].ToString().Trim().PadLeft(5, '0');
            }

            if (row.Table.Columns.Contains("telefono") && row["telefono"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["telefono"].ToString().Trim()))
            {
                contrato.Telefono = row["telefono"].ToString().Trim();
            }

            if (row.Table.Columns.Contains("ett") && row["ett"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["ett"].ToString()))
            {
                if (string.Equals((row["ett"].ToString().Trim()), "1"))
                {
                    contrato.ETT = true;
                }
                else if (string.Equals(row["ett"].ToString().Trim(), "0"))
                {
                    contrato.ETT = false;
                }
            }

            // Each prevention column sets its own independent flag. Nothing here compares them, so
            // several of them, or none, can end up true for the same row.
            if (row.Table.Columns.Contains("preventempresa") && row["preventempresa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["preventempresa"].ToString()))
            {
                if (string.Equals((row["preventempresa"].ToString().Trim()), "1"))
                {
                    contrato.PAsucionPersonal = true;
                }
                else if (string.Equals(row["preventempresa"].ToString().Trim(), "0"))
                {
                    contrato.PAsucionPersonal = false;
                }
            }

            if (row.Table.Columns.Contains("preventajena") && row["preventajena"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["preventajena"].ToString()))
            {
                if (string.Equals((row["preventajena"].ToString().Trim()), "1"))
                {
                    contrato.PAjena = true;
                }
                else if (string.Equals(row["preventajena"].ToString().Trim(), "0"))
                {
                    contrato.PAjena = false;
                }
            }

            if (row.Table.Columns.Contains("preventmanco") && row["preventmanco"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["preventmanco"].ToString()))
            {
                if (string.Equals((row["preventmanco"].ToString().Trim()), "1"))
                {
                    contrato.PMancomunado = true;
                }
                else if (string.Equals(row["preventmanco"].ToString().Trim(), "0"))
                {
                    contrato.PMancomunado = false;
                }
            }

            if (row.Table.Columns.Contains("preventpropio") && row["preventpropio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["preventpropio"].ToString()))
            {
                if (string.Equals((row["preventpropio"].ToString().Trim()), "1"))
                {
                    contrato.PPropia = true;
                }
                else if (string.Equals(row["preventpropio"].ToString().Trim(), "0"))
                {
                    contrato.PPropia = false;
                }
            }

            if (row.Table.Columns.Contains("preventdesig") && row["preventdesig"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["preventdesig"].ToString()))
            {
                if (string.Equals((row["preventdesig"].ToString().Trim()), "1"))
                {
                    contrato.PTrabajadorDesignado = true;
                }
                else if (string.Equals(row["preventdesig"].ToString().Trim(), "0"))
                {
                    contrato.PTrabajadorDesignado = false;
                }
            }

            if (row.Table.Columns.Contains("preventninguna") && row["preventninguna"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["preventninguna"].ToString()))
            {
                if (string.Equals((row["preventninguna"].ToString().Trim()), "1"))
                {
                    contrato.PNinguna = true;
                }
                else if (string.Equals(row["preventninguna"].ToString().Trim(), "0"))
                {
                    contrato.PNinguna = false;
                }
            }

            if (row.Table.Columns.Contains("subcontrata") && row["subcontrata"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["subcontrata"].ToString()))
            {
                if (string.Equals((row["subcontrata"].ToString().Trim()), "1"))
                {
                    contrato.ContrataSubcontrata = true;
                }
                else if (string.Equals(row["subcontrata"].ToString().Trim(), "0"))
                {
                    contrato.ContrataSubcontrata = false;
                }
            }

            if (row.Table.Columns.Contains("descnae") && row["descnae"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["descnae"].ToString().Trim()))
            {
                contrato.DesCNAE = row["descnae"].ToString().Trim();
            }

            if (row.Table.Columns.Contains("cnae") && row["cnae"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cnae"].ToString().Trim()))
            {
                // The CNAE code is padded to three characters, so "12" becomes "012". The worker
                // and relation detail mappers store cnae as read, without padding.
                contrato.CodigoCNAE.Codigo = row["cnae"].ToString().Trim().PadLeft(3, '0');
            }

            // EstadoLogico is written after every other property, so the returned entity reports
            // Inalterado whatever the column values were.
            contrato.EstadoLogico = EstadoLogico.Inalterado;

            return contrato;
        }

        /// <summary>
        /// Metodo para crear un accidente desde un datarow
        /// </summary>
        internal static Accidente MapFromDataRowToAccidente(DataRow row)
        {
            // Builds the accident section of a report. Apart from datostestigos, no column is
            // checked with Columns.Contains, so the table passed in must contain every other
            // column read here; a missing name throws ArgumentException from the DataRow indexer.
            // EstadoLogico is not assigned by this mapper.
            Accidente contrato = new Accidente();

            if (row["fechacte"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechacte"].ToString().Trim()))
            {
                contrato.FechaAccidente = (DateTime.Parse(row["fechacte"].ToString().Trim()));
            }
            if (row["fechbaja"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechbaja"].ToString().Trim()))
            {
                contrato.FechaBaja = (DateTime.Parse(row["fechbaja"].ToString().Trim()));
            }
            if (row["horadia"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["horadia"].ToString().Trim()))
            {
                // horadia must be integer text, because Convert.ToInt32 throws FormatException
                // otherwise. horatrabajo, read next, is kept as text with no conversion.
                contrato.HoraDia = (Convert.ToInt32(row["horadia"].ToString().Trim()));
            }
            if (row["horatrabajo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["horatrabajo"].ToString().Trim()))
            {
                contrato.HoraTrabajo = row["horatrabajo"].ToString().Trim();
            }
            // habitual, riesgos, mastrabajadores and testigos follow the same rule: trimmed "0"
            // sets false and trimmed "1" sets true. Any other text leaves the property at its
            // initial value.
            if (row["habitual"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["habitual"].ToString().Trim()))
            {
                if (row["habitual"].ToString().Trim().Equals("0"))
                {
                    contrato.TrabajoHabitual = false;
                }
                else if (row["habitual"].ToString().Trim().Equals("1"))
                {
                    contrato.TrabajoHabitual = true;
                }
            }
            if (row["riesgos"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["riesgos"].ToString().Trim()))
            {
                if (row["riesgos"].ToString().Trim().Equals("0"))
                {
                    contrato.EvaluacionRiesgos = false;
                }
                else if (row["riesgos"].ToString().Trim().Equals("1"))
                {
                    contrato.EvaluacionRiesgos = true;
                }
            }
            if (row["desacte"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["desacte"].ToString().Trim()))
            {
                contrato.DesAccidente = row["desacte"].ToString().Trim();
            }
            // Coded fields arrive as a pair of columns. The description goes to a text property
            // and the code goes into the Codigo of a nested object, which must be non-null on a
            // new Accidente or the assignment throws NullReferenceException.
            if (row["destipolugar"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["destipolugar"].ToString().Trim()))
            {
                contrato.TipoLugar = row["destipolugar"].ToString().Trim();
            }
            if (row["codtipolugar"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codtipolugar"].ToString().Trim()))
            {
                contrato.CodTipoLugar.Codigo = row["codtipolugar"].ToString().Trim();
            }
            if (row["destipotrabajo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["destipotrabajo"].ToString().Trim()))
            {
                contrato.TipoTrabajo = row["destipotrabajo"].ToString().Trim();
            }
            if (row["codtipotrabajo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codtipotrabajo"].ToString().Trim()))
            {
                contrato.CodTipoTrabajo.Codigo = row["codtipotrabajo"].ToString().Trim();
            }
            if (row["desaf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["desaf"].ToString().Trim()))
            {
                contrato.ActFisica = row["desaf"].ToString().Trim();
            }
            if (row["codaf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codaf"].ToString().Trim()))
            {
                contrato.CodActFisica.Codigo = row["codaf"].ToString().Trim();
            }
            // agenteaf and agentedesv have no description column in this mapper; only their codes
            // are stored.
            if (row["agenteaf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["agenteaf"].ToString().Trim()))
            {
                contrato.CodAgenteMaterialAF.Codigo = row["agenteaf"].ToString().Trim();
            }
            if (row["desdesvia"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["desdesvia"].ToString().Trim()))
            {
                contrato.Desviacion = row["desdesvia"].ToString().Trim();
            }
            if (row["coddesvia"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["coddesvia"].ToString().Trim()))
            {
                contrato.CodAccDes.Codigo = row["coddesvia"].ToString().Trim();
            }
            if (row["agentedesv"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["agentedesv"].ToString().Trim()))
            {
                contrato.CodAgenteMaterialDesv.Codigo = row["agentedesv"].ToString().Trim();
            }
            if (row["desformalesion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["desformalesion"].ToString().Trim()))
            {
                contrato.FormaLesion = row["desformalesion"].ToString().Trim();
            }
            if (row["codformalesion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codformalesion"].ToString().Trim()))
            {
                contrato.CodFormaLesion.Codigo = row["codformalesion"].ToString().Trim();
            }
            if (row["descausante"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["descausante"].ToString().Trim()))
            {
                contrato.AgenteCausante = row["descausante"].ToString().Trim();
            }
            if (row["codcausante"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codcausante"].ToString().Trim()))
            {
                contrato.CodAgenteCausante.Codigo = row["codcausante"].ToString().Trim();
            }
            if (row["mastrabajadores"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["mastrabajadores"].ToString().Trim()))
            {
                if (row["mastrabajadores"].ToString().Trim().Equals("0"))
                {
                    contrato.Mas1Trabajador = false;
                }
                else if (row["mastrabajadores"].ToString().Trim().Equals("1"))
                {
                    contrato.Mas1Trabajador = true;
                }
            }
            if (row["testigos"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["testigos"].ToString().Trim()))
            {
                if (row["testigos"].ToString().Trim().Equals("0"))
                {
                    contrato.Testigos = false;
                }
                else if (row["testigos"].ToString().Trim().Equals("1"))
                {
                    contrato.Testigos = true;
                }
            }
            // datostestigos is the only optional column in this mapper. Rows without it still map,
            // and DatosTestigos keeps its initial value.
            if (row.Table.Columns.Contains("datostestigos") && row["datostestigos"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["datostestigos"].ToString().Trim()))
            {
                contrato.DatosTestigos = row["datostestigos"].ToString().Trim();
            }
            
            return contrato;
        }

        /// <summary>
        /// Metodo para crear una asistencia desde un datarow
        /// </summary>
        internal static Asistenciales MapFromDataRowToAsistenciales(DataRow row)
        {
            // Builds the medical-care section. Every column read here must exist in the table,
            // since nothing is checked with Columns.Contains. A DBNull or blank value only skips
            // that one assignment.
            Asistenciales contrato = new Asistenciales();

            if (row["codlesion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codlesion"].ToString().Trim()))
            {
                contrato.Lesion.Codigo = row["codlesion"].ToString().Trim();
            }
            if (row["gradolesion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["gradolesion"].ToString().Trim()))
            {
                // gradolesion is stored as trimmed text without conversion. Only codlesion and
                // partecuerpo go into nested Codigo objects.
                contrato.GradoLesion = row["gradolesion"].ToString().Trim();
            }
            if (row["partecuerpo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["partecuerpo"].ToString().Trim()))
            {
                contrato.ParteCuerpo.Codigo = row["partecuerpo"].ToString().Trim();
            }
            if (row["nombremedico"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nombremedico"].ToString().Trim()))
            {
                contrato.NombreMedico = row["nombremedico"].ToString().Trim();
            }
            if (row["domiciliomedico"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["domiciliomedico"].ToString().Trim()))
            {
                contrato.DomicilioMedico = row["domiciliomedico"].ToString().Trim();
            }
            if (row["tlfmedico"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["tlfmedico"].ToString().Trim()))
            {
                contrato.TlfMedico = row["tlfmedico"].ToString().Trim();
            }
            if (row["tipoasist"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["tipoasist"].ToString().Trim()))
            {
                contrato.TipoAsistencia = row["tipoasist"].ToString().Trim();
            }
            if (row["hospitalizado"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["hospitalizado"].ToString().Trim()))
            {
                // hospitalizado uses the 0/1 rule: "0" sets false, "1" sets true, and other text
                // leaves Hospitalizado unchanged.
                if (row["hospitalizado"].ToString().Trim().Equals("0"))
                {
                    contrato.Hospitalizado = false;
                }
                else if (row["hospitalizado"].ToString().Trim().Equals("1"))
                {
                    contrato.Hospitalizado = true;
                }
            }
            // lugarhospi is assigned on its own, whatever hospitalizado holds. A place can
            // therefore be stored for a row marked "0".
            if (row["lugarhospi"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["lugarhospi"].ToString().Trim()))
            {
                contrato.LugarHospitalizacion = row["lugarhospi"].ToString().Trim();
            }

            return contrato;
        }

        /// <summary>
        /// Metodo para crear una seccion economica desde un datarow
        /// </summary>
        internal static Economicos MapFromDataRowToEconomicos(DataRow row)
        {
            Economicos contrato = new Economicos();

            if (row["basemesant"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["basemesant"].ToString().Trim()))
            {
                contrato.BaseAMensualAnterior = (Convert.ToDouble(row["basemesant"].ToString().Trim()));
            }
            if (row["diascot"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["diascot"].ToString().Trim()))
            {
                // diascot must be integer text. A value such as "30.0" throws FormatException.
                contrato.DiasCotizados = (Convert.ToInt32(row["diascot"].ToString().Trim()));
            }
            if (row["baserega"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["baserega"].ToString().Trim()))
            {
                contrato.BaseReguladoraA = (Convert.ToDouble(row["baserega"].ToString().Trim()));
            }
            if (row["baseb1"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["baseb1"].ToString().Trim()))
            {
                contrato.BaseBHorasExtra = (Convert.ToDouble(row["baseb1"].ToString().Trim()));
            }
            if (row["baseb2"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["baseb2"].ToString().Trim()))
            {
                contrato.BaseBOtrosConceptos = (Convert.ToDouble(row["baseb2"].ToString().Trim()));
            }
            if (row["totalbaseb"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["totalbaseb"].ToString().Trim()))
            {
                // Column and property names do not match one to one here. totalbaseb fills
                // TotalBaseAB and, further down, subsidiototal fills TotalBRDiaria. Keep these
                // pairings when renaming either side.
                contrato.TotalBaseAB = (Convert.ToDouble(row["totalbaseb"].ToString().Trim()));
            }
            if (row["promediobaseb"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["promediobaseb"].ToString().Trim()))
            {
                contrato.BaseBPromedio = (Convert.ToDouble(row["promediobaseb"].ToString().Trim()));
            }
            if (row["subsidiobasea"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["subsidiobasea"].ToString().Trim()))
            {
                contrato.SubsidioBaseA = (Convert.ToDouble(row["subsidiobasea"].ToString().Trim()));
            }
            if (row["subsidiobaseb"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["subsidiobaseb"].ToString().Trim()))
            {
                contrato.SubsidioBaseB = (Convert.ToDouble(row["subsidiobaseb"].ToString().Trim()));
            }
            if (row["subsidiototal"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["subsidiototal"].ToString().Trim()))
            {
                contrato.TotalBRDiaria = (Convert.ToDouble(row["subsidiototal"].ToString().Trim()));
            }
            if (row["subsidio75"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["subsidio75"].ToString().Trim()))
            {
                contrato.Subsidio75 = (Convert.ToDouble(row["subsidio75"].ToString().Trim()));
            }
            
            return contrato;
        }

        /// <summary>
        /// Metodo para crear una firma desde un datarow
        /// </summary>
        internal static Firma MapFromDataRowToFirma(DataRow row)
        {
            // Builds the signature block from six required columns. fechexpedicion is parsed with
            // DateTime.Parse under the current culture, and entidad goes into the Codigo of the
            // nested Entidad object, which must be non-null on a new Firma.
            Firma contrato = new Firma();

            if (row["nombre"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nombre"].ToString().Trim()))
            {
                contrato.Nombre = row["nombre"].ToString().Trim();
            }
            if (row["calidad"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["calidad"].ToString().Trim()))
            {
                contrato.EnCalidad = row["calidad"].ToString().Trim();
            }
            if (row["expide"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["expide"].ToString().Trim()))
            {
                contrato.LugarExpedicion = row["expide"].ToString().Trim();
            }
            if (row["fechexpedicion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechexpedicion"].ToString().Trim()))
            {
                contrato.FechaExpedicion = DateTime.Parse(row["fechexpedicion"].ToString().Trim());
            }
            if (row["entidad"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["entidad"].ToString().Trim()))
            {
                contrato.Entidad.Codigo = row["entidad"].ToString().Trim();
            }
            if (row["numexp"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["numexp"].ToString().Trim()))
            {
                contrato.NumExpediente = row["numexp"].ToString().Trim();
            }
            
            return contrato;
        }

        /// <summary>
        /// Metodo para crear un lugar del centro desde un datarow
        /// </summary>
        internal static LugarCentro MapFromDataRowToLugarCentro(DataRow row)
        {
            // Builds the accident place and workplace section. Every column is required, including
            // the workplace columns with a mixed-case "Centro" suffix such as cccCentro.
            LugarCentro contrato = new LugarCentro();

            if (row["lugar"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["lugar"].ToString().Trim()))
            {
                contrato.Lugar = row["lugar"].ToString().Trim();
            }
            if (row["trafico"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["trafico"].ToString().Trim()))
            {
                // trafico uses the 0/1 rule: "0" sets false, "1" sets true, and any other text
                // leaves AccidenteTrafico at its initial value.
                if (row["trafico"].ToString().Trim().Equals("0"))
                {
                    contrato.AccidenteTrafico = false;
                }
                else if (row["trafico"].ToString().Trim().Equals("1"))
                {
                    contrato.AccidenteTrafico = true;
                }
            }
            if (row["pais"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["pais"].ToString().Trim()))
            {
                contrato.Pais.Codigo = row["pais"].ToString().Trim();
            }
            if (row["provincia"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["provincia"].ToString().Trim()))
            {
                contrato.Provincia.Codigo = row["provincia"].ToString().Trim();
            }
            if (row["municipio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["municipio"].ToString().Trim()))
            {
                contrato.Municipio.Codigo = row["municipio"].ToString().Trim();
            }
            if (row["calle"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["calle"].ToString().Trim()))
            {
                contrato.CalleNumero = row["calle"].ToString().Trim();
            }
            if (row["via"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["via"].ToString().Trim()))
            {
                contrato.ViaPublica = row["via"].ToString().Trim();
            }
            if (row["otro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["otro"].ToString().Trim()))
            {
                contrato.OtroLugar = row["otro"].ToString().Trim();
            }
            if (row["pertenece"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["pertenece"].ToString().Trim()))
            {
                contrato.PerteneceEmpresa = row["pertenece"].ToString().Trim();
            }
            if (row["coincide"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["coincide"].ToString().Trim()))
            {
                // coincide uses the same 0/1 rule for CoincideDatosEmpresa. The workplace columns
                // below are still read whatever it holds.
                if (row["coincide"].ToString().Trim().Equals("0"))
                {
                    contrato.CoincideDatosEmpresa = false;
                }
                else if (row["coincide"].ToString().Trim().Equals("1"))
                {
                    contrato.CoincideDatosEmpresa = true;
                }
            }
            if (row["otraempresa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["otraempresa"].ToString().Trim()))
            {
                contrato.PerteneceOtraEmpresa = row["otraempresa"].ToString().Trim();
            }
            // The other company's identifier is split with the same 10 and 9 character rules as
            // the company mapper, into CIFOtraEmpresa. Other lengths leave it unchanged.
            if (row["cifotra"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cifotra"].ToString().Trim()))
            {
                if (row["cifotra"].ToString().Length == 10)
                {
                    contrato.CIFOtraEmpresa.Letra = string.IsNullOrWhiteSpace(row["cifotra"].ToString()[0].ToString()) ? (char?)null : row["cifotra"].ToString()[0];
                    contrato.CIFOtraEmpresa.Numero = row["cifotra"].ToString().Substring(1, 8);
                    contrato.CIFOtraEmpresa.DigitoControl = string.IsNullOrWhiteSpace(row["cifotra"].ToString()[9].ToString()) ? (char?)null : row["cifotra"].ToString()[9];
                }
                else if (row["cifotra"].ToString().Length == 9)
                {
                    int numeric;
                    if (int.TryParse(row["cifotra"].ToString()[0].ToString(), out numeric))
                    {
                        contrato.CIFOtraEmpresa.Letra = null;
                        contrato.CIFOtraEmpresa.Numero = row["cifotra"].ToString().Substring(0, 8);
                        contrato.CIFOtraEmpresa.DigitoControl = row["cifotra"].ToString()[8];
                    }
                    else
                    {
                        contrato.CIFOtraEmpresa.Letra = row["cifotra"].ToString()[0];
                        if (int.TryParse(row["cifotra"].ToString()[8].ToString(), out numeric))
                        {
                            contrato.CIFOtraEmpresa.Numero = row["cifotra"].ToString().Substring(1, 8);
                            contrato.CIFOtraEmpresa.DigitoControl = null;
                        }
                        else
                        {
                            contrato.CIFOtraEmpresa.Numero = row["cifotra"].ToString().Substring(1, 7);
                            contrato.CIFOtraEmpresa.DigitoControl = row["cifotra"].ToString()[8];
                        }
                    }
                }
            }
            if (row["via"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["via"].ToString().Trim()))
            {
                contrato.ViaPublica = row["via"].ToString().Trim();
            }
            if (row["cccCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cccCentro"].ToString().Trim()))
            {
                // The workplace CCC is parsed by CCC.StringToCCC from the trimmed text. No "0"
                // value is filtered out here.
                contrato.CccCentro = CCC.StringToCCC(row["cccCentro"].ToString().Trim());
            }
            if (row["razonsocialCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["razonsocialCentro"].ToString().Trim()))
            {
                contrato.RazonSocialCentro = row["razonsocialCentro"].ToString().Trim();
            }
            if (row["domicilioCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["domicilioCentro"].ToString().Trim()))
            {
                contrato.DomicilioCentro = row["domicilioCentro"].ToString().Trim();
            }
            if (row["provinciaCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["provinciaCentro"].ToString().Trim()))
            {
                // The workplace province and municipality codes are stored as read, without the
                // zero padding that the company detail mapper applies.
                contrato.ProvinciaCentro.Codigo = row["provinciaCentro"].ToString().Trim();
            }
            if (row["municipioCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["municipioCentro"].ToString().Trim()))
            {
                contrato.MunicipioCentro.Codigo = row["municipioCentro"].ToString().Trim();
            }
            if (row["codpostalCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codpostalCentro"].ToString().Trim()))
            {
                contrato.CodigoPostalCentro = row["codpostalCentro"].ToString().Trim();
            }
            if (row["telefonoCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["telefonoCentro"].ToString().Trim()))
            {
                contrato.TelefonoCentro = row["telefonoCentro"].ToString().Trim();
            }
            if (row["plantillaCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["plantillaCentro"].ToString().Trim()))
            {
                // plantillaCentro must be integer text; otherwise Convert.ToInt32 throws
                // FormatException.
                contrato.PlantillaCentro = Convert.ToInt32(row["plantillaCentro"].ToString().Trim());
            }
            if (row["descnaeCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["descnaeCentro"].ToString().Trim()))
            {
                contrato.DesCNAECentro = row["descnaeCentro"].ToString().Trim();
            }
            if (row["codcnaeCentro"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codcnaeCentro"].ToString().Trim()))
            {
                contrato.CodCNAECentro.Codigo = row["codcnaeCentro"].ToString().Trim();
            }
           
            return contrato;
        }

        /// <summary>
        /// Metodo para crear un trabajador desde un datarow
        /// </summary>
        internal static Trabajador MapFromDataRowToTrabajador(DataRow row)
        {
            // Builds the worker section. Every column read here must exist in the table; a blank
            // or DBNull value only skips that field.
            Trabajador contrato = new Trabajador();

            if (row["nombre"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nombre"].ToString().Trim()))
            {
                contrato.Nombre = row["nombre"].ToString().Trim();
            }
            if (row["apellido1"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["apellido1"].ToString().Trim()))
            {
                contrato.Apellido1 = row["apellido1"].ToString().Trim();
            }
            if (row["apellido2"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["apellido2"].ToString().Trim()))
            {
                contrato.Apellido2 = row["apellido2"].ToString().Trim();
            }
            if (row["sexo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["sexo"].ToString().Trim()))
            {
                contrato.Sexo = row["sexo"].ToString().Trim();
            }
            if (row["naf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["naf"].ToString().Trim()))
            {
                // The naf text is zero-padded to 12 characters and cut into 2, 8 and 2 digits.
                // "281234567840" gives Provincia 28, Secuencia 12345678 and DigitoControl 40. A
                // ten-digit "1234567890" becomes "001234567890", giving 0, 12345678 and 90.
                // Characters past the twelfth are ignored, and any non-digit in the first twelve
                // makes Convert.ToInt32 throw FormatException.
                string naf = row["naf"].ToString().Trim().PadLeft(12, '0');
                contrato.Naff.Provincia = Convert.ToInt32(naf.Substring(0, 2));
                contrato.Naff.Secuencia = Convert.ToInt32(naf.Substring(2, 8));
                contrato.Naff.DigitoControl = Convert.ToInt32(naf.Substring(10, 2));
            }
            if (row["fechingreso"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechingreso"].ToString().Trim()))
            {
                contrato.FechaIngreso = DateTime.Parse(row["fechingreso"].ToString().Trim());
            }
            if (row["fechnacimiento"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechnacimiento"].ToString().Trim()))
            {
                contrato.FechaNacimiento = DateTime.Parse(row["fechnacimiento"].ToString().Trim());
            }
            if (row["nacionalidad"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nacionalidad"].ToString().Trim()))
            {
                contrato.Nacionalidad.Codigo = row["nacionalidad"].ToString().Trim();
            }
            if (row["desocupa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["desocupa"].ToString().Trim()))
            {
                contrato.TextoOcupacion = row["desocupa"].ToString().Trim();
            }
            if (row["nombre"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nombre"].ToString().Trim()))
            {
                contrato.Nombre = row["nombre"].ToString().Trim();
            }
            if (row["codocupa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codocupa"].ToString().Trim()))
            {
                contrato.CodigoOcupacion.Codigo = row["codocupa"].ToString().Trim();
            }
            if (row["dias"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["dias"].ToString().Trim()))
            {
                // dias and mes are two separate integer columns stored as they are. Nothing
                // converts one into the other or checks that mes stays within a range.
                contrato.AntiguedadDias = Convert.ToInt32(row["dias"].ToString().Trim());
            }
            if (row["mes"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["mes"].ToString().Trim()))
            {
                contrato.AntiguedadMeses = Convert.ToInt32(row["mes"].ToString().Trim());
            }
            if (row["contrato"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["contrato"].ToString().Trim()))
            {
                // The column named contrato fills TipoContrato.Codigo. It has nothing to do with
                // the local variable of the same name.
                contrato.TipoContrato.Codigo = row["contrato"].ToString().Trim();
            }
            if (row["regimen"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["regimen"].ToString().Trim()))
            {
                contrato.RegimenSS.Codigo = row["regimen"].ToString().Trim();
            }
            if (row["situacion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["situacion"].ToString().Trim()))
            {
                contrato.Situacion = row["situacion"].ToString().Trim();
            }
            if (row["convenio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["convenio"].ToString().Trim()))
            {
                contrato.TextoConvenio = row["convenio"].ToString().Trim();
            }
            if (row["cnae"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cnae"].ToString().Trim()))
            {
                contrato.CodigoCNAE.Codigo = row["cnae"].ToString().Trim();
            }
            if (row["ocupacion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["ocupacion"].ToString().Trim()))
            {
                contrato.Ocupacion.Codigo = row["ocupacion"].ToString().Trim();
            }
            if (row["domicilio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["domicilio"].ToString().Trim()))
            {
                contrato.Domicilio = row["domicilio"].ToString().Trim();
            }
            if (row["tlf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["tlf"].ToString().Trim()))
            {
                contrato.Telefono = row["tlf"].ToString().Trim();
            }
            if (row["provincia"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["provincia"].ToString().Trim()))
            {
                // The worker's province and municipality codes are stored unpadded, like the
                // workplace ones.
                contrato.Provincia.Codigo = row["provincia"].ToString().Trim();
            }
            if (row["municipio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["municipio"].ToString().Trim()))
            {
                contrato.Municipio.Codigo = row["municipio"].ToString().Trim();
            }
            if (row["cp"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cp"].ToString().Trim()))
            {
                contrato.CodigoPostal = row["cp"].ToString().Trim();
            }
           
            return contrato;
        }

        /// <summary>
        /// Metodo que crear una cabecera desde un datarow
        /// </summary>
        internal static Cabecera MapFromDataRowToCabecera(DataRow row)
        {
            // Builds the report header, and every column is optional. Unlike the accident snapshot
            // mapper, formatoremesa is stored as its raw trimmed code rather than display text,
            // and actereca becomes Tipo.
            Cabecera contrato = new Cabecera();

            if (row.Table.Columns.Contains("estado") && row["estado"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["estado"].ToString()))
            {
                contrato.EstadoParte = EnumMapper.DecodeEnumEstadoParteDes(EnumMapper.CodeEnumEstadoParte(row["estado"].ToString().Trim()));
            }
            
            if (row.Table.Columns.Contains("fechremesa") && row.Table.Columns.Contains("fechremesa") && row["fechremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechremesa"].ToString()))
            {
                contrato.FechaRemision = DateTime.Parse((row["fechremesa"].ToString().Trim()));
            }
            if (row.Table.Columns.Contains("codremesa") && row["codremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codremesa"].ToString()))
            {
                contrato.CodigoRemision = (row["codremesa"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("actereca") && row["actereca"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["actereca"].ToString()))
            {
                contrato.Tipo = (row["actereca"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("formatoremesa") && row["formatoremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["formatoremesa"].ToString()))
            {
                contrato.FormatoRemision = (row["formatoremesa"].ToString().Trim());
            }
            contrato.EstadoLogico = EstadoLogico.Inalterado;

            return contrato;
        }

        /// <summary>
        /// Metodo para crear una relacion snapshot desde un datarow
        /// </summary>
        internal static RelacionSBSnapshot MapFromDataRowToRelacionSBSnapshot(DataRow row)
        {
            RelacionSBSnapshot contrato = new RelacionSBSnapshot();

            if (row.Table.Columns.Contains("codpartesb") && row["codpartesb"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codpartesb"].ToString().Trim()))
            {
                // codpartesb is converted with Convert.ToInt32 here, while MapFromRowToLong reads
                // the same column as Int64. A value beyond the int range throws OverflowException
                // in this mapper.
                contrato.ClaveRelacion.CodParteSB = Convert.ToInt32(row["codpartesb"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("mes") && row["mes"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["mes"].ToString()))
            {
                contrato.Mes = (Convert.ToInt32(row["mes"].ToString().Trim()));
            }
            if (row.Table.Columns.Contains("anio") && row["anio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["anio"].ToString()))
            {
                contrato.Anio = (Convert.ToInt32(row["anio"].ToString().Trim()));
            }
            if (row.Table.Columns.Contains("razonsocial") && row["razonsocial"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["razonsocial"].ToString().Trim()))
            {
                contrato.RazonSocial = row["razonsocial"].ToString().Trim();
            }
            // plantilla is read without Columns.Contains, so this column must exist even though
            // its neighbours are optional.
            if (row["plantilla"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["plantilla"].ToString().Trim()))
            {
                contrato.Plantilla = Convert.ToInt32(row["plantilla"].ToString().Trim());
            }
            // cccnaf holds one of two kinds of identifier, told apart only by the length of the
            // untrimmed text. Eleven characters are a CCC. Twelve are a NAF split into 2, 8 and 2
            // digits, so "281234567840" gives 28, 12345678 and 40. Any other length sets neither
            // one, and the key keeps its initial values.
            if (row.Table.Columns.Contains("cccnaf") && row["cccnaf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cccnaf"].ToString()))
            {
                if (row["cccnaf"].ToString().Length == 11)
                {
                    contrato.Ccc = CCC.StringToCCC(row["cccnaf"].ToString().Trim());
                    // In the CCC case Naff is cleared, and the key takes the CCC as its
                    // identifier.
                    contrato.Naff = null;
                    contrato.ClaveRelacion.Ccc = contrato.Ccc;
                }
                else if (row["cccnaf"].ToString().Length == 12)
                {
                    // In the NAF case the parts are written into the existing Naff object. Ccc is
                    // then cleared, and the key takes the Naff.
                    contrato.Naff.Provincia = Convert.ToInt32(row["cccnaf"].ToString().Trim().Substring(0, 2));
                    contrato.Naff.Secuencia = Convert.ToInt32(row["cccnaf"].ToString().Trim().Substring(2, 8));
                    contrato.Naff.DigitoControl = Convert.ToInt32(row["cccnaf"].ToString().Trim().Substring(10, 2));
                    contrato.Ccc = null;
                    contrato.ClaveRelacion.Naff = contrato.Naff;
                }
            }
            if (row.Table.Columns.Contains("mutua") && row["mutua"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["mutua"].ToString()))
            {
                contrato.Mutua = row["mutua"].ToString().Trim();
            }
            // The remittance date comes from fechultremesa in the relation mappers, not from
            // fechremesa as in the accident mappers.
            if (row.Table.Columns.Contains("fechultremesa") && row.Table.Columns.Contains("fechultremesa") && row["fechultremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechultremesa"].ToString()))
            {
                contrato.FechaRemesa = DateTime.Parse(row["fechultremesa"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("estado") && row["estado"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["estado"].ToString()))
            {
                contrato.Estado = EnumMapper.DecodeEnumEstadoParteDes(EnumMapper.CodeEnumEstadoParte(row["estado"].ToString().Trim()));
            }
            // The remittance code is read from remesa, not codremesa.
            if (row.Table.Columns.Contains("remesa") && row["remesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["remesa"].ToString()))
            {
                contrato.CodigoRemesa = (row["remesa"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("formatoremesa") && row["formatoremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["formatoremesa"].ToString()))
            {
                // formatoremesa is translated as in the accident snapshot mapper: untrimmed "2"
                // gives "CAT365" and "1" gives "Delt@". Other values leave the property unchanged.
                if (row["formatoremesa"].ToString() == "2")
                {
                    contrato.FormatoRemesa = "CAT365";
                }
                else if (row["formatoremesa"].ToString() == "1")
                {
                    contrato.FormatoRemesa = "Delt@";
                }
            }
            // Impreso is always assigned, and it is true only for a trimmed, uppercase "S".
            if (row.Table.Columns.Contains("impreso") && row["impreso"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["impreso"].ToString()) && string.Equals(row["impreso"].ToString().Trim(), "S"))
            {
                contrato.Impreso = true;
            }
            else
            {
                contrato.Impreso = false;
            }

            contrato.EstadoLogico = EstadoLogico.Inalterado;

            return contrato;
        }

        /// <summary>
        /// Metodo para crear una relacion detalle desde un datarow
        /// </summary>
        internal static RelacionSBDetail MapFromDataRowToRelacionDetail(DataRow row)
        {
            // Builds the full relation record. The optional columns are guarded, but cif,
            // plantilla, provincia, municipio, descnae, cnae, nombrefirma, cargo, lugar and
            // fechemision are read without Columns.Contains and must exist in the table.
            // EstadoLogico is not assigned by this mapper.
            RelacionSBDetail contrato = new RelacionSBDetail();

            if (row.Table.Columns.Contains("fechultremesa") && row.Table.Columns.Contains("fechultremesa") && row["fechultremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechultremesa"].ToString()))
            {
                contrato.FechaRemesa = DateTime.Parse(row["fechultremesa"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("estado") && row["estado"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["estado"].ToString()))
            {
                contrato.Estado = EnumMapper.DecodeEnumEstadoParteDes(EnumMapper.CodeEnumEstadoParte(row["estado"].ToString().Trim()));
            }
            if (row.Table.Columns.Contains("remesa") && row["remesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["remesa"].ToString()))
            {
                contrato.CodigoRemesa = row["remesa"].ToString().Trim();
            }
            if (row.Table.Columns.Contains("formatoremesa") && row["formatoremesa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["formatoremesa"].ToString()))
            {
                // formatoremesa is stored here as its raw trimmed code, not as the display text
                // the snapshot mapper produces.
                contrato.FormatoRemesa = (row["formatoremesa"].ToString().Trim());
            }
            if (row["cif"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cif"].ToString().Trim()))
            {
                if (row["cif"].ToString().Length == 10)
                {
                    contrato.CIFEmpresa.Letra = string.IsNullOrWhiteSpace(row["cif"].ToString()[0].ToString()) ? (char?)null : row["cif"].ToString()[0];
                    contrato.CIFEmpresa.Numero = row["cif"].ToString().Substring(1, 8);
                    contrato.CIFEmpresa.DigitoControl = string.IsNullOrWhiteSpace(row["cif"].ToString()[9].ToString()) ? (char?)null : row["cif"].ToString()[9];
                }
                else if (row["cif"].ToString().Length == 9)
                {
                    int numeric;
                    // In this mapper's nine-character case, a leading non-digit is always read as
                    // a letter plus an eight-character number with no control, whatever the last
                    // character is. "X1234567L" therefore gives Numero "1234567L", where the other
                    // mappers give "1234567" and control 'L'.
                    if (int.TryParse(row["cif"].ToString()[0].ToString(), out numeric))
                    {
                        contrato.CIFEmpresa.Letra = null;
                        contrato.CIFEmpresa.Numero = row["cif"].ToString().Substring(0, 8);
                        contrato.CIFEmpresa.DigitoControl = row["cif"].ToString()[8];
                    }
                    else
                    {
                        contrato.CIFEmpresa.Letra = row["cif"].ToString()[0];
                        contrato.CIFEmpresa.Numero = row["cif"].ToString().Substring(1, 8);
                        contrato.CIFEmpresa.DigitoControl = null;
                    }
                }
            }
            if (row["plantilla"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["plantilla"].ToString().Trim()))
            {
                contrato.Plantilla = (Convert.ToInt32(row["plantilla"].ToString().Trim()));
            }
            if (row.Table.Columns.Contains("cccnaf") && row["cccnaf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cccnaf"].ToString()))
            {
                // Eleven characters go into CccCentro and twelve into NaffCentro, and the key
                // takes whichever was set. Unlike the snapshot mapper, the other identifier is not
                // cleared.
                if (row["cccnaf"].ToString().Length == 11)
                {
                    contrato.CccCentro = CCC.StringToCCC(row["cccnaf"].ToString().Trim());
                    contrato.ClaveRelacion.Ccc = contrato.CccCentro;
                }
                else if (row["cccnaf"].ToString().Length == 12)
                {
                    contrato.NaffCentro.Provincia = Convert.ToInt32(row["cccnaf"].ToString().Trim().Substring(0, 2));
                    contrato.NaffCentro.Secuencia = Convert.ToInt32(row["cccnaf"].ToString().Trim().Substring(2, 8));
                    contrato.NaffCentro.DigitoControl = Convert.ToInt32(row["cccnaf"].ToString().Trim().Substring(10, 2));
                    contrato.ClaveRelacion.Naff = contrato.NaffCentro;
                }
            }
            if (row["provincia"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["provincia"].ToString().Trim()))
            {
                contrato.ProvinciaCentro.Codigo = row["provincia"].ToString().Trim();
            }
            if (row["municipio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["municipio"].ToString().Trim()))
            {
                contrato.MunicipioCentro.Codigo = row["municipio"].ToString().Trim();
            }
            if (row["descnae"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["descnae"].ToString().Trim()))
            {
                contrato.DesCNAE = row["descnae"].ToString().Trim();
            }
            if (row["cnae"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cnae"].ToString().Trim()))
            {
                contrato.CodigoCNAE.Codigo = row["cnae"].ToString().Trim();
            }
            if (row.Table.Columns.Contains("mes") && row["mes"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["mes"].ToString()))
            {
                contrato.Mes = (Convert.ToInt32(row["mes"].ToString().Trim()));
            }
            if (row.Table.Columns.Contains("anio") && row["anio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["anio"].ToString()))
            {
                contrato.Anio = (Convert.ToInt32(row["anio"].ToString().Trim()));
            }
            if (row.Table.Columns.Contains("codpartesb") && row["codpartesb"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codpartesb"].ToString().Trim()))
            {
                contrato.ClaveRelacion.CodParteSB = Convert.ToInt32(row["codpartesb"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("razonsocial") && row["razonsocial"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["razonsocial"].ToString().Trim()))
            {
                contrato.RazonSocial = row["razonsocial"].ToString().Trim();
            }
            if (row["nombrefirma"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nombrefirma"].ToString().Trim()))
            {
                contrato.NombreCompleto = row["nombrefirma"].ToString().Trim();
            }
            if (row["cargo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cargo"].ToString().Trim()))
            {
                contrato.EnCalidad = row["cargo"].ToString().Trim();
            }
            if (row["lugar"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["lugar"].ToString().Trim()))
            {
                contrato.LugarExpedicion = row["lugar"].ToString().Trim();
            }
            if (row["fechemision"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechemision"].ToString().Trim()))
            {
                contrato.FechaExpedicion = DateTime.Parse(row["fechemision"].ToString().Trim());
            }
            // Only DBNull is excluded here. A whitespace-only mutua is trimmed and stored as an
            // empty Codigo.
            if (row.Table.Columns.Contains("mutua") && row["mutua"] != DBNull.Value)
            {
                contrato.Mutua.Codigo = row["mutua"].ToString().Trim();
            }
            
            return contrato;
        }

        /// <summary>
        /// Metodo para crear un trabajador relacion desde un datarow
        /// </summary>
        internal static TrabajadorSB MapFromDataRowToTrabajadorSB(DataRow row)
        {
            // Builds one worker of a relation. codtrabsb, nombre, tipoipf and claveipf are
            // optional, and every other column read here must exist in the table.
            TrabajadorSB contrato = new TrabajadorSB();

            if (row.Table.Columns.Contains("codtrabsb") && row["codtrabsb"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codtrabsb"].ToString().Trim()))
            {
                contrato.CodTrabSB = Convert.ToInt32(row["codtrabsb"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("nombre") && row["nombre"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nombre"].ToString().Trim()))
            {
                // nombre is stored whole as NombreCompleto. Unlike the accident snapshot mapper,
                // no surnames are appended.
                contrato.NombreCompleto = row["nombre"].ToString().Trim();
            }
            if (row.Table.Columns.Contains("tipoipf") && row["tipoipf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["tipoipf"].ToString().Trim()))
            {
                contrato.IPF.TipoIPF = Convert.ToInt32(row["tipoipf"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("claveipf") && row["claveipf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["claveipf"].ToString().Trim()))
            {
                contrato.IPF.ClaveIPF = row["claveipf"].ToString().Trim();
            }
            if (row["sexo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["sexo"].ToString().Trim()))
            {
                contrato.Sexo = row["sexo"].ToString().Trim();
            }
            if (row["naf"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["naf"].ToString().Trim()))
            {
                // The naf text gets the same zero-padding and 2, 8 and 2 digit split as in the
                // worker mapper.
                string naf = row["naf"].ToString().Trim().PadLeft(12, '0');
                contrato.Naff.Provincia = Convert.ToInt32(naf.Substring(0, 2));
                contrato.Naff.Secuencia = Convert.ToInt32(naf.Substring(2, 8));
                contrato.Naff.DigitoControl = Convert.ToInt32(naf.Substring(10, 2));
            }
            if (row["fechacte"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechacte"].ToString().Trim()))
            {
                contrato.FechaAccidente = DateTime.Parse(row["fechacte"].ToString().Trim());
            }
            if (row["contrato"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["contrato"].ToString().Trim()))
            {
                contrato.Contrato = row["contrato"].ToString().Trim();
            }
            if (row["partecuerpo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["partecuerpo"].ToString().Trim()))
            {
                contrato.ParteCuerpo.Codigo = row["partecuerpo"].ToString().Trim();
            }
            if (row["formalesion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["formalesion"].ToString().Trim()))
            {
                contrato.FormaLesion.Codigo = row["formalesion"].ToString().Trim();
            }
            if (row["codlesion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codlesion"].ToString().Trim()))
            {
                contrato.Lesion.Codigo = row["codlesion"].ToString().Trim();
            }

            // The entry is marked Inalterado after all its fields are filled.
            contrato.EstadoLogico = EstadoLogico.Inalterado;
            
            return contrato;
        }

        /// <summary>
        /// Metodo para crear un parametro detalle desde un datarow
        /// </summary>
        internal static ParametrosDetail MapFromDataRowToParametros(DataRow row)
        {
            // Builds the configuration parameters from one row, with every column required. Two
            // columns become enum values through EnumMapper, and three identifier columns are
            // split with the 9 and 10 character rules used for company identifiers. EstadoLogico
            // is not assigned here.
            ParametrosDetail contrato = new ParametrosDetail();

            if (row["maxbasereg"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["maxbasereg"].ToString().Trim()))
            {
                contrato.LimiteMensual = (Convert.ToDouble(row["maxbasereg"].ToString().Trim()));
            }
            if (row["mutua"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["mutua"].ToString().Trim()))
            {
                contrato.Mutua.Codigo = row["mutua"].ToString().Trim();
            }
            if (row["cat365"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["cat365"].ToString().Trim()))
            {
                // The trimmed cat365 text goes through EnumMapper.CodeEnumPresentacion, and
                // tipoempresa goes through CodeEnumTiposRepresentante below. Only their results
                // are stored.
                contrato.TipoPresentacion = EnumMapper.CodeEnumPresentacion(row["cat365"].ToString().Trim());
            }
            if (row["tipoempresa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["tipoempresa"].ToString().Trim()))
            {
                contrato.TipoRepresentacion = EnumMapper.CodeEnumTiposRepresentante(row["tipoempresa"].ToString().Trim());
            }
            if (row["tipoipfempresa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["tipoipfempresa"].ToString().Trim()))
            {
                // The tipoipf* columns are kept as plain text, while the matching claveipf*
                // columns are split into letter, number and control.
                contrato.TipoEmpresaCAT365 = row["tipoipfempresa"].ToString().Trim();
            }
            if (row["claveipfempresa"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["claveipfempresa"].ToString().Trim()))
            {
                // The ten and nine character rules are the same as for the company identifier. For
                // example, "B12345678" gives letter 'B', number "12345678" and no control. Other
                // lengths leave DocuEmpresaCAT365 unchanged.
                if (row["claveipfempresa"].ToString().Length == 10)
                {
                    contrato.DocuEmpresaCAT365.Letra = string.IsNullOrWhiteSpace(row["claveipfempresa"].ToString()[0].ToString()) ? (char?)null : row["claveipfempresa"].ToString()[0];
                    contrato.DocuEmpresaCAT365.Numero = row["claveipfempresa"].ToString().Substring(1, 8);
                    contrato.DocuEmpresaCAT365.DigitoControl = string.IsNullOrWhiteSpace(row["claveipfempresa"].ToString()[9].ToString()) ? (char?)null : row["claveipfempresa"].ToString()[9];
                }
                else if (row["claveipfempresa"].ToString().Length == 9)
                {
                    int numeric;
                    if (int.TryParse(row["claveipfempresa"].ToString()[0].ToString(), out numeric))
                    {
                        contrato.DocuEmpresaCAT365.Letra = null;
                        contrato.DocuEmpresaCAT365.Numero = row["claveipfempresa"].ToString().Substring(0, 8);
                        contrato.DocuEmpresaCAT365.DigitoControl = row["claveipfempresa"].ToString()[8];
                    }
                    else
                    {
                        contrato.DocuEmpresaCAT365.Letra = row["claveipfempresa"].ToString()[0];
                        if (int.TryParse(row["claveipfempresa"].ToString()[8].ToString(), out numeric))
                        {
                            contrato.DocuEmpresaCAT365.Numero = row["claveipfempresa"].ToString().Substring(1, 8);
                            contrato.DocuEmpresaCAT365.DigitoControl = null;
                        }
                        else
                        {
                            contrato.DocuEmpresaCAT365.Numero = row["claveipfempresa"].ToString().Substring(1, 7);
                            contrato.DocuEmpresaCAT365.DigitoControl = row["claveipfempresa"].ToString()[8];
                        }
                    }
                }
            }
            if (row["tipoipfcat365"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["tipoipfcat365"].ToString().Trim()))
            {
                contrato.TipoPersonaCAT365 = row["tipoipfcat365"].ToString().Trim();
            }
            // The person identifier follows the same split rules into DocuPersonaCAT365.
            if (row["claveipfcat365"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["claveipfcat365"].ToString().Trim()))
            {
                if (row["claveipfcat365"].ToString().Length == 10)
                {
                    contrato.DocuPersonaCAT365.Letra = string.IsNullOrWhiteSpace(row["claveipfcat365"].ToString()[0].ToString()) ? (char?)null : row["claveipfcat365"].ToString()[0];
                    contrato.DocuPersonaCAT365.Numero = row["claveipfcat365"].ToString().Substring(1, 8);
                    contrato.DocuPersonaCAT365.DigitoControl = string.IsNullOrWhiteSpace(row["claveipfcat365"].ToString()[9].ToString()) ? (char?)null : row["claveipfcat365"].ToString()[9];
                }
                else if (row["claveipfcat365"].ToString().Length == 9)
                {
                    int numeric;
                    if (int.TryParse(row["claveipfcat365"].ToString()[0].ToString(), out numeric))
                    {
                        contrato.DocuPersonaCAT365.Letra = null;
                        contrato.DocuPersonaCAT365.Numero = row["claveipfcat365"].ToString().Substring(0, 8);
                        contrato.DocuPersonaCAT365.DigitoControl = row["claveipfcat365"].ToString()[8];
                    }
                    else
                    {
                        contrato.DocuPersonaCAT365.Letra = row["claveipfcat365"].ToString()[0];
                        if (int.TryParse(row["claveipfcat365"].ToString()[8].ToString(), out numeric))
                        {
                            contrato.DocuPersonaCAT365.Numero = row["claveipfcat365"].ToString().Substring(1, 8);
                            contrato.DocuPersonaCAT365.DigitoControl = null;
                        }
                        else
                        {
                            contrato.DocuPersonaCAT365.Numero = row["claveipfcat365"].ToString().Substring(1, 7);
                            contrato.DocuPersonaCAT365.DigitoControl = row["claveipfcat365"].ToString()[8];
                        }
                    }
                }
            }
            if (row["tipoipfmutua"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["tipoipfmutua"].ToString().Trim()))
            {
                contrato.TipoMutuaCAT365 = row["tipoipfmutua"].ToString().Trim();
            }
            // The mutua identifier follows the same split rules into DocuMutuaCAT365.
            if (row["claveipfmutua"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["claveipfmutua"].ToString().Trim()))
            {
                if (row["claveipfmutua"].ToString().Length == 10)
                {
                    contrato.DocuMutuaCAT365.Letra = string.IsNullOrWhiteSpace(row["claveipfmutua"].ToString()[0].ToString()) ? (char?)null : row["claveipfmutua"].ToString()[0];
                    contrato.DocuMutuaCAT365.Numero = row["claveipfmutua"].ToString().Substring(1, 8);
                    contrato.DocuMutuaCAT365.DigitoControl = string.IsNullOrWhiteSpace(row["claveipfmutua"].ToString()[9].ToString()) ? (char?)null : row["claveipfmutua"].ToString()[9];
                }
                else if (row["claveipfmutua"].ToString().Length == 9)
                {
                    int numeric;
                    if (int.TryParse(row["claveipfmutua"].ToString()[0].ToString(), out numeric))
                    {
                        contrato.DocuMutuaCAT365.Letra = null;
                        contrato.DocuMutuaCAT365.Numero = row["claveipfmutua"].ToString().Substring(0, 8);
                        contrato.DocuMutuaCAT365.DigitoControl = row["claveipfmutua"].ToString()[8];
                    }
                    else
                    {
                        contrato.DocuMutuaCAT365.Letra = row["claveipfmutua"].ToString()[0];
                        if (int.TryParse(row["claveipfmutua"].ToString()[8].ToString(), out numeric))
                        {
                            contrato.DocuMutuaCAT365.Numero = row["claveipfmutua"].ToString().Substring(1, 8);
                            contrato.DocuMutuaCAT365.DigitoControl = null;
                        }
                        else
                        {
                            contrato.DocuMutuaCAT365.Numero = row["claveipfmutua"].ToString().Substring(1, 7);
                            contrato.DocuMutuaCAT365.DigitoControl = row["claveipfmutua"].ToString()[8];
                        }
                    }
                }
            }
            
            return contrato;
        }

        /// <summary>
        /// Metodo para crear un codigo-descricpion desde un datarow
        /// </summary>
        internal static CodigoDescripcionDetail MapFromDataRowToCodigoDescripcionDetail(DataRow row)
        {
            // Builds a code and description entry, with every column guarded. A table holding only
            // codigo and descripcion maps without error, and the three dates keep their initial
            // values.
            CodigoDescripcionDetail contrato = new CodigoDescripcionDetail();

            if (row.Table.Columns.Contains("descripcion") && row["descripcion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["descripcion"].ToString().Trim()))
            {
                contrato.Descripcion = (row["descripcion"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("codigo") && row["codigo"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codigo"].ToString().Trim()))
            {
                contrato.Codigo = (row["codigo"].ToString().Trim());
            }
            // fechadesde, fechahasta and fechacreacion are each parsed with DateTime.Parse. One
            // unparsable date aborts the whole row.
            if (row.Table.Columns.Contains("fechadesde") && row.Table.Columns.Contains("fechadesde") && row["fechadesde"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechadesde"].ToString()))
            {
                contrato.FechaDesde = DateTime.Parse(row["fechadesde"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("fechahasta") && row.Table.Columns.Contains("fechahasta") && row["fechahasta"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechahasta"].ToString()))
            {
                contrato.FechaHasta = DateTime.Parse(row["fechahasta"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("fechacreacion") && row.Table.Columns.Contains("fechacreacion") && row["fechacreacion"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["fechacreacion"].ToString()))
            {
                contrato.FechaCreacion = DateTime.Parse(row["fechacreacion"].ToString().Trim());
            }
            
            return contrato;
        }

        /// <summary>
        /// Metodo para crear una empresa snapshot desde un datarow
        /// </summary>
        internal static EmpresasSnapshot MapFromDataRowToEmpresasSnapshot(DataRow row)
        {
            // Builds a lighter company entry with the CCC, identifier, name and address. Every
            // column is guarded. The identifier comes only from nif; there is no cif fallback
            // here.
            EmpresasSnapshot contrato = new EmpresasSnapshot();

            if (row.Table.Columns.Contains("ccc") && row["ccc"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["ccc"].ToString().Trim()))
            {
                contrato.Ccc = (CCC.StringToCCC(row["ccc"].ToString().Trim()));
            }
            if (row.Table.Columns.Contains("nif") && row["nif"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["nif"].ToString().Trim()))
            {
                if (row["nif"].ToString().Length == 10)
                {
                    // The nif split matches the company detail mapper: 10 characters use both ends
                    // as letter and control, and 9 characters use the leading-digit or
                    // leading-letter rules.
                    contrato.Cif.Letra = string.IsNullOrWhiteSpace(row["nif"].ToString()[0].ToString()) ? (char?)null : row["nif"].ToString()[0];
                    contrato.Cif.Numero = row["nif"].ToString().Substring(1, 8);
                    contrato.Cif.DigitoControl = string.IsNullOrWhiteSpace(row["nif"].ToString()[9].ToString()) ? (char?)null : row["nif"].ToString()[9];
                }
                else if (row["nif"].ToString().Length == 9)
                {
                    int numeric;
                    if (int.TryParse(row["nif"].ToString()[0].ToString(), out numeric))
                    {
                        contrato.Cif.Letra = null;
                        contrato.Cif.Numero = row["nif"].ToString().Substring(0, 8);
                        contrato.Cif.DigitoControl = row["nif"].ToString()[8];
                    }
                    else
                    {
                        contrato.Cif.Letra = row["nif"].ToString()[0];
                        if (int.TryParse(row["nif"].ToString()[8].ToString(), out numeric))
                        {
                            contrato.Cif.Numero = row["nif"].ToString().Substring(1, 8);
                            contrato.Cif.DigitoControl = null;
                        }
                        else
                        {
                            contrato.Cif.Numero = row["nif"].ToString().Substring(1, 7);
                            contrato.Cif.DigitoControl = row["nif"].ToString()[8];
                        }
                    }
                }
            }
            if (row.Table.Columns.Contains("razonsocial") && row["razonsocial"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["razonsocial"].ToString().Trim()))
            {
                contrato.RazonSocial = (row["razonsocial"].ToString().Trim());
            }
            if (row.Table.Columns.Contains("domicilio") && row["domicilio"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["domicilio"].ToString().Trim()))
            {
                contrato.Domicilio = (row["domicilio"].ToString().Trim());
            }
            
            //Propiedades del 'entityBase'
            contrato.EstadoLogico = EstadoLogico.Inalterado;

            return contrato;
        }

        /// <summary>
        /// Metodo para crear un contrato seguridad desde un datarow
        /// </summary>
        internal static SeguridadSnapshot MapFromDataRowToSeguridadSnapshot(DataRow row)
        {
            // Builds a user's permission record. All six columns are required and read without
            // DBNull checks. Convert.ToString turns DBNull into an empty string, but
            // Convert.ToInt32 on DBNull throws InvalidCastException, so a null permission column
            // aborts the mapping.
            SeguridadSnapshot contrato = new SeguridadSnapshot();

            contrato.Usuario = Convert.ToString(row["usuario"]).Trim();
            contrato.Nombre = Convert.ToString(row["nombre"]).Trim();
            // Each permission flag is true when the stored number is 0 and false for any other
            // value: admu 0 gives Administracion true, and admu 1 or 2 gives false. borr, confp
            // and gest are read the same way.
            contrato.Administracion = (Convert.ToInt32(row["admu"]) != 0) ? false : true;
            contrato.Borrado = (Convert.ToInt32(row["borr"]) != 0) ? false : true;
            contrato.Configuracion = (Convert.ToInt32(row["confp"]) != 0) ? false : true;
            contrato.Gestion = (Convert.ToInt32(row["gest"]) != 0) ? false : true;

            //Propiedades del 'entityBase'
            contrato.EstadoLogico = EstadoLogico.Inalterado;

            return contrato;
        }

        /// <summary>
        /// Returns the report key of a row. It uses codpartesb when that column exists and is
        /// non-blank, otherwise codparte, and -1 when neither gives a value. codparte is read
        /// without Columns.Contains, so a row whose codpartesb is absent or blank must have a
        /// codparte column. Examples: codpartesb " 42 " gives 42; a blank codpartesb with codparte
        /// "7" gives 7; DBNull in both gives -1.
        /// </summary>
        internal static long MapFromRowToLong(DataRow row)
        {
            if (row.Table.Columns.Contains("codpartesb") && row["codpartesb"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codpartesb"].ToString().Trim()))
            {
                return Convert.ToInt64(row["codpartesb"].ToString().Trim());
            }
            else if (row["codparte"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["codparte"].ToString().Trim()))
            {
                return Convert.ToInt64(row["codparte"].ToString().Trim());
            }
            else
            {
                // -1 marks a row with no usable key. A stored value of "-1" would come back the
                // same way.
                return -1;
            }
        }

        /// <summary>
        /// Every mapper in this class has this signature: it takes a DataRow and returns the mapped
        /// value. Any of them can therefore be passed as a method group to the list helpers above.
        /// Outside the class the type is named ContractsMapper.DataRowMapper&lt;T&gt;.
        /// </summary>
        internal delegate T DataRowMapper<T>(DataRow row);
    }
}
