// Stand-in (stubs/EnterpriseLibrary): sustituto del ExceptionManager de Enterprise Library (no disponible en NuGet).
// Lee las políticas de la sección 'exceptionHandling', ejecuta sus manejadores y aplica la acción posterior.
namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    using System;
    using System.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration;

    /// <summary>
    /// Trata excepciones según las políticas configuradas.
    /// </summary>
    public class ExceptionManager
    {
        #region Campos

        private readonly ExceptionHandlingSettings settings;

        #endregion

        #region Constructores

        public ExceptionManager(ExceptionHandlingSettings settings)
        {
            this.settings = settings;
        }

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Trata la excepción con la política indicada.
        /// </summary>
        /// <returns>True si la política recomienda relanzar la excepción original.</returns>
        public bool HandleException(Exception exceptionToHandle, string policyName)
        {
            if (exceptionToHandle == null)
            {
                throw new ArgumentNullException("exceptionToHandle");
            }

            if (settings == null)
            {
                throw new ConfigurationErrorsException("Sección 'exceptionHandling' no definida.");
            }

            ExceptionPolicyData politica = string.IsNullOrEmpty(policyName) ? null : settings.ExceptionPolicies.Get(policyName);
            if (politica == null)
            {
                throw new ConfigurationErrorsException(string.Format("No existe la política de excepciones '{0}'.", policyName));
            }

            ExceptionTypeData entrada = BuscarEntrada(politica, exceptionToHandle.GetType());

            // Sin entrada para el tipo se recomienda relanzar.
            if (entrada == null)
            {
                return true;
            }

            Guid idTratamiento = Guid.NewGuid();
            Exception actual = exceptionToHandle;
            for (int i = 0; i < entrada.ExceptionHandlers.Count; i++)
            {
                actual = CrearManejador(entrada.ExceptionHandlers.Get(i)).HandleException(actual, idTratamiento);
            }

            switch (entrada.PostHandlingAction)
            {
                case PostHandlingAction.NotifyRethrow:
                    return true;
                case PostHandlingAction.ThrowNewException:
                    throw actual;
                default:
                    return false;
            }
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// La entrada del tipo más cercano a la excepción en su jerarquía.
        /// </summary>
        private static ExceptionTypeData BuscarEntrada(ExceptionPolicyData politica, Type tipo)
        {
            for (Type t = tipo; t != null; t = t.BaseType)
            {
                for (int i = 0; i < politica.ExceptionTypes.Count; i++)
                {
                    ExceptionTypeData entrada = politica.ExceptionTypes.Get(i);
                    if (entrada.Type == t)
                    {
                        return entrada;
                    }
                }
            }

            return null;
        }

        private static IExceptionHandler CrearManejador(ExceptionHandlerData datos)
        {
            Type tipo = Type.GetType(datos.TypeName, true);
            return (IExceptionHandler)Activator.CreateInstance(tipo, new object[] { datos.Attributes });
        }

        #endregion
    }
}
