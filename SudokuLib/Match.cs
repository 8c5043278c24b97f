/*
 * Pairs a list of board positions with a list of pencil-mark digits, both starting out empty.
 */
using System.Collections.Generic;

namespace SudokuLib
{
    public class Match
    {
        public List<SudokuSquarePos> Positions { get; set; }
        public List<int> Marks { get; set; }

        public Match()
        {
            Positions = new List<SudokuSquarePos>();
            Marks = new List<int>();
        }
    }
}
