using System;
using FENLARO.Arq.Exceptions;
using System.Configuration;

namespace FENLARO.Comun.Delta.Fachada.MensajesUsuario
{
    /// <summary>
    /// Mirrors LCGeneracionDeMensajes.Modo by name; adding a member to only one of them makes the
    /// name conversion in ObtenerModo throw.
    /// </summary>
    public enum Modo
    {
        Conf = 1,
        BienCancel = 2,
        CancelBien = 3,
        SiNo = 4,
        NoSi = 5,
        Info = 6,
        Error = 7,
        Aviso = 8,
        SiNoCancel = 9,
        NoSiCancel = 10,
        CancelSiNo = 11,
        Alarma = 12,
        Excepcion = 13,
        Otros = 14,
    }

    public enum Nivel
    {
        Bajo = 1,
        Medio = 2,
        Alto = 3
    }

    public class MensajesUsuario
    {
        private const string ConfigSection = "GeneracionDeMensajes/PathAccesoXMLMensajes";

        private static Boolean TieneInfoConfiguracion(string seccion)
        {
            return ConfigurationManager.GetSection(seccion) != null;
        }

        /// <summary>
        /// Volatile together with the second null check inside the lock gives a lazily built single
        /// instance that other threads see fully constructed.
        /// </summary>
        private static volatile MensajesUsuario current = null;
        private static readonly object syncRoot = new Object();

        public static MensajesUsuario Current
        {
            get
            {
                if (current == null)
                {
                    lock (syncRoot)
                    {
                        if (current == null)
                        {
                            current = new MensajesUsuario();
                        }
                    }
                }

                return current;
            }
        }

        /// <summary>
        /// Fails early when the configuration section is missing, so Current throws and no instance
        /// is cached; later calls try again.
        /// </summary>
        private MensajesUsuario()
        {
            //Obteniendo información del fichero de configuración
            if (!TieneInfoConfiguracion(MensajesUsuario.ConfigSection))
            {
                throw new BaseException("Error en el módulo de Servicios de Arquitectura (01284).");
            }
        }

        #region Métodos expuestos relativos a la obtención de mensajes (funcional, técnico, modo y nivel)

        /// <summary>
        /// Devuelve el mensaje funcional correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El mensaje funcional del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        public string ObtenerMensajeFuncional(string id)
        {
            return LCGeneracionDeMensajes.ObtenerMensajeFuncional(id);
        }

        /// <summary>
        /// Devuelve el mensaje funcional correspondiente a un id determinado y reemplazando las etiquetas por la variables asociadas.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <param name="variables">Variables con la que reemplazar las etiquetas del texto obtenido.</param>
        /// <returns>El mensaje funcional del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        public string ObtenerMensajeFuncional(string id, params string[] variables)
        {
            return LCGeneracionDeMensajes.ObtenerMensajeFuncional(id, variables);
        }

        /// <summary>
        /// Devuelve el mensaje técnico correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El mensaje técnico del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        public string ObtenerMensajeTecnico(string id)
        {
            return LCGeneracionDeMensajes.ObtenerMensajeTecnico(id);
        }

        /// <summary>
        /// Devuelve el mensaje técnico correspondiente a un id determinado y reemplazando las etiquetas por la variables asociadas.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <param name="variables">Variables con la que reemplazar las etiquetas del texto obtenido.</param>
        /// <returns>El mensaje técnico del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        public string ObtenerMensajeTecnico(string id, params string[] variables)
        {
            return LCGeneracionDeMensajes.ObtenerMensajeTecnico(id, variables);
        }

        /// <summary>
        /// Devuelve el modo correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El modo del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        /// <remarks>Tipo enumerado externo de salida con mapeado al del ensamblado FENLARO.Comun.Delta.Fachada.MensajesUsuario</remarks>
        public Modo ObtenerModo(string id)
        {
            LCGeneracionDeMensajes.Modo valorEnumerado = LCGeneracionDeMensajes.ObtenerModo(id);
            // Converts between the two enum types by name, ignoring case; this works while both
            // declare the same member names.
            return (Modo)Enum.Parse(typeof(Modo), valorEnumerado.ToString(), true);
        }

        /// <summary>
        /// Devuelve el nivel correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El nivel del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        /// <remarks>Tipo enumerado externo de salida con mapeado al del ensamblado FENLARO.Comun.Delta.Fachada.MensajesUsuario</remarks>
        public Nivel ObtenerNivel(string id)
        {
            LCGeneracionDeMensajes.Nivel valorEnumerado = LCGeneracionDeMensajes.ObtenerNivel(id);
            // Needed because the inner Nivel names are lower case and these are capitalised, for
            // example "medio" becomes Medio.
            return (Nivel)Enum.Parse(typeof(Nivel), valorEnumerado.ToString(), true);
        }

        /// <summary>
        /// Devuelve el autor correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El autor del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        public string ObtenerAutor(string id)
        {
            return LCGeneracionDeMensajes.ObtenerAutor(id);
        }

        #endregion
    }
}
