/*
 * Answers the WPF message box can report, one per button named in WPFMessageBoxButtons.
 */
namespace Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model
{
    public enum WPFMessageBoxResult
    {
        Si,
        No,
        Aceptar,
        Cancelar,
        Cerrar
    }
}
