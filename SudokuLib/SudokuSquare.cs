/*
 * Holds one grid cell: its solution digit, the digit currently entered, whether that entry was
 * given, and nine pencil-mark flags for digits 1 to 9. The constructor checks that digits are 0 to
 * 9 and fills a missing solution from the given digit.
 */
using System;
using System.Collections.Generic;

namespace SudokuLib
{
	public class SudokuSquare
	{
		bool[] _pencilled;

		public bool Given { get; set; }
		public int SolutionValue { get; set; }
		public int CurrentValue { get; set; }

		public SudokuSquarePos Position { get; private set; }

		public SudokuGrid Grid { get; private set; }

		public SudokuSquare(int nSolution, int nGiven, int column, int row, SudokuGrid grid)
		{
			if (nSolution < 0 || nSolution > 9 || nGiven < 0 || nGiven > 9)
			{
				throw new Exception(string.Format("SudokuSquare(): Solution or given out of range: solution:{0} given{1}",
					nSolution, nGiven));
			}

			// Zero means unknown, so only two nonzero digits must agree; solution 5 with given 7
			// throws.
			if (nSolution != 0 && nGiven != 0 && nSolution != nGiven)
			{
				throw new Exception(string.Format("SudokuSquare(): Solution and Given do not match: solution:{0} given{1}",
					nSolution, nGiven));
			}

			if (nSolution == 0 && nGiven != 0)
			{
				nSolution = nGiven;
			}

			_pencilled = new bool[9];

			SolutionValue = nSolution;
			CurrentValue = nGiven;
			Given = nGiven > 0;

			Position = new SudokuSquarePos(column, row);
			Grid = grid;
		}

		public bool IsPencilled(int nVal)
		{
			// Digit 1 uses slot 0, and a filled cell reports no marks even while its flags stay
			// set.
			return _pencilled[nVal - 1] && CurrentValue == 0;
		}

		public void Pencil(int nVal, bool bPencil)
		{
			if (nVal < 1 || nVal > 9)
			{
				throw new Exception(string.Format("Pencil(): Pencil value out of range: {0}", nVal));
			}

			_pencilled[nVal - 1] = bPencil;
		}

		/// <summary>
		/// Reads the raw flags, so it still returns marks after the cell is filled.
		/// </summary>
		public List<int> GetPencilMarks()
		{
			var list = new List<int>();

			for (int i = 0; i < 9; i++)
			{
				if (_pencilled[i])
					list.Add(i + 1);
			}

			return list;
		}
	}
}
