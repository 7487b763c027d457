/*
 * Business layer for user security records: it lists users matching a filter, fetches one user,
 * saves a batch of new, changed and deleted users, and reports per-operation access values for a
 * user. Every call goes through one SeguridadData object built on the facade passed to the
 * constructor. Data tables and rows are turned into SeguridadSnapshot objects by ContractsMapper.
 * ThreadInterruptedException and DataAccessException pass through unchanged. Any other exception
 * is wrapped in a BusinessException with code D0001 and an action name plus method name as
 * arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using FENLARO.Comun.Exceptions.Business;
using FENLARO.Comun.Exceptions.Data;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public class SeguridadBusiness
    {

        /// <summary>
        /// Built in the constructor on the same facade object whose transaction Grabar opens and
        /// closes.
        /// </summary>
        private FENLARO.Accidentes.AyudaDelta.Data.ISeguridadData seguridadData;
        private FENLARO.Comun.Delta.Fachada.MensajesUsuario.MensajesUsuario mensajesUsuario;
        /// <summary>
        /// Grabar reads TransaccionAbierta on this facade to decide whether it owns the
        /// transaction.
        /// </summary>
        private Fenlaro.Comun.Delta.FuenteDatos.Relacional.FachadaDatosRelacionalBase fachadaDatos;

        /// <summary>
        /// Constructor por defecto de la clase, creando los distintos objetos asociados a la misma
        /// </summary>
        /// <param name="fachadaDatos">Fachada de acceso a datos relacionales</param>
        /// <param name="mensajesUsuario">Objeto de mensajes al usuario</param>
        public SeguridadBusiness(Fenlaro.Comun.Delta.FuenteDatos.Relacional.FachadaDatosRelacionalBase fachadaDatos,
            FENLARO.Comun.Delta.Fachada.MensajesUsuario.MensajesUsuario mensajesUsuario)
        {
            // Asigno a los valores de los atributos
            this.fachadaDatos = fachadaDatos;
            this.mensajesUsuario = mensajesUsuario;

            // Creo el objeto seguridadData
            seguridadData = new FENLARO.Accidentes.AyudaDelta.Data.SeguridadData(fachadaDatos);

            // This changes the caller's facade object, so other code holding the same facade sees
            // the new setting too.
            fachadaDatos.RERaiseException = true;
        }

        #region Métodos de acceso a datos


        public BindingList<SeguridadSnapshot> Consultar (SeguridadQuery query) {

            DataTable dt = null;
            try {

                // A null query throws NullReferenceException here, which the general catch wraps
                // in a BusinessException.
                dt = seguridadData.Consultar(query.Usuario, query.Nombre);

                // A null table yields an empty list instead of null. The return value is built
                // before the finally block disposes the table, so mapping always reads live data.
                return dt == null ? new BindingList<SeguridadSnapshot>() : 
                    ContractsMapper.MapFromDataTableToBindingList<SeguridadSnapshot>(
                        dt, ContractsMapper.MapFromDataRowToSeguridadSnapshot);
            }
            catch (System.Threading.ThreadInterruptedException) { throw; }
            catch (DataAccessException) { throw; }
            catch (Exception e)
            {
                string[] args = { "Consultar Seguridades", "SeguridadBusiness.Consultar" };
                throw new BusinessException("D0001", false, args, e);
            }
            finally
            {
                if (dt != null)
                {
                    dt.Dispose();
                    dt = null;
                }
            }
        }


        /// <summary>
        /// Looks up by query.Usuario only; the query's Nombre is not passed on.
        /// </summary>
        public SeguridadSnapshot Obtener(SeguridadQuery query)
        {

            DataRow dr = null;
            try
            {

                dr = seguridadData.Obtener(query.Usuario);
                // Returns null when no row is found, unlike Consultar, which returns an empty
                // list.
                return dr == null ? null : ContractsMapper.MapFromDataRowToSeguridadSnapshot(dr);
            }
            catch (System.Threading.ThreadInterruptedException) { throw; }
            catch (DataAccessException) { throw; }
            catch (Exception e)
            {
                string[] args = { "Obtener Usuario", "SeguridadBusiness.Obtener" };
                throw new BusinessException("D0001", false, args, e);
            }
            finally
            {
                if (dr != null)
                {
                    // This clears only the local reference; the row itself is not disposed.
                    dr = null;
                }
            }
        }


        /// <summary>
        /// Saves every snapshot in one transaction. Any failure rolls back the whole batch when
        /// Grabar opened the transaction; a transaction opened by the caller is left to the caller.
        /// </summary>
        public SeguridadResponse Grabar(BindingList<SeguridadSnapshot> usuarios)
        {
            // Set only when this call opened the transaction, so rollback and commit never touch a
            // transaction the caller owns.
            bool transaccionPropia = false;
            try
            {
                SeguridadResponse response = new SeguridadResponse();

                // When the caller already has a transaction open, the batch runs inside it and the
                // caller decides how it ends.
                if (!fachadaDatos.TransaccionAbierta) {
					fachadaDatos.Transaccion_Comenzar();
					transaccionPropia = true;
				}

                foreach (SeguridadSnapshot usuario in usuarios)
                {
                    // Snapshots in any state other than Nuevo, Modificado or Borrado match no case
                    // and are skipped without error.
                    switch (usuario.EstadoLogico)
                    {
                        case EstadoLogico.Nuevo:
                            seguridadData.Crear(
                                                usuario.Usuario,
                                                usuario.Nombre,
                                                usuario.Administracion,
                                                usuario.Configuracion,
                                                usuario.Borrado,
                                                usuario.Gestion
                                                );

                            break;
                        case EstadoLogico.Modificado:
                            seguridadData.Modificar(
                                                usuario.Usuario,
                                                usuario.Nombre,
                                                usuario.Administracion,
                                                usuario.Configuracion,
                                                usuario.Borrado,
                                                usuario.Gestion
                                                );
                            break;
                        case EstadoLogico.Borrado:
                            // Deletion needs only the user key; the other fields are ignored.
                            seguridadData.Borrar(
                                                usuario.Usuario
                                                );

                            break;
                    }

                }

                // The response is returned empty; the commit in finally runs after this value is
                // computed.
                return response;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // Each catch rolls back only a transaction this call started, then rethrows.
                if (transaccionPropia && fachadaDatos.TransaccionAbierta)
                {
                    fachadaDatos.Transaccion_TerminarMal();
                }
                throw;
            }
            catch (DataAccessException)
            {
                if (transaccionPropia && fachadaDatos.TransaccionAbierta)
                {
                    fachadaDatos.Transaccion_TerminarMal();
                }
                throw;
            }
            catch (Exception e)
            {
                if (transaccionPropia && fachadaDatos.TransaccionAbierta)
                {
                    fachadaDatos.Transaccion_TerminarMal();
                }
                string[] args = { "Grabar Seguridades", "SeguridadBusiness.Grabar" };
                // The original exception is kept as the inner exception of the BusinessException.
                throw new BusinessException("D0001", false, args, e);
            }
            finally
            {
                // On success this commits the transaction only when Grabar started it; one
                // started by the caller stays open.
                if (transaccionPropia && fachadaDatos.TransaccionAbierta) {
					// After a catch has rolled back, this commit runs only if the facade still
					// reports an open transaction.
					fachadaDatos.Transaccion_TerminarBien();
				}
            }
        }

        public int[] TieneAccesoA(string usuario, string[] operaciones, Hashtable parameters)
        {
            // The array has one slot per operation and stays all zeros when no access row is
            // found. A null operaciones array throws here, outside the try, so that exception is
            // not wrapped.
            int[] retorno = new int[operaciones.Length];
            try
            {
                System.Data.DataRow datos = seguridadData.ConsultarAcceso(usuario, operaciones);

                if (datos != null)
                {
                    for (int i = 0; i < operaciones.Length; i++)
                    {
                        // Each operation name is read as a column of the access row. For example,
                        // operations {"A","B"} with column values 1 and 0 give {1,0}. A missing
                        // column or a DBNull value throws, and the general catch wraps that
                        // exception.
                        retorno[i] = Convert.ToInt32(datos[operaciones[i]]);
                    }
                }

                return retorno;
            }
            catch (System.Threading.ThreadInterruptedException) { throw; }
            catch (DataAccessException) { throw; }
            catch (Exception e)
            {
                string[] args = { "TieneAccesoA", "SeguridadBusiness.TieneAccesoA" };
                throw new BusinessException("D0001", false, args, e);
            }
        }

        #endregion

    }
}
