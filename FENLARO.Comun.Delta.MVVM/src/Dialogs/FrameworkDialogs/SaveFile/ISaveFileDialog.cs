namespace Fenlaro.Comun.Delta.MVVM.Dialogs.FrameworkDialogs.SaveFile
{
    /// <summary>
    /// Diálogo Guardar fichero; todos sus miembros vienen de IFileDialog.
    /// </summary>
    public interface ISaveFileDialog : IFileDialog
    {
    }
}
