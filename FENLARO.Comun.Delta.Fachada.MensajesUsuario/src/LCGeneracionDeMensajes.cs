using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Xml;
using System.Text;

namespace FENLARO.Comun.Delta.Fachada.MensajesUsuario
{
    public class LCGeneracionDeMensajes
    {
        #region declaraciones
        private struct Mensaje
        {
            public string lenguaje;
            public string id;
            public string autor;
            public string mensajeFuncional;
            public string mensajeTecnico;
            public Modo modo;
            public Nivel nivel;

            public Mensaje(string id, string mensajeFuncional, string mensajeTecnico, Modo modo, Nivel nivel, string autor, string lenguaje)
            {
                this.id = id;
                this.mensajeFuncional = mensajeFuncional;
                this.mensajeTecnico = mensajeTecnico;
                this.modo = modo;
                this.nivel = nivel;
                this.autor = autor;
                this.lenguaje = lenguaje;
            }
        }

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
            Otros = 14
        }

        public enum Nivel
        {
            bajo = 1,
            medio = 2,
            alto = 3
        }

        private static bool mensajesCargados = false;

        private static Hashtable mensajes = null;

        private static string[] rutaAccesoFicheroXML = null;

        static private string[] RutaAccesoFicheroXML
        {
            get
            {
                if (rutaAccesoFicheroXML == null)
                {
                    Hashtable rutasFicheroMensajes = null;

                    rutasFicheroMensajes = (Hashtable)ConfigurationSettings.GetConfig("GeneracionDeMensajes/PathAccesoXMLMensajes");
                    if (rutasFicheroMensajes != null)
                    {
                        try
                        {
                            // An exception while copying leaves the array partly filled and
                            // non-null, so the section is not read again.
                            rutaAccesoFicheroXML = new string[rutasFicheroMensajes.Count];
                            int i = 0;
                            foreach (DictionaryEntry entry in rutasFicheroMensajes)
                            {
                                rutaAccesoFicheroXML[i] = (string)entry.Value;
                                i++;
                            }
                        }
                        catch (Exception ex)
                        {
                            GeneraTrazaError(LCGeneracionDeMensajes.CategoriaLogModuloMensajes, 0, ex.Message);
                        }
                    }
                    else
                    {
                        GeneraTrazaError(LCGeneracionDeMensajes.CategoriaLogModuloMensajes, 0, "No fue posible recuperar la sección de configuración 'GeneracionDeMensajes/PathAccesoXMLMensajes'");
                    }

                }

                return rutaAccesoFicheroXML;
            }
        }

        private static string[] rutaAccesoFicheroXMLWeb = null;

        static private string[] RutaAccesoFicheroXMLWeb
        {
            get
            {
                if (rutaAccesoFicheroXMLWeb == null)
                {
                    Hashtable rutasFicheroMensajes = null;

                    rutasFicheroMensajes = (Hashtable)ConfigurationSettings.GetConfig("GeneracionDeMensajes/PathAccesoXMLMensajesWeb");
                    if (rutasFicheroMensajes != null)
                    {
                        try
                        {
                            rutaAccesoFicheroXMLWeb = new string[rutasFicheroMensajes.Count];
                            int i = 0;
                            foreach (DictionaryEntry entry in rutasFicheroMensajes)
                            {
                                rutaAccesoFicheroXMLWeb[i] = (string)entry.Value;
                                i++;
                            }
                        }
                        catch (Exception ex)
                        {
                            GeneraTrazaError(LCGeneracionDeMensajes.CategoriaLogModuloMensajes, 0, ex.Message);
                        }
                    }
                    else
                    {
                        GeneraTrazaError(LCGeneracionDeMensajes.CategoriaLogModuloMensajes, 0, "No fue posible recuperar la sección de configuración 'GeneracionDeMensajes/PathAccesoXMLMensajesWeb'");
                    }
                }

                return rutaAccesoFicheroXMLWeb;
            }
        }


        static private string tituloVentana = string.Empty;

        static public string TituloVentana
        {
            get
            {
                return tituloVentana;
            }
            set
            {
                // The property setters only assign on change; the result is the same as a plain
                // assignment.
                if (value != tituloVentana) tituloVentana = value;
            }
        }

        static bool poseeBotonCancelar = false;

        static public bool PoseeBotonCancelar
        {
            get
            {
                return poseeBotonCancelar;
            }
            set
            {
                if (value != poseeBotonCancelar) poseeBotonCancelar = value;
            }
        }


        /// <summary>
        /// Read once when the type is initialised; a null value is passed through to the trace
        /// call.
        /// </summary>
        static string CategoriaLogModuloMensajes = ConfigurationSettings.AppSettings["CategoriaLogModuloMensajes"];

        static string mensajeAMostrar = string.Empty;

        static public string MensajeAMostrar
        {
            get
            {
                return mensajeAMostrar;
            }
            set
            {
                if (value != mensajeAMostrar) mensajeAMostrar = value;
            }
        }

        static Modo modoAMostrar = Modo.Error;

        static public Modo ModoAMostrar
        {
            get
            {
                return modoAMostrar;
            }
            set
            {
                if (value != modoAMostrar) modoAMostrar = value;
            }
        }

        public enum EnumRespuestaDeUsuario
        {
            Si = 1,
            No = 2,
            Cancelar = 3,
            SinRespuesta = 4
        }

        static EnumRespuestaDeUsuario respuestaDeUsuario;

        static public EnumRespuestaDeUsuario RespuestaDeUsuario
        {
            get
            {
                return respuestaDeUsuario;
            }
            set
            {
                if (value != respuestaDeUsuario) respuestaDeUsuario = value;
            }
        }

        static string identificador = string.Empty;

        static public string Identificador
        {
            get
            {
                return identificador;
            }
        }


        static public event EventHandler MostrarMensaje;

        protected static void OnMostrarMensaje(EventArgs e)
        {
            if (MostrarMensaje != null)
                MostrarMensaje(null, e);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LCGeneracionDeMensajes()
        {
        }
        #endregion

        /// <summary>
        /// Devuelve el mensaje funcional correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El mensaje funcional del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        static public string ObtenerMensajeFuncional(string id)
        {
            try
            {
                string mensaje = "No es posible encontrar informacion asociada al id: " + id + " en el fichero XML";
                // A missing id makes the unboxing of a null entry throw, which the catch turns
                // into null, so the fallback text is returned only when the entry exists with a
                // null text.
                if (((Mensaje)Mensajes[id]).mensajeFuncional != null) mensaje = ((Mensaje)Mensajes[id]).mensajeFuncional.Replace("\\r\\n", "\r\n");
                return mensaje;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Muestra una ventana con un mensaje funcional obtenido a partir de un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje funcional a mostrar.</param>
        /// <returns>La respuesta del usuario.</returns>
        static public EnumRespuestaDeUsuario MostrarMensajeFuncional(string id)
        {
            return LCGeneracionDeMensajes.MostrarMensajeFuncional(id, null, null);
        }
        static public EnumRespuestaDeUsuario MostrarMensajeFuncional(string id, Exception ex)
        {
            return LCGeneracionDeMensajes.MostrarMensajeFuncional(id, null, ex);
        }

        /// <summary>
        /// Muestra una ventana con un mensaje funcional obtenido a partir de un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje funcional a mostrar.</param>
        /// <param name="variables">Variables con la que reemplazar las etiquetas del texto obtenido.</param>
        /// <returns>La respuesta del usuario.</returns>
        static public EnumRespuestaDeUsuario MostrarMensajeFuncional(string id, string[] variables)
        {
            return LCGeneracionDeMensajes.MostrarMensajeFuncional(id, variables, null);
        }

        /// <summary>
        /// Sets the shared static state before raising the event, so the handler reads
        /// Identificador, MensajeAMostrar and ModoAMostrar from these fields; concurrent calls
        /// overwrite each other.
        /// </summary>
        static public EnumRespuestaDeUsuario MostrarMensajeFuncional(string id, string[] variables, Exception ex)
        {
            identificador = id;
            string mensajeFuncional = LCGeneracionDeMensajes.ObtenerMensajeFuncional(id, variables);
            // A line break is appended even when the lookup fails, so MensajeAMostrar is never
            // null here.
            MensajeAMostrar = mensajeFuncional + "\r\n";
            if (mensajeFuncional == null)
            {
                MostrarMensajeHardCoded("No es posible encontrar informacion asociada al id: " + id + " en el fichero XML de mesanjes a usuario.");
                return EnumRespuestaDeUsuario.SinRespuesta;
            }
            return MostrarVentanaSegunModo(ObtenerModo(id));
        }

        static public string MostrarMensajeHardCoded(string textoMensaje, string textoTituloVentana, Boolean botonCancelar)
        {
            MensajeAMostrar = textoMensaje;
            ModoAMostrar = Modo.Otros;
            TituloVentana = textoTituloVentana;
            PoseeBotonCancelar = botonCancelar;
            OnMostrarMensaje(null);
            // The answer is whatever the event handler left in RespuestaDeUsuario; with no handler
            // it keeps the previous answer.
            if (RespuestaDeUsuario == EnumRespuestaDeUsuario.Si)//Si funcionara el showDialog esto no sería necesario
                return "ok";
            else
                return "cancel";
        }

        static public string MostrarMensajeHardCoded(string textoMensaje, string textoTituloVentana)
        {
            return MostrarMensajeHardCoded(textoMensaje, textoTituloVentana, false);
        }

        static public string MostrarMensajeHardCoded(string textoMensaje)
        {
            return MostrarMensajeHardCoded(textoMensaje, "Mensaje", false);
        }

        /// <summary>
        /// Devuelve el mensaje funcional correspondiente a un id determinado y reemplazando las etiquetas por la variables asociadas.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <param name="variables">Variables con la que reemplazar las etiquetas del texto obtenido.</param>
        /// <returns>El mensaje funcional del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        static public string ObtenerMensajeFuncional(string id, string[] variables)
        {
            try
            {
                if (variables != null)
                {
                    int i = 0; string mensaje = ((Mensaje)Mensajes[id]).mensajeFuncional;
                    for (; i < variables.Length; i++)
                    {
                        // Placeholders are %p0, %p1 and so on by array index; with ten or more
                        // variables %p1 also matches the start of %p10, so %p10 receives
                        // variables[1] followed by "0".
                        mensaje = mensaje.Replace("%p" + i.ToString(), variables[i]);
                    }
                    return mensaje;
                }
                else
                {
                    return ObtenerMensajeFuncional(id);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Devuelve el mensaje técnico correspondiente a un id determinado y reemplazando las etiquetas por la variables asociadas.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <param name="variables">Variables con la que reemplazar las etiquetas del texto obtenido.</param>
        /// <returns>El mensaje técnico del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        static public string ObtenerMensajeTecnico(string id, string[] variables)
        {
            try
            {
                if (variables != null)
                {
                    int i = 0; string mensaje = ((Mensaje)Mensajes[id]).mensajeTecnico;
                    for (; i < variables.Length; i++)
                    {
                        mensaje = mensaje.Replace("%p" + i.ToString(), variables[i]);
                    }
                    return mensaje;
                }
                else
                {
                    return ObtenerMensajeTecnico(id);
                }
            }
            catch
            {
                // Unlike the functional overload, failures return the fallback text rather than
                // null.
                return "No es posible encontrar informacion asociada al id: " + id + " en el fichero XML";
            }
        }

        /// <summary>
        /// Devuelve el mensaje técnico correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El mensaje técnico del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        static public string ObtenerMensajeTecnico(string id)
        {
            try
            {
                if (Mensajes[id] != null)
                {
                    return ((Mensaje)Mensajes[id]).mensajeTecnico;
                }
                else
                {
                    return "No es posible encontrar informacion asociada al id: " + id + " en el fichero XML";
                }
            }
            catch
            {
                return "No es posible encontrar informacion asociada al id: " + id + " en el fichero XML";
            }
        }

        /// <summary>
        /// Devuelve el modo correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El modo del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        static public Modo ObtenerModo(string id)
        {
            try
            {
                return ((Mensaje)Mensajes[id]).modo;
            }
            catch
            {
                // An unknown id falls back to Error, so the dialog is still raised in error mode.
                return Modo.Error;
            }
        }

        /// <summary>
        /// Devuelve el nivel correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El nivel del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        static public Nivel ObtenerNivel(string id)
        {
            try
            {
                return ((Mensaje)Mensajes[id]).nivel;
            }
            catch
            {
                // An unknown id falls back to the medium level.
                return Nivel.medio;
            }
        }

        /// <summary>
        /// Devuelve el autor correspondiente a un id determinado.
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>El autor del id facilitado si es que se encontró informacion apropiada en el fichero XML.</returns>
        static public string ObtenerAutor(string id)
        {
            try
            {
                return ((Mensaje)Mensajes[id]).autor;
            }
            catch
            {
                return "No es posible encontrar informacion asociada al id: " + id + " en el fichero XML";
            }
        }

        /// <summary>
        /// Devuelve la Hashtable con los mensajes del fichero XML.
        /// </summary>
        static private System.Collections.Hashtable Mensajes
        {
            get
            {
                try
                {
                    // Loading is attempted once: the finally block sets the flag even if loading
                    // throws, so a failed load is not retried and the table stays null.
                    if (!mensajesCargados && mensajes == null)
                    {
                        // Only the first path list is read; the web list is passed but CargarXML
                        // does not use it.
                        mensajes = CargarXML(RutaAccesoFicheroXML, RutaAccesoFicheroXMLWeb);
                    }
                    return mensajes;
                }
                catch (Exception ex)
                {
                    LCGeneracionDeMensajes.GeneraTrazaError(LCGeneracionDeMensajes.CategoriaLogModuloMensajes, 0, ex.Message);
                    return mensajes;
                }
                finally
                {
                    mensajesCargados = true;
                }
            }
        }

        #region Procesamiento Fichero

        /// <summary>
        /// Se encarga de procesar el fichero de mensajes y cargarlos en memoria.
        /// </summary>
        /// <param name="rutaFichero">Rutas de acceso a los ficheros donde se encuentran los mensajes.</param>
        static private Hashtable CargarXML(string[] rutaFichero, string[] rutaFicheroWeb)
        {
            int i = 0;
            Hashtable hashMensajes = new Hashtable();

            if (rutaFichero != null && rutaFichero.Length > 0)
            {
                for (i = 0; i < rutaFichero.Length; i++)
                {
                    if (rutaFichero[i] != null && rutaFichero[i].Length > 0)
                    {
                        try
                        {
                            ProcesarFichero(rutaFichero[i], hashMensajes);
                        }
                        catch (Exception ex)
                        {
                            GeneraTrazaError(LCGeneracionDeMensajes.CategoriaLogModuloMensajes, 0, ex.Message);
                        }
                    }
                }
            }

            return hashMensajes;

        }

        /// <summary>
        /// Procesa el fichero xml y carga en memoria una colección de estructuras cuyos atributos equivalen a los del fichero.
        /// </summary>
        /// <param name="rutaFichero">Ruta de acceso al fichero xml a procesar.</param>
        static private void ProcesarFichero(string rutaFichero, Hashtable hashMensajes)
        {
            string etiqueta = string.Empty;
            Mensaje message = new Mensaje();

            // The path is combined with the application base directory, so relative entries in the
            // configuration resolve against the app folder rather than the working directory; an
            // absolute entry replaces the base entirely under Path.Combine.
            XmlTextReader Lector = new XmlTextReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, rutaFichero));
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            Lector.XmlResolver = null;
            bool recuperaInformacion = false;

            //Cuando recupero el valor del identificador con este metodo deja de leer el registro y no hay forma de que vuelva a leerlo, asi que he 
            //habilitado que sólo lea el elemento si no ha recuperado ya esa información
            while (Lector.Read())
            {
                if (Lector.NodeType == XmlNodeType.Element)
                {
                    while (Lector.MoveToNextAttribute())
                    {
                        switch (Lector.Name)
                        {
                            case "id":
                                message.id = Lector.Value;
                                recuperaInformacion = true;
                                break;
                            case "modo":
                                // Modo names are matched case-sensitively after upper-casing only
                                // the first letter, so "siNo" becomes "SiNo" but "sino" fails; an
                                // unknown name throws out of the whole file load.
                                message.modo = (Modo)Enum.Parse(typeof(Modo), PonerPrimerCaracterEnMayuscula(Lector.Value));
                                break;
                            case "nivel":
                                // Nivel members are all lower case, so the attribute is lowered
                                // before parsing; "Alto" and "ALTO" both map to alto.
                                message.nivel = (Nivel)Enum.Parse(typeof(Nivel), Lector.Value.ToLower());
                                break;
                            case "autor":
                                message.autor = Lector.Value;
                                break;
                        }
                    }
                    // Reading the id moves the reader onto attributes, so the element's children
                    // are reached only by moving back to the element and reading forward to the
                    // funcional and tecnico nodes.
                    if (recuperaInformacion)
                    {
                        Lector.MoveToElement();
                        // Assumes every element with an id has a funcional element after it; if it
                        // is missing, this loop stops at end of file.
                        while (!Lector.Name.Equals("funcional") && !Lector.EOF)
                        {
                            Lector.Read();
                        }
                        // One Read past the start tag lands on the text node; an empty funcional
                        // element yields the next node's value instead.
                        Lector.Read();
                        message.mensajeFuncional = Lector.Value.Trim();
                        while (!Lector.Name.Equals("tecnico") && !Lector.EOF)
                        {
                            Lector.Read();
                        }
                        Lector.Read();
                        message.mensajeTecnico = Lector.Value.Trim();
                    }
                }
                // The struct is reused across elements, so fields not present on the next element
                // keep the previous message's values.
                if (recuperaInformacion && message.id != null && message.id != string.Empty)
                {

                    etiqueta = message.id;
                    // On duplicate ids the first occurrence wins, across files too, because all
                    // files share one table.
                    if (!hashMensajes.ContainsKey(etiqueta))
                    {
                        hashMensajes.Add(etiqueta, message);
                    }
                    // Reset so that later elements without an id are not added again under the
                    // last id.
                    recuperaInformacion = false;
                }

            }

            Lector.Close();
        }

        /// <summary>
        /// Devuelve la estructura de tipo Mensaje con la informacion de ese id determinado
        /// </summary>
        /// <param name="id">Id del mensaje a recuperar.</param>
        /// <returns>Una estructura de tipo mensaje</returns>
        static private Mensaje ObtenerMensajeCompleto(string id)
        {
            try
            {
                // An unknown id throws on unboxing null, so the caller gets the placeholder
                // message with id 99999.
                return (Mensaje)Mensajes[id];
            }
            catch
            {
                Mensaje mens = new Mensaje();
                mens.id = "99999";
                mens.lenguaje = "castellano";
                mens.mensajeFuncional = "No es posible encontrar informacion asociada al id: " + id + " en el fichero XML";
                mens.mensajeTecnico = "No es posible encontrar informacion asociada al id: " + id + " en el fichero XML";
                mens.modo = Modo.Error;
                mens.nivel = Nivel.medio;
                return mens;
            }
        }
        #endregion

        /// <summary>
        /// Muestra un mensaje en la ventana predeterminada estableciéndole el aspecto de la misma
        /// a partir del la propiedad modoMensaje que determina un id del fichero
        /// de configuración.
        /// </summary>
        /// <param name="modoMensaje">modo del mensaje a mostrar.</param>
        static private EnumRespuestaDeUsuario MostrarVentanaSegunModo(Modo modoMensaje)
        {
            ModoAMostrar = modoMensaje;
            // The event is raised only when a handler exists; otherwise the stored answer is
            // returned unchanged.
            if (MostrarMensaje != null) OnMostrarMensaje(null);
            return RespuestaDeUsuario;
        }

        /// <summary>
        /// Convierte el carácter inicial del string de entrada en mayúsculas si es posible.
        /// </summary>
        /// <param name="strEntrada">String a tratar.</param>
        /// <returns>El string de entrada con el primer carácter en mayúscula.</returns>
        static private string PonerPrimerCaracterEnMayuscula(string strEntrada)
        {
            // Throws on an empty string because index 0 does not exist; the caught exception
            // aborts the file load.
            return strEntrada[0].ToString().ToUpper() + strEntrada.Substring(1, strEntrada.Length - 1);
        }


        #region Genera traza
        /// <summary>
        /// The body is empty, so errors passed here are dropped.
        /// </summary>
        private static void GeneraTrazaError(string aplicacion, int nivel, string mensaje, params object[] parametros)
        {
        }
        /// <summary>
        /// Genera el texto que será grabado como parámetro de la traza
        /// </summary>
        /// <param name="parametros">Parámetros</param>
        private static string concatenarParametros(params object[] parametros)
        {
            StringBuilder result = new StringBuilder();

            if (parametros != null)
            {
                for (int i = 0; i < parametros.Length; i++)
                {
                    if (parametros[i] != null)
                    {
                        result.Append(parametros[i].ToString());
                    }
                    else
                    {
                        // Null parameters are written as the text "null", and each parameter is
                        // followed by a space, including the last.
                        result.Append("null");
                    }
                    result.Append(" ");
                }
            }
            return result.ToString();
        }
        #endregion
    }
}
