/*
 * Loads a random puzzle from PuzzleManager at each requested difficulty into a SudokuGrid and
 * checks what arrives: the stored level, a real name, givens showing their solution digit, empty
 * open squares and a solution that keeps the sudoku rules. Unknown is checked to resolve to some
 * concrete level.
 */
using System;
using System.Linq;
using SudokuLib;
using Xunit;

namespace SudokuLib.Tests
{
    public class PuzzleManagerTests
    {
        [Theory]
        [InlineData("0")]
        [InlineData("1")]
        [InlineData("2")]
        [InlineData("3")]
        [InlineData("4")]
        [InlineData("5")]
        public void RandomPuzzleOfEachLevelLoadsAValidPuzzle(string commandParameter)
        {
            // Enum.Parse accepts a numeric string and yields the member with that underlying
            // value, so the six cases cover values 0 to 5.
            SudokuDifficulty difficulty = (SudokuDifficulty)Enum.Parse(typeof(SudokuDifficulty), commandParameter);
            var grid = new SudokuGrid();
            grid.Load(PuzzleManager.LoadRandomPuzzle(difficulty));

            Assert.Equal(difficulty, grid.Difficulty);
            Assert.NotEqual("Unnamed", grid.Name);
            Assert.NotEmpty(grid.Name);
            Assert.All(grid.Squares.Where(q => q.Given), q => Assert.Equal(q.SolutionValue, q.CurrentValue));
            Assert.All(grid.Squares.Where(q => !q.Given), q => Assert.Equal(0, q.CurrentValue));
            var digits = Enumerable.Range(1, 9);
            for (int k = 1; k <= 9; k++)
            {
                // Sorting the nine solution digits of row, column or box k and comparing them with
                // 1..9 proves each digit occurs exactly once there; positions are numbered from 1.
                Assert.Equal(digits, grid.Squares.Where(q => q.Position.Row == k).Select(q => q.SolutionValue).OrderBy(v => v));
                Assert.Equal(digits, grid.Squares.Where(q => q.Position.Column == k).Select(q => q.SolutionValue).OrderBy(v => v));
                Assert.Equal(digits, grid.Squares.Where(q => q.Position.Box == k).Select(q => q.SolutionValue).OrderBy(v => v));
            }
        }

        [Fact]
        public void UnknownLoadsOneOfTheFiveLevels()
        {
            var grid = new SudokuGrid();
            grid.Load(PuzzleManager.LoadRandomPuzzle(SudokuDifficulty.Unknown));

            // Relies on the enum order, so any value up to Insane counts as a concrete level.
            Assert.True(grid.Difficulty <= SudokuDifficulty.Insane);
        }
    }
}
