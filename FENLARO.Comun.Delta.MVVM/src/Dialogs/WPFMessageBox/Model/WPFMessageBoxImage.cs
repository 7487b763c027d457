/*
 * Icon choices passed to ShowWPFMessageBox alongside the button set.
 */
namespace Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model
{
    public enum WPFMessageBoxImage
    {
        Informacion,
        Error,
        Confirmacion,
        Defecto
    }
}
