// Stand-in (stubs/EnterpriseLibrary): extensión de Unity que registra el ExceptionManager de Enterprise Library
// construido con la sección 'exceptionHandling' del fichero de configuración.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Unity
{
    using System.Configuration;
    using global::Unity;
    using global::Unity.Extension;
    using global::Unity.Lifetime;
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration;

    /// <summary>
    /// Registra una única instancia de ExceptionManager, creada al resolverla por primera vez.
    /// </summary>
    public class EnterpriseLibraryCoreExtension : UnityContainerExtension
    {
        protected override void Initialize()
        {
            Container.RegisterFactory<ExceptionManager>(
                c => new ExceptionManager((ExceptionHandlingSettings)ConfigurationManager.GetSection(ExceptionHandlingSettings.SectionName)),
                new ContainerControlledLifetimeManager());
        }
    }
}
