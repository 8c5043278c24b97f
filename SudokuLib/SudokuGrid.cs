/*
 * Holds an 81-square Sudoku board and provides XML save and load, reset and solution checks,
 * pencil-mark filling and searches for solving candidates. Squares are stored row by row, and each
 * square carries its own column, row and box. Lookups either compute an index with GetIndex or
 * scan squares by Position through GetRow, GetColumn and GetBox. The Find methods read pencil
 * marks, so FillPencilMarks, which derives marks from the digits placed in each square's row,
 * column and box, must run first for their results to reflect the board. Those finders walk the 27
 * groups from GetGroups and return Match objects listing positions and digits without altering any
 * square.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.IO;

namespace SudokuLib
{
    /// <summary>
    /// The Sudoku puzzle structure.
    /// </summary>
    public class SudokuGrid
    {
        #region Constants
        private const int GridSize = 3;
        private const int RowSize = 9;
        private const int ColSize = 9;
        private const int SecSize = 9;
        private const int SecCount = 9;
        private const int SecGroupSize = 27;
        private const int NumPoss = 9;
        /// <summary>
        /// BoardSize is the 9 × 9 board; squares are kept row by row, so index = (row − 1) × 9 +
        /// column − 1.
        /// </summary>
        private const int BoardSize = 81;
        /// <summary>
        /// PossSize equals BoardSize × NumPoss, 81 × 9 = 729, and sets the length of
        /// _possibilities.
        /// </summary>
        private const int PossSize = 729;
        #endregion

        #region Members
        /// <summary>
        /// One Random per grid, shared by every ShuffleArray call so repeated shuffles draw from
        /// one sequence.
        /// </summary>
        private Random _rand;

        /// <summary>
        /// Filled with 729 zeros by the constructor and zeroed again by Reset.
        /// </summary>
        private List<int> _possibilities;
        /// <summary>
        /// Starts as 0–80 and is permuted in place by ShuffleArray.
        /// </summary>
        private List<int> _randomBoardArray;
        /// <summary>
        /// Starts as 0–8 and is permuted together with _randomBoardArray whenever Generate runs.
        /// </summary>
        private List<int> _randomPossibilityArray;
        #endregion

        #region Structures

        /// <summary>
        /// One entry of _solveHistory, tagging a value and board position with a round number and
        /// the kind of step from LogType.
        /// </summary>
        private class LogItem
        {
            public enum LogType
            {
                Given,
                Single,
                HiddenSingleRow,
                HiddenSingleColumn,
                HiddenSingleSection,
                Guess,
                Rollback,
                NakedPairRow,
                NakedPairColumn,
                NakedPairSection,
                PointingPairTripleRow,
                PointingPairTripleColumn,
                RowBox,
                ColumnBox,
                HiddenPairRow,
                HiddenPairColumn,
                HiddenPairSection
            }
            public int Round { get; set; }
            public LogType Type { get; set; }
            public int Value { get; set; }
            public int Position { get; set; }
        }
        #endregion

        #region History
        /// <summary>
        /// Emptied by Reset at the same time as _possibilities.
        /// </summary>
        private List<LogItem> _solveHistory;
        #endregion

        #region Definition
        /// <summary>
        /// Define the Sudoku puzzle grid
        /// </summary>
        public SudokuSquare[] Squares { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Counted by Load(XElement) as the number of squares flagged given; Clear and Load(int[],
        /// int[]) leave it unchanged.
        /// </summary>
        public int StartSquares { get; set; }
        /// <summary>
        /// Set from the difficulty attribute on XML load, with Unknown used when the text doesn't
        /// parse, and written back out by Save under its enum name.
        /// </summary>
        public SudokuDifficulty Difficulty { get; set; }
        #endregion

        /// <summary>
        /// Create the grid.
        /// </summary>
        public SudokuGrid()
        {
            // The array must exist before Clear runs, because Clear fills every slot with a new
            // square.
            Squares = new SudokuSquare[BoardSize];
            Clear();

            _rand = new Random();

            _randomBoardArray = new List<int>();
            _randomPossibilityArray = new List<int>();
            _possibilities = new List<int>();
            _solveHistory = new List<LogItem>();

            // Identity sequences, 0–80 and 0–8, which Generate later permutes in place.
            for (int i = 0; i < BoardSize; i++)
            {
                _randomBoardArray.Add(i);
            }
            for (int i = 0; i < NumPoss; i++)
            {
                _randomPossibilityArray.Add(i);
            }
            for (int i = 0; i < PossSize; i++)
            {
                _possibilities.Add(0);
            }            
        }

        /// <summary>
        /// Clear the grid for a new puzzle to be created.
        /// </summary>
        public void Clear()
        {
            // Index i maps to column (i % 9) + 1 and row (i / 9) + 1. For example, i = 40 gives
            // column 5, row 5, which is the inverse of GetIndex.
            for (int i = 0; i < BoardSize; i++)
            {
                Squares[i] = new SudokuSquare(0, 0, (i % RowSize) + 1, (i / RowSize) + 1, this);
            }
            // Difficulty and StartSquares keep their previous values.
            Name = "Unnamed";
        }

        /// <summary>
        /// Reset the game squares, leaving the givens in tact
        /// </summary>
        public void Reset()
        {
            // Givens keep their values, while every square, given or not, has all nine pencil
            // marks switched off.
            for (int i = 0; i < BoardSize; i++)
            {
                if (!Squares[i].Given)
                {
                    Squares[i].CurrentValue = 0;
                }

                for (int j = 1; j <= NumPoss; j++)
                    Squares[i].Pencil(j, false);
            }
            // history and possibilities
            for (int i = 0; i < _possibilities.Count; i++)
                _possibilities[i] = 0;

            _solveHistory.Clear();
        }

        /// <summary>
        /// Show the selected squares values
        /// </summary>
        public void ShowSolution()
        {
            // Only non-given squares are overwritten with their SolutionValue; pencil marks are
            // left as they were.
            for (int i = 0; i < BoardSize; i++)
            {
                if (!Squares[i].Given)
                {
                    Squares[i].CurrentValue = Squares[i].SolutionValue;
                }
            }
        }

        /// <summary>
        /// Coordinates are 1-based and given column first. Anything outside 1–9 raises a plain
        /// Exception that names both values, instead of an array index error.
        /// </summary>
        public SudokuSquare GetSquare(int nColumn, int nRow)
        {
            if ((nColumn < 1) || (nColumn > 9) || (nRow < 1) || (nRow > 9))
            {
                throw new Exception(string.Format("GetSquare(): Row or column out of range: col:{0} row:{1}", nColumn, nRow));
            }
            return Squares[GetIndex(nColumn, nRow)];
        }

        public void SetSquare(int nColumn, int nRow, SudokuSquare square)
        {
            if ((nColumn < 1) || (nColumn > 9) || (nRow < 1) || (nRow > 9))
            {
                throw new Exception(string.Format("SetSquare(): Row or column out of range: col:{0} row:{1}", nColumn, nRow));
            }
            // Replaces the square object itself, so a reference held to the previous square no
            // longer points into the board.
            Squares[GetIndex(nColumn, nRow)] = square;
        }

        /// <summary>
        /// Load the sudoku grid from a solution array
        /// </summary>
        /// <param name="nSolutionData"></param>
        public void Load(int[] nSolutionData, int[] nGivenData)
        {
            // Both arrays are read in row-major order and must hold exactly 81 entries. Otherwise
            // the Exception is thrown before any square changes.
            if (nSolutionData.Length != BoardSize || nGivenData.Length != BoardSize)
            {
                throw new Exception("Load(): Data not appropriate length");
            }
            for (int i = 0; i < BoardSize; i++)
            {
                // Each slot gets a new square built from the two arrays at the same index; Name,
                // Difficulty and StartSquares are not touched.
                Squares[i] = new SudokuSquare(nSolutionData[i], nGivenData[i], (i % RowSize) + 1, (i / RowSize) + 1, this);
            }
        }

        /// <summary>
        /// Sets the squares given flag based on whether the value is greater than 0
        /// </summary>
        public void SetGivenFromMarked()
        {
            foreach (var sqr in Squares)
            {
                // Squares holding a value become givens and squares at 0 or below lose the flag,
                // so the current entries become the puzzle's fixed digits.
                sqr.Given = sqr.CurrentValue > 0;
            }
        }

        /// <summary>
        /// Save the file to disk.
        /// </summary>
        /// <param name="sFilename"></param>
        public void Save(string sFilename)
        {
            // The document is built as text and then parsed, so malformed markup fails in
            // XDocument.Parse before anything is written to disk.
            StringBuilder sb = new StringBuilder();
            // Load(string) accepts only a root named sudoku carrying this exact version string.
            sb.Append("<sudoku version='0.2'>");
            // Name is escaped so that quotes, ampersands or angle brackets in it can't break the
            // attribute. Difficulty is written as its enum name, which Load(XElement) parses back
            // with Enum.Parse.
            sb.AppendFormat("<grid difficulty='{0}' name='{1}'>",Difficulty, System.Security.SecurityElement.Escape(Name));
            foreach (var sqr in Squares)
            {
                // Given is formatted as True or False, which Convert.ToBoolean reads back on load.
                sb.AppendFormat("<square column='{0}' row='{1}' solution='{2}' value='{3}' given='{4}'>",
                    sqr.Position.Column, sqr.Position.Row,
                    sqr.SolutionValue, sqr.CurrentValue, sqr.Given);
                sb.Append("<pencil>");
                for (int i = 1; i <= NumPoss; i++)
                {
                    // All nine marks are written for every square, set or not, so a load restores
                    // both the on and the off states.
                    sb.AppendFormat("<mark value='{0}'>{1}</mark>", i, sqr.IsPencilled(i));
                }
                sb.Append("</pencil>");
                sb.Append("</square>");
            }
            sb.Append("</grid>");
            sb.Append("</sudoku>");
            XDocument xmlDoc = XDocument.Parse(sb.ToString());
            xmlDoc.Save(sFilename);
        }

        /// <summary>
        /// Load the grid from the xml element provided.
        /// </summary>
        /// <param name="grid"></param>
        public void Load(XElement oGrid)
        {
            // Squares are placed by their column and row attributes, so element order doesn't
            // matter. Positions with no square element keep whatever square object they already
            // held.
            var sqrs = oGrid.Elements("square");

            StartSquares = 0;

            // A missing difficulty attribute leaves Difficulty as it was; a value Enum.Parse
            // rejects becomes Unknown.
            if (oGrid.Attribute("difficulty") != null)
            {
                try
                {
                    this.Difficulty = (SudokuDifficulty)Enum.Parse(typeof(SudokuDifficulty), oGrid.Attribute("difficulty").Value);
                }
                catch
                {
                    this.Difficulty = SudokuDifficulty.Unknown;
                }
            }

            foreach (var sqr in sqrs)
            {
                // Each attribute must be present, or reading .Value throws, and must be numeric,
                // or Convert.ToInt32 throws. A column or row outside 1–9 later makes SetSquare
                // throw.
                int nColumn = Convert.ToInt32(sqr.Attribute("column").Value);
                int nRow = Convert.ToInt32(sqr.Attribute("row").Value);
                int nSolutionValue = Convert.ToInt32(sqr.Attribute("solution").Value);
                int nValue = Convert.ToInt32(sqr.Attribute("value").Value);
                SudokuSquare oSquare;
                // Givens pass the stored value to the constructor and add one to StartSquares.
                // Other squares are built with 0 in that argument and receive the stored value
                // through CurrentValue afterwards.
                if (Convert.ToBoolean(sqr.Attribute("given").Value))
                {
                    oSquare = new SudokuSquare(nSolutionValue, nValue, nColumn, nRow, this);
                    StartSquares = StartSquares + 1;
                }
                else
                {
                    oSquare = new SudokuSquare(nSolutionValue, 0, nColumn, nRow, this);
                    oSquare.CurrentValue = nValue;
                }
                // A square without a pencil element keeps the marks its constructor gave it.
                var pencils = sqr.Element("pencil");
                if (pencils != null)
                {
                    var marks = pencils.Elements("mark");
                    foreach (var mark in marks)
                    {
                        // The value attribute names the digit and the element text, True or False,
                        // switches that mark on or off.
                        short nPencil = Convert.ToInt16(mark.Attribute("value").Value);
                        bool bState = Convert.ToBoolean(mark.Value);
                        oSquare.Pencil(nPencil, bState);
                    }
                }
                // SetSquare replaces whatever square object occupied that column and row.
                this.SetSquare(nColumn, nRow, oSquare);
            }
            // The name attribute is read only after every square has been placed.
            Name = oGrid.Attribute("name").Value;

        }

        public void Load(string sFilename)
        {
            XDocument oDoc = null;
            // A missing file, a different root name or a different version string leaves the grid
            // untouched and raises nothing.
            if (File.Exists(sFilename))
            {
                // DTDs are refused and no external resources are resolved while the file is read.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var reader = XmlReader.Create(sFilename, settings))
                {
                    // The reader is disposed before the grid element is turned into squares.
                    oDoc = XDocument.Load(reader);
                }
                if (oDoc.Root.Name == "sudoku" && oDoc.Root.Attribute("version").Value == "0.2")
                {
                    // Only the first grid element under the root is loaded.
                    var grid = oDoc.Root.Element("grid");
                    Load(grid);
                }          
            }
        }

        /// <summary>
        /// Clear the grid and shuffle the arrays used for puzzle generation.
        /// </summary>
        public void Generate()
        {
            // Clear runs first, so the board is empty and named Unnamed before the index and digit
            // orders are shuffled.
            Clear();
            ShuffleRandomArrays();
        }

        /// <summary>
        /// Shuffle the arrays that are used to permute the sudoku grid solving
        /// method used for puzzle generation.
        /// </summary>
        private void ShuffleRandomArrays()
        {
            ShuffleArray(_randomBoardArray);
            ShuffleArray(_randomPossibilityArray);
        }

        /// <summary>
        /// Permute a supplied integer array.
        /// </summary>
        /// <param name="array"></param>
        private void ShuffleArray(List<int> array)
        {
            // Each position i is swapped with an index drawn from 1 to Count − 1, because
            // Next(maxIndex) returns 0 to maxIndex − 1. For the 9-entry digit list that range is
            // 1–8.
            int count = array.Count;
            for (int i = 0; i < count; i++)
            {
                int maxIndex = array.Count - 1;                
                int rnd = _rand.Next(maxIndex) + 1;
                int value = array[i];
                array[i] = array[rnd];
                array[rnd] = value;
            }
        }

        /// <summary>
        /// Retrieve a list of conflicting squares for the specified number
        /// </summary>
        /// <param name="number">this is the value to look for</param>
        /// <param name="checkSquare">this is the square to check constraints against</param>
        /// <returns></returns>
        public List<SudokuSquarePos> GetConflicts(int number, SudokuSquare checkSquare, bool bOnlyGiven)
        {
            // Collects squares in the checked square's row, column and box whose current value
            // equals number, including the checked square itself if it holds number.
            var result = new List<SudokuSquarePos>();
            var groups = new List<List<SudokuSquare>>();
            groups.Add(GetRow(checkSquare.Position.Row));
            groups.Add(GetColumn(checkSquare.Position.Column));
            groups.Add(GetBox(checkSquare.Position.Box));

            // The three groups overlap, so one square can be added more than once. A matching
            // square in both the row and the box of checkSquare appears twice, and checkSquare
            // itself, if it holds number, appears three times.
            foreach (var group in groups)
            {
                foreach (var square in group)
                {
                    if (square.CurrentValue == number)
                    {
                        // With bOnlyGiven true, digits the player entered are ignored and only
                        // fixed digits count as conflicts.
                        if (!bOnlyGiven || square.Given)
                        {
                            result.Add(square.Position);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fill this puzzles pencil marks for it's current state
        /// </summary>
        public void FillPencilMarks()
        {
            // Recomputes all nine digits for every empty square.
            FillPencilMarks(new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        }

        /// <summary>
        /// Fill this puzzles pencil marks for it's current state
        /// </summary>
        public void FillPencilMarks(List<int> marks)
        {
            foreach (var sqr in Squares)
            {
                // Only empty squares, with a value of 0 or less, are changed; filled squares keep
                // whatever marks they had.
                if (sqr.CurrentValue <= 0)
                {
                    foreach (var i in marks)
                    {
                        // A mark is set when no square in the row, column or box holds that digit,
                        // and cleared otherwise; digits not in marks are left alone. For example,
                        // with marks {3}, an empty square whose row already holds a 3 has mark 3
                        // switched off.
                        sqr.Pencil(i, GetConflicts(i, sqr, false).Count == 0);
                    }
                }
            }
        }

        /// <summary>
        /// Check for solution
        /// </summary>
        /// <returns></returns>
        public bool IsSolved()
        {
            // When any square has a SolutionValue of 0, the board is judged by the rules instead:
            // every row, column and box must hold each of 1–9 exactly once.
            if (Squares.Where(sqr => sqr.SolutionValue == 0).Select(sqr => 1).Count() > 0)
            {
                var groups = GetGroups();
                foreach (var group in groups)
                {
                    if (!IsValid(group))
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                // Otherwise every square's current value must equal its stored solution, so a
                // single empty square makes the check fail.
                foreach (var sqr in Squares)
                {
                    if (sqr.CurrentValue != sqr.SolutionValue)
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Find any incorrect squares
        /// </summary>
        /// <returns></returns>
        public List<SudokuSquarePos> FindErrors()
        {
            // Empty squares are listed too, since a current value of 0 differs from any non-zero
            // solution.
            return this.Squares.Where(sqr => sqr.CurrentValue != sqr.SolutionValue).Select(sqr => sqr.Position).ToList();
        }

        /// <summary>
        /// Find any squares withthe given pencil mark
        /// </summary>
        /// <param name="mark"></param>
        /// <returns></returns>
        public List<SudokuSquarePos> FindPencilMarks(int mark)
        {
            // Covers every square, filled or not, so marks left on filled squares are included.
            return this.Squares.Where(sqr => sqr.IsPencilled(mark)).Select(sqr => sqr.Position).ToList();
        }

        #region Singles Solutions
        /// <summary>
        /// Checks for a single candidate numbers within each square.
        /// </summary>
        public List<Match> FindNakedSingles()
        {
            // look for any squares with only 1 pencil mark
            return this.Squares.Where(sqr => sqr.CurrentValue == 0 && sqr.GetPencilMarks().Count == 1)
                .ToList().ConvertAll(x => new Match() { Positions = new List<SudokuSquarePos>() { x.Position }, Marks = new List<int>() { x.GetPencilMarks()[0] } });
        }

        /// <summary>
        /// Checks for a hidden single candidate within a row, column or section.
        /// </summary>
        public List<Match> FindHiddenSingles()
        {
            // Runs the per-group search over all 27 rows, columns and boxes, so one square can be
            // reported by each group it belongs to.
            var matchList = new List<Match>();

            foreach (var group in GetGroups())
            {
                matchList.AddRange(FindHiddenSingles(group));
            }
            return matchList.Distinct().ToList();
        }

        /// <summary>
        /// For each digit 1–9, the digit is a hidden single when exactly one empty square in the
        /// group carries its mark. For example, if mark 6 sits on only one square of a row, that
        /// square and 6 are reported.
        /// </summary>
        private List<Match> FindHiddenSingles(List<SudokuSquare> data)
        {
            var matchList = new List<Match>();

            for (int pencil = 1; pencil <= NumPoss; pencil++)
            {
                // Filled squares are excluded even when they still carry marks.
                var squaresWithPencil = data.Where(sqr => sqr.IsPencilled(pencil) && sqr.CurrentValue == 0).Select(sqr => sqr.Position).ToList();
                if (squaresWithPencil.Count == 1)
                {
                    var m = new Match();
                    m.Positions.Add(squaresWithPencil[0]);
                    m.Marks.Add(pencil);
                    matchList.Add(m);
                }
            }
            return matchList;
        }
        #endregion
        #region Doubles Solutions
        /// <summary>
        /// Results from all 27 groups are concatenated, so a pair that shares both a row and a box
        /// is reported once for each.
        /// </summary>
        public List<Match> FindNakedPairs()
        {
            var result = new List<Match>();
            foreach (var group in GetGroups())
            {
                result.AddRange(FindNakedPairs(group));
            }
            return result;
        }

        /// <summary>
        /// Check for a naked pair of candidate numbers, where there are only two candidates in
        /// 2 squares. This is done for Rows, Columns and Sections.
        /// </summary>
        /// <param name="data"></param>
        private List<Match> FindNakedPairs(List<SudokuSquare> data)
        {
            var results = new List<Match>();
            // Only squares with exactly two marks take part; the empty-square checks come in the
            // loops below.
            var pairs = data.Where(p => p.GetPencilMarks().Count == 2).ToList();
            for (int i = 0; i < pairs.Count; i++)
            {
                // A square that already holds a value is skipped even if it still carries two
                // marks.
                if (pairs[i].CurrentValue <= 0)
                {
                    // Starting j after i tries each unordered pair of squares once.
                    for (int j = i + 1; j < pairs.Count; j++)
                    {
                        if (pairs[j].CurrentValue <= 0)
                        {
                            // Marks are compared slot by slot, so both squares must list the same
                            // two digits in the same order. For example, {4,8} and {4,8} match and
                            // produce a Match with both positions and marks 4 and 8.
                            if (CheckPencilMarkMatch(pairs[i].GetPencilMarks(), pairs[j].GetPencilMarks()))
                            {
                                var m = new Match();
                                m.Positions.Add(pairs[i].Position);
                                m.Positions.Add(pairs[j].Position);
                                m.Marks.AddRange(pairs[i].GetPencilMarks());
                                results.Add(m);
                            }
                        }
                    }
                }
            }
            return results;
        }

        public List<Match> FindHiddenPairs()
        {
            var results = new List<Match>();
            // Every row, column and box is searched, and the results are concatenated without
            // removing repeats.
            foreach (var group in GetGroups())
            {
                results.AddRange(FindHiddenPairs(group));
            }
            return results;
        }

        /// <summary>
        /// Check for a hidden pair of candidate numbers within each row, column and section. Named
        /// hidden pair because linking problems exist in these sections between pairs
        /// </summary>
        public List<Match> FindHiddenPairs(List<SudokuSquare> data)
        {
            var results = new List<Match>();
            // Maps each digit 1–9 to the positions in this group that carry its mark.
            Dictionary<int, List<SudokuSquarePos>> squaresPerPencil = GetSquaresPerPencil(data);

            for (int pen1 = 1; pen1 <= NumPoss; pen1++)
            {
                // A hidden pair needs two digits that each sit on exactly two squares, and on the
                // same two squares. An example is marks 3 and 7 appearing only on squares A and B
                // of a row.
                if (squaresPerPencil[pen1].Count == 2)
                {
                    for (int pen2 = pen1 + 1; pen2 <= NumPoss; pen2++)
                    {
                        if (squaresPerPencil[pen2].Count == 2)
                        {
                            // counts match - check the positions
                            if (CheckPositionsMatch(squaresPerPencil[pen1], squaresPerPencil[pen2]))
                            {
                                // positions match - do we have relevant eliminations
                                bool noEliminations = true;

                                // The pair is reported only when one of its squares holds more
                                // than two marks, so there are other marks to remove; if both
                                // squares already carry just the pair, it is skipped.
                                foreach (var pos in squaresPerPencil[pen1])
                                {
                                    if (GetSquare(pos.Column, pos.Row).GetPencilMarks().Count > 2)
                                    {
                                        noEliminations = false;
                                    }
                                }

                                if (!noEliminations)
                                {
                                    var m = new Match();
                                    // Positions are taken from the first digit's list, which
                                    // CheckPositionsMatch has shown to hold the same squares as
                                    // the second's.
                                    m.Positions.AddRange(squaresPerPencil[pen1]);
                                    m.Marks.Add(pen1);
                                    m.Marks.Add(pen2);
                                    results.Add(m);
                                }
                            }
                        }
                    }
                }
            }
            return results;            
        }

        #endregion
        #region Triples Solutions
        /// <summary>
        /// Results from all 27 groups are concatenated without removing repeats.
        /// </summary>
        public List<Match> FindNakedTriples()
        {
            var result = new List<Match>();
            foreach (var group in GetGroups())
            {
                result.AddRange(FindNakedTriples(group));
            }
            return result;
        }

        /// <summary>
        /// Check for a naked triple of candidate numbers, where there are only three candidates in
        /// 3 squares. This is done for Rows, Columns and Sections.
        /// </summary>
        /// <param name="data"></param>
        private List<Match> FindNakedTriples(List<SudokuSquare> data)
        {
            var results = new List<Match>();
            // Only squares with exactly three marks take part, and all three chosen squares must
            // carry the same three marks in the same order. A spread such as {1,2}, {2,3}, {1,3}
            // is therefore not found.
            var triples = data.Where(p => p.GetPencilMarks().Count == 3).ToList();
            for (int i = 0; i < triples.Count; i++)
            {
                if (triples[i].CurrentValue <= 0)
                {
                    for (int j = i + 1; j < triples.Count; j++)
                    {
                        if (triples[j].CurrentValue <= 0)
                        {
                            // i < j < k, so each combination of three squares is tested once.
                            for (int k = j + 1; k < triples.Count; k++)
                            {
                                if (triples[k].CurrentValue <= 0)
                                {
                                    if (CheckPencilMarkMatch(triples[i].GetPencilMarks(), triples[j].GetPencilMarks()) &&
                                        CheckPencilMarkMatch(triples[i].GetPencilMarks(), triples[k].GetPencilMarks()))
                                    {
                                        var m = new Match();
                                        m.Positions.Add(triples[i].Position);
                                        m.Positions.Add(triples[j].Position);
                                        m.Positions.Add(triples[k].Position);
                                        m.Marks.AddRange(triples[i].GetPencilMarks());
                                        results.Add(m);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return results;
        }

        public List<Match> FindHiddenTriples()
        {
            var results = new List<Match>();
            // Every row, column and box is searched, and the results are concatenated.
            foreach (var group in GetGroups())
            {
                results.AddRange(FindHiddenTriples(group));
            }
            return results;
        }

        /// <summary>
        /// Check for a hidden triple of candidate numbers within each row, column and section.
        /// </summary>
        public List<Match> FindHiddenTriples(List<SudokuSquare> data)
        {
            var results = new List<Match>();
            // The same digit-to-positions map as for pairs, rebuilt for this group.
            Dictionary<int, List<SudokuSquarePos>> squaresPerPencil = GetSquaresPerPencil(data);

            for (int pen1 = 1; pen1 <= NumPoss; pen1++)
            {
                // Three digits must each sit on exactly three squares, and on the same three, as
                // checked against pen1's list.
                if (squaresPerPencil[pen1].Count == 3)
                {
                    for (int pen2 = pen1 + 1; pen2 <= NumPoss; pen2++)
                    {
                        if (squaresPerPencil[pen2].Count == 3)
                        {
                            // pen1 < pen2 < pen3, so each set of three digits is tried once and
                            // its marks come out in ascending order.
                            for (int pen3 = pen2 + 1; pen3 <= NumPoss; pen3++)
                            {
                                if (squaresPerPencil[pen3].Count == 3)
                                {
                                    // counts match - check the positions
                                    if (CheckPositionsMatch(squaresPerPencil[pen1], squaresPerPencil[pen2]) &&
                                        CheckPositionsMatch(squaresPerPencil[pen1], squaresPerPencil[pen3]))
                                    {
                                        // positions match - do we have relevant eliminations
                                        bool noEliminations = true;

                                        foreach (var pos in squaresPerPencil[pen1])
                                        {
                                            // The triple is reported only when one of its squares
                                            // has marks beyond the three. For example, squares
                                            // {1,2,4,9}, {1,4,9} and {1,4,9}, with 1, 4 and 9
                                            // appearing nowhere else in the group, give Marks 1,
                                            // 4, 9.
                                            if (GetSquare(pos.Column, pos.Row).GetPencilMarks().Count > 3)
                                            {
                                                noEliminations = false;
                                            }
                                        }

                                        if (!noEliminations)
                                        {
                                            var m = new Match();
                                            m.Positions.AddRange(squaresPerPencil[pen1]);
                                            m.Marks.Add(pen1);
                                            m.Marks.Add(pen2);
                                            m.Marks.Add(pen3);
                                            results.Add(m);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return results;
        }
        #endregion
        #region Quads Solutions
        /// <summary>
        /// Every row, column and box is searched, and the results are concatenated.
        /// </summary>
        public List<Match> FindNakedQuads()
        {
            var result = new List<Match>();
            foreach (var group in GetGroups())
            {
                result.AddRange(FindNakedQuads(group));
            }
            return result;
        }

        /// <summary>
        /// Check for a naked quad of candidate numbers, where there are only four candidates in
        /// 4 squares. This is done for Rows, Columns and Sections.
        /// </summary>
        /// <param name="data"></param>
        private List<Match> FindNakedQuads(List<SudokuSquare> data)
        {
            var results = new List<Match>();
            // Same scheme as the triples: only four-mark squares take part, all four mark lists
            // must be identical, and each combination i < j < k < l is tried once.
            var quads = data.Where(p => p.GetPencilMarks().Count == 4).ToList();
            for (int i = 0; i < quads.Count; i++)
            {
                if (quads[i].CurrentValue <= 0)
                {
                    for (int j = i + 1; j < quads.Count; j++)
                    {
                        if (quads[j].CurrentValue <= 0)
                        {
                            for (int k = j + 1; k < quads.Count; k++)
                            {
                                if (quads[k].CurrentValue <= 0)
                                {
                                    for (int l = k + 1; l < quads.Count; l++)
                                    {
                                        if (quads[l].CurrentValue <= 0)
                                        {
                                            // All three comparisons are made against quads[i],
                                            // which makes the four mark lists identical to each
                                            // other.
                                            if (CheckPencilMarkMatch(quads[i].GetPencilMarks(), quads[j].GetPencilMarks()) &&
                                                CheckPencilMarkMatch(quads[i].GetPencilMarks(), quads[k].GetPencilMarks()) &&
                                                CheckPencilMarkMatch(quads[i].GetPencilMarks(), quads[l].GetPencilMarks()))
                                            {
                                                var m = new Match();
                                                m.Positions.Add(quads[i].Position);
                                                m.Positions.Add(quads[j].Position);
                                                m.Positions.Add(quads[k].Position);
                                                m.Positions.Add(quads[l].Position);
                                                m.Marks.AddRange(quads[i].GetPencilMarks());
                                                results.Add(m);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Every row, column and box is searched, and the results are concatenated.
        /// </summary>
        public List<Match> FindHiddenQuads()
        {
            var results = new List<Match>();
            foreach (var group in GetGroups())
            {
                results.AddRange(FindHiddenQuads(group));
            }
            return results;
        }

        /// <summary>
        /// Check for a hidden quad of candidate numbers within each row, column and section.
        /// </summary>
        public List<Match> FindHiddenQuads(List<SudokuSquare> data)
        {
            var results = new List<Match>();
            // Digits must each sit on exactly four squares, and on the same four, for a quad to be
            // considered.
            Dictionary<int, List<SudokuSquarePos>> squaresPerPencil = GetSquaresPerPencil(data);

            for (int pen1 = 1; pen1 <= NumPoss; pen1++)
            {
                if (squaresPerPencil[pen1].Count == 4)
                {
                    for (int pen2 = pen1 + 1; pen2 <= NumPoss; pen2++)
                    {
                        if (squaresPerPencil[pen2].Count == 4)
                        {
                            for (int pen3 = pen2 + 1; pen3 <= NumPoss; pen3++)
                            {
                                if (squaresPerPencil[pen3].Count == 4)
                                {
                                    for (int pen4 = pen3 + 1; pen4 <= NumPoss; pen4++)
                                    {
                                        if (squaresPerPencil[pen4].Count == 4)
                                        {
                                            // counts match - check the positions
                                            if (CheckPositionsMatch(squaresPerPencil[pen1], squaresPerPencil[pen2]) &&
                                                CheckPositionsMatch(squaresPerPencil[pen1], squaresPerPencil[pen3]) &&
                                                CheckPositionsMatch(squaresPerPencil[pen1], squaresPerPencil[pen4]))
                                            {
                                                // positions match - do we have relevant eliminations
                                                bool noEliminations = true;

                                                foreach (var pos in squaresPerPencil[pen1])
                                                {
                                                    // As with pairs and triples, the quad counts only if
                                                    // one of its squares has a fifth mark or more that
                                                    // could be removed.
                                                    if (GetSquare(pos.Column, pos.Row).GetPencilMarks().Count > 4)
                                                    {
                                                        noEliminations = false;
                                                    }
                                                }

                                                if (!noEliminations)
                                                {
                                                    var m = new Match();
                                                    // Marks are added in ascending digit order because
                                                    // pen1 < pen2 < pen3 < pen4.
                                                    m.Positions.AddRange(squaresPerPencil[pen1]);
                                                    m.Marks.Add(pen1);
                                                    m.Marks.Add(pen2);
                                                    m.Marks.Add(pen3);
                                                    m.Marks.Add(pen4);
                                                    results.Add(m);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return results;
        }
        #endregion
        #region X-Wing Solutions
        public List<Match> FindXWings()
        {
            return null;
        }
        #endregion
        #region XY-Wing Solutions
        public List<Match> FindXYWings()
        {
            return null;
        }
        #endregion

        #region Swordfish Solutions
        public List<Match> FindSwordfish()
        {
            return null;
        }
        #endregion

        public void FindSolution()
        {
        }

        #region Private Solve Methods

        /// <summary>
        /// Get a list of all the squares for the specified row.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private List<SudokuSquare> GetRow(int row)
        {
            // Filters all 81 squares on their own Position.Row, returning the row's squares in
            // array order.
            return Squares.Where(sqr => sqr.Position.Row == row).ToList();
        }

        /// <summary>
        /// Get a list of all the squares for the specified column.
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        private List<SudokuSquare> GetColumn(int column)
        {
            return Squares.Where(sqr => sqr.Position.Column == column).ToList();
        }

        /// <summary>
        /// Get a list of all the squares for the specified box.
        /// </summary>
        /// <param name="box"></param>
        /// <returns></returns>
        private List<SudokuSquare> GetBox(int box)
        {
            // Box membership comes from each square's Position.Box rather than from index
            // arithmetic here.
            return Squares.Where(sqr => sqr.Position.Box == box).ToList();
        }

        /// <summary>
        /// Enumerate the array index for the specified row and column.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        private int GetIndex(int column, int row)
        {
            // Converts a 1-based column and row to the 0-based row-major index. For example,
            // column 3, row 2 gives (2 − 1) × 9 + 3 − 1 = 11.
            return ((row - 1) * RowSize) + column - 1;
        }


        /// <summary>
        /// Check for a match between two lists of pencil marks
        /// </summary>
        /// <param name="pencilMarks1"></param>
        /// <param name="pencilMarks2"></param>
        /// <returns></returns>
        private bool CheckPencilMarkMatch(List<int> pencilMarks1, List<int> pencilMarks2)
        {
            // Lists of different lengths never match; lists of equal length are compared element
            // by element in order.
            if (pencilMarks1.Count != pencilMarks2.Count)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < pencilMarks1.Count; i++)
                {
                    if (pencilMarks1[i] != pencilMarks2[i])
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Check for a match between two lists of square positions.
        /// </summary>
        /// <param name="positions1"></param>
        /// <param name="positions2"></param>
        /// <returns></returns>
        private bool CheckPositionsMatch(List<SudokuSquarePos> positions1, List<SudokuSquarePos> positions2)
        {
            if (positions1.Count != positions2.Count)
            {
                return false;
            }
            else
            {
                foreach (var pos in positions1)
                {
                    // Each position in the first list must occur exactly once in the second,
                    // matched by Index. For lists without repeats and of equal count, this means
                    // the same set of squares in any order.
                    if (positions2.FindAll(x => x.Index == pos.Index).Count != 1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Private Utility Methods

        /// <summary>
        /// Get a list of groups (squares sets) that make up the game. Rows, Columns and Boxes
        /// </summary>
        /// <returns></returns>
        private List<List<SudokuSquare>> GetGroups()
        {
            // The order is rows 1–9, then columns 1–9, then boxes 1–9, 27 lists in all, and the
            // finders report matches in that order.
            const int groupCount = 9;
            var result = new List<List<SudokuSquare>>();
            for (int i = 1; i <= groupCount; i++)
            {
                result.Add(GetRow(i));
            }
            for (int i = 1; i <= groupCount; i++)
            {
                result.Add(GetColumn(i));
            }
            for (int i = 1; i <= groupCount; i++)
            {
                result.Add(GetBox(i));
            }
            return result;
        }

        /// <summary>
        /// Check if a square grouping is valid (each value appears only once).
        /// </summary>
        /// <param name="squareGroup"></param>
        /// <returns></returns>
        private bool IsValid(List<SudokuSquare> squareGroup)
        {
            const int squareCount = 9;
            // Any group other than nine squares is invalid outright.
            if (squareGroup.Count != squareCount) return false;

            for (int count = 1; count <= squareCount; count++)
            {
                // Each digit 1–9 must appear exactly once, so a group containing an empty square
                // always fails because some digit is missing.
                if (squareGroup.Where(sqr => sqr.CurrentValue == count).Select(sqr => 1).Count() != 1)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Set up a dictionary containing squares per each pencil that in each square.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private Dictionary<int, List<SudokuSquarePos>> GetSquaresPerPencil(List<SudokuSquare> data)
        {
            var squaresPerPencil = new Dictionary<int, List<SudokuSquarePos>>();
            for (int pencil = 1; pencil <= NumPoss; pencil++)
            {
                // Squares are included whether or not they are filled, so marks left on filled
                // squares still count toward the hidden pair, triple and quad checks.
                squaresPerPencil.Add(pencil, data.Where(sqr => sqr.IsPencilled(pencil)).Select(sqr => sqr.Position).ToList());
            }
            return squaresPerPencil;
        }
        #endregion
    }
}
