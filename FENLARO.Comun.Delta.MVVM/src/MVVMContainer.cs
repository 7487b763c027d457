/*
 * Holds one process-wide Unity container, which is created the first time Current is read. The
 * double-checked lock on syncRoot, together with the volatile fields, lets concurrent first reads
 * create a single container, and later reads skip the lock.
 */
using Unity;

namespace Fenlaro.Comun.Delta.MVVM
{
    public static class MVVMContainer
    {
        #region Fields

        private static readonly object syncRoot = new object();
        private static volatile bool initialized = false;
        private static volatile IUnityContainer current;

        #endregion

        #region Propiedades

        public static IUnityContainer Current
        {
            get
            {
                if (!initialized)
                {
                    lock (syncRoot)
                    {
                        if (!initialized)
                        {
                            current = new UnityContainer();
                            // The flag is set only after current is assigned, so a reader that
                            // sees true outside the lock gets the container.
                            initialized = true;
                        }
                    }
                }

                return current;
            }
        }

        #endregion
    }
}
