/*
 * Business logic for accident reports ("partes"), each stored as a header row plus separate
 * worker, company, place, accident, care, economic and signature rows keyed by a numeric CodParte.
 * Reads go through ObtenerDatosParteAccidente, which loads every section, maps it with
 * ContractsMapper and fills code descriptions from codigoDescripcionData; Obtener and
 * ObtenerDatosRemesar build on it, while ValidarParte checks only the header. Writes (GrabarNuevo,
 * Grabar, Borrar) open a transaction on the shared fachadaDatos when none is open, write the
 * sections in a fixed order, and commit or roll back on that same facade. GrabarNuevo and Grabar
 * first replace disallowed characters in free-text fields, changing the caller's object. Every
 * public method except GrabarPartesImportados rethrows thread interrupts and DataAccessException
 * unchanged and wraps any other exception in a BusinessException with code "D0001".
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Data;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Data;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    /// <summary>
    /// Holds no per-report state; the only state is the data objects and the facade from the
    /// constructor, so transaction state is shared by every call made on one instance.
    /// </summary>
    public class ParteAccidenteBusiness
    {
        // CONSTANTES --------------------------------------------------------------------------------------------
        public const String RUTA_FICHERO_CON_BAJA = "{0}Resources\\Documentos\\ConBaja.docx";

        /// <summary>
        /// Main data access for report rows: header, the seven section tables, remittance codes and
        /// company updates. It is built on the same facade as the other two data objects.
        /// </summary>
        private IParteAccidenteData parteAccidenteData;
        /// <summary>
        /// Used only to insert a new company record when a saved report has CrearEmpresa set;
        /// updates to an existing company go through parteAccidenteData instead.
        /// </summary>
        private IRelacionSBData relacionSBData;
        /// <summary>
        /// Resolves a code of a given type to its description row as of a reference date; only
        /// ObtenerDatosParteAccidente uses it.
        /// </summary>
        private ICodigoDescripcionData codigoDescripcionData;

        private MensajesUsuario mensajesUsuario;
        /// <summary>
        /// Shared database facade. The write methods read its TransaccionAbierta flag to decide
        /// whether to begin, commit or roll back, so any caller holding this facade sees the same
        /// transaction.
        /// </summary>
        private FachadaDatosRelacionalBase fachadaDatos;

        /// <summary>
        /// All three data objects are built on the facade passed in, so their calls share its
        /// connection and transaction flag; the facade must not be null, because it is used right
        /// away.
        /// </summary>
        public ParteAccidenteBusiness(FachadaDatosRelacionalBase fachadaDatos, MensajesUsuario mensajesUsuario)
        {
            this.fachadaDatos = fachadaDatos;
            this.mensajesUsuario = mensajesUsuario;
            this.parteAccidenteData = new ParteAccidenteData(fachadaDatos);
            this.relacionSBData = new RelacionSBData(fachadaDatos);
            this.codigoDescripcionData = new CodigoDescripcionData(fachadaDatos);
            // Set on the shared facade, so the setting also applies to any other user of the same
            // facade object, not just to this class.
            this.fachadaDatos.RERaiseException = true;
        }

        /// <summary>
        /// Searches reports by the query's filters and returns one snapshot per row. Query, Ipf and
        /// Mutua must be non-null, since their members are read directly; a null Ccc is the only
        /// filter turned into an empty string here. Returns an empty list when the data layer
        /// returns no table.
        /// </summary>
        public BindingList<ParteAccidenteSnapshot> Consultar(ParteAccidenteQuery query)
        {
            DataTable dtParteAccidente = null;
            BindingList<ParteAccidenteSnapshot> listaPartes = new BindingList<ParteAccidenteSnapshot>();
            try
            {
                // The IPF type is passed as text via ToString, and the company code is sent
                // zero-padded through ToStringConCeros rather than the unbarred form the write
                // methods use.
                dtParteAccidente = parteAccidenteData.ConsultarPartes(query.Apellido1,
                                                                      query.Apellido2,
                                                                      query.Nombre,
                                                                      query.Ipf.TipoIPF.ToString(),
                                                                      query.Ipf.ClaveIPF,
                                                                      query.FechaAccidente,
                                                                      query.Ccc != null ? query.Ccc.ToStringConCeros() : string.Empty,
                                                                      query.Estado,
                                                                      query.Mutua.Codigo,
                                                                      query.Impreso,
                                                                      query.CodigoRemesa,
                                                                      query.FechaRemesa,
                                                                      query.FormatoRemesa);
                // A null table leaves listaPartes as the empty list created above, so callers
                // never get null back.
                if (dtParteAccidente != null)
                {
                    // Mapping copies the rows into snapshots before the finally block disposes the
                    // table, so the returned list no longer depends on the DataTable.
                    listaPartes = ContractsMapper.MapFromDataTableToBindingList<ParteAccidenteSnapshot>(dtParteAccidente, ContractsMapper.MapFromDataRowToParteAccidenteSnapshot);
                }
                // The finally block still runs after this return and disposes the table.
                return listaPartes;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // Thread interrupts are rethrown unchanged so they are not turned into business
                // errors by the general catch below.
                throw;
            }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException)
            {
                // Data-layer exceptions already carry their own type and are passed up unchanged;
                // only other exceptions are wrapped.
                throw;
            }
            catch (Exception ex)
            {
                string[] parameters = new string[] { "Consultar ParteAccidente", "ParteAccidenteBusiness.Consultar" };
                // The parameters give an operation label and the method name; the original
                // exception is kept as the inner exception.
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);

            }
            finally
            {
                // Runs on success and on failure, so the table is disposed even when mapping
                // throws.
                if (dtParteAccidente != null)
                {
                    dtParteAccidente.Dispose();
                    dtParteAccidente = null;
                }
            }
        }

        /// <summary>
        /// Wraps the next remittance code from the data layer in a response object; no transaction
        /// is opened here.
        /// </summary>
        public CodRemesaResponse ObtenerSiguienteCodigoRemesa()
        {
            CodRemesaResponse codRemesaResponse = new CodRemesaResponse();
            try
            {
                // The value is taken as returned; no range or format check is done before handing
                // it back.
                codRemesaResponse.CodRemesa = parteAccidenteData.ObtenerSiguienteCodigoRemesa();

                return codRemesaResponse;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Same wrapping as the other read methods, with its own label for the message
                // parameters.
                string[] parameters = new string[] { "Obtener ParteAccidente", "ParteAccidenteBusiness.ObtenerSiguienteCodigoRemesa" };
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);

            }
        }

        /// <summary>
        /// Loads one full report for the key. Only key.CodParte selects the rows; the IPF stored on
        /// the header then overwrites the key's Ipf values.
        /// </summary>
        public ParteAccidenteDetail Obtener(ParteAccidenteKey key)
        {
            ParteAccidenteDetail parteAccidenteDetail = new ParteAccidenteDetail();

            try
            {

                //    cabecera
                parteAccidenteDetail.ClaveAccidente = key;

                // ClaveAccidente has to be set before this call because the helper writes CodParte
                // and the IPF values into detalle.ClaveAccidente and reads its Ipf, which must
                // already exist.
                parteAccidenteDetail = ObtenerDatosParteAccidente(parteAccidenteDetail, key);

                return parteAccidenteDetail;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] parameters = new string[] { "Obtener ParteAccidente", "ParteAccidenteBusiness.Obtener" };
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);

            }
        }

        /// <summary>
        /// Loads full details for every key in order, for example three keys give three details in
        /// the same order. One failing key aborts the whole call and no partial list is returned.
        /// </summary>
        public BindingList<ParteAccidenteDetail> ObtenerDatosRemesar(BindingList<ParteAccidenteKey> listaClaves)
        {
            BindingList<ParteAccidenteDetail> partesRemesar = new BindingList<ParteAccidenteDetail>();
            ParteAccidenteDetail parte = new ParteAccidenteDetail();
            try
            {
                // Each iteration sets the key, fills the detail through the shared helper and adds
                // it; a null listaClaves throws and is wrapped as a business error.
                foreach (ParteAccidenteKey key in listaClaves)
                {
                    parte.ClaveAccidente = key;
                    parte = ObtenerDatosParteAccidente(parte, key);
                    partesRemesar.Add(parte);
                    // A fresh instance per key is needed: without it every list entry would be the
                    // same object, overwritten by the last key loaded.
                    parte = new ParteAccidenteDetail();
                }
                return partesRemesar;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] parameters = new string[] { "Obtener DatosRemesar", "ParteAccidenteBusiness.ObtObtenerDatosRemesarener" };
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);

            }
        }

        /// <summary>
        /// Checks that a header row exists matching the report's key, company codes and, depending
        /// on the worker's situation, an NIF filter. The response is valid exactly when such a row
        /// is found. DatosTrabajador, ClaveAccidente with its Ipf, DatosEmpresa and its Cif must
        /// all be non-null.
        /// </summary>
        public ResponseBase ValidarParte(ParteAccidenteDetail detalle)
        {
            ResponseBase parteValidadoResponse = new ResponseBase();
            try
            {

                // Three-way filter from Situacion: empty gives null (no NIF filter), "1" or "2"
                // gives true, any other value such as "3" gives false. The data layer receives the
                // nullable value as is.
                Nullable<Boolean> filtrarPorNif;
                if (String.IsNullOrEmpty(detalle.DatosTrabajador.Situacion))
                    filtrarPorNif = null;
                else if (detalle.DatosTrabajador.Situacion == "1" || detalle.DatosTrabajador.Situacion == "2")
                    filtrarPorNif = true;
                else
                    filtrarPorNif = false;

                // The CCC is sent unbarred only when both Ccc and its Secuencia are present,
                // otherwise as an empty string; the CIF is always sent without hyphens, so a null
                // Cif throws here.
                DataRow dr = this.parteAccidenteData.ObtenerDatosCabecera(detalle.ClaveAccidente.Ipf.TipoIPF.ToString(), detalle.ClaveAccidente.Ipf.ClaveIPF, detalle.ClaveAccidente.FechaAccidente, detalle.ClaveAccidente.FechaBaja, detalle.ClaveAccidente.ActeReca, detalle.ClaveAccidente.CodParte, filtrarPorNif, detalle.DatosEmpresa.Ccc != null && detalle.DatosEmpresa.Ccc.Secuencia != null ? detalle.DatosEmpresa.Ccc.ToStringSinBarras() : "", detalle.DatosEmpresa.Cif.ToStringSinGuiones());
                // Both branches reduce to dr != null: a found row makes the report valid whatever
                // the filter was, and a missing row makes it invalid.
                if (dr != null && !filtrarPorNif.HasValue)
                    parteValidadoResponse.ValidationResults.IsValidResponse = true;
                else
                    parteValidadoResponse.ValidationResults.IsValidResponse = (dr != null);

                return parteValidadoResponse;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                throw;
            }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException)
            {
                throw;
            }
            catch (Exception ex)
            {
                string[] parameters = new string[] { "Validar ParteAccidente", "ParteAccidenteBusiness.ValidarParte" };
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);

            }
        }

        /// <summary>
        /// Creates a new report: header first, to get its generated CodParte, then the seven
        /// section rows keyed by that code, then optionally a company insert or update. All of it
        /// runs in one transaction on the shared facade, committed only after every step succeeds.
        /// </summary>
        public ParteAccidenteResponse GrabarNuevo(ParteAccidenteDetail detail)
        {
            try
            {
                ParteAccidenteResponse response = new ParteAccidenteResponse();

                // If a transaction is already open, this method joins it instead of starting one,
                // but it still commits or rolls back that open transaction itself at the end.
                if (!this.fachadaDatos.TransaccionAbierta)
                {
                    this.fachadaDatos.Transaccion_Comenzar();
                }
                // The nullable starts at 0 and is set from CrearParte's return value; a return
                // that Convert.ToInt64 cannot convert throws and rolls back before any section is
                // written.
                long? codParte = 0;

                // Runs before any write so that every text column stored below is already
                // filtered; it changes the caller's detail object in place.
                SustituirCaracteresInvalidos(detail);

                // The status is PendienteRemesar when the report is saved for batch sending, and
                // PendienteValidar otherwise. The send format defaults to "1" when empty. An
                // update in Grabar sends "" in that case instead.
                codParte = Convert.ToInt64(this.parteAccidenteData.CrearParte(detail.DatosTrabajador.IPF != null && detail.DatosTrabajador.IPF.TipoIPF != null ? detail.DatosTrabajador.IPF.TipoIPF.ToString() : "",
                                                                              detail.DatosTrabajador.IPF != null && !String.IsNullOrEmpty(detail.DatosTrabajador.IPF.ClaveIPF) ? detail.DatosTrabajador.IPF.ClaveIPF : "",
                                                                              detail.DatosEmpresa.Ccc != null && detail.DatosEmpresa.Ccc.Secuencia != null ? detail.DatosEmpresa.Ccc.ToStringSinBarras() : "",
                                                                              detail.DatosAccidente.FechaAccidente,
                                                                              detail.DatosAccidente.FechaBaja,
                                                                              detail.DatosCabecera.Tipo,
                                                                              detail.GuardarRemesar ? EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteRemesar) : EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteValidar),
                                                                              detail.DatosFirma.Entidad != null && !String.IsNullOrEmpty(detail.DatosFirma.Entidad.Codigo) ? detail.DatosFirma.Entidad.Codigo : "",
                                                                              !String.IsNullOrEmpty(detail.DatosCabecera.FormatoRemision) ? detail.DatosCabecera.FormatoRemision : "1",
                                                                              detail.DatosEmpresa.Cif != null && !String.IsNullOrEmpty(detail.DatosEmpresa.Cif.Numero) ? detail.DatosEmpresa.Cif.ToStringSinGuiones() : ""));


                // The key is replaced by one holding only the new code; the section calls below
                // all use codParte. In them, province, municipality, country, contract and postal
                // codes go through int.Parse, so "28001" becomes 28001, "08001" becomes 8001 and
                // "" becomes null, while a non-numeric code throws FormatException and rolls
                // everything back. Booleans are sent as "1"/"0", and nullable booleans as "" when
                // unset.
                detail.ClaveAccidente = new ParteAccidenteKey { CodParte = codParte.Value };


                //  trabajador
                this.parteAccidenteData.CrearDatosTrabajador(codParte.Value,
                    detail.DatosTrabajador.Nombre,
                    detail.DatosTrabajador.Apellido1,
                    detail.DatosTrabajador.Apellido2,
                    detail.DatosTrabajador.Sexo,
                    detail.DatosTrabajador.Naff != null ? detail.DatosTrabajador.Naff.ToStringSinBarras() : "",
                    detail.DatosTrabajador.FechaIngreso,
                    detail.DatosTrabajador.FechaNacimiento,
                    detail.DatosTrabajador.Nacionalidad != null && !String.IsNullOrEmpty(detail.DatosTrabajador.Nacionalidad.Codigo) ? detail.DatosTrabajador.Nacionalidad.Codigo : "",
                    !String.IsNullOrEmpty(detail.DatosTrabajador.TextoOcupacion) ? detail.DatosTrabajador.TextoOcupacion : "",
                    detail.DatosTrabajador.CodigoOcupacion != null && !String.IsNullOrEmpty(detail.DatosTrabajador.CodigoOcupacion.Codigo) ? detail.DatosTrabajador.CodigoOcupacion.Codigo : "",
                    detail.DatosTrabajador.AntiguedadDias,
                    detail.DatosTrabajador.AntiguedadMeses,
                    detail.DatosTrabajador.TipoContrato != null && !String.IsNullOrEmpty(detail.DatosTrabajador.TipoContrato.Codigo) ? (Int32?)int.Parse(detail.DatosTrabajador.TipoContrato.Codigo) : null,
                    detail.DatosTrabajador.RegimenSS != null && !String.IsNullOrEmpty(detail.DatosTrabajador.RegimenSS.Codigo) ? detail.DatosTrabajador.RegimenSS.Codigo : "",
                    detail.DatosTrabajador.Situacion,
                    detail.DatosTrabajador.TextoConvenio,
                    detail.DatosTrabajador.CodigoCNAE != null && !String.IsNullOrEmpty(detail.DatosTrabajador.CodigoCNAE.Codigo) ? detail.DatosTrabajador.CodigoCNAE.Codigo : "",
                    detail.DatosTrabajador.Ocupacion != null && !String.IsNullOrEmpty(detail.DatosTrabajador.Ocupacion.Codigo) ? detail.DatosTrabajador.Ocupacion.Codigo : "",
                    detail.DatosTrabajador.Domicilio,
                    detail.DatosTrabajador.Telefono,
                    detail.DatosTrabajador.Provincia != null && !String.IsNullOrEmpty(detail.DatosTrabajador.Provincia.Codigo) ? (Int32?)int.Parse(detail.DatosTrabajador.Provincia.Codigo) : null,
                    detail.DatosTrabajador.Municipio != null && !String.IsNullOrEmpty(detail.DatosTrabajador.Municipio.Codigo) ? (Int32?)int.Parse(detail.DatosTrabajador.Municipio.Codigo) : null,
                    !String.IsNullOrEmpty(detail.DatosTrabajador.CodigoPostal) ? (Int32?)int.Parse(detail.DatosTrabajador.CodigoPostal) : null);

                //  empresa
                this.parteAccidenteData.CrearDatosEmpresa(codParte.Value,
                    detail.DatosEmpresa.Ccc != null && detail.DatosEmpresa.Ccc.Secuencia != null ? detail.DatosEmpresa.Ccc.ToStringSinBarras() : "",
                    detail.DatosEmpresa.Cif != null && !String.IsNullOrEmpty(detail.DatosEmpresa.Cif.Numero) ? detail.DatosEmpresa.Cif.ToStringSinGuiones() : "",
                    detail.DatosEmpresa.AutoAseguradora ? "1" : "0",
                    detail.DatosEmpresa.CodAutoAseguradora,
                    detail.DatosEmpresa.RazonSocial,
                    detail.DatosEmpresa.Plantilla != null ? (Int64?)detail.DatosEmpresa.Plantilla : null,
                    detail.DatosEmpresa.Domicilio,
                    detail.DatosEmpresa.Provincia != null && !String.IsNullOrEmpty(detail.DatosEmpresa.Provincia.Codigo) ? (Int32?)int.Parse(detail.DatosEmpresa.Provincia.Codigo) : null,
                    detail.DatosEmpresa.Municipio != null && !String.IsNullOrEmpty(detail.DatosEmpresa.Municipio.Codigo) ? (Int32?)int.Parse(detail.DatosEmpresa.Municipio.Codigo) : null,
                    !String.IsNullOrEmpty(detail.DatosEmpresa.CodigoPostal) ? (Int32?)int.Parse(detail.DatosEmpresa.CodigoPostal) : null,
                    detail.DatosEmpresa.Telefono,
                    detail.DatosEmpresa.ContrataSubcontrata,
                    detail.DatosEmpresa.ETT,
                    detail.DatosEmpresa.PAsucionPersonal,
                    detail.DatosEmpresa.PAjena,
                    detail.DatosEmpresa.PMancomunado,
                    detail.DatosEmpresa.PPropia,
                    detail.DatosEmpresa.PTrabajadorDesignado,
                    detail.DatosEmpresa.PNinguna,
                    detail.DatosEmpresa.DesCNAE,
                    detail.DatosEmpresa.CodigoCNAE != null && !String.IsNullOrEmpty(detail.DatosEmpresa.CodigoCNAE.Codigo) ? detail.DatosEmpresa.CodigoCNAE.Codigo : "");

                // lugar_centro_trabajo
                this.parteAccidenteData.CrearDatosLugarCentro(codParte.Value,
                    detail.DatosLugar.Lugar,
                    detail.DatosLugar.AccidenteTrafico ? "1" : "0",
                    detail.DatosLugar.Pais != null && !String.IsNullOrEmpty(detail.DatosLugar.Pais.Codigo) ? (Int32?)int.Parse(detail.DatosLugar.Pais.Codigo) : null,
                    detail.DatosLugar.Provincia != null && !String.IsNullOrEmpty(detail.DatosLugar.Provincia.Codigo) ? (Int32?)int.Parse(detail.DatosLugar.Provincia.Codigo) : null,
                    detail.DatosLugar.Municipio != null && !String.IsNullOrEmpty(detail.DatosLugar.Municipio.Codigo) ? (Int32?)int.Parse(detail.DatosLugar.Municipio.Codigo) : null,
                    detail.DatosLugar.CalleNumero,
                    detail.DatosLugar.ViaPublica,
                    detail.DatosLugar.OtroLugar,
                    detail.DatosLugar.PerteneceEmpresa,
                    detail.DatosLugar.CoincideDatosEmpresa.HasValue ? (detail.DatosLugar.CoincideDatosEmpresa.Value ? "1" : "0") : "",
                    detail.DatosLugar.PerteneceOtraEmpresa,
                    detail.DatosLugar.CIFOtraEmpresa != null && !String.IsNullOrEmpty(detail.DatosLugar.CIFOtraEmpresa.Numero) ? detail.DatosLugar.CIFOtraEmpresa.ToStringSinGuiones() : "",
                    detail.DatosLugar.CccCentro != null && detail.DatosLugar.CccCentro.Secuencia != null ? detail.DatosLugar.CccCentro.ToStringSinBarras() : "",
                    detail.DatosLugar.RazonSocialCentro,
                    detail.DatosLugar.DomicilioCentro,
                    detail.DatosLugar.ProvinciaCentro != null && !String.IsNullOrEmpty(detail.DatosLugar.ProvinciaCentro.Codigo) ? (Int32?)int.Parse(detail.DatosLugar.ProvinciaCentro.Codigo) : null,
                    detail.DatosLugar.MunicipioCentro != null && !String.IsNullOrEmpty(detail.DatosLugar.MunicipioCentro.Codigo) ? (Int32?)int.Parse(detail.DatosLugar.MunicipioCentro.Codigo) : null,
                    !String.IsNullOrEmpty(detail.DatosLugar.CodigoPostalCentro) ? (Int32?)int.Parse(detail.DatosLugar.CodigoPostalCentro) : null,
                    detail.DatosLugar.TelefonoCentro,
                    detail.DatosLugar.PlantillaCentro,
                    detail.DatosLugar.DesCNAECentro,
                    detail.DatosLugar.CodCNAECentro != null ? detail.DatosLugar.CodCNAECentro.Codigo : "");

                //  accidente
                this.parteAccidenteData.CrearDatosAccidente(codParte.Value,
                    detail.DatosAccidente.FechaAccidente,
                    detail.DatosAccidente.FechaBaja,
                    detail.DatosAccidente.HoraDia,
                    detail.DatosAccidente.HoraTrabajo,
                    detail.DatosAccidente.TrabajoHabitual.HasValue ? (detail.DatosAccidente.TrabajoHabitual.Value ? "1" : "0") : "",
                    detail.DatosAccidente.EvaluacionRiesgos.HasValue ? (detail.DatosAccidente.EvaluacionRiesgos.Value ? "1" : "0") : "",
                    detail.DatosAccidente.DesAccidente,
                    detail.DatosAccidente.TipoLugar,
                    detail.DatosAccidente.CodTipoLugar != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodTipoLugar.Codigo) ? detail.DatosAccidente.CodTipoLugar.Codigo : "",
                    detail.DatosAccidente.TipoTrabajo,
                    detail.DatosAccidente.CodTipoTrabajo != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodTipoTrabajo.Codigo) ? detail.DatosAccidente.CodTipoTrabajo.Codigo : "",
                    detail.DatosAccidente.ActFisica,
                    detail.DatosAccidente.CodActFisica != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodActFisica.Codigo) ? detail.DatosAccidente.CodActFisica.Codigo : "",
                    detail.DatosAccidente.Desviacion,
                    detail.DatosAccidente.CodAccDes != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodAccDes.Codigo) ? detail.DatosAccidente.CodAccDes.Codigo : "",
                    detail.DatosAccidente.CodAgenteMaterialDesv != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodAgenteMaterialDesv.Codigo) ? detail.DatosAccidente.CodAgenteMaterialDesv.Codigo : "",
                    detail.DatosAccidente.FormaLesion,
                    detail.DatosAccidente.CodFormaLesion != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodFormaLesion.Codigo) ? detail.DatosAccidente.CodFormaLesion.Codigo : "",
                    detail.DatosAccidente.AgenteCausante,
                    detail.DatosAccidente.CodAgenteCausante != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodAgenteCausante.Codigo) ? detail.DatosAccidente.CodAgenteCausante.Codigo : "",
                    detail.DatosAccidente.Mas1Trabajador.HasValue ? (detail.DatosAccidente.Mas1Trabajador.Value ? "1" : "0") : "",
                    detail.DatosAccidente.Testigos.HasValue ? (detail.DatosAccidente.Testigos.Value ? "1" : "0") : "",
                    detail.DatosAccidente.DatosTestigos,
                    detail.DatosAccidente.CodAgenteMaterialAF != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodAgenteMaterialAF.Codigo) ? detail.DatosAccidente.CodAgenteMaterialAF.Codigo : "");

                // datos_asistenciales
                this.parteAccidenteData.CrearDatosAsistenciales(codParte.Value,
                    detail.DatosAsistenciales.Lesion != null && !String.IsNullOrEmpty(detail.DatosAsistenciales.Lesion.Codigo) ? detail.DatosAsistenciales.Lesion.Codigo : "",
                    detail.DatosAsistenciales.GradoLesion,
                    detail.DatosAsistenciales.ParteCuerpo != null && !String.IsNullOrEmpty(detail.DatosAsistenciales.ParteCuerpo.Codigo) ? detail.DatosAsistenciales.ParteCuerpo.Codigo : "",
                    detail.DatosAsistenciales.NombreMedico,
                    detail.DatosAsistenciales.DomicilioMedico,
                    detail.DatosAsistenciales.TlfMedico,
                    detail.DatosAsistenciales.TipoAsistencia,
                    detail.DatosAsistenciales.Hospitalizado.HasValue ? (detail.DatosAsistenciales.Hospitalizado.Value ? "1" : "0") : "",
                    detail.DatosAsistenciales.LugarHospitalizacion);

                // datos_economicos
                this.parteAccidenteData.CrearDatosEconomicos(codParte.Value,
                    detail.DatosEconomicos.BaseAMensualAnterior,
                    detail.DatosEconomicos.DiasCotizados,
                    detail.DatosEconomicos.BaseReguladoraA,
                    detail.DatosEconomicos.BaseBHorasExtra,
                    detail.DatosEconomicos.BaseBOtrosConceptos,
                    detail.DatosEconomicos.TotalBaseAB,
                    detail.DatosEconomicos.BaseBPromedio,
                    detail.DatosEconomicos.SubsidioBaseA,
                    detail.DatosEconomicos.SubsidioBaseB,
                    detail.DatosEconomicos.TotalBRDiaria,
                    detail.DatosEconomicos.Subsidio75);

                //  datos_firma
                this.parteAccidenteData.CrearDatosFirma(codParte.Value,
                    detail.DatosFirma.Nombre,
                    detail.DatosFirma.EnCalidad,
                    detail.DatosFirma.LugarExpedicion,
                    detail.DatosFirma.FechaExpedicion,
                    detail.DatosFirma.Entidad != null && !String.IsNullOrEmpty(detail.DatosFirma.Entidad.Codigo) ? detail.DatosFirma.Entidad.Codigo : "",
                    detail.DatosFirma.NumExpediente);


                // CrearEmpresa wins when both flags are set; neither runs when both are false.
                // Both branches read Ccc, Cif, Provincia, Municipio, DesCNAE and CodigoCNAE
                // without null checks, so those must be filled whenever either flag is on.
                if (detail.CrearEmpresa)
                {
                    // The insert goes through relacionSBData with the same converted values as the
                    // update below; a failure here rolls back the report just written as well.
                    relacionSBData.CrearEmpresas(detail.DatosEmpresa.Ccc.ToStringSinBarras(), detail.DatosEmpresa.Cif.ToStringSinGuiones(), detail.DatosEmpresa.RazonSocial, detail.DatosEmpresa.Plantilla, Int32.Parse(detail.DatosEmpresa.Provincia.Codigo), Int32.Parse(detail.DatosEmpresa.Municipio.Codigo),
                    detail.DatosEmpresa.DesCNAE.ToString(), detail.DatosEmpresa.CodigoCNAE.Codigo.ToString(), detail.DatosEmpresa.AutoAseguradora ? "1" : "0", detail.DatosEmpresa.CodAutoAseguradora, detail.DatosEmpresa.Domicilio, detail.DatosEmpresa.Telefono, !String.IsNullOrEmpty(detail.DatosEmpresa.CodigoPostal) ? (Int32?)int.Parse(detail.DatosEmpresa.CodigoPostal) : null);
                }
                else if (detail.ModificarEmpresa)
                {
                    // Updates the shared company record from this report's company data, through
                    // parteAccidenteData rather than relacionSBData.
                    this.parteAccidenteData.ModificarEmpresas(
                        detail.DatosEmpresa.Ccc.ToStringSinBarras(),
                        detail.DatosEmpresa.Cif.ToStringSinGuiones(),
                        detail.DatosEmpresa.RazonSocial,
                        detail.DatosEmpresa.Plantilla,
                        Int32.Parse(detail.DatosEmpresa.Provincia.Codigo),
                        Int32.Parse(detail.DatosEmpresa.Municipio.Codigo),
                        detail.DatosEmpresa.DesCNAE.ToString(),
                        detail.DatosEmpresa.CodigoCNAE.Codigo.ToString(),
                        detail.DatosEmpresa.AutoAseguradora ? "1" : "0",
                        detail.DatosEmpresa.CodAutoAseguradora,
                        detail.DatosEmpresa.Domicilio,
                        detail.DatosEmpresa.Telefono,
                        !String.IsNullOrEmpty(detail.DatosEmpresa.CodigoPostal) ? (Int32?)int.Parse(detail.DatosEmpresa.CodigoPostal) : null);

                }

                // Set only on the success path; any failure before this point leaves by an
                // exception, not by an invalid response.
                response.ValidationResults.IsValidResponse = true;
                // Built from the detail, not from stored rows. FechaAccidente.Value and
                // FechaBaja.Value throw when either date is null, and IPF must be non-null; such a
                // failure happens before the commit, so all rows written above are rolled back.
                response.ParteAccidenteKey = new ParteAccidenteKey
                {
                            CodParte = codParte.Value,
                            ActeReca = detail.DatosCabecera.Tipo,
                            Ipf=new IPF
                            {
                                TipoIPF = detail.DatosTrabajador.IPF.TipoIPF,
                                ClaveIPF = detail.DatosTrabajador.IPF.ClaveIPF
                            },
                            FechaAccidente = detail.DatosAccidente.FechaAccidente.Value,
                            FechaBaja = detail.DatosAccidente.FechaBaja.Value
                };

                // Commit happens before return; after it the flag is expected to show no open
                // transaction, so the finally block does nothing on success.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarBien();
                // The response carries the full key, so callers can reload the new report without
                // querying for its code.
                return response;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // Each catch rolls back first so that nothing written so far is kept, then lets
                // the exception continue.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException)
            {
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (Exception ex)
            {
                // Other failures, such as int.Parse format errors or null dates, are rolled back
                // and then wrapped with the GrabarNuevo label.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
                string[] parameters = new string[] { "GrabarNuevo ParteAccidente", "ParteAccidenteBusiness.GrabarNuevo" };
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);

            }
            finally
            {
                // Safety net: any transaction still open when the method leaves, whatever the
                // path, is rolled back rather than committed.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
            }

        }

        /// <summary>
        /// Updates an existing report in place, identified by detail.ClaveAccidente.CodParte,
        /// rewriting the header and all seven sections with the same conversions as GrabarNuevo,
        /// then optionally inserting or updating the company. Unlike GrabarNuevo, the commit
        /// happens in the finally block.
        /// </summary>
        public ParteAccidenteResponse Grabar(ParteAccidenteDetail detail)
        {
            try
            {
                ParteAccidenteResponse response = new ParteAccidenteResponse();

                // Joins an already open transaction the same way GrabarNuevo does, and ends it
                // here too.
                if (!this.fachadaDatos.TransaccionAbierta)
                {
                    this.fachadaDatos.Transaccion_Comenzar();
                }

                // Filtering runs before the header update so that the stored text matches what
                // GrabarNuevo would store for the same input.
                SustituirCaracteresInvalidos(detail);
                //  parte
                this.parteAccidenteData.ModificarParte(detail.ClaveAccidente.CodParte,
                    detail.DatosTrabajador.IPF != null && detail.DatosTrabajador.IPF.TipoIPF != null ? detail.DatosTrabajador.IPF.TipoIPF.ToString() : "",
                    detail.DatosTrabajador.IPF != null && !String.IsNullOrEmpty(detail.DatosTrabajador.IPF.ClaveIPF) ? detail.DatosTrabajador.IPF.ClaveIPF : "",
                    detail.DatosEmpresa.Ccc != null ? detail.DatosEmpresa.Ccc.ToStringSinBarras() : "",
                    detail.DatosAccidente.FechaAccidente,
                    detail.DatosAccidente.FechaBaja,
                    detail.DatosCabecera.Tipo,
                    detail.GuardarRemesar ? EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteRemesar) : EnumMapper.DecodeEnumEstadoParte(EstadoParte.PendienteValidar),
                    detail.DatosFirma.Entidad != null && !String.IsNullOrEmpty(detail.DatosFirma.Entidad.Codigo) ? detail.DatosFirma.Entidad.Codigo : "",
                    !String.IsNullOrEmpty(detail.DatosCabecera.FormatoRemision) ? detail.DatosCabecera.FormatoRemision : "",
                    detail.DatosEmpresa.Cif != null && !String.IsNullOrEmpty(detail.DatosEmpresa.Cif.Numero) ? detail.DatosEmpresa.Cif.ToStringSinGuiones() : "");

                //  trabajador
                this.parteAccidenteData.ModificarDatosTrabajador(detail.ClaveAccidente.CodParte,
                    detail.DatosTrabajador.Nombre,
                    detail.DatosTrabajador.Apellido1,
                    detail.DatosTrabajador.Apellido2,
                    detail.DatosTrabajador.Sexo,
                    detail.DatosTrabajador.Naff != null ? detail.DatosTrabajador.Naff.ToStringSinBarras() : "",
                    detail.DatosTrabajador.FechaIngreso,
                    detail.DatosTrabajador.FechaNacimiento,
                    detail.DatosTrabajador.Nacionalidad != null && !String.IsNullOrEmpty(detail.DatosTrabajador.Nacionalidad.Codigo) ? detail.DatosTrabajador.Nacionalidad.Codigo : "",
                    detail.DatosTrabajador.TextoOcupacion,
                    detail.DatosTrabajador.CodigoOcupacion != null && !String.IsNullOrEmpty(detail.DatosTrabajador.CodigoOcupacion.Codigo) ? detail.DatosTrabajador.CodigoOcupacion.Codigo : "",
                    detail.DatosTrabajador.AntiguedadDias,
                    detail.DatosTrabajador.AntiguedadMeses,
                    detail.DatosTrabajador.TipoContrato != null && !String.IsNullOrEmpty(detail.DatosTrabajador.TipoContrato.Codigo) ? (Int32?)int.Parse(detail.DatosTrabajador.TipoContrato.Codigo) : null,
                    detail.DatosTrabajador.RegimenSS != null && !String.IsNullOrEmpty(detail.DatosTrabajador.RegimenSS.Codigo) ? detail.DatosTrabajador.RegimenSS.Codigo : "",
                    detail.DatosTrabajador.Situacion,
                    detail.DatosTrabajador.TextoConvenio,
                    detail.DatosTrabajador.CodigoCNAE != null && !String.IsNullOrEmpty(detail.DatosTrabajador.CodigoCNAE.Codigo) ? detail.DatosTrabajador.CodigoCNAE.Codigo : "",
                    detail.DatosTrabajador.Ocupacion != null && !String.IsNullOrEmpty(detail.DatosTrabajador.Ocupacion.Codigo) ? detail.DatosTrabajador.Ocupacion.Codigo : "",
                    detail.DatosTrabajador.Domicilio,
                    detail.DatosTrabajador.Telefono,
                    detail.DatosTrabajador.Provincia != null && !String.IsNullOrEmpty(detail.DatosTrabajador.Provincia.Codigo) ? (Int32?)int.Parse(detail.DatosTrabajador.Provincia.Codigo) : null,
                    detail.DatosTrabajador.Municipio != null && !String.IsNullOrEmpty(detail.DatosTrabajador.Municipio.Codigo) ? (Int32?)int.Parse(detail.DatosTrabajador.Municipio.Codigo) : null,
                    !String.IsNullOrEmpty(detail.DatosTrabajador.CodigoPostal) ? (Int32?)int.Parse(detail.DatosTrabajador.CodigoPostal) : null);

                //  empresa
                this.parteAccidenteData.ModificarDatosEmpresa(detail.ClaveAccidente.CodParte,
                    detail.DatosEmpresa.Ccc != null && detail.DatosEmpresa.Ccc.Secuencia != null ? detail.DatosEmpresa.Ccc.ToStringSinBarras() : "",
                    detail.DatosEmpresa.Cif != null && !String.IsNullOrEmpty(detail.DatosEmpresa.Cif.Numero) ? detail.DatosEmpresa.Cif.ToStringSinGuiones() : "",
                    detail.DatosEmpresa.AutoAseguradora ? "1" : "0",
                    detail.DatosEmpresa.CodAutoAseguradora,
                    detail.DatosEmpresa.RazonSocial,
                    detail.DatosEmpresa.Plantilla != null ? (Int64?)detail.DatosEmpresa.Plantilla : null,
                    detail.DatosEmpresa.Domicilio,
                    detail.DatosEmpresa.Provincia != null && !String.IsNullOrEmpty(detail.DatosEmpresa.Provincia.Codigo) ? (Int32?)int.Parse(detail.DatosEmpresa.Provincia.Codigo) : null,
                    detail.DatosEmpresa.Municipio != null && !String.IsNullOrEmpty(detail.DatosEmpresa.Municipio.Codigo) ? (Int32?)int.Parse(detail.DatosEmpresa.Municipio.Codigo) : null,
                    !String.IsNullOrEmpty(detail.DatosEmpresa.CodigoPostal) ? (Int32?)int.Parse(detail.DatosEmpresa.CodigoPostal) : null,
                    detail.DatosEmpresa.Telefono,
                    detail.DatosEmpresa.ContrataSubcontrata,
                    detail.DatosEmpresa.ETT,
                    detail.DatosEmpresa.PAsucionPersonal,
                    detail.DatosEmpresa.PAjena,
                    detail.DatosEmpresa.PMancomunado,
                    detail.DatosEmpresa.PPropia,
                    detail.DatosEmpresa.PTrabajadorDesignado,
                    detail.DatosEmpresa.PNinguna,
                    detail.DatosEmpresa.DesCNAE,
                    detail.DatosEmpresa.CodigoCNAE != null && !String.IsNullOrEmpty(detail.DatosEmpresa.CodigoCNAE.Codigo) ? detail.DatosEmpresa.CodigoCNAE.Codigo : "");


                // Place and work-centre data; numeric codes are parsed as in GrabarNuevo, and
                // CodCNAECentro is passed with only a null check, so an empty Codigo is sent as
                // is.
                parteAccidenteData.ModificarDatosLugarCentro(detail.ClaveAccidente.CodParte,
                    detail.DatosLugar.Lugar,
                    detail.DatosLugar.AccidenteTrafico ? "1" : "0",
                    detail.DatosLugar.Pais!=null && !String.IsNullOrEmpty(detail.DatosLugar.Pais.Codigo)? (Int32?)int.Parse(detail.DatosLugar.Pais.Codigo) : null,
                    detail.DatosLugar.Provincia != null && !String.IsNullOrEmpty(detail.DatosLugar.Provincia.Codigo) ? (Int32?)int.Parse(detail.DatosLugar.Provincia.Codigo) : null,
                    detail.DatosLugar.Municipio != null && !String.IsNullOrEmpty(detail.DatosLugar.Municipio.Codigo) ? (Int32?)int.Parse(detail.DatosLugar.Municipio.Codigo) : null,
                    detail.DatosLugar.CalleNumero,
                    detail.DatosLugar.ViaPublica,
                    detail.DatosLugar.OtroLugar,
                    detail.DatosLugar.PerteneceEmpresa,
                    detail.DatosLugar.CoincideDatosEmpresa.HasValue ? (detail.DatosLugar.CoincideDatosEmpresa.Value ? "1" : "0") : "",
                    detail.DatosLugar.PerteneceOtraEmpresa,
                    detail.DatosLugar.CIFOtraEmpresa != null && !String.IsNullOrEmpty(detail.DatosLugar.CIFOtraEmpresa.Numero) ? detail.DatosLugar.CIFOtraEmpresa.ToStringSinGuiones() : "",
                    detail.DatosLugar.CccCentro != null && detail.DatosLugar.CccCentro.Secuencia != null ? detail.DatosLugar.CccCentro.ToStringSinBarras() : "",
                    detail.DatosLugar.RazonSocialCentro,
                    detail.DatosLugar.DomicilioCentro,
                    detail.DatosLugar.ProvinciaCentro != null && !String.IsNullOrEmpty(detail.DatosLugar.ProvinciaCentro.Codigo) ? (Int32?)int.Parse(detail.DatosLugar.ProvinciaCentro.Codigo) : null,
                    detail.DatosLugar.MunicipioCentro != null && !String.IsNullOrEmpty(detail.DatosLugar.MunicipioCentro.Codigo) ? (Int32?)int.Parse(detail.DatosLugar.MunicipioCentro.Codigo) : null,
                    !String.IsNullOrEmpty(detail.DatosLugar.CodigoPostalCentro) ? (Int32?)int.Parse(detail.DatosLugar.CodigoPostalCentro) : null,
                    detail.DatosLugar.TelefonoCentro,
                    detail.DatosLugar.PlantillaCentro,
                    detail.DatosLugar.DesCNAECentro,
                    detail.DatosLugar.CodCNAECentro != null ? detail.DatosLugar.CodCNAECentro.Codigo : ""
                    );


                // accidente
                this.parteAccidenteData.ModificarDatosAccidente(detail.ClaveAccidente.CodParte,
                    detail.DatosAccidente.FechaAccidente,
                    detail.DatosAccidente.FechaBaja,
                    detail.DatosAccidente.HoraDia,
                    detail.DatosAccidente.HoraTrabajo,
                    detail.DatosAccidente.TrabajoHabitual.HasValue ? (detail.DatosAccidente.TrabajoHabitual.Value ? "1" : "0") : "",
                    detail.DatosAccidente.EvaluacionRiesgos.HasValue ? (detail.DatosAccidente.EvaluacionRiesgos.Value ? "1" : "0") : "",
                    detail.DatosAccidente.DesAccidente,
                    detail.DatosAccidente.TipoLugar,
                    detail.DatosAccidente.CodTipoLugar != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodTipoLugar.Codigo) ? detail.DatosAccidente.CodTipoLugar.Codigo : "",
                    detail.DatosAccidente.TipoTrabajo,
                    detail.DatosAccidente.CodTipoTrabajo != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodTipoTrabajo.Codigo) ? detail.DatosAccidente.CodTipoTrabajo.Codigo : "",
                    detail.DatosAccidente.ActFisica,
                    detail.DatosAccidente.CodActFisica != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodActFisica.Codigo) ? detail.DatosAccidente.CodActFisica.Codigo : "",
                    detail.DatosAccidente.Desviacion,
                    detail.DatosAccidente.CodAccDes != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodAccDes.Codigo) ? detail.DatosAccidente.CodAccDes.Codigo : "",
                    detail.DatosAccidente.CodAgenteMaterialDesv != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodAgenteMaterialDesv.Codigo) ? detail.DatosAccidente.CodAgenteMaterialDesv.Codigo : "",
                    detail.DatosAccidente.FormaLesion,
                    detail.DatosAccidente.CodFormaLesion != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodFormaLesion.Codigo) ? detail.DatosAccidente.CodFormaLesion.Codigo : "",
                    detail.DatosAccidente.AgenteCausante,
                    detail.DatosAccidente.CodAgenteCausante != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodAgenteCausante.Codigo) ? detail.DatosAccidente.CodAgenteCausante.Codigo : "",
                    detail.DatosAccidente.Mas1Trabajador.HasValue ? (detail.DatosAccidente.Mas1Trabajador.Value ? "1" : "0") : "",
                    detail.DatosAccidente.Testigos.HasValue ? (detail.DatosAccidente.Testigos.Value ? "1" : "0") : "",
                    detail.DatosAccidente.DatosTestigos,
                    detail.DatosAccidente.CodAgenteMaterialAF != null && !String.IsNullOrEmpty(detail.DatosAccidente.CodAgenteMaterialAF.Codigo) ? detail.DatosAccidente.CodAgenteMaterialAF.Codigo : "");

                // Care data: the injury and body-part codes become "" when missing, and the
                // hospitalisation flag is sent as "1", "0" or "" when unset.
                parteAccidenteData.ModificarDatosAsistenciales(detail.ClaveAccidente.CodParte,
                    detail.DatosAsistenciales.Lesion != null && !String.IsNullOrEmpty(detail.DatosAsistenciales.Lesion.Codigo) ? detail.DatosAsistenciales.Lesion.Codigo : "",
                    detail.DatosAsistenciales.GradoLesion,
                    detail.DatosAsistenciales.ParteCuerpo != null && !String.IsNullOrEmpty(detail.DatosAsistenciales.ParteCuerpo.Codigo) ? detail.DatosAsistenciales.ParteCuerpo.Codigo : "",
                    detail.DatosAsistenciales.NombreMedico,
                    detail.DatosAsistenciales.DomicilioMedico,
                    detail.DatosAsistenciales.TlfMedico,
                    detail.DatosAsistenciales.TipoAsistencia,
                    detail.DatosAsistenciales.Hospitalizado.HasValue ? (detail.DatosAsistenciales.Hospitalizado.Value ? "1" : "0") : "",
                    detail.DatosAsistenciales.LugarHospitalizacion);

                // Economic amounts are passed straight through with no conversion or recalculation
                // here, so totals such as TotalBaseAB are stored exactly as the caller computed
                // them.
                parteAccidenteData.ModificarDatosEconomicos(detail.ClaveAccidente.CodParte,
                    detail.DatosEconomicos.BaseAMensualAnterior,
                    detail.DatosEconomicos.DiasCotizados,
                    detail.DatosEconomicos.BaseReguladoraA,
                    detail.DatosEconomicos.BaseBHorasExtra,
                    detail.DatosEconomicos.BaseBOtrosConceptos,
                    detail.DatosEconomicos.TotalBaseAB,
                    detail.DatosEconomicos.BaseBPromedio,
                    detail.DatosEconomicos.SubsidioBaseA,
                    detail.DatosEconomicos.SubsidioBaseB,
                    detail.DatosEconomicos.TotalBRDiaria,
                    detail.DatosEconomicos.Subsidio75);

                //  datos_firma
                this.parteAccidenteData.ModificarDatosFirma(detail.ClaveAccidente.CodParte,
                    detail.DatosFirma.Nombre,
                    detail.DatosFirma.EnCalidad,
                    detail.DatosFirma.LugarExpedicion,
                    detail.DatosFirma.FechaExpedicion,
                    detail.DatosFirma.Entidad != null && !String.IsNullOrEmpty(detail.DatosFirma.Entidad.Codigo) ? detail.DatosFirma.Entidad.Codigo : "",
                    detail.DatosFirma.NumExpediente);

                // Same company branch as in GrabarNuevo, with the same need for filled Ccc, Cif,
                // province, municipality and CNAE fields when either flag is set.
                if (detail.CrearEmpresa)
                {
                    relacionSBData.CrearEmpresas(detail.DatosEmpresa.Ccc.ToStringSinBarras(), detail.DatosEmpresa.Cif.ToStringSinGuiones(), detail.DatosEmpresa.RazonSocial, detail.DatosEmpresa.Plantilla, Int32.Parse(detail.DatosEmpresa.Provincia.Codigo), Int32.Parse(detail.DatosEmpresa.Municipio.Codigo),
                    detail.DatosEmpresa.DesCNAE.ToString(), detail.DatosEmpresa.CodigoCNAE.Codigo.ToString(), detail.DatosEmpresa.AutoAseguradora ? "1" : "0", detail.DatosEmpresa.CodAutoAseguradora, detail.DatosEmpresa.Domicilio, detail.DatosEmpresa.Telefono, !String.IsNullOrEmpty(detail.DatosEmpresa.CodigoPostal) ? (Int32?)int.Parse(detail.DatosEmpresa.CodigoPostal) : null);
                }
                else if (detail.ModificarEmpresa)
                {
                    this.parteAccidenteData.ModificarEmpresas(
                        detail.DatosEmpresa.Ccc.ToStringSinBarras(),
                        detail.DatosEmpresa.Cif.ToStringSinGuiones(),
                        detail.DatosEmpresa.RazonSocial,
                        detail.DatosEmpresa.Plantilla,
                        Int32.Parse(detail.DatosEmpresa.Provincia.Codigo),
                        Int32.Parse(detail.DatosEmpresa.Municipio.Codigo),
                        detail.DatosEmpresa.DesCNAE.ToString(),
                        detail.DatosEmpresa.CodigoCNAE.Codigo.ToString(),
                        detail.DatosEmpresa.AutoAseguradora ? "1" : "0",
                        detail.DatosEmpresa.CodAutoAseguradora,
                        detail.DatosEmpresa.Domicilio,
                        detail.DatosEmpresa.Telefono,
                        !String.IsNullOrEmpty(detail.DatosEmpresa.CodigoPostal) ? (Int32?)int.Parse(detail.DatosEmpresa.CodigoPostal) : null);

                }

                // The response key carries only CodParte; the other key fields are left at their
                // defaults.
                response.ValidationResults.IsValidResponse = true;
                response.ParteAccidenteKey = new ParteAccidenteKey
                {
                    CodParte = detail.ClaveAccidente.CodParte                                                   
                };
                // The finally block runs after this line and commits the transaction, so the
                // caller gets the response only after the commit.
                return response;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                // Rolling back here closes the transaction before finally runs, so finally's
                // commit check finds nothing open on failure paths.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException)
            {
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (Exception ex)
            {
                // Non-data failures are rolled back and wrapped with the Grabar label, just as in
                // GrabarNuevo.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
                string[] parameters = new string[] { "Grabar ParteAccidente", "ParteAccidenteBusiness.Grabar" };
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);

            }
            finally
            {
                // Commits on the success path. An exception thrown by this commit is not handled
                // by the catch blocks above, since a finally block is not covered by the catches
                // of its own try, and it reaches the caller unwrapped.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarBien();
            }
        }

        /// <summary>
        /// Saves each imported report as a separate GrabarNuevo call, so each one commits or rolls
        /// back on its own, and counts outcomes. For example, five reports with one bad postal code
        /// give four correct and one incorrect, and the four stay saved.
        /// </summary>
        public PartesImportadosResponse GrabarPartesImportados(BindingList<ParteAccidenteDetail> listaPartes)
        {
            PartesImportadosResponse partesImportados = new PartesImportadosResponse();

            // A null list throws straight out of this method, since the loop sits outside any try.
            foreach (ParteAccidenteDetail parte in listaPartes)
            {
                try
                {
                    // GrabarNuevo sets IsValidResponse to true before returning normally, so in
                    // practice reports are counted as incorrect through the catch below.
                    if (GrabarNuevo(parte).ValidationResults.IsValidResponse)
                        partesImportados.Correctos++;
                    else
                        partesImportados.Incorrectos++;
                }
                catch
                {
                    // Every exception, including thread interrupts and data errors, is swallowed
                    // and counted, so the loop always carries on to the next report.
                    partesImportados.Incorrectos++;
                }
            }
            return partesImportados;
        }

        /// <summary>
        /// Deletes the header row and the seven section rows of one report in a single transaction.
        /// Shared company records are not touched. A code with no rows is not checked for here; the
        /// outcome then depends on the data layer.
        /// </summary>
        public ParteAccidenteResponse Borrar(Int64 codparte)
        {
            ParteAccidenteResponse response = new ParteAccidenteResponse();
            try
            {
                // Joins an open transaction as the write methods do; if one delete fails, the
                // rollback also undoes the deletes already made.
                if (!this.fachadaDatos.TransaccionAbierta)
                {
                    this.fachadaDatos.Transaccion_Comenzar();
                }

                //  parte
                this.parteAccidenteData.BorrarParte(codparte);

                //  trabajador
                this.parteAccidenteData.BorrarDatosTrabajador(codparte);

                //  empresa
                this.parteAccidenteData.BorrarDatosEmpresa(codparte);

                //  lugar_centro_trabajo
                this.parteAccidenteData.BorrarDatosLugarCentro(codparte);

                //  accidente
                this.parteAccidenteData.BorrarDatosAccidente(codparte);

                // datos_asistenciales
                this.parteAccidenteData.BorrarDatosAsistenciales(codparte);

                // datos_economicos
                this.parteAccidenteData.BorrarDatosEconomicos(codparte);

                //  datos_firma
                this.parteAccidenteData.BorrarDatosFirma(codparte);

                // Returned only when every delete succeeded; the key carries only the code that
                // was deleted.
                response.ValidationResults.IsValidResponse = true;
                response.ParteAccidenteKey = new ParteAccidenteKey
                {
                    CodParte = codparte
                };

                // Commits before return, as in GrabarNuevo; the finally block below then finds
                // nothing open.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarBien();

                return response;
            }
            catch (System.Threading.ThreadInterruptedException)
            {
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (FENLARO.Comun.Exceptions.Data.DataAccessException)
            {
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
                throw;
            }
            catch (Exception ex)
            {
                // Wrapped with the Borrar label after rollback, as in the other write methods.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarMal();
                string[] parameters = new string[] { "Borrar ParteAccidente", "ParteAccidenteBusiness.Borrar" };
                throw new FENLARO.Comun.Exceptions.Business.BusinessException("D0001", false, parameters, ex);

            }
            finally
            {
                // Unlike GrabarNuevo, this safety net commits rather than rolls back a transaction
                // that is still open on exit.
                if (this.fachadaDatos.TransaccionAbierta)
                    this.fachadaDatos.Transaccion_TerminarBien();
            }
        }

        #region Métodos Privados
        /// <summary>
        /// Fills detalle section by section from the rows for key.CodParte, returning the same
        /// object it was given. Each section is mapped by ContractsMapper; then, for each coded
        /// field with a non-empty Codigo, its Descripcion is looked up by type and code as of the
        /// accident's sick-leave date. The header is read last, and its IPF and type override the
        /// mapped values.
        /// </summary>
        private ParteAccidenteDetail ObtenerDatosParteAccidente(ParteAccidenteDetail detalle, ParteAccidenteKey key)
        {
            DataRow dr = null;

            // Accidente
            dr = null;
            // Accident data is loaded first because every later description lookup reads
            // detalle.DatosAccidente.FechaBaja; loading it later would leave those lookups without
            // the date they depend on.
            dr = parteAccidenteData.ObtenerDatosAccidente(key.CodParte);
            detalle.DatosAccidente = ContractsMapper.MapFromDataRowToAccidente(dr);
            // Repeated pattern: skip codes that are null or empty, look up the description, and
            // replace Descripcion only with a non-blank, trimmed value, so a missing row keeps
            // whatever the mapper set.
            if (detalle.DatosAccidente.CodTipoLugar != null && !String.IsNullOrEmpty(detalle.DatosAccidente.CodTipoLugar.Codigo))
            {
                dr = null;
                // Reference date: the sick-leave date when present, otherwise today; a report
                // without FechaBaja viewed on different days can therefore show different
                // descriptions if the code table changes.
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAccidente.CodTipoLugar.Tipo), detalle.DatosAccidente.CodTipoLugar.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                // The row is checked for null and for DBNull first, so a code not found in the
                // table is not an error.
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAccidente.CodTipoLugar.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosAccidente.CodTipoTrabajo != null && !String.IsNullOrEmpty(detalle.DatosAccidente.CodTipoTrabajo.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAccidente.CodTipoTrabajo.Tipo), detalle.DatosAccidente.CodTipoTrabajo.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAccidente.CodTipoTrabajo.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosAccidente.CodActFisica != null && !String.IsNullOrEmpty(detalle.DatosAccidente.CodActFisica.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAccidente.CodActFisica.Tipo), detalle.DatosAccidente.CodActFisica.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAccidente.CodActFisica.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosAccidente.CodAgenteMaterialAF != null && !String.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteMaterialAF.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAccidente.CodAgenteMaterialAF.Tipo), detalle.DatosAccidente.CodAgenteMaterialAF.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAccidente.CodAgenteMaterialAF.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosAccidente.CodAccDes != null && !String.IsNullOrEmpty(detalle.DatosAccidente.CodAccDes.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAccidente.CodAccDes.Tipo), detalle.DatosAccidente.CodAccDes.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAccidente.CodAccDes.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosAccidente.CodAgenteMaterialDesv != null && !String.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAccidente.CodAgenteMaterialDesv.Tipo), detalle.DatosAccidente.CodAgenteMaterialDesv.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAccidente.CodAgenteMaterialDesv.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosAccidente.CodFormaLesion != null && !String.IsNullOrEmpty(detalle.DatosAccidente.CodFormaLesion.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAccidente.CodFormaLesion.Tipo), detalle.DatosAccidente.CodFormaLesion.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAccidente.CodFormaLesion.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosAccidente.CodAgenteCausante != null && !String.IsNullOrEmpty(detalle.DatosAccidente.CodAgenteCausante.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAccidente.CodAgenteCausante.Tipo), detalle.DatosAccidente.CodAgenteCausante.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAccidente.CodAgenteCausante.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }


            // Datos Asistenciales
            dr = null;
            // Care section; its injury and body-part descriptions use the same accident sick-leave
            // date as the accident codes.
            dr = parteAccidenteData.ObtenerDatosAsistenciales(key.CodParte);
            detalle.DatosAsistenciales = ContractsMapper.MapFromDataRowToAsistenciales(dr);
            if (detalle.DatosAsistenciales.Lesion != null && !String.IsNullOrEmpty(detalle.DatosAsistenciales.Lesion.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAsistenciales.Lesion.Tipo), detalle.DatosAsistenciales.Lesion.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAsistenciales.Lesion.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosAsistenciales.ParteCuerpo != null && !String.IsNullOrEmpty(detalle.DatosAsistenciales.ParteCuerpo.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosAsistenciales.ParteCuerpo.Tipo), detalle.DatosAsistenciales.ParteCuerpo.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosAsistenciales.ParteCuerpo.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }



            // Datos Economicos
            dr = null;
            // Economic data has no coded fields, so it is mapped only, with no description
            // lookups.
            dr = parteAccidenteData.ObtenerDatosEconomicos(key.CodParte);
            detalle.DatosEconomicos = ContractsMapper.MapFromDataRowToEconomicos(dr);

            // Datos Empresa
            dr = null;
            // Company section; CNAE, province and municipality descriptions are refreshed from the
            // code table rather than taken from the stored row.
            dr = parteAccidenteData.ObtenerDatosEmpresa(key.CodParte);
            detalle.DatosEmpresa = ContractsMapper.MapFromDataRowToEmpresaDetail(dr);
            if (detalle.DatosEmpresa.CodigoCNAE != null && !String.IsNullOrEmpty(detalle.DatosEmpresa.CodigoCNAE.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosEmpresa.CodigoCNAE.Tipo), detalle.DatosEmpresa.CodigoCNAE.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosEmpresa.CodigoCNAE.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosEmpresa.Provincia != null && !String.IsNullOrEmpty(detalle.DatosEmpresa.Provincia.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosEmpresa.Provincia.Tipo), detalle.DatosEmpresa.Provincia.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosEmpresa.Provincia.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            if (detalle.DatosEmpresa.Municipio != null && !String.IsNullOrEmpty(detalle.DatosEmpresa.Municipio.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosEmpresa.Municipio.Tipo), detalle.DatosEmpresa.Municipio.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosEmpresa.Municipio.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            // Datos Firma
            dr = null;
            // Signature section; only the signing entity code gets a description lookup.
            dr = parteAccidenteData.ObtenerDatosFirma(key.CodParte);
            detalle.DatosFirma = ContractsMapper.MapFromDataRowToFirma(dr);
            if (detalle.DatosFirma.Entidad != null && !String.IsNullOrEmpty(detalle.DatosFirma.Entidad.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosFirma.Entidad.Tipo), detalle.DatosFirma.Entidad.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosFirma.Entidad.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            // Datos Lugar
            dr = null;
            // Place data covers two addresses: the accident location (country, province,
            // municipality) and the work centre (province, municipality, CNAE), each looked up by
            // its own code and Tipo.
            dr = parteAccidenteData.ObtenerDatosLugarCentro(key.CodParte);
            detalle.DatosLugar = ContractsMapper.MapFromDataRowToLugarCentro(dr);
            // Datos Lugar accidente
            if (detalle.DatosLugar.Pais != null && !String.IsNullOrEmpty(detalle.DatosLugar.Pais.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosLugar.Pais.Tipo), detalle.DatosLugar.Pais.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosLugar.Pais.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosLugar.Provincia != null && !String.IsNullOrEmpty(detalle.DatosLugar.Provincia.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosLugar.Provincia.Tipo), detalle.DatosLugar.Provincia.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosLugar.Provincia.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosLugar.Municipio != null && !String.IsNullOrEmpty(detalle.DatosLugar.Municipio.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosLugar.Municipio.Tipo), detalle.DatosLugar.Municipio.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosLugar.Municipio.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            // Datos Lugar centro
            if (detalle.DatosLugar.ProvinciaCentro != null && !String.IsNullOrEmpty(detalle.DatosLugar.ProvinciaCentro.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosLugar.ProvinciaCentro.Tipo), detalle.DatosLugar.ProvinciaCentro.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosLugar.ProvinciaCentro.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosLugar.MunicipioCentro != null && !String.IsNullOrEmpty(detalle.DatosLugar.MunicipioCentro.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosLugar.MunicipioCentro.Tipo), detalle.DatosLugar.MunicipioCentro.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosLugar.MunicipioCentro.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosLugar.CodCNAECentro != null && !String.IsNullOrEmpty(detalle.DatosLugar.CodCNAECentro.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosLugar.CodCNAECentro.Tipo), detalle.DatosLugar.CodCNAECentro.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosLugar.CodCNAECentro.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            // Trabajador
            dr = null;
            // Worker section; seven coded fields get descriptions, in the same pattern as the
            // sections above.
            dr = parteAccidenteData.ObtenerDatosTrabajador(key.CodParte);
            detalle.DatosTrabajador = ContractsMapper.MapFromDataRowToTrabajador(dr);
            if (detalle.DatosTrabajador.Nacionalidad != null && !String.IsNullOrEmpty(detalle.DatosTrabajador.Nacionalidad.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosTrabajador.Nacionalidad.Tipo), detalle.DatosTrabajador.Nacionalidad.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosTrabajador.Nacionalidad.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosTrabajador.CodigoOcupacion != null && !String.IsNullOrEmpty(detalle.DatosTrabajador.CodigoOcupacion.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosTrabajador.CodigoOcupacion.Tipo), detalle.DatosTrabajador.CodigoOcupacion.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosTrabajador.CodigoOcupacion.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosTrabajador.TipoContrato != null && !String.IsNullOrEmpty(detalle.DatosTrabajador.TipoContrato.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosTrabajador.TipoContrato.Tipo), detalle.DatosTrabajador.TipoContrato.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosTrabajador.TipoContrato.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosTrabajador.RegimenSS != null && !String.IsNullOrEmpty(detalle.DatosTrabajador.RegimenSS.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosTrabajador.RegimenSS.Tipo), detalle.DatosTrabajador.RegimenSS.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosTrabajador.RegimenSS.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosTrabajador.CodigoCNAE != null && !String.IsNullOrEmpty(detalle.DatosTrabajador.CodigoCNAE.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosTrabajador.CodigoCNAE.Tipo), detalle.DatosTrabajador.CodigoCNAE.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosTrabajador.CodigoCNAE.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosTrabajador.Ocupacion != null && !String.IsNullOrEmpty(detalle.DatosTrabajador.Ocupacion.Codigo))
            {
                dr = null;
                // The occupation lookup alone passes the worker's CNAE code as the third argument
                // instead of "", so CodigoCNAE must be non-null whenever Ocupacion has a code.
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosTrabajador.Ocupacion.Tipo), detalle.DatosTrabajador.Ocupacion.Codigo, detalle.DatosTrabajador.CodigoCNAE.Codigo, detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosTrabajador.Ocupacion.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosTrabajador.Provincia != null && !String.IsNullOrEmpty(detalle.DatosTrabajador.Provincia.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosTrabajador.Provincia.Tipo), detalle.DatosTrabajador.Provincia.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosTrabajador.Provincia.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }
            if (detalle.DatosTrabajador.Municipio != null && !String.IsNullOrEmpty(detalle.DatosTrabajador.Municipio.Codigo))
            {
                dr = null;
                dr = codigoDescripcionData.ObtenerDescripcion(EnumMapper.DecodeEnumTiposCodigoDescripcion(detalle.DatosTrabajador.Municipio.Tipo), detalle.DatosTrabajador.Municipio.Codigo, "", detalle.DatosAccidente.FechaBaja.HasValue ? detalle.DatosAccidente.FechaBaja.Value : DateTime.Today);
                if (dr != null && dr["descripcion"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["descripcion"].ToString()))
                {
                    detalle.DatosTrabajador.Municipio.Descripcion = dr["descripcion"].ToString().Trim();
                }
            }

            //  Cabecera
            dr = null;
            // Header row read by code alone; the lines below read dr.Table, so this row must exist
            // for the method to finish.
            dr = parteAccidenteData.ObtenerDatosCabecera(key.CodParte);
            detalle.DatosCabecera = ContractsMapper.MapFromDataRowToCabecera(dr);

            // Makes sure a worker object exists before the IPF values from the header are copied
            // into it.
            if (detalle.DatosTrabajador == null)
            {
                detalle.DatosTrabajador = new Trabajador();
            }
            // Each column is checked for existence, DBNull and blank text before use, so headers
            // without these columns leave the mapped values unchanged; a tipoipf of " 2 " becomes
            // 2.
            if (dr.Table.Columns.Contains("tipoipf") && dr["tipoipf"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["tipoipf"].ToString().Trim()))
            {
                detalle.DatosTrabajador.IPF.TipoIPF = Convert.ToInt32(dr["tipoipf"].ToString().Trim());
            }
            if (dr.Table.Columns.Contains("claveipf") && dr["claveipf"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["claveipf"].ToString().Trim()))
            {
                detalle.DatosTrabajador.IPF.ClaveIPF = dr["claveipf"].ToString().Trim();
            }
            // The header's type replaces the value the mapper set only when the column holds
            // non-blank text.
            if (dr.Table.Columns.Contains("tipo") && dr["tipo"] != DBNull.Value && !String.IsNullOrWhiteSpace(dr["tipo"].ToString().Trim()))
            {
                detalle.DatosCabecera.Tipo = dr["tipo"].ToString().Trim();
            }

            // The code is copied into ClaveAccidente, which callers set before calling, so the
            // returned key matches the rows loaded.
            detalle.ClaveAccidente.CodParte = key.CodParte;
            // The key's IPF is taken from the worker after the header override, so it reflects the
            // stored header values; ClaveAccidente.Ipf must already exist.
            if (detalle.DatosTrabajador.IPF != null)
            {
                detalle.ClaveAccidente.Ipf.TipoIPF = detalle.DatosTrabajador.IPF.TipoIPF;
                detalle.ClaveAccidente.Ipf.ClaveIPF = detalle.DatosTrabajador.IPF.ClaveIPF;
            }

            return detalle;
        }

        /// <summary>
        /// Replaces each disallowed character in listed free-text fields with one space, writing
        /// the result back into the same detail object. Null or empty fields are left as they are;
        /// coded fields, dates and numbers are not touched. GrabarNuevo and Grabar call it before
        /// writing.
        /// </summary>
        private void SustituirCaracteresInvalidos(ParteAccidenteDetail detalle)
        {
            // The class matches any single character outside the allowed set: ASCII from % to ;
            // (digits and punctuation such as ' ( ) + , - . /), from ? to Z, a to z, Latin-1
            // letters except × and ÷, whitespace, ! " = \ º and ª. So # $ < > _ [ ] { } | ~ and €
            // are replaced, while ñ and Ç are kept.
            string patronInvalido = @"([^%-;?-Za-z¿-ÖØ-öø-ÿ\s\!\""\=\\\!ºª])";

            // Se eliminan los caracteres no válidos
            detalle.DatosTrabajador.Nombre = !String.IsNullOrEmpty(detalle.DatosTrabajador.Nombre) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosTrabajador.Nombre, patronInvalido, " ") : detalle.DatosTrabajador.Nombre;
            // Because each match becomes one space, length is kept: "García_López" becomes "García
            // López". Characters outside the basic plane, made of two UTF-16 units, become two
            // spaces.
            detalle.DatosTrabajador.Apellido1 = !String.IsNullOrEmpty(detalle.DatosTrabajador.Apellido1) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosTrabajador.Apellido1, patronInvalido, " ") : detalle.DatosTrabajador.Apellido1;
            detalle.DatosTrabajador.Apellido2 = !String.IsNullOrEmpty(detalle.DatosTrabajador.Apellido2) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosTrabajador.Apellido2, patronInvalido, " ") : detalle.DatosTrabajador.Apellido2;
            detalle.DatosTrabajador.TextoOcupacion = !String.IsNullOrEmpty(detalle.DatosTrabajador.TextoOcupacion) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosTrabajador.TextoOcupacion, patronInvalido, " ") : detalle.DatosTrabajador.TextoOcupacion;
            detalle.DatosTrabajador.TextoConvenio = !String.IsNullOrEmpty(detalle.DatosTrabajador.TextoConvenio) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosTrabajador.TextoConvenio, patronInvalido, " ") : detalle.DatosTrabajador.TextoConvenio;
            detalle.DatosTrabajador.Domicilio = !String.IsNullOrEmpty(detalle.DatosTrabajador.Domicilio) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosTrabajador.Domicilio, patronInvalido, " ") : detalle.DatosTrabajador.Domicilio;
            // Phone numbers go through the same filter; "+34 (91) 555-12-12" is kept whole, since
            // + ( ) - and digits are all allowed.
            detalle.DatosTrabajador.Telefono = !String.IsNullOrEmpty(detalle.DatosTrabajador.Telefono) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosTrabajador.Telefono, patronInvalido, " ") : detalle.DatosTrabajador.Telefono;

            // Company text fields; the CIF and CCC are not filtered here, as they are objects
            // converted separately at write time.
            detalle.DatosEmpresa.RazonSocial = !String.IsNullOrEmpty(detalle.DatosEmpresa.RazonSocial) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosEmpresa.RazonSocial, patronInvalido, " ") : detalle.DatosEmpresa.RazonSocial;
            detalle.DatosEmpresa.DesCNAE = !String.IsNullOrEmpty(detalle.DatosEmpresa.DesCNAE) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosEmpresa.DesCNAE, patronInvalido, " ") : detalle.DatosEmpresa.DesCNAE;
            detalle.DatosEmpresa.Domicilio = !String.IsNullOrEmpty(detalle.DatosEmpresa.Domicilio) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosEmpresa.Domicilio, patronInvalido, " ") : detalle.DatosEmpresa.Domicilio;
            detalle.DatosEmpresa.Telefono = !String.IsNullOrEmpty(detalle.DatosEmpresa.Telefono) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosEmpresa.Telefono, patronInvalido, " ") : detalle.DatosEmpresa.Telefono;

            // Place and work-centre text; "C/ Mayor #5" becomes "C/ Mayor  5", leaving a double
            // space that is not collapsed.
            detalle.DatosLugar.CalleNumero = !String.IsNullOrEmpty(detalle.DatosLugar.CalleNumero) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosLugar.CalleNumero, patronInvalido, " ") : detalle.DatosLugar.CalleNumero;
            detalle.DatosLugar.ViaPublica = !String.IsNullOrEmpty(detalle.DatosLugar.ViaPublica) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosLugar.ViaPublica, patronInvalido, " ") : detalle.DatosLugar.ViaPublica;
            detalle.DatosLugar.OtroLugar = !String.IsNullOrEmpty(detalle.DatosLugar.OtroLugar) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosLugar.OtroLugar, patronInvalido, " ") : detalle.DatosLugar.OtroLugar;
            detalle.DatosLugar.RazonSocialCentro = !String.IsNullOrEmpty(detalle.DatosLugar.RazonSocialCentro) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosLugar.RazonSocialCentro, patronInvalido, " ") : detalle.DatosLugar.RazonSocialCentro;
            detalle.DatosLugar.DomicilioCentro = !String.IsNullOrEmpty(detalle.DatosLugar.DomicilioCentro) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosLugar.DomicilioCentro, patronInvalido, " ") : detalle.DatosLugar.DomicilioCentro;
            detalle.DatosLugar.DesCNAECentro = !String.IsNullOrEmpty(detalle.DatosLugar.DesCNAECentro) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosLugar.DesCNAECentro, patronInvalido, " ") : detalle.DatosLugar.DesCNAECentro;
            detalle.DatosLugar.TelefonoCentro = !String.IsNullOrEmpty(detalle.DatosLugar.TelefonoCentro) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosLugar.TelefonoCentro, patronInvalido, " ") : detalle.DatosLugar.TelefonoCentro;

            // Accident descriptions are the longest free-text fields; line breaks count as
            // whitespace and are kept, while tabs are kept too.
            detalle.DatosAccidente.DesAccidente = !String.IsNullOrEmpty(detalle.DatosAccidente.DesAccidente) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAccidente.DesAccidente, patronInvalido, " ") : detalle.DatosAccidente.DesAccidente;
            detalle.DatosAccidente.TipoLugar = !String.IsNullOrEmpty(detalle.DatosAccidente.TipoLugar) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAccidente.TipoLugar, patronInvalido, " ") : detalle.DatosAccidente.TipoLugar;
            detalle.DatosAccidente.TipoTrabajo = !String.IsNullOrEmpty(detalle.DatosAccidente.TipoTrabajo) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAccidente.TipoTrabajo, patronInvalido, " ") : detalle.DatosAccidente.TipoTrabajo;
            detalle.DatosAccidente.ActFisica = !String.IsNullOrEmpty(detalle.DatosAccidente.ActFisica) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAccidente.ActFisica, patronInvalido, " ") : detalle.DatosAccidente.ActFisica;
            detalle.DatosAccidente.Desviacion = !String.IsNullOrEmpty(detalle.DatosAccidente.Desviacion) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAccidente.Desviacion, patronInvalido, " ") : detalle.DatosAccidente.Desviacion;
            detalle.DatosAccidente.FormaLesion = !String.IsNullOrEmpty(detalle.DatosAccidente.FormaLesion) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAccidente.FormaLesion, patronInvalido, " ") : detalle.DatosAccidente.FormaLesion;
            detalle.DatosAccidente.AgenteCausante = !String.IsNullOrEmpty(detalle.DatosAccidente.AgenteCausante) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAccidente.AgenteCausante, patronInvalido, " ") : detalle.DatosAccidente.AgenteCausante;
            detalle.DatosAccidente.DatosTestigos = !String.IsNullOrEmpty(detalle.DatosAccidente.DatosTestigos) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAccidente.DatosTestigos, patronInvalido, " ") : detalle.DatosAccidente.DatosTestigos;

            // Care text fields; the doctor's phone uses the same pattern as the other phone
            // fields.
            detalle.DatosAsistenciales.NombreMedico = !String.IsNullOrEmpty(detalle.DatosAsistenciales.NombreMedico) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAsistenciales.NombreMedico, patronInvalido, " ") : detalle.DatosAsistenciales.NombreMedico;
            detalle.DatosAsistenciales.DomicilioMedico = !String.IsNullOrEmpty(detalle.DatosAsistenciales.DomicilioMedico) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAsistenciales.DomicilioMedico, patronInvalido, " ") : detalle.DatosAsistenciales.DomicilioMedico;
            detalle.DatosAsistenciales.TlfMedico = !String.IsNullOrEmpty(detalle.DatosAsistenciales.TlfMedico) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAsistenciales.TlfMedico, patronInvalido, " ") : detalle.DatosAsistenciales.TlfMedico;
            detalle.DatosAsistenciales.LugarHospitalizacion = !String.IsNullOrEmpty(detalle.DatosAsistenciales.LugarHospitalizacion) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosAsistenciales.LugarHospitalizacion, patronInvalido, " ") : detalle.DatosAsistenciales.LugarHospitalizacion;

            // Signature text; LugarExpedicion and EnCalidad are filtered, but FechaExpedicion is a
            // date and is not.
            detalle.DatosFirma.Nombre = !String.IsNullOrEmpty(detalle.DatosFirma.Nombre) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosFirma.Nombre, patronInvalido, " ") : detalle.DatosFirma.Nombre;
            detalle.DatosFirma.EnCalidad = !String.IsNullOrEmpty(detalle.DatosFirma.EnCalidad) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosFirma.EnCalidad, patronInvalido, " ") : detalle.DatosFirma.EnCalidad;
            detalle.DatosFirma.LugarExpedicion = !String.IsNullOrEmpty(detalle.DatosFirma.LugarExpedicion) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosFirma.LugarExpedicion, patronInvalido, " ") : detalle.DatosFirma.LugarExpedicion;
            // Case file number: "EXP/45#1" becomes "EXP/45 1", since / and digits are allowed and
            // # is not.
            detalle.DatosFirma.NumExpediente = !String.IsNullOrEmpty(detalle.DatosFirma.NumExpediente) ? System.Text.RegularExpressions.Regex.Replace(detalle.DatosFirma.NumExpediente, patronInvalido, " ") : detalle.DatosFirma.NumExpediente;
        }

        #endregion
    }
}
