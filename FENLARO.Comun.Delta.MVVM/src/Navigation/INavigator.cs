/*
 * Contract for moving between applications and windows, passing data as a Hashtable keyed to a
 * caller by session Guid. Only the NavigateTo overload with a modal flag returns data.
 */
#region

using System;
using System.Collections;

#endregion

namespace Fenlaro.Comun.Delta.MVVM.Navigation
{
    public interface INavigator
    {
        void ResponseToCaller(Guid sessionId, Hashtable hshActualizar);
        Hashtable GetDataFromCaller(Guid sessionId, string aplicacionDestino);
        void NavigateTo(Navigator.EnumModoAbrir modo, string aplicacionDestino, string ventana, Hashtable navigationData);
        Hashtable NavigateTo(Navigator.EnumModoAbrir modo, string aplicacionDestino, string ventana, Hashtable navigationData, bool modal);
        void Dispose();
    }
}
