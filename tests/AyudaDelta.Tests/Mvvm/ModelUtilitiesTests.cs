/*
 * Checks that ModelUtilities.Clone gives an independent copy of a list of security rows and of a
 * full parte detail. In both cases a subscriber is attached to the events, as screens do. After
 * cloning, edits to the original must not show in the copy. Edits to the copy must not reach the
 * original subscribers.
 */
using System.ComponentModel;
using Fenlaro.Comun.Delta.MVVM.Model;
using FENLARO.Accidentes.AyudaDelta.Entities;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Empresas;
using FENLARO.Accidentes.AyudaDelta.Entities.ParteAccidente;
using Xunit;

namespace AyudaDelta.Tests.Mvvm
{
    /// <summary>
    /// Copia de trabajo para cancelar la edición (Seguridad: Editar guarda la copia, Cancelar la restaura;
    /// el detalle del parte: Restaurar vuelve a la copia guardada).
    /// </summary>
    public class ModelUtilitiesTests
    {
        #region Clases auxiliares

        /// <summary>
        /// Pantalla suscrita a la lista y a sus filas (no serializable, como un ViewModel o la rejilla).
        /// </summary>
        private class PantallaSuscrita
        {
            /// <summary>
            /// Counts every list or property notification received, so a change in the count shows
            /// that a handler fired.
            /// </summary>
            public int Cambios;

            /// <summary>
            /// Subscribes to the list and only to the rows present now; rows added later are not
            /// watched.
            /// </summary>
            public void Suscribir(BindingList<SeguridadSnapshot> lista)
            {
                lista.ListChanged += (s, e) => Cambios++;
                foreach (SeguridadSnapshot fila in lista)
                {
                    fila.PropertyChanged += (s, e) => Cambios++;
                }
            }
        }

        #endregion

        #region Pruebas

        [Fact]
        public void Clone_ListaConPantallaSuscrita_CopiaIndependiente()
        {
            BindingList<SeguridadSnapshot> lista = new BindingList<SeguridadSnapshot>
            {
                new SeguridadSnapshot { Usuario = "DEFAULT", Nombre = "Por defecto", Administracion = true },
                new SeguridadSnapshot { Usuario = "USU1", Nombre = "Usuario uno", Gestion = true }
            };
            PantallaSuscrita pantalla = new PantallaSuscrita();
            pantalla.Suscribir(lista);

            // The clone is taken after subscribing on purpose, so the events hold handlers that
            // point to PantallaSuscrita.
            BindingList<SeguridadSnapshot> copia = ModelUtilities.Clone(lista);
            // The original is edited after cloning; the copy must keep the earlier value.
            lista[1].Nombre = "Editado";

            Assert.Equal(2, copia.Count);
            Assert.Equal("Usuario uno", copia[1].Nombre);
            Assert.True(copia[1].Gestion);
            Assert.True(copia[0].Administracion);
            // La copia no arrastra a los suscriptores de la pantalla.
            int cambios = pantalla.Cambios;
            // If the copy had kept the original handlers, this edit would raise Cambios.
            copia[0].Nombre = "Otro";
            Assert.Equal(cambios, pantalla.Cambios);
        }

        [Fact]
        public void Clone_DetalleDelParteConPantallaSuscrita_CopiaCompleta()
        {
            // All eight sections are set so the clone has to carry every nested object.
            ParteAccidenteDetail detalle = new ParteAccidenteDetail
            {
                DatosCabecera = new Cabecera(),
                DatosTrabajador = new Trabajador { Nombre = "ANA" },
                DatosEmpresa = new EmpresaDetail(),
                DatosLugar = new LugarCentro(),
                DatosAccidente = new Accidente(),
                DatosAsistenciales = new Asistenciales(),
                DatosEconomicos = new Economicos(),
                DatosFirma = new Firma()
            };
            PantallaSuscrita pantalla = new PantallaSuscrita();
            // Handlers go on both the detail and a nested section, so the clone has to cope with
            // subscribers at two levels.
            detalle.PropertyChanged += (s, e) => pantalla.Cambios++;
            detalle.DatosTrabajador.PropertyChanged += (s, e) => pantalla.Cambios++;

            ParteAccidenteDetail copia = ModelUtilities.Clone(detalle);
            detalle.DatosTrabajador.Nombre = "EDITADO";

            Assert.Equal("ANA", copia.DatosTrabajador.Nombre);
            // The nested sections that are not edited still come across as objects and not as
            // nulls.
            Assert.NotNull(copia.DatosEmpresa);
            Assert.NotNull(copia.DatosFirma);
        }

        #endregion
    }
}
