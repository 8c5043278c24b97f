/*
 * Runs the main window of a Sudoku game. It loads a puzzle into a SudokuGrid model, shows it
 * through the `_grid` control, and displays the puzzle's name, difficulty and elapsed time. Three
 * lists of window state sit on top of the model: pencil-mark digits, highlighted digits, and tips
 * collected from the pattern finders. Combo boxes, buttons and value changes edit these lists and
 * then redraw them. Every load path calls Load or Clear on the model first, then BindSquares, then
 * Update. After that it resets tips and the solved banner, and the random and open paths also
 * refresh the stats and restart the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SudokuLib;
using Microsoft.Win32;
using System.Threading;

namespace Sudoku2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The single model instance. It is handed to `_grid.GridData` once in Window_Loaded. Later
        /// handlers call Load or Clear on this same object rather than replacing it, so the control
        /// keeps showing it.
        /// </summary>
        public SudokuLib.SudokuGrid Grid = new SudokuLib.SudokuGrid();

        /// <summary>
        /// Digits whose pencil marks are filled into the grid. The Contains check in
        /// Pencil_SelectionChanged keeps duplicates out, and "All" sets exactly 1 to 9.
        /// </summary>
        private List<int> _currentPencilMarks = new List<int>();
        /// <summary>
        /// Digits whose candidate squares are shaded. Digit n is drawn with `DefaultBrushes[n-1]`,
        /// so every entry must lie between 1 and 9.
        /// </summary>
        private List<int> _currentHighlights = new List<int>();
        /// <summary>
        /// Tips gathered from the pattern finders. They build up across finder clicks, and a
        /// square's entries are dropped when its value changes.
        /// </summary>
        private List<HighlightTip> _currentTips = new List<HighlightTip>();

        /// <summary>
        /// Nine brushes serve two uses. UpdateHighlights indexes them by digit minus one, and
        /// AddHighlightRange cycles through them, one per match.
        /// </summary>
        private Brush[] DefaultBrushes = {Brushes.BurlyWood, Brushes.Chocolate,     Brushes.Turquoise, 
                                          Brushes.SpringGreen, Brushes.Moccasin,    Brushes.Salmon,
                                          Brushes.Chartreuse, Brushes.HotPink,      Brushes.MediumPurple};

        private DateTime _startTime;
        /// <summary>
        /// A System.Threading.Timer, so its callback runs on a thread-pool thread rather than the
        /// UI thread.
        /// </summary>
        private Timer _timer;

        #region Event Handlers

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts the window on a random Impossible puzzle. GridData is set before BindSquares so
        /// the control binds to this model.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Grid.Load(PuzzleManager.LoadRandomPuzzle(SudokuDifficulty.Impossible));
            _grid.GridData = Grid;
            _grid.BindSquares();
            _grid.Update();

            DisplayPuzzleStats();

            StartTimer();
        }

        private void RandomPuzzle_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            // The menu item's CommandParameter text must match a SudokuDifficulty member name, or
            // Enum.Parse throws.
            SudokuDifficulty difficulty = (SudokuDifficulty)Enum.Parse(typeof(SudokuDifficulty), mi.CommandParameter.ToString());

            Grid.Load(PuzzleManager.LoadRandomPuzzle(difficulty));
            _grid.BindSquares();
            _grid.Update();
            // Tips and the solved banner belong to the previous puzzle.
            ClearPatterns_Click(sender, e);
            _solved.Visibility = System.Windows.Visibility.Collapsed;

            DisplayPuzzleStats();

            StartTimer();
        }

        private void DisplayPuzzleStats()
        {
            _puzzleName.Text = Grid.Name;
            _difficulty.Text = Grid.Difficulty.ToString();
        }

        /// <summary>
        /// Restarts the elapsed clock from now. A due time of 0 makes the first tick fire at once,
        /// so the display resets immediately.
        /// </summary>
        private void StartTimer()
        {
            _startTime = DateTime.Now;

            // Disposing the previous timer keeps a single timer ticking after a new puzzle is
            // loaded.
            if (_timer != null) _timer.Dispose();

            // update our timer on the main UI thread every second
            _timer = new Timer(UpdateTimer, null, 0, 1000);
        }

        /// <summary>
        /// On a pool thread this queues itself onto the dispatcher, and the second call then passes
        /// CheckAccess. For example, 3,909 seconds elapsed shows as 01:05:09.
        /// </summary>
        private void UpdateTimer(object obj)
        {
            if (!Dispatcher.CheckAccess())
            {
                // we're not on the UI thread, so we need to call BeginInvoke
                Dispatcher.BeginInvoke((TimerCallback)UpdateTimer, obj);
            }
            else
            {
                // we are on the UI thread, so it's safe to update the UI
                _timeElapsed.Text = (DateTime.Now - _startTime).ToString(@"hh\:mm\:ss");
            }
        }

        /// <summary>
        /// Called when a square's value changes. Square names follow the "R{row}C{col}" pattern, so
        /// a tip at row 2, column 5 matches the square named R2C5.
        /// </summary>
        private void Grid_ValueChanged(object sender, int newValue)
        {
            SudokuSquare sqr = sender as SudokuSquare;

            // Remove old tips
            foreach (var old in _currentTips.FindAll(x => sqr.Name == string.Format("R{0}C{1}", x.Position.Row, x.Position.Column)).ToList())
            {
                // Iterating a copied list lets tips be removed from `_currentTips` without
                // changing the collection being enumerated.
                _currentTips.Remove(old);
            }
            
            // IsChecked is a nullable bool, so comparing it to true treats an indeterminate state
            // as off. When auto-pencil is off, the removed tips stay drawn until the next
            // UpdateTipHighlights call.
            if (_autoPencil.IsChecked == true)
            {
                UpdatePencilMarks();
                UpdateHighlights();
                // Tips are drawn after UpdateHighlights because that call clears the grid's
                // highlights first.
                UpdateTipHighlights();
            }

            // if we're done, show the congrats
            if (Grid.IsSolved())
            {
                _solved.Visibility = System.Windows.Visibility.Visible;
                // Timeout.Infinite for both due time and period stops further ticks while the
                // timer object stays alive for the next StartTimer.
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Asks the model for squares in conflict and lets the control mark them.
        /// </summary>
        private void FindMistakes_Click(object sender, RoutedEventArgs e)
        {
            List<SudokuSquarePos> error = Grid.FindErrors();
            _grid.MarkErrors(error);
        }

        /// <summary>
        /// Empties the grid so a puzzle can be typed in, and enables saving and baking. The timer
        /// and stats are not touched here.
        /// </summary>
        private void NewPuzzle_Click(object sender, RoutedEventArgs e)
        {
            Grid.Clear();
            _grid.BindSquares();
            _grid.Update();
            ClearPatterns_Click(sender, e);
            _solved.Visibility = System.Windows.Visibility.Collapsed;
            _save.IsEnabled = true;
            _bake.IsEnabled = true;
        }

        private void SavePuzzle_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = ".sudoku";
            saveFileDialog.Filter = "Sudoku Puzzles (.sudoku)|*.sudoku";

            if (saveFileDialog.ShowDialog() == true)
            {
                Grid.Save(saveFileDialog.FileName);
                // Redraws after saving so the control reflects the model's state once Save
                // returns.
                _grid.Update();
            }
        }

        private void OpenPuzzle_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".sudoku";
            openFileDialog.Filter = "Sudoku Puzzles (.sudoku)|*.sudoku";
            openFileDialog.Multiselect = false;

            if (openFileDialog.ShowDialog() == true)
            {
                Grid.Load(openFileDialog.FileName);
                _grid.BindSquares();
                _grid.Update();
                // Passing this handler's sender and args through is harmless because
                // ClearPatterns_Click ignores them.
                ClearPatterns_Click(sender, e);
                _solved.Visibility = System.Windows.Visibility.Collapsed;

                DisplayPuzzleStats();

                StartTimer();
            }
        }

        private void Bake_Click(object sender, RoutedEventArgs e)
        {
            // Applies SetGivenFromMarked to the model and redraws.
            Grid.SetGivenFromMarked();
            _grid.Update();
        }

        private void FindSingles_Click(object sender, RoutedEventArgs e)
        {
            // Tips are added to any already listed rather than replacing them; only ClearPatterns,
            // a new or loaded puzzle or the highlight "Clear" option empties the list.
            _grid.ClearHighlights();

            // Each naked-single match adds only its first position and first mark, and every one
            // shares the first brush.
            _currentTips.AddRange(Grid.FindNakedSingles().ConvertAll(x =>
                {
                    return new HighlightTip()
                    {
                        Position = x.Positions.First(),
                        Tip = string.Format("Single {0}", x.Marks.First()),
                        BrushColor = DefaultBrushes[0]
                    };
                }));

            // The grid was cleared above, so after this only tips are shown. Digit highlights
            // return on the next UpdateHighlights call.
            UpdateTipHighlights();
        }

        private void FindHiddenSingles_Click(object sender, RoutedEventArgs e)
        {
            _grid.ClearHighlights();

            // Hidden singles are added the same way as naked singles: one position, one mark and
            // the first brush per match.
            _currentTips.AddRange(Grid.FindHiddenSingles().ConvertAll(x =>
                {
                    return new HighlightTip()
                    {
                        Position = x.Positions.First(),
                        Tip = string.Format("Hidden single {0}", x.Marks.First()),
                        BrushColor = DefaultBrushes[0]
                    };
                }));

            UpdateTipHighlights();
        }

        private void FindNakedPairs_Click(object sender, RoutedEventArgs e)
        {
            _grid.ClearHighlights();

            // Every square of every naked pair becomes a tip, coloured per match by
            // AddHighlightRange.
            AddHighlightRange("Naked Pairs: {0}", Grid.FindNakedPairs());

            UpdateTipHighlights();
        }

        private void FindHiddenPairs_Click(object sender, RoutedEventArgs e)
        {
            _grid.ClearHighlights();

            AddHighlightRange("Hidden Pairs: {0}", Grid.FindHiddenPairs());

            UpdateTipHighlights();
        }

        private void FindNakedTriples_Click(object sender, RoutedEventArgs e)
        {
            _grid.ClearHighlights();

            AddHighlightRange("Naked Triples: {0}", Grid.FindNakedTriples());

            UpdateTipHighlights();
        }

        private void FindHiddenTriples_Click(object sender, RoutedEventArgs e)
        {
            _grid.ClearHighlights();

            AddHighlightRange("Hidden Triples: {0}", Grid.FindHiddenTriples());

            UpdateTipHighlights();
        }

        private void FindNakedQuads_Click(object sender, RoutedEventArgs e)
        {
            _grid.ClearHighlights();

            AddHighlightRange("Naked Quads: {0}", Grid.FindNakedQuads());

            UpdateTipHighlights();
        }

        private void FindHiddenQuads_Click(object sender, RoutedEventArgs e)
        {
            _grid.ClearHighlights();

            AddHighlightRange("Hidden Quads: {0}", Grid.FindHiddenQuads());

            UpdateTipHighlights();
        }

        /// <summary>
        /// Turns each match into one tip per position. All squares of a match share its text and
        /// brush. For example, Marks {3, 7} yields "Naked Pairs: 3, 7", and the tenth match wraps
        /// back to brush 0 because i is kept modulo 9.
        /// </summary>
        private void AddHighlightRange(string tipTextFormat, List<Match> matches)
        {
            int i = 0;
            foreach (var match in matches)
            {
                foreach (var pos in match.Positions)
                {
                    HighlightTip tip = new HighlightTip()
                    {
                        Position = pos,
                        Tip = string.Format(tipTextFormat, string.Join(", ", match.Marks)),
                        BrushColor = DefaultBrushes[i]
                    };

                    _currentTips.Add(tip);
                }

                i = (i + 1) % DefaultBrushes.Length;
            }
        }

        /// <summary>
        /// The pencil combo box acts as a command list rather than holding a selection. "All" sets
        /// 1 to 9 and turns off single mode, and "Clear" empties the list. A digit is added, or
        /// replaces the list when single mode is on. For example, with {2, 5} and single mode on,
        /// picking 7 leaves {7}.
        /// </summary>
        private void Pencil_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting SelectedIndex at the end raises this event again, and this early return
            // absorbs that call.
            if (_pencilSelection.SelectedIndex == -1)
            {
                return;
            }

            ComboBoxItem item = (ComboBoxItem)_pencilSelection.SelectedItem;
            if (item.Content.ToString() == "All")
            {
                _currentPencilMarks.Clear();
                _currentPencilMarks.AddRange(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
                _allowSinglePencil.IsChecked = false;
            }
            else if (item.Content.ToString() == "Clear")
            {
                _currentPencilMarks.Clear();
            }
            else
            {
                int num = 0;
                // The Contains check runs before single mode clears the list, so picking a digit
                // already present changes nothing.
                if (int.TryParse(item.Content.ToString(), out num) && !_currentPencilMarks.Contains(num))
                {
                    if (_allowSinglePencil.IsChecked == true) _currentPencilMarks.Clear();
                    _currentPencilMarks.Add(num);
                }
            }

            UpdatePencilMarks();
            DisplayCurrentPencilMarks();
            UpdateHighlights();
            // Clearing the selection lets the same item be picked again next time.
            _pencilSelection.SelectedIndex = -1;
        }

        /// <summary>
        /// Works like Pencil_SelectionChanged, but on the highlighted digits.
        /// </summary>
        private void Highlight_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_highlightSelection.SelectedIndex == -1)
            {
                return;
            }

            ComboBoxItem item = (ComboBoxItem)_highlightSelection.SelectedItem;
            if (item.Content.ToString() == "All")
            {
                _currentHighlights.Clear();
                _currentHighlights.AddRange(new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
                _allowSingleHighlight.IsChecked = false;
            }
            else if (item.Content.ToString() == "Clear")
            {
                _currentHighlights.Clear();
                // "Clear" here also drops every collected tip. UpdateTipHighlights is not called
                // afterwards, so the grid only shows what UpdateHighlights redraws.
                _currentTips.Clear();
            }
            else
            {
                int num = 0;
                if (int.TryParse(item.Content.ToString(), out num) && !_currentHighlights.Contains(num))
                {
                    if (_allowSingleHighlight.IsChecked == true) _currentHighlights.Clear();
                    _currentHighlights.Add(num);
                }
            }

            UpdateHighlights();
            DisplayCurrentHighlights();
            _highlightSelection.SelectedIndex = -1;
        }

        #endregion

        #region UI Specific Methods

        /// <summary>
        /// Hands the current digit list to the model's FillPencilMarks and then refreshes the
        /// control.
        /// </summary>
        private void UpdatePencilMarks()
        {
            Grid.FillPencilMarks(_currentPencilMarks);
            _grid.Update();
        }

        /// <summary>
        /// Clears all grid highlights, then shades each chosen digit's candidate squares with empty
        /// tip text. For example, digit 4 uses `DefaultBrushes[3]`, SpringGreen.
        /// </summary>
        private void UpdateHighlights()
        {
            _grid.ClearHighlights();

            foreach (int num in _currentHighlights)
            {
                _grid.HighlightSquares(ConvertToTips(Grid.FindPencilMarks(num), string.Empty, DefaultBrushes[num-1]));
            }
        }

        private List<HighlightTip> ConvertToTips(List<SudokuSquarePos> posList, string tip, Brush brush)
        {
            return posList.ConvertAll(x =>
                {
                    return new HighlightTip()
                    {
                        Position = x,
                        Tip = tip,
                        BrushColor = brush
                    };
                });
        }

        /// <summary>
        /// Rebuilds the removable chips from the list, in list order.
        /// </summary>
        private void DisplayCurrentPencilMarks()
        {
            _pencilMarkCollection.Children.Clear();

            foreach (int num in _currentPencilMarks)
            {
                _pencilMarkCollection.Children.Add(CreateRemovableText(new RoutedEventHandler(RemovePencilMark), num.ToString()));
            }
        }

        private void DisplayCurrentHighlights()
        {
            _highlightCollection.Children.Clear();

            foreach (int num in _currentHighlights)
            {
                _highlightCollection.Children.Add(CreateRemovableText(new RoutedEventHandler(RemoveHighlight), num.ToString()));
            }
        }

        /// <summary>
        /// Depends on the layout built by CreateRemovableText: the sender is the button at child 0,
        /// and the digit text is child 1 of the same panel.
        /// </summary>
        private void RemovePencilMark(object sender, EventArgs e)
        {
            StackPanel panel = (sender as Button).Parent as StackPanel;
            TextBlock textBlock = panel.Children[1] as TextBlock;
            int num = 0;
            if (int.TryParse(textBlock.Text, out num))
            {
                _currentPencilMarks.Remove(num);
            }

            _pencilMarkCollection.Children.Remove(panel);

            // Pencil marks change first, so UpdateHighlights then finds squares against the new
            // marks.
            UpdatePencilMarks();
            UpdateHighlights();
        }

        private void RemoveHighlight(object sender, EventArgs e)
        {
            StackPanel panel = (sender as Button).Parent as StackPanel;
            TextBlock textBlock = panel.Children[1] as TextBlock;
            int num = 0;
            if (int.TryParse(textBlock.Text, out num))
            {
                _currentHighlights.Remove(num);
            }

            _highlightCollection.Children.Remove(panel);

            // Redraws only the remaining digit highlights. Tips are not redrawn here.
            UpdateHighlights();
        }

        /// <summary>
        /// Shows the text the grid control reports for a square in the status bar.
        /// </summary>
        private void Grid_DisplayToolTip(object sender, string tip)
        {
            _status.Text = tip;
        }

        /// <summary>
        /// Builds a horizontal chip with a delete button followed by a bold label. The Remove
        /// handlers read the label at index 1, so the child order must stay as it is.
        /// </summary>
        private StackPanel CreateRemovableText(RoutedEventHandler handler, string text)
        {
            StackPanel sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;

            Image img = new Image();
            img.BeginInit();
            // The relative URI is resolved against the application's base, so the image must exist
            // at this path in the app content.
            img.Source = new BitmapImage(new Uri("Content/Images/DeleteIcon.bmp", UriKind.RelativeOrAbsolute));
            img.EndInit();

            Button button = new Button();
            button.Content = img;

            TextBlock textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.FontSize = 20;
            textBlock.FontWeight = FontWeights.Bold;

            button.Click += handler;

            sp.Children.Add(button);
            sp.Children.Add(textBlock);

            return sp;
        }

        private void UpdateTipHighlights()
        {
            _grid.HighlightSquares(_currentTips);
        }

        /// <summary>
        /// Empties the tip list, then redraws the digit highlights, which clears the grid first.
        /// The final call then draws the now-empty tip list. Other handlers call this directly to
        /// reset tips.
        /// </summary>
        private void ClearPatterns_Click(object sender, RoutedEventArgs e)
        {
            _currentTips.Clear();
            UpdateHighlights();
            UpdateTipHighlights();
        }

        #endregion
    }
}
