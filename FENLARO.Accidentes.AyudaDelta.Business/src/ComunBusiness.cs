/*
 * Handles the shared operations for accident reports with sick leave (ParteConBaja) and RelacionSB
 * reports. These operations update a report's state, mark it printed, delete it, list report codes
 * in a date range, look up a company, print to PDF and build CSV content. Each one branches on
 * TipoParte and sends the work to ParteAccidenteData or RelacionSBData, or to the matching
 * business class. All of these objects are built on the same data facade. The write methods join
 * an open transaction or open one, commit it on success and roll it back on failure. Every method
 * rethrows ThreadInterruptedException and DataAccessException unchanged and wraps any other
 * exception in a BusinessException with code "D0001". ObtenerCSV keeps the loaded report details
 * in instance fields before GenerarCSV runs, so an instance carries that state from one call to
 * the next.
 */
using System;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using FENLARO.Accidentes.AyudaDelta.Data;
using System.Data;
using FENLARO.Comun.Exceptions.Data;
using System.ComponentModel;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using FENLARO.Accidentes.AyudaDelta.Entities.RelacionSB;
using FENLARO.Accidentes.AyudaDelta.Entities.EliminarPartes;
using FENLARO.Comun.Exceptions.Business;
using FENLARO.Accidentes.AyudaDelta.Entities.Parametros;

namespace FENLARO.Accidentes.AyudaDelta.Business
{
    public partial class ComunBusiness
    {
        #region RECURSOS
        /// <summary>
        /// Relative paths, resolved against the program's folder (AppDomain BaseDirectory).
        /// </summary>
        public const string RUTA_FICHERO_CON_BAJA = "Resources/Documentos/ConBaja.docx";
        public const string RUTA_FICHERO_RELACION_SIN_BAJA = "Resources/Documentos/SinBaja.docx"; 
        /// <summary>
        /// Format pattern with two placeholders; for example, string.Format(NOMBRE_FICHERO, "A",
        /// "B") gives "A_B.pdf".
        /// </summary>
        public const string NOMBRE_FICHERO = "{0}_{1}.pdf";
        #endregion
        
        private const string EXTENSION_PAT = ".pat";
        private const string EXTENSION_RSB = ".rsb";
        private const string TABULADOR = "\t";
        private const string SEPARADOR_CSV = ";";

        /// <summary>
        /// CSV header for the worker section of a PAT row, with columns separated by SEPARADOR_CSV.
        /// Every PAT section header ends with a separator, so joining them keeps the last column of
        /// one section apart from the first column of the next.
        /// </summary>
        private const string CABECERA_DATOS_TRABAJADOR_PAT = "Apellido 1º;Apellido 2º;Nombre;NAF;F.Ingreso;Sexo;F.Nacimiento;Nacionalidad;IPF;Ocupación;Código Ocupación;Antigüedad;Tipo Contrato;Réguimen SS;Convenio Aplicable;CNAE;Ocupación;Domicilio;TLF;Provincia;Municipio;CP;";
        private const string CABECERA_DATOS_EMPRESA_PAT = "CCC;CIF;AutoAseg.;Código;Nombre;CNAE;DesCNAE;Plantilla;Domicilio;Provincia;Municipio;CP;TLF;Contrata;EETT;Preventiva1;Preventiva2;Preventiva3;Preventiva4;Preventiva5;Preventiva6;";
        private const string CABECERA_DATOS_LUGARCENTRO_PAT = "Lugar;Accidente;País;Provincia;Municipio;Calle;Vía Pública;Otro Lugar;Centro;Coincide;Contrata-Subcontrata/ETT/Otra;NIF Contrata;NIF ETT;NIF Otra;CCC;Razón Social;Domicilio;Provincia;Municipio;CP;TLF;Plantilla;DesCNAE;CNAE;";
        private const string CABECERA_DATOS_ACCIDENTE_PAT = "F.Accidente;F.Baja Médica;Hora Día;Hora Trabajo;Trabajo Habitual;Eval.Riesgos;Descr.Accidente;Descr. Lugar Accte.;Lugar Accte.;Descr. Realizando Trabajo.;Realizando Trabajo.;Descr. Actividad Física;Actividad Física;Agente Material Asociado A.F.;Descr. Desviación Desencadenante;Desviación Desencadenante.; Agente Material Asociado D.D.;Descr. Forma de la lesión;Forma de la lesión;Descr. Agente Material Causante;Agente Material Causante;Más de un trabajador;Testigos;Datos testigos;";
        private const string CABECERA_DATOS_ASISTENCIALES_PAT = "Lesión;Grado Lesión;Parte Lesionada;Nombre;Domicilio;TLF;Tipo Asistencia;Hospitalizado;Nombre Establecimiento;";
        private const string CABECERA_DATOS_ECONOMICOS_PAT = "B.Cotización Mensual (Mes Ant);Días Cotizados;Base Reguladora A;B1. Horas Extra;B2. Otros Conceptos;Total;\tPromdio Diario Base B;Base Reg. A;Base Reg. B;Total Base Reg.;Cuantía Sub.75%;";
        private const string CABECERA_DATOS_FIRMA_PAT = "Nombre;En calidad de;Expide en;Expdide en Fecha;Entidad Gestora/Colaboradora;Expediente;Estado;F.Última Remisión;Cod.Última Remisión;";
        private const string CABECERA_DATOS_FINALES_PAT = "Tipo;Situación;Duración;";

        /// <summary>
        /// RSB headers, unlike the PAT ones, have no trailing separator, so a separator has to be
        /// added between them if they are joined on one line.
        /// </summary>
        private const string CABECERA_DATOS_EMPRESA_RSB = "Mes;Año;Estado Relación;F.Última Remisión;Cod. Última Remisión;CIF Empresa;Razón Social;CCC;Plantilla;NAF;Provincia;Municipio;Actv.Económipa Ppal.;CNAE;Nombre;En calidad de;Expide en ;F.Expedición;Entidad Gestora o Colaboradora";
        private const string CABECERA_DATOS_RELACION_ACCIDENTADOS_RSB = "Nombre;Sexo;NAF;IPF;Contrato;F.Accidente;F.Contacto;Parte Cuerpo;Des.Lesión";

        /// <summary>
        /// Business helpers created in the constructor from the same facade and message objects
        /// this class receives.
        /// </summary>
        private ParteAccidenteBusiness parteBusiness;
        private RelacionSBBusiness relacionBusiness;
        private ParametrosBusiness paremetrosBusiness;

        /// <summary>
        /// Data access objects built on the same facade, so their calls run inside the transactions
        /// this class opens on it.
        /// </summary>
        private IParteAccidenteData parteAccidenteData;
        private IRelacionSBData relacionSBData;

        private MensajesUsuario mensajesUsuario;
        private FachadaDatosRelacionalBase fachadaDatos;

        private DataSet Accidentados = new DataSet();
        private DataRow fila;

        /// <summary>
        /// Filled by ObtenerCSV: only the list matching the requested report type is replaced, and
        /// the other keeps whatever an earlier call loaded.
        /// </summary>
        private BindingList<ParteAccidenteDetail> lstDetallePartes;
        private BindingList<RelacionSBDetail> lstDetalleRelaciones;

        public ComunBusiness(FachadaDatosRelacionalBase fachadaDatos, MensajesUsuario mensajesUsuario)
        {
            this.fachadaDatos = fachadaDatos;
            this.mensajesUsuario = mensajesUsuario;
            this.relacionBusiness = new RelacionSBBusiness(fachadaDatos, mensajesUsuario);
            this.parteBusiness = new ParteAccidenteBusiness(fachadaDatos, mensajesUsuario);
            this.paremetrosBusiness = new ParametrosBusiness(fachadaDatos, mensajesUsuario);
            this.parteAccidenteData = new ParteAccidenteData(fachadaDatos);
            this.relacionSBData = new RelacionSBData(fachadaDatos);
            // Set after the helpers are built; they were given this same facade object, so the
            // setting also applies to their data calls.
            fachadaDatos.RERaiseException = true;
        }

        /// <summary>
        /// Writes a state change for one report in a transaction and returns a valid response.
        /// Calls with other state or type combinations write nothing but still report success.
        /// </summary>
        public ResponseBase GrabarEstadoPartes(long codParte, string codRemesa, TipoParte tipoParte, EstadoParte estadoParte)
        {
            try
            {
                ParteAccidenteResponse response = new ParteAccidenteResponse();
                // Reuses a transaction the caller already opened; the commit below still ends it,
                // so the caller's transaction is closed when this method returns.
                if (!fachadaDatos.TransaccionAbierta)
                    fachadaDatos.Transaccion_Comenzar();

                // Only PendienteRemesar and Remesado change anything. For other states, and
                // for types other than ParteConBaja and RelacionSB, nothing is written but the response
                // is still valid.
                if (estadoParte == EstadoParte.PendienteRemesar)
                {
                    if (tipoParte == TipoParte.ParteConBaja)
                        parteAccidenteData.ModificarPartePendienteRemesarConBaja(codParte, EnumMapper.DecodeEnumEstadoParte(estadoParte));
                    else if (tipoParte == TipoParte.RelacionSB)
                        relacionSBData.ModificarPartePendienteRemesarSinBaja(codParte, EnumMapper.DecodeEnumEstadoParte(estadoParte));
                }
                else if (estadoParte == EstadoParte.Remesado)
                {
                    if (tipoParte == TipoParte.ParteConBaja)
                        parteAccidenteData.ModificarParteRemesadoConBaja(codParte, codRemesa, EnumMapper.DecodeEnumEstadoParte(estadoParte), DateTime.Now);
                    else if (tipoParte == TipoParte.RelacionSB)
                        relacionSBData.ModificarParteRemesadoSinBaja(codParte, codRemesa, EnumMapper.DecodeEnumEstadoParte(estadoParte), DateTime.Now);
                }

                // Commit before marking the response valid, so a failed commit goes to the catch
                // blocks and no valid response is returned.
                if (fachadaDatos.TransaccionAbierta)
                    fachadaDatos.Transaccion_TerminarBien();
                response.ValidationResults.IsValidResponse = true;
                return response;
            }
            catch (System.Threading.ThreadInterruptedException) 
            {
                // Roll back first so the open transaction is not left for the finally block to
                // commit, then rethrow with the original stack.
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
                // Any other failure is rolled back and wrapped; the two strings passed with code
                // "D0001" identify the operation and the method.
                if (fachadaDatos.TransaccionAbierta) fachadaDatos.Transaccion_TerminarMal();
                string[] parametros = { "GrabarEstadoPartes ParteAccidente", "ComunBusiness.GrabarEstadoPartes" };
                throw new BusinessException("D0001", false, parametros, ex);
            }
            finally
            {
                // Runs after the commit or rollback above and commits only if the transaction is
                // still open at that point.
                if (fachadaDatos.TransaccionAbierta)
                    fachadaDatos.Transaccion_TerminarBien();
            }
        }

        /// <summary>
        /// Marks one report as printed inside a transaction, using the same begin, commit and
        /// rollback pattern as GrabarEstadoPartes. Types other than ParteConBaja and RelacionSB
        /// write nothing and still return a valid response.
        /// </summary>
        public ResponseBase GrabarParteImpreso(long codParte, TipoParte tipoParte)
        {
            try
            {
                ParteAccidenteResponse response = new ParteAccidenteResponse();
                if (!fachadaDatos.TransaccionAbierta)
                    fachadaDatos.Transaccion_Comenzar();

                if (tipoParte == TipoParte.ParteConBaja)
                    parteAccidenteData.ModificarParteImpreso(codParte);
                else if (tipoParte == TipoParte.RelacionSB)
                    relacionSBData.ModificarParteSBImpreso(codParte);

                if (fachadaDatos.TransaccionAbierta)
                    fachadaDatos.Transaccion_TerminarBien();
                response.ValidationResults.IsValidResponse = true;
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
                string[] parametros = { "GrabarEstadoPartes ParteAccidente", "ComunBusiness.GrabarParteImpreso" };
                throw new BusinessException("D0001", false, parametros, ex);
            }
            finally
            {
                if (fachadaDatos.TransaccionAbierta)
                    fachadaDatos.Transaccion_TerminarBien();
            }
        }

        /// <summary>
        /// Deletes one report and its section rows in a single transaction. A rollback on failure
        /// undoes the head row together with any sections already deleted.
        /// </summary>
        public FENLARO.Accidentes.AyudaDelta.Entities.Comunes.ValidationResponse BorrarPartes(EliminarPartesDetail parametros)
        {
            ValidationResponse response = new ValidationResponse();
            try
            {
                int filasAfectadas = 0;
                int filasCabecera = 0;

                if (!fachadaDatos.TransaccionAbierta)
                    fachadaDatos.Transaccion_Comenzar();

                if (parametros.TipoParteSeleccionado == TipoParte.ParteConBaja)
                {
                    // The head row is deleted first and its row count is kept; each section delete
                    // then reuses the same CodParte.
                    filasCabecera = parteAccidenteData.BorrarParte(parametros.CodParte);

                    filasAfectadas = parteAccidenteData.BorrarDatosTrabajador(parametros.CodParte);
                    filasAfectadas = parteAccidenteData.BorrarDatosEmpresa(parametros.CodParte);
                    filasAfectadas = parteAccidenteData.BorrarDatosLugarCentro(parametros.CodParte);
                    filasAfectadas = parteAccidenteData.BorrarDatosAccidente(parametros.CodParte);
                    filasAfectadas = parteAccidenteData.BorrarDatosAsistenciales(parametros.CodParte);
                    filasAfectadas = parteAccidenteData.BorrarDatosEconomicos(parametros.CodParte);
                    filasAfectadas = parteAccidenteData.BorrarDatosFirma(parametros.CodParte);
                }
                else
                {
                    // Any type other than ParteConBaja takes this branch, not only RelacionSB.
                    filasCabecera = relacionSBData.BorrarPartes(parametros.CodParte);

                    filasAfectadas = relacionSBData.BorrarDatosTrabajadorParteSB(parametros.CodParte);
                }

                if (fachadaDatos.TransaccionAbierta)
                    fachadaDatos.Transaccion_TerminarBien();

                // IsValidResponse reflects the delete of the report head: a report whose sections
                // had no rows is still deleted.
                response.IsValidResponse = (filasCabecera > 0);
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
                string[] parametros2 = { "Borrar Partes", "ComunBusiness.BorrarPartes" };
                throw new BusinessException("D0001", false, parametros2, ex);
            }
            finally
            {
                if (fachadaDatos.TransaccionAbierta)
                    fachadaDatos.Transaccion_TerminarBien();
            }
        }

        /// <summary>
        /// Returns the report codes whose dates fall in the requested range, read without a
        /// transaction. When the query returns no rows, the result is null rather than an empty
        /// list, so callers must check for null.
        /// </summary>
        public BindingList<long> ConsultarPartesFechas(EliminarPartesDetail parametros)
        {
            DataTable tabla = null;
            BindingList<long> listaPartes = null;
            try
            {
                if (parametros.TipoParteSeleccionado == TipoParte.ParteConBaja)
                {
                    tabla = parteAccidenteData.ConsultaPartesFecha(parametros.FechaDesde, parametros.FechaHasta);
                }
                else
                {
                    tabla = relacionSBData.ConsultaDatosPartesSBFecha(parametros.FechaDesde, parametros.FechaHasta);
                };

                // The mapper runs only when the table has rows; this avoids mapping an empty table
                // and keeps listaPartes null in that case.
                if (tabla != null && tabla.Rows != null && tabla.Rows.Count != 0)
                    listaPartes = ContractsMapper.MapFromDataTableToBindingListNoLimit<long>(tabla, ContractsMapper.MapFromRowToLong);
                
                return listaPartes;
            }
            catch (System.Threading.ThreadInterruptedException) { throw; }
            catch (DataAccessException) { throw; }
            catch (Exception ex) { string[] parametros2 = { "Consultar partes", "ComunBusiness.BuscarPartes" }; ; throw new BusinessException("D0001", false, parametros2, ex); }
            finally
            {
                // The table is disposed on every path, including after an exception, because only
                // the mapped list leaves the method.
                if (tabla != null)
                {
                    tabla.Dispose();
                    tabla = null;
                }
            }
        }
        
        /// <summary>
        /// Looks up a company by its CCC, which is passed through ToStringSinBarras before the
        /// query. If no row is found, a new, empty EmpresaDetail is returned instead of null.
        /// </summary>
        public EmpresaDetail ObtenerEmpresa(EmpresasQuery query)
        {
            EmpresaDetail empresa = new EmpresaDetail();
            DataRow dr = null;
            try
            {
                dr = parteAccidenteData.ObtenerEmpresa(query.Ccc.ToStringSinBarras());

                if (dr != null)
                {
                    empresa = ContractsMapper.MapFromDataRowToEmpresaDetail(dr);
                }
                return empresa;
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
                string[] parametros2 = { "Obtener Empresa", "ComunBusiness.ObtenerEmpresa" };; 
                throw new BusinessException("D0001", false, parametros2, ex); 
            }
        }

        /// <summary>
        /// Generates the PDF first and marks the report as printed only after that succeeds. If
        /// GenerarPDF throws, the printed flag is not written. If the flag update fails, the
        /// generated content is discarded and the exception propagates. GrabarParteImpreso manages
        /// its own transaction.
        /// </summary>
        public FicheroResponse ImprimirPDF(FicheroBase key)
        {
            FicheroResponse resultados = new FicheroResponse();
            try
            {
                resultados.Contract = GenerarPDF(key);
                GrabarParteImpreso(key.Codigo, key.TipoParte);
                return resultados;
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
                string[] parametros2 = { "Imprimir PDF", "ComunBusiness.ImprimirPDF" }; ; 
                throw new BusinessException("D0001", false, parametros2, ex); 
            }
        }

        /// <summary>
        /// Loads the details of the requested reports into the field matching the type, then calls
        /// GenerarCSV, which receives only the type. Any type other than ParteConBaja uses
        /// ListaRelaciones. Calls that run at the same time on one instance can overwrite each
        /// other's loaded lists.
        /// </summary>
        public FicheroCSV ObtenerCSV(FicheroCSV detalle)
        {
            FicheroCSV response = new FicheroCSV();
            try
            {
                if (detalle.TipoParte == TipoParte.ParteConBaja)
                    lstDetallePartes = parteBusiness.ObtenerDatosRemesar(detalle.ListaPartes);
                else
                    lstDetalleRelaciones = relacionBusiness.ObtenerDatosRemesar(detalle.ListaRelaciones);

                // Only the generated text is returned; the other properties of the new FicheroCSV
                // keep their defaults.
                response.Contenido = GenerarCSV(detalle.TipoParte);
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
                string[] parametros2 = { "Obtener CSV", "ComunBusiness.ObtenerCSV" }; 
                throw new BusinessException("D0001", false, parametros2, ex); 
            }
        }
    }
}
