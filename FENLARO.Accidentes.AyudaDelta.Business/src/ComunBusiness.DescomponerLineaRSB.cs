/*
 * Turns tab-separated text lines from a remittance into entity objects, and classifies DataRow
 * rows as header or blank rows. DescomponerLineaSB builds a new RelacionSBDetail from a company
 * line. DescomponerLineaTrab builds a TrabajadorSB from a worker line. DescomponerLineaFirma
 * writes signer fields into a RelacionSBDetail passed in by the caller. When esCAT365 is true,
 * each parser first drops the leading column, so the same field indexes work for both layouts. The
 * Es* methods compare fixed cells with literal header texts, or check whether cells are empty.
 */
using System;
using System.Linq;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities;
using System.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;

using FENLARO.Comun.Delta.Fachada.MensajesUsuario;

namespace FENLARO.Accidentes.AyudaDelta.Business
{ 
    public partial class ComunBusiness
    {
        #region DESCOMPONER

          #region RelacionSB
        /// <summary>
        /// Reads fields 1 to 12 by position, so the line needs at least 13 tab-separated fields
        /// after any CAT365 skip. An empty field leaves its property at the default set by the
        /// constructor.
        /// </summary>
        private RelacionSBDetail DescomponerLineaSB(string linea, bool esCAT365)
        {
            RelacionSBDetail result = new RelacionSBDetail();
            string[] campos = linea.Split('\t');
            if (esCAT365)
            {
                // Dropping the first column shifts every later field down by one, so the CAT365
                // layout lines up with the plain layout. FormatoRemesa records which layout was
                // read: "2" for CAT365, "1" otherwise.
                campos = campos.Skip(1).ToArray();
                result.FormatoRemesa = "2";
            }
            else
                result.FormatoRemesa = "1";

            if (!string.IsNullOrEmpty(campos[1]))
                result.Mes = int.Parse(campos[1].ToString());
            if (!string.IsNullOrEmpty(campos[2]))
                result.Anio = int.Parse(campos[2].ToString());
            // Only the first three characters become the mutual code, so the field must be at
            // least three characters long.
            if (!string.IsNullOrEmpty(campos[3]))
                result.Mutua.Codigo = (campos[3]).Substring(0, 3);
            if (!string.IsNullOrEmpty(campos[4]))
                result.RazonSocial = campos[4].ToString();
            if (!string.IsNullOrEmpty(campos[5]))
            {
                // n only receives the TryParse output; what matters is whether the character is a
                // digit. For "A12345678", Letra is 'A', DigitoControl is null because '8' is a
                // digit, and Numero is "12345678", which keeps every digit in order.
                int n;
                result.CIFEmpresa = new CIF()
                {
                    Letra = (!string.IsNullOrEmpty(campos[5].ToString().Substring(0, 1)) && (!int.TryParse(campos[5].ToString().Substring(0, 1), out n)) ? char.Parse(campos[5].ToString().Substring(0, 1)) : (char?)null),
                    
                    DigitoControl =  (!string.IsNullOrEmpty(campos[5].ToString().Substring(campos[5].Length-1, 1)) && (!int.TryParse(campos[5].ToString().Substring(campos[5].Length-1, 1), out n)) ? char.Parse(campos[5].ToString().Substring(campos[5].Length-1, 1)) : (char?)null),
                    Numero = new string((campos[5].ToString()).Where(c => char.IsDigit(c)).ToArray())
                };
            }
            if (!string.IsNullOrEmpty(campos[6]))
            {
                // Expects an 11-character code split 2/7/2. For example, "28123456712" gives
                // Provincia 28, Secuencia 1234567 and Control 12. A shorter or non-numeric value
                // throws.
                result.CccCentro = new FENLARO.Accidentes.AyudaDelta.Entities.Comunes.CCC()
                {
                    Provincia = int.Parse((campos[6]).Substring(0, 2)),
                    Secuencia = int.Parse((campos[6]).Substring(2, 7)),
                    Control = int.Parse((campos[6]).Substring(9, 2)),

                };
            }
            // The affiliation number is split 2/8/2 over 12 characters. "281234567801" gives
            // Provincia 28, Secuencia 12345678 and DigitoControl 1, because int.Parse of "01"
            // drops the leading zero.
            if (!string.IsNullOrEmpty(campos[7]))
                result.NaffCentro = new FENLARO.Accidentes.AyudaDelta.Entities.Comunes.NAFSS()
                {
                    Provincia = int.Parse((campos[7]).Substring(0, 2)),
                    Secuencia = int.Parse((campos[7]).Substring(2, 8)),
                    DigitoControl = int.Parse((campos[7]).Substring(10, 2)),
                };

            if (!string.IsNullOrEmpty(campos[8]))
                result.ProvinciaCentro.Codigo = campos[8].ToString();
            if (!string.IsNullOrEmpty(campos[9]))
                result.MunicipioCentro.Codigo = campos[9].ToString();
            if (!string.IsNullOrEmpty(campos[10]))
                result.DesCNAE = campos[10].ToString();
            if (!string.IsNullOrEmpty(campos[11]))
                result.CodigoCNAE.Codigo = campos[11].ToString();
            // Plantilla goes through Int32.Parse, so a non-numeric headcount throws rather than
            // being skipped.
            if (!string.IsNullOrEmpty(campos[12]))
                result.Plantilla = Int32.Parse(campos[12]);
            return result;
        }

        /// <summary>
        /// Field 0 here is the worker's name, unlike the company line, where field 0 is not read.
        /// The line needs at least nine fields after any CAT365 skip.
        /// </summary>
        private TrabajadorSB DescomponerLineaTrab(string linea, bool esCAT365)
        {
            string[] parte = linea.Split('\t');
            TrabajadorSB result = new TrabajadorSB();
            if (esCAT365)
                parte = parte.Skip(1).ToArray();
            if (!string.IsNullOrEmpty(parte[0]))
                result.NombreCompleto = parte[0].ToString();
            if (!string.IsNullOrEmpty(parte[1]))
            {
                // Any non-empty value other than "H" is stored as "M", so unexpected codes are not
                // rejected.
                if (parte[1].ToString() == "H")
                    result.Sexo = "H";
                else
                    result.Sexo = "M";
            }
            if (!string.IsNullOrEmpty(parte[2]))
                result.Naff = new NAFSS()
                {
                    Provincia = int.Parse(parte[2].Substring(0, 2)),
                    Secuencia = int.Parse(parte[2].Substring(2, 8)),
                    DigitoControl = int.Parse(parte[2].Substring(10, 2)),
                };
            if (!string.IsNullOrEmpty(parte[3]))
            {
                // The first character is parsed as the numeric IPF type, and the rest of the field
                // is the key. For "1X9", TipoIPF is 1 and ClaveIPF is "X9".
                result.IPF = new IPF()
                {
                    TipoIPF = int.Parse(parte[3].Substring(0, 1)),
                    ClaveIPF = parte[3].Substring(1, parte[3].Length - 1)
                };
            }
            if (!string.IsNullOrEmpty(parte[4]))
            {
                // Any non-empty value other than "I" becomes "T", with the same fallback rule as
                // the sex field.
                if (parte[4].ToString() == "I")
                    result.Contrato = "I";
                else
                    result.Contrato = "T";
            }
            // The date is read as DDMMYYYY: characters 4 to 7 are the year, 2 to 3 the month and 0
            // to 1 the day. An invalid value throws here, because this parser has no catch.
            if (!string.IsNullOrEmpty(parte[5]))
                result.FechaAccidente = new DateTime(int.Parse(parte[5].Substring(4, 4)), int.Parse(parte[5].Substring(2, 2)), int.Parse(parte[5].Substring(0, 2)));
            if (!string.IsNullOrEmpty(parte[6]))
                result.FormaLesion.Codigo = parte[6].ToString();
            if (!string.IsNullOrEmpty(parte[7]))
                result.ParteCuerpo.Codigo = parte[7].ToString();
            if (!string.IsNullOrEmpty(parte[8]))
                result.Lesion.Codigo = parte[8].ToString();

            return result;
        }

        /// <summary>
        /// Updates the caller's object in place and returns that same instance, so the caller can
        /// use either reference.
        /// </summary>
        private RelacionSBDetail DescomponerLineaFirma(string linea, bool esCAT365, RelacionSBDetail parte)
        {
            string[] result = linea.Split('\t');
            if (esCAT365)
                result = result.Skip(1).ToArray();
            if (!string.IsNullOrEmpty(result[0]))
                parte.NombreCompleto = result[0].ToString();
            if (!string.IsNullOrEmpty(result[1]))
                parte.EnCalidad = result[1].ToString();
            if (!string.IsNullOrEmpty(result[2]))
                parte.LugarExpedicion = result[2].ToString();
            // Only the signature date is guarded. If the text is malformed or the date is
            // impossible, FechaExpedicion keeps its earlier value and the fields already set are
            // returned.
            try
            {
                if (!string.IsNullOrEmpty(result[3]))
                    parte.FechaExpedicion = new DateTime(int.Parse(result[3].Substring(4, 4)), int.Parse(result[3].Substring(2, 2)), int.Parse(result[3].Substring(0, 2)));
            }
            catch (Exception)
            {
                return parte;
            }
            return parte;
        }
          #endregion
        #endregion

        #region EsCabeceraRSB

        private bool EsCabeceraRSB(DataRow row)
        {
            // A row counts as the company header only when column 0 reads "Mes" and column 7 reads
            // "CCC". The null and empty checks are there so that a DBNull cell fails the test.
            if ( row[0] != System.DBNull.Value && !String.IsNullOrEmpty(row[0].ToString()) && row[0].ToString() == "Mes"
                &&
                row[7] != System.DBNull.Value && !String.IsNullOrEmpty(row[7].ToString()) && row[7].ToString() == "CCC")
                return true;
            else
                return false;
        }
        #endregion

        #region EsLineaBlancoPAT
        private bool EsLineaBlancoPAT(DataRow row)
        {
            // Only column 67 is examined, so a row with any text in that column is treated as not
            // blank, whatever the other cells hold.
            if (row[67] != System.DBNull.Value && !String.IsNullOrEmpty(row[67].ToString()))
                return false;
            else
                return true;
        }
        #endregion


        #region EsCabeceraTrabajador

        private bool EsCabeceraTrabajador(DataRow row)
        {
            // Detects the worker header by "Nombre" in column 0 and "Sexo" in column 1, which
            // matches the order of the first two fields read by DescomponerLineaTrab.
            if (row[0] != System.DBNull.Value && !String.IsNullOrEmpty(row[0].ToString()) && row[0].ToString() == "Nombre"
                &&
                row[1] != System.DBNull.Value && !String.IsNullOrEmpty(row[1].ToString()) && row[1].ToString() == "Sexo")
                return true;
            else
                return false;
        }
        #endregion

        #region EsCabeceraPAT
        /// <summary>
        /// Método para comprobar si la cabecera del PAT es correcta
        /// </summary>
        /// <param name="row">Datos de la cabecera del PAT</param>
        /// <returns>True si los campos son correctos para la cabecera del PAT. False si no lo son</returns>
        private bool EsCabeceraPAT(DataRow row)
        {
            // Unlike the other header checks, this one looks at columns 2 and 3 for "Nombre" and
            // "NAF".
            if (row[2] != System.DBNull.Value && !String.IsNullOrEmpty(row[2].ToString()) && row[2].ToString() == "Nombre"
                &&
                row[3] != System.DBNull.Value && !String.IsNullOrEmpty(row[3].ToString()) && row[3].ToString() == "NAF")
                return true;
            else
                return false;
        }
        #endregion

        #region EsLineaBlancoRSB

        /// <summary>
        /// Returns true only when every one of columns 0 to 8 is DBNull or empty. Each nested if
        /// stops at the first cell with content, and execution then falls through to false.
        /// </summary>
        private bool EsLineaBlancoRSB(DataRow row)
        {
            if (row[0] == System.DBNull.Value || String.IsNullOrEmpty(row[0].ToString()))
            {
                if (row[1] == System.DBNull.Value || String.IsNullOrEmpty(row[1].ToString()))
                {
                    if (row[2] == System.DBNull.Value || String.IsNullOrEmpty(row[2].ToString()))
                    {
                        if (row[3] == System.DBNull.Value || String.IsNullOrEmpty(row[3].ToString()))
                        {
                            if (row[4] == System.DBNull.Value || String.IsNullOrEmpty(row[4].ToString()))
                            {
                                if (row[5] == System.DBNull.Value || String.IsNullOrEmpty(row[5].ToString()))
                                {
                                    if (row[6] == System.DBNull.Value || String.IsNullOrEmpty(row[6].ToString()))
                                    {
                                        if (row[7] == System.DBNull.Value || String.IsNullOrEmpty(row[7].ToString()))
                                        {
                                            if (row[8] == System.DBNull.Value || String.IsNullOrEmpty(row[8].ToString()))
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        #endregion
    }
}
