using System.Windows;

namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{
    /// <summary>
    /// Esta clase tiene como objetivo el poder configurar la impresion para cada una de las pantallas, 
    /// con la cabecera de pagina y el dataTemplate de la cabecera.
    /// We use this class for configure print in the difference screen, the class contain a principal header 
    /// for all pages beetween the HeaderTemplate.
    /// </summary>
    public class PrintParameters
    {
        #region PropertiesPublic
        /// <summary>
        /// Header text repeated on every printed page of the screen; HeaderTemplate sets how the
        /// header is laid out.
        /// </summary>
        public string PageHeader {get;set;}
        public DataTemplate HeaderTemplate { get; set; }
        #endregion
    }
}
