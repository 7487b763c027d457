using System;
using System.ComponentModel;
using FENLARO.Accidentes.AyudaDelta.Entities.Comunes;
using FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones;
using EnumHoraTrabajo = FENLARO.Accidentes.AyudaDelta.Entities.Enumeraciones.HoraTrabajo;

namespace FENLARO.Accidentes.AyudaDelta.Presentation.Comun.Model
{
    /// <summary>
    /// Listas fijas de los combos de la presentación, sacadas de los códigos de EnumMapper.
    /// En cada elemento ValorUno es el código, DescripcionCodigo el texto y ValorDos el grupo
    /// por el que filtran las pantallas.
    /// </summary>
    public class ProviderCombos
    {
        #region Campos

        private static readonly BindingList<ComboCodigoDescripcion> situacionProf = CrearSituacionProf();
        private static readonly BindingList<ComboCodigoDescripcion> horaTrabajo = CrearHoraTrabajo();

        #endregion

        #region Propiedades

        /// <summary>
        /// Situación profesional del trabajador. ValorDos: "0" asalariado, "1" autónomo.
        /// </summary>
        public static BindingList<ComboCodigoDescripcion> SituacionProf
        {
            get { return situacionProf; }
        }

        /// <summary>
        /// Hora de trabajo. ValorDos: "0" para Ida y Vuelta (accidente 'in itinere'), "1" para las horas 1 a 24.
        /// </summary>
        public static BindingList<ComboCodigoDescripcion> HoraTrabajo
        {
            get { return horaTrabajo; }
        }

        #endregion

        #region Métodos

        private static BindingList<ComboCodigoDescripcion> CrearSituacionProf()
        {
            BindingList<ComboCodigoDescripcion> lista = new BindingList<ComboCodigoDescripcion>();
            foreach (SituacionProfesional situacion in Enum.GetValues(typeof(SituacionProfesional)))
            {
                bool asalariado = situacion == SituacionProfesional.AsalariadoPrivado || situacion == SituacionProfesional.AsalariadoPublico;
                lista.Add(new ComboCodigoDescripcion
                {
                    ValorUno = EnumMapper.DecodeEnumSituacionProfesional(situacion),
                    DescripcionCodigo = EnumMapper.DecodeEnumSituacionProfesionalDes(situacion),
                    ValorDos = asalariado ? "0" : "1"
                });
            }
            return lista;
        }

        private static BindingList<ComboCodigoDescripcion> CrearHoraTrabajo()
        {
            BindingList<ComboCodigoDescripcion> lista = new BindingList<ComboCodigoDescripcion>();
            foreach (EnumHoraTrabajo hora in Enum.GetValues(typeof(EnumHoraTrabajo)))
            {
                bool trayecto = hora == EnumHoraTrabajo.TrayectoIda || hora == EnumHoraTrabajo.TrayectoVuelta;
                lista.Add(new ComboCodigoDescripcion
                {
                    ValorUno = EnumMapper.DecodeEnumHoraTrabajo(hora),
                    DescripcionCodigo = EnumMapper.DecodeEnumHoraTrabajoDes(hora),
                    ValorDos = trayecto ? "0" : "1"
                });
            }
            return lista;
        }

        #endregion
    }
}
