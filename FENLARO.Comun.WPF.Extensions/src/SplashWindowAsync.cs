namespace FENLARO.Comun.WPF.Extensions
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    /// <summary>
    /// Ventana de presentación (splash) que se muestra en su propio hilo STA con su propio Dispatcher, de modo que
    /// sigue viva mientras el hilo que la lanza trabaja, y puede abrirse antes de que exista la aplicación WPF.
    /// Todos los métodos se pueden llamar desde cualquier hilo; sin ventana abierta, AddMessage y los cierres no hacen nada.
    /// Tras cerrarse se puede volver a lanzar.
    /// </summary>
    public static class SplashWindowAsync
    {
        #region Campos

        private static readonly object bloqueo = new object();
        private static readonly Random aleatorio = new Random();
        private static Thread hilo;
        private static VentanaSplash ventana;

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Abre la ventana, o actualiza sus textos si ya está abierta.
        /// </summary>
        /// <param name="titulo">Título (nombre de la aplicación).</param>
        /// <param name="subtitulo">Versión en el arranque; si no, la operación en curso.</param>
        /// <param name="mensaje">Mensaje inicial.</param>
        /// <param name="rutaFicheroTips">Fichero de texto con consejos (uno por línea); se muestra uno al azar si existe.</param>
        /// <param name="esArranque">Splash de arranque: el subtítulo es la versión y se muestran los consejos.</param>
        /// <param name="siempreEncima">Ventana por encima de las demás.</param>
        public static void LaunchSplashWindow(string titulo, string subtitulo, string mensaje, string rutaFicheroTips, bool esArranque, bool siempreEncima)
        {
            string consejo = esArranque ? LeerConsejo(rutaFicheroTips) : null;
            string textoSubtitulo = esArranque && !string.IsNullOrEmpty(subtitulo) ? "Versión " + subtitulo : subtitulo;

            lock (bloqueo)
            {
                if (ventana != null)
                {
                    VentanaSplash abierta = ventana;
                    abierta.Dispatcher.Invoke(() => abierta.Actualizar(titulo, textoSubtitulo, mensaje, consejo, siempreEncima));
                    return;
                }

                Exception error = null;
                VentanaSplash creada = null;
                using (ManualResetEventSlim lista = new ManualResetEventSlim(false))
                {
                    Thread nuevo = new Thread(() =>
                    {
                        try
                        {
                            creada = new VentanaSplash();
                            creada.Actualizar(titulo, textoSubtitulo, mensaje, consejo, siempreEncima);
                            creada.Closed += (s, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                            creada.Show();
                        }
                        catch (Exception ex)
                        {
                            error = ex;
                            creada = null;
                        }
                        finally
                        {
                            lista.Set();
                        }

                        if (creada != null)
                        {
                            Dispatcher.Run();
                        }
                    });
                    nuevo.Name = "SplashWindowAsync";
                    nuevo.IsBackground = true;
                    nuevo.SetApartmentState(ApartmentState.STA);
                    nuevo.Start();
                    lista.Wait();

                    if (error != null)
                    {
                        throw new InvalidOperationException("No se ha podido mostrar la ventana de presentación.", error);
                    }

                    hilo = nuevo;
                    ventana = creada;
                }
            }
        }

        /// <summary>
        /// Muestra un nuevo mensaje en la ventana abierta.
        /// </summary>
        public static void AddMessage(string mensaje)
        {
            lock (bloqueo)
            {
                if (ventana != null)
                {
                    VentanaSplash abierta = ventana;
                    abierta.Dispatcher.Invoke(() => abierta.MostrarMensaje(mensaje));
                }
            }
        }

        /// <summary>
        /// Cierra la ventana abierta desvaneciéndola durante los segundos indicados; vuelve cuando está cerrada.
        /// </summary>
        public static void CloseSplashWindow(double segundosDesvanecimiento)
        {
            Thread cerrando;
            lock (bloqueo)
            {
                if (ventana == null)
                {
                    return;
                }

                VentanaSplash abierta = ventana;
                cerrando = hilo;
                ventana = null;
                hilo = null;
                abierta.Dispatcher.BeginInvoke(new Action(() => abierta.Cerrar(segundosDesvanecimiento)));
            }

            if (cerrando != Thread.CurrentThread)
            {
                cerrando.Join(TimeSpan.FromSeconds(Math.Max(0, segundosDesvanecimiento) + 5));
            }
        }

        /// <summary>
        /// Cierra la ventana abierta al momento.
        /// </summary>
        public static void CloseSplashWindowWithNoFadeout()
        {
            CloseSplashWindow(0);
        }

        #endregion

        #region Métodos privados

        private static string LeerConsejo(string rutaFicheroTips)
        {
            if (string.IsNullOrEmpty(rutaFicheroTips) || !File.Exists(rutaFicheroTips))
            {
                return null;
            }

            string[] lineas = File.ReadAllLines(rutaFicheroTips).Where(l => !string.IsNullOrWhiteSpace(l)).ToArray();
            if (lineas.Length == 0)
            {
                return null;
            }

            lock (aleatorio)
            {
                return lineas[aleatorio.Next(lineas.Length)];
            }
        }

        #endregion

        #region Ventana

        /// <summary>
        /// Ventana sin bordes: título, subtítulo, mensaje, barra de progreso continua y consejo.
        /// </summary>
        private sealed class VentanaSplash : Window
        {
            private readonly TextBlock titulo = new TextBlock { FontSize = 20, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap };
            private readonly TextBlock subtitulo = new TextBlock { FontSize = 13, Margin = new Thickness(0, 4, 0, 0), TextWrapping = TextWrapping.Wrap };
            private readonly TextBlock mensaje = new TextBlock { Margin = new Thickness(0, 16, 0, 0), TextWrapping = TextWrapping.Wrap };
            private readonly TextBlock consejo = new TextBlock { Margin = new Thickness(0, 12, 0, 0), FontStyle = FontStyles.Italic, TextWrapping = TextWrapping.Wrap };
            private bool cerrando;

            public VentanaSplash()
            {
                WindowStyle = WindowStyle.None;
                AllowsTransparency = true;
                ResizeMode = ResizeMode.NoResize;
                ShowInTaskbar = false;
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                SizeToContent = SizeToContent.Height;
                Width = 420;

                StackPanel panel = new StackPanel { Margin = new Thickness(20) };
                panel.Children.Add(titulo);
                panel.Children.Add(subtitulo);
                panel.Children.Add(mensaje);
                panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 8, Margin = new Thickness(0, 12, 0, 0) });
                panel.Children.Add(consejo);
                Content = new Border { BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Background = Brushes.White, Child = panel };
            }

            public void Actualizar(string textoTitulo, string textoSubtitulo, string textoMensaje, string textoConsejo, bool siempreEncima)
            {
                Title = textoTitulo ?? string.Empty;
                titulo.Text = textoTitulo ?? string.Empty;
                subtitulo.Text = textoSubtitulo ?? string.Empty;
                MostrarMensaje(textoMensaje);
                consejo.Text = textoConsejo ?? string.Empty;
                consejo.Visibility = string.IsNullOrEmpty(textoConsejo) ? Visibility.Collapsed : Visibility.Visible;
                Topmost = siempreEncima;
            }

            public void MostrarMensaje(string textoMensaje)
            {
                mensaje.Text = textoMensaje ?? string.Empty;
            }

            public void Cerrar(double segundosDesvanecimiento)
            {
                cerrando = true;
                if (segundosDesvanecimiento <= 0)
                {
                    Close();
                    return;
                }

                DoubleAnimation desvanecer = new DoubleAnimation(0, TimeSpan.FromSeconds(segundosDesvanecimiento));
                desvanecer.Completed += (s, e) => Close();
                BeginAnimation(OpacityProperty, desvanecer);
            }

            /// <summary>
            /// Solo se cierra desde SplashWindowAsync (el usuario no la cierra con Alt+F4).
            /// </summary>
            protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
            {
                e.Cancel = !cerrando;
                base.OnClosing(e);
            }
        }

        #endregion
    }
}
