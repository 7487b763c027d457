/*
 * Creates, once through the static constructor, a synchronization context and a task scheduler
 * bound to it, both taken from the thread that first touches this type, and sends unobserved task
 * exceptions to the container's exception manager under the default policy.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Unity;
using Fenlaro.Comun.Delta.MVVM.Utilities;

namespace Fenlaro.Comun.Delta.MVVM
{
    public class TaskSchedulerSynchronizationContext
    {
        private static string policyName = string.Empty;
        private static TaskScheduler current = null;
        private static SynchronizationContext currentContext = null;
        
        public static TaskScheduler Current
        {
            get { return TaskSchedulerSynchronizationContext.current; }
        }

        public static SynchronizationContext CurrentContext
        {
            get { return TaskSchedulerSynchronizationContext.currentContext; }
        }

        static TaskSchedulerSynchronizationContext()
        {
            Initialize();
        }
        
        private static void Initialize() 
        {
            if ((TaskSchedulerSynchronizationContext.current != null)&&(TaskSchedulerSynchronizationContext.currentContext != null))
                return;

            // FromCurrentSynchronizationContext throws when no context is set, so a plain one is
            // installed first; tasks scheduled through it then run on the thread pool.
            if (SynchronizationContext.Current == null)
            {
                SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            }
            TaskSchedulerSynchronizationContext.currentContext = SynchronizationContext.Current;

            TaskScheduler.UnobservedTaskException += (sender, e) =>
            {
                if (!e.Observed)
                {
                    // Marking the exception observed keeps it from escalating, and returning true
                    // for every inner exception stops Handle from rethrowing.
                    e.SetObserved();
                    e.Exception.Handle((ex) =>
                    {
                        MVVMContainer.Current.Resolve<ExceptionManager>().HandleException(ex, ApplicationHelper.GetDefaultPolicyName());
                        return true;
                    });
                }
            };

            TaskSchedulerSynchronizationContext.current = TaskScheduler.FromCurrentSynchronizationContext();
        }
       
    }    
}
