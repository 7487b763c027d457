/*
 * Builds and parses tab-separated text for accident relations and accident parts. GenerarRSB
 * writes an optional batch summary line, then for each relation a header row, one row per injured
 * worker and a signature row, adding bracketed tags and extra batch lines when the first
 * relation's FormatoRemesa is "2". ImportacionFicherosRSB reads that same shape back, carrying the
 * relation being built from line to line until its signature row triggers validation.
 * ImportacionFicherosPAT instead reads one accident part per matching line. Both importers tally
 * outcomes in a FicheroResponse and return only the items whose validation call reports them as
 * not valid.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public partial class ComunBusiness
    {

        /// <summary>
        /// Returns the whole file in one StringBuilder, with a tab after every field. A missing
        /// value still leaves its tab, so column positions never shift. The layout is chosen from
        /// lstRelaciones[0] and applies to every relation. With an empty list, that index throws,
        /// and the general catch below wraps the error.
        /// </summary>
        StringBuilder GenerarRSB(BindingList<RelacionSBDetail> lstRelaciones)
        {
            StringBuilder result = new StringBuilder();
            try
            {
                // Batch layout only: one summary line before all relations. Each type code gets a
                // trailing 0, so a type "1" is written as "10".
                if (lstRelaciones[0].FormatoRemesa == "2")
                {
                    result.Append("[AOC]\t");
                    result.Append(!string.IsNullOrEmpty(parametros.TipoEmpresaCAT365) ? parametros.TipoEmpresaCAT365.ToString() + "0\t" : "\t");
                    result.Append(parametros.DocuEmpresaCAT365 != null ? parametros.DocuEmpresaCAT365.ToStringSinGuiones().Trim() + "\t" : "\t");
                    result.Append(!string.IsNullOrEmpty(parametros.TipoMutuaCAT365) ? parametros.TipoMutuaCAT365.ToString() + "0\t" : "\t");
                    result.Append(parametros.DocuMutuaCAT365 != null ? parametros.DocuMutuaCAT365.ToStringSinGuiones().Trim() + "\t" : "\t");
                    result.Append(!string.IsNullOrEmpty(parametros.TipoPersonaCAT365) ? parametros.TipoPersonaCAT365.ToString() + "0\t" : "\t");
                    result.Append(parametros.DocuPersonaCAT365 != null ? parametros.DocuPersonaCAT365.ToStringSinGuiones().Trim() + "\t" : "\t");
                    // Generation date as day and month, each padded to two digits, followed by the
                    // year. Day 5 of month 3 writes "0503" and then the four-digit year.
                    result.Append(DateTime.Now.Day.ToString().PadLeft(2, '0') + DateTime.Now.Month.ToString().PadLeft(2, '0') + DateTime.Now.Year.ToString() + "\t");
                    // Number of relations in the file, not the number of workers.
                    result.Append(lstRelaciones.Count + "\t");
                    result.Append("2\t");
                    result.Append(Environment.NewLine);
                }

                foreach (RelacionSBDetail relacion in lstRelaciones)
                {
                    // In the batch layout each relation is preceded by its own [AOC_DATA] line,
                    // and the relation's header row that follows is tagged [CAB].
                    if (lstRelaciones[0].FormatoRemesa == "2")
                    {
                        result.Append("[AOC_DATA]\t");
                        result.Append("\t");
                        result.Append("\t");
                        result.Append("\t");
                        result.Append("315\t");
                        result.Append("Pendent de revisió per la mútua\t");
                        result.Append("\t");
                        result.Append("\t");
                        result.Append("\t");
                        result.Append("1\t");
                        result.Append(Environment.NewLine);
                        result.Append("[CAB]\t");
                    }
                    // Twelve zeros lead every header row. ImportacionFicherosRSB treats a line as
                    // a header when its first twelve characters are all digits, so the plain
                    // layout needs no tag.
                    result.Append("000000000000\t");
                    // Month padded to two digits, for example 7 becomes "07".
                    result.Append(relacion.Mes.ToString().PadLeft(2, '0') + "\t");
                    result.Append(relacion.Anio.ToString() + "\t");
                    // Mutua code with an M suffix, so code 12 is written as "12M".
                    result.Append(relacion.Mutua != null ? relacion.Mutua.Codigo.ToString().Trim() + "M\t" : "\t");
                    result.Append(!string.IsNullOrEmpty(relacion.RazonSocial) ? relacion.RazonSocial.ToString().Trim() + "\t" : "\t");
                    result.Append(relacion.CIFEmpresa != null ? relacion.CIFEmpresa.ToStringSinGuiones().Trim() + "\t" : "\t");
                    // The CCC is written only when it exists and has a sequence; otherwise the
                    // column stays empty.
                    result.Append((relacion.CccCentro != null && relacion.CccCentro.Secuencia.HasValue ? relacion.CccCentro.ToStringSinBarras() : string.Empty) + "\t");
                    result.Append((relacion.NaffCentro.Secuencia.HasValue && !string.IsNullOrWhiteSpace(relacion.NaffCentro.Secuencia.ToString()) ? relacion.NaffCentro.ToStringSinBarras() : string.Empty) + "\t");
                    result.Append(relacion.ProvinciaCentro != null ? relacion.ProvinciaCentro.Codigo.ToString().Trim() + "\t" : "\t");
                    result.Append(relacion.MunicipioCentro != null ? relacion.MunicipioCentro.Codigo.ToString().Trim() + "\t" : "\t");
                    result.Append(relacion.DesCNAE != null ? relacion.DesCNAE.ToString().Trim() + "\t" : "\t");
                    result.Append(relacion.CodigoCNAE != null ? relacion.CodigoCNAE.Codigo.ToString().Trim() + "\t" : "\t");
                    // A missing Plantilla is written as 0 and also set to 0 on the passed
                    // relation, so the caller's object changes as a side effect of generating the
                    // text.
                    if (!relacion.Plantilla.HasValue)
                    {
                        relacion.Plantilla = 0;
                        result.Append("0\t");
                        result.Append(Environment.NewLine);
                    }
                    else
                    {
                        result.Append(relacion.Plantilla.HasValue ? relacion.Plantilla.ToString().Trim() + "\t" : "\t");
                        result.Append(Environment.NewLine);
                    }

                    // One row per injured worker. Without the tag, a row has nine fields each
                    // followed by a tab, which splits into ten parts. That is the count
                    // ImportacionFicherosRSB uses to recognise worker rows.
                    foreach (TrabajadorSB trabajador in relacion.Accidentados)
                    {

                        if (lstRelaciones[0].FormatoRemesa == "2")
                        {
                            result.Append("[ACC]\t");
                        }
                        result.Append(!string.IsNullOrEmpty(trabajador.NombreCompleto) ? trabajador.NombreCompleto.ToString().Trim() + "\t" : "\t");
                        result.Append(!string.IsNullOrEmpty(trabajador.Sexo) ? trabajador.Sexo.ToString().Trim() + "\t" : "\t");
                        result.Append(trabajador.Naff != null ? trabajador.Naff.ToStringSinBarras().Trim() + "\t" : "\t");
                        // IPF type and key are joined into one field with no separator.
                        result.Append(trabajador.IPF != null ? trabajador.IPF.TipoIPF.ToString().Trim() + trabajador.IPF.ClaveIPF.ToString().Trim() + "\t" : "\t");
                        result.Append(trabajador.Contrato != null ? trabajador.Contrato.ToString().Trim() + "\t" : "\t");
                        // Accident date in the same day-month-year form as the header date, with
                        // no separators.
                        result.Append(!trabajador.FechaAccidente.HasValue ? "\t" : trabajador.FechaAccidente.Value.Day.ToString().PadLeft(2, '0') +
                                                  trabajador.FechaAccidente.Value.Month.ToString().PadLeft(2, '0') +
                                                  trabajador.FechaAccidente.Value.Year.ToString() + "\t");
                        result.Append(trabajador.FormaLesion != null ? trabajador.FormaLesion.Codigo.ToString().Trim() + "\t" : "\t");
                        result.Append(trabajador.ParteCuerpo != null ? trabajador.ParteCuerpo.Codigo.ToString().Trim() + "\t" : "\t");
                        result.Append(trabajador.Lesion != null ? trabajador.Lesion.Codigo.ToString().Trim() + "\t" : "\t");

                        result.Append(Environment.NewLine);

                    }
                    if (lstRelaciones[0].FormatoRemesa == "2")
                    {
                        result.Append("[PIE]\t");
                    }
                    // The signature row closes the relation. On import, this is the row that
                    // triggers validation of everything read since the header.
                    result.Append(!string.IsNullOrEmpty(relacion.NombreCompleto) ? relacion.NombreCompleto.ToString().Trim() + "\t" : "\t");
                    result.Append(!string.IsNullOrEmpty(relacion.EnCalidad) ? relacion.EnCalidad.ToString().Trim() + "\t" : "\t");
                    result.Append(!string.IsNullOrEmpty(relacion.LugarExpedicion) ? relacion.LugarExpedicion.ToString().Trim() + "\t" : "\t");
                    // Five trailing empty fields keep the signature line at its fixed column count,
                    // and the batch layout adds a sixth after its [PIE] tag. Without the tag the
                    // importer spots a signature line by having exactly 9 tab-split fields.
                    result.Append("\t");
                    result.Append("\t");
                    result.Append("\t");
                    result.Append("\t");
                    result.Append("\t");
                    if (lstRelaciones[0].FormatoRemesa == "2")
                    {
                        result.Append("\t");
                    }
                    result.Append(Environment.NewLine);
                }


            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // Thread interruption passes through unchanged.
                throw;
            }
            catch (Comun.Exceptions.Data.DataAccessException)
            {
                // Data access errors also propagate as they are.
                throw;
            }
            catch (Exception ex)
            {
                string[] parameters;
                parameters = new string[2];
                parameters[0] = "Generar RSB";
                parameters[1] = "ComunBusiness.GenerarRSB";
                // Any other failure, including an out-of-range index on an empty list, is wrapped
                // in a BusinessException with code D0001, naming the operation and the method.
                throw new Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);
            }

            return result;
        }

        /// <summary>
        /// Reads one accident part per qualifying line and returns counts plus the parts still to
        /// import. A batch file is detected by [AOC] on the first line. When detalle.Formato is
        /// empty or "1", such a file is rejected with NumeroFormatoErroneo at 1 before any part is
        /// read.
        /// </summary>
        FicheroResponse ImportacionFicherosPAT(FicheroBase detalle)
        {
            FicheroResponse result = new FicheroResponse();
            try
            {
                int lineaActual = 0;
                bool esRemesa = false;
                bool okAccidente = false;
                string line;
                string Codigo = string.Empty;
                string patronSoloDigitos = "^[0-9]+$";
                BindingList<ParteAccidenteDetail> partesAImportar = new BindingList<ParteAccidenteDetail>();
                // FileData is decoded with Encoding.Default, so the file text must be in that
                // encoding to read correctly.
                using (StreamReader reader = new StreamReader(new MemoryStream(detalle.Contract.FileData), Encoding.Default))
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        try
                        {
                            // Batch detection happens only on the first line; esRemesa then holds
                            // for the rest of the file.
                            if (lineaActual == 0)
                            {
                                if (line.StartsWith("[AOC]"))
                                {
                                    esRemesa = true;
                                }
                                if (esRemesa)
                                {
                                    if (string.IsNullOrEmpty(detalle.Formato) || detalle.Formato == "1")
                                    {
                                        result.NumeroFormatoErroneo++;
                                        return result;
                                    }
                                }
                            }
                            // okAccidente gates the next part line. In a batch file it turns on
                            // only when an [AOC_DATA] line appears after the first line. In a
                            // plain file it turns on at every line, so any part line is accepted.
                            if (!okAccidente)
                            {
                                if (lineaActual > 0 & esRemesa)
                                {
                                    if (line.StartsWith("[AOC_DATA]") && !okAccidente)
                                    {
                                        okAccidente = true;
                                    }
                                }
                                else if (!esRemesa)
                                {
                                    okAccidente = true;
                                }
                            }
                            // A line shorter than 12 characters leaves Codigo as it was from the
                            // previous line.
                            if (line != null && !string.IsNullOrEmpty(line) && line.Length >= 12)
                            {
                                Codigo = line.Substring(0, 12);
                            }

                            // A line counts as a part when its first twelve characters are digits
                            // or it starts with [PAT]. Every other line only feeds the okAccidente
                            // tracking above.
                            if (Regex.IsMatch(Codigo, patronSoloDigitos) || line.StartsWith("[PAT]"))
                            {
                                ParteAccidenteDetail parteLeido = DescomponerLinea(line, esRemesa);
                                // A batch part that is not preceded by its own [AOC_DATA] line is
                                // counted as erroneous, even if it parses.
                                if (parteLeido == null || !okAccidente)
                                {
                                    result.NumeroFicherosErroneos += 1;
                                }
                                else
                                {
                                    // Builds a minimal part holding only the key fields and
                                    // company identifiers needed for the validation lookup.
                                    // FechaAccidente and FechaBaja are read with .Value, so a
                                    // parsed part missing either date throws here, and the
                                    // per-line catch counts it as erroneous.
                                    ParteAccidenteDetail parteClave = new ParteAccidenteDetail()
                                    {
                                        ClaveAccidente = new ParteAccidenteKey()
                                        {
                                            FechaAccidente = parteLeido.DatosAccidente.FechaAccidente.Value,
                                            FechaBaja = parteLeido.DatosAccidente.FechaBaja.Value,
                                            ActeReca = parteLeido.DatosCabecera.Tipo,
                                            Ipf = new Entities.Comunes.IPF()
                                            {
                                                TipoIPF = parteLeido.DatosTrabajador.IPF.TipoIPF,
                                                ClaveIPF = parteLeido.DatosTrabajador.IPF.ClaveIPF
                                            }
                                        },

                                        DatosEmpresa = new EmpresaDetail()
                                        {
                                            Ccc = new CCC()
                                            {
                                                Provincia = parteLeido.DatosEmpresa.Ccc != null ? parteLeido.DatosEmpresa.Ccc.Provincia : (int?)null,
                                                Secuencia = parteLeido.DatosEmpresa.Ccc != null ? parteLeido.DatosEmpresa.Ccc.Secuencia : (int?)null,
                                                Control = parteLeido.DatosEmpresa.Ccc != null ? parteLeido.DatosEmpresa.Ccc.Control : (int?)null
                                            },
                                            Cif = new CIF()
                                            {
                                                Letra = parteLeido.DatosEmpresa.Cif != null ? parteLeido.DatosEmpresa.Cif.Letra : (char?)null,
                                                DigitoControl = parteLeido.DatosEmpresa.Cif != null ? parteLeido.DatosEmpresa.Cif.DigitoControl : (char?)null,
                                                Numero = parteLeido.DatosEmpresa.Cif != null && !string.IsNullOrEmpty(parteLeido.DatosEmpresa.Cif.Numero) ? parteLeido.DatosEmpresa.Cif.Numero : ""
                                            }
                                        },
                                        DatosTrabajador = new Trabajador(){
                                             Situacion = parteLeido.DatosTrabajador.Situacion
                                        }
                                    };

                                    //Validaciones se guardan por separado los partes que ya están tramitados y los que no.
                                    ResponseBase vResponse = parteBusiness.ValidarParte(parteClave);

                                    // The part goes into the import list only when validation
                                    // reports it as not valid. A valid response counts the part as
                                    // ignored.
                                    if (!vResponse.ValidationResults.IsValidResponse)
                                    {
                                        partesAImportar.Add(parteLeido);
                                    }
                                    else
                                    {
                                        result.NumeroFicherosIgnorados += 1;
                                    }

                                }
                                // Every part line counts once in NumeroPartes, whatever its
                                // outcome. okAccidente is then cleared, so a batch needs a fresh
                                // [AOC_DATA] line before the next part.
                                result.NumeroPartes += 1;
                                okAccidente = false;
                            }
                        }
                        catch (Comun.Exceptions.Data.DataAccessException)
                        {
                            // Data access errors abort the whole import.
                            throw;
                        }
                        catch (Exception)
                        {
                            // Any other failure on a line counts one erroneous part, and
                            // processing moves on to the next line.
                            result.NumeroFicherosErroneos += 1;
                            result.NumeroPartes += 1;
                            okAccidente = false;
                        }
                        // Advances for every line read, including lines whose failure was caught
                        // above.
                        lineaActual++;
                    }

                }
                // ListaPartes is assigned only when at least one part qualified; otherwise it
                // keeps whatever FicheroResponse starts with.
                if (partesAImportar.Count > 0)
                {
                    result.ListaPartes = partesAImportar;
                }
                return result;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (Comun.Exceptions.Data.DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] parameters;
                parameters = new string[2];
                parameters[0] = "Importacion de Ficheros PAT";
                parameters[1] = "ComunBusiness.ImportacionFicherosPAT";
                // Unexpected errors outside the line loop are wrapped as BusinessException D0001,
                // naming this import.
                throw new Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);
            }
        }

        /// <summary>
        /// Rebuilds relations from the layout GenerarRSB writes. A header row starts a relation in
        /// datSB, worker rows are appended to it, and the signature row completes it and sends it
        /// for validation. Batch files with an empty or "1" Formato are rejected just as in
        /// ImportacionFicherosPAT.
        /// </summary>
        FicheroResponse ImportacionFicherosRSB(FicheroBase detalle)
        {
            FicheroResponse result = new FicheroResponse();
            try
            {
                BindingList<RelacionSBDetail> relacionesAImportar = new BindingList<RelacionSBDetail>();
                int lineaActual = 0;
                bool esRemesa = false;
                string line;
                string Codigo = string.Empty;
                string patronSoloDigitos = "^[0-9]+$";
                bool incorrectFile = false;
                // datSB carries the relation under construction from one line to the next. Each
                // header row replaces it, and it is not cleared after a signature row.
                RelacionSBDetail datSB = new RelacionSBDetail();
                TrabajadorSB accid = new TrabajadorSB();

                using (StreamReader reader = new StreamReader(new MemoryStream(detalle.Contract.FileData), Encoding.Default))
                {
                    while ((line = reader.ReadLine()) != null)
                    {
                        try
                        {
                            // After a failure, lines of at least 12 characters are skipped until
                            // one looks like a header. This keeps the rest of a broken relation
                            // from being attached to anything.
                            if (incorrectFile && !string.IsNullOrEmpty(line) && line.Length >= 12)
                            {
                                Codigo = line.Substring(0, 12);
                                if (Regex.IsMatch(Codigo, patronSoloDigitos) || line.StartsWith("[CAB]"))
                                {
                                    incorrectFile = false;
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            // Field counts from this split tell worker rows and signature rows
                            // apart in the plain layout.
                            string[] datos = line.Split('\t');

                            if (lineaActual == 0)
                            {
                                if (line.StartsWith("[AOC]"))
                                {
                                    esRemesa = true;
                                }
                                if (esRemesa)
                                {
                                    if (string.IsNullOrEmpty(detalle.Formato) || detalle.Formato == "1")
                                    {
                                        result.NumeroFormatoErroneo++;
                                        return result;
                                    }
                                }
                            }

                            if (line != null && !string.IsNullOrEmpty(line) && line.Length >= 12)
                            {
                                Codigo = line.Substring(0, 12);
                            }

                            // A header row has twelve leading digits (the zeros GenerarRSB writes)
                            // or the [CAB] tag. NumeroPartes counts relations here, not signature
                            // rows.
                            if (Regex.IsMatch(Codigo, patronSoloDigitos) || line.StartsWith("[CAB]"))
                            {
                                datSB = DescomponerLineaSB(line, esRemesa);
                                if (datSB == null)
                                {
                                    result.NumeroFicherosErroneos += 1;
                                    incorrectFile = true;
                                    continue;
                                }
                                else
                                {
                                    result.NumeroPartes += 1;
                                }
                            }
                            else if (((esRemesa && line.StartsWith("[ACC]")) || (!esRemesa && datos.Length == 10)))
                            {
                                // A worker row is tagged [ACC] in a batch file, or has exactly 10
                                // tab-split parts in a plain file, that is, nine fields each
                                // followed by a tab.
                                accid = DescomponerLineaTrab(line, esRemesa);
                                if (accid == null)
                                {
                                    result.NumeroFicherosErroneos += 1;
                                    incorrectFile = true;
                                    continue;
                                }
                                else
                                {
                                    // A worker is added only if the relation has no non-deleted
                                    // worker with the same accident day and the same IPF type and
                                    // key. Repeats are dropped without being counted. Dates are
                                    // compared by their short date strings, so time of day is
                                    // ignored.
                                    if (datSB.Accidentados.Where(n => n.FechaAccidente.Value.ToShortDateString() == accid.FechaAccidente.Value.ToShortDateString() &&
                                                                n.IPF.TipoIPF == accid.IPF.TipoIPF && n.IPF.ClaveIPF == accid.IPF.ClaveIPF && n.EstadoLogico != EstadoLogico.Borrado).Count() == 0)
                                    {
                                        datSB.Accidentados.Add(accid);
                                    }
                                }
                            }

                            else if ((esRemesa && line.StartsWith("[PIE]")) || (!esRemesa && datos.Length == 9))
                            {
                                // A signature row is tagged [PIE] in a batch file or has 9 parts
                                // in a plain file. DescomponerLineaFirma receives datSB and its
                                // result replaces it, so a null result discards the relation built
                                // so far.
                                datSB = DescomponerLineaFirma(line, esRemesa, datSB);
                                if (datSB == null)
                                {
                                    result.NumeroFicherosErroneos += 1;
                                    incorrectFile = true;
                                    continue;
                                }
                                else
                                {
                                    // The key sent for validation carries the month, the year, the
                                    // centre CCC and NAF, and the collected workers.
                                    RelacionSBKey cClaveSB = new RelacionSBKey()
                                    {
                                        Mes = datSB.Mes,
                                        Anio = datSB.Anio,
                                        Ccc = datSB.CccCentro,
                                        Naff = datSB.NaffCentro,
                                        Accidentados = datSB.Accidentados
                                    };


                                    RelacionSBResponse vResponse = relacionBusiness.ValidarParte(cClaveSB);

                                    // There are three outcomes. A not-valid response means the
                                    // relation is imported. A valid response with a positive
                                    // CodParteSB in the returned key counts under
                                    // NumeroFicherosIgnoradosTrabajadoresProcesados. Any other
                                    // valid result counts as ignored.
                                    if (!vResponse.ValidationResults.IsValidResponse)
                                    {
                                        relacionesAImportar.Add(datSB);
                                    }
                                    else if (vResponse.RelacionSBKey != null && vResponse.RelacionSBKey.CodParteSB > 0)
                                    {
                                        result.NumeroFicherosIgnoradosTrabajadoresProcesados += 1;
                                    }
                                    else
                                    {
                                        result.NumeroFicherosIgnorados += 1;
                                    }
                                }

                            }
                        }
                        catch (Comun.Exceptions.Data.DataAccessException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                            // A per-line failure counts as an erroneous relation and also adds to
                            // NumeroPartes. It switches on skip mode, and continue leaves
                            // lineaActual unchanged.
                            result.NumeroFicherosErroneos += 1;
                            result.NumeroPartes += 1;
                            incorrectFile = true;
                            continue;
                        }
                        // Reached only when a line finishes without continue, so skipped or failed
                        // lines do not advance the counter. If the first line fails, the following
                        // line is again checked for [AOC].
                        lineaActual++;
                    }

                }
                // ListaRelaciones is set only when at least one relation qualified.
                if (relacionesAImportar.Count > 0)
                {
                    result.ListaRelaciones = relacionesAImportar;
                }
                return result;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (Comun.Exceptions.Data.DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Before the error is wrapped, any transaction still open on fachadaDatos is ended
                // through Transaccion_TerminarMal.
                if (fachadaDatos.TransaccionAbierta)
                {
                    fachadaDatos.Transaccion_TerminarMal();
                }
                string[] parameters;
                parameters = new string[2];
                parameters[0] = "Importacion de Ficheros RSB";
                parameters[1] = "ComunBusiness.ImportacionFicherosRSB";
                throw new Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);
            }
        }

    }
}
