/*
 * Declares the data-access contract for accident reports (partes) that involve a leave of absence
 * (con baja). Multi-row searches return a DataTable, single lookups return a DataRow, and writes
 * return an int. Each report has one header plus seven sections: trabajador, empresa,
 * lugar/centro, accidente, asistenciales, económicos and firma. Each section has its own Obtener,
 * Crear, Modificar and Borrar method, all keyed by the long codparte. For the section methods, the
 * Crear and Modificar signatures of the same section take identical parameter lists, so a caller
 * can switch between insert and update without reordering arguments.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    /// <summary>
    /// Every member is stateless by signature; no call takes or returns a connection or
    /// transaction, so grouping several writes atomically is left to the implementation.
    /// </summary>
    public interface IParteAccidenteData
    {
        //SEGUIMIENTO DEL PARTE
        DataTable ConsultarPartes(string apellido1, string apellido2, string nombre, string tipoIPF, string claveIPF,
                                    DateTime? fechaAccidente, string ccc, string estado, string mutua, bool? impreso,
                                    string codigoremsa, DateTime? fechaRemesa, string formatoRemesa);


        /// <summary>
        /// Both range bounds are nullable, so either end may be omitted; BorrarPartesFecha takes
        /// the same pair of bounds.
        /// </summary>
        DataTable ConsultaPartesFecha(DateTime? fechdesde, DateTime? fechhasta);

        /// <summary>
        /// IRelacionSBData declares an identical method, so the two report families each expose
        /// their own way to get the next remittance code.
        /// </summary>
        string ObtenerSiguienteCodigoRemesa();

        /// <summary>
        /// This overload differs from ObtenerDatosEmpresa(long) only by argument type: passing a
        /// string CCC selects this one, while passing a numeric report code such as 42 selects the
        /// long overload.
        /// </summary>
        DataRow ObtenerDatosEmpresa(string ccc);

        /// <summary>
        /// Takes the same CCC key as the overload above but has a different name, so the two
        /// lookups are separate operations.
        /// </summary>
        DataRow ObtenerEmpresa(string ccc);

        /// <summary>
        /// The per-section getters that follow each take only codparte and return a single DataRow,
        /// one for each section that has a matching Crear/Modificar/Borrar trio.
        /// </summary>
        DataRow ObtenerDatosAccidente(long codparte);

        DataRow ObtenerDatosAsistenciales(long codparte);

        DataRow ObtenerDatosEconomicos(long codparte);

        DataRow ObtenerDatosEmpresa(long codparte);

        DataRow ObtenerDatosFirma(long codparte);

        DataRow ObtenerDatosLugarCentro(long codparte);

        DataRow ObtenerDatosTrabajador(long codparte);

        DataRow ObtenerDatosCabecera(long codparte);

        /// <summary>
        /// This overload looks the header up by its identifying fields instead of only by code. The
        /// nullable dates and the bool? esAutonomo let a caller leave those filters unset.
        /// </summary>
        DataRow ObtenerDatosCabecera(string tipoIPF, string claveIPF, DateTime? fechacte, DateTime? fechabaja, string actereca, long codparte, bool? esAutonomo, string ccc, string nif);

        /// <summary>
        /// The nullable long result allows "no matching report" to be expressed. Callers must check
        /// HasValue before passing the value as codparte to the section methods.
        /// </summary>
        long? ObtenerCodigoParteAccidente(string tipoIPF, string claveIPF, DateTime? fechaBaja, DateTime? fechaAccidente, string acteReca, string ccc);

        /// <summary>
        /// Together with ModificarParteRemesadoConBaja, this moves a report's estado, either to
        /// pending remittance or to remitted.
        /// </summary>
        int ModificarPartePendienteRemesarConBaja(long codParte, string estado);

        /// <summary>
        /// Unlike most dates in this interface, fecha is a non-nullable DateTime, so a remittance
        /// date must always be supplied.
        /// </summary>
        int ModificarParteRemesadoConBaja(long codParte, string codigoRemesa, string estado, DateTime fecha);

        int ModificarParteImpreso(long codParte);

        /// <summary>
        /// Many adjacent parameters share the same type (string or int?), so a swapped positional
        /// argument compiles silently. Named arguments are the safer way to call this.
        /// </summary>
        int ModificarDatosTrabajador(long codparte, string nombre, string apellido1, string apellido2, string sexo, string naf, DateTime? fechingreso, DateTime? fechnacimiento, string nacionalidad,
                                        string desocupa, string codocupa, int? dias, int? mes, int? contrato, string regimen, string situacion, string convenio, string cnae, string ocupacion,
                                        string domicilio, string telefono, int? provincia, int? municipio, int? cp);

        /// <summary>
        /// Here plantilla is long?, while ModificarEmpresas takes int?.
        /// </summary>
        int ModificarDatosEmpresa(long codparte, string ccc, string nif, string autoaseg, string codigo, string razonsocial, long? plantilla, string domicilio, int? provincia, int? municipio,
                                      int? cp, string telefono, bool? subcontrata, bool? ett, bool? preventempresa, bool? preventajena, bool? preventmanco, bool? preventpropio,
                                      bool? preventdesig, bool? preventninguna, string descnae, string cnae);
        /// <summary>
        /// More than a dozen consecutive strings mix the accident site with the work centre
        /// (Centro-suffixed fields). The order must match CrearDatosLugarCentro exactly.
        /// </summary>
        int ModificarDatosLugarCentro(long codparte, string lugar, string trafico, int? pais, int? provincia, int? municipio, string calle,
                                        string via, string otro, string pertenece, string coincide, string otraEmpresa, string cifOtra, string cccCentro, string razonSocialCentro,
                                        string domicilioCentro, int? provinciaCentro, int? municipioCentro, int? codPostalCentro, string telefonoCentro, int? plantillaCentro, string descnaeCentro, string cnaeCentro);

        /// <summary>
        /// This takes the same header fields as CrearParte, plus the codparte of the row to change.
        /// </summary>
        int ModificarParte(long codparte, string tipoIPF, string claveIPF, string ccc, DateTime? fechacte, DateTime? fechbaja, string actreca, string estado, string entidad, string formatoRemesa, string nif);


        /// <summary>
        /// horaDia is an int? while horaTrabajo is a string, so the two time fields are not
        /// interchangeable.
        /// </summary>
        int ModificarDatosAccidente(long codparte, DateTime? fechacte, DateTime? fechbaja,
            int? horaDia, string horaTrabajo, string habitual,
            string riesgos, string desAccidente, string desTipoLugar, string codTipoLugar,
            string desTipoTrabajo, string codTipoTrabajo, string desActFisica, string codActFisica,
            string desDesvia, string codDesvia, string agenteDesv, string desFormaLesion, string codFormaLesion,
            string desCausante, string codCausante, string masTrabajadores, string testigos, string datosTestigos, string agenteMaterialAF);


        /// <summary>
        /// lugarHostpi keeps its spelling; an implementation binding by name must match it.
        /// </summary>
        int ModificarDatosAsistenciales(long codparte, string lesion, string grado,
                                            string parteCuerpo, string nombreMedico,
                                            string domMedico, string tlfMedico, string tipoAsist, string hospitalizado, string lugarHostpi);


        /// <summary>
        /// Every amount is a nullable double, so an unknown base or subsidy can be passed as null
        /// instead of zero.
        /// </summary>
        int ModificarDatosEconomicos(long codparte, double? basemesant, int? diascont, double? baserega, double? baseb1,
                                        double? baseb2, double? totalbaseb, double? promediobaseb, double? subsidiobasea,
                                        double? subsidiobaseb, double? subsidiototal, double? subsidio75);

        /// <summary>
        /// This mirrors CrearDatosFirma parameter for parameter.
        /// </summary>
        int ModificarDatosFirma(long codparte, string nombre, string calidad, string expide, DateTime? fechExpedicion, string entidad, string numExp);



        /// <summary>
        /// The parameter order differs from ModificarDatosEmpresa: descnae and cnae come before
        /// autoaseg, codigo, domicilio and telefono, and cp is last. Positional calls cannot be
        /// copied from one method to the other.
        /// </summary>
        int ModificarEmpresas(string ccc, string nif, string razonsocial, int? plantilla, int? provincia, int? municipio, string descnae, string cnae, string autoaseg, string codigo, string domicilio, string telefono, int? cp);


        int CrearDatosEmpresa(long codparte, string ccc, string nif, string autoaseg, string codigo, string razonsocial, long? plantilla, string domicilio, int? provincia, int?
                                municipio, int? cp, string telefono, bool? subcontrata, bool? ett, bool? preventempresa, bool? preventajena, bool? preventmanco, bool? preventpropio,
                                bool? preventdesig, bool? preventninguna, string descnae, string cnae);


        int CrearDatosTrabajador(long codparte, string nombre, string apellido1, string apellido2, string sexo, string naf, DateTime? fechingreso, DateTime? fechnacimiento, string nacionalidad,
                              string desocupa, string codocupa, int? dias, int? mes, int? contrato, string regimen, string situacion, string convenio, string cnae, string ocupacion,
                              string domicilio, string telefono, int? provincia, int? municipio, int? cp);


        int CrearDatosLugarCentro(long codparte, string lugar, string trafico, int? pais, int? provincia, int? municipio, string calle, string via, string otro, string pertenece, string coincide, string otraEmpresa, string cifOtra,
                                  string cccCentro, string razonSocialCentro, string domicilioCentro, int? provinciaCentro, int? municipioCentro, int? codPostalCentro, string telefonoCentro, int? plantillaCentro, string descnaeCentro,
                                  string cnaeCentro);

        int CrearDatosAccidente(long codparte, DateTime? fechacte, DateTime? fechbaja,
                                    int? horaDia, string horaTrabajo, string habitual,
                                    string riesgos, string desAccidente, string desTipoLugar, string codTipoLugar,
                                    string desTipoTrabajo, string codTipoTrabajo, string desActFisica, string codActFisica,
                                    string desDesvia, string codDesvia, string agenteDesv, string desFormaLesion, string codFormaLesion,
                                    string desCausante, string codCausante, string masTrabajadores, string testigos, string datosTestigos, string agenteMaterialAF);


        int CrearDatosAsistenciales(long codparte, string lesion, string grado,
                                string parteCuerpo, string nombreMedico,
                                string domMedico, string tlfMedico, string tipoAsist, string hospitalizado, string lugarHostpi);


        int CrearDatosEconomicos(long codparte, double? basemesant, int? diascont, double? baserega, double? baseb1,
                                    double? baseb2, double? totalbaseb, double? promediobaseb, double? subsidiobasea,
                                    double? subsidiobaseb, double? subsidiototal, double? subsidio75);

        int CrearDatosFirma(long codparte, string nombre, string calidad, string expide, DateTime? fechExpedicion, string entidad, string numExp);


        /// <summary>
        /// This has no codparte parameter, unlike every section Crear method.
        /// </summary>
        int CrearParte(string tipoIPF, string claveIPF, string ccc, DateTime? fechacte, DateTime? fechbaja, string actreca, string estado, string entidad, string formatoRemesa, string nif);

        /// <summary>
        /// Each Borrar method removes one section by codparte. The calls are independent, so a
        /// caller must invoke each one needed, including BorrarParte for the header.
        /// </summary>
        int BorrarDatosTrabajador(long codparte);

        int BorrarDatosEmpresa(long codparte);

        int BorrarDatosLugarCentro(long codparte);

        int BorrarDatosAccidente(long codparte);

        int BorrarDatosAsistenciales(long codparte);

        int BorrarDatosEconomicos(long codparte);

        int BorrarDatosFirma(long codparte);

        int BorrarParte(long codparte);

        /// <summary>
        /// Both bounds are nullable, matching ConsultaPartesFecha.
        /// </summary>
        int BorrarPartesFecha(DateTime? fechdesde, DateTime? fechhasta);



    }
}
