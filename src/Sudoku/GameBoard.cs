/*
 * Holds the board's state and its WPF front end. DrawBoard builds the grid lines, symbol column
 * and status bar inside the main window. Clicks on cells and symbols change cells through
 * copy-based undo and redo, where each move is a batch of cell copies with its size in a parallel
 * count list. GetFilingInfo and SetFilingInfo turn each part of the state into a text line keyed
 * by section name, and back. ReadHint checks entries against solvedBoard, runs the solving
 * techniques on copies with hinting on, and AnalyseHintList turns the raw integers into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Markup;

namespace Sudoku {
  /// <summary>
  /// Hold internal details of the board on which the puzzle is played.
  /// </summary>
  public partial class GameBoard {
    // Board display details
    private Grid visibleGrid;                        // Parent grid for playing cells
    /// <summary>
    /// Entry 0 is the rub-out and entry k + 1 shows symbol k, so there are gameSize + 1 labels.
    /// </summary>
    private Label[] columnSymbol;                    // For labels at top
    /// <summary>
    /// Value of selectedSymbol meaning the rub-out; symbols count from 0, hence the one-place shift
    /// into columnSymbol.
    /// </summary>
    private const int selectionSymbol = -1;          // Always the first of the column symbols
    /// <summary>
    /// Either selectionSymbol or a symbol value from 0 to gameSize - 1.
    /// </summary>
    private int selectedSymbol;                      // Index of symbol chosen to play
    /// <summary>
    /// One label per symbol in the status bar, filled by UpdateStatusBar.
    /// </summary>
    private List<Label> completedNumbers = new List<Label>();
    private Brush unselectedBackground = Brushes.PowderBlue;
    private Brush unselectedForeground = Brushes.Black;
    private Brush selectedBackground = Brushes.DarkBlue;
    private Brush selectedForeground = Brushes.White;
    /// <summary>
    /// 2 for boards up to 9 by 9 and 0 for larger ones, set in DrawBoard.
    /// </summary>
    private Thickness labelPadding;                  // Dependent on grid size
    private bool arrangePossibilities;               // False means sideways
    private Thickness labelBorder = new Thickness(1.0);
    private Thickness bottomPadding = new Thickness(3.0);
    private Thickness numberPadding = new Thickness(0.0, 3.0, 0.0, 3.0);
    private Thickness noPadding = new Thickness(0.0);
    /// <summary>
    /// Raised by moves, undo, redo and restart; this class never clears it, which is left to users
    /// of ChangeOccurred.
    /// </summary>
    private bool changeOccurred;                     // Indicates need to update time record
    private bool displayingSolution;                 // To show that this is current status
    private bool showingWrong;                       // To show that this is current status
    private bool showCompleted;                      // Numbers that appear correct at all instances
    private Image imgRubOutUnselected = new Image(); // For selection column symbol
    private Image imgRubOutSelected = new Image();   // For selection column symbol (negative)
    /// <summary>
    /// Tracks whether the four coordinate grids are in playTable, so they are never added or
    /// removed twice.
    /// </summary>
    private bool labelsVisible;                      // Whether coord labels are visible
    private bool labelsAlwaysVisible;                // Whether labels should be visible on new board
    /// <summary>
    /// Replaced with new grids every time labels are added.
    /// </summary>
    private Grid topCoordGrid = new Grid();          // Parent grids of the four sets of coordinates
    private Grid leftCoordGrid = new Grid();
    private Grid bottomCoordGrid = new Grid();
    private Grid rightCoordGrid = new Grid();
    private MainWindow mainWindow;                   // Parent window

    // Details about game status
    private Status gameStatus;                       // Computer created, user created or paused
    /// <summary>
    /// How the puzzle came about. ConvertManual copies it from the search result, and it is saved
    /// on the Start line.
    /// </summary>
    private StartType gameStart;                     // How puzzle began (useful for analysis)
    /// <summary>
    /// Cell copies for undo, newest last. undoCount holds how many of them belong to each move, so
    /// one entry there may cover several cells.
    /// </summary>
    private List<Cell> undoList = new List<Cell>();  // For oldest changes first
    private List<int> undoCount = new List<int>();
    private List<Cell> redoList = new List<Cell>();   
    private List<int> redoCount = new List<int>();
    /// <summary>
    /// Set on boards used for hints; the techniques then append their evidence to hintList.
    /// </summary>
    private bool hinting;                            // So that methods know they are being used for hints
    /// <summary>
    /// Raw hint data: technique-specific integers, with the technique index or a negative code
    /// last.
    /// </summary>
    private List<int> hintList = new List<int>();    // Analysed later to decide what to display
    private GameBoard solvedBoard;
    private DifficultyRange difficulty;
    /// <summary>
    /// Position in this list is the technique index used by SolvePuzzle, creation logs, difficulty
    /// levels and hints.
    /// </summary>
    private List<AlgorithmDetail> solvingAlgorithm = new List<AlgorithmDetail>();
    
    private bool symmetry;
    private List<int> creationLog = new List<int>();
    /// <summary>
    /// Five seconds for the ConvertManual search.
    /// </summary>
    private TimeSpan convertManualTimeOut = new TimeSpan(0, 0, 5);

    // Solving lists
    private List<int>[] rowUnsolved;
    private List<int>[] columnUnsolved;
    private List<int>[] blockUnsolved;
    /// <summary>
    /// Sorted distinct candidate values per group, rebuilt by SetUpPossibilityLists.
    /// </summary>
    private List<int>[] rowPossibilities;
    private List<int>[] columnPossibilities;
    private List<int>[] blockPossibilities;

    // Board internal details
    private int rootSize;
    /// <summary>
    /// gameSize is rootSize squared and squareSize is gameSize squared: for example 3, 9 and 81.
    /// </summary>
    private int gameSize;
    private int squareSize;
    /// <summary>
    /// Index is row * gameSize + column; cell 30 on a 9 by 9 board is row 3, column 3, both counted
    /// from 0.
    /// </summary>
    private Cell[] cell;
    /// <summary>
    /// Cell indexes of each row, column and block, in ascending order, built once in the
    /// constructor.
    /// </summary>
    private List<int>[] row;
    private List<int>[] column;
    private List<int>[] block;

    #region Public Properties
    /// <summary>
    /// Current game status (read/write)
    /// </summary>
    public Status GameStatus {
      get { return gameStatus; }
      set { gameStatus = value; }
    }

    /// <summary>
    /// How game started (read/write)
    /// </summary>
    public StartType GameStart {
      get { return gameStart; }
      set { gameStart = value; }
    }

    /// <summary>
    /// Gets the xaml parent for the game grid
    /// </summary>
    /// <returns></returns>
    public Grid VisibleGrid {
      get { return visibleGrid; }
    }

    /// <summary>
    /// Gets the physical size of the parent grid in xaml
    /// </summary>
    /// <returns></returns>
    public double PhysicalSize {
      // Height set by DrawBoard; VisibleGrid is null before the first draw.
      get { return visibleGrid.Height; }
    }

    /// <summary>
    /// Gets whether or not possibilities are arranged vertically
    /// </summary>
    /// <returns></returns>
    public bool ArrangePossibilities {
      get { return arrangePossibilities; }
    }

    /// <summary>
    /// Triggers a timer logging in the calling method (read/write)
    /// </summary>
    public bool ChangeOccurred {
      get { return changeOccurred; }
      set { changeOccurred = value; }
    }

    /// <summary>
    /// Gets whether a solution trace is running or got set
    /// </summary>
    /// <value>The displaying solved.</value>
    public bool DisplayingSolution {
      get { return displayingSolution; }
      set { displayingSolution = value; }
    }

    /// <summary>
    /// Indicates when wrond entries are being shown
    /// </summary>
    public bool ShowingWrong {
      get { return showingWrong; }
      set { showingWrong = value; }
    }

    /// <summary>
    /// Gets or sets whether completed numbers should be shown
    /// (i.e. those with all their occurrences shown as correct)
    /// </summary>
    public bool ShowCompleted {
      get { return showCompleted; }
      set { showCompleted = value; }
    }

    /// <summary>
    /// Gets or sets whether coordinates should always be shown
    /// </summary>
    public bool LabelsAlwaysVisible {
      get { return labelsAlwaysVisible; }
      set { labelsAlwaysVisible = value; }
    }
    #endregion

    #region Display Methods
    /// <summary>
    /// Draws a board from an abstract grid, outer grid in xaml must
    /// currently be null
    /// </summary>
    /// <returns></returns>
    public void DrawBoard(Grid outerGrid, MainWindow mainWindow, StackPanel symbolStack) {
      // Rebuilds the whole display: window minimum size, symbol column, board grid with its lines
      // and cells, and the completion labels. Every size is derived from the window's current size
      // at call time. Any existing board and labels are cleared before the new ones are added.
      this.mainWindow = mainWindow;
      if (rootSize == 4) {
        mainWindow.MinWidth = 560.0;
        mainWindow.MinHeight = 640.0;
      }
      else {
        mainWindow.MinWidth = 480.0;
        mainWindow.MinHeight = 560.0;
      }
      // Side of the usable square, leaving 50 units of height; the board takes three quarters of
      // it. A window 800 wide and 650 high gives min(800, 600) = 600, so the board is 450 square.
      double actualSize = Math.Min(mainWindow.ActualWidth, mainWindow.ActualHeight - 50.0);

      this.arrangePossibilities = mainWindow.ArrangePossibilities;
      this.showCompleted = mainWindow.ShowCompleted;
      Thickness topPadding = new Thickness(0.0, actualSize / 40.0, 0.0, 0.0);

      if (rootSize <= 3) labelPadding = new Thickness(2.0);
      else labelPadding = new Thickness(0.0);
      columnSymbol = new Label[gameSize + 1];
      symbolStack.Children.Clear();
      imgRubOutUnselected.Source = new BitmapImage(new Uri(@"Images/RubOut.png", UriKind.Relative));
      imgRubOutSelected.Source = new BitmapImage(new Uri(@"Images/RubOutNegative.png", UriKind.Relative));
      // Starts at selectionSymbol (-1), so the rub-out occupies columnSymbol[0] and symbol i sits
      // at i + 1.
      for (int i = selectionSymbol; i < gameSize; i++) {
        columnSymbol[i + 1] = new Label();
        // Only the rub-out and the first symbol label get the top margin.
        if (i <= 0)
          columnSymbol[i + 1].Margin = topPadding;
        columnSymbol[i + 1].Width = actualSize / 20;
        // Sixteen symbols need smaller text: actualSize / 32 instead of actualSize / 25.
        columnSymbol[i + 1].FontSize = rootSize <= 3 ? actualSize / 25 : actualSize / (gameSize * 2);
        columnSymbol[i + 1].FontWeight = FontWeights.Bold;
        columnSymbol[i + 1].BorderBrush = Brushes.Black;
        columnSymbol[i + 1].BorderThickness = labelBorder;
        // The rub-out label's content is an image, set by MarkSelected.
        if (i >= 0) columnSymbol[i + 1].Content = Miscellaneous.VisibleValue(i);
        columnSymbol[i + 1].HorizontalContentAlignment = HorizontalAlignment.Center;
        columnSymbol[i + 1].VerticalContentAlignment = VerticalAlignment.Center;
        columnSymbol[i + 1].Padding = labelPadding;
        columnSymbol[i + 1].MouseLeftButtonDown += new MouseButtonEventHandler(MouseClickOnColumn);
        symbolStack.Children.Add(columnSymbol[i + 1]);
      }
      // Needs every label created first, since it recolours all of them.
      MarkSelected();

      // Remove existing visible board and analysed board from xaml windows
      if (visibleGrid != null) visibleGrid.Children.Clear();
      outerGrid.Children.Clear();
      // Coordinate labels are sized from the old grid, so they are removed now and re-added at the
      // end if they should always show.
      if (labelsVisible) AddOrRemoveLabels(false, mainWindow);

      visibleGrid = new Grid();
      visibleGrid.Background = Brushes.White;
      visibleGrid.Height = actualSize * 3.0 / 4.0;
      visibleGrid.Width = actualSize * 3.0 / 4.0;
      outerGrid.Children.Add(visibleGrid);

      // Set grid coordinates to fit in with coordinates on outer grid
      visibleGrid.SetValue(Grid.RowProperty, 1);
      // Cell (1, 1) of the outer grid; AddOrRemoveLabels places the coordinate grids around it.
      visibleGrid.SetValue(Grid.ColumnProperty, 1);

      // Create blocks and lines
      for (int i = 0; i < 2 * gameSize + 1; i++) {
        // 2 * gameSize + 1 tracks per direction: even indexes are lines, and odd ones are cell
        // tracks with the default star size.
        RowDefinition newRow = new RowDefinition();
        visibleGrid.RowDefinitions.Add(newRow);
        ColumnDefinition newCol = new ColumnDefinition();
        visibleGrid.ColumnDefinitions.Add(newCol);

        if (i % 2 == 0) {
          // Draw greyline
          GridLength lineSize = new GridLength(2.0);
          GridLength blockSize = new GridLength(4.0);
          GridLength edgeSize = new GridLength(6.0);
          GridLength gridLength;
          // Outer edges are 6 thick, every block boundary (an index that is a multiple of 2 *
          // rootSize) is 4, and other lines are 2. On 9 by 9, indexes 0 and 18 are edges and 6 and
          // 12 are block lines.
          if (i == 0 || i == 2 * gameSize) gridLength = edgeSize;
          else if (i % (2 * rootSize) == 0) gridLength = blockSize;
          else gridLength = lineSize;

          newRow.Height = gridLength;
          newCol.Width = gridLength;

          // One full-width bar on this row track and one full-height bar on the matching column
          // track.
          Rectangle rect1 = new Rectangle();
          rect1.Fill = Brushes.Black;
          rect1.SetValue(Grid.ColumnSpanProperty, 2 * gameSize + 1);
          rect1.SetValue(Grid.RowProperty, i);
          visibleGrid.Children.Add(rect1);

          Rectangle rect2 = new Rectangle();
          rect2.Fill = Brushes.Black;
          rect2.SetValue(Grid.RowSpanProperty, 2 * gameSize + 1);
          rect2.SetValue(Grid.ColumnProperty, i);
          visibleGrid.Children.Add(rect2);
        }
      }

      // Initiate cells
      for (int i = 0; i < squareSize; i++) {
        // Each cell draws itself using this board.
        Cell[i].DrawCell(this);
      }

      // Add completion numbers to status bar
      mainWindow.completionBar.Children.Clear();
      completedNumbers.Clear();
      for (int i = 0; i < gameSize; i++) {
        completedNumbers.Add(new Label());
        completedNumbers[i].Width = 12;
        completedNumbers[i].Padding = noPadding;
        completedNumbers[i].Background = unselectedBackground;
        completedNumbers[i].HorizontalContentAlignment = HorizontalAlignment.Center;
        completedNumbers[i].FontSize = 14.0;
        mainWindow.completionBar.Children.Add(completedNumbers[i]);
      }
      if (labelsAlwaysVisible) AddOrRemoveLabels(true, mainWindow);
      // Fills Remaining, Level and Completed for the current state.
      UpdateStatusBar();
    }
    #endregion

    #region Manipulating Selected Symbol and Selection Column
    /// <summary>
    /// Records which symbol is currently selected
    /// </summary>
    /// <param name="symbolNumber"></param>
    public void SelectSymbol(int symbolNumber) {
      selectedSymbol = symbolNumber;
      MarkSelected();
    }

    /// <summary>
    /// Highlights the selected symbol in the display column
    /// </summary>
    private void MarkSelected() {
      // The rub-out shows its negative image while it is selected.
      if (selectedSymbol == selectionSymbol) columnSymbol[0].Content = imgRubOutSelected;
      else columnSymbol[0].Content = imgRubOutUnselected;
      for (int i = 0; i <= gameSize; i++) {
        // Label i shows symbol i - 1; for example, selectedSymbol 4 highlights columnSymbol[5].
        if (i - 1 == selectedSymbol) {
          columnSymbol[i].Background = selectedBackground;
          columnSymbol[i].Foreground = selectedForeground;
        }
        else {
          columnSymbol[i].Background = unselectedBackground;
          columnSymbol[i].Foreground = unselectedForeground;
        }
      }
    }
    #endregion

    #region Status Bar Methods
    /// <summary>
    /// Updates the status bar of the main window
    /// </summary>
    private void UpdateStatusBar() {
      // Update UI
      mainWindow.infoLabel.Content = "Remaining: " + (displayingSolution ? 0 : squareSize - NumberSolved);
      mainWindow.infoLabel.Padding = bottomPadding;

      // Remaining is shown as 0 while the solution is displayed. Manual boards have no difficulty,
      // so the level and completion displays collapse and the method returns early.
      if (gameStatus == Status.Manual) {
        mainWindow.levelSpacer.Width = 0.0;
        mainWindow.levelLabel.Content = "";
        mainWindow.levelLabel.Padding = noPadding;
        mainWindow.completedSpacer.Width = 0.0;
        mainWindow.completedLabel.Content = "";
        mainWindow.completedLabel.Padding = noPadding;
        for (int i = 0; i < gameSize; i++) {
          completedNumbers[i].Padding = noPadding;
          completedNumbers[i].Content = "";
        }
        return;
      }

      mainWindow.levelSpacer.Width = 2.0;
      mainWindow.levelLabel.Content = "Level: " + difficulty.Name;
      mainWindow.levelLabel.Padding = bottomPadding;
      // Completion labels show only when enabled and wrong entries are not being shown. A symbol
      // counts as complete when gameSize cells hold it as Solved.
      if (showCompleted && !showingWrong) {
        mainWindow.completedSpacer.Width = 2.0;
        mainWindow.completedLabel.Content = "Completed:";
        mainWindow.completedLabel.Padding = bottomPadding;
        for (int i = 0; i < gameSize; i++) {
          completedNumbers[i].Padding = numberPadding;
          if (NumberOfValue(i) == gameSize) {
            completedNumbers[i].Content = Miscellaneous.VisibleValue(i);
          }
          else {
            completedNumbers[i].Content = "";
          }
        }
      }
      else {
        mainWindow.completedSpacer.Width = 0.0;
        mainWindow.completedLabel.Content = "";
        mainWindow.completedLabel.Padding = noPadding;
        for (int i = 0; i < gameSize; i++) {
          completedNumbers[i].Padding = noPadding;
          completedNumbers[i].Content = "";
        }
      }
    }

    /// <summary>
    /// Returns the number of occurrences of the given value
    /// within those cells whose value has been entered
    /// </summary>
    /// <param name="thisValue"></param>
    /// <returns></returns>
    private int NumberOfValue(int thisValue) {
      // Counts only cells flagged Solved.
      int squareTotal = 0;
      for (int i = 0; i < squareSize; i++) {
        if (cell[i].Solved && cell[i].SolutionValue == thisValue)
          squareTotal++;
      }
      return squareTotal;
    }
    #endregion

    #region Labels Display Methods
    /// <summary>
    /// Adds or removes the four coordinate grids around the board in playTable. Columns are
    /// lettered from A and rows numbered from 1. Adding when already visible, or removing when
    /// hidden, does nothing. Font size is board height / gameSize / 3; for example 450 / 9 / 3 is
    /// about 16.7.
    /// </summary>
    public void AddOrRemoveLabels(bool add, MainWindow mainWindow) {
      if (add) {
        if (!labelsVisible) {
          // Add coordinates around the board
          string coords = "ABCDEFGHIJKLMNOP";
          // Top coordinates
          topCoordGrid = new Grid();
          topCoordGrid.SetValue(Grid.ColumnProperty, 1);
          for (int i = 0; i < gameSize; i++) {
            topCoordGrid.ColumnDefinitions.Add(new ColumnDefinition());
            Label theLabel = new Label();
            // The letter string has 16 entries, enough for gameSize up to 16.
            theLabel.Content = coords[i];
            theLabel.FontSize = VisibleGrid.Height / gameSize / 3.0;
            theLabel.SetValue(Grid.ColumnProperty, i);
            theLabel.HorizontalContentAlignment = HorizontalAlignment.Center;
            theLabel.VerticalContentAlignment = VerticalAlignment.Bottom;
            topCoordGrid.Children.Add(theLabel);
          }

          // Bottom coordinates
          bottomCoordGrid = new Grid();
          bottomCoordGrid.SetValue(Grid.ColumnProperty, 1);
          // Row 2 of playTable lies below the board; the left grid uses column 0 and the right
          // grid column 2.
          bottomCoordGrid.SetValue(Grid.RowProperty, 2);
          for (int i = 0; i < gameSize; i++) {
            bottomCoordGrid.ColumnDefinitions.Add(new ColumnDefinition());
            Label theLabel = new Label();
            theLabel.Content = coords[i];
            theLabel.FontSize = VisibleGrid.Height / gameSize / 3.0;
            theLabel.SetValue(Grid.ColumnProperty, i);
            theLabel.HorizontalContentAlignment = HorizontalAlignment.Center;
            theLabel.VerticalContentAlignment = VerticalAlignment.Top;
            bottomCoordGrid.Children.Add(theLabel);
          }

          // Left coordinates
          leftCoordGrid = new Grid();
          leftCoordGrid.SetValue(Grid.RowProperty, 1);
          for (int i = 0; i < gameSize; i++) {
            leftCoordGrid.RowDefinitions.Add(new RowDefinition());
            Label theLabel = new Label();
            theLabel.Content = Convert.ToString(i + 1);
            theLabel.FontSize = VisibleGrid.Height / gameSize / 3.0;
            theLabel.SetValue(Grid.RowProperty, i);
            theLabel.HorizontalContentAlignment = HorizontalAlignment.Right;
            theLabel.VerticalContentAlignment = VerticalAlignment.Center;
            leftCoordGrid.Children.Add(theLabel);
          }

          // Right coordinates
          rightCoordGrid = new Grid();
          rightCoordGrid.SetValue(Grid.RowProperty, 1);
          rightCoordGrid.SetValue(Grid.ColumnProperty, 2);
          for (int i = 0; i < gameSize; i++) {
            rightCoordGrid.RowDefinitions.Add(new RowDefinition());
            Label theLabel = new Label();
            theLabel.Content = Convert.ToString(i + 1);
            theLabel.FontSize = VisibleGrid.Height / gameSize / 3.0;
            theLabel.SetValue(Grid.RowProperty, i);
            theLabel.HorizontalContentAlignment = HorizontalAlignment.Left;
            theLabel.VerticalContentAlignment = VerticalAlignment.Center;
            rightCoordGrid.Children.Add(theLabel);
          }

          mainWindow.playTable.Children.Add(topCoordGrid);
          mainWindow.playTable.Children.Add(bottomCoordGrid);
          mainWindow.playTable.Children.Add(leftCoordGrid);
          mainWindow.playTable.Children.Add(rightCoordGrid);
          labelsVisible = true;
        }
      }
      else if (labelsVisible) {
        // Removes the same grid objects that the add created.
        mainWindow.playTable.Children.Remove(rightCoordGrid);
        mainWindow.playTable.Children.Remove(leftCoordGrid);
        mainWindow.playTable.Children.Remove(bottomCoordGrid);
        mainWindow.playTable.Children.Remove(topCoordGrid);
        labelsVisible = false;
      }
    }
    #endregion

    #region Mouse Input Response Methods
    /// <summary>
    /// Handles mouse input when a cell is clicked
    /// </summary>
    /// <param name="cellIndex"></param>
    public void MouseClickOnCell(int cellIndex, MouseButtonEventArgs e) {
      // Clicks act only while the game is Active or Manual.
      if (gameStatus != Status.Active && gameStatus != Status.Manual)
        return;
      // With the rub-out chosen, only a left click on an entered, non-Given value clears it, as a
      // one-cell undo move.
      if (selectedSymbol == selectionSymbol && !cell[cellIndex].Given) {
        // Remove entry if selection is the rub-out
        if (cell[cellIndex].Solved && !cell[cellIndex].Given && e.ChangedButton == MouseButton.Left) {
          mainWindow.MakeClick();
          AddToUndoList(cell[cellIndex]);
          // Any new move discards the redo history.
          redoList.Clear();
          redoCount.Clear();
          cell[cellIndex].Solved = false;
          cell[cellIndex].ClearPossibilities();
          cell[cellIndex].DrawCell(this);
          changeOccurred = true;
        }
      }
      else if (!cell[cellIndex].Solved) {
        // Place a standard value or a possibility exclusion
        if (e.ChangedButton == MouseButton.Left) {
          mainWindow.MakeClick();

          // Remove possibilities to match new entry, if applicable
          List<Cell> undoCells = new List<Cell>();
          // Optional auto-removal strikes the chosen symbol from every unsolved peer. A peer in
          // both row and block is copied twice; undo replays copies newest first, so the earlier,
          // unchanged copy is applied last and restores the peer.
          if (mainWindow.AutoRemovePossibilities) {
            foreach (GroupType type in Enum.GetValues(typeof(GroupType))) {
              for (int i = 0; i < gameSize; i++) {     // For each row / column / block
                int groupMember = GetGroup(type, LocateCell(type, cellIndex))[i];
                if (groupMember != cellIndex && !cell[groupMember].Solved) {
                  undoCells.Add(cell[groupMember].CopyCell());
                  if (cell[groupMember].MakeImpossible(selectedSymbol))
                    cell[groupMember].DrawCell(this);
                }
              }
            }
          }
          // The clicked cell is copied last, and the whole batch forms one undo move.
          undoCells.Add(cell[cellIndex].CopyCell());
          AddListToUndoList(undoCells);

          redoList.Clear();
          redoCount.Clear();
          cell[cellIndex].Solved = true;
          cell[cellIndex].SolutionValue = selectedSymbol;
          cell[cellIndex].DrawCell(this);
        }
        else if (gameStatus == Status.Active && e.ChangedButton == MouseButton.Right) {
          // Add or remove possibility from panel
          mainWindow.MakeClick();
          // Right click, in Active games only, toggles the symbol's possibility mark as a one-cell
          // undo move.
          AddToUndoList(cell[cellIndex]);
          redoList.Clear();
          redoCount.Clear();
          if (cell[cellIndex].Possibilities.Contains(selectedSymbol))
            cell[cellIndex].MakeImpossible(selectedSymbol);
          else cell[cellIndex].MakePossible(selectedSymbol);
          cell[cellIndex].DrawCell(this);
        }
        // General effects of adding entry
        changeOccurred = true;
      }
      else if (e.ChangedButton == MouseButton.Left) {
        // If left-clicked on a solved entry, select same symbol
        SelectSymbol(cell[cellIndex].SolutionValue);
      }
      UpdateStatusBar();
    }

    /// <summary>
    /// Handles mouse input on column which displays symbols
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MouseClickOnColumn(object sender, MouseButtonEventArgs e) {
      if (gameStatus != Status.Active && gameStatus != Status.Manual)
        return;
      // Finds which label was clicked; label i stands for symbol i - 1, and label 0 for the
      // rub-out.
      for (int i = 0; i <= gameSize; i++) {
        if (sender.Equals(columnSymbol[i])) {
          SelectSymbol(i - 1);
          break;
        }
      }
    }
    #endregion

    #region Undo / redo Methods
    /// <summary>
    /// UndoListSize property
    /// </summary>
    public int UndoListSize {
      get { return undoList.Count; }
    }

    /// <summary>
    /// RedoListSize property
    /// </summary>
    public int RedoListSize {
      get { return redoList.Count; }
    }

    /// <summary>
    /// Adds a single cell to the undo list before
    /// a move is made
    /// </summary>
    /// <param name="cell"></param>
    private void AddToUndoList(Cell cell) {
      // Stores the cell's CopyCell result as a move of one cell.
      undoList.Add(cell.CopyCell());
      undoCount.Add(1);
    }

    /// <summary>
    /// Adds every unresolved cell to the undo list
    /// and clears the redo list before a move is made
    /// </summary>
    public void AddAllUnsolvedToUndoList() {
      // Saves every cell that is neither Solved nor Given as one move. No count is added when
      // there are none, keeping undoCount in step with undoList.
      int total = 0;
      for (int i = 0; i < squareSize; i++) {
        if (!cell[i].Solved && !cell[i].Given) {
          undoList.Add(cell[i].CopyCell());
          total++;
        }
      }
      if (total > 0)
        undoCount.Add(total);
      redoList.Clear();
      redoCount.Clear();
    }



    /// <summary>
    /// Adds a collection of cells to the undo list before 
    /// a move is made
    /// </summary>
    /// <param name="cellList"></param>
    private void AddListToUndoList(List<Cell> cellList) {
      // Callers pass copies already; an empty list adds no move.
      for (int i = 0; i < cellList.Count; i++) {
        undoList.Add(cellList[i]);
      }
      if (cellList.Count > 0)
        undoCount.Add(cellList.Count);
    }

    /// <summary>
    /// Reverts the last move made
    /// </summary>
    public void UndoMove() {
      // Pops the newest move. For each of its cells, the current state goes to redoList and the
      // saved copy replaces the live cell, which is then redrawn. Copies come off in reverse order
      // of saving, so a cell saved twice in one move ends in its oldest state.
      if (undoList.Count > 0) {
        int number = undoCount[undoCount.Count - 1];
        for (int i = 0; i < number; i++) {
          Cell cell = undoList[undoList.Count - 1];
          int location = cell.CellIndex;
          redoList.Add(this.cell[location].CopyCell());
          this.cell[location] = cell.CopyCell();
          undoList.RemoveAt(undoList.Count - 1);
          // Old visuals are removed before the replacement cell draws itself.
          this.cell[location].RemoveCell(this);
          this.cell[location].DrawCell(this);
        }
        // The same count goes onto redoCount, so RedoMove replays exactly this batch.
        redoCount.Add(number);
        undoCount.RemoveAt(undoCount.Count - 1);
        UpdateStatusBar();
        changeOccurred = true;
      }
    }

    /// <summary>
    /// Re-executes the last move undone
    /// </summary>
    public void RedoMove() {
      // Inverse of UndoMove: moves the newest batch from redoList back to undoList.
      if (redoList.Count > 0) {
        int number = redoCount[redoCount.Count - 1];
        for (int i = 0; i < number; i++) {
          Cell cell = redoList[redoList.Count - 1];
          int location = cell.CellIndex;
          undoList.Add(this.cell[location].CopyCell());
          this.cell[location] = cell.CopyCell();
          redoList.RemoveAt(redoList.Count - 1);
          this.cell[location].RemoveCell(this);
          this.cell[location].DrawCell(this);
        }
        undoCount.Add(number);
        redoCount.RemoveAt(redoCount.Count - 1);
        UpdateStatusBar();
        changeOccurred = true;
      }
    }
    #endregion

    // Filing methods
    #region Filing Methods
    /// <summary>
    /// Returns game status information to be saved
    /// </summary>
    /// <param name="fileIndex"></param>
    /// <returns></returns>
    public string GetFilingInfo(string fileIndex) {
      // Returns one saved line for the named section; unknown names give "tbc". Cell lists are
      // joined with ';' through CellToString, and counts are written as plain numbers. Sections
      // answered by a fixed word return at once; the others break to the final ToString.
      StringBuilder returnString = new StringBuilder();
      switch (fileIndex) {
        case "Difficulty":
          // Manual boards have no grade.
          if (gameStatus == Status.Manual) return "Unknown";
          else return difficulty.Name;
        case "Cells":
          // Compile list of cell statuses
          for (int i = 0; i < squareSize; i++) {
            returnString.Append(CellToString(cell[i]));
            if (i < squareSize - 1)
              returnString.Append(";");
          }
          break;
        // Paused games are saved as Active.
        case "Active":
          switch (gameStatus) {
            case Status.Manual:
              return "Manual";
            case Status.Finished:
              return "Finished";
            case Status.Active:
            case Status.Paused:
            default:
              return "Active";
          }
        case "UndoList":
          for (int i = 0; i < undoList.Count; i++) {
            returnString.Append(CellToString(undoList[i]));
            if (i < undoList.Count - 1)
              returnString.Append(";");
          }
          break;
        case "UndoCount":
          for (int i = 0; i < undoCount.Count; i++) {
            returnString.Append(undoCount[i]);
            if (i < undoCount.Count - 1)
              returnString.Append(";");
          }
          break;
        case "RedoList":
          for (int i = 0; i < redoList.Count; i++) {
            returnString.Append(CellToString(redoList[i]));
            if (i < redoList.Count - 1)
              returnString.Append(";");
          }
          break;
        case "RedoCount":
          for (int i = 0; i < redoCount.Count; i++) {
            returnString.Append(redoCount[i]);
            if (i < redoCount.Count - 1)
              returnString.Append(";");
          }
          break;
        // The log line is the weight total, a colon, then the indexes joined by ';'. For log 4, 5
        // that is the two weights' sum followed by ":4;5". An empty log gives an empty line.
        case "CreationLog":
          if (creationLog.Count > 0) {
            int logTotal = 0;
            for (int i = 0; i < creationLog.Count; i++)
              logTotal += solvingAlgorithm[creationLog[i]].DifficultyWeight;
            returnString.Append(logTotal.ToString() + ":");
            for (int i = 0; i < creationLog.Count; i++) {
              returnString.Append(creationLog[i]);
              if (i < creationLog.Count - 1)
                returnString.Append(";");
            }
          }
          break;
        case "Solution":
          // A solution exists only for computer-run statuses; SetFilingInfo treats "*" as no
          // solution.
          if (gameStatus == Status.Active || gameStatus == Status.Paused || gameStatus == Status.Finished) {
            for (int i = 0; i < squareSize; i++) {
              returnString.Append(CellToString(solvedBoard.Cell[i]));
              if (i < squareSize - 1)
                returnString.Append(";");
            }
          }
          else returnString.Append("*");       // Placed to make lengths uniform
          break;
        case "Start":
          switch (gameStart) {
            case StartType.Analysed:
              return "Analysed";
            case StartType.Incomplete:
              return "Incomplete";
            case StartType.Recursed:
              return "Recursed";
            case StartType.Created:
            default:
              return "Created";
          }
        default:
          return "tbc";
      }
      return returnString.ToString();
    }

    /// <summary>
    /// Sets game status information for retrieval
    /// </summary>
    /// <param name="fileIndex"></param>
    /// <param name="fileLine"></param>
    public void SetFilingInfo(string fileIndex, string fileLine) {
      // Reverses GetFilingInfo for one section. Empty lines give empty lists, because Split on ""
      // returns one empty string and Convert.ToInt32 would throw on it.
      switch (fileIndex) {
        case "Difficulty":
          difficulty = Miscellaneous.DifficultyFromName(fileLine);
          break;
        case "Cells":
          string[] entry = fileLine.Split(';');
          // Entries are placed by their position in the line; each cell also carries its own saved
          // index.
          for (int i = 0; i < entry.Length; i++)
            cell[i] = StringToCell(entry[i]);
          break;
        case "Active":
          switch (fileLine) {
            case "Manual":
              gameStatus = Status.Manual;
              break;
            case "Finished":
              gameStatus = Status.Finished;
              break;
            case "Active":
            default:
              gameStatus = Status.Active;
              break;
          }
          break;
        case "UndoList":
          undoList.Clear();
          if (fileLine != "") {
            string[] undoEntry = fileLine.Split(';');
            for (int i = 0; i < undoEntry.Length; i++)
              undoList.Add(StringToCell(undoEntry[i]));
          }
          break;
        case "UndoCount":
          undoCount.Clear();
          if (fileLine != "") {
            string[] undoCountEntry = fileLine.Split(';');
            for (int i = 0; i < undoCountEntry.Length; i++)
              undoCount.Add(Convert.ToInt32(undoCountEntry[i]));
          }
          break;
        case "RedoList":
          redoList.Clear();
          if (fileLine != "") {
            string[] redoEntry = fileLine.Split(';');
            for (int i = 0; i < redoEntry.Length; i++)
              redoList.Add(StringToCell(redoEntry[i]));
          }
          break;
        case "RedoCount":
          redoCount.Clear();
          if (fileLine != "") {
            string[] redoCountEntry = fileLine.Split(';');
            for (int i = 0; i < redoCountEntry.Length; i++)
              redoCount.Add(Convert.ToInt32(redoCountEntry[i]));
          }
          break;
        case "CreationLog":
          creationLog.Clear();
          if (fileLine != "") {
            int colonPosition = fileLine.IndexOf(':');
            string logEntry = fileLine;
            // The weight total before ':' is skipped; only the indexes are kept.
            if (colonPosition >= 0)
              logEntry = fileLine.Substring(colonPosition + 1);
            if (logEntry != "") {
              string[] logs = logEntry.Split(';');
              for (int i = 0; i < logs.Length; i++)
                creationLog.Add(Convert.ToInt32(logs[i]));
            }
          }
          break;
        case "Solution":
          if (fileLine != "*") {
            // A fresh board of the same size receives the saved solution cells.
            solvedBoard = new GameBoard(rootSize);
            string[] solLines = fileLine.Split(';');
            for (int i = 0; i < solLines.Length; i++)
              solvedBoard.Cell[i] = StringToCell(solLines[i]);
          }
          break;
        case "Start":
          switch (fileLine) {
            case "Analysed":
              gameStart = StartType.Analysed;
              break;
            case "Incomplete":
              gameStart = StartType.Incomplete;
              break;
            case "Recursed":
              gameStart = StartType.Recursed;
              break;
            case "Created":
            default:
              gameStart = StartType.Created;
              break;
          }
          break;
      }
    }

    /// <summary>
    /// Converts a cell to a string for saving
    /// </summary>
    /// <param name="cell"></param>
    /// <returns></returns>
    private string CellToString(Cell cell) {
      // Format is the index, then "-G:" or "-S:" with the value, or "-U:" with comma-separated
      // marks. A given 5 at cell 12 is "12-G:5"; an unsolved cell 13 with marks 2 and 7 is
      // "13-U:2,7". Given is checked first, so a Given cell always saves as G.
      StringBuilder result = new StringBuilder();
      result.Append(cell.CellIndex);
      if (cell.Given) {
        result.Append("-G:");
        result.Append(cell.SolutionValue);
      }
      else if (cell.Solved) {
        result.Append("-S:");
        result.Append(cell.SolutionValue);
      }
      else {
        result.Append("-U:");
        int length = cell.Possibilities.Count;
        for (int i = 0; i < length; i++) {
          result.Append(cell.Possibilities[i]);
          if (i < length - 1)
            result.Append(",");
        }
      }
      return result.ToString();
    }

    /// <summary>
    /// Converts a string back to a cell during retrieval
    /// </summary>
    /// <param name="cellString"></param>
    /// <returns></returns>
    private Cell StringToCell(string cellString) {
      // The index is the text before the first '-', the status letter follows it, and values
      // follow the ':'; "13-U:" yields a cell with no marks.
      Cell returnCell = new Cell(Convert.ToInt32(cellString.Substring(0, cellString.IndexOf('-'))));
      string status = cellString.Substring(cellString.IndexOf('-') + 1, 1);
      switch (status) {
        case "G":
          returnCell.Given = true;
          returnCell.SolutionValue = Convert.ToInt32(cellString.Substring(cellString.IndexOf(':') + 1));
          break;
        case "S":
          returnCell.Solved = true;
          returnCell.SolutionValue = Convert.ToInt32(cellString.Substring(cellString.IndexOf(':') + 1));
          break;
        case "U":
          string possibilityString = cellString.Substring(cellString.IndexOf(':') + 1);
          if (possibilityString != "") {
            string[] possibilities = possibilityString.Split(',');
            for (int i = 0; i < possibilities.Length; i++)
              returnCell.Possibilities.Add(Convert.ToInt32(possibilities[i]));
          }
          break;
      }
      return returnCell;
    }
    #endregion

    #region Fault Finding Methods
    /// <summary>
    /// Checks if all entered solution values are correct
    /// </summary>
    /// <returns></returns>
    public bool CheckSolution() {
      // Only a completely filled board can be correct; every value is then compared with
      // solvedBoard.
      if (!AllFilled) return false;
      bool isCorrect = true;
      for (int i = 0; i < squareSize; i++)
        if (cell[i].SolutionValue != solvedBoard.cell[i].SolutionValue)
          isCorrect = false;
      return isCorrect;
    }

    /// <summary>
    /// Puts board back to original position
    /// </summary>
    public void RestartGame() {
      // Clears every non-Given cell and its marks, and drops the undo and redo history.
      for (int i = 0; i < squareSize; i++) {
        if (!cell[i].Given) {
          cell[i].Solved = false;
          cell[i].Possibilities.Clear();
        }
        undoList.Clear();
        undoCount.Clear();
        redoList.Clear();
        redoCount.Clear();
        changeOccurred = true;
      }
    }
    #endregion

    #region Hint Methods
    /// <summary>
    /// Returns a hint describing the next step the user can take
    /// </summary>
    /// <returns></returns>
    public string ReadHint() {
      // Builds a hint in stages. First come wrong entries, then a single found with fresh full
      // marks, then correct values missing from the user's own marks, and finally any technique
      // applied to the user's marks. Each stage leaves hintList ending in the code AnalyseHintList
      // dispatches on.
      bool wrongEntries = false;
      hintList.Clear();
      // Wrong entries are (cell, value) pairs, followed by the code -1.
      for (int i = 0; i < squareSize; i++) {
        if (cell[i].Solved && cell[i].SolutionValue != solvedBoard.Cell[i].SolutionValue) {
          hintList.Add(i);
          hintList.Add(cell[i].SolutionValue);
          wrongEntries = true;
        }
      }
      if (wrongEntries) {
        hintList.Add(-1);
        return AnalyseHintList(hintList);
      }

      // Look for a simple step on a board with all possibilities shown
      GameBoard testBoard = CopyBoard();
      // A copy with fresh marks, trying only techniques 3 and 4, gives a plain single when one
      // exists. The copy's list becomes this board's hintList, which the text methods read.
      hintList = testBoard.GetUnanalysedHint(true);
      if (hintList.Count > 0)
        return AnalyseHintList(hintList);

      // Check that the user's possibilities include the correct values
      bool missingPossibilities = false;
      // Next, cells whose marks lack the correct value are listed as indexes, followed by the code
      // -2.
      for (int i = 0; i < squareSize; i++) {
        if (!cell[i].Solved && !cell[i].Possibilities.Contains(solvedBoard.Cell[i].SolutionValue)) {
          hintList.Add(i);
          missingPossibilities = true;
        }
      }
      if (missingPossibilities) {
        hintList.Add(-2);
        return AnalyseHintList(hintList);
      }

      // Work from the user's own possibilities
      testBoard = CopyBoard();
      // Last, the techniques run on the user's own marks without resetting them.
      hintList = testBoard.GetUnanalysedHint(false);
      string algorithmName = "";
      if (hintList.Count > 0) {
        int algorithm = hintList[hintList.Count - 1];
        // Indexes above 4 prefix the technique's name in quotes.
        if (algorithm > 4)
          algorithmName = "\"" + solvingAlgorithm[algorithm].Name + "\"\n\n";
      }
      return algorithmName + AnalyseHintList(hintList);
    }

    /// <summary>
    /// Runs the solving algorithms in turn until one acts, and returns
    /// the raw hint details with the algorithm index last
    /// </summary>
    /// <param name="resetPossibilities"></param>
    /// <returns></returns>
    public List<int> GetUnanalysedHint(bool resetPossibilities) {
      // Runs techniques in index order until one acts, and returns its hint data followed by its
      // index, or an empty list. With resetPossibilities, marks are rebuilt and only indexes 3 and
      // 4 are tried. Otherwise it starts at 0 and skips 1 and 2, which record no hint data.
      // ReadHint calls it on copies, because the acting technique changes the board.
      int algorithmTotal = solvingAlgorithm.Count;
      if (resetPossibilities)
        SetUpPossibilities();
      SetUpUnsolvedLists();
      SetUpPossibilityLists();
      hinting = true;
      hintList.Clear();
      bool acted;
      int algorithm;
      if (resetPossibilities) algorithm = 3;
      else algorithm = 0;
      do {
        acted = solvingAlgorithm[algorithm].Method();
        if (acted) {
          hintList.Add(algorithm);
        }
        else {
          algorithm++;
          if (algorithm == 1) algorithm = 3;     // Skip the multiple hidden singles
        }
        // With reset marks, reaching index 5 ends the search.
        if (acted || (algorithm >= 5 && resetPossibilities))
          break;
      } while (algorithm < algorithmTotal);
      return hintList;
    }

    /// <summary>
    /// Turns a raw hint list into text for the user
    /// </summary>
    /// <param name="hintList"></param>
    /// <returns></returns>
    private string AnalyseHintList(List<int> hintList) {
      // Dispatches on the last entry: -1 and -2 are ReadHint's own codes, and 0 and 3 to 19 are
      // technique indexes. Anything else is printed raw.
      if (hintList.Count == 0)
        return "No logical method known to the program will help in this situation, so no hint is available.";
      switch (hintList[hintList.Count - 1]) {
        case -2: return MissingPossibilityHint();
        case -1: return WrongEntryHint();
        case 0: return DirectPossibilityRemoveHint();
        case 3: return ExposedSingleHint();
        case 4: return HiddenSingleHint();
        case 5: return ExposedPairHint();
        case 6: return PointersHint();
        case 7: return BlockLineRemovalHint();
        case 8: return HiddenPairHint();
        case 9: return ExposedTripleHint();
        case 10: return HiddenTripleHint();
        case 11: return ExposedQuadHint();
        case 12: return HiddenQuadHint();
        case 13: return XWingHint();
        case 14: return YWingHint();
        case 15: return ZWingHint();
        case 16: return SwordfishHint();
        case 17: return ParityChainOnHint();
        case 18: return ParityChainOffHint();
        case 19: return JellyfishHint();
        default: return UnprocessedHint(hintList[hintList.Count - 1]);
      }
    }

    private string MissingPossibilityHint() {
      string hint;
      // Here hintList holds the flagged cells plus the -2 code. If its count exceeds a quarter of
      // the unsolved cells, the user gets general advice. For example, 40 unsolved gives 10, and
      // ten flagged cells make 11 entries, so the advice is shown.
      if (hintList.Count > (squareSize - NumberSolved) / 4) {
        hint = "To get all hints at this level you must work by eliminating possibilities. ";
        hint += "In several cells the correct possibility is not shown\n\n";
        hint += "You may like to try using the \"Show All Possibilities\" button ";
        hint += "(if you have not already done so) and work from there";
      }
      else {
        // Next(Count - 1) never picks the trailing code.
        int choice = new Random().Next(hintList.Count - 1);
        hint = "The correct value is not shown as a possibility in cell " + OutputCellReference(hintList[choice]);
      }
      return hint;
    }

    private string WrongEntryHint() {
      // Entries are pairs before the code; Next(pairs) * 2 picks a random pair's cell position, so
      // 5 entries give 0 or 2.
      int choice = new Random().Next((hintList.Count - 1) / 2) * 2;
      return "You have made a mistake.\n\n" + "The value " + Miscellaneous.VisibleValue(hintList[choice + 1]) +
        " entered in cell " + OutputCellReference(hintList[choice]) + " is incorrect";
    }

    /// <summary>
    /// Same pair layout as WrongEntryHint: cell, then the value removed.
    /// </summary>
    private string DirectPossibilityRemoveHint() {
      int choice = new Random().Next((hintList.Count - 1) / 2) * 2;
      return " The value " + Miscellaneous.VisibleValue(hintList[choice + 1]) +
        " cannot be a possibility in cell " + OutputCellReference(hintList[choice]);
    }

    private string HiddenSingleHint() {
      // Entries are (cell, group kind, value) triples; the group number is derived from the cell.
      int choice = new Random().Next((hintList.Count - 1) / 3) * 3;
      return "Cell " + OutputCellReference(hintList[choice]) + " is the only place in " + OutputGroupType(hintList[choice + 1]) +
        " " + OutputGroupReference(LocateCell(IntToGroupType(hintList[choice + 1]), hintList[choice]), hintList[choice + 1]) +
        " which can contain the value " + Miscellaneous.VisibleValue(hintList[choice + 2]);
    }

    private string ExposedSingleHint() {
      int choice = new Random().Next((hintList.Count - 1) / 2) * 2;
      return "The only possible value for cell " + OutputCellReference(hintList[choice]) + " is " + Miscellaneous.VisibleValue(hintList[choice + 1]);
    }

    /// <summary>
    /// Reads only the first recorded pair, since ExposedPair writes hint data once.
    /// </summary>
    private string ExposedPairHint() {
      string hint = "The two values " + Miscellaneous.VisibleValue(hintList[3]) + " and " + Miscellaneous.VisibleValue(hintList[4]);
      hint += " are the only possibilities in cells " + OutputCellReference(hintList[0]) + " and " + OutputCellReference(hintList[1]);
      hint += ", and they are in the same " + OutputGroupType(hintList[2]) + ". They must therefore be in these two positions and";
      hint += " so cannot occur elsewhere in that " + OutputGroupType(hintList[2]) + ". They may be removed as possibilities from";
      hint += " other cells in the " + OutputGroupType(hintList[2]);
      return hint;
    }

    /// <summary>
    /// hintList: block, line kind, line number, value.
    /// </summary>
    private string PointersHint() {
      string hint = "In block " + OutputGroupReference(hintList[0], 2) + " every occurrence of the value " + Miscellaneous.VisibleValue(hintList[3]);
      hint += " lies in " + OutputGroupType(hintList[1]) + " " + OutputGroupReference(hintList[2], hintList[1]) + "\n";
      hint += "Since " + Miscellaneous.VisibleValue(hintList[3]) + " must appear in this block, it must be in one of these";
      hint += " cells, so it cannot occur in any other cells in this " + OutputGroupType(hintList[1]);
      hint += ". The possibility marks for " + Miscellaneous.VisibleValue(hintList[3]) + " can be deleted from these other cells.";
      return hint;
    }

    /// <summary>
    /// Same layout as PointersHint; the block reference uses kind 2.
    /// </summary>
    private string BlockLineRemovalHint() {
      string hint = "In " + OutputGroupType(hintList[1]) + " " + OutputGroupReference(hintList[2], hintList[1]) + " every occurrence of value ";
      hint += Miscellaneous.VisibleValue(hintList[3]) + " lies in block " + OutputGroupReference(hintList[0], 2) + "\n";
      hint += "Since " + Miscellaneous.VisibleValue(hintList[3]) + " must appear in this " + OutputGroupType(hintList[1]);
      hint += ", it must be in one of these cells, so it cannot occur in any other cells in this block. The possibility marks for ";
      hint += Miscellaneous.VisibleValue(hintList[3]) + " can be deleted from these other cells";
      return hint;
    }

    /// <summary>
    /// Layout: cell, value, cell, value, group kind; the group number comes from the first cell.
    /// </summary>
    private string HiddenPairHint() {
      string hint = "The two values " + Miscellaneous.VisibleValue(hintList[1]) + " and " + Miscellaneous.VisibleValue(hintList[3]);
      hint += " only appear as possibilities in cells " + OutputCellReference(hintList[0]) + " and " + OutputCellReference(hintList[2]);
      hint += " of " + OutputGroupType(hintList[4]) + " " + OutputGroupReference(LocateCell(IntToGroupType(hintList[4]), hintList[0]), hintList[4]);
      hint += ". They must therefore be the solution values for these cells, and other possibilities in these cells can be removed";
      return hint;
    }

    /// <summary>
    /// Layout: three cell and value pairs, then the group kind at position 6.
    /// </summary>
    private string ExposedTripleHint() {
      string hint = "The three values " + Miscellaneous.VisibleValue(hintList[1]) + ", " + Miscellaneous.VisibleValue(hintList[3]) + " and ";
      hint += Miscellaneous.VisibleValue(hintList[5]) + " are the only possibilities in cells " + OutputCellReference(hintList[0]) + ", ";
      hint += OutputCellReference(hintList[2]) + " and " + OutputCellReference(hintList[4]);
      hint += ", and they are in the same " + OutputGroupType(hintList[6]) + ". They must therefore be in these three positions and";
      hint += " so cannot occur elsewhere in the same " + OutputGroupType(hintList[6]) + ". They may be removed as possibilities from";
      hint += " other cells in the " + OutputGroupType(hintList[6]);
      return hint;
    }

    private string HiddenTripleHint() {
      string hint = "The three values " + Miscellaneous.VisibleValue(hintList[1]) + ", " + Miscellaneous.VisibleValue(hintList[3]) + " and ";
      hint += Miscellaneous.VisibleValue(hintList[5]) + " only appear as possibilities in cells " + OutputCellReference(hintList[0]) + ", ";
      hint += OutputCellReference(hintList[2]) + " and " + OutputCellReference(hintList[4]);
      hint += " of " + OutputGroupType(hintList[6]) + " " + OutputGroupReference(LocateCell(IntToGroupType(hintList[6]), hintList[0]), hintList[6]);
      hint += ". They must therefore be the solution values for these cells, and other possibilities in these cells can be removed";
      return hint;
    }

    private string ExposedQuadHint() {
      string hint = "The four values " + Miscellaneous.VisibleValue(hintList[1]) + ", " + Miscellaneous.VisibleValue(hintList[3]) + ", ";
      hint += Miscellaneous.VisibleValue(hintList[5]) + " and " + Miscellaneous.VisibleValue(hintList[7]);
      hint += " are the only possibilities in cells " + OutputCellReference(hintList[0]) + ", " + OutputCellReference(hintList[2]) + ", ";
      hint += OutputCellReference(hintList[4]) + " and " + OutputCellReference(hintList[6]);
      hint += ", and they are in the same " + OutputGroupType(hintList[8]) + ". They must therefore be in these four positions and";
      hint += " so cannot occur elsewhere in the same " + OutputGroupType(hintList[8]) + ". They may be removed as possibilities from";
      hint += " other cells in the " + OutputGroupType(hintList[8]);
      return hint;
    }

    private string HiddenQuadHint() {
      string groupReference = OutputGroupReference(LocateCell(IntToGroupType(hintList[8]), hintList[0]), hintList[8]);
      string hint = "The four values " + Miscellaneous.VisibleValue(hintList[1]) + ", " + Miscellaneous.VisibleValue(hintList[3]) + ", ";
      hint += Miscellaneous.VisibleValue(hintList[5]) + " and " + Miscellaneous.VisibleValue(hintList[7]);
      hint += " only appear as possibilities in cells " + OutputCellReference(hintList[0]) + ", ";
      hint += OutputCellReference(hintList[2]) + ", " + OutputCellReference(hintList[4]) + " and " + OutputCellReference(hintList[6]);
      hint += " of " + OutputGroupType(hintList[8]) + " " + groupReference;
      hint += ". They must therefore be the solution values for these cells, and other possibilities in these cells can be removed";
      return hint;
    }

    /// <summary>
    /// Layout: four corner cells, the value, then the line kind (0 for row, 1 for column).
    /// </summary>
    private string XWingHint() {
      string lineType = OutputGroupType(hintList[5]);
      // 1 - kind swaps row and column, giving the cross direction.
      string crossType = OutputGroupType(1 - hintList[5]);
      string firstLine = OutputGroupReference(LocateCell(IntToGroupType(hintList[5]), hintList[0]), hintList[5]);
      string secondLine = OutputGroupReference(LocateCell(IntToGroupType(hintList[5]), hintList[2]), hintList[5]);
      string hint = "The value " + Miscellaneous.VisibleValue(hintList[4]) + " appears as a possiblity in two places in ";
      hint += lineType + " " + firstLine + " (cells " + OutputCellReference(hintList[0]) + " and " + OutputCellReference(hintList[1]);
      hint += ") and also in " + lineType + " " + secondLine + " (cells " + OutputCellReference(hintList[2]);
      hint += " and " + OutputCellReference(hintList[3]) + "). In the solution this value must appear in one of these cells in the first ";
      hint += lineType + " and in one of these cells in the second " + lineType + ". However, they are in the same " + crossType;
      hint += "s, so in one " + lineType + " the value must be in one " + crossType + " and the other in the other. (The value ";
      hint += Miscellaneous.VisibleValue(hintList[4]) + " must be in cells " + OutputCellReference(hintList[0]) + " and ";
      hint += OutputCellReference(hintList[3]) + ", or else in cells " + OutputCellReference(hintList[1]) + " and ";
      hint += OutputCellReference(hintList[2]) + ") This means that " + Miscellaneous.VisibleValue(hintList[4]) + " cannot appear ";
      hint += "in any other cell in either of these " + crossType + "s, so may be removed as a possibility there.";
      return hint;
    }

    /// <summary>
    /// Shows the pivot's two values in ascending order.
    /// </summary>
    private string YWingHint() {
      string lowValue;
      string highValue;
      if (hintList[4] < hintList[5]) {
        lowValue = Miscellaneous.VisibleValue(hintList[4]);
        highValue = Miscellaneous.VisibleValue(hintList[5]);
      }
      else {
        lowValue = Miscellaneous.VisibleValue(hintList[5]);
        highValue = Miscellaneous.VisibleValue(hintList[4]);
      }
      string hint = "The cell " + OutputCellReference(hintList[0]) + " has only two possibilities, and must take one of the values ";
      hint += lowValue + " or " + highValue;
      hint += ". Each of the two cells " + OutputCellReference(hintList[1]) + " and " + OutputCellReference(hintList[2]);
      hint += " is in the same row, column or block as cell " + OutputCellReference(hintList[0]) + ". Also, each of these two shares ";
      hint += "a possibility value with cell " + OutputCellReference(hintList[0]) + ", and each has only one other possibility ";
      hint += "which is the same in each case. ";
      hint += "If cell " + OutputCellReference(hintList[0]) + " were to take the value " + Miscellaneous.VisibleValue(hintList[4]);
      hint += " then cell " + OutputCellReference(hintList[1]) + " could not also be " + Miscellaneous.VisibleValue(hintList[4]) + " so must be ";
      hint += Miscellaneous.VisibleValue(hintList[6]) + ". On the other hand, if " + OutputCellReference(hintList[0]) + " were ";
      hint += Miscellaneous.VisibleValue(hintList[5]) + ", then " + OutputCellReference(hintList[2]) + " could not be ";
      hint += Miscellaneous.VisibleValue(hintList[5]) + " so must be " + Miscellaneous.VisibleValue(hintList[6]);
      hint += ". It follows that one of the two cells " + OutputCellReference(hintList[1]) + " or " + OutputCellReference(hintList[2]);
      hint += " must contain " + Miscellaneous.VisibleValue(hintList[6]) + ".\n\n";
      hint += "Now look at cell " + OutputCellReference(hintList[3]) + ". This is in the same row, column or block as each of the cells ";
      hint += OutputCellReference(hintList[1]) + " and " + OutputCellReference(hintList[2]) + ", one of which must contain the value ";
      hint += Miscellaneous.VisibleValue(hintList[6]) + ". It follows that cell " + OutputCellReference(hintList[3]) + " cannot be ";
      hint += Miscellaneous.VisibleValue(hintList[6]) + ", so this value can be removed as a possibility from this cell.";
      return hint;
    }

    /// <summary>
    /// Finds the pivot values other than the common one, and which wing holds the first of them, so
    /// the text can say which wing is forced by which pivot value. hintList[5] to [7] are the
    /// pivot's values, and [8] and [9] the second cell's.
    /// </summary>
    private string ZWingHint() {
      int commonValue = hintList[4];
      int firstOtherValue = 0;
      int secondOtherValue = 0;
      if (hintList[5] == commonValue) {
        firstOtherValue = hintList[6];
        secondOtherValue = hintList[7];
      }
      else if (hintList[6] == commonValue) {
        firstOtherValue = hintList[5];
        secondOtherValue = hintList[7];
      }
      else {
        firstOtherValue = hintList[5];
        secondOtherValue = hintList[6];
      }
      string tripleCell = OutputCellReference(hintList[0]);
      string firstPairCell;
      string secondPairCell;
      if (hintList[8] == firstOtherValue || hintList[9] == firstOtherValue) {
        firstPairCell = OutputCellReference(hintList[1]);
        secondPairCell = OutputCellReference(hintList[2]);
      }
      else {
        firstPairCell = OutputCellReference(hintList[2]);
        secondPairCell = OutputCellReference(hintList[1]);
      }
      string targetCell = OutputCellReference(hintList[3]);
      string common = Miscellaneous.VisibleValue(commonValue);
      string firstOther = Miscellaneous.VisibleValue(firstOtherValue);
      string secondOther = Miscellaneous.VisibleValue(secondOtherValue);
      string hint = "Look at the three cells " + tripleCell + ", " + firstPairCell + " and " + secondPairCell;
      hint += ". The first of these (cell " + tripleCell + ") has three possible values (it could be ";
      hint += Miscellaneous.VisibleValue(hintList[5]) + ", " + Miscellaneous.VisibleValue(hintList[6]) + " or ";
      hint += Miscellaneous.VisibleValue(hintList[7]) + "). The other two cells each have two of these values as possibilities, ";
      hint += "and all three cells have the value " + common + " as a possibility. Also, each of the two cells ";
      hint += firstPairCell + " and " + secondPairCell + " is in the same row, column or block as cell " + tripleCell + ".\n\n";
      hint += "Consider each of the three possible values for " + tripleCell + ". The cell might contain " + common;
      hint += " (the possibility value it shares with the other two cells). ";
      hint += "If instead it contains " + firstOther + " then cell " + firstPairCell + " cannot ";
      hint += "also contain " + firstOther + ", so it must contain " + common + ". The third possibility is that ";
      hint += tripleCell + " contains " + secondOther + ", and in this case it follows that cell " + secondPairCell;
      hint += " cannot contain " + secondOther + " so must be set to " + common + ". We therefore know that one of these ";
      hint += "three cells must contain a " + common + ".\n\n";
      hint += "Now look at cell " + targetCell + ". This is in the same row, column or block as each of ";
      hint += "the cells " + tripleCell + ", " + firstPairCell + " and " + secondPairCell + ". Since we know that at least one ";
      hint += "of these three cells must contain " + common + ", we can deduce that cell " + targetCell;
      hint += " cannot itself contain " + common + ", so this value can be removed as a possibility from cell ";
      hint += targetCell + ".";
      return hint;
    }

    /// <summary>
    /// Lines and cross lines are sorted for display; hintList[6] is the value and [7] the line
    /// kind.
    /// </summary>
    private string SwordfishHint() {
      List<int> lines = new List<int>();
      for (int i = 0; i < 3; i++)
        lines.Add(hintList[i]);
      lines.Sort();
      List<int> crossLines = new List<int>();
      for (int i = 0; i < 3; i++)
        crossLines.Add(hintList[i + 3]);
      crossLines.Sort();
      int lineType = hintList[7];
      string hint = "Look at occurrences of the value " + Miscellaneous.VisibleValue(hintList[6]) + " as possibilities ";
      hint += "in the three " + OutputGroupType(lineType) + "s " + OutputGroupReference(lines[0], lineType) + ", ";
      hint += OutputGroupReference(lines[1], lineType) + " and " + OutputGroupReference(lines[2], lineType);
      hint += ". The value must be located in one of the available positions in each of these three " + OutputGroupType(lineType);
      hint += "s. However, each of these is in one of the three " + OutputGroupType(1 - lineType) + "s ";
      hint += OutputGroupReference(crossLines[0], 1 - lineType) + ", " + OutputGroupReference(crossLines[1], 1 - lineType);
      hint += " and " + OutputGroupReference(crossLines[2], 1 - lineType) + ". It follows that the value ";
      hint += Miscellaneous.VisibleValue(hintList[6]) + " must appear in each of these three " + OutputGroupType(1 - lineType);
      hint += "s in one of these " + OutputGroupType(lineType) + "s (in some order). This means that the value ";
      hint += Miscellaneous.VisibleValue(hintList[6]) + " cannot occur in any other position in any of these ";
      hint += OutputGroupType(1 - lineType) + "s. It can therefore be removed as a possibility from all cells in ";
      hint += OutputGroupType(1 - lineType) + "s " + OutputGroupReference(crossLines[0], 1 - lineType) + ", ";
      hint += OutputGroupReference(crossLines[1], 1 - lineType) + " and " + OutputGroupReference(crossLines[2], 1 - lineType);
      hint += " which are not in " + OutputGroupType(lineType) + "s " + OutputGroupReference(lines[0], lineType) + ", ";
      hint += OutputGroupReference(lines[1], lineType) + " or " + OutputGroupReference(lines[2], lineType) + ".";
      return hint;
    }

    /// <summary>
    /// Unpacks the two chain halves stored after three header entries (value and the two half
    /// sizes), then the two clashing cells.
    /// </summary>
    private string ParityChainOnHint() {
      List<int>[] chains = new List<int>[2];
      chains[0] = new List<int>();
      chains[1] = new List<int>();
      int[] chainStart = new int[2];
      int[] chainLength = new int[2];
      chainStart[0] = 3;
      chainLength[0] = hintList[1];
      chainStart[1] = 3 + hintList[1];
      chainLength[1] = hintList[2];
      // The clashing cells follow both halves; both lie in the same half, so the chain between
      // them has an odd number of cells, with both ends in 1st, 3rd... positions.
      int firstClash = 3 + hintList[1] + hintList[2];
      int secondClash = firstClash + 1;
      for (int i = 0; i < 2; i++)
        for (int j = chainStart[i]; j < chainStart[i] + chainLength[i]; j++)
          chains[i].Add(hintList[j]);
      // Rebuilds the shortest linked path between the clashing cells, for display.
      List<int> chain = GetMinimizedChain(hintList[0], hintList[firstClash], hintList[secondClash], chains);
      string hint = ChainIntro(chain);
      hint += "\n\nHowever the two cells " + OutputCellReference(hintList[secondClash]) + " and " + OutputCellReference(hintList[firstClash]);
      hint += " are both odd-numbered cells in this chain, and are also both in the same row, column or block. They cannot both ";
      hint += "contain " + Miscellaneous.VisibleValue(hintList[0]) + ". Therefore it must be the even-numbered cells in the ";
      hint += "chain (";
      // Odd indexes counted from 0 are the cells counted 2nd, 4th... from 1: the opposite half to
      // the clash.
      for (int i = 0; i < chain.Count; i++) {
        if (i % 2 == 1) {
          hint += OutputCellReference(chain[i]);
          if (i < chain.Count - 2)
            hint += ", ";
        }
      }
      hint += ") which contain " + Miscellaneous.VisibleValue(hintList[0]) + ". They can be set to this value, and the value ";
      hint += "can be removed as a possibility from the other cells in the chain.";
      return hint;
    }

    /// <summary>
    /// Same layout as ParityChainOnHint, followed by the two touched chain cells and the target.
    /// The touched cells are in opposite halves, so the chain between them has an even number of
    /// cells.
    /// </summary>
    private string ParityChainOffHint() {
      List<int>[] chains = new List<int>[2];
      chains[0] = new List<int>();
      chains[1] = new List<int>();
      int[] chainStart = new int[2];
      int[] chainLength = new int[2];
      chainStart[0] = 3;
      chainLength[0] = hintList[1];
      chainStart[1] = 3 + hintList[1];
      chainLength[1] = hintList[2];
      int firstTouch = 3 + hintList[1] + hintList[2];
      int secondTouch = firstTouch + 1;
      int target = secondTouch + 1;
      for (int i = 0; i < 2; i++)
        for (int j = chainStart[i]; j < chainStart[i] + chainLength[i]; j++)
          chains[i].Add(hintList[j]);
      List<int> chain = GetMinimizedChain(hintList[0], hintList[firstTouch], hintList[secondTouch], chains);
      string hint = ChainIntro(chain);
      hint += "\n\nThe two cells " + OutputCellReference(hintList[secondTouch]) + " and " + OutputCellReference(hintList[firstTouch]);
      hint += " are in opposite halves of this chain, so one of them must ";
      hint += "contain " + Miscellaneous.VisibleValue(hintList[0]) + ". However, the cell " + OutputCellReference(hintList[target]);
      hint += " is in the same row, column or block as " + OutputCellReference(hintList[secondTouch]) + " and also in the same ";
      hint += "row, column or block as " + OutputCellReference(hintList[firstTouch]) + ". Since one of these two must contain ";
      hint += Miscellaneous.VisibleValue(hintList[0]) + ", this value can be removed as a possibility from cell ";
      hint += OutputCellReference(hintList[target]) + ".";
      return hint;
    }

    /// <summary>
    /// Returns the shortest linked chain running from loc1 back to loc0
    /// through the two halves of a parity chain
    /// </summary>
    /// <param name="testValue"></param>
    /// <param name="loc0"></param>
    /// <param name="loc1"></param>
    /// <param name="chains"></param>
    /// <returns></returns>
    private List<int> GetMinimizedChain(int testValue, int loc0, int loc1, List<int>[] chains) {
      // Finds the shortest chain of conjugate links between two cells of a parity chain. Growing
      // outward from loc0 one half at a time, each cell records a neighbour in the other half one
      // step nearer to loc0. The path is then read from loc1 by following those links.
      // FindUniqueOther needs fresh unsolved lists, so they are rebuilt first.
      SetUpUnsolvedLists();
      int half;
      if (chains[0].Contains(loc0)) half = 0;
      else half = 1;

      // For each cell in the chain, record the linked cell nearer to loc0
      List<int>[] links = new List<int>[2];
      for (int i = 0; i < 2; i++) {
        links[i] = new List<int>();
        for (int j = 0; j < chains[i].Count; j++)
          links[i].Add(-1);
      }
      // loc0 links to itself, marking it as reached.
      links[half][chains[half].IndexOf(loc0)] = loc0;
      int[] remaining = new int[2];
      // Counts of cells still without a link in each half.
      remaining[half] = links[half].Count - 1;
      remaining[1 - half] = links[1 - half].Count;
      while (remaining[0] > 0 || remaining[1] > 0) {
        half = 1 - half;
        for (int j = 0; j < chains[half].Count; j++) {
          if (links[half][j] == -1) {
            for (int k = 0; k < chains[1 - half].Count; k++) {
              if (links[1 - half][k] != -1) {
                GroupType type = GroupType.row;
                bool check = false;
                while (!check) {
                  // A link is taken only if the cell is still unlinked and the two cells are the
                  // only marks in a shared row, column or block.
                  if (FindUniqueOther(testValue, chains[half][j], type) == chains[1 - half][k] && links[half][j] == -1) {
                    links[half][j] = chains[1 - half][k];
                    remaining[half]--;
                  }
                  switch (type) {
                    case GroupType.row: type = GroupType.column; break;
                    case GroupType.column: type = GroupType.block; break;
                    default: check = true; break;
                  }
                }
              }
            }
          }
        }
      }

      // Follow the links from loc1 back to loc0
      List<int> chain = new List<int>();
      chain.Add(loc1);
      if (chains[0].Contains(loc1)) half = 0;
      else half = 1;
      int current = loc1;
      // Links alternate halves, so half flips at each step until loc0 is reached.
      do {
        int position = chains[half].IndexOf(current);
        current = links[half][position];
        chain.Add(current);
        half = 1 - half;
      } while (current != loc0);
      return chain;
    }

    /// <summary>
    /// Lists the chain, then its 1st, 3rd... cells, then its 2nd, 4th... cells, reading the value
    /// from hintList[0].
    /// </summary>
    private string ChainIntro(List<int> minimizedChain) {
      string hint = "Look at the \"unsolved\" cells which contain " + Miscellaneous.VisibleValue(hintList[0]) + " as a possibility. ";
      hint += "If in any row, column or block there are just two such cells, then they form a pair of which one of the two must contain ";
      hint += Miscellaneous.VisibleValue(hintList[0]) + " and the other must not.\n\n";
      hint += "The cells ";
      for (int i = 0; i < minimizedChain.Count; i++) {
        hint += OutputCellReference(minimizedChain[i]);
        if (i < minimizedChain.Count - 1)
          hint += ",";
        hint += " ";
      }
      hint += "form a linked chain, in which each two adjacent cells (when taken in this order) form such a pair. ";
      hint += "It follows that either the odd-numbered cells in this chain (1st, 3rd, etc - ";
      for (int i = 0; i < minimizedChain.Count; i++) {
        if (i % 2 == 0) {
          hint += OutputCellReference(minimizedChain[i]);
          if (i < minimizedChain.Count - 2)
            hint += ", ";
        }
      }
      hint += ") have the value " + Miscellaneous.VisibleValue(hintList[0]) + " or else the others (";
      for (int i = 0; i < minimizedChain.Count; i++) {
        if (i % 2 == 1) {
          hint += OutputCellReference(minimizedChain[i]);
          if (i < minimizedChain.Count - 2)
            hint += ", ";
        }
      }
      hint += ") do.";
      return hint;
    }

    private string JellyfishHint() {
      List<int> lines = new List<int>();
      for (int i = 0; i < 4; i++)
        lines.Add(hintList[i]);
      lines.Sort();
      List<int> crossLines = new List<int>();
      for (int i = 0; i < 4; i++)
        crossLines.Add(hintList[i + 4]);
      crossLines.Sort();
      int lineType = hintList[9];
      string hint = "Look at occurrences of the value " + Miscellaneous.VisibleValue(hintList[8]) + " as possibilities ";
      hint += "in the four " + OutputGroupType(lineType) + "s " + OutputGroupReference(lines[0], lineType) + ", ";
      hint += OutputGroupReference(lines[1], lineType) + ", " + OutputGroupReference(lines[2], lineType) + " and ";
      hint += OutputGroupReference(lines[3], lineType);
      hint += ". The value must be located in one of the available positions in each of these four " + OutputGroupType(lineType);
      hint += "s. However, each of these is in one of the four " + OutputGroupType(1 - lineType) + "s ";
      hint += OutputGroupReference(crossLines[0], 1 - lineType) + ", " + OutputGroupReference(crossLines[1], 1 - lineType) + ", ";
      hint += OutputGroupReference(crossLines[2], 1 - lineType) + " and " + OutputGroupReference(crossLines[3], 1 - lineType);
      hint += ". It follows that the value ";
      hint += Miscellaneous.VisibleValue(hintList[8]) + " must appear in each of these four " + OutputGroupType(1 - lineType);
      hint += "s in one of these " + OutputGroupType(lineType) + "s (in some order). This means that the value ";
      hint += Miscellaneous.VisibleValue(hintList[8]) + " cannot occur in any other position in any of these ";
      hint += OutputGroupType(1 - lineType) + "s. It can therefore be removed as a possibility from all cells in ";
      hint += OutputGroupType(1 - lineType) + "s " + OutputGroupReference(crossLines[0], 1 - lineType) + ", ";
      hint += OutputGroupReference(crossLines[1], 1 - lineType) + ", " + OutputGroupReference(crossLines[2], 1 - lineType);
      hint += " and " + OutputGroupReference(crossLines[3], 1 - lineType) + " which are not in " + OutputGroupType(lineType);
      hint += "s " + OutputGroupReference(lines[0], lineType) + ", " + OutputGroupReference(lines[1], lineType) + ", ";
      hint += OutputGroupReference(lines[2], lineType) + " or " + OutputGroupReference(lines[3], lineType) + ".";
      return hint;
    }

    /// <summary>
    /// Fallback for an index with no text method: shows the number and every raw entry except the
    /// trailing index.
    /// </summary>
    private string UnprocessedHint(int algorithmNumber) {
      string hint = "Algorithm: " + Convert.ToString(algorithmNumber) + "\n";
      hint += "Unanalysed list: ";
      for (int i = 0; i < hintList.Count - 1; i++) {
        hint += Convert.ToString(hintList[i]);
        if (i < hintList.Count - 2)
          hint += ", ";
      }
      return hint;
    }

    /// <summary>
    /// Returns the visible coordinates of a cell, e.g. "C4"
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private string OutputCellReference(int index) {
      // Column letter from index % gameSize, row number from index / gameSize + 1; on 9 by 9,
      // index 30 gives column 3 ('D') and row 4, so "D4".
      return Convert.ToString("ABCDEFGHIJKLMNOP"[index % gameSize]) + Convert.ToString(index / gameSize + 1);
    }

    /// <summary>
    /// 0, 1, 2 encoding used inside hintList and by OutputGroupType and OutputGroupReference.
    /// </summary>
    private int GroupTypeToInt(GroupType rcb) {
      switch (rcb) {
        case GroupType.row: return 0;
        case GroupType.column: return 1;
        default: return 2;
      }
    }

    private GroupType IntToGroupType(int number) {
      switch (number) {
        case 0: return GroupType.row;
        case 1: return GroupType.column;
        default: return GroupType.block;
      }
    }

    private string OutputGroupType(int rcbInt) {
      switch (rcbInt) {
        case 0: return "row";
        case 1: return "column";
        default: return "block";
      }
    }

    /// <summary>
    /// Returns the visible reference of a row, column or block
    /// </summary>
    /// <param name="index"></param>
    /// <param name="groupType"></param>
    /// <returns></returns>
    private string OutputGroupReference(int index, int groupType) {
      // Rows print as numbers from 1, columns as letters, and blocks as a top-left to bottom-right
      // range.
      string coords = "ABCDEFGHIJKLMNOP";
      switch (groupType) {
        case 0:
          return Convert.ToString(index + 1);
        case 1:
          return Convert.ToString(coords[index]);
        default:
          // Blocks are numbered left to right, then downward. On 9 by 9, block 5 is block row 1,
          // block column 2: top-left is 1 * 3 * 9 + 2 * 3 = 33 ("G4") and bottom-right is (3 + 2)
          // * 9 + 6 + 2 = 53 ("I6"), giving "G4-I6".
          int blockRow = index / rootSize;
          int blockColumn = index % rootSize;
          int topLeft = blockRow * rootSize * gameSize + blockColumn * rootSize;
          int bottomRight = (blockRow * rootSize + (rootSize - 1)) * gameSize + blockColumn * rootSize + rootSize - 1;
          return OutputCellReference(topLeft) + "-" + OutputCellReference(bottomRight);
      }
    }
    #endregion

    #region Mehod for Showing User Which Entries Are Wrong
    /// <summary>
    /// Compares entered values with solvedBoard and offers to clear the wrong ones as one undo
    /// move. showingWrong hides the completion labels while the question is open, and a second
    /// redraw afterwards restores them.
    /// </summary>
    public void ShowWrongEntries(Grid outerGrid, MainWindow mainWindow, StackPanel symbolStack) {
      List<int> wrongCells = new List<int>();
      for (int i = 0; i < squareSize; i++)
        if (cell[i].Solved && cell[i].SolutionValue != solvedBoard.Cell[i].SolutionValue)
          wrongCells.Add(i);
      if (wrongCells.Count == 0) {
        MessageBox.Show("All your entries so far are correct", mainWindow.windowTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return;
      }

      // Redraw board from scratch to remove Completed Numbers
      showingWrong = true;
      // Redraws with showingWrong set, so UpdateStatusBar clears the completion labels.
      DrawBoard(outerGrid, mainWindow, symbolStack);
      if (MessageBox.Show("You have entered " + Convert.ToString(wrongCells.Count) + " incorrect value" +
            (wrongCells.Count == 1 ? "" : "s") + ".\n\n" +
            "Remove incorrect entr" + (wrongCells.Count == 1 ? "y?" : "ies?"),
            mainWindow.windowTitle, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) ==
          MessageBoxResult.Yes) {
        List<Cell> undoCells = new List<Cell>();
        for (int i = 0; i < wrongCells.Count; i++) {
          undoCells.Add(this.cell[wrongCells[i]].CopyCell());
          this.cell[wrongCells[i]].Solved = false;
          this.cell[wrongCells[i]].ClearPossibilities();
        }
        // All cleared cells form a single undo move, and the redo history is dropped.
        AddListToUndoList(undoCells);
        redoList.Clear();
        redoCount.Clear();
        changeOccurred = true;
      }
      showingWrong = false;

      // Redraw board from scratch to restore possible Completed Numbers display
      DrawBoard(outerGrid, mainWindow, symbolStack);
    }
    #endregion

    #region Algorithm Details
    /// <summary>
    /// Lists the solving algorithms in order of difficulty
    /// </summary>
    private void SetAlgorithmDetails() {
      // Each delegate binds to this board, so a board built by CopyBoard runs the techniques on
      // its own cells. A position in the list must match the index given, because SolvePuzzle,
      // creation logs, hint codes and AnalyseHintList all use it. Each entry's Name feeds the hint
      // prefix, and its DifficultyWeight feeds the totals.
      solvingAlgorithm.Add(new AlgorithmDetail(0, "Remove Possibilities", 0, new SolvingMethod(DirectPossibilityRemove)));
      solvingAlgorithm.Add(new AlgorithmDetail(1, "Multiple Hidden Singles (High)", 0, new SolvingMethod(MultipleHiddenSingles_High)));
      solvingAlgorithm.Add(new AlgorithmDetail(2, "Multiple Hidden Singles (Low)", 1, new SolvingMethod(MultipleHiddenSingles_Low)));
      solvingAlgorithm.Add(new AlgorithmDetail(3, "Exposed Single", 4, new SolvingMethod(ExposedSingle)));
      solvingAlgorithm.Add(new AlgorithmDetail(4, "Hidden Single", 6, new SolvingMethod(HiddenSingle)));
      solvingAlgorithm.Add(new AlgorithmDetail(5, "Exposed Pair", 12, new SolvingMethod(ExposedPair)));
      solvingAlgorithm.Add(new AlgorithmDetail(6, "Pointers", 15, new SolvingMethod(Pointers)));
      solvingAlgorithm.Add(new AlgorithmDetail(7, "Block-Line Interaction", 15, new SolvingMethod(BlockLineRemoval)));
      solvingAlgorithm.Add(new AlgorithmDetail(8, "Hidden Pair", 20, new SolvingMethod(HiddenPair)));
      solvingAlgorithm.Add(new AlgorithmDetail(9, "Exposed Triple", 30, new SolvingMethod(ExposedTriple)));
      solvingAlgorithm.Add(new AlgorithmDetail(10, "Hidden Triple", 40, new SolvingMethod(HiddenTriple)));
      solvingAlgorithm.Add(new AlgorithmDetail(11, "Exposed Quad", 50, new SolvingMethod(ExposedQuad)));
      solvingAlgorithm.Add(new AlgorithmDetail(12, "Hidden Quad", 75, new SolvingMethod(HiddenQuad)));
      solvingAlgorithm.Add(new AlgorithmDetail(13, "X-Wing", 100, new SolvingMethod(XWing)));
      solvingAlgorithm.Add(new AlgorithmDetail(14, "Y-Wing", 125, new SolvingMethod(YWing)));
      solvingAlgorithm.Add(new AlgorithmDetail(15, "Z-Wing", 150, new SolvingMethod(ZWing)));
      solvingAlgorithm.Add(new AlgorithmDetail(16, "Swordfish", 175, new SolvingMethod(Swordfish)));
      solvingAlgorithm.Add(new AlgorithmDetail(17, "Parity Chain (On-chain elimination)", 200, new SolvingMethod(ParityChainOn)));
      solvingAlgorithm.Add(new AlgorithmDetail(18, "Parity Chain (Off-chain elimination)", 200, new SolvingMethod(ParityChainOff)));
      solvingAlgorithm.Add(new AlgorithmDetail(19, "Jellyfish", 250, new SolvingMethod(Jellyfish)));
    }
    #endregion
  }
}
