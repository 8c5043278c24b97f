/*
 * Draws one Sudoku cell from its SquareData and lets the player edit it through nine selector
 * digits that appear on hover. A left click sets or clears the value and a right click toggles a
 * pencil mark. Both write straight into SquareData and redraw, and ValueChanged is raised only
 * when the value moved. Highlight stores a background brush and a tip, and the tip is reported
 * through DisplayToolTip whenever a selector is hovered.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Sudoku2
{
    public partial class SudokuSquare : UserControl
    {
        /// <summary>
        /// Tip passed on when a selector is hovered; null until Highlight or a left click assigns
        /// it.
        /// </summary>
        private string _toolTip;

        public SudokuSquare()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Assigned by the owning grid; while it is null, Update draws nothing and selector clicks
        /// are ignored.
        /// </summary>
        public SudokuLib.SudokuSquare SquareData { get; set; }

        #region PublicMethods
        public void Update()
        {
            if (SquareData == null) return;

            // Zero means an empty cell and shows no text; given digits are black and player digits
            // blue.
            CurrentNumber.Text = SquareData.CurrentValue > 0 ? SquareData.CurrentValue.ToString() : string.Empty;
            CurrentNumber.Foreground = SquareData.Given ? Brushes.Black : Brushes.Blue;

            for (short i = 1; i <= 9; i++)
            {
                TextBlock block = (TextBlock)FindName(string.Format("Pencil{0}",i));
                // Pencil marks show only in an empty cell: with value 7 and 3 pencilled, Pencil3
                // stays hidden until the value returns to 0.
                block.Visibility = SquareData.IsPencilled(i) && SquareData.CurrentValue == 0 ? Visibility.Visible : Visibility.Hidden;
            }

        }

        public void FlagError(bool error, bool fade)
        {
            // True paints the digit red and false sets it to blue; Update later restores black for
            // given squares.
            CurrentNumber.Foreground = error ? Brushes.Red : Brushes.Blue;
        }
        #endregion

        #region Event Handlers
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            ShowCursor(Visibility.Visible);
            // Given squares show the hover corners but never the selectors, so their digits cannot
            // be edited.
            if (SquareData != null && !SquareData.Given)
                ShowSelectors(Visibility.Visible);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            ShowCursor(Visibility.Hidden);
            ShowSelectors(Visibility.Hidden);
        }

        private void ShowCursor(Visibility visible)
        {
            HighlightTL.Visibility = visible;
            HighlightBL.Visibility = visible;
            HighlightTR.Visibility = visible;
            HighlightBR.Visibility = visible;
        }

        private void ShowSelectors(Visibility visible)
        {
            for (int i = 1; i <= 9; i++)
            {
                TextBlock block = (TextBlock)FindName(string.Format("Selector{0}", i));
                block.Visibility = visible;
            }

        }

        private void Selector_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBlock block = (TextBlock)sender;
            block.Foreground = Brushes.Red;
            block.FontWeight = FontWeights.Bold;
            // Reports the tip stored by Highlight for this square, whichever digit is hovered.
            OnShowTooltip(_toolTip);
        }

       

        private void Selector_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBlock block = (TextBlock)sender;
            block.Foreground = Brushes.Gray;
            block.FontWeight = FontWeights.Normal;
        }

        private void Selector_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock block = (TextBlock)sender;
            if (SquareData == null)
                return;

            // Parsing the selector's text gives the digit the click applies to.
            int value = int.Parse(block.Text);
            int oldValue = SquareData.CurrentValue;

            // Other buttons, such as the middle one, change nothing but still redraw below.
            if (e.ChangedButton == MouseButton.Right)
            {
                //Pencil
                SquareData.Pencil(value, !SquareData.IsPencilled(value));
                _canvas.Background = Brushes.Transparent;   //clear highlight on pencil
            }
            else if (e.ChangedButton == MouseButton.Left)
            {
                // Compares the selector text with the current value's text: with 4 set, clicking 4
                // stores 0 and clicking 6 stores 6.
                SquareData.CurrentValue = block.Text == SquareData.CurrentValue.ToString() ? 0 : value;

                // A new entry drops any error colour, highlight and tip left from an earlier
                // check.
                FlagError(false, false);
                _canvas.Background = Brushes.Transparent;
                _toolTip = string.Empty;
            }
            // Redraws before the event so the digit colour and the pencil marks reflect the
            // changed data and a handler's error mark is not painted over.
            Update();

            // Clicking the current digit clears the cell, so the event fires with 0; the event
            // is not raised when the value stays the same, as on a pencil mark.
            if (oldValue != SquareData.CurrentValue)  //if value has changed, raise event
                OnValueChanged(SquareData.CurrentValue);
        }

        private void OnValueChanged(int newValue)
        {
            // The sender is this square, and SudokuGrid re-raises the event unchanged to its own
            // listeners.
            if (ValueChanged != null)
                ValueChanged(this, newValue);
        }

        private void OnShowTooltip(string tip)
        {
            if (DisplayToolTip != null)
                DisplayToolTip(this, tip);
        }

        public void Highlight(Brush brush, string tip)
        {
            // ClearHighlights removes a highlight by passing a transparent brush and an empty tip.
            _canvas.Background = brush;
            _toolTip = tip;
        }



        #endregion

        #region Events
        public event ValueChangeHandler ValueChanged;
        public delegate void ValueChangeHandler(object sender, int newValue);

        public event ToolTipHandler DisplayToolTip;
        public delegate void ToolTipHandler(object sender, string toolTip);
        #endregion

    }
}
