/*
 * Names puzzle difficulty levels, ordered Easy through Impossible, then Unknown.
 */
namespace SudokuLib
{
	public enum SudokuDifficulty
	{
		Easy,
		Intermediate,
		Hard,
		VeryHard,
		Insane,
		Impossible,
		Unknown
	}
}
