/*
 * Button combinations for the WPF message box, passed to ShowWPFMessageBox.
 */
namespace Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model
{
    public enum WPFMessageBoxButtons
    {
        SiNo,
        SiNoCancelar,
        AceptarCancelar,
        AceptarCerrar,
        Aceptar,
        Cerrar
    }
}
