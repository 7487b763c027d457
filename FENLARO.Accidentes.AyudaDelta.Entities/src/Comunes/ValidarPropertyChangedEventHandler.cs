/*
 * Declares a callback that receives only the changed property's name, with no sender.
 */
namespace FENLARO.Accidentes.AyudaDelta.Entities.Comunes
{
    public delegate void ValidarPropertyChangedEventHandler(string propertyName);
}
