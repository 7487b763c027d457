/*
 * Provides business operations for SB reports and their injured workers: querying them, loading
 * one with code descriptions filled in, adding workers to an open report, creating, updating,
 * bulk-importing and deleting reports, and filling document fields. Each operation calls the
 * IRelacionSBData and ICodigoDescripcionData objects built over the facade given to the
 * constructor, and ContractsMapper turns the rows they return into entity objects. The write
 * methods start a facade transaction when none is open and end it themselves, with a commit on
 * success and a rollback on failure. Every public method except GrabarPartesImportados lets
 * ThreadInterruptedException and DataAccessException pass unchanged and wraps any other exception
 * in a BusinessException with code D0001. The fields Accidentados and fila keep state between
 * calls of SustitucionCampos.
 */
#region Using
using System;
using System.Collections;
using System.Linq;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities;


using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;

using FENLARO.Comun.Exceptions.Business;
using FENLARO.Comun.Exceptions.Data;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;

using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;

#endregion

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public class RelacionSBBusiness
    {
        /// <summary>
        /// Relative path that climbs three directory levels before entering Presentation, so the
        /// file it reaches depends on the directory it is resolved against.
        /// </summary>
        public const string RUTA_FICHERO_SIN_BAJA = "../../../Presentation/Resources/Documentos/SinBaja.docx";


        /// <summary>
        /// Created in the constructor from the facade passed there, not injected, so it always
        /// works through that same facade instance.
        /// </summary>
        private IRelacionSBData relacionSBData;
        /// <summary>
        /// Used for every code-to-description lookup; built from the same facade as relacionSBData.
        /// </summary>
        private ICodigoDescripcionData codigoDescripcionData;
        private MensajesUsuario mensajesUsuario;
        /// <summary>
        /// Its TransaccionAbierta flag decides whether GrabarNuevo, Grabar and Borrar start a
        /// transaction and whether they end one.
        /// </summary>
        private FachadaDatosRelacionalBase fachadaDatos;
        /// <summary>
        /// Each call to SustitucionCampos adds a table named "Accidentados" to this shared DataSet,
        /// which is replaced first when it already holds one, because DataSet table names must be
        /// unique.
        /// </summary>
        private DataSet Accidentados = new DataSet();
        /// <summary>
        /// Holds the row being built in SustitucionCampos; as a field it keeps pointing at the last
        /// row added after the method returns.
        /// </summary>
        private DataRow fila;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fachadaDatos"></param>
        /// <param name="mensajesUsuario"></param>
        public RelacionSBBusiness(FachadaDatosRelacionalBase fachadaDatos, MensajesUsuario mensajesUsuario)
        {
            this.fachadaDatos = fachadaDatos;
            this.mensajesUsuario = mensajesUsuario;

            this.relacionSBData = new RelacionSBData(fachadaDatos);
            this.codigoDescripcionData = new CodigoDescripcionData(fachadaDatos);

            // Sets the flag on the caller's facade object, so it stays set for every other holder
            // of that instance, not just this class.
            fachadaDatos.RERaiseException = true;

        }

        /// <summary>
        /// Metodo para realziar la consulta
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public BindingList<RelacionSBSnapshot> Consultar(RelacionSBQuery query)
        {
            DataTable dt = null;
            BindingList<RelacionSBSnapshot> data = new BindingList<RelacionSBSnapshot>();
            try
            {
                // The CIF is sent without dashes; CCC and NAF are sent zero-padded, or as an empty
                // string when null. query.Mutua is read without a null check, so a null Mutua
                // raises a NullReferenceException that the general catch wraps as D0001.
                dt = relacionSBData.ConsultarPartesSB(query.RazonSocial, query.CIFEmpresa.ToStringSinGuiones(), query.Ccc != null ? query.Ccc.ToStringConCeros() : string.Empty, query.Mes,
                                                      query.Anio, query.Naff != null ? query.Naff.ToStringConCeros() : string.Empty, query.Estado, query.Mutua.Codigo, query.Impreso,  query.FechaRemesa , query.CodigoRemesa, query.FormatoRemesa);

                // A null table leaves the empty list created above, so callers get an empty list,
                // never null.
                if (dt != null)
                {
                    data = ContractsMapper.MapFromDataTableToBindingList<RelacionSBSnapshot>(dt, new ContractsMapper.DataRowMapper<RelacionSBSnapshot>(
                                ContractsMapper.MapFromDataRowToRelacionSBSnapshot));

                }

                return data;


            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // Thread interruptions and data-layer errors are rethrown unchanged; only other
                // exceptions are wrapped below, so callers can still catch DataAccessException
                // directly.
                throw;
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] args = { "Consultar RelacionSB", "RelacionSBBusiness.Consultar" };
                // Wraps the failure with code D0001, an operation label and the method name as
                // message arguments, and the original exception as the inner exception.
                throw new BusinessException("D0001", false, args, ex);
            }
            finally
            {
                // Runs on every path, including after a return, so the table is disposed once the
                // mapper has built the list or a failure has occurred.
                if (dt != null)
                {
                    dt.Dispose();
                    dt = null;
                }


            }

        }

        /// <summary>
        /// Metodo para devolver el siguiente código de remesa
        /// </summary>
        /// <returns></returns>
        public CodRemesaResponse ObtenerSiguienteCodigoRemesa()
        {
            CodRemesaResponse response = new CodRemesaResponse();
           
            try
            {
                // The next code comes straight from the data layer; this method opens no
                // transaction and does not reserve the value.
                response.CodRemesa = relacionSBData.ObtenerSiguienteCodigoRemesa();
                return response;
               
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] args = { "Obtener RelacionSB", "RelacionSBBusiness.ObtenerSiguienteCodigoRemesa" };
                throw new BusinessException("D0001", false, args, ex);
            }


        }


        /// <summary>
        /// Metodo para obtener los datos de una RelacionSB a partir de la clave
        /// </summary>
        /// <param name="detalle"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public RelacionSBDetail ObtenerDatosRelacionSb(RelacionSBDetail detalle, RelacionSBKey key)
        {
            DataRow dr = null;
            DataTable dtAccidente = null;
            try
            {
                dr = null;
                // The incoming detalle is never read; it is replaced by the object the mapper
                // builds from this row, so values a caller set on it beforehand do not pass
                // through this parameter.
                dr = relacionSBData.ObtenerDatosParteSB(key.CodParteSB);
                detalle = ContractsMapper.MapFromDataRowToRelacionDetail(dr);

                // The same pattern repeats for the province, municipality, mutual entity and CNAE:
                // a lookup runs only when the code is non-empty.
                if (detalle.ProvinciaCentro != null && !string.IsNullOrEmpty(detalle.ProvinciaCentro.Codigo))
                {
                    dr = null;
                    // The lookup passes an empty third argument and today's date, so the
                    // description is the one valid today, not on the report's date.
                    dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.ProvinciaCentro.Tipo), detalle.ProvinciaCentro.Codigo, "", DateTime.Today);
                    // The description is overwritten only when the lookup returns a row with a
                    // non-blank value; otherwise whatever the mapper set stays.
                    if (dr != null && (dr["descripcion"] != DBNull.Value) && (!string.IsNullOrWhiteSpace(dr["descripcion"].ToString())))
                    {
                        detalle.ProvinciaCentro.Descripcion = dr["descripcion"].ToString().Trim();
                    }

                }

                if (detalle.MunicipioCentro != null && !string.IsNullOrEmpty(detalle.MunicipioCentro.Codigo))
                {
                    dr = null;
                    dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.MunicipioCentro.Tipo), detalle.MunicipioCentro.Codigo, "", DateTime.Today);
                    if (dr != null && (dr["descripcion"] != DBNull.Value) && (!string.IsNullOrWhiteSpace(dr["descripcion"].ToString())))
                    {
                        detalle.MunicipioCentro.Descripcion = dr["descripcion"].ToString().Trim();
                    }

                }

                if (detalle.Mutua != null && !string.IsNullOrEmpty(detalle.Mutua.Codigo))
                {
                    dr = null;
                    dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.Mutua.Tipo), detalle.Mutua.Codigo, "", DateTime.Today);
                    if (dr != null && (dr["descripcion"] != DBNull.Value) && (!string.IsNullOrWhiteSpace(dr["descripcion"].ToString())))
                    {
                        detalle.Mutua.Descripcion = dr["descripcion"].ToString().Trim();
                    }

                }

                if (detalle.CodigoCNAE != null && !string.IsNullOrEmpty(detalle.CodigoCNAE.Codigo))
                {
                    dr = null;
                    dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.CodigoCNAE.Tipo), detalle.CodigoCNAE.Codigo, "", DateTime.Today);
                    if (dr != null && (dr["descripcion"] != DBNull.Value) && (!string.IsNullOrWhiteSpace(dr["descripcion"].ToString())))
                    {
                        detalle.CodigoCNAE.Descripcion = dr["descripcion"].ToString().Trim();
                    }

                }


                // Worker rows are loaded separately by the same report code; a null table leaves
                // Accidentados as the mapper left it.
                dtAccidente = relacionSBData.ConsultaTrabajadorSB(key.CodParteSB);

                if (dtAccidente != null)
                {
                    // Uses the NoLimit mapping variant, unlike Consultar and SustitucionCampos,
                    // which call MapFromDataTableToBindingList.
                    detalle.Accidentados = ContractsMapper.MapFromDataTableToBindingListNoLimit<TrabajadorSB>(dtAccidente, new ContractsMapper.DataRowMapper<TrabajadorSB>(ContractsMapper.MapFromDataRowToTrabajadorSB));

                    foreach (TrabajadorSB accidente in detalle.Accidentados)
                    {
                        // Marks each loaded worker unchanged; Grabar skips workers in this state,
                        // so they are written back only if something later changes their
                        // EstadoLogico.
                        accidente.EstadoLogico = EstadoLogico.Inalterado;

                        if (accidente.ParteCuerpo != null && !string.IsNullOrEmpty(accidente.ParteCuerpo.Codigo))
                        {
                            dr = null;
                            // Worker descriptions here are looked up with today's date, whereas
                            // SustitucionCampos uses the accident date.
                            dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(accidente.ParteCuerpo.Tipo), accidente.ParteCuerpo.Codigo, "", DateTime.Today);
                            if (dr != null && (dr["descripcion"] != DBNull.Value) && (!string.IsNullOrWhiteSpace(dr["descripcion"].ToString())))
                            {
                                accidente.ParteCuerpo.Descripcion = dr["descripcion"].ToString().Trim();
                            }

                        }

                        if (accidente.FormaLesion != null && !string.IsNullOrEmpty(accidente.FormaLesion.Codigo))
                        {
                            dr = null;
                            dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(accidente.FormaLesion.Tipo), accidente.FormaLesion.Codigo, "", DateTime.Today);
                            if (dr != null && (dr["descripcion"] != DBNull.Value) && (!string.IsNullOrWhiteSpace(dr["descripcion"].ToString())))
                            {
                                accidente.FormaLesion.Descripcion = dr["descripcion"].ToString().Trim();
                            }

                        }

                        if (accidente.Lesion != null && !string.IsNullOrEmpty(accidente.Lesion.Codigo))
                        {
                            dr = null;
                            dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(accidente.Lesion.Tipo), accidente.Lesion.Codigo, "", DateTime.Today);
                            if (dr != null && (dr["descripcion"] != DBNull.Value) && (!string.IsNullOrWhiteSpace(dr["descripcion"].ToString())))
                            {
                                accidente.Lesion.Descripcion = dr["descripcion"].ToString().Trim();
                            }

                        }

                    }

                }

                return detalle;

            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] args = { "Obtener RelacionSB", "RelacionSBBusiness.ObtenerDatosRelacionSb" };
                throw new BusinessException("D0001", false, args, ex);
            }

        }

        /// <summary>
        /// Metodo para obtener los datos de la RelacionSB completa a remesar
        /// </summary>
        /// <param name="listaClaves"></param>
        /// <returns></returns>
        public BindingList<RelacionSBDetail> ObtenerDatosRemesar(BindingList<RelacionSBKey> listaClaves)
        {
            BindingList<RelacionSBDetail> listaDetail = new BindingList<RelacionSBDetail>();
            RelacionSBDetail detail = new RelacionSBDetail();
            try
            {
                // Any failure stops the loop and is rethrown or wrapped, so no partial list is
                // returned; an empty key list returns an empty list.
                foreach (RelacionSBKey key in listaClaves)
                {
                    // The key is set before the call, but ObtenerDatosRelacionSb replaces the
                    // object with the mapper's result.
                    detail.ClaveRelacion = key;
                    detail = ObtenerDatosRelacionSb(detail, key);
                    listaDetail.Add(detail);
                    // A fresh instance for each key keeps every list entry a distinct object.
                    detail = new RelacionSBDetail();
                }

                return listaDetail;

            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] args = { "Obtener DatosRemesar", "RelacionSBBusiness.ObtObtenerDatosRemesarener" };
                throw new BusinessException("D0001", false, args, ex);
            }

        }

       
        /// <summary>
        /// Metodo para obtener los datos de una RelacionSB a partir de la clave
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public RelacionSBDetail Obtener(RelacionSBKey key)
        {
            RelacionSBDetail detail = new RelacionSBDetail();
            
            try
            {
                // Single-key form of ObtenerDatosRemesar; the key assignment is again followed by
                // the object being replaced inside ObtenerDatosRelacionSb.
                detail.ClaveRelacion = key;
                detail = ObtenerDatosRelacionSb(detail, key);
                return detail;

            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] args = { "Obtener RelacionSB", "RelacionSBBusiness.Obtener" };
                throw new BusinessException("D0001", false, args, ex);
            }

        }



        /// <summary>
        /// Metodo que comprueba si un parte ya esta creado
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public RelacionSBResponse ValidarParte(RelacionSBKey key)
        {
            RelacionSBDetail detail = new RelacionSBDetail();
            RelacionSBResponse response = new RelacionSBResponse();
            bool TrabSBcreado = false;

            // This method opens no transaction of its own, although it inserts rows.
            try
            {
                long codTrabSB = 0;
                string cccYRegimen;

                // The lookup key is the zero-padded CCC, or the zero-padded NAF when the key has
                // no CCC.
                if (key.Ccc == null)
                {
                    cccYRegimen = key.Naff.ToStringConCeros();
                }
                else
                {
                    cccYRegimen = key.Ccc.ToStringConCeros();
                }

                // Only a report not yet remitted for that CCC/NAF, month and year qualifies; when
                // none exists nothing is written and the response is marked invalid.
                DataRow dr = relacionSBData.ObtenerParteSBNoRemesado(cccYRegimen, key.Mes, key.Anio);

                if (dr != null)
                {
                    detail = ContractsMapper.MapFromDataRowToRelacionDetail(dr);

                    // Alta de trabajadores al parte de SB

                    foreach (TrabajadorSB trabajador in key.Accidentados)
                    {
                        // A worker counts as already present when the report has a row with the
                        // same IPF type, IPF key and accident date.
                        DataRow drSB = relacionSBData.ObtenerDatosTrabajadorSB(detail.ClaveRelacion.CodParteSB, trabajador.IPF.TipoIPF.ToString(), trabajador.IPF.ClaveIPF, trabajador.FechaAccidente);
                        // The last code is read again in every iteration, after any insert in the
                        // previous one. For example, if it returns 3, the next new worker is
                        // stored as 4, and the following query sees that insert.
                        codTrabSB = relacionSBData.ObtenerUltimoCodTrabajadorSB(detail.ClaveRelacion.CodParteSB);

                        if (drSB == null)
                        {
                            // The pre-increment both assigns the new code to the worker object and
                            // keeps the local in step.
                            trabajador.CodTrabSB = ++codTrabSB;
                            relacionSBData.CrearDatosTrabajadorSB(detail.ClaveRelacion.CodParteSB, trabajador.CodTrabSB, trabajador.NombreCompleto.ToString(), trabajador.Naff.ToStringSinBarras(), trabajador.IPF.TipoIPF.ToString(), trabajador.IPF.ClaveIPF, trabajador.Sexo, trabajador.Contrato, trabajador.FechaAccidente, trabajador.FormaLesion.Codigo.ToString(), trabajador.ParteCuerpo.Codigo.ToString(), trabajador.Lesion.Codigo.ToString());
                            TrabSBcreado = true;
                        }

                    }
                }


                // Valid means only that a matching open report was found, even if every worker was
                // already on it.
                response.ValidationResults.IsValidResponse = dr != null ? true : false;

                // The key is returned only when at least one worker was inserted, so a response
                // whose workers were all duplicates is valid but carries no key.
                if (TrabSBcreado)
                {
                    response.RelacionSBKey = (new RelacionSBKey { CodParteSB = detail.ClaveRelacion.CodParteSB });

                }

                return response;





            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] args = { "Validar RelacionSB", "RelacionSBBusiness.ValidarParte" };
                throw new BusinessException("D0001", false, args, ex);
            }

        }

        /// <summary>
        /// Metodo para guardar la RelacionSB
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        public RelacionSBResponse GrabarNuevo(RelacionSBDetail detail)
        {
            try
            {
                RelacionSBResponse response = new RelacionSBResponse();
                // When the caller already has a transaction open, this method joins it instead of
                // starting one.
                if (!fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_Comenzar();

                // Sanitizes the detail in place before any value is read, so the caller's object
                // shows the replaced text afterwards.
                SustituirCaracteresInvalidos(detail);

                long? codParteSB = 0;
                long? codTrab = 0;

                string cccYRegimen = "";

                // A present and complete CCC is used. Otherwise the NAF is stored in the same
                // column, and Plantilla is forced to 0 because a NAF centre carries no staff
                // count.
                if(detail.CccCentro != null && !detail.CccCentro.EstaIncompleto())
                {
                    cccYRegimen = detail.CccCentro.ToStringConCeros();
                }
                else
                {
                    cccYRegimen = detail.NaffCentro.ToStringConCeros(); 
                    detail.Plantilla = 0;
                }
                

          
                // Missing mutual entity, CIF and CNAE codes become ""; province and municipality
                // become null or are parsed with int.Parse, so a non-numeric code throws
                // FormatException, which leads to a rollback and D0001. New reports start as
                // PendienteValidar, and an empty shipment format is stored as "1".
                codParteSB = relacionSBData.CrearPartesSB(detail.Mes, detail.Anio, (detail.Mutua != null && !string.IsNullOrEmpty(detail.Mutua.Codigo) ? detail.Mutua.Codigo : ""), (detail.CIFEmpresa != null && detail.CIFEmpresa.Numero != null && !string.IsNullOrEmpty(detail.CIFEmpresa.Numero) ? detail.CIFEmpresa.ToStringSinGuiones() : ""), detail.RazonSocial, cccYRegimen, detail.Plantilla,
                                                          detail.ProvinciaCentro != null && !string.IsNullOrEmpty(detail.ProvinciaCentro.Codigo) ? int.Parse(detail.ProvinciaCentro.Codigo) : (int?)null, detail.MunicipioCentro != null && !string.IsNullOrEmpty(detail.MunicipioCentro.Codigo) ? int.Parse(detail.MunicipioCentro.Codigo) : (int?)null,
                                                          detail.DesCNAE, detail.CodigoCNAE != null && !string.IsNullOrEmpty(detail.CodigoCNAE.Codigo) ? detail.CodigoCNAE.Codigo : "", 
                                                          detail.NombreCompleto, detail.EnCalidad, detail.LugarExpedicion, detail.FechaExpedicion, EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteValidar), !string.IsNullOrEmpty(detail.FormatoRemesa) ? detail.FormatoRemesa : "1");
                // Casting the nullable code throws InvalidOperationException if the data layer
                // returns null.
                detail.ClaveRelacion = (new RelacionSBKey { CodParteSB = (long)codParteSB });


                //Guardar los trabajadores
                foreach (TrabajadorSB trabajador in detail.Accidentados)
                {
                    // The last worker code is queried before each insert. For example, if it
                    // returns 2, the worker becomes 3 and the next iteration sees that row.
                    codTrab = relacionSBData.ObtenerUltimoCodTrabajadorSB(detail.ClaveRelacion.CodParteSB);
                    trabajador.CodTrabSB = codTrab.Value + 1;
                    // FormaLesion, ParteCuerpo, Lesion, IPF, Naff and NombreCompleto are
                    // dereferenced without null checks, so each worker must have them set.
                    relacionSBData.CrearDatosTrabajadorSB(detail.ClaveRelacion.CodParteSB, trabajador.CodTrabSB, trabajador.NombreCompleto.ToString(), trabajador.Naff.ToStringSinBarras(), trabajador.IPF.TipoIPF.ToString(), trabajador.IPF.ClaveIPF, trabajador.Sexo, trabajador.Contrato, trabajador.FechaAccidente, trabajador.FormaLesion.Codigo.ToString(), trabajador.ParteCuerpo.Codigo.ToString(), trabajador.Lesion.Codigo.ToString());
                }

          
                
                response.ValidationResults.IsValidResponse = true;
                response.RelacionSBKey = (new RelacionSBKey { CodParteSB = (long)codParteSB });

                // Commits whatever transaction is open, including one the caller opened before
                // this method joined it.
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarBien();
                return response;



            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // Each failure path rolls back the open transaction before the exception leaves
                // the method.
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (DataAccessException)
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (Exception ex)
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                string[] args = { "GrabarNuevo RelacionSB", "RelacionSBBusiness.GrabarNuevo" };
                throw new BusinessException("D0001", false, args, ex);
            }
            finally
            {
                // Ends any transaction the facade still reports open with a commit; on the normal
                // path it has already been ended above.
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarBien();
            }


        }

        /// <summary>
        /// Metodo para guardar la RelacionSB
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        public RelacionSBResponse Grabar(RelacionSBDetail detail)
        {
            try
            {
                RelacionSBResponse response = new RelacionSBResponse();
                if (!fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_Comenzar();

                SustituirCaracteresInvalidos(detail);

                string cccYRegimen = "";

                // Unlike GrabarNuevo, the CCC or NAF is written with ToStringSinBarras rather than
                // zero-padded, with the same Plantilla = 0 rule for the NAF case.
                if (detail.CccCentro != null && !detail.CccCentro.EstaIncompleto())
                {
                    cccYRegimen = detail.CccCentro.ToStringSinBarras();
                }
                else
                {
                    cccYRegimen = detail.NaffCentro.ToStringSinBarras();
                    detail.Plantilla = 0;
                }

                long? codTrab = 0;

                // The report state is set on every save. GuardarRemesar marks it pending shipment,
                // otherwise it reverts to pending validation. An empty shipment format is stored as ""
                // rather than "1".
                relacionSBData.ModificarDatosPartesSB(detail.ClaveRelacion.CodParteSB, detail.Mes, detail.Anio, (detail.Mutua != null && !string.IsNullOrEmpty(detail.Mutua.Codigo) ? detail.Mutua.Codigo : ""), (detail.CIFEmpresa != null && detail.CIFEmpresa.Numero != null && !string.IsNullOrEmpty(detail.CIFEmpresa.Numero) ? detail.CIFEmpresa.ToStringSinGuiones() : ""), detail.RazonSocial, cccYRegimen, detail.Plantilla,
                                                          detail.ProvinciaCentro != null && !string.IsNullOrEmpty(detail.ProvinciaCentro.Codigo) ? int.Parse(detail.ProvinciaCentro.Codigo) : (int?)null, detail.MunicipioCentro != null && !string.IsNullOrEmpty(detail.MunicipioCentro.Codigo) ? int.Parse(detail.MunicipioCentro.Codigo) : (int?)null, detail.DesCNAE, 
                                                          detail.CodigoCNAE != null && !string.IsNullOrEmpty(detail.CodigoCNAE.Codigo) ? detail.CodigoCNAE.Codigo : "", detail.NombreCompleto, detail.EnCalidad, detail.LugarExpedicion, 
                                                          detail.FechaExpedicion, (detail.GuardarRemesar == true ? EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteRemesar) : EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteValidar)), !string.IsNullOrEmpty(detail.FormatoRemesa) ? detail.FormatoRemesa : "");

                //las filas que sean nuevas las añadimos,las modificadas las cambiamos y las eliminadas las borramos

                foreach (TrabajadorSB trabajador in detail.Accidentados.Where(i => i.EstadoLogico != EstadoLogico.Inalterado).ToList())
                {
                    // The filtered set is copied with ToList before the loop. A worker flagged new
                    // and not deleted is inserted; one flagged new and deleted skips creation and
                    // reaches the delete branch; otherwise Modificado updates and Borrado deletes
                    // by report code and CodTrabSB.
                    if (trabajador.Nuevo == true && (trabajador.EstadoLogico != EstadoLogico.Borrado))
                    {
                        codTrab = relacionSBData.ObtenerUltimoCodTrabajadorSB(detail.ClaveRelacion.CodParteSB);
                        // New codes follow the same rule as in GrabarNuevo: the last code read for
                        // the report, plus one.
                        trabajador.CodTrabSB = codTrab.Value + 1;
                        relacionSBData.CrearDatosTrabajadorSB(detail.ClaveRelacion.CodParteSB, trabajador.CodTrabSB, trabajador.NombreCompleto.ToString(), trabajador.Naff.ToStringSinBarras(), trabajador.IPF.TipoIPF.ToString(), trabajador.IPF.ClaveIPF, trabajador.Sexo, trabajador.Contrato, trabajador.FechaAccidente, trabajador.FormaLesion.Codigo.ToString(), trabajador.ParteCuerpo.Codigo.ToString(), trabajador.Lesion.Codigo.ToString());

                    }
                    else if (trabajador.EstadoLogico == EstadoLogico.Modificado)
                    {
                        relacionSBData.ModificarDatosTrabajadorSB(detail.ClaveRelacion.CodParteSB, trabajador.CodTrabSB, trabajador.NombreCompleto.ToString(), trabajador.Naff.ToStringSinBarras(), trabajador.IPF.TipoIPF.ToString(), trabajador.IPF.ClaveIPF, trabajador.Sexo, trabajador.Contrato, trabajador.FechaAccidente, trabajador.FormaLesion.Codigo.ToString(), trabajador.ParteCuerpo.Codigo.ToString(), trabajador.Lesion.Codigo.ToString());
                    }
                    else if (trabajador.EstadoLogico == EstadoLogico.Borrado)
                    {
                        // Deletion passes the NAF and IPF along with the report and worker codes.
                        relacionSBData.BorrarDatosTrabajadorSB(detail.ClaveRelacion.CodParteSB, trabajador.CodTrabSB, trabajador.Naff.ToStringSinBarras(), trabajador.IPF.TipoIPF.ToString(), trabajador.IPF.ClaveIPF);

                    }
                }

                //creamos la empresa si se ha marcado y si no se esta modificando
                if (detail.CrearEmpresa == true)
                {

                    // Creation takes precedence when both flags are set. Both branches read
                    // CccCentro, CIFEmpresa, ProvinciaCentro, MunicipioCentro, DesCNAE and
                    // CodigoCNAE without null checks and parse the province and municipality as
                    // integers, so those must be present and numeric or the whole save rolls back.
                    relacionSBData.CrearEmpresas(detail.CccCentro.ToStringSinBarras(), detail.CIFEmpresa.ToStringSinGuiones(), detail.RazonSocial, detail.Plantilla, int.Parse(detail.ProvinciaCentro.Codigo), int.Parse(detail.MunicipioCentro.Codigo), detail.DesCNAE.ToString(),
                                                detail.CodigoCNAE.Codigo.ToString(), null, null, null, null, null);
                }
                else if (detail.ModificarEmpresa == true)
                {
                    relacionSBData.ModificarEmpresas(detail.CccCentro.ToStringSinBarras(), detail.CIFEmpresa.ToStringSinGuiones(), detail.RazonSocial, detail.Plantilla, int.Parse(detail.ProvinciaCentro.Codigo), int.Parse(detail.MunicipioCentro.Codigo), detail.DesCNAE.ToString(), detail.CodigoCNAE.Codigo.ToString());
                }

                response.ValidationResults.IsValidResponse = true;
                // The response echoes the incoming key; Grabar never creates a new report code.
                response.RelacionSBKey = (new RelacionSBKey { CodParteSB = detail.ClaveRelacion.CodParteSB });

                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarBien();
                return response;



            }
            catch (System.Threading.ThreadInterruptedException)
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (DataAccessException)
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (Exception ex)
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                string[] args = { "Grabar RelacionSB", "RelacionSBBusiness.Grabar" };
                throw new BusinessException("D0001", false, args, ex);
            }
            finally
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarBien();
            }


        }

        public PartesImportadosResponse GrabarPartesImportados(BindingList<RelacionSBDetail> listaPartes)
        {
            // Correctos and Incorrectos are incremented from whatever the new response object
            // starts with; an empty list leaves them untouched.
            PartesImportadosResponse partesResponse = new PartesImportadosResponse();

            foreach (RelacionSBDetail diagImp in listaPartes)
            {
                try
                {
                    // Each item goes through GrabarNuevo on its own. When no outer transaction is
                    // open, each is committed or rolled back separately, so earlier successes stay
                    // saved after a later failure.
                    if (GrabarNuevo(diagImp).ValidationResults.IsValidResponse)
                    {
                        partesResponse.Correctos++;
                    }
                }
                catch
                {
                    //contamos los que han fallado
                    partesResponse.Incorrectos++;
                    // Every exception, including thread interruption and DataAccessException, is
                    // counted as a failure and swallowed, and the loop continues with the next
                    // report.
                    continue;

                }

            }

            return partesResponse;


        }

        public RelacionSBResponse Borrar(long codpartesb)
        {
            RelacionSBResponse response = new RelacionSBResponse();
            try
            {
                if (!fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_Comenzar();
                // The report row and then its worker rows are deleted inside one transaction, so a
                // failure in either rolls both back.
                relacionSBData.BorrarPartes(codpartesb);
                relacionSBData.BorrarDatosTrabajadorParteSB(codpartesb);

                response.ValidationResults.IsValidResponse = true;
                // The response returns the code that was passed in, without confirming that any
                // row existed.
                response.RelacionSBKey = (new RelacionSBKey { CodParteSB = codpartesb });
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarBien();
                return response;



            }
            catch (System.Threading.ThreadInterruptedException)
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (DataAccessException)
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (Exception ex)
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                string[] args = { "Borrar RelacionSB", "RelacionSBBusiness.Borrar" };
                throw new BusinessException("D0001", false, args, ex);
            }
            finally
            {
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarBien();
            }

        }


        /// <summary>
        /// Rellena los campos del documento con los datos de la RelacionSB
        /// y genera la tabla de accidentados.
        /// </summary>
        /// <param name="campos">Campos que se deben rellenar.</param>
        /// <returns>Los campos rellenados.</returns>
        private Hashtable SustitucionCampos(Hashtable campos, RelacionSBDetail detalle, RelacionSBKey key)
        {
            // This freshly loaded object is used only for the worker table; every header field
            // below comes from the detalle parameter instead.
            RelacionSBDetail detail = new RelacionSBDetail();

            //Recogemos los datos de RelacionSB y Trabajadores_SB
            detail = ContractsMapper.MapFromDataRowToRelacionDetail(relacionSBData.ObtenerDatosParteSB(key.CodParteSB));
            

            DataTable dtAccidente = null;
            dtAccidente = relacionSBData.ConsultaTrabajadorSB(key.CodParteSB);

            // The worker rows are read from the store, so unsaved changes in detalle.Accidentados
            // do not appear in the table.
            detail.Accidentados = ContractsMapper.MapFromDataTableToBindingList<TrabajadorSB>(dtAccidente, new ContractsMapper.DataRowMapper<TrabajadorSB>(ContractsMapper.MapFromDataRowToTrabajadorSB));

            DataRow dr = null;
            dr = relacionSBData.ObtenerDatosParteSB(key.CodParteSB);
            // Hashtable.Add throws ArgumentException on a key that already exists, so campos must
            // not hold any of these keys beforehand.
            campos.Add("Mes", detalle.Mes);
            campos.Add("Anio", detalle.Anio);
            campos.Add("RazonSocial", (detalle.RazonSocial != null && !string.IsNullOrWhiteSpace(detalle.RazonSocial)) ? detalle.RazonSocial.ToString().Trim() : string.Empty);
            campos.Add("cif", (detalle.CIFEmpresa != null && !string.IsNullOrWhiteSpace(detalle.CIFEmpresa.Numero)) ? detalle.CIFEmpresa.ToString().Trim() : string.Empty);
            // The CCC is printed only when its Secuencia is set; otherwise the field is empty.
            campos.Add("ccc", (detalle.CccCentro != null && detalle.CccCentro.Secuencia != null) ? detalle.CccCentro.ToString().Trim() : string.Empty);
            string numNaf = string.Empty;
            // NaffCentro is dereferenced without a null check, so it must be set. For example,
            // Provincia 8, Secuencia 12345 and DigitoControl 7 give "08/00012345/07".
            if ((detalle.NaffCentro.Secuencia != null) && (!string.IsNullOrWhiteSpace(detalle.NaffCentro.Secuencia.ToString())))
            {
                numNaf = detalle.NaffCentro.Provincia.ToString().PadLeft(2, '0')
                + "/"
                + detalle.NaffCentro.Secuencia.ToString().PadLeft(8, '0')
                + "/"
                + detalle.NaffCentro.DigitoControl.ToString().PadLeft(2, '0');
            }
            campos.Add("naf", numNaf);
            campos.Add("plantilla", detalle.Plantilla != null ? detalle.Plantilla.ToString().Trim() : string.Empty);
            campos.Add("CodProvincia", (detalle.ProvinciaCentro != null && !string.IsNullOrWhiteSpace(detalle.ProvinciaCentro.Codigo)) ? detalle.ProvinciaCentro.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesProvincia", (detalle.ProvinciaCentro != null && !string.IsNullOrWhiteSpace(detalle.ProvinciaCentro.Descripcion)) ? detalle.ProvinciaCentro.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("CodMunicipio", (detalle.MunicipioCentro != null && !string.IsNullOrWhiteSpace(detalle.MunicipioCentro.Codigo)) ? detalle.MunicipioCentro.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesMunicipio", (detalle.MunicipioCentro != null && !string.IsNullOrWhiteSpace(detalle.MunicipioCentro.Descripcion)) ? detalle.MunicipioCentro.Descripcion.ToString().Trim() : string.Empty);
            campos.Add("Actividad", (detalle.DesCNAE != null && !string.IsNullOrWhiteSpace(detalle.DesCNAE)) ? detalle.DesCNAE.ToString().Trim() : string.Empty);
            campos.Add("CodActividad", (detalle.CodigoCNAE != null && !string.IsNullOrWhiteSpace(detalle.CodigoCNAE.Codigo)) ? detalle.CodigoCNAE.Codigo.ToString().Trim() : string.Empty);
            campos.Add("DesActividad", (detalle.CodigoCNAE != null && !string.IsNullOrWhiteSpace(detalle.CodigoCNAE.Descripcion)) ? detalle.CodigoCNAE.Descripcion.ToString().Trim() : string.Empty);

            //Generamos la tabla de Accidentados
            int pos = 0;
            // Columns added by name alone default to the string type, so every cell holds text or
            // stays DBNull.
            DataTable dt = new DataTable("Accidentados");
            dt.Columns.Add("numero");
            dt.Columns.Add("NombreTrabajador");
            dt.Columns.Add("Sexo");
            dt.Columns.Add("Naf");
            dt.Columns.Add("IPF");
            dt.Columns.Add("TipoIPF");
            dt.Columns.Add("FecAccidente");
            dt.Columns.Add("Contrato");
            dt.Columns.Add("Contacto");
            dt.Columns.Add("ParteCuerpo");
            dt.Columns.Add("DesLesion");
            foreach (TrabajadorSB tSB in detail.Accidentados)
            {
                fila = dt.NewRow();
                // The post-increment numbers rows from 0: the first worker gets "0", the second
                // "1".
                fila["numero"] = string.Format("{0}", pos++);
                fila["NombreTrabajador"] = tSB.NombreCompleto.ToString().Trim();
                string sexo = "";
                if (!string.IsNullOrEmpty(tSB.Sexo))
                {
                    // The stored sex code is turned into the enum and then into its display
                    // description; an empty code leaves the cell as "".
                    sexo = EnumMapper.DecodeEnumSexoDes(EnumMapper.CodeEnumSexo(tSB.Sexo));
                }
                fila["Sexo"] = sexo;
                fila["Naf"] = tSB.Naff.ToString().Trim();
                fila["IPF"] = tSB.IPF.ClaveIPF.ToString().Trim();
                fila["TipoIPF"] = tSB.IPF.TipoIPF.ToString().Trim();
                //consultamos los datos del contrato
                if (tSB.TipoContrato != null && !string.IsNullOrEmpty(tSB.TipoContrato.Codigo))
                {
                    dr = null;
                    // Descriptions here are dated by the accident date, or today when it is
                    // missing. The returned row is indexed without a null check, so each lookup
                    // must find a row; the Contrato cell stays DBNull when the worker has no
                    // contract type.
                    dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(tSB.TipoContrato.Tipo), tSB.TipoContrato.Codigo, "", tSB.FechaAccidente.HasValue ? tSB.FechaAccidente.Value : DateTime.Today);
                    fila["Contrato"] = dr["descripcion"].ToString().Trim();
                }
                // FechaAccidente.Value throws InvalidOperationException when the date is missing,
                // even though the lookups above allow for that case.
                fila["FecAccidente"] = tSB.FechaAccidente.Value.ToShortDateString().Trim();
                if (tSB.FormaLesion != null && !string.IsNullOrEmpty(tSB.FormaLesion.Codigo))
                {
                    dr = null;
                    dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(tSB.FormaLesion.Tipo), tSB.FormaLesion.Codigo, "", tSB.FechaAccidente.HasValue ? tSB.FechaAccidente.Value : DateTime.Today);
                    fila["Contacto"] = dr["descripcion"].ToString().Trim();
                }

                if (tSB.ParteCuerpo != null && !string.IsNullOrEmpty(tSB.ParteCuerpo.Codigo))
                {
                    dr = null;
                    dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(tSB.ParteCuerpo.Tipo), tSB.ParteCuerpo.Codigo, "", tSB.FechaAccidente.HasValue ? tSB.FechaAccidente.Value : DateTime.Today);
                    fila["ParteCuerpo"] = dr["descripcion"].ToString().Trim();
                }

                if (tSB.Lesion != null && !string.IsNullOrEmpty(tSB.Lesion.Codigo))
                {
                    dr = null;
                    dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(tSB.Lesion.Tipo), tSB.Lesion.Codigo, "", tSB.FechaAccidente.HasValue ? tSB.FechaAccidente.Value : DateTime.Today);
                    fila["DesLesion"] = dr["descripcion"].ToString().Trim();
                }

                // Rows are added in the order the workers came back from the store.
                dt.Rows.Add(fila);
            }
            if (Accidentados.Tables.Contains("Accidentados"))
                Accidentados = new DataSet();
            // The table is stored in the Accidentados field rather than in campos, so callers read
            // it from there.
            Accidentados.Tables.Add(dt);

            //Recogemos los datos de Datos_Sb_Parte
            campos.Add("Nombre", !string.IsNullOrEmpty(detalle.NombreCompleto) ? detalle.NombreCompleto.ToString() : string.Empty);
            campos.Add("EnCalidad", !string.IsNullOrEmpty(detalle.EnCalidad) ? detalle.EnCalidad.ToString() : string.Empty);
            campos.Add("Expedicion", !string.IsNullOrEmpty(detalle.LugarExpedicion) ? detalle.LugarExpedicion.ToString() : string.Empty);
            // FechaExpedicion uses the current culture's short date format, like the accident
            // dates above.
            campos.Add("FecExpedicion", detalle.FechaExpedicion != null ? detalle.FechaExpedicion.Value.ToShortDateString() : string.Empty);
            campos.Add("CodEntidad", (detalle.Mutua != null && !string.IsNullOrEmpty(detalle.Mutua.Codigo)) ? detalle.Mutua.Codigo.ToString() : string.Empty);
            campos.Add("DesEntidad", (detalle.Mutua != null && !string.IsNullOrEmpty(detalle.Mutua.Descripcion)) ? detalle.Mutua.Descripcion.ToString() : string.Empty);

            // Returns the same Hashtable instance that was passed in, now filled.
            return campos;
        }


        /// <summary>
        /// Si aparece algun caracter no valido lo  sustituimos mediante expresiones regulares
        /// </summary>
        /// <param name="detalle"></param>
        private void SustituirCaracteresInvalidos(RelacionSBDetail detalle)
        {
            // A one-character negated character class inside a group, so each match is a single
            // character outside the allowed set.
            string loQueNoQuiero = "([^%-;?-Za-z¿-ÖØ-öø-ÿ\\s\\!\\\"\\=\\\\\\!ºª])";

            // Each such character becomes one space, so the text keeps its length; null or empty
            // values are left as they are.
            detalle.RazonSocial = !string.IsNullOrEmpty(detalle.RazonSocial) ? Regex.Replace(detalle.RazonSocial,
                loQueNoQuiero, " ") : detalle.RazonSocial;

            detalle.DesCNAE = !string.IsNullOrEmpty(detalle.DesCNAE ) ? Regex.Replace(detalle.DesCNAE, loQueNoQuiero,  " ") : detalle.DesCNAE;
            detalle.NombreCompleto = !string.IsNullOrEmpty(detalle.NombreCompleto) ? Regex.Replace(detalle.NombreCompleto, loQueNoQuiero, " ") : detalle.NombreCompleto;
            detalle.EnCalidad = !string.IsNullOrEmpty(detalle.EnCalidad) ? Regex.Replace(detalle.EnCalidad, loQueNoQuiero, " ") : detalle.EnCalidad;
            detalle.LugarExpedicion = !string.IsNullOrEmpty(detalle.LugarExpedicion) ? Regex.Replace(detalle.LugarExpedicion, loQueNoQuiero, " ") : detalle.LugarExpedicion;

            // Among the workers only NombreCompleto is sanitized, and Accidentados must not be
            // null.
            foreach (TrabajadorSB t in detalle.Accidentados)
			{
                t.NombreCompleto = !string.IsNullOrEmpty(t.NombreCompleto) ? Regex.Replace(t.NombreCompleto, loQueNoQuiero, " ") : t.NombreCompleto;
            }

        }

    }
}
