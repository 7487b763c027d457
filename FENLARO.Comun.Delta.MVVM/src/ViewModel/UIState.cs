/*
 * Screen states; Nuevo is zero, so an unset UIState field reads as Nuevo.
 */
namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{
    public enum UIState
    {
        Nuevo,
        Edicion,
        Visualizacion,
        Traer,
        Consulta
    }
}
