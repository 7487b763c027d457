using Fenlaro.Comun.Delta.Updater;
using Xunit;

namespace AyudaDelta.Tests.Actualizador
{
    /// <summary>
    /// Decisión de abrir el Splash de inicio según los parámetros de arranque
    /// </summary>
    public class ArgumentosArranqueTests
    {
        #region Pruebas

        [Theory]
        [InlineData(true)]                                      // sin parámetros
        [InlineData(false, "-wpf:Consulta")]                    // abierta por otra aplicación para consultar
        [InlineData(false, "-fcp:TRAER")]                       // el valor no distingue mayúsculas
        [InlineData(true, "-vm:Trabajo")]                       // modo trabajo
        [InlineData(true, "-otro:Consulta")]                    // ninguno de los tres modificadores
        [InlineData(true, "-WPF:Consulta")]                     // el nombre sí distingue mayúsculas
        [InlineData(true, "/wpf:Consulta")]                     // el nombre exige el prefijo '-'
        [InlineData(true, "-fcp", "-vm:Consulta")]              // decide el primero presente, aunque vacío
        [InlineData(false, "-wpf:Trabajo", "-vm:Traer")]        // -vm tiene prioridad sobre -wpf
        public void HaveToShowSplash_SegunModificadores(bool esperado, params string[] args)
        {
            Assert.Equal(esperado, StartupArguments.HaveToShowSplash(args));
        }

        #endregion
    }
}
