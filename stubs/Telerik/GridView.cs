// Stand-in for Telerik UI for WPF: RadGridView, its rows, cells and event arguments, and RadGridViewCommands,
// on top of WPF's DataGrid. The rows and cells are DataGrid's own, typed as Telerik's, so that the views'
// code-behind finds them in the visual tree (ParentOfType, ChildrenOfType) as it does with Telerik's grid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using Telerik.Windows.Controls.GridView;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]
[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls.GridView")]

namespace Telerik.Windows.Controls
{
    public class RadGridView : DataGrid
    {
        /// <summary>
        /// Not Telerik's: a list that the grid keeps equal to its SelectedItems, for a view model's SelectedItems
        /// (DataGrid.SelectedItems cannot be bound).
        /// </summary>
        public static readonly DependencyProperty SelectedItemsTargetProperty =
            DependencyProperty.Register("SelectedItemsTarget", typeof(IList), typeof(RadGridView));

        private GridViewCell currentCell;

        public RadGridView()
        {
            // As Telerik's grid: no new-item row, and the Delete key does not remove items (the views delete through commands).
            CanUserAddRows = false;
            CanUserDeleteRows = false;

            foreach (var move in new[] { RadGridViewCommands.MoveDown, RadGridViewCommands.MoveUp, RadGridViewCommands.MoveLeft,
                RadGridViewCommands.MoveRight, RadGridViewCommands.MoveTop, RadGridViewCommands.MoveBottom })
            {
                CommandBindings.Add(new CommandBinding(move, (sender, e) => MoveCurrentCell(e.Command)));
            }

            CommandBindings.Add(new CommandBinding(RadGridViewCommands.SelectCurrentUnit, (sender, e) =>
            {
                if (base.CurrentCell.IsValid)
                {
                    SelectedItem = base.CurrentCell.Item;
                }
            }));
            CommandBindings.Add(new CommandBinding(RadGridViewCommands.BeginEdit, (sender, e) => BeginEdit()));
        }

        /// <summary>
        /// Raised from each data row's WPF Loaded event, so only the GridViewRow rows that this
        /// grid makes report it, whereas Telerik's grid also raises RowLoaded for its header,
        /// footer and other rows.
        /// </summary>
        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        public event EventHandler<RowUnloadedEventArgs> RowUnloaded;

        public event EventHandler<CellEventArgs> CellLoaded;

        // Telerik's SelectionChanged and CurrentCellChanged, with Telerik's arguments, hide DataGrid's events of those names.
        public new event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        public new event EventHandler<GridViewCurrentCellChangedEventArgs> CurrentCellChanged;

        public IList SelectedItemsTarget
        {
            get { return (IList)GetValue(SelectedItemsTargetProperty); }
            set { SetValue(SelectedItemsTargetProperty, value); }
        }

        /// <summary>The cell that has DataGrid's current cell, or null while it is not shown.</summary>
        public new GridViewCell CurrentCell
        {
            get
            {
                var info = base.CurrentCell;
                var row = info.IsValid ? ItemContainerGenerator.ContainerFromItem(info.Item) as GridViewRowItem : null;
                return row?.ChildrenOfType<GridViewCell>().FirstOrDefault(cell => cell.Column == info.Column);
            }
        }

        public GridViewCellInfo CurrentCellInfo
        {
            get { return new GridViewCellInfo(CurrentCell); }
            set { base.CurrentCell = value.Cell != null ? new DataGridCellInfo(value.Cell) : new DataGridCellInfo(); }
        }

        internal void OnCellLoaded(GridViewCellBase cell)
        {
            CellLoaded?.Invoke(this, new CellEventArgs(cell));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            var row = new GridViewRow();
            row.Loaded += (sender, e) => RowLoaded?.Invoke(this, new RowLoadedEventArgs(row));
            row.Unloaded += (sender, e) => RowUnloaded?.Invoke(this, new RowUnloadedEventArgs(row));
            return row;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItemsTarget != null)
            {
                SelectedItemsTarget.Clear();
                foreach (var item in SelectedItems)
                {
                    SelectedItemsTarget.Add(item);
                }
            }

            SelectionChanged?.Invoke(this, new SelectionChangeEventArgs(e.AddedItems));
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            var args = new GridViewCurrentCellChangedEventArgs(currentCell, CurrentCell);
            currentCell = args.NewCell;
            CurrentCellChanged?.Invoke(this, args);
        }

        private void MoveCurrentCell(ICommand move)
        {
            var info = base.CurrentCell;
            if (!info.IsValid)
            {
                return;
            }

            var row = Items.IndexOf(info.Item);
            var column = info.Column.DisplayIndex;
            if (move == RadGridViewCommands.MoveDown) row++;
            if (move == RadGridViewCommands.MoveUp) row--;
            if (move == RadGridViewCommands.MoveLeft) column--;
            if (move == RadGridViewCommands.MoveRight) column++;
            if (move == RadGridViewCommands.MoveTop) row = 0;
            if (move == RadGridViewCommands.MoveBottom) row = Items.Count - 1;

            row = Math.Max(0, Math.Min(Items.Count - 1, row));
            column = Math.Max(0, Math.Min(Columns.Count - 1, column));
            ScrollIntoView(Items[row]);
            base.CurrentCell = new DataGridCellInfo(Items[row], ColumnFromDisplayIndex(column));
        }
    }

    /// <summary>
    /// The grid's keyboard commands. Executed as ICommand (Execute(null)), they act on the grid that holds the focused element.
    /// </summary>
    public static class RadGridViewCommands
    {
        public static ICommand MoveDown { get; } = new RoutedUICommand("Move Down", "MoveDown", typeof(RadGridViewCommands));

        public static ICommand MoveUp { get; } = new RoutedUICommand("Move Up", "MoveUp", typeof(RadGridViewCommands));

        public static ICommand MoveLeft { get; } = new RoutedUICommand("Move Left", "MoveLeft", typeof(RadGridViewCommands));

        public static ICommand MoveRight { get; } = new RoutedUICommand("Move Right", "MoveRight", typeof(RadGridViewCommands));

        public static ICommand MoveTop { get; } = new RoutedUICommand("Move Top", "MoveTop", typeof(RadGridViewCommands));

        public static ICommand MoveBottom { get; } = new RoutedUICommand("Move Bottom", "MoveBottom", typeof(RadGridViewCommands));

        public static ICommand SelectCurrentUnit { get; } = new RoutedUICommand("Select Current Unit", "SelectCurrentUnit", typeof(RadGridViewCommands));

        public static ICommand BeginEdit { get; } = new RoutedUICommand("Begin Edit", "BeginEdit", typeof(RadGridViewCommands));
    }

    /// <summary>
    /// Carries only the added items, whereas Telerik's SelectionChangeEventArgs also gives the
    /// removed items.
    /// </summary>
    public class SelectionChangeEventArgs : EventArgs
    {
        public SelectionChangeEventArgs(IList addedItems)
        {
            AddedItems = addedItems;
        }

        public IList AddedItems { get; }

        /// <summary>
        /// Nothing in this stub reads Handled, because SelectionChanged here is a plain CLR event;
        /// in Telerik's grid it is routed, and setting Handled stops the routing.
        /// </summary>
        public bool Handled { get; set; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewRowItem : DataGridRow
    {
        private static readonly ControlTemplate RowTemplate = CreateRowTemplate();

        public GridViewRowItem()
        {
            Template = RowTemplate;
        }

        /// <summary>Whether the row shows the grid's current item.</summary>
        public bool IsCurrent
        {
            get
            {
                var grid = this.ParentOfType<RadGridView>();
                return grid != null && Equals(grid.CurrentItem, Item);
            }
        }

        /// <summary>The row's cells, in the order of the grid's columns.</summary>
        public IList<GridViewCellBase> Cells
        {
            get { return this.ChildrenOfType<GridViewCellBase>().ToList(); }
        }

        /// <summary>DataGrid's row template, less the row header and details, with a cells presenter that makes GridViewCells.</summary>
        private static ControlTemplate CreateRowTemplate()
        {
            var cellsPresenter = new FrameworkElementFactory(typeof(GridViewCellsPresenter));
            cellsPresenter.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DataGridCellsPanel))));
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.AppendChild(cellsPresenter);
            return new ControlTemplate(typeof(GridViewRowItem)) { VisualTree = border };
        }
    }

    public class GridViewRow : GridViewRowItem
    {
    }

    public class GridViewCellBase : DataGridCell
    {
        public GridViewCellBase()
        {
            Loaded += (sender, e) => this.ParentOfType<RadGridView>()?.OnCellLoaded(this);
        }
    }

    public class GridViewCell : GridViewCellBase
    {
        public GridViewRowItem ParentRow
        {
            get { return this.ParentOfType<GridViewRowItem>(); }
        }
    }

    public class GridViewCellsPresenter : DataGridCellsPresenter
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewCell();
        }
    }

    public class GridViewCellInfo
    {
        public GridViewCellInfo(GridViewCell cell)
        {
            Cell = cell;
        }

        /// <summary>
        /// Telerik's GridViewCellInfo exposes public Item and Column. This one only holds the shown
        /// cell, internally, and the cell is null when no current cell is shown.
        /// </summary>
        internal GridViewCell Cell { get; }
    }

    public class RowLoadedEventArgs : EventArgs
    {
        public RowLoadedEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; }

        /// <summary>The item that the row shows.</summary>
        public object DataElement
        {
            get { return Row.Item; }
        }
    }

    public class RowUnloadedEventArgs : EventArgs
    {
        public RowUnloadedEventArgs(GridViewRowItem row)
        {
            Row = row;
        }

        public GridViewRowItem Row { get; }
    }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(GridViewCellBase cell)
        {
            Cell = cell;
        }

        public GridViewCellBase Cell { get; }
    }

    public class GridViewCurrentCellChangedEventArgs : EventArgs
    {
        public GridViewCurrentCellChangedEventArgs(GridViewCell oldCell, GridViewCell newCell)
        {
            OldCell = oldCell;
            NewCell = newCell;
        }

        public GridViewCell OldCell { get; }

        public GridViewCell NewCell { get; }

        public bool Handled { get; set; }
    }
}
