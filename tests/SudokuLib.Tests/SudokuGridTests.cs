/*
 * Exercises SudokuGrid and SudokuSquare through small grids: loading a solution with givens,
 * turning entries into givens, saving and reopening a file, error and solve checks, automatic and
 * manual pencil marks, and the naked and hidden subset finders. The static Solution and Givens
 * arrays feed the full-puzzle tests. Pencilled builds empty grids that carry only the candidates a
 * finder should react to. AssertMatch compares a finder result by its position names, joined with
 * spaces in the order returned, and by its digits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SudokuLib;
using Xunit;

namespace SudokuLib.Tests
{
    public class SudokuGridTests
    {
        // A valid full grid in row-major order, and every fourth square of it as a given.
        static readonly int[] Solution = Enumerable.Range(0, 81).Select(i => (i / 9 * 3 + i / 27 + i % 9) % 9 + 1).ToArray();
        /// <summary>
        /// Index 0 keeps 1 and index 4 keeps 5, while index 1 becomes 0; in the solution, index 10
        /// (row 1, column 1 counting from zero) gives (3 + 0 + 1) % 9 + 1 = 5.
        /// </summary>
        static readonly int[] Givens = Solution.Select((v, i) => i % 4 == 0 ? v : 0).ToArray();

        /// <summary>
        /// An empty grid with each named square pencilled with the digits after its name, as in "R1C1 125".
        /// </summary>
        static SudokuGrid Pencilled(params string[] squares)
        {
            var grid = new SudokuGrid();
            foreach (var entry in squares)
            {
                var parts = entry.Split(' ');
                // First throws if no square has that name, so each entry must start with an exact
                // Position.Name.
                var square = grid.Squares.First(q => q.Position.Name == parts[0]);
                // Subtracting the character '0' turns each digit character into its number, so
                // "125" pencils 1, 2 and 5.
                foreach (char digit in parts[1])
                    square.Pencil(digit - '0', true);
            }
            return grid;
        }

        static void AssertMatch(Match match, string positions, params int[] marks)
        {
            Assert.Equal(positions, string.Join(" ", match.Positions.Select(p => p.Name)));
            Assert.Equal(marks, match.Marks);
        }

        [Fact]
        public void NewAndBakeMakeTheEnteredSquaresGiven()
        {
            var grid = new SudokuGrid();
            grid.Load(Solution, Givens);
            grid.Name = "Loaded";

            // After Clear, only the three squares entered next may end up given, and the name must
            // fall back to "Unnamed".
            grid.Clear();
            grid.GetSquare(1, 1).CurrentValue = 5;
            // GetSquare takes the column first: (4, 2) is R2C4, as the expected names show.
            grid.GetSquare(4, 2).CurrentValue = 7;
            grid.GetSquare(9, 9).CurrentValue = 1;
            grid.SetGivenFromMarked();

            Assert.Equal(new[] { "R1C1", "R2C4", "R9C9" }, grid.Squares.Where(q => q.Given).Select(q => q.Position.Name));
            Assert.Equal("Unnamed", grid.Name);
        }

        [Fact]
        public void SaveAndOpenKeepThePuzzle()
        {
            var grid = new SudokuGrid();
            grid.Load(Solution, Givens);
            // Square 1 gets its right digit, square 2 a wrong one (the next digit, wrapping 9 to
            // 1) and square 3 two pencil marks, so entries, mistakes and marks must all survive
            // the file.
            grid.Squares[1].CurrentValue = Solution[1];
            grid.Squares[2].CurrentValue = Solution[2] % 9 + 1;
            grid.Squares[3].Pencil(4, true);
            grid.Squares[3].Pencil(7, true);
            // Quotes, an ampersand and angle brackets in the name must come back unchanged after
            // the round trip.
            grid.Name = "Tom's \"best\" & <last>";
            grid.Difficulty = SudokuDifficulty.Hard;
            string file = Path.GetTempFileName();

            grid.Save(file);
            var opened = new SudokuGrid();
            opened.Load(file);
            File.Delete(file);

            // Folds entry, given flag, solution digit and pencil marks into one string per square,
            // so any lost field shows up as a mismatch at that square.
            Func<SudokuSquare, string> state = q => string.Format("{0} {1} {2} {3}", q.CurrentValue, q.Given, q.SolutionValue, string.Join("", q.GetPencilMarks()));
            Assert.Equal(grid.Squares.Select(state), opened.Squares.Select(state));
            Assert.Equal(grid.Name, opened.Name);
            Assert.Equal(SudokuDifficulty.Hard, opened.Difficulty);
        }

        [Fact]
        public void OpenLeavesTheGridOnAMissingFileOrAnotherFormat()
        {
            var grid = new SudokuGrid();
            grid.Name = "Kept";
            string file = Path.GetTempFileName();

            // A missing file, a different root element and a different version must each leave the
            // grid, including its name, untouched.
            grid.Load(file + ".missing");
            File.WriteAllText(file, "<puzzle version='0.2'><grid name='Other' /></puzzle>");
            grid.Load(file);
            File.WriteAllText(file, "<sudoku version='0.1'><grid name='Other' /></sudoku>");
            grid.Load(file);
            File.Delete(file);

            Assert.Equal("Kept", grid.Name);
        }

        [Fact]
        public void FindErrorsListsTheWrongEntryOnly()
        {
            var grid = new SudokuGrid();
            grid.Load(Solution, Givens);
            grid.Squares[1].CurrentValue = Solution[1];
            // Neither index 1 nor 2 is a multiple of 4, so both are open squares; only the wrong
            // entry at index 2 may be reported, and never a given.
            grid.Squares[2].CurrentValue = Solution[2] % 9 + 1;

            var errors = grid.FindErrors().Select(p => p.Index).ToList();

            Assert.Contains(2, errors);
            Assert.DoesNotContain(1, errors);
            Assert.DoesNotContain(errors, i => grid.Squares[i].Given);
        }

        [Fact]
        public void IsSolvedChecksTheSolutionOrElseTheRules()
        {
            var grid = new SudokuGrid();
            grid.Load(Solution, Givens);
            foreach (var square in grid.Squares)
                square.CurrentValue = square.SolutionValue;
            Assert.True(grid.IsSolved());
            // One wrong digit against the loaded solution makes the result false even though every
            // square is filled.
            grid.Squares[1].CurrentValue = Solution[1] % 9 + 1;
            Assert.False(grid.IsSolved());

            // This grid never gets Load, so its digits are only entered and then made givens, and
            // IsSolved has to judge them by the rules.
            var baked = new SudokuGrid();
            for (int i = 0; i < 81; i++)
                baked.Squares[i].CurrentValue = Solution[i];
            baked.SetGivenFromMarked();
            Assert.True(baked.IsSolved());
            // Rows and columns stay valid, but the first box repeats 2, 3 and 4.
            for (int i = 0; i < 81; i++)
                baked.Squares[i].CurrentValue = (i / 9 + i % 9) % 9 + 1;
            Assert.False(baked.IsSolved());
        }

        [Fact]
        public void FillPencilMarksMarksTheFreeDigitsAndPencilToggles()
        {
            var grid = new SudokuGrid();
            grid.GetSquare(1, 1).CurrentValue = 1;
            grid.GetSquare(5, 5).CurrentValue = 2;

            // Only digits 1 and 2 are considered: a square gets a digit unless that digit already
            // stands in its row, column or box, and filled squares get none. R1C9 loses 1 to R1C1
            // in row 1, R5C9 loses 2 to R5C5 in row 5, and R9C9 sees neither.
            grid.FillPencilMarks(new List<int> { 1, 2 });

            Assert.Empty(grid.GetSquare(1, 1).GetPencilMarks());
            Assert.Equal(new[] { 2 }, grid.GetSquare(9, 1).GetPencilMarks());
            Assert.Equal(new[] { 2 }, grid.GetSquare(1, 9).GetPencilMarks());
            Assert.Equal(new[] { 2 }, grid.GetSquare(2, 2).GetPencilMarks());
            Assert.Equal(new[] { 1 }, grid.GetSquare(9, 5).GetPencilMarks());
            Assert.Equal(new[] { 1, 2 }, grid.GetSquare(9, 9).GetPencilMarks());

            // R9C8 now holds 1 in row 9, and the refill must drop 1 from R9C9, so existing marks
            // are removed as well as added.
            grid.GetSquare(8, 9).CurrentValue = 1;
            grid.FillPencilMarks(new List<int> { 1, 2 });
            Assert.Equal(new[] { 2 }, grid.GetSquare(9, 9).GetPencilMarks());

            var square = grid.GetSquare(9, 9);
            // Passing the negation of IsPencilled toggles digit 3 on and then off again.
            square.Pencil(3, !square.IsPencilled(3));
            Assert.Equal(new[] { 2, 3 }, square.GetPencilMarks());
            square.Pencil(3, !square.IsPencilled(3));
            Assert.Equal(new[] { 2 }, square.GetPencilMarks());
            // Assert.Throws requires the exact Exception type, so digits outside 1 to 9 must raise
            // a plain Exception.
            Assert.Throws<Exception>(() => square.Pencil(0, true));
            Assert.Throws<Exception>(() => square.Pencil(10, true));
        }

        [Fact]
        public void FindPencilMarksListsTheEmptySquaresWithTheMark()
        {
            var grid = Pencilled("R1C1 4", "R2C2 4", "R3C3 5");
            // R2C2 now holds a digit, so its leftover mark 4 is ignored and only R1C1 is listed.
            grid.GetSquare(2, 2).CurrentValue = 7;

            Assert.Equal(new[] { "R1C1" }, grid.FindPencilMarks(4).Select(p => p.Name));
        }

        [Fact]
        public void NakedFindersFindTheirPattern()
        {
            // Each pattern sits in one unit next to a near miss: R1C2 and R1C9 carry an extra
            // digit. Triples use column 1 and quads use box 1.
            AssertMatch(Assert.Single(Pencilled("R1C1 5", "R1C2 56").FindNakedSingles()), "R1C1", 5);
            AssertMatch(Assert.Single(Pencilled("R1C1 12", "R1C5 12", "R1C9 123").FindNakedPairs()), "R1C1 R1C5", 1, 2);
            AssertMatch(Assert.Single(Pencilled("R1C1 123", "R4C1 123", "R7C1 123").FindNakedTriples()), "R1C1 R4C1 R7C1", 1, 2, 3);
            AssertMatch(Assert.Single(Pencilled("R1C1 1234", "R1C2 1234", "R2C1 1234", "R2C2 1234").FindNakedQuads()), "R1C1 R1C2 R2C1 R2C2", 1, 2, 3, 4);
        }

        [Fact]
        public void HiddenFindersFindTheirPattern()
        {
            // 1 is alone in the row, the column and the box of R1C1, so it is listed three times;
            // 2 is shared in each of them.
            var singles = Pencilled("R1C1 12", "R1C2 2", "R2C1 2").FindHiddenSingles();
            Assert.Equal(3, singles.Count(m => m.Positions[0].Name == "R1C1" && m.Marks[0] == 1));
            Assert.DoesNotContain(singles, m => m.Positions[0].Name == "R1C1" && m.Marks[0] == 2);

            // Digits 1 and 2 occur only in R1C1 and R1C5 within row 1, which makes them a hidden
            // pair. When those two squares hold nothing else, the pair is naked and no hidden pair
            // is reported.
            AssertMatch(Assert.Single(Pencilled("R1C1 123", "R1C5 124", "R1C9 34").FindHiddenPairs()), "R1C1 R1C5", 1, 2);
            Assert.Empty(Pencilled("R1C1 12", "R1C5 12").FindHiddenPairs());
            // 1, 2 and 3 appear only in these three squares of column 1; the quad case repeats
            // this in box 1, with an extra 5 in R1C1.
            AssertMatch(Assert.Single(Pencilled("R1C1 1234", "R4C1 1235", "R7C1 123").FindHiddenTriples()), "R1C1 R4C1 R7C1", 1, 2, 3);
            AssertMatch(Assert.Single(Pencilled("R1C1 12345", "R1C2 1234", "R2C1 1234", "R2C2 1234").FindHiddenQuads()), "R1C1 R1C2 R2C1 R2C2", 1, 2, 3, 4);
        }
    }
}
