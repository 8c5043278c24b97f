using System;
using System.Linq;
using System.Xml.Linq;

namespace SudokuLib
{
    /// <summary>
    /// Picks a stored puzzle element from a per-difficulty file under the Content folder relative
    /// to the working directory.
    /// </summary>
    public class PuzzleManager
    {
        public static XElement LoadRandomPuzzle(SudokuDifficulty difficulty)
        {
            const string sPuzzlesPath = "Content/Puzzles/";
            var rand = new Random();

            // Unknown is replaced by one of the five levels below Impossible, so Unknown itself is
            // never used to build a file name.
            if(difficulty == SudokuDifficulty.Unknown)
            {
                difficulty = (SudokuDifficulty)rand.Next(5);
            }

            // The file name is the difficulty name followed by "db.sudoku", so renaming an enum
            // member also changes which file is loaded.
            var puzzleFile = XDocument.Load(sPuzzlesPath + difficulty.ToString() + "db.sudoku");
            var puzzles = puzzleFile.Root.Elements("grid").ToList();

            // An empty file yields null instead of throwing, so callers must check the result.
            if(puzzles.Count > 0)
                return puzzles[rand.Next(puzzles.Count)];
            else
                return null;
        }


    }
}
