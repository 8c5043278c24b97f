/*
 * Presents a nine-by-nine board of SudokuSquare controls declared in markup and links them to a
 * SudokuLib grid. The constructor subscribes to every square's events and re-raises them through
 * this control's ValueChanged and DisplayToolTip. BindSquares gives each control its matching data
 * square, and Update then redraws all of them from that data. MarkErrors, ClearHighlights and
 * HighlightSquares change only colours and tips, never the data.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SudokuLib;

namespace Sudoku2
{
    public partial class SudokuGrid : UserControl
    {
        #region DependancyProperties
        /// <summary>
        /// Backing store for GridData; assigning the property does not rebind the squares by
        /// itself, so BindSquares has to be called afterwards.
        /// </summary>
        private static DependencyProperty GridDataProperty = DependencyProperty.Register("GridData", typeof(SudokuLib.SudokuGrid), typeof(SudokuGrid));

        #endregion

        #region Properties
        public SudokuLib.SudokuGrid GridData
        {
            get { return (SudokuLib.SudokuGrid)GetValue(GridDataProperty); }
            set
            {
                SetValue(GridDataProperty, value);
            }
        }
        #endregion

        public SudokuGrid()
        {
            InitializeComponent();
            for (short column = 1; column <= 9; column++)
            {
                for (short row = 1; row <= 9; row++)
                {
                    SudokuSquare square = GetSquare(column, row);
                    square.ValueChanged += OnValueChanged;
                    square.DisplayToolTip += Square_DisplayToolTip;
                }
            }
            // BindSquares returns early while GridData is null, so the squares stay unbound here
            // until a grid is set and BindSquares runs again.
            BindSquares();
        }

        #region PublicMethods
        public void Update()
        {
            for (short column = 1; column <= 9; column++)
            {
                for (short row = 1; row <= 9; row++)
                {
                    SudokuSquare square = GetSquare(column, row);
                    square.Update();
                }
            }
        }

        public void BindSquares()
        {
            if (GridData == null) return;
            for (short column = 1; column <= 9; column++)
            {
                for (short row = 1; row <= 9; row++)
                {
                    SudokuSquare square = GetSquare(column, row);
                    // The data grid is addressed with the same column, row order and 1-to-9 range
                    // as the controls.
                    SudokuLib.SudokuSquare data = GridData.GetSquare(column, row);
                    square.SquareData = data;
                }
            }
        }

        #endregion

        #region Private Methods
        private void OnValueChanged(object sender, int newValue)
        {
            if (ValueChanged != null)
                ValueChanged(sender, newValue);
        }

        /// <summary>
        /// Builds the markup name row first, so column 3, row 5 gives R5C3; FindName returns null
        /// for a name with no element.
        /// </summary>
        private SudokuSquare GetSquare(int column, int row)
        {
            string squareName = String.Format("R{0}C{1}", row, column);
            return (SudokuSquare)this.FindName(squareName);
        }


        public void MarkErrors(List<SudokuSquarePos> errors)
        {
            foreach (SudokuSquarePos pos in errors)
            {
                SudokuSquare square = GetSquare(pos.Column, pos.Row);
                // Turns the digit red; the next Update recolours it black or blue from the data,
                // which removes the mark.
                square.FlagError(true, false);
            }
        }

        public void ClearHighlights()
        {
            for (short column = 1; column <= 9; column++)
            {
                for (short row = 1; row <= 9; row++)
                {
                    SudokuSquare square = GetSquare(column, row);
                    // A transparent brush and an empty tip reset every square, so a later
                    // HighlightSquares call shows only its own set.
                    square.Highlight(Brushes.Transparent, string.Empty);
                }
            }
        }

        public void HighlightSquares(List<HighlightTip> squares)
        {
            foreach (HighlightTip highlight in squares)
            {
                SudokuSquare square = GetSquare(highlight.Position.Column, highlight.Position.Row);
                // Stores the tip, which the square reports when one of its selector digits is
                // hovered.
                square.Highlight(highlight.BrushColor, highlight.Tip);
            }
        }

        private void Square_DisplayToolTip(object sender, string toolTip)
        {
            // The sender passed on is the square, not this grid.
            if (DisplayToolTip != null)
                DisplayToolTip(sender, toolTip);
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
