/*
 * Declares user lookup and maintenance. Each user carries four boolean permission flags passed in
 * a fixed order.
 */
using System.Data.OleDb;
using System.Data;

namespace FENLARO.Accidentes.AyudaDelta.Data
{
    public interface ISeguridadData
    {
        //CONSULTAS DE LOS USUARIOS DE LA APLICACION
        DataTable Consultar(string usuario, string nombre);

        /// <summary>
        /// Checks a user against several operations in a single call.
        /// </summary>
        DataRow ConsultarAcceso(string usuario, string[] operaciones);

        DataRow Obtener(string usuario);

        int Modificar(string usuario, string nombre, bool admu, bool confp, bool borr, bool gest);

        int Crear(string usuario, string nombre, bool admu, bool confp, bool borr, bool gest);

        int Borrar(string usuario);
    }
}
