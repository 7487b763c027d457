namespace Fenlaro.Comun.Delta.MVVM.Dialogs.WPFMessageBox.Model
{
   using System;

   /// <summary>
   /// Clase TraerEventArgs
   /// </summary>
   /// <typeparam name="TTraerParam">Tipo de parametro de entrada</typeparam>
   public partial class TraerEventArgs<TTraerParam> : EventArgs
   {
      /// <summary>
      /// Codigo
      /// </summary>
      private TTraerParam Codigo;

      /// <summary>
      /// Initializes a new instance of the <see cref="TraerEventArgs{TTraerParam}"/> class.
      /// </summary>
      /// <param name="codigo">el codigo</param>
      public TraerEventArgs(TTraerParam codigo)
      {
         // The value is fixed at construction and exposed read-only through CodigoChanged.
         this.Codigo = codigo;
      }

      /// <summary>
      /// Gets the codigo changed
      /// </summary>
      public TTraerParam CodigoChanged
      {
         get { return this.Codigo; }
      }
   }
}
