/*
 * Stores a 1-based row and column and derives the flat index, the name and the box number.
 */
using System;

namespace SudokuLib
{
	public class SudokuSquarePos
	{
		public int Column { get; set; }
		public int Row { get; set; }

		public int Index { get { return (Row - 1) * 9 + Column - 1; } }

		public string Name { get { return string.Format("R{0}C{1}", Row, Column); } }

		public int Box
		{
			get
			{
				// Row 5, column 8 gives 3 + 2 + 1 = box 6; boxes count 1 to 9 across, then down.
				int nBoxCol = ((Column - 1) / 3) % 3;
				int nBoxRow = (((Row - 1) / 3) % 3) * 3;

				return nBoxRow + nBoxCol + 1;
			}
		}

		public SudokuSquarePos(int column, int row)
		{
			Column = column;
			Row = row;
		}
	}
}
