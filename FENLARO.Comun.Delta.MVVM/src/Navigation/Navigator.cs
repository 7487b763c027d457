namespace Fenlaro.Comun.Delta.MVVM.Navigation
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.IO;
    using System.IO.MemoryMappedFiles;
    using System.Security.Permissions;
    using FENLARO.Comun.Delta.Fachada.MensajesUsuario;
    using Fenlaro.Comun.Delta.MVVM.Utilities;

    /// <summary>
    /// Implementación de <see cref="INavigator"/>.
    /// </summary>
    /// <remarks>
    /// Creado : 29/05/2013
    ///
    /// Utiliza ficheros en memoria como mecanismo compartición de datos en la navegación.
    /// </remarks>
    public class Navigator: INavigator, IDisposable
    {
        #region Constructores, destructores y otros métodos

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="Navigator"/>.
        /// </summary>
        /// <param name="mensajesUsuario">Servicio para obtener mensajes funcionales.</param>
        public Navigator(MensajesUsuario mensajesUsuario)
		{
		    this.mensajesUsuario       = mensajesUsuario;
            this.appsRootPath          = null;
            this.navigationCapacity   = NAVIGATION_CAPACITY_NOT_LOADED;
            this.memoryMappedFiles     = new Dictionary<Guid, MemoryMappedFile>();
        }
        /// <summary>
        /// Raíz donde se encuentran las aplicaciones.
        /// </summary>
        private string AppsRootPath
        {
            get
            {
                if (appsRootPath == null)
                {
                    // Establecer la ruta raíz al valor proporcionado en el fichero de configuración. Si no se especifica,
                    // utilizamos el valor por defecto.
                    appsRootPath = ConfigurationManager.AppSettings[CONFIG_APPS_ROOT_PATH];
                    if (string.IsNullOrWhiteSpace(appsRootPath))
                    {
                        appsRootPath = DEFAULT_APPS_ROOT_PATH;
                    }
                }
                return appsRootPath;
            }
        }
        /// <summary>
        /// Capacidad que se reseva para la memoria compartida entre aplicaciones en el proceso de navegación.
        /// </summary>
        private long NavigationCapacity
        {
            get
            {
                if (navigationCapacity <= 0 &&
                    !long.TryParse(ConfigurationManager.AppSettings[CONFIG_NAVIGATION_CAPACITY], out navigationCapacity))
                {
                    // Establecer el valor por defecto.
                    navigationCapacity = DEFAULT_CAPACITY_MAPPED;
                }
                return navigationCapacity;
            }
        }
        /// <summary>
        /// Navega a la ventana de la aplicación indicada, proporcionando una hashtable con la información adicional
        /// necesaria para mostrarla.
        /// </summary>
        /// <param name="modo">Indica el modo de apertura de la ventana en la aplicación destino (Consulta, Trabajo o Traer).</param>
        /// <param name="aplicacionDestino">Aplicación destino de la navegación (Aplicación, Oficio y Subsistema, por ejemplo: 'Fenlaro.SLS.Mantenimientos').</param>
        /// <param name="ventana">Ventana de la aplicación que se desea abrir (ejemplo: Submódulo 1).</param>
        /// <param name="navigationData">Datos que serán pasados a la aplicación donde se navega en su inicialización a través del Command Line.</param>
        /// <param name="modal">True, la ventana que realiza la navegación permanecerá deshabilitada hasta que cierre la aplicación a la que realiza la navegación. False, no existirá interacción entre la ventana que realiza la navegación y la ventana navegada.</param>
        /// <returns>Un Hashtable recibido de la aplicación destino.</returns>
        [EnvironmentPermission(SecurityAction.LinkDemand)]
        public Hashtable NavigateTo(EnumModoAbrir modo, string aplicacionDestino, string ventana, Hashtable navigationData, Boolean modal)
        {
            try
            {
                Guid sessionId = Guid.Empty;
                return StartSharedProcess(modo, aplicacionDestino, ventana, navigationData, out sessionId, modal,
                    () =>
                    {
                        if (!modal)
                        {
                            return null;
                        }
                        Hashtable hashResultado = null;
                        using (MemoryMappedViewStream viewStream = memoryMappedFiles[sessionId].CreateViewStream())
                        {
                            //Leer salida desde fichero en memoria
                            BinaryReader reader = new BinaryReader(viewStream);
                            //Leer por bytes
                            using (MemoryStream ms = new MemoryStream(reader.ReadBytes(Convert.ToInt32(reader.BaseStream.Length))))
                            {
                                hashResultado = (System.Collections.Hashtable)BinarySerializer.ByteArrayToObject(ms);
                            }
                        }
                        return hashResultado;
                    });
            }
            catch (FileNotFoundException)
            {
                throw new InvalidOperationException(mensajesUsuario.ObtenerMensajeTecnico("D0550", aplicacionDestino));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Navega a la ventana de la aplicación indicada, proporcionando una hashtable con la información adicional
        /// necesaria para mostrarla.
        /// </summary>
        /// <param name="modo">Indica el modo de apertura de la ventana en la aplicación destino (Consulta, Trabajo o Traer).</param>
        /// <param name="aplicacionDestino">Aplicación destino de la navegación (Aplicación, Oficio y Subsistema, por ejemplo: 'Fenlaro.SLS.Mantenimientos').</param>
        /// <param name="ventana">Ventana de la aplicación que se desea abrir (ejemplo: Submódulo 1).</param>
        /// <param name="navigationData">Datos que serán pasados a la aplicación donde se navega en su inicialización a través del Command Line.</param>
        [EnvironmentPermission(SecurityAction.LinkDemand)]
        public void NavigateTo(EnumModoAbrir modo, string aplicacionDestino, string ventana, Hashtable navigationData)
        {
            try
            {
                Guid sessionId = Guid.Empty;
                StartSharedProcess(modo, aplicacionDestino, ventana, navigationData, out  sessionId, false, null);
            }
            catch (FileNotFoundException)
            {
                throw new InvalidOperationException(mensajesUsuario.ObtenerMensajeTecnico("D0550", aplicacionDestino));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Devuelve el Hashtable de navegación enviado por la aplicación llamante.
        /// </summary>
        /// <param name="sessionId">Identificador de la sesión de trabajo.</param>
        /// <param name="aplicacionDestino">Nombre de la aplicación destino.</param>
        /// <returns></returns>
        public Hashtable GetDataFromCaller(Guid sessionId, string aplicacionDestino)
        {
            Hashtable hashEntrada = null;
            try
            {
                using (MemoryMappedFile fileMemory = MemoryMappedFile.OpenExisting(GetNavigationName(sessionId)))
                {
                    using (MemoryMappedViewStream viewStream = fileMemory.CreateViewStream())
                    {
                        //Leer salida desde fichero en memoria
                        BinaryReader reader = new BinaryReader(viewStream);
                        //Leer por bytes
                        using (MemoryStream ms = new MemoryStream(reader.ReadBytes(Convert.ToInt32(reader.BaseStream.Length))))
                        {
                            hashEntrada = (System.Collections.Hashtable)BinarySerializer.ByteArrayToObject(ms);
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                throw new InvalidOperationException(mensajesUsuario.ObtenerMensajeTecnico("D0553", aplicacionDestino));
            }
            catch (Exception)
            {
                throw;
            }

            return hashEntrada;
        }

        /// <summary>
        /// Escribe el Hashtable de respuesta en el fichero que se encuentra en memoria compartida con la aplicacion llamante.
        /// </summary>
        /// <param name="sessionId">Identificador de la sesión de trabajo.</param>
        /// <param name="hshActualizar">Hashtable a escribir.</param>
        public void ResponseToCaller(Guid sessionId, Hashtable hshActualizar)
        {
            try
            {
                using (MemoryMappedFile fileMemory = MemoryMappedFile.OpenExisting(GetNavigationName(sessionId)))
                {
                    using (MemoryMappedViewStream viewStream = fileMemory.CreateViewStream())
                    {
                        using (BinaryWriter writer = new BinaryWriter(viewStream))
                        {
                            //Escribir en fichero en memoria
                            writer.Write(BinarySerializer.ObjectToByteArray(hshActualizar));
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                throw new InvalidOperationException(mensajesUsuario.ObtenerMensajeTecnico("D0551"));
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// Inicia el proceso que realiza el guardado en memoria de la información que se pasa por CommandLine y que ejecuta.
        /// </summary>
        /// <param name="modo">Indica el modo de apertura de la ventana en la aplicación destino (Consulta, Trabajo o Traer).</param>
        /// <param name="aplicacionDestino">Aplicación destino de la navegación (Aplicación, Oficio y Subsistema, por ejemplo: 'Fenlaro.SLS.Mantenimientos').</param>
        /// <param name="ventana">Ventana de la aplicación que se desea abrir (ejemplo: Submódulo 1).</param>
        /// <param name="navigationData">Datos que serán pasados a la aplicación donde se navega en su inicialización a través del Command Line.</param>
        /// <param name="sessionId">Salida: Identificador de la sesión del trabajo.</param>
        /// <param name="modal">True, la ventana que realiza la navegación permanecerá deshabilitada hasta que cierre la aplicación a la que realiza la navegación. False, no existirá interacción entre la ventana que realiza la navegación y la ventana navegada.</param>
        /// <returns>Un Hashtable recibido de la aplicación destino.</returns>
        [EnvironmentPermission(SecurityAction.LinkDemand)]
        private Hashtable StartSharedProcess(Navigator.EnumModoAbrir modo, string aplicacionDestino, string ventana, Hashtable navigationData, out Guid sessionId, Boolean modal, Func<Hashtable> readAction)
        {
            string pathAplicacion = this.GetExeFullPath(aplicacionDestino);

            if (string.IsNullOrWhiteSpace(pathAplicacion) || !File.Exists(pathAplicacion))
            {
                throw new InvalidOperationException(mensajesUsuario.ObtenerMensajeTecnico("D0552", aplicacionDestino));
            }

            try
            {
                // Generamos el identificador de sesión que se pasa a la aplicación navegada.
                sessionId = System.Guid.NewGuid();

                // Crear espacio de memoria compartida.
                MemoryMappedFile fileMemory = MemoryMappedFile.CreateNew(GetNavigationName(sessionId), this.NavigationCapacity);
                // Lo guardamos, para limpiarlo cuando cerremos la aplicación actual.
                memoryMappedFiles.Add(sessionId, fileMemory);

                // Guardar datos de entrada
                using (MemoryMappedViewStream viewStream = fileMemory.CreateViewStream())
                {
                    //Escribir en fichero en memoria
                    BinaryWriter writer = new BinaryWriter(viewStream);

                    // Si no se indican 'navigationData', inicializar hashtable con valores por defecto.
                    if (navigationData == null)
                    {
                        navigationData = new Hashtable();
                    }

                    //Escribir en fichero en memoria.
                    writer.Write(BinarySerializer.ObjectToByteArray(navigationData));
                }

                Process prc = new Process();
                prc.StartInfo.FileName = pathAplicacion;
                prc.StartInfo.Arguments = string.Format(COMMAND_LINE_TO_CALL_WPF, modo, aplicacionDestino, ventana, ApplicationHelper.GetEscenarioModulo(), sessionId);
                prc.StartInfo.UseShellExecute = false;

                prc.Start();

                //Si la ventana es modal esperar a que se cierre el proceso de la ventana invocada.
                if (modal)
                {
                    prc.WaitForExit();
                    if (readAction != null)
                    {
                        return readAction();
                    }
                    else
                    {
                        return null;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                throw new InvalidOperationException(mensajesUsuario.ObtenerMensajeTecnico("D0550", aplicacionDestino));
            }
        }
        /// <summary>
        /// Para un identificador de transacción, genera un nombre de objeto, compartido entre procesos de navegación.
        /// </summary>
        /// <param name="sessionId">Identificador de sesión de navegación.</param>
        /// <returns></returns>
        private string GetNavigationName(Guid sessionId)
        {
            return sessionId.ToString("D");
        }
        /// <summary>
        /// Devuelve la ruta completa al ejecutable que representa una aplicación.
        /// Si la ruta raíz utiliza un elemento de formato ('{0}'), se sustituirá
        /// por <paramref name="aplicacionDestino"/>.
        /// </summary>
        /// <param name="aplicacionDestino"></param>
        /// <returns></returns>
        private string GetExeFullPath(string aplicacionDestino)
        {
            return ApplicationHelper.GetExeFullPath(AppsRootPath, aplicacionDestino);
        }
        /// <summary>
        /// Libera los recursos gestionados por este objecto.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~Navigator()
        {
            Dispose(false);
        }
        /// <summary>
        /// Realiza las actividades de limpieza definidas por la aplicación asociadas con liberar o restablecer recursos no administrados.
        /// Si invoca a <paramref name="disposing"/> del método o utiliza una interfaz IDisposable.
        /// </summary>
        /// <param name="disposing">True se autoinvoca el método.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Liberamos cada fichero de memoria compartida.
                if (memoryMappedFiles != null && 
                    memoryMappedFiles.Count > 0)
                {
                    foreach (KeyValuePair<Guid, MemoryMappedFile> file in memoryMappedFiles)
                    {
                        if (file.Value != null)
                        {
                            file.Value.Dispose();
                        }
                    }
                }

                this.memoryMappedFiles = null;
            }
        }
        #endregion

        #region Enumeraciones

        /// <summary>
        /// Enumerado para indicar el modo de apertura de la ventana destino de la navegación del titulo traido de la pantalla sobre la
        /// que se está trabajando.
        /// </summary>
        public enum  EnumModoAbrir
        {
            consulta,
            trabajo,
            traer
        }

        #endregion

        #region Campos estáticos

        #region CommandLine

        private const string DEFAULT_APPS_ROOT_PATH    = @"C:\adecnet\Aplicaciones_Net\{0}";
        private const string COMMAND_LINE_TO_CALL_WPF  = @"-wpf:{0} /aplicacion:""{1}"" /formulario:""{2}"" /parametros:""{3}"" /sesion:{4}";
        private const string CONFIG_APPS_ROOT_PATH     = @"RutaAplicacionesNet";
        #endregion
        #region Nombre de fichero en memoria
        #endregion
        #region Mapeado de memoria
        // La capacidad por defecto es de 20 K.
        private const long DEFAULT_CAPACITY_MAPPED     = 20 * 1024;
        private const string CONFIG_NAVIGATION_CAPACITY= @"CapacidadNavegacionWPF";
        private const long NAVIGATION_CAPACITY_NOT_LOADED = -1;
        #endregion
        #region Propiedades estáticas públicas
        #endregion

        #region Propiedades estáticas protegidas
        #endregion

        #region Propiedades estáticas privadas
        #endregion

        #region Métodos estáticos públicos
        #endregion

        #region Métodos estáticos protegidos
        #endregion

        #region Métodos estáticos privados
        #endregion

        #region Eventos estáticos públicos
        #endregion

        #region Eventos estáticos protegidos
        #endregion

        #region Eventos estáticos privados
        #endregion

        #endregion

        #region Campos

        #region Campos estáticos
                
        #endregion

        #region Propiedades públicas
        #endregion

        #region Propiedades protegidas
        #endregion

        #region Propiedades privadas

        /// <summary>
        /// Ruta raíz de las aplicaciones.
        /// </summary>
        private string appsRootPath;
        /// <summary>
        /// Capacidad que se reseva para la memoria compartida entre aplicaciones en el proceso de navegación.
        /// </summary>
        private long navigationCapacity;
        /// <summary>
        /// Memoria compartida donde se guardarán los datos de navegación.
        /// </summary>
        private IDictionary<Guid,MemoryMappedFile> memoryMappedFiles;
        /// <summary>
        /// Servicio para obtener mensajes funcionales.
        /// </summary>
        private MensajesUsuario mensajesUsuario;
        #endregion

        #region Métodos públicos
        #endregion

        #region Métodos protegidos
        #endregion

        #region Métodos privados
        #endregion

        #region Eventos públicos
        #endregion

        #region Eventos protegidos
        #endregion

        #region Eventos privados
        #endregion

        #endregion

    }
}
