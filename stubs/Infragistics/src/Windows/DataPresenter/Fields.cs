// Stand-in (stubs/Infragistics): campos de la rejilla y selector de campos (sustituye a Field/FieldChooser*).
namespace Infragistics.Windows.DataPresenter
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Campo (columna) de la rejilla.
    /// </summary>
    public class Field
    {
        internal Field(DataGridColumn columna)
        {
            Column = columna;
            DataGridBoundColumn enlazada = columna as DataGridBoundColumn;
            System.Windows.Data.Binding enlace = enlazada == null ? null : enlazada.Binding as System.Windows.Data.Binding;
            Name = enlace != null && enlace.Path != null ? enlace.Path.Path : columna.SortMemberPath;
            Label = columna.Header == null ? Name : columna.Header.ToString();
        }

        public string Name { get; private set; }

        internal string Label { get; private set; }

        /// <summary>
        /// Columna de la rejilla que representa el campo.
        /// </summary>
        internal DataGridColumn Column { get; private set; }

        /// <summary>
        /// Si el campo se muestra en la rejilla.
        /// </summary>
        internal bool Visible
        {
            get { return Column.Visibility == Visibility.Visible; }
            set { Column.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
    }

    /// <summary>
    /// Filtro del selector de campos: un grupo con los campos que cumplen el predicado.
    /// </summary>
    public class FieldChooserFilter
    {
        public FieldChooserFilter(string filterId, Predicate<Field> filter, string description)
        {
            Filter = filter;
            Description = description;
        }

        internal Predicate<Field> Filter { get; private set; }

        internal string Description { get; private set; }
    }

    /// <summary>
    /// Grupo de campos del selector.
    /// </summary>
    public class FieldChooserGroup
    {
        internal FieldChooserGroup(string description, FieldChooserFilter filter)
        {
            Description = description;
            Filter = filter;
        }

        internal string Description { get; private set; }

        /// <summary>
        /// Filtro del grupo; null en el grupo de todos los campos.
        /// </summary>
        internal FieldChooserFilter Filter { get; private set; }

        public override string ToString()
        {
            return Description;
        }
    }

    /// <summary>
    /// Selector de campos: el grupo 0 tiene todos los campos y hay un grupo más por cada filtro añadido.
    /// </summary>
    public class FieldChooser
    {
        private readonly DataPresenterBase dataPresenter;
        private readonly ObservableCollection<FieldChooserFilter> filtros = new ObservableCollection<FieldChooserFilter>();
        private readonly List<FieldChooserGroup> grupos = new List<FieldChooserGroup>();

        internal FieldChooser(DataPresenterBase dataPresenter)
        {
            this.dataPresenter = dataPresenter;
            FieldGroupSelectorVisibility = Visibility.Visible;
            grupos.Add(new FieldChooserGroup("Todos los campos", null));
            filtros.CollectionChanged += (s, e) =>
            {
                grupos.RemoveRange(1, grupos.Count - 1);
                grupos.AddRange(filtros.Select(f => new FieldChooserGroup(f.Description, f)));
                if (CurrentFieldGroup != null && CurrentFieldGroup.Filter != null && !filtros.Contains(CurrentFieldGroup.Filter))
                {
                    CurrentFieldGroup = grupos[0];
                }
            };
            CurrentFieldGroup = grupos[0];
        }

        public Visibility FieldGroupSelectorVisibility { get; set; }

        public ObservableCollection<FieldChooserFilter> FieldFilters
        {
            get { return filtros; }
        }

        public IList<FieldChooserGroup> FieldGroups
        {
            get { return grupos.AsReadOnly(); }
        }

        public FieldChooserGroup CurrentFieldGroup { get; set; }

        /// <summary>
        /// Campos del grupo actual.
        /// </summary>
        internal IEnumerable<Field> Fields
        {
            get
            {
                IEnumerable<Field> campos = dataPresenter.Columns.Select(c => new Field(c));
                FieldChooserFilter filtro = CurrentFieldGroup == null ? null : CurrentFieldGroup.Filter;
                return filtro == null ? campos.ToList() : campos.Where(c => filtro.Filter(c)).ToList();
            }
        }
    }
}
