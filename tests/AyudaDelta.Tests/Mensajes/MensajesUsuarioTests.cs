using System;
using FENLARO.Accidentes.AyudaDelta.Entities.EliminarPartes;
using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
using Xunit;

namespace AyudaDelta.Tests.Mensajes
{
    /// <summary>
    /// Los textos salen del catálogo que se entrega con la aplicación (Mensajes/MensajesAyudaDelta.xml),
    /// localizado por la sección GeneracionDeMensajes/PathAccesoXMLMensajes de la configuración.
    /// Sin sección, MensajesUsuario.Current lanza; sin catálogo, el cargador devuelve null y
    /// las comparaciones de texto fallan.
    /// </summary>
    public class MensajesUsuarioTests
    {
        #region MensajesUsuario

        [Fact]
        public void ObtenerMensajeFuncional_SustituyeLasVariables()
        {
            Assert.Equal("Se van a remesar 3 partes. ¿Desea continuar?",
                         MensajesUsuario.Current.ObtenerMensajeFuncional("AD177", "3"));
        }

        #endregion

        #region Reglas de entidades que informan con mensajes del catálogo

        /// <summary>
        /// Eliminar partes: la fecha desde es obligatoria y no puede ser futura.
        /// </summary>
        [Theory]
        [InlineData(null, "La Fecha Desde es un dato requerido.")]
        [InlineData(1, "La fecha no puede ser posterior a la fecha actual.")]
        public void EliminarPartes_FechaDesdeInforma(int? diasDesdeHoy, string mensajeEsperado)
        {
            var detalle = new EliminarPartesDetail();
            detalle.FechaDesde = diasDesdeHoy.HasValue ? DateTime.Now.AddDays(diasDesdeHoy.Value) : (DateTime?)null;

            Assert.Equal(mensajeEsperado, detalle["FechaDesde"]);
            Assert.False(detalle.IsValid);
        }

        #endregion
    }
}
