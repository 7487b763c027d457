/*
 * Navigation modes, with None as zero, the default of an unset value.
 */
namespace Fenlaro.Comun.Delta.MVVM.Utilities
{
    public enum EnumModoNavegacion : int
    {
        None,
        Consulta,
        Trabajo,
        Traer
    }
}
