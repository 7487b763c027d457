/*
 * Turns an exception into a user message and a recoverability flag. The private overload
 * classifies the exception: WCF faults by fault type, timeouts, communication errors, and
 * exceptions that carry their own message id. Only exceptions still marked for rethrow go to the
 * exception manager's policy. Unless the message is suppressed, it is then shown through the
 * dialog service or a top-most message box.
 */
namespace Fenlaro.Comun.Delta.MVVM.Utilities
{
	using System;
    using FENLARO.Arq.Exceptions;
    using FENLARO.Arq.Exceptions.Services;
    using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
	using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

    using Fenlaro.Comun.Delta.MVVM.Dialogs;
    using Fenlaro.Comun.Delta.MVVM.ViewModel;

	internal static class ExceptionHandler 
	{
		/// <summary>
		/// Variant without a view model or dialog service, so any message appears in a top-most box
		/// titled with caption.
		/// </summary>
		internal static bool HandleException(
			ExceptionManager exceptionManager,
            MensajesUsuario mensajesUsuario,
			Exception exceptionToHandle,
			string policyName,
			string caption, 
			string id, 
			params string[] variables)
		{
            return HandleException(exceptionManager, null, null, mensajesUsuario, exceptionToHandle, policyName, caption, id, variables);
        }

		/// <summary>
		/// Variant that shows messages through dialogService, passing viewModel to it, with an
		/// empty caption.
		/// </summary>
		internal static bool HandleException(
            ExceptionManager exceptionManager,
            ViewModelBase viewModel,
            IDialogService dialogService,
            MensajesUsuario mensajesUsuario,
			Exception exceptionToHandle,
			string policyName,
			string id,
			params string[] variables)
		{
            return HandleException(exceptionManager, viewModel, dialogService, mensajesUsuario, exceptionToHandle, policyName, string.Empty, id, variables);
        }


        private static bool HandleException(
            ExceptionManager exceptionManager,
            ViewModelBase viewModel,
            IDialogService dialogService,
            MensajesUsuario mensajesUsuario,
            Exception exceptionToHandle,
            string policyName,
            string caption,
            string id,
            params string[] variables)
        {
            // By default the exception goes to the policy, a message is shown and the error counts
            // as not recoverable.
            bool rethrow = true;
            bool showMessage = true;
            bool recuperable = false;
            string message;

            // FaultException derives from CommunicationException, so it must be tested first or
            // faults would fall into the communication branch.
            if (exceptionToHandle is System.ServiceModel.FaultException)
            {
                // A cancellation is silent: no policy, no message, and true is returned.
                if (exceptionToHandle is System.ServiceModel.FaultException<ServiceCancelationFault>)
                {
                    rethrow      = false;
                    showMessage  = false;
                    id           = "00118";
                    recuperable  = true;
                }
                else if (exceptionToHandle is System.ServiceModel.FaultException<ServiceTimeoutFault>)
                {
                    rethrow      = false;
                    id           = "00117";
                    recuperable  = true;
                }
                else if (exceptionToHandle is System.ServiceModel.FaultException<ServiceFault>)
                {
                    id = "D0001";
                }

                // Other FaultException types keep the caller's id. In every fault case the
                // caller's variables fill the message, even when the id was replaced.
                message = mensajesUsuario.ObtenerMensajeFuncional(id, variables);
            }
            else if (exceptionToHandle is System.TimeoutException)
            {
                recuperable  = true;
                message      = mensajesUsuario.ObtenerMensajeFuncional("00117");
            }
            else if (exceptionToHandle is System.ServiceModel.CommunicationException)
            {
                // A quota overflow inside a communication error gives message D0539 and is not
                // recoverable. Other communication errors give D0540 and are recoverable.
                if (exceptionToHandle.InnerException != null && exceptionToHandle.InnerException is System.ServiceModel.QuotaExceededException)
                {
                    message = mensajesUsuario.ObtenerMensajeFuncional("D0539");
                }
                else 
                {
                    recuperable = true;
                    message = mensajesUsuario.ObtenerMensajeFuncional("D0540");
                }
            }
            else if (exceptionToHandle is ICommonException)
            {
                // Such exceptions supply their own message id, parameters and recoverability, and
                // the caller's id and variables are ignored.
                ICommonException wrappedException = exceptionToHandle as ICommonException;
                recuperable = wrappedException.EsRecuperable;
                message     = mensajesUsuario.ObtenerMensajeFuncional(wrappedException.ID, wrappedException.MessageParams);
            }
            else
            {
                message = mensajesUsuario.ObtenerMensajeFuncional(id, variables);
            }

            // Only while rethrow is true is the exception manager consulted. If the policy asks
            // for a rethrow, the original exception escapes, and no message is shown or value
            // returned.
            if (rethrow && exceptionManager.HandleException(exceptionToHandle, policyName))
            {
                throw exceptionToHandle;
            }
            
            if (showMessage)
            {
                if (dialogService != null)
                {
                    dialogService.ShowErrorMessageBox(message, viewModel);
                }
                else
                {
                    ApplicationHelper.ShowTopErrorMessageBox(message, caption);
                }
            }
            
            // Tells the caller whether work can continue after the error.
            return recuperable;
        }
    }
}
