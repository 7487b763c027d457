/*
 * Turns positional DataTable rows into RelacionSBDetail and TrabajadorSB entities, and checks
 * whether an accident report passes validation. Both parsers read cells by fixed index and skip
 * any cell that is DBNull or empty. The rest is converted with int.Parse, DateTime.Parse or
 * fixed-width Substring splits, so a malformed value surfaces as the parser's own exception, not
 * as a returned error. ComprobarUnicidad_ParteAccidente copies the identifying fields of a report
 * into a new ParteAccidenteDetail and hands it to parteBusiness.ValidarParte. The three methods
 * share no state of their own.
 */
using System;
using System.Linq;
using FENLARO.Comun.Exceptions.Business;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using System.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Comun.Exceptions;


namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public partial class ComunBusiness
    {

        #region Métodos Privados

        /// <summary>
        /// Columns 0 to 18 are read by position in the order of the assignments below, so a row
        /// with fewer columns throws when the missing index is reached. A cell left empty keeps the
        /// property at whatever a new RelacionSBDetail holds.
        /// </summary>
        private RelacionSBDetail DescomponerLineaCSV_SinBaja(DataRow row)
        {
            RelacionSBDetail relacionSB = new RelacionSBDetail();
            if (row[0] != System.DBNull.Value && row[0].ToString() != "")
                relacionSB.Mes = int.Parse(row[0].ToString());
            if (row[1] != System.DBNull.Value && row[1].ToString() != "")
                relacionSB.Anio = int.Parse(row[1].ToString());
            if (row[2] != System.DBNull.Value && row[2].ToString() != "")
            {
                // Only these three exact labels map to the codes R, P and V. Any other non-empty
                // text, including a difference in case or spacing, sets Estado to an empty string.
                if (row[2].ToString() == "Remesado")
                   relacionSB.Estado = "R";
                else if (row[2].ToString() == "Pte. de Remesar")
                   relacionSB.Estado = "P";
                else if (row[2].ToString() == "Pte. de Validar")
                    relacionSB.Estado = "V";
                else
                    relacionSB.Estado = "";
            }
            if (row[3] != System.DBNull.Value && row[3].ToString() != "")
                relacionSB.FechaRemesa = DateTime.Parse(row[3].ToString());
            if (row[4] != System.DBNull.Value && row[4].ToString() != "")
                relacionSB.CodigoRemesa = row[4].ToString();
            // The CIF is split three ways from the same text. Letra is the first character unless
            // it is a digit, DigitoControl is the last character unless it is a digit, and Numero
            // keeps every digit in the string. For example, A12345678 gives Letra 'A', no
            // DigitoControl because 8 is a digit, and Numero 12345678.
            if (row[5] != System.DBNull.Value && row[5].ToString() != "")
                relacionSB.CIFEmpresa = new CIF
                {
                    Letra = string.IsNullOrEmpty(row[5].ToString().Substring(0, 1)) || Int32.TryParse(row[5].ToString().Substring(0, 1), out int n) ? (char?)null : char.Parse(row[5].ToString().Substring(0, 1)),
                    DigitoControl = string.IsNullOrEmpty(row[5].ToString().Substring(row[5].ToString().Length - 1, 1)) || Int32.TryParse(row[5].ToString().Substring(row[5].ToString().Length - 1, 1), out n) ? (char?)null : char.Parse(row[5].ToString().Substring(row[5].ToString().Length - 1, 1)),
                    Numero = new string(row[5].ToString().Where(c => char.IsDigit(c)).ToArray())
                };
            if (row[6] != System.DBNull.Value && row[6].ToString() != "")
                relacionSB.RazonSocial = row[6].ToString();
            if (row[7] != System.DBNull.Value && row[7].ToString() != "")
            {
                string codigo = row[7].ToString();
                // A 10-character CCC gets one leading zero so it can be cut into 2, 7 and 2
                // characters. For example, 2812345678 becomes 02812345678, giving Provincia 2,
                // Secuencia 8123456 and Control 78. A value shorter than 10 characters makes
                // Substring throw, and any non-digit makes int.Parse throw.
                if (codigo.Length == 10) codigo = codigo.PadLeft(11, '0');
                relacionSB.CccCentro = new CCC
                {
                    Provincia = int.Parse(codigo.Substring(0, 2)),
                    Secuencia = int.Parse(codigo.Substring(2, 7)),
                    Control = int.Parse(codigo.Substring(9, 2))
                };
            }
            if (row[8] != System.DBNull.Value && row[8].ToString() != "")
                relacionSB.Plantilla = int.Parse(row[8].ToString());
            if (row[9] != System.DBNull.Value && row[9].ToString() != "")
            {
                // Dots are stripped first, then an 11-digit NAF is padded to 12 and split into 2,
                // 8 and 2 digits. For example, 28.12345678.90 becomes 281234567890, giving
                // Provincia 28, Secuencia 12345678 and DigitoControl 90.
                string codigo = row[9].ToString().Replace(".", "");
                if (codigo.Length == 11) codigo = codigo.PadLeft(12, '0');
                relacionSB.NaffCentro = new NAFSS();
                relacionSB.NaffCentro.Provincia = int.Parse(codigo.Substring(0, 2));
                relacionSB.NaffCentro.Secuencia = int.Parse(codigo.Substring(2, 8));
                relacionSB.NaffCentro.DigitoControl = int.Parse(codigo.Substring(10, 2));
            }
            if (row[10] != System.DBNull.Value && row[10].ToString() != "")
                relacionSB.ProvinciaCentro.Codigo = row[10].ToString();
            if (row[11] != System.DBNull.Value && row[11].ToString() != "")
                relacionSB.MunicipioCentro.Codigo = row[11].ToString();
            if (row[12] != System.DBNull.Value && row[12].ToString() != "")
                relacionSB.DesCNAE = row[12].ToString();
            if (row[13] != System.DBNull.Value && row[13].ToString() != "")
                relacionSB.CodigoCNAE.Codigo = row[13].ToString();
            if (row[14] != System.DBNull.Value && row[14].ToString() != "")
                relacionSB.NombreCompleto = row[14].ToString();
            if (row[15] != System.DBNull.Value && row[15].ToString() != "")
                relacionSB.EnCalidad = row[15].ToString();
            if (row[16] != System.DBNull.Value && row[16].ToString() != "")
                relacionSB.LugarExpedicion = row[16].ToString();
            if (row[17] != System.DBNull.Value && row[17].ToString() != "")
                relacionSB.FechaExpedicion = DateTime.Parse(row[17].ToString());
            // Mutua codes are left-padded with zeros to three characters, so 5 is stored as 005;
            // longer codes are kept as they are.
            if (row[18] != System.DBNull.Value && row[18].ToString() != "")
                relacionSB.Mutua.Codigo = row[18].ToString().PadLeft(3, '0');

            return relacionSB;
        }

        /// <summary>
        /// Reads columns 0 to 8 by position: NombreCompleto, Sexo, Naff, IPF, Contrato,
        /// FechaAccidente and the three injury codes. As in DescomponerLineaCSV_SinBaja, empty or
        /// DBNull cells are skipped and keep the defaults of the new TrabajadorSB.
        /// </summary>
        private TrabajadorSB DescomponerAccidentadoSB(DataRow row)
        {
            TrabajadorSB trabajador = new TrabajadorSB();

            //Nombre Completo
            if (row[0] != System.DBNull.Value && row[0].ToString() != "")
                trabajador.NombreCompleto = row[0].ToString();

            //Sexo
            if (row[1] != System.DBNull.Value && row[1].ToString() != "")
            {
                // Anything other than exactly H, including a lowercase h, is stored as M.
                if (row[1].ToString() == "H") trabajador.Sexo = "H";
                else trabajador.Sexo = "M";
            }

            //Naf
            if (row[2] != System.DBNull.Value && row[2].ToString() != "")
            {
                // Uses the same NAF layout as NaffCentro in DescomponerLineaCSV_SinBaja: dots
                // removed, 11 digits padded to 12, then split into 2, 8 and 2 digits.
                string naf = row[2].ToString().Replace(".", "");
                if (naf.Length == 11) naf = naf.PadLeft(12, '0');
                trabajador.Naff = new NAFSS();
                trabajador.Naff.Provincia = int.Parse(naf.Substring(0, 2));
                trabajador.Naff.Secuencia = int.Parse(naf.Substring(2, 8));
                trabajador.Naff.DigitoControl = int.Parse(naf.Substring(10, 2));
            }

            //Documento de identificación
            if (row[3] != System.DBNull.Value && row[3].ToString() != "")
            {
                // The first character selects the document type and the second is skipped. Types 1
                // and 6 also drop the last character from ClaveIPF, while type 2 keeps it, so an
                // 11-character value gives an 8-character key for types 1 and 6 and a 9-character
                // key for type 2. Any other leading character leaves IPF unset.
                if (row[3].ToString().Substring(0, 1) == "1")  // Documentos de identificación estándares
                {
                    // Obtenemos el código del IPF
                    if (row[3].ToString().Length == 12)
                    {
                        // Retorno: El documento de identificación dado no está correctamente conformado tipo 1 (debería ser de 9 valores y no de 10)
                        throw new Exception();
                    }

                    trabajador.IPF = new IPF
                    {
                        TipoIPF = int.Parse(row[3].ToString().Substring(0, 1)),
                        ClaveIPF = row[3].ToString().Substring(2, row[3].ToString().Length - 3)
                    };

                }
                else if (row[3].ToString().Substring(0, 1) == "6")  // Documentos de indentificación de extranjeros
                {
                    // Obtenemos el código del IPF
                    if (row[3].ToString()[2].ToString().ToUpper() != "X" && row[3].ToString()[2].ToString().ToUpper() != "Y" && row[3].ToString()[2].ToString().ToUpper() != "Z")
                    {
                        // Retorno: El documento de identificación dado no está correctamente conformado tipo 6 (debería llevar una letra [X,Y,Z] y no un dígito)
                        throw new Exception();
                    }

                    trabajador.IPF = new IPF
                    {
                        TipoIPF = int.Parse(row[3].ToString().Substring(0, 1)),
                        ClaveIPF = row[3].ToString().Substring(2, row[3].ToString().Length - 3)
                    };

                }
                else if (row[3].ToString().Substring(0, 1) == "2")  // Pasaporte
                {
                    // Obtenemos el código del IPF
                    trabajador.IPF = new IPF
                    {
                        TipoIPF = int.Parse(row[3].ToString().Substring(0, 1)),
                        ClaveIPF = row[3].ToString().Substring(2, row[3].ToString().Length - 2)
                    };

                }
                
            }

            //Contrato Indefinido/Temporal
            if (row[4] != System.DBNull.Value && row[4].ToString() != "")
            {
                // Only the exact text Indefinido gives I; every other non-empty value is stored as
                // T.
                if (row[4].ToString() == "Indefinido") trabajador.Contrato = "I";
                else trabajador.Contrato = "T";
            }

            //Fecha accidente
            if (row[5] != System.DBNull.Value && row[5].ToString() != "")
            {
                string fechaacc = row[5].ToString();
                // The date is read as ddMMyyyy. A 7-character value has lost its leading zero, so
                // one is restored before day, month and year are cut from offsets 0, 2 and 4. An
                // impossible day or month makes the DateTime constructor throw.
                if (fechaacc.Length == 7) fechaacc = fechaacc.PadLeft(8, '0');
                trabajador.FechaAccidente = new DateTime(int.Parse(fechaacc.Substring(4, 4)), int.Parse(fechaacc.Substring(2, 2)), int.Parse(fechaacc.Substring(0, 2)));
            }

            //Codigo forma lesion
            if (row[6] != System.DBNull.Value && row[6].ToString() != "")
                trabajador.FormaLesion.Codigo = row[6].ToString();

            //Codigo parte cuerpo
            if (row[7] != System.DBNull.Value && row[7].ToString() != "")
                trabajador.ParteCuerpo.Codigo = row[7].ToString();

            //Codigo lesion
            if (row[8] != System.DBNull.Value && row[8].ToString() != "")
                trabajador.Lesion.Codigo = row[8].ToString();

            return trabajador;
        }


        /// <summary>
        /// Only the identifying fields of the report are copied into a new detail: FechaAccidente,
        /// FechaBaja, DatosCabecera.Tipo, the worker's IPF, the company's CCC and CIF, and the
        /// worker's Situacion. The method then returns whether ValidarParte accepts that copy.
        /// </summary>
        private bool ComprobarUnicidad_ParteAccidente(ParteAccidenteDetail parte)
        {
            FicheroResponse response = new FicheroResponse();

            // FechaAccidente and FechaBaja must both have values, because .Value on an empty
            // nullable throws InvalidOperationException. A missing Ccc or Cif does not throw: each
            // of its components becomes null, and Numero becomes an empty string.
            ParteAccidenteDetail detail = new ParteAccidenteDetail()
            {
                ClaveAccidente = new ParteAccidenteKey
                {
                    FechaAccidente = parte.DatosAccidente.FechaAccidente.Value,
                    FechaBaja = parte.DatosAccidente.FechaBaja.Value,
                    ActeReca = parte.DatosCabecera.Tipo,
                    Ipf = new IPF
                    {
                        TipoIPF = parte.DatosTrabajador.IPF.TipoIPF,
                        ClaveIPF = parte.DatosTrabajador.IPF.ClaveIPF
                    }
                },
                DatosEmpresa = new EmpresaDetail
                {
                    Ccc = new CCC
                    {
                        Provincia = parte.DatosEmpresa.Ccc != null && parte.DatosEmpresa.Ccc.Provincia.HasValue ? parte.DatosEmpresa.Ccc.Provincia.Value : (int?)null,
                        Secuencia = parte.DatosEmpresa.Ccc != null && parte.DatosEmpresa.Ccc.Secuencia.HasValue ? parte.DatosEmpresa.Ccc.Secuencia.Value : (int?)null,
                        Control = parte.DatosEmpresa.Ccc != null && parte.DatosEmpresa.Ccc.Control.HasValue ? parte.DatosEmpresa.Ccc.Control.Value : (int?)null
                    },
                    Cif = new CIF
                    {
                        Letra = parte.DatosEmpresa.Cif != null && parte.DatosEmpresa.Cif.Letra.HasValue ? parte.DatosEmpresa.Cif.Letra.Value : (char?)null,
                        DigitoControl = parte.DatosEmpresa.Cif != null && parte.DatosEmpresa.Cif.DigitoControl.HasValue ? parte.DatosEmpresa.Cif.DigitoControl.Value : (char?)null,
                        Numero = parte.DatosEmpresa.Cif != null && ! String.IsNullOrEmpty(parte.DatosEmpresa.Cif.Numero) ? parte.DatosEmpresa.Cif.Numero  : ""
                    }
                },
                DatosTrabajador = new Trabajador
                {
                    Situacion =  parte.DatosTrabajador.Situacion
                }

            };

            // Only the IsValidResponse flag is returned; the detailed validation results are not
            // passed back.
            var validation = parteBusiness.ValidarParte(detail);
            if (!validation.ValidationResults.IsValidResponse)
                return false;
            else
                return true;
        }

        
		#endregion
    }
}
