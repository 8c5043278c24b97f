/*
 * Pairs a grid position with the tip text and background brush for highlighting.
 */
using System.Windows.Media;
using SudokuLib;

namespace Sudoku2
{
    public class HighlightTip
    {
        public SudokuSquarePos Position { get; set; }
        public string Tip { get; set; }
        public Brush BrushColor;
    }
}
