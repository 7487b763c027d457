// Stand-in (stubs/Infragistics): textos personalizables de Infragistics.Windows.DockManager.
namespace Infragistics.Windows.DockManager
{
    using Infragistics.Shared;

    public static class Resources
    {
        private static readonly ResourceCustomizer customizer = new ResourceCustomizer();

        public static ResourceCustomizer Customizer
        {
            get { return customizer; }
        }
    }
}
