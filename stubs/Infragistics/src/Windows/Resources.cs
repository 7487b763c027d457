// Stand-in (stubs/Infragistics): textos personalizables comunes a los controles de Infragistics.Windows.
namespace Infragistics.Windows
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
