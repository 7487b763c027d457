// Stand-in (stubs/Infragistics): textos personalizables de Infragistics.Windows.Editors.
namespace Infragistics.Windows.Editors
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
