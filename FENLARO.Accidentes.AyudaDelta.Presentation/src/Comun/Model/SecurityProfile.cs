/*
 * Answers whether the current identity may perform named operations by asking SeguridadBusiness,
 * and caches each answer in a process-wide dictionary keyed by identity and operation. Callers set
 * identidad, call AgregarActualizar with the operations they need, then read single answers
 * through OperacionPermitida. AgregarActualizar queries only operations not yet cached, and the
 * cache is static, so every instance shares it. UserCanAccess stands apart: it checks one given
 * user against "gest" and does not touch the cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FENLARO.Accidentes.AyudaDelta.Business;
using Fenlaro.Comun.Delta.FuenteDatos.Relacional;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model
{
    public class SecurityProfile
    {
        public string constring;
        /// <summary>
        /// Shared cache of checked answers. Keys come from Clave, and an entry, once added, is not
        /// replaced.
        /// </summary>
        private static Dictionary<string, bool> operacionesChequeadas;
        public MensajesUsuario mensajesUsuario;
        public String identidad;
        private SeguridadBusiness seguridadBusiness;
        static SecurityProfile()
        {
            operacionesChequeadas = new Dictionary<string, bool>();
            operacionesChequeadas = new Dictionary<string, bool>();
        }

        public FachadaDatosRelacionalBase fachada = null;
        public SecurityProfile(FachadaDatosRelacionalBase fachada, MensajesUsuario mensajesUsuario)
        {
            this.fachada = fachada;
            this.constring = fachada.ConnectionString;
            this.mensajesUsuario = mensajesUsuario;
            this.seguridadBusiness = new SeguridadBusiness(this.fachada, this.mensajesUsuario);
        }

        /// <summary>
        /// A result code of 0 in the first slot for the single "gest" operation means access, and
        /// any other value denies it.
        /// </summary>
        public Boolean UserCanAccess(string usuario)
        {
            int[] seguridad = this.seguridadBusiness.TieneAccesoA(usuario, new string[] { "gest" }, null);
            if ((seguridad[0] != 0))
                return false;
            return true;
        }

        private IDictionary<string, bool> TieneAccesoA(IEnumerable<string> operations, Hashtable parameters)
        {
            return this.TieneAccesoA(operations.ToArray(), parameters);
        }

        public Boolean OperacionPermitida(string operacion)
        {
            // Only a cached true counts, so an operation that was never checked, or was checked
            // and denied, gives false.
            return operacionesChequeadas.Contains(new KeyValuePair<String, Boolean>(Clave(this.identidad, operacion), true));
        }

        private static string Clave(string identidad, string operacion)
        {
            // Joins identity and operation with a newline so the same operation under different
            // identities gets distinct keys, for example "x" and "op" give "x\nop".
            return identidad + "\n" + operacion;
        }

        private IDictionary<string, bool> TieneAccesoA(string[] operations, Hashtable parameters)
        {
            if (null == operations)
                throw new ArgumentNullException("operations");
            if (0 == operations.Length)
                throw new ArgumentException("operations");
            // Dictionary to store the result
            IDictionary<string, bool> tieneAccesoAOperation = new Dictionary<string, bool>();
            // Get the result of the security query
            int[] securityQueryResult = null;

            // Empty parameters are passed on as null, the same as no parameters.
            if (parameters == null || parameters.Count == 0)
                securityQueryResult = this.seguridadBusiness.TieneAccesoA(this.identidad, operations, null);
            else
                securityQueryResult = this.seguridadBusiness.TieneAccesoA(this.identidad, operations, parameters);

            if (securityQueryResult != null)
            {
                // Pairs results with operations by position, so result i answers operations[i] and
                // a code of 0 becomes true. An operation repeated in the input makes Add throw.
                for (int i = 0; i < securityQueryResult.Length; i++)
                {
                    // Add the result
                    tieneAccesoAOperation.Add(operations[i], securityQueryResult[i] == 0);
                }
                
            }
            return tieneAccesoAOperation;
        }

        public void AgregarActualizar(string[] operations, Hashtable parameters)
        {
            IList<String> operationsToCheck = new List<String>();

            foreach(string operation in operations)
            {
                // Cached operations are skipped, so they are neither queried again nor added twice
                // to the cache.
                if (operacionesChequeadas.ContainsKey(Clave(this.identidad, operation)))
                {
                    continue;
                }
                operationsToCheck.Add(operation);
            }

            if (operationsToCheck.Count > 0)
            {
                IDictionary<string, bool> result = TieneAccesoA(operationsToCheck, parameters);

                foreach (var resultado in result)
                {
                    // Answers are stored under the identidad current at this moment.
                    operacionesChequeadas.Add(Clave(this.identidad, resultado.Key), resultado.Value);
                } 
            }
        }
        public void AgregarActualizar(string[] operations)
        {
            // Same as the overload above, without query parameters.
            AgregarActualizar(operations, null);
        }

    }
}
