/*
 * Writes remesa files for the selected accident partes or SB relations and imports files by the
 * same type. GenerarRemesa loads the detail records, splits them into batches of at most 100, and
 * writes each batch to disk with GenerarPAT or GenerarRSB. After each file it stamps the batch
 * records with the current remesa name, records their Remesado state, and moves the two-digit
 * counter in the remesa name forward. It rolls back an open data transaction on failure and
 * commits it in finally. ImportacionFicheros only sends the request to the PAT, RSB or CSV
 * importer.
 */
#region

using System;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using System.Text;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using System.ComponentModel;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using System.Linq;
using System.Threading;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Exceptions.Business;
using FENLARO.Comun.Exceptions.Data;
using System.IO;

#endregion

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public partial class ComunBusiness
    {
        /// <summary>
        ///   Generar remesa
        /// </summary>
        public FicheroResponse GenerarRemesa(FicheroBase detalle)
        {
            var result = new FicheroResponse();
            try
            {
                //Obtener parámetros Delta Extra
                parametros = paremetrosBusiness.Obtener();

                bool firstTime = true;
                bool firstFile = true;
                int skipPartes = 0;
                // Batch size for each file. It shrinks to the record count when there are fewer
                // records, and to the remainder for the last batch, so Take never asks past the
                // end.
                int partesXFichero = 100;
                int countPartes = 0;
                bool primeraVez = false;
                int incNombreFichero = 1;
                string ficheroVerificar = "";

                switch (detalle.TipoParte)
                {
                    case TipoParte.ParteConBaja:

                        // Replaces the shared detail list with fresh data for the requested
                        // partes. Every batch is cut from this list.
                        lstDetallePartes = parteBusiness.ObtenerDatosRemesar(detalle.ListaPartes);
                        countPartes = lstDetallePartes.Count;
                        var listaParaFichero = new BindingList<ParteAccidenteDetail>();

                        if (partesXFichero > countPartes)
                        {
                            partesXFichero = countPartes;
                        }
                        primeraVez = false;
                        // The loop runs until skipPartes reaches the last index. With 250 records,
                        // batches of 100, 100 and 50 are written. The fourth pass sees skip 250 ≥
                        // 249, takes 0 records and breaks. With 0 records, the first Take returns
                        // nothing and no file is written.
                        while (firstFile)
                        {
                            firstFile = (skipPartes >= countPartes - 1) ? false : true;

                            listaParaFichero = new BindingList<ParteAccidenteDetail>(lstDetallePartes.Skip(skipPartes).Take(partesXFichero).ToList());

                            if (listaParaFichero == null || listaParaFichero.Count <= 0)
                                break;

                            //Setear el nombre del fichero en la lista de partes
                            var listaPartesUnicos = new BindingList<ParteAccidenteDetail>(listaParaFichero.Select(d =>
                            {
                                // Stamps each batch record with the remesa name before it is
                                // incremented. ToList forces this side effect to run now.
                                d.CodigoRemesa = detalle.NombreFichero;
                                return d;
                            }).ToList());

                            // Also stamps any record in the full list that has the same CodParte
                            // as a batch record, so duplicate entries for one parte share the
                            // remesa name.
                            foreach (ParteAccidenteDetail parte in lstDetallePartes)
                            {
                                if (listaPartesUnicos.Any(b => b.ClaveAccidente.CodParte == parte.ClaveAccidente.CodParte))
                                {
                                    parte.CodigoRemesa = detalle.NombreFichero;
                                }
                            }

                            // Moves the window forward. Example: 250 records, skip 200 gives
                            // 200+100 > 250, so the next Take is reduced to 50.
                            skipPartes = skipPartes + partesXFichero;
                            if (skipPartes + partesXFichero > countPartes)
                            {
                                partesXFichero = countPartes - skipPartes;
                            }

                            var sbBody = new StringBuilder();
                            sbBody = GenerarPAT(listaParaFichero);

                            // Renombrar el fichero correctamente en caso de que el parametro de usuario tenga contenido
                            // y exista colisión por la existencia de otro fichero con el mismo nombre.

                            ficheroVerificar = "";
                            // The user's file name without its extension is the base for the
                            // numbered names of later files.
                            var ficheroFinalUsuario = Path.GetFileNameWithoutExtension(detalle.NombreFicheroUsuario);
                            // Only the first file can set primeraVez. It is set when the user's
                            // base name matches the remesa name exactly, and it makes later files
                            // use the remesa name instead of the user base.
                            if (firstTime && ficheroFinalUsuario == detalle.NombreFichero)
                            {
                                primeraVez = true;//es el primero que debe obtenar la ruta en el nombre exacto del fichero
                            }
                            if (firstTime)
                            {
                                // The first file uses the user's file name unchanged. firstTime is
                                // still true here, so no extension is added.
                                ficheroVerificar = detalle.Ruta + "\\" + detalle.NombreFicheroUsuario + (!firstTime ? EXTENSION_PAT : string.Empty);
                                firstTime = false;
                            }
                            else
                            {
                                // On later files, incNombreFichero already holds the counter of
                                // the current remesa name. Example: remesa XXXXXX05 with user base
                                // "salida" gives a second file named salida06 plus EXTENSION_PAT.
                                if (!primeraVez)
                                {
                                    //si no uso el parametro de usuario, le añado el ordinal de insercion
                                    ficheroVerificar = detalle.Ruta + "\\" + ficheroFinalUsuario + incNombreFichero.ToString().PadLeft(2, '0') + (!firstTime ? EXTENSION_PAT : string.Empty);
                                }
                                else
                                {
                                    // When the user's name was the remesa name, later files are
                                    // named after the current remesa name plus the PAT extension.
                                    ficheroVerificar = detalle.Ruta + "\\" + detalle.NombreFichero + (!firstTime ? EXTENSION_PAT : string.Empty);
                                }
                            }

                            // Crear el fichero
                            File.WriteAllText(ficheroVerificar, sbBody.ToString(), Encoding.Default);

                            //  Incrementar +1 el nombre del fichero
                            incNombreFichero = int.Parse(detalle.NombreFichero.Substring(6, 2)) + 1;
                            // NombreFichero must have at least 8 characters with digits at
                            // positions 6 and 7. XXXXXX05 becomes XXXXXX06. PadLeft does not
                            // truncate, so after 99 the name grows to 9 characters.
                            detalle.NombreFichero = detalle.NombreFichero.Substring(0, 6) +
                                                                   incNombreFichero.ToString().PadLeft(2, '0');
                            var response = new ResponseBase();

                            // Grabar estado
                            foreach (var parte in listaParaFichero)
                            {
                                // Each record is saved as Remesado under the remesa name stamped
                                // before the increment, so it matches the file just written. A
                                // file already written stays on disk if a later step throws.
                                GrabarEstadoPartes(parte.ClaveAccidente.CodParte, parte.CodigoRemesa, TipoParte.ParteConBaja,
                                    EstadoParte.Remesado);
                            }
                            firstTime = false;
                        }
                        break;

                    case TipoParte.RelacionSB:

                        // Same batching, naming and state flow as the ParteConBaja case. Records
                        // are matched on CodParteSB and written with GenerarRSB and EXTENSION_RSB.
                        lstDetalleRelaciones = relacionBusiness.ObtenerDatosRemesar(detalle.ListaRelaciones);
                        countPartes = lstDetalleRelaciones.Count;

                        var listaRSBFichero = new BindingList<RelacionSBDetail>();

                        if (partesXFichero > countPartes)
                        {
                            partesXFichero = countPartes;
                        }
                        #region generar fichero
                        primeraVez = false;
                        while (firstFile)
                        {
                            firstFile = (skipPartes >= countPartes - 1) ? false : true;

                            listaRSBFichero = new BindingList<RelacionSBDetail>(lstDetalleRelaciones.Skip(skipPartes).Take(partesXFichero).ToList());

                            if (listaRSBFichero == null || listaRSBFichero.Count <= 0)
                                break;


                            //Setear el nombre del fichero en la lista de partes
                            var listaRSBUnicos = new BindingList<RelacionSBDetail>(listaRSBFichero.Select(d =>
                            {
                                d.CodigoRemesa = detalle.NombreFichero;
                                return d;
                            }).ToList());

                            foreach (var parte in lstDetalleRelaciones)
                            {
                                // Gives the remesa name to every relation in the full list whose
                                // CodParteSB appears in this batch.
                                if (listaRSBUnicos.Any(b => b.ClaveRelacion.CodParteSB == parte.ClaveRelacion.CodParteSB))
                                {
                                    parte.CodigoRemesa = detalle.NombreFichero;
                                }
                            }

                            skipPartes = skipPartes + partesXFichero;
                            if (skipPartes + partesXFichero > countPartes)
                            {
                                partesXFichero = countPartes - skipPartes;
                            }

                            var sbBody = new StringBuilder();
                            sbBody = GenerarRSB(listaRSBFichero);

                            // Renombrar el fichero correctamente en caso de que el parametro de usuario tenga contenido
                            // y exista colisión por la existencia de otro fichero con el mismo nombre.
                            ficheroVerificar = "";
                            var ficheroFinalUsuario = Path.GetFileNameWithoutExtension(detalle.NombreFicheroUsuario);
                            if (firstTime && ficheroFinalUsuario == detalle.NombreFichero)
                            {
                                primeraVez = true;//es el primero que debe obtenar la ruta en el nombre exacto del fichero
                            }
                            if (firstTime)
                            {
                                ficheroVerificar = detalle.Ruta + "\\" + detalle.NombreFicheroUsuario + (!firstTime ? EXTENSION_RSB : string.Empty);
                                firstTime = false;
                            }
                            else
                            {
                                // For later files, primeraVez decides between the user base plus
                                // ordinal and the current remesa name. The RSB extension is always
                                // added.
                                if (!primeraVez)
                                {
                                    //si no uso el parametro de usuario, le añado el ordinal de insercion
                                    ficheroVerificar = detalle.Ruta + "\\" + ficheroFinalUsuario + incNombreFichero.ToString().PadLeft(2, '0') + (!firstTime ? EXTENSION_RSB : string.Empty);
                                }
                                else 
                                {
                                    ficheroVerificar = detalle.Ruta + "\\" + detalle.NombreFichero + (!firstTime ? EXTENSION_RSB : string.Empty);
                                }
                            }

                            // Crear el fichero
                            File.WriteAllText(ficheroVerificar, sbBody.ToString(), Encoding.Default);

                            //  Incrementar +1 el nombre del fichero
                            incNombreFichero = int.Parse(detalle.NombreFichero.Substring(6, 2)) + 1;
                            // Counter step identical to the PAT case. The name needs two digits at
                            // positions 6 and 7, or int.Parse throws and the catch wraps the
                            // error.
                            detalle.NombreFichero = detalle.NombreFichero.Substring(0, 6) +
                                                                   incNombreFichero.ToString().PadLeft(2, '0');
                            

                            var response = new ResponseBase();

                            // Grabar estado
                            foreach (var parte in listaRSBFichero)
                            {
                                // Records the Remesado state for each relation in this file under
                                // the name stamped before the increment.
                                GrabarEstadoPartes(parte.ClaveRelacion.CodParteSB, parte.CodigoRemesa, TipoParte.RelacionSB,
                                    EstadoParte.Remesado);
                            }
                            firstTime = false;
                        }
                        #endregion
                        break;

                }
                // The response is returned as constructed. Nothing in this method writes batch
                // results into it.
                return result;
            }
            catch (ThreadInterruptedException)
            {
                // Interruptions and data access errors roll back an open transaction and are
                // rethrown unchanged.
                if (fachadaDatos.TransaccionAbierta)
                {
                    fachadaDatos.Transaccion_TerminarMal();
                }
                throw;
            }
            catch (DataAccessException)
            {
                if (fachadaDatos.TransaccionAbierta)
                {
                    fachadaDatos.Transaccion_TerminarMal();
                }
                throw;
            }
            catch (Exception ex)
            {
                // Any other error rolls back an open transaction and is wrapped as business error
                // D0001 with trace data.
                if (fachadaDatos.TransaccionAbierta)
                {
                    fachadaDatos.Transaccion_TerminarMal();
                }
                string[] datosTrazaEjecucion = { "Generar Remesa", "ComunBusiness.GenerarRemesa" };
                throw new BusinessException("D0001", false, datosTrazaEjecucion, ex);
            }
            finally
            {
                // Runs after the catch blocks, so it commits only a transaction that is still
                // open, which after a rollback is normally none.
                if (fachadaDatos.TransaccionAbierta)
                {
                    fachadaDatos.Transaccion_TerminarBien();
                }
            }
        }


        /// <summary>
        ///   Importación de Ficheros
        /// </summary>
        /// 
        public FicheroResponse ImportacionFicheros(FicheroBase detalle)
        {
            var resultado = new FicheroResponse();
            try
            {
                // A TipoParte value with no case here returns the new, unfilled FicheroResponse.
                switch (detalle.TipoParte)
                {
                    case TipoParte.ParteConBaja:
                        resultado = ImportacionFicherosPAT(detalle);

                        break;
                    case TipoParte.RelacionSB:
                        resultado = ImportacionFicherosRSB(detalle);

                        break;
                    case TipoParte.PartesCSV:
                        resultado = ImportacionFicherosCSV(detalle);

                        break;
                }

                return resultado;
            }
            catch (ThreadInterruptedException)
            {
                // No transaction is handled at this level. Interruptions and data access errors
                // pass up unchanged, and other errors become D0001.
                throw;
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] datosTrazaEjecucion = { "Importar ficheros", "ComunBusiness.IportacionFicheros" };
                throw new BusinessException("D0001", false, datosTrazaEjecucion, ex);
            }
        }
    }
}
