/*
 * Reads and saves the stored parameter record through ParametrosData, together with the
 * AutoActualizacion flag kept in the running program's configuration file. Obtener maps the stored
 * row, or an empty ParametrosDetail when none exists, and then overlays the flag. Grabar updates
 * or creates the row inside a database transaction and writes the flag back. Both methods let
 * ThreadInterruptedException and DataAccessException pass unchanged and wrap every other exception
 * in a BusinessException with code D0001.
 */
using System;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Comun.Exceptions.Business;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using System.Configuration;
using System.Data;
using FENLARO.Comun.Exceptions;
using System.IO;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    /// <summary>
    /// Builds its data-access object over the facade it is given, and uses that same facade
    /// directly for transaction control in Grabar.
    /// </summary>
    public class ParametrosBusiness
    {
        #region Propiedades

        private IParametrosData parametrosData;
        private FENLARO.Comun.Delta.Fachada.MensajesUsuario.MensajesUsuario mensajesUsuario;
        private FachadaDatosRelacionalBase fachadaDatos;

        #endregion

        #region Constructores

        public ParametrosBusiness(FachadaDatosRelacionalBase fachadaDatos , FENLARO.Comun.Delta.Fachada.MensajesUsuario.MensajesUsuario mensajesUsuario)
        {
            this.fachadaDatos = fachadaDatos;
            this.mensajesUsuario = mensajesUsuario;
            this.parametrosData = new ParametrosData(fachadaDatos);
            // RERaiseException is set on the facade object passed in, so any other holder of the
            // same facade also sees the change.
            fachadaDatos.RERaiseException = true;
        }

        #endregion

        #region Métodos Públicos

        public ParametrosDetail Obtener()
        {
            DataRow row;
            ParametrosDetail detail;

            try
            {
                row = this.parametrosData.ObtenerParametros();
                // A missing row is not an error: the caller gets a new ParametrosDetail, with the
                // configuration flag still applied below.
                detail = (row != null) ? ContractsMapper.MapFromDataRowToParametros(row) : new ParametrosDetail();
                // The auto-update flag is read only if the config file of the running program
                // (the one ConfigurationManager reads) exists. Otherwise it keeps its default. A missing
                // AutoActualizacion key or a value other than true or false throws and is wrapped
                // as a business error.
                string ficheroConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
                if (System.IO.File.Exists(ficheroConfig))
                {
                    System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = ficheroConfig }, ConfigurationUserLevel.None);
                    detail.Autoactualizacion = Boolean.Parse(config.AppSettings.Settings["AutoActualizacion"].Value);
                }

                return detail;
            }
            catch (System.Threading.ThreadInterruptedException) { throw; }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException) { throw; }
            catch (Exception ex)
            {
                // The two strings name the operation and the method for the D0001 message, and the
                // original exception is kept as the inner exception.
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, new string[] { "Obtener Parametros", "ParametrosBusiness.Obtener" }, ex);
            }
        }

        public ParametrosResponse Grabar(ParametrosDetail detail)
        {
            ParametrosResponse response = new ParametrosResponse();
            
            try
            {
                // Both the existence check and the write happen after the transaction has been
                // started.
                fachadaDatos.Transaccion_Comenzar();
                // Acts as an upsert: an existing row is modified, otherwise one is created. Null
                // enum values are sent as empty strings, and documents are sent without dashes or
                // as empty strings when absent. Mutua must be non-null because its Codigo is read
                // directly.
                if (this.parametrosData.ObtenerParametros() != null)
                    this.parametrosData.ModificarParametros(detail.LimiteMensual,
                                                        detail.Mutua.Codigo,
                                                        detail.TipoPresentacion.HasValue ? EnumMapper.DecodeEnumPresentacion(detail.TipoPresentacion) : "",
                                                        detail.TipoRepresentacion.HasValue ? EnumMapper.DecodeEnumTiposRepresentante(detail.TipoRepresentacion) : "",
                                                        detail.TipoEmpresaCAT365, detail.DocuEmpresaCAT365 != null ? detail.DocuEmpresaCAT365.ToStringSinGuiones() : "",
                                                        detail.TipoPersonaCAT365, detail.DocuPersonaCAT365 != null ? detail.DocuPersonaCAT365.ToStringSinGuiones() : "",
                                                        detail.TipoMutuaCAT365, detail.DocuMutuaCAT365 != null ? detail.DocuMutuaCAT365.ToStringSinGuiones() : "");
                else
                    this.parametrosData.CrearParametros(detail.LimiteMensual,
                                                        detail.Mutua.Codigo,
                                                        detail.TipoPresentacion.HasValue ? EnumMapper.DecodeEnumPresentacion(detail.TipoPresentacion) : "",
                                                        detail.TipoRepresentacion.HasValue ? EnumMapper.DecodeEnumTiposRepresentante(detail.TipoRepresentacion) : "",
                                                        detail.TipoEmpresaCAT365, detail.DocuEmpresaCAT365 != null ? detail.DocuEmpresaCAT365.ToStringSinGuiones() : "",
                                                        detail.TipoPersonaCAT365, detail.DocuPersonaCAT365 != null ? detail.DocuPersonaCAT365.ToStringSinGuiones() : "",
                                                        detail.TipoMutuaCAT365, detail.DocuMutuaCAT365 != null ? detail.DocuMutuaCAT365.ToStringSinGuiones() : "");

                string ficheroConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
                if (System.IO.File.Exists(ficheroConfig))
                {
                    System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = ficheroConfig }, ConfigurationUserLevel.None);
                    // A null Autoactualizacion is saved as False; otherwise bool.ToString writes
                    // True or False, which Boolean.Parse in Obtener reads back. If the
                    // AutoActualizacion key is missing, the indexer returns null and the
                    // assignment throws, which leads to the rollback in the catch.
                    config.AppSettings.Settings["AutoActualizacion"].Value = detail.Autoactualizacion == null ? "False" : detail.Autoactualizacion.Value.ToString();
                    // The file is saved before the commit in the finally block, and a file write
                    // is not part of the database transaction. A commit that fails therefore
                    // leaves the file already changed.
                    config.Save();
                }
                return response;
            }
            catch (System.Threading.ThreadInterruptedException) { if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal(); throw; }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException) { if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal(); throw; }
            catch (Exception ex)
            {
                // Each catch rolls back a transaction that is still open before rethrowing or
                // wrapping the exception.
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, new string[] { "Grabar Parametros", "ParametrosBusiness.Grabar" }, ex);
            }
            finally
            {
                // Commits whenever the transaction is still reported open on leaving the method.
                // An exception raised by this commit comes out of finally, so the catch blocks
                // above do not wrap it.
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarBien();
            }
        }

        #endregion
    }
}
