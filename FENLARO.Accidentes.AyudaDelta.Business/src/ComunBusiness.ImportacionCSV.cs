/*
 * Reads a semicolon-separated CSV through Aspose.Cells into a DataTable and turns it into either a
 * list of accident reports (PAT format) or a list of SB relations with their injured workers (RSB
 * format), whichever the first row's header matches. In the PAT branch each data row becomes one
 * report, and reports already on record are skipped. In the RSB branch, rows come in groups: a
 * relation line, then worker lines, closed by a blank line or the end of the file. Each group is
 * checked through relacionBusiness.ValidarParte. Line counters are filled into the returned
 * FicheroResponse. Data access errors and thread interruptions propagate unchanged, and any other
 * failure outside a line loop becomes a BusinessException.
 */
using System;
using System.Data;
using Aspose.Cells;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Business;
using System.Threading;
using FENLARO.Comun.Exceptions.Data;
using FENLARO.Comun.Exceptions.Business;
using System.ComponentModel;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    //**************************************************************************
    /// <summary>
    /// Clase de las comunes.
    /// </summary>
    public partial class ComunBusiness
    {

        #region Métodos privados + FicheroResponse ImportacionFicherosCsv(FicheroBase detalle)

        /// <summary>
        /// Método que descompone los ficheros seleccionados.
        /// </summary>
        /// <param name="detalle">Fichero a importar.</param>
        private FicheroResponse ImportacionFicherosCSV(FicheroBase detalle)
        {
            FicheroResponse response = new FicheroResponse();

            // The license is applied before the Workbook is created so that the load below runs
            // licensed.
            Aspose.Cells.License license = new Aspose.Cells.License();
            string strLicencia = "Aspose.Total.lic";
            license.SetLicense(strLicencia);

            // These counters hold lines or groups that failed to parse or threw, those rejected by
            // the uniqueness or validation check, the total processed, and RSB groups whose
            // validation returned an existing CodParteSB.
            int totalLineasErroneas = 0;
            int totalLineasErroneasProcesado = 0;
            int totalLineas = 0;
            int totalLineasYaProcesadas = 0;

            try
            {
                TxtLoadOptions txtLoadOptions = new TxtLoadOptions(LoadFormat.CSV);
                txtLoadOptions.Separator = ';';

                Workbook LibroCSV = new Workbook(detalle.NombreFichero, txtLoadOptions);

                Worksheet worksheet = LibroCSV.Worksheets[0];
                DataTable dtLibroCSV = new DataTable();
                // Passing false keeps the first CSV row as data rather than as column names, so
                // the header is available as Rows[0]. The bounds cover every used cell, so MaxRow
                // 9 exports 10 rows.
                dtLibroCSV = worksheet.Cells.ExportDataTable(0, 0, (worksheet.Cells.MaxRow + 1), (worksheet.Cells.MaxColumn + 1), false);

                dtLibroCSV.AcceptChanges();

                #region Carga en memoria Ficheros
                // The first row alone decides the file type, and the PAT header is tested before
                // the RSB header. A table with no rows makes this Rows[0] access throw, which ends
                // in the BusinessException below.
                if (dtLibroCSV.Columns != null && dtLibroCSV.Columns.Count > 0 && EsCabeceraPAT(dtLibroCSV.Rows[0]))
                {
                    response.ListaPartes = new BindingList<ParteAccidenteDetail>();

                    foreach (DataRow lineaCSV in dtLibroCSV.Rows)
                    {
                        try
                        {
                            // Blank rows and repeated header rows anywhere in the file are skipped
                            // without being counted.
                            if (!EsLineaBlancoPAT(lineaCSV) && !EsCabeceraPAT(lineaCSV))
                            {
                                ParteAccidenteDetail parte = new ParteAccidenteDetail();
                                // A row that cannot be parsed throws here and is counted as
                                // erroneous by the generic catch.
                                parte = DescomponerLineaCSV_ParteAccidente(lineaCSV);
                                
                                //compruebo que el fichero no este ya dado de alta
                                if (!ComprobarUnicidad_ParteAccidente(parte))
                                {
                                    // Only reports that the uniqueness check reports as not yet
                                    // registered are returned. The others are counted as ignored.
                                    response.ListaPartes.Add(parte);
                                }
                                else
                                {
                                    totalLineasErroneasProcesado++;
                                }
                            }
                        }
                        catch (DataAccessException)
                        {
                            // A data access failure aborts the whole import instead of being
                            // counted against one line.
                            throw;
                        }
                        catch (Exception)
                        {
                            totalLineasErroneas++;
                        }
                    }
                    // Every data row ends up in exactly one bucket, so for example 7 accepted, 2
                    // duplicates and 1 failure gives 10.
                    totalLineas = response.ListaPartes.Count+totalLineasErroneasProcesado+totalLineasErroneas;
                }
                else if (dtLibroCSV.Columns != null && EsCabeceraRSB(dtLibroCSV.Rows[0]))
                {
                    response.ListaRelaciones = new BindingList<RelacionSBDetail>();

                    //flags
                    Boolean flagErroneo = false;
                    Boolean flagCabecera = true;
                    Boolean flagAccidentados = false;

                    RelacionSBDetail rsbDetalle = new RelacionSBDetail();
                    TrabajadorSB trabajadorDetalle = new TrabajadorSB();


                    foreach (DataRow lineaCSV in dtLibroCSV.Rows)
                    {
                        try
                        {
                            // After a failure the rest of the broken group is ignored up to the
                            // next RSB header, so its worker lines are not attached to another
                            // relation.
                            if (flagErroneo)
                            {
                                if (!EsCabeceraRSB(lineaCSV))
                                    continue;
                                else
                                    flagErroneo = false;
                            }


                            // RSB and worker column-header rows carry no data and do not change
                            // the group state.
                            if (!EsCabeceraRSB(lineaCSV) && !EsCabeceraTrabajador(lineaCSV))
                            {
                                if (!EsLineaBlancoRSB(lineaCSV))
                                {
                                    // The first data line of a group is parsed as the relation,
                                    // and every following one as an injured worker.
                                    if (flagCabecera && !flagAccidentados)
                                    {
                                        rsbDetalle = DescomponerLineaCSV_SinBaja(lineaCSV);
                                        // A null result means the relation line was rejected. The
                                        // group is dropped and counted once as erroneous.
                                        if (rsbDetalle == null)
                                        {
                                            totalLineasErroneas++;
                                            rsbDetalle = new RelacionSBDetail();
                                            flagErroneo = true;
                                        }
                                        else
                                            flagCabecera = false;
                                        totalLineas++;
                                    }
                                    else
                                    {

                                        // If one worker line fails to parse, the whole group is
                                        // discarded rather than keeping the relation with a
                                        // partial worker list.
                                        trabajadorDetalle = DescomponerAccidentadoSB(lineaCSV);
                                        if (trabajadorDetalle == null)
                                        {
                                            totalLineasErroneas++;
                                            flagAccidentados = false;
                                            flagCabecera = true;
                                            rsbDetalle = new RelacionSBDetail();
                                            trabajadorDetalle = new TrabajadorSB();
                                            flagErroneo = true;
                                        }
                                        else
                                        {
                                            rsbDetalle.Accidentados.Add(trabajadorDetalle);
                                            flagAccidentados = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // A blank line closes the current group. The flags are reset
                                    // before the group is validated so that the next line starts a
                                    // new relation.
                                    flagAccidentados = false;
                                    flagCabecera = true;
                                    RelacionSBKey ParteKey = new RelacionSBKey
                                    {
                                        Mes = rsbDetalle.Mes,
                                        Anio = rsbDetalle.Anio,
                                        Ccc = rsbDetalle.CccCentro,
                                        Naff = rsbDetalle.NaffCentro,
                                        Accidentados = rsbDetalle.Accidentados
                                    };

                                    // When the validation response is not valid, the relation is
                                    // returned for import. When it is valid, a key with CodParteSB
                                    // above zero counts as already processed, and anything else
                                    // counts as ignored.
                                    RelacionSBResponse parte = relacionBusiness.ValidarParte(ParteKey);
                                    if (!parte.ValidationResults.IsValidResponse)
                                    {
                                        response.ListaRelaciones.Add(rsbDetalle);
                                    }
                                    else
                                        if (parte.RelacionSBKey != null && parte.RelacionSBKey.CodParteSB>0)
                                            totalLineasYaProcesadas++;
                                        else
                                            totalLineasErroneasProcesado++;
                                    // Fresh instances make sure the next group does not share the
                                    // worker list of the group just closed.
                                    rsbDetalle = new RelacionSBDetail();
                                    trabajadorDetalle = new TrabajadorSB();

                                }
                            }
                        }
                        catch (DataAccessException)
                        {
                            throw;
                        }
                        catch (Exception)
                        {
                            // Any other exception inside the loop is handled like a failed parse:
                            // the counter is incremented, the state is reset, and lines are
                            // skipped until the next RSB header.
                            totalLineasErroneas++;
                            flagAccidentados = false;
                            flagCabecera = true;
                            rsbDetalle = new RelacionSBDetail();
                            trabajadorDetalle = new TrabajadorSB();
                            flagErroneo = true;
                        }
                    }
                    // This handles a group still open at the end of the file because no blank line
                    // closed it. A value in Mes shows that a relation line was read into it, and
                    // it is validated exactly like a group closed by a blank line.
                    if (rsbDetalle.Mes.HasValue)
                    {
                        RelacionSBKey ParteKey = new RelacionSBKey
                        {
                            Mes = rsbDetalle.Mes,
                            Anio = rsbDetalle.Anio,
                            Ccc = rsbDetalle.CccCentro,
                            Naff = rsbDetalle.NaffCentro,
                            Accidentados = rsbDetalle.Accidentados
                        };

                        RelacionSBResponse parte = relacionBusiness.ValidarParte(ParteKey);
                        if (!parte.ValidationResults.IsValidResponse)
                        {
                            response.ListaRelaciones.Add(rsbDetalle);
                        }
                        else
                            if (parte.RelacionSBKey != null && parte.RelacionSBKey.CodParteSB > 0)
                                totalLineasYaProcesadas++;
                            else
                                totalLineasErroneasProcesado++;
                        rsbDetalle = new RelacionSBDetail();
                        trabajadorDetalle = new TrabajadorSB();
                    }
                    // The RSB total counts groups, not lines. For example 3 accepted, 1 ignored, 1
                    // failed and 1 already processed gives 6, and it replaces the per-relation
                    // count kept inside the loop.
                    totalLineas = response.ListaRelaciones.Count + totalLineasErroneasProcesado + totalLineasErroneas + totalLineasYaProcesadas;
                }
                #endregion

                // If the first row matched neither header, no list is created and every counter
                // stays zero.
                response.NumeroFicherosErroneos = totalLineasErroneas;
                response.NumeroFicherosIgnorados = totalLineasErroneasProcesado;
                response.NumeroPartes = totalLineas;
                response.NumeroFicherosIgnoradosTrabajadoresProcesados = totalLineasYaProcesadas;

                return response;

            }
            catch (ThreadInterruptedException)
            {
                // A thread interruption passes through unwrapped so the caller can still detect
                // the cancellation.
                throw;
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception e)
            {
                // The operation description and the method name are passed as message parameters
                // together with error code D0001.
                String[] parametros ={
				"Importacion de Ficheros CSV",
				"ComunBusiness.ImportacionFicherosCSV" }
                ;
                throw new BusinessException("D0001", false, parametros, e);
            }

        }
        #endregion

    }
}
