// Stand-in (stubs/Infragistics): textos personalizables de Infragistics.Windows.DataPresenter.
namespace Infragistics.Windows.DataPresenter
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
