namespace Fenlaro.Comun.Delta.MVVM.Utilities
{
    /// <summary>
    /// tipo de navegacion
    /// </summary>
    public enum EnumTipoNavegacion : int
    {
        /// <summary>
        /// None is 0, the value of any unset EnumTipoNavegacion.
        /// </summary>
        None,
        Fcp,
        Vm,
        Wpf,
        /// <summary>
        /// Navegación mixta: la aplicación se ha arrancado desde otro tipo distinto de Wpf.
        /// </summary>
        Mixto
    }
}
