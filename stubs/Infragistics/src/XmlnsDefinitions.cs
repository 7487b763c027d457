// Stand-in (stubs/Infragistics): espacios de nombres XAML de los controles Infragistics que usa la aplicación
// (la biblioteca original no está disponible en NuGet).
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://infragistics.com/DataPresenter", "Infragistics.Windows.DataPresenter")]
[assembly: XmlnsDefinition("http://infragistics.com/DockManager", "Infragistics.Windows.DockManager")]
