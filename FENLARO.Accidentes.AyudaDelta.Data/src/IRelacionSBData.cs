/*
 * Declares the data-access contract for reports without leave (SB). Each SB report is keyed by a
 * long codpartesb and holds a list of workers, each identified by codpartesb together with
 * codtrabsb. The contract covers searches, a lookup by month, year and CCC/NAF, remittance-state
 * changes, worker rows, and company records.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    public interface IRelacionSBData
    {
        //SEGUIMIENTO DEL PARTE SB
        DataTable ConsultarPartesSB(string razonSocial, string cif,
                                string ccc, int? mes, int? anio, string nafautonomo, string estado, string mutua, bool? impreso, DateTime? fechremesa, string codremesa, string formatoremesa);

        /// <summary>
        /// codParteSB is nullable here and in ObtenerDatosParteSB, but non-nullable in the other
        /// members.
        /// </summary>
        DataTable ConsultaTrabajadorSB(long? codParteSB);

        DataTable ConsultaDatosPartesSBFecha(DateTime? fechdesde, DateTime? fechhasta);

        long? ObtenerCodigoParteSB(int? mes, int? anio, string nafautonomo, string ccc);

        /// <summary>
        /// This returns int, while codtrabsb parameters elsewhere are long.
        /// </summary>
        int ObtenerUltimoCodTrabajadorSB(long codParteSB);

        string ObtenerSiguienteCodigoRemesa();


        DataRow ObtenerDatosParteSB(long? codParteSB);

        /// <summary>
        /// Takes a single combined cccnaf value, whereas ObtenerCodigoParteSB receives nafautonomo
        /// and ccc separately.
        /// </summary>
        DataRow ObtenerParteSBNoRemesado(string cccnaf, int? mes, int? anio);

        DataRow ObtenerDatosTrabajadorSB(long codParteSB, string tipoipf, string nif, DateTime? fechacte);

        int ModificarDatosTrabajadorSB(long codpartesb, long codtrabsb, string nombre, string naf,
            string tipoipf, string claveipf, string sexo, string contrato, DateTime? fechacte, string formalesion,
                                       string partecuerpo, string codlesion);

        int ModificarDatosPartesSB(long codpartesb, int? mes, int? anio, string mutua, string cif, string razonsocial, string ccnaf,
            int? plantilla, int? provincia, int? municipio, string descnae, string cnae, string nombrefirma, string cargo, string lugar, DateTime? fechemision, string estado, string formatoremesa);


        /// <summary>
        /// This takes eight fields, while CrearEmpresas takes thirteen, so an update cannot carry
        /// autoaseg, codigo, domicilio, telefono or cp.
        /// </summary>
        int ModificarEmpresas(string ccc, string nif, string razonsocial, int? plantilla, int? provincia, int? municipio, string descnae, string cnae);


        int ModificarParteSBImpreso(long codpartesb);


        int ModificarPartePendienteRemesarSinBaja(long codpartesb, string estado);


        int ModificarParteRemesadoSinBaja(long codpartesb, string codigoRemesa, string estado, DateTime fecha);

        int CrearDatosTrabajadorSB(long codpartesb, long codtrabsb, string nombre, string naf,
            string tipoipf, string claveipf, string sexo, string contrato, DateTime? fechacte, string formalesion,
                                        string partecuerpo, string codlesion);

        int CrearPartesSB(int? mes, int? anio, string entidad, string cif, string razonsocial, string ccnaf, int? plantilla,
                            int? provincia, int? municipio, string descnae, string cnae, string nombrefirma, string cargo, string lugar, DateTime? fechemision, string estado, string formatoremesa);


        int CrearEmpresas(string ccc, string nif, string razonsocial, int? plantilla, int? provincia, int? municipio, string descnae, string cnae, string autoaseg, string codigo, string domicilio, string telefono, int? cp);

        /// <summary>
        /// This overload and BorrarPartes(DateTime?, DateTime?) share a name; the argument types
        /// decide which one runs.
        /// </summary>
        int BorrarPartes(long codpartesb);

        int BorrarDatosTrabajadorParteSB(long codpartesb);

        int BorrarPartes(DateTime? fechdesde, DateTime? fechhasta);


        /// <summary>
        /// Worker deletion here needs naf, tipoipf and nif in addition to both codes.
        /// </summary>
        int BorrarDatosTrabajadorSB(long codpartesb, long codtrabsb, string naf, string tipoipf, string nif);

    }
}
