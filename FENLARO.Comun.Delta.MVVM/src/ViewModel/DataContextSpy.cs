/*
 * Freezable that takes part in WPF DataContext inheritance by reusing FrameworkElement's
 * DataContext property. A pathless binding keeps that property in step with the inherited
 * DataContext. When synchronization is on, a coerce callback replaces a collection with its
 * current item, so bindings can reach that item through a shorter path.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Fenlaro.Comun.Delta.MVVM.ViewModel
{
    /// <summary>
    /// Clase para hacer el CommandParameter.Path más corto
    /// </summary>
    public class DataContextSpy : Freezable
    {
        /// <summary>
        /// AddOwner reuses the inheritable DataContext property with a null default and no change
        /// callback. Its only addition is the coerce step.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty = FrameworkElement.DataContextProperty.AddOwner(
            typeof(DataContextSpy),
            new PropertyMetadata(null, null, new CoerceValueCallback(OnCoerceDataContext))
        );

        /// <summary>
        /// Constructor
        /// </summary>
        public DataContextSpy()
        {
            // Observamos los cambios en el DataContext heredado
            Binding b = new Binding();
            BindingOperations.SetBinding(this, DataContextSpy.DataContextProperty, b);

            // This is a plain CLR property, so changing it does not re-run coercion. The new
            // setting applies the next time DataContext changes.
            IsSynchronizedWithCurrentItem = true;
        }

        public bool IsSynchronizedWithCurrentItem { get; set; }

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        private static object OnCoerceDataContext(DependencyObject depObj, object value)
        {
            DataContextSpy spy = depObj as DataContextSpy;
            if (spy == null) { return value; }

            if (spy.IsSynchronizedWithCurrentItem)
            {
                // When the value has a default collection view, such as a list, the spy holds that
                // view's current item. Otherwise the value passes through unchanged.
                ICollectionView view = CollectionViewSource.GetDefaultView(value);
                if (view != null)
                    return view.CurrentItem;
            }

            return value;
        }

        protected override Freezable CreateInstanceCore()
        {
            // Freezable clones are built from this instance, and its constructor sets up the
            // binding again.
            return new DataContextSpy();
        }
    }

}
