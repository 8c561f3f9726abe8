/*
 * Adds keyboard-driven data entry on top of a Telerik RadGridView of inventory counts. Arrow, Tab,
 * Enter and page keys go through HandleMove, which runs a grid navigation command and skips
 * disabled or read-only cells, then queues selection and edit mode. Focus is then pushed into the
 * editor inside the new current cell, either directly or through a one-shot GotFocus handler that
 * moves with the current cell. The quantity text box accepts only digits, a single minus and a
 * single dot, rejects pastes that do not parse as a float, and selects its whole text when focused
 * or clicked.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Text.RegularExpressions;

namespace MELDADEX.Store.PhysicalInventoryWpfDemo.Views
{
	/// <summary>
	/// Interaction logic for PhysicalInventoryCountView.xaml
	/// </summary>
    public partial class PhysicalInventoryCountView : UserControl
    {
        /// <summary>
        /// Matches one or more digits optionally followed by a dot and at most two decimals, e.g.
        /// "12" or "3.25" but not "3.256" or "-1".
        /// </summary>
        private static readonly Regex decimalValidationRegex = new Regex(@"^[0-9]\d*(\.\d{0,2})?$");

        public PhysicalInventoryCountView()
        {
            InitializeComponent();
        }

        private void PhysicalInventoryCountDataGrid_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            if (e.Row.IsCurrent)
            {
                // The current row's quantity editor (column index 5, see SetFocusOnEditorControl)
                // receives focus as soon as the row is realized.
                this.SetFocusOnEditorControl(e.Row, typeof(TextBox));
            }

            // The automation id is the item's position in the grid's Items, so it follows the data
            // order rather than the visual container.
            AutomationProperties.SetAutomationId(e.Row, this.PhysicalInventoryCountDataGrid.Items.IndexOf(e.Row.Item).ToString());
        }

        private void PhysicalInventoryCountDataGrid_CellLoaded(object sender, CellEventArgs e)
        {
            AutomationProperties.SetAutomationId(e.Cell, e.Cell.TabIndex.ToString());
        }

        private void PhysicalInventoryCountDataGrid_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // Only a selection that added an item and leaves a current cell in a row triggers the
            // re-selection.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                if (this.PhysicalInventoryCountDataGrid.CurrentCell != null && this.PhysicalInventoryCountDataGrid.CurrentCell.ParentRow != null)
                {
                    // This is a workaround. Changing the selected item resets the current cell.
                    // The business logic has richer information, but requires the current item to be set.
                    this.HandleMove(RadGridViewCommands.SelectCurrentUnit);
                    e.Handled = true;
                }
            }
        }

        private void PhysicalInventoryCountDataGrid_CurrentCellChanged(object sender, GridViewCurrentCellChangedEventArgs e)
        {
            if (e.NewCell != null)
            {
                var textBoxFound = e.NewCell.FindChildByType<TextBox>();
                var datePickerFound = e.NewCell.FindChildByType<RadDateTimePicker>();
                // A cell with no text box or date picker cannot be edited, so focus is redirected
                // to the row's quantity text box and the row item is selected.
                if (textBoxFound == null && datePickerFound == null)
                {
                    this.SetFocusOnEditorControl(e.NewCell.ParentRow, typeof(TextBox));
                    this.PhysicalInventoryCountDataGrid.SelectedItem = e.NewCell.ParentRow.Item;
                }
            }

            if (e.OldCell != null)
            {
                e.OldCell.GotFocus -= this.OnCurrentCellGotFocus;
            }

            if (e.NewCell != null)
            {
                // Unsubscribing first keeps the handler attached at most once when the same cell
                // becomes current again.
                e.NewCell.GotFocus -= this.OnCurrentCellGotFocus;
                e.NewCell.GotFocus += this.OnCurrentCellGotFocus;
            }

            e.Handled = true;
        }

        private void OnQuantityCountedPasting(object sender, DataObjectPastingEventArgs e)
        {
            // The paste is cancelled unless it is text that float.TryParse accepts, so "12.5"
            // pastes but "abc" or an image is blocked.
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                var text = (string)e.DataObject.GetData(typeof(string));
                float result;
                if (!float.TryParse(text, out result))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var tb = sender as TextBox;
            var text = tb.Text;
            if (tb.SelectedText.Length > text.Length)
            {
                text = tb.SelectedText;
            }
            // The selected characters are removed before checking, so typing over a selected "-"
            // or "." may put that character back.
            if (!string.IsNullOrEmpty(tb.SelectedText))
            {
                text = text.Remove(tb.CaretIndex, tb.SelectedText.Length);
            }

            // Input is blocked unless it is a digit, a "-" while the remaining text has none, or a
            // "." while it has none; "1.2" plus "." is rejected, while "12" plus "." is accepted.
            if ((e.Text != "-" || text.Any(x => x == '-')) && (e.Text != "." || text.Any(x => x == '.')) && !Char.IsDigit(e.Text[0]))
            {
                e.Handled = true;
            }
        }

        private void QuantityCounted_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = sender as TextBox;
            var dots = tb.Text.Where(x => x == '.').ToList();
            // With two dots the last one is removed, e.g. "1..5" becomes "1.5", and the caret goes
            // to the end.
            if (dots.Count > 1)
            {
                var caret = tb.Text.LastIndexOf(dots.Last());
                tb.Text = tb.Text.Remove(caret, 1);
                tb.CaretIndex = tb.Text.Length;
            }
        }

        private static bool IsTextAllowed(string text)
        {
            float result;
            return float.TryParse(text, out result);
        }

        private bool IsAllowed(TextBox tb, string text)
        {
            var isAllowed = true;

            if (tb != null)
            {
                var checkText = tb.Text;
                if (!string.IsNullOrEmpty(tb.SelectedText))
                {
                    // The prospective text is built as typing would produce it: the selection is
                    // cut at the caret and the new text is inserted there, and the result must
                    // parse as a float. A null text box is allowed.
                    checkText = checkText.Remove(tb.CaretIndex, tb.SelectedText.Length);
                }
                isAllowed = IsTextAllowed(checkText.Insert(tb.CaretIndex, text));
            }
            return isAllowed;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down || e.Key == Key.Up || e.Key == Key.Left || e.Key == Key.Right ||
                e.Key == Key.Next || e.Key == Key.Prior || e.Key == Key.Tab || e.Key == Key.Return ||
                e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift ||
                e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Down, PageDown, Tab and Enter with no modifier move down; Shift+Tab moves up
                // like Up and PageUp.
                if (e.Key == Key.Down || e.Key == Key.Next || e.Key == Key.Tab || e.Key == Key.Return)
                {
                    if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        this.HandleMove(RadGridViewCommands.MoveDown);
                        this.FocusEditTextBox();
                    }
                }

                if ((e.Key == Key.Up || e.Key == Key.Prior) && Keyboard.Modifiers == ModifierKeys.None ||
                    Keyboard.Modifiers == ModifierKeys.Shift && e.Key == Key.Tab)
                {
                    this.HandleMove(RadGridViewCommands.MoveUp);
                    this.FocusEditTextBox();
                }

                if (e.Key == Key.Left)
                {
                    this.HandleMove(RadGridViewCommands.MoveLeft);
                }

                if (e.Key == Key.Right)
                {
                    this.HandleMove(RadGridViewCommands.MoveRight);
                }

                // Ctrl+PageUp and Ctrl+PageDown jump to the first and last row.
                if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Prior)
                {
                    this.HandleMove(RadGridViewCommands.MoveTop);
                    this.FocusEditTextBox();
                }

                if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.Next)
                {
                    this.HandleMove(RadGridViewCommands.MoveBottom);
                    this.FocusEditTextBox();
                }

                // Every listed key is marked handled, so the grid's own navigation never runs for
                // them, including Ctrl+Tab, which moves nothing.
                e.Handled = true;
            }
        }

        private void SetFocusOnEditorControl(GridViewRowItem currentRow, Type controlType = null)
        {
            GridViewCellBase currentCell = null;
            Control control = null;

            // Cell indexes are fixed by column position: 5 holds the quantity text box, 6 the date
            // picker; any other type does nothing.
            if (controlType == typeof(TextBox))
            {
                currentCell = currentRow.Cells[5];
            }

            if (controlType == typeof(RadDateTimePicker))
            {
                currentCell = currentRow.Cells[6];
            }

            if (currentCell == null)
            {
                return;
            }

            if (controlType != null)
            {
                if (controlType == typeof(TextBox))
                {
                    control = currentCell.ChildrenOfType<TextBox>().FirstOrDefault();
                }

                if (controlType == typeof(RadDateTimePicker))
                {
                    control = currentCell.ChildrenOfType<RadDateTimePicker>().FirstOrDefault();
                }
            }

            if (control != null)
            {
                // The cell is focused before its editor, so the grid treats it as current when the
                // editor takes keyboard focus.
                currentCell.Focus();
                control.Focus();
            }
        }

		private void HandleMove(ICommand moveCommand)
		{
            var startCell = this.PhysicalInventoryCountDataGrid.CurrentCell;
			moveCommand.Execute(null);
            var endCell = this.PhysicalInventoryCountDataGrid.CurrentCell;
			// The command is repeated while it lands on a disabled or read-only cell. It stops
			// once a repeat leaves the current cell unchanged, as at the grid's edge.
			while (this.PhysicalInventoryCountDataGrid.CurrentCell != null &&
				(!this.PhysicalInventoryCountDataGrid.CurrentCell.IsEnabled || this.PhysicalInventoryCountDataGrid.CurrentCell.Column.IsReadOnly))
			{
                moveCommand.Execute(null);
                if (endCell == this.PhysicalInventoryCountDataGrid.CurrentCell)
                {
                    break;
                }
                endCell = this.PhysicalInventoryCountDataGrid.CurrentCell;
            }

			// If no editable cell was reached, the current cell goes back to the cell where the
			// move started.
			if (this.PhysicalInventoryCountDataGrid.CurrentCell == null ||
				!this.PhysicalInventoryCountDataGrid.CurrentCell.IsEnabled || this.PhysicalInventoryCountDataGrid.CurrentCell.Column.IsReadOnly)
			{
				this.PhysicalInventoryCountDataGrid.CurrentCellInfo = new GridViewCellInfo(startCell);
				startCell.Focus();
			}

			// Selection and BeginEdit are queued on the dispatcher, BeginEdit at Input priority,
			// so they act on the cell the move settled on.
			this.Dispatcher.BeginInvoke(new Action(() => RadGridViewCommands.SelectCurrentUnit.Execute(null)));
            this.Dispatcher.BeginInvoke(new Action(() => RadGridViewCommands.BeginEdit.Execute(null)), System.Windows.Threading.DispatcherPriority.Input);
        }

        private void OnCurrentCellGotFocus(object sender, RoutedEventArgs e)
        {
            if (this.PhysicalInventoryCountDataGrid.CurrentCell == null)
            {
                return;
            }

            // Focus is deferred to Input priority so it lands after the grid has finished its own
            // focus handling; the first Control in the cell gets focus with any text selected.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var controlFocus = (this.PhysicalInventoryCountDataGrid.CurrentCell)?.FindChildByType<Control>();
                if (controlFocus != null)
                {
                    var tb = controlFocus as TextBox;
                    if (tb != null)
                    {
                        tb.SelectAll();
                    }

                    controlFocus.Focus();
                    e.Handled = true;
                }
            }), System.Windows.Threading.DispatcherPriority.Input);

            // The handler removes itself, so it acts once per subscription made by
            // CurrentCellChanged or FocusEditTextBox.
            this.PhysicalInventoryCountDataGrid.CurrentCell.GotFocus -= this.OnCurrentCellGotFocus;
        }

        private void FocusEditTextBox()
		{
			this.Dispatcher.BeginInvoke(new Action(() =>
			{
				if (this.PhysicalInventoryCountDataGrid.CurrentCell == null)
				{
					return;
				}

				var control = (this.PhysicalInventoryCountDataGrid.CurrentCell)?.FindChildByType<Control>();
				// If the editor is not yet created or loaded, focusing is handed to the one-shot
				// GotFocus handler on the current cell.
				if (control != null && control.IsLoaded)
				{
					control.Focus();
				}
				else
				{
					this.PhysicalInventoryCountDataGrid.CurrentCell.GotFocus -= this.OnCurrentCellGotFocus;
					this.PhysicalInventoryCountDataGrid.CurrentCell.GotFocus += this.OnCurrentCellGotFocus;
				}
			}));
		}

        private void OnQuantityCountedGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The exact type check excludes TextBox subclasses.
            if (e.NewFocus != null && e.NewFocus.GetType() == typeof(TextBox))
            {
                (e.NewFocus as TextBox).SelectAll();
            }

            e.Handled = true;
        }

        private void OnQuantityCountedGotMouseCapture(object sender, MouseEventArgs e)
        {
            // Selecting all on mouse capture lets a click replace the whole count rather than
            // place a caret.
            if (sender != null && sender.GetType() == typeof(TextBox))
            {
                (sender as TextBox).SelectAll();
            }

            e.Handled = true;
        }

        private void OnRadControlGotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                var control = sender as Control;
                if (sender.GetType() == typeof(TextBox))
                {
                    (sender as TextBox).SelectAll();
                }

                // Focusing an editor directly, e.g. by mouse, makes its row the selected item and
                // its cell the current cell, keeping the grid in step with keyboard focus.
                var row = control.ParentOfType<GridViewRow>();
                if (this.PhysicalInventoryCountDataGrid.SelectedItem != row.Item)
                {
                    this.PhysicalInventoryCountDataGrid.SelectedItem = row.Item;
                }

                var cell = control.ParentOfType<GridViewCell>();
                if (this.PhysicalInventoryCountDataGrid.CurrentCell != cell)
                {
                    cell.Focus();
                }

                e.Handled = true;
            }
        }
    }
}
