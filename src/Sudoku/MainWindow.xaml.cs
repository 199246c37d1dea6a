/*
 * Runs the main game window. On initialization it reads the stored settings, and on load it either
 * opens a game file named on the command line or generates a new puzzle. Its command handlers act
 * on the GameBoard held in activeBoard, and most commands pair an executed handler with a
 * CanExecute handler that gates it on the board's Status. Elapsed time is extraTime plus the span
 * since startTime, refreshed every 50 ms into displayedTime, which pausing, saving and finishing
 * read back. Games are saved as bracketed labels in fileLabel order, each followed by its value,
 * and any action that would discard a game first calls CheckSave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Media;
using Microsoft.Win32;
using System.IO;

namespace Sudoku
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        #region Program properties declarations

        /// <summary>
        /// Used as the window title. Saving or loading appends " - " and the file name, and new or
        /// manual games reset the title to this text alone.
        /// </summary>
        public string windowTitle = "Brightfield Sudoku";
        /// <summary>
        /// Set only at the end of mainWindow_Loaded. Until then SizeChanged does not redraw and the
        /// first CreateNewBoard does not clear playTable.
        /// </summary>
        private bool boardCreated = false;
        /// <summary>
        /// Filled from the stored settings and the options dialog, and copied into rootSize only
        /// when a new or manual board is started, so changing it never alters the game in progress.
        /// </summary>
        private int nextRootSize;  // Required size of next game
        private int rootSize;    // Actual size of current game
        /// <summary>
        /// Like nextRootSize, this applies only to the next generated puzzle. It is passed to
        /// CreateNewPuzzle and stored by name in the settings.
        /// </summary>
        private DifficultyRange nextDifficultyRange;
        private bool symmetry;
        /// <summary>
        /// Passed to SetSymbolXlat before a new, manual or loaded board is drawn, and written into
        /// game files so a loaded game brings back the character set it was played with.
        /// </summary>
        private string symbolType;  // Indicates selected character set

        /// <summary>
        /// Placeholder board, so handlers that read activeBoard.GameStatus have an object before
        /// mainWindow_Loaded creates or loads the real game.
        /// </summary>
        private GameBoard activeBoard = new GameBoard(3);
        private bool timerVisible;
        private bool showCompleted;

        /// <summary>
        /// Holds the running time in hh:mm:ss form, written by timerTick. Unpause parses it back
        /// into extraTime, so it must keep the two-colon layout.
        /// </summary>
        private string displayedTime;  // Displayed time
        private string finishedTime;   // Time taken to complete game

        /// <summary>
        /// The instance created here is replaced in mainWindow_Initialized, before any game starts,
        /// by the one that has the tick handler attached.
        /// </summary>
        private DispatcherTimer gameTimer = new DispatcherTimer();
        /// <summary>
        /// Moment the timer last started or resumed; the shown time is now minus startTime plus
        /// extraTime.
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// Time accumulated before startTime: zero for a new game, the saved time for a loaded one,
        /// and the time shown at the pause for a resumed one.
        /// </summary>
        private TimeSpan extraTime;

        private bool soundClick;
        private bool arrangePossibilities;
        private bool autoRemovePossibilities;
        private bool gradeManual;
        private bool allowHints;

        private SoundPlayer soundPlayer = new SoundPlayer();
        /// <summary>
        /// Holds the overlay from the latest DrawPauseObscurer call so that Unpause can remove
        /// exactly that element from playTable.
        /// </summary>
        private Grid obscuringGrid;
        private Thickness bottomPadding = new Thickness(3);
        /// <summary>
        /// Labels written by SaveFile and read by LoadFile, in this order. On save, ID through
        /// SymbolType are produced by this window and the rest by GetFilingInfo; on load every
        /// label, those included, is passed to SetFilingInfo.
        /// </summary>
        private string[] fileLabel ={"ID", "Version", "Size", "Time", "SymbolType",
            "Difficulty", "Cells", "UndoList", "UndoCount", "RedoList", "RedoCount",
            "Solution", "Active", "CreationLog", "Start"};
        /// <summary>
        /// File name without its folder. It is offered as the default name in the save dialog and
        /// shown in the title.
        /// </summary>
        private string loadedFile = "";   // Last loaded game file name
        private bool alwaysLabels;
        /// <summary>
        /// Padding applied to timerLabel while the time is shown. noTimerPadding, together with a
        /// zero-width timerSpacer, collapses the label when it is hidden.
        /// </summary>
        private Thickness timerPadding = new Thickness(3);
        private Thickness noTimerPadding = new Thickness(0);

        #endregion

        #region Constructor


        /// <summary>
        /// Only builds the XAML-defined controls; settings and the first board are set up later by
        /// the Initialized and Loaded handlers.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
        #endregion

        #region Property definitions

        /// <summary>
        /// These accessors read and write only the fields; unlike PickOption, they do not store the
        /// value in the permanent settings.
        /// </summary>
        public bool ArrangePossibilities  // Used by start up project and window
        {
            get { return arrangePossibilities; } 
            set { arrangePossibilities = value; }
        }
        public bool AutoRemovePossibilities  // used by start up project and window
        {
            get { return autoRemovePossibilities; }
            set { autoRemovePossibilities = value; }
        }
        public bool ShowCompleted  // Used by start up project and window
        {
            get { return showCompleted; }
            set { showCompleted = value; }
        }
        public string SymbolType   // Used by start up project and window
        {
            get { return symbolType; }
            set { symbolType = value; }
        }
        #endregion
        #region Command Event Handlers

        #region New game event handlers
        /// <summary>
        /// Respond to the CreateNew game command
        /// </summary>
        private void NewCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // CheckSave returns false when the user cancels, which leaves the current game
            // untouched.
            if (CheckSave())
                CreateNewBoard();
        }  // End NewCommand

        /// <summary>
        /// Central method for creating a new board
        /// </summary>
        private void CreateNewBoard()
        {
            // rootSize is also what SaveFile writes as the size, so it must match the board
            // created below.
            rootSize = nextRootSize;
            if (boardCreated)
            {
                // A paused game is resumed first, so its overlay is removed and its status no
                // longer reads Paused. The timer that Unpause restarts is reset further down.
                if (activeBoard.GameStatus == Status.Paused)
                    Unpause();
                playTable.Children.Clear();  // This is dependent on boardCreated being false on first call
            }
            activeBoard = new GameBoard(rootSize);  // Create fresh board
            // Symmetry and label visibility are set on the board before CreateNewPuzzle and
            // DrawBoard are called.
            activeBoard.Symmetry = symmetry;
            activeBoard.LabelsAlwaysVisible = alwaysLabels; 
            activeBoard.CreateNewPuzzle(nextDifficultyRange);
            // The symbol translation must be in place before DrawBoard, and mainWindow_KeyDown
            // also matches key presses against it.
            Miscellaneous.SetSymbolXlat(symbolType);
            activeBoard.DisplayingSolution = false;
            activeBoard.ShowingWrong = false;
            activeBoard.GameStatus = Status.Active;
            activeBoard.GameStart = StartType.Created;   // Indicates game start
            activeBoard.DrawBoard(playTable, mainWindow, symbolStack);  // Defined in GameBoard.cs
            // A freshly generated game counts as changed, so CheckSave offers to save it.
            // mainWindow_Loaded clears this again for the start-up game.
            activeBoard.ChangeOccurred = true;
            Title = windowTitle;    // Remove load/creation path if present.
            // Timing restarts from zero: elapsed time is measured from this moment, with no
            // carried-over extraTime.
            startTime = DateTime.Now;
            extraTime = new TimeSpan(0, 0, 0);
            gameTimer.Start();
            MakeClick();
        }  // End CreateNewBoard
        #endregion
        #region Manual event handlers

        /// <summary>
        /// Sets up an empty board on which the user enters a puzzle by hand. It mirrors
        /// CreateNewBoard but generates no puzzle and leaves the status as Manual. It also stops
        /// and hides the timer, because timing starts only once the entry is verified.
        /// </summary>
        private void Manual(object sender, ExecutedRoutedEventArgs e)
        {
            if (CheckSave())
            {
                rootSize = nextRootSize;
                if (activeBoard.GameStatus == Status.Paused)
                    Unpause();
                playTable.Children.Clear();
                activeBoard = new GameBoard(rootSize);  // Create fresh board
                activeBoard.LabelsAlwaysVisible = alwaysLabels; 
                Miscellaneous.SetSymbolXlat(symbolType);
                activeBoard.DisplayingSolution = false;
                activeBoard.ShowingWrong = false;
                activeBoard.GameStatus = Status.Manual;
                activeBoard.GameStart = StartType.Incomplete;   // Indicates user creation
                activeBoard.DrawBoard(playTable, mainWindow, symbolStack);
                // An empty hand-entry board is not treated as changed, so leaving it straight away
                // brings no save prompt.
                activeBoard.ChangeOccurred = false;
                Title = windowTitle;    // Remove load/creation path if present.
                gameTimer.Stop();
                timerSpacer.Width = 0;
                timerLabel.Content = "";
                timerLabel.Padding = noTimerPadding;
                MakeClick();
            }
        }
        /// <summary>
        /// ConvertManual receives the gradeManual setting and returns true when the entered puzzle
        /// is accepted. Only then does the board become Active, get redrawn and start timing from
        /// zero. On false nothing here changes and the board stays in Manual status.
        /// </summary>
        private void VerifyManual(object sender, ExecutedRoutedEventArgs e)
        {
            if (activeBoard.ConvertManual(gradeManual))
            {
                activeBoard.GameStatus = Status.Active;
                activeBoard.DrawBoard(playTable, mainWindow, symbolStack);
                startTime = DateTime.Now;
                extraTime = new TimeSpan(0, 0, 0);
                gameTimer.Start();
                MakeClick();
            }
        }
        /// <summary>
        /// Verification is offered only while hand entry is in progress.
        /// </summary>
        private void CanVerifyManual(object sender, CanExecuteRoutedEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Manual)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }

        #endregion
        #region Save/Open file event handlers

        /// <summary>
        /// A finished puzzle needs a confirmation before it is saved; any other savable status
        /// saves directly.
        /// </summary>
        private void SaveCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Finished)
            {
                if (MessageBox.Show("Puzzle Completed. Are you sure you want to save it?",
                    "Completed Puzzle", MessageBoxButton.YesNo, MessageBoxImage.Question)
                     == MessageBoxResult.Yes)
                    SaveFile();
            }
            else
                SaveFile();
        }  // End SaveCommand

        /// <summary>
        /// Builds the whole file contents before the dialog opens, then writes them only if the
        /// user picks a file. Each label yields three lines, for example "[Size]", "3" and an empty
        /// line, which is the layout LoadFile reads. ChangeOccurred is cleared only after a
        /// successful write, and that is how CheckSave tells whether saving happened.
        /// </summary>
        private void SaveFile()
        {
            List<String> outputList = new List<string>();

            // Gather board information from board (Complicated because of
            // correcting for Paused or Finished condition)
            for (int i = 0; i < fileLabel.Length; i++)
            {
                string currentLabel = fileLabel[i];
                // The first few are material needed to create a board. The rows after
                // "Cells" are used to recreate an existing board if required.
                string varString;
                switch (currentLabel)
                {
                    case "ID":
                        varString = "YPSudoku";
                        break;
                    case "Version":
                        // Stores the running assembly's version; on load it is passed to
                        // SetFilingInfo with the other labels.
                        varString = typeof(MainWindow).Assembly.GetName().Version.ToString();
                        break;
                    case "Size":
                        varString = Convert.ToString(rootSize);
                        break;
                    case "Time":
                        // Active and Paused games store the last time shown by timerTick. A
                        // hand-entry game has not started timing, so zero is stored. Any other
                        // status stores the time recorded when the puzzle was finished.
                        switch (activeBoard.GameStatus)
                        {
                            case Status.Active:
                            case Status.Paused:
                                varString = displayedTime;
                                break;
                            case Status.Manual:
                                varString = "00:00:00";
                                break;
                            default:  // Finished
                                varString = finishedTime;
                                break;
                        }
                        break;
                    case "SymbolType":
                        varString = symbolType;
                        break;
                    default:  // The variable ones
                        // Difficulty and every later label are filled in by the board itself.
                        varString = activeBoard.GetFilingInfo(currentLabel);
                        break;
                }  // End switch
                outputList.Add("[" + currentLabel + "]");
                outputList.Add(varString);
                outputList.Add("");
            }  // End for
            string[] puzzleDetails = outputList.ToArray();

            // Open file dialog to decide where to save it
            SaveFileDialog saveSudoku = new SaveFileDialog();
            // The dialog opens in the stored folder, or in the default folder, which is created if
            // needed.
            saveSudoku.InitialDirectory = GetLoadSaveDirectory();
            saveSudoku.FileName = loadedFile;
            saveSudoku.Filter = "BF Sudoku files | *.yps";
            if (saveSudoku.ShowDialog() == true)
            {
                // Pick out folder in case that is stored for future saving/loading
                string saveSudokuLocation = saveSudoku.FileName;
                string lastFolder;
                // Everything before the last backslash is the folder, so a name ending in
                // Games\a.yps gives a folder ending in Games. A name with no backslash gives an
                // empty folder.
                if (saveSudokuLocation.Contains('\\'))
                    lastFolder = saveSudokuLocation.Substring(0, saveSudokuLocation.LastIndexOf('\\'));
                else
                    lastFolder = "";

                try
                {
                    File.WriteAllLines(saveSudokuLocation, puzzleDetails);
                    // The folder is remembered only after the write succeeds. A failure goes to
                    // the catch and leaves ChangeOccurred set.
                    Miscellaneous.SetPermanentValue("File Folder", lastFolder);
                    activeBoard.ChangeOccurred = false;   // Done after ShowDialog returns true
                    // Extract  filename and use it in the title
                    if (saveSudokuLocation.Contains('\\'))
                        loadedFile = saveSudokuLocation.Substring(
                            saveSudokuLocation.LastIndexOf('\\') + 1);
                    else
                        loadedFile = saveSudokuLocation;
                    Title = windowTitle + " - " + loadedFile;
                }
                catch
                {
                    MessageBox.Show("Error writing file", windowTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }  // End bracket around statements following true return from save file dialog
        }  // End SaveFile

        /// <summary>
        /// A revealed game cannot be saved; every other status can.
        /// </summary>
        private void CanSave(object sender, CanExecuteRoutedEventArgs e)
        {
            if (activeBoard.GameStatus != Status.Revealed)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        } // End CanSave

        /// <summary>
        /// The folder of the chosen file is stored before loading, so it is remembered even if
        /// LoadFile then rejects the file.
        /// </summary>
        private void LoadCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (CheckSave())
            {

                // Use folder from "Permanent" registry in file open dialog
                OpenFileDialog loadSudoku = new OpenFileDialog();
                loadSudoku.InitialDirectory = GetLoadSaveDirectory();
                loadSudoku.Filter = "BF Sudoku files | *.yps";
                if (loadSudoku.ShowDialog() == true)
                {
                    string sudokuLocation = loadSudoku.FileName;
                    // Pick out folder in case that is stored for future saving/loading
                    if (sudokuLocation.Contains('\\'))
                    {
                        string loadSudokuFolder = sudokuLocation.Substring(0, sudokuLocation.LastIndexOf('\\'));
                        Miscellaneous.SetPermanentValue("File Folder", loadSudokuFolder);
                    }
                    LoadFile(sudokuLocation);
                }  // End bracket for true return from open file dialog
            }  // End bracket around save check
        }  // End LoadCommand

        /// <summary>
        /// Returns the stored folder when it exists. Otherwise it creates the default folder under
        /// the user's Personal folder, parent first, and returns that. The default is also used
        /// when no folder has been stored yet.
        /// </summary>
        private string GetLoadSaveDirectory()
        {
            string defaultFolderPrefix = Environment.GetFolderPath(
                Environment.SpecialFolder.Personal) + "\\Brightfield";
            string defaultFolder = defaultFolderPrefix + "\\Sudoku";
            string varString = Convert.ToString(
                Miscellaneous.GetPermanentValue("File Folder", defaultFolder));
            if (Directory.Exists(varString) && varString != "")
                return varString;
            // The varString folder does not exist as it stands. Create it and ones
            // on the path if necessary. Note that this may result in deleting faulty
            // folder information from the registry.
            if (!Directory.Exists(defaultFolderPrefix))
                Directory.CreateDirectory(defaultFolderPrefix);
            if (!Directory.Exists(defaultFolder))
                Directory.CreateDirectory(defaultFolder);
            return defaultFolder;
        }  // End GetLoadSaveDirectory
        /// <summary>
        /// Returns true when the file was read and the game replaced, and false after showing a
        /// message. Everything read is held in locals and in a new GameBoard until parsing and
        /// SetFilingInfo have finished, so an exception before that point lands in the catch with
        /// the current game still intact.
        /// </summary>
        private bool LoadFile(string fileName) // Supplied fileName includes path
        {
            try
            {
                string[] puzzleDetails = File.ReadAllLines(fileName);

                // Read each [label] line and take the following line as its value
                Dictionary<string, string> variables = new Dictionary<string, string>();
                // Any line holding both brackets is a label, and the line after it is its value.
                // The extra increment skips the value line, so a value containing brackets is
                // never read as a label. Blank separators and other lines are ignored, a repeated
                // label keeps its last value, and a label on the final line throws, which ends in
                // the read-error message.
                for (int i = 0; i < puzzleDetails.Length; i++)
                {
                    if (puzzleDetails[i].Contains('[') && puzzleDetails[i].Contains(']'))
                    {
                        string currentLine = puzzleDetails[i];
                        // The key is the text between the first '[' and the first ']', so "[Size]"
                        // gives "Size".
                        string recordKey = currentLine.Substring(currentLine.IndexOf('[') + 1,
                            currentLine.IndexOf(']') - currentLine.IndexOf('[') - 1);
                        variables[recordKey] = puzzleDetails[i + 1];
                        i++;
                    }  // End if contains "["
                }  // End for

                // Check it is a Sudoku file
                bool sudokuFile = false;
                // Only a file whose ID value equals the marker written by SaveFile is accepted;
                // any other text file gets the invalid-file warning.
                if (variables.ContainsKey("ID") && variables["ID"] == "YPSudoku")
                    sudokuFile = true;
                if (sudokuFile)
                {
                    // Turn retrieved text into appropriate variable types, keeping the
                    // current game as it is until the whole file has been read
                    int loadedRootSize = rootSize;
                    TimeSpan loadedExtraTime = extraTime;
                    string loadedFinishedTime = finishedTime;
                    string loadedSymbolType = symbolType;
                    // Indexing variables throws KeyNotFoundException when any fileLabel entry is
                    // missing from the file, and the outer catch reports it as a read error.
                    foreach (string variable in fileLabel)
                    {
                        string varString = variables[variable];
                        switch (variable)
                        {
                            case "Size":
                                loadedRootSize = Convert.ToInt32(varString);
                                break;
                            case "Time":
                                // The time is split at the first and last colon, so "01:02:03"
                                // gives 1 hour, 2 minutes and 3 seconds. It becomes the
                                // carried-over time for a resumed game and, kept unchanged as
                                // text, the finished time for a completed one.
                                int varHour = Convert.ToInt32(varString.Substring(0, varString.IndexOf(':')));
                                int varMin = Convert.ToInt32(varString.Substring(varString.IndexOf(':') + 1,
                                varString.LastIndexOf(':') - varString.IndexOf(':') - 1));
                                int varSec = Convert.ToInt32(varString.Substring(varString.LastIndexOf(':') + 1));
                                loadedExtraTime = new TimeSpan(varHour, varMin, varSec);
                                loadedFinishedTime = varString;
                                break;
                            case "SymbolType":
                                loadedSymbolType = varString;
                                break;
                            default:
                                break; // Variables for board creation are handled below
                        }
                    }  // End foreach

                    // Create new board and fill it
                    GameBoard loadedBoard = new GameBoard(loadedRootSize);
                    foreach (string variable in fileLabel)
                        loadedBoard.SetFilingInfo(variable, variables[variable]);

                    // Prepare gameboard
                    if (activeBoard.GameStatus == Status.Paused)
                        Unpause();
                    playTable.Children.Clear();
                    gameTimer.Stop();
                    timerSpacer.Width = 0;
                    timerLabel.Padding = noTimerPadding;
                    timerLabel.Content = "";
                    rootSize = loadedRootSize;
                    extraTime = loadedExtraTime;
                    finishedTime = loadedFinishedTime;
                    symbolType = loadedSymbolType;
                    Miscellaneous.SetSymbolXlat(symbolType);
                    activeBoard = loadedBoard;
                    activeBoard.LabelsAlwaysVisible = alwaysLabels;
                    activeBoard.DisplayingSolution = false;
                    activeBoard.ShowingWrong = false;
                    activeBoard.DrawBoard(playTable, mainWindow, symbolStack);
                    // Timing continues from the loaded time only if the restored status is Active;
                    // any other status leaves the timer stopped.
                    startTime = DateTime.Now;
                    if (activeBoard.GameStatus == Status.Active)
                        gameTimer.Start();
                    // A game just loaded matches its file, so no save prompt is due.
                    activeBoard.ChangeOccurred = false;
                    // Tell user if loaded puzzle has been completed. 
                    if (activeBoard.GameStatus == Status.Finished)
                    {
                        // The timer does not run for a finished game, so the label is set here
                        // from the saved finishing time instead of by timerTick.
                        if (timerVisible)
                        {
                            timerSpacer.Width = 2;
                            timerLabel.Padding = timerPadding;
                            timerLabel.Content = "Time: " + finishedTime;
                        }
                        else
                        {
                            timerSpacer.Width = 0;
                            timerLabel.Padding = noTimerPadding;
                            timerLabel.Content = "";
                        }
                        MessageBox.Show("This puzzle has already been completed. No further changes are possible",
                            "Puzzle Completed", MessageBoxButton.OK, MessageBoxImage.Information);
                    }  // End if Finished condition
                    // Extract from file name removing path and use it in the title
                    if (fileName.Contains('\\'))
                        loadedFile = fileName.Substring(fileName.LastIndexOf('\\') + 1);
                    else
                        loadedFile = fileName;
                    Title = windowTitle + " - " + loadedFile;
                    return true;
                } // End Sudoku file bracket
                else
                {
                    MessageBox.Show(fileName + " is not a valid Brightfield Sudoku file",
                        windowTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }  // End else statement after Sudoku file bracket
            } // End try bracket around load command
            catch
            {
                MessageBox.Show("Error reading file", windowTitle,
                MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }  // End LoadFile
        #endregion
        #region Undo/Redo event handlers

        /// <summary>
        /// Reached only when CanUndoCommand found a non-empty undo list in Active or Manual status.
        /// </summary>
        private void UndoCommand(object sender, ExecutedRoutedEventArgs e)
        {
            MakeClick();
            activeBoard.UndoMove();
        }
        /// <summary>
        /// Undo needs both a playable status and at least one recorded move, so Paused, Finished
        /// and Revealed games disable it.
        /// </summary>
        private void CanUndoCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Active || activeBoard.GameStatus == Status.Manual)
            {
                if (activeBoard.UndoListSize != 0)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
            }
            else
                e.CanExecute = false;
        }

        private void RedoCommand(object sender, ExecutedRoutedEventArgs e)
        {
            MakeClick();
            activeBoard.RedoMove();
        }
        /// <summary>
        /// Mirrors CanUndoCommand, using the redo list.
        /// </summary>
        private void CanRedoCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Active || activeBoard.GameStatus == Status.Manual)
            {
                if (activeBoard.RedoListSize != 0)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
            }
            else
                e.CanExecute = false;
        }

        #endregion
        #region Exit event hanlder

        /// <summary>
        /// Closing raises mainWindow_Closing, so unsaved changes still get the CheckSave prompt.
        /// </summary>
        private void ExitCommand(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }
        #endregion
        #region Possibilities event handlers

        /// <summary>
        /// AddAllUnsolvedToUndoList is called before SetUpPossibilities changes the board, and the
        /// board is redrawn afterwards to show the result.
        /// </summary>
        private void ShowPossibilities(object sender, ExecutedRoutedEventArgs e)
        {
            MakeClick();
            activeBoard.AddAllUnsolvedToUndoList();
            activeBoard.SetUpPossibilities();
            activeBoard.DrawBoard(playTable, mainWindow, symbolStack);
        }  // End ShowPossibilities
        /// <summary>
        /// Shared gate for commands that need a running, unpaused game.
        /// </summary>
        private void CanDoActive(object sender, CanExecuteRoutedEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Active)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }  // End CanDoActive

        /// <summary>
        /// Follows the same order as ShowPossibilities: unsolved cells go onto the undo list before
        /// ClearPossibilities runs, then the board is redrawn.
        /// </summary>
        private void ClearPossibilities(object sender, ExecutedRoutedEventArgs e)
        {
            MakeClick();
            activeBoard.AddAllUnsolvedToUndoList();
            activeBoard.ClearPossibilities();
            activeBoard.DrawBoard(playTable, mainWindow, symbolStack);
        }  // End ClearPossibilities
        #endregion
        #region Solution event handlers

        /// <summary>
        /// Runs only when every cell is filled. On success the timer stops and finishedTime keeps
        /// the last displayed value, at most one 50 ms tick behind. The game becomes Finished,
        /// which disables the commands gated on Active, and it is marked unchanged. On failure the
        /// game stays Active and the timer keeps running.
        /// </summary>
        private void CheckSolution(object sender, ExecutedRoutedEventArgs e)
        {
            if (activeBoard.CheckSolution())
            {
                gameTimer.Stop();
                finishedTime = displayedTime;
                string timePart;
                if (timerVisible)  // prepare time message
                    timePart = "\n\nTime taken: " + finishedTime;
                else
                    timePart = "";
                MessageBox.Show("Puzzle Completed Correctly. Well done!" + timePart,
                    windowTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                activeBoard.GameStatus = Status.Finished;
                activeBoard.ChangeOccurred = false;
            }
            else
                MessageBox.Show("Sorry. That is wrong.", windowTitle,
                    MessageBoxButton.OK, MessageBoxImage.Error);
        }  // End CheckSolution
        /// <summary>
        /// Checking is offered only in an Active game with no empty cell.
        /// </summary>
        private void CanCheckSolution(object sender, CanExecuteRoutedEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Active && activeBoard.AllFilled)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }  // End CanCheckSolution
        #endregion
        #region Options event handlers

        /// <summary>
        /// ChooseLevel and SelectOptions open the same dialog and differ only in the tab it starts
        /// on.
        /// </summary>
        private void ChooseLevel(object sender, ExecutedRoutedEventArgs e)
        {
            PickOption("difficultyTab");
        } // End ChooseLevel
        private void SelectOptions(object sender, ExecutedRoutedEventArgs e)
        {
            PickOption("miscellaneousTab");
        }  // End ChooseOptions

        /// <summary>
        /// Copies every current setting into the dialog's OptionsCollection. On OK it copies each
        /// one back and stores it under the same names mainWindow_Initialized reads, with booleans
        /// stored as 1 or 0. Size, difficulty and symmetry affect only the next new game. Cancel
        /// leaves every setting as it was.
        /// </summary>
        private void PickOption(string tabName)
        {
            OptionsWindow optionsWindow = new OptionsWindow();
            optionsWindow.CollectionOfOptions.RootSize = nextRootSize;
            optionsWindow.CollectionOfOptions.Difficulty = nextDifficultyRange;
            optionsWindow.CollectionOfOptions.Symmetry = symmetry;
            optionsWindow.CollectionOfOptions.TimerVisible = timerVisible;
            optionsWindow.CollectionOfOptions.AllowHints = allowHints;
            optionsWindow.CollectionOfOptions.ShowCompleted = showCompleted;
            optionsWindow.CollectionOfOptions.SoundClick = soundClick;
            optionsWindow.CollectionOfOptions.ArrangePossibilities = arrangePossibilities;
            optionsWindow.CollectionOfOptions.AutoRemovePossibilities = autoRemovePossibilities;
            optionsWindow.CollectionOfOptions.GradeManual = gradeManual;
            optionsWindow.CollectionOfOptions.AlwaysLabels = alwaysLabels;
            optionsWindow.CollectionOfOptions.SymbolType = symbolType;
            optionsWindow.Title = windowTitle + " - Difficulty Level and Other Options";
            optionsWindow.CollectionOfOptions.WindowTitle = windowTitle;
            optionsWindow.CollectionOfOptions.StartTab = tabName;
            if (optionsWindow.ShowDialog() == true)
            {
                OptionsCollection newCollection = optionsWindow.CollectionOfOptions;
                nextRootSize = newCollection.RootSize;
                Miscellaneous.SetPermanentValue("Root Size", nextRootSize);
                nextDifficultyRange = newCollection.Difficulty;
                // Difficulty is stored by name and turned back into a range by DifficultyFromName
                // at start-up.
                Miscellaneous.SetPermanentValue("Difficulty",
                    nextDifficultyRange.Name);
                symmetry = newCollection.Symmetry;
                if (symmetry)
                    Miscellaneous.SetPermanentValue("Symmetry", 1);
                else
                    Miscellaneous.SetPermanentValue("Symmetry", 0);
                timerVisible = newCollection.TimerVisible;
                if (timerVisible)
                    Miscellaneous.SetPermanentValue("Timer Visible", 1);
                else
                    Miscellaneous.SetPermanentValue("Timer Visible", 0);
                allowHints = newCollection.AllowHints;
                if (allowHints)
                    Miscellaneous.SetPermanentValue("Allow Hints", 1);
                else
                    Miscellaneous.SetPermanentValue("Allow Hints", 0);
                showCompleted = newCollection.ShowCompleted;
                if (showCompleted)
                    Miscellaneous.SetPermanentValue("Show Completed", 1);
                else
                    Miscellaneous.SetPermanentValue("Show Completed", 0);
                soundClick = newCollection.SoundClick;
                if (soundClick)
                    Miscellaneous.SetPermanentValue("Sound Click", 1);
                else
                    Miscellaneous.SetPermanentValue("Sound Click", 0);
                arrangePossibilities = newCollection.ArrangePossibilities;
                if (arrangePossibilities)
                    Miscellaneous.SetPermanentValue("Arrange", 1);
                else
                    Miscellaneous.SetPermanentValue("Arrange", 0);
                autoRemovePossibilities = newCollection.AutoRemovePossibilities;
                if (autoRemovePossibilities)
                    Miscellaneous.SetPermanentValue("Auto Remove", 1);
                else
                    Miscellaneous.SetPermanentValue("Auto Remove", 0);
                gradeManual = newCollection.GradeManual;
                if (gradeManual)
                    Miscellaneous.SetPermanentValue("Grade Manual", 1);
                else
                    Miscellaneous.SetPermanentValue("Grade Manual", 0);
                alwaysLabels = newCollection.AlwaysLabels;
                activeBoard.LabelsAlwaysVisible = alwaysLabels;
                if (alwaysLabels)
                    Miscellaneous.SetPermanentValue("Always Labels", 1);
                else
                    Miscellaneous.SetPermanentValue("Always Labels", 0);
                if (boardCreated)  // Extra condition insures that this isn't done at start up.
                    activeBoard.LabelsAlwaysVisible = alwaysLabels;
                symbolType = newCollection.SymbolType;
                Miscellaneous.SetPermanentValue("Symbol Type", symbolType);
                // After the redraw, a paused game gets a fresh overlay so the board stays hidden.
                if (newCollection.RedrawBoard)  // Otherwise no changes made
                {
                    activeBoard.DrawBoard(playTable, mainWindow, symbolStack);
                    if (activeBoard.GameStatus == Status.Paused)
                        DrawPauseObscurer();
                }
            }  // End pickDifficulty dialog true condition
        }  // End pickOptions
        #endregion
        #region Help event handler

        /// <summary>
        /// The help window is opened modeless, so play can continue while it is open.
        /// </summary>
        private void HelpCommand(object sender, ExecutedRoutedEventArgs e)
        {
            HelpWindow helpWindow = new HelpWindow();
            helpWindow.Show();
        }
        #endregion
        #region Restart event handlers

        /// <summary>
        /// After confirmation, RestartGame runs and the board is redrawn. A paused game keeps its
        /// Paused status and gets its overlay drawn again. The timer is not reset here.
        /// </summary>
        private void Restart(object sender, ExecutedRoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you wish to abandon all player input and restart the game?",
                windowTitle, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                activeBoard.RestartGame();
                activeBoard.DrawBoard(playTable, mainWindow, symbolStack);
                if (activeBoard.GameStatus == Status.Paused)
                    DrawPauseObscurer();
            }
        }  // End Restart
        /// <summary>
        /// Restart is available while playing or paused, but not in Manual, Finished or Revealed
        /// status.
        /// </summary>
        private void CanRestart(object sender, CanExecuteRoutedEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Active || activeBoard.GameStatus == Status.Paused)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }  // End CanRestart
        #endregion
        #region Pause/Unpause event handlers

        /// <summary>
        /// Only an Active game pauses. Stopping the timer freezes displayedTime at the time
        /// reached, which Unpause later reads back.
        /// </summary>
        private void PauseGame(object sender, ExecutedRoutedEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Active)
            {
                gameTimer.Stop();
                activeBoard.GameStatus = Status.Paused;
                DrawPauseObscurer();
            }
        }  // End PauseGame

        /// <summary>
        /// Covers the board with a 3 by 3 grid placed in row 1, column 1 of playTable. An image
        /// goes in the top middle cell, the pause text in the centre and a Continue button in the
        /// bottom middle. Each call builds a new grid and stores it in obscuringGrid.
        /// </summary>
        private void DrawPauseObscurer()
        {
            Image displayedPig = new Image();
            displayedPig.Source = new BitmapImage(new Uri("Images/Pig.png", UriKind.Relative));
            displayedPig.HorizontalAlignment = HorizontalAlignment.Center;
            displayedPig.VerticalAlignment = VerticalAlignment.Center;
            displayedPig.Width = 100;
            displayedPig.SetValue(Grid.ColumnProperty, 1);

            TextBlock pauseLabel = new TextBlock();
            pauseLabel.Text = "Game Paused";
            pauseLabel.FontSize = 20;
            pauseLabel.FontWeight = FontWeights.Bold;
            pauseLabel.HorizontalAlignment = HorizontalAlignment.Center;
            pauseLabel.VerticalAlignment = VerticalAlignment.Center;
            pauseLabel.SetValue(Grid.RowProperty, 1);
            pauseLabel.SetValue(Grid.ColumnProperty, 1);

            Button continueButton = new Button();
            continueButton.Content = "Continue";
            continueButton.Width = 75;
            continueButton.Height = 30;
            continueButton.HorizontalAlignment = HorizontalAlignment.Center;
            continueButton.VerticalAlignment = VerticalAlignment.Center;
            continueButton.Padding = new Thickness(3);
            continueButton.SetValue(Grid.RowProperty, 2);
            continueButton.SetValue(Grid.ColumnProperty, 1);
            // Clicking Continue resumes the game through Unpause.
            continueButton.Click += Continue;

            obscuringGrid = new Grid();
            // Divide grid into three rows and three columns.
            for (int i = 0; i < 3; i++)
                obscuringGrid.ColumnDefinitions.Add(new ColumnDefinition());
            for (int i = 0; i < 3; i++)
                obscuringGrid.RowDefinitions.Add(new RowDefinition());
            obscuringGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
            obscuringGrid.Background = Brushes.PowderBlue;
            obscuringGrid.SetValue(Grid.RowProperty, 1);
            obscuringGrid.SetValue(Grid.ColumnProperty, 1);
            obscuringGrid.Children.Add(displayedPig);
            obscuringGrid.Children.Add(pauseLabel);
            obscuringGrid.Children.Add(continueButton);

            playTable.Children.Add(obscuringGrid);
        }  // End DrawPauseObscurer

        private void Continue(object sender, RoutedEventArgs e)
        {
            Unpause();
        }

        /// <summary>
        /// Turns the frozen displayedTime back into extraTime and restarts counting from now, so
        /// the paused span is not counted. For example, "00:05:12" becomes 5 minutes 12 seconds
        /// plus whatever elapses after resuming. Only the overlay held in obscuringGrid is removed.
        /// The method does nothing unless the game is Paused.
        /// </summary>
        private void Unpause()
        {
            if (activeBoard.GameStatus == Status.Paused)
            {
                // Set up new starting point for time measurement
                int varHour = Convert.ToInt32(displayedTime.Substring(0,
                    displayedTime.IndexOf(':')));
                int varMin = Convert.ToInt32(displayedTime.Substring(displayedTime.IndexOf(':') + 1,
                displayedTime.LastIndexOf(':') - displayedTime.IndexOf(':') - 1));
                int varSec = Convert.ToInt32(displayedTime.Substring(displayedTime.LastIndexOf(':') + 1));
                extraTime = new TimeSpan(varHour, varMin, varSec);
                startTime = DateTime.Now;
                playTable.Children.Remove(obscuringGrid);
                activeBoard.GameStatus = Status.Active;
                gameTimer.Start();
            }
        }  // End Unpause
        #endregion
        #region Show solution event handlers

        /// <summary>
        /// The timer stops before the solution is drawn. The game then becomes Revealed, which
        /// blocks saving and the commands gated on Active, and it is marked unchanged so no save
        /// prompt follows.
        /// </summary>
        private void ShowSolution(object sender, ExecutedRoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you wish to abandon the game and see the solution?",
                windowTitle, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                gameTimer.Stop();  // Stops when time is interval is last recorded
                activeBoard.DisplayingSolution = true;
                activeBoard.DrawBoard(playTable, mainWindow, symbolStack);
                activeBoard.GameStatus = Status.Revealed;
                activeBoard.ChangeOccurred = false;
            }
        }  // End ShowSolution
        /// <summary>
        /// The solution can be revealed only from a running game.
        /// </summary>
        private void CanShowSolution(object sender, CanExecuteRoutedEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Active)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }  // End CanShowSolution
        #endregion
        #region Hint event handlers
        /// <summary>
        /// Labels are added while the hint message is open and removed again afterwards, unless
        /// labels are always shown.
        /// </summary>
        private void GiveHint(object sender, ExecutedRoutedEventArgs e)
        {
            activeBoard.AddOrRemoveLabels(true, this);
            MessageBox.Show(activeBoard.ReadHint(), windowTitle + " - Hint",
                    MessageBoxButton.OK, MessageBoxImage.Information);
            if (!alwaysLabels)
                activeBoard.AddOrRemoveLabels(false, this);
        }  // End GiveHint
        /// <summary>
        /// Hints need the option turned on, a running game and at least one empty cell.
        /// </summary>
        private void CanGiveHint(object sender, CanExecuteRoutedEventArgs e)
        {
            if (allowHints && activeBoard.GameStatus == Status.Active && !activeBoard.AllFilled)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }  // End CanGiveHint
        /// <summary>
        /// Marking wrong entries is handed to the board, which receives the same panels that
        /// DrawBoard uses.
        /// </summary>
        private void ShowWrong(object sender, ExecutedRoutedEventArgs e)
        {
            activeBoard.ShowWrongEntries(playTable, mainWindow, symbolStack);
        }

        /// <summary>
        /// Unlike hints, this is allowed even when the board is full.
        /// </summary>
        private void CanShowWrong(object sender, CanExecuteRoutedEventArgs e)
        {
            if (allowHints && activeBoard.GameStatus == Status.Active)
                e.CanExecute = true;
            else
                e.CanExecute = false;
        }
        #endregion
        #endregion
        #region Miscelaneous event handlers

        /// <summary>
        /// Redraws at the new size; a paused game gets a new overlay after the redraw.
        /// </summary>
        private void mainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Do not redraw until the first board has been created
            if (boardCreated)
            {
                activeBoard.DrawBoard(playTable, mainWindow, symbolStack);
                if (activeBoard.GameStatus == Status.Paused)
                    DrawPauseObscurer();
            }
        }  // End mainWindow_SizeChanged
        /// <summary>
        /// Runs before mainWindow_Loaded, so every setting is in place before the first board is
        /// created. CreateRegistryKey comes first so the reads below have a store to read from.
        /// Each GetPermanentValue call names the default used when no value is stored, such as size
        /// 3 or hints on. Booleans are stored as integers, and only 1 counts as true.
        /// </summary>
        private void mainWindow_Initialized(object sender, EventArgs e)
        {
            Title = windowTitle;  // Removes assembly title
            Miscellaneous.CreateRegistryKey();
            nextRootSize = Convert.ToInt32(Miscellaneous.GetPermanentValue("Root Size", 3));
            nextDifficultyRange = Miscellaneous.DifficultyFromName(
               Convert.ToString(Miscellaneous.GetPermanentValue("Difficulty", "Very Easy")));
            symbolType = Convert.ToString(Miscellaneous.GetPermanentValue("Symbol Type", "1"));
            if (Convert.ToInt32(Miscellaneous.GetPermanentValue("Symmetry", 1)) == 1)
                symmetry = true;
            else
                symmetry = false;
            if (Convert.ToInt32(Miscellaneous.GetPermanentValue("Timer Visible", 1)) == 1)
                timerVisible = true;
            else
                timerVisible = false;
            if (Convert.ToInt32(Miscellaneous.GetPermanentValue("Allow Hints", 1)) == 1)
                allowHints = true;
            else
                allowHints = false;
            if (Convert.ToInt32(Miscellaneous.GetPermanentValue("Show Completed", 1)) == 1)
                showCompleted = true;
            else
                showCompleted = false;
            if (Convert.ToInt32(Miscellaneous.GetPermanentValue("Sound Click", 1)) == 1)
                soundClick = true;
            else
                soundClick = false;
            if (Convert.ToInt32(Miscellaneous.GetPermanentValue("Arrange", 1)) == 1)
                arrangePossibilities = true;
            else
                arrangePossibilities = false;
            if (Convert.ToInt32(Miscellaneous.GetPermanentValue("Auto Remove", 0)) == 1)
                autoRemovePossibilities = true;
            else
                autoRemovePossibilities = false;
            if (Convert.ToInt32(Miscellaneous.GetPermanentValue("Grade Manual", 1)) == 1)
                gradeManual = true;
            else
                gradeManual = false;
            if (Convert.ToInt32(Miscellaneous.GetPermanentValue("Always Labels", 0)) == 1)
                alwaysLabels = true;
            else
                alwaysLabels = false;
            // The timer is replaced here with a Background-priority one that ticks every 50 ms, so
            // the shown seconds change close to the real second boundary.
            gameTimer = new DispatcherTimer(DispatcherPriority.Background);
            gameTimer.Interval = new TimeSpan(0, 0, 0, 0, 50);
            gameTimer.Tick += new EventHandler(timerTick);
        }  // End mainWindow_initialized

        private void About(object sender, ExecutedRoutedEventArgs e)
        {
            AboutWindow aboutWindow = new AboutWindow();
            aboutWindow.Show();
        }

        /// <summary>
        /// Recomputes the time from the clock instead of counting ticks, so late or missed ticks
        /// cause no drift. TimeSpan text such as "00:05:12.3456789" is cut at the first '.' to
        /// "00:05:12". When the fractional part is zero there is no '.', and the text is kept as it
        /// is.
        /// </summary>
        private void timerTick(object sender, EventArgs e)
        {
            if (activeBoard.GameStatus == Status.Active)
            {  // Game is running 
                int timePos;
                TimeSpan activeTime = DateTime.Now - startTime;
                displayedTime = Convert.ToString(activeTime + extraTime);
                timePos = displayedTime.IndexOf('.');
                if (timePos >= 0)  // Remove miliseconds
                    displayedTime = displayedTime.Substring(0, timePos);
                // The option can change while a game runs, so the label is shown or collapsed on
                // every tick.
                if (timerVisible)
                {
                    timerSpacer.Width = 2;
                    timerLabel.Padding = timerPadding;
                    timerLabel.Content = "Time: " + displayedTime;
                }
                else
                {
                    timerSpacer.Width = 0;
                    timerLabel.Padding = noTimerPadding;
                    timerLabel.Content = "";
                }
            }  // End game is running
            else
            { // Game not active. Do not show time.
                timerLabel.Content = "";
            }  // End game not active
        } // End timer tick

        /// <summary>
        /// Typing enters symbols only while playing or entering a puzzle by hand, and only with no
        /// modifier keys held, so shortcut combinations are left alone. Setting Handled stops the
        /// key from being routed further.
        /// </summary>
        private void mainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (activeBoard.GameStatus == Status.Active || activeBoard.GameStatus == Status.Manual)
            {
                // Note that the following may be OS specific. It seems to work on W7 and Xp
                KeyConverter kc = new KeyConverter();
                string currentMove = kc.ConvertToString(e.Key);
                if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    int symVal;
                    // A numeric keypad key converts to text such as "NumPad5", which is seven
                    // characters long. The digit after "NumPad" is kept so that it can be matched
                    // like a typed character.
                    if (currentMove.Length == 7 && currentMove.Substring(0, 6) == "NumPad")
                        currentMove = currentMove.Substring(6, 1);
                    if (currentMove.Length == 1)
                    {
                        // A single character counts only if it appears in the current symbol
                        // translation. InvisibleValue turns it into the value that SelectSymbol
                        // receives.
                        if (Miscellaneous.XlatString.Contains(currentMove))
                        {
                            symVal = Miscellaneous.InvisibleValue(currentMove);
                            activeBoard.SelectSymbol(symVal);
                            e.Handled = true;
                        }
                    }
                    else if (currentMove == "Delete")
                    {
                        activeBoard.SelectSymbol(-1);
                        e.Handled = true;
                    }
                }
            }  // End Game active condition
        }  // End mainWindow_KeyDown

        /// <summary>
        /// Cancelling at the save prompt, or a save that does not complete, keeps the window open.
        /// </summary>
        private void mainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!CheckSave())
                e.Cancel = true;
        }
        /// <summary>
        /// Returns true when the caller may discard the game: nothing changed, the user chose No,
        /// or the user chose Yes and the save completed. Cancel, or Yes followed by a cancelled or
        /// failed save, returns false.
        /// </summary>
        private bool CheckSave()  // Give a choice when board changed. Returns false if Cancel chosen
        {
            bool verdict = true;
            if (activeBoard.ChangeOccurred)
            {
                MessageBoxResult mbr = MessageBox.Show("Do you wish to save the partially played game?",
                    windowTitle, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (mbr == MessageBoxResult.Yes)
                {
                    SaveFile();  // This will also set ChangeOccurred to false
                    verdict = !activeBoard.ChangeOccurred;  // Still set if the save was cancelled or failed
                }
                else
                    if (mbr == MessageBoxResult.Cancel)
                        verdict = false;
            }
            return verdict;
        }  // End CheckSave

        #region Auxiliary methods

        /// <summary>
        /// Plays the click resource only when sounds are on, assigning its stream before each Play.
        /// </summary>
        public void MakeClick()
        {
            if (soundClick)
            {
                soundPlayer.Stream = Properties.Resources.Click;
                soundPlayer.Play();
            }
        }
        #endregion
        #endregion



        /// <summary>
        /// Takes an optional file name from the command line, after the program path, and loads it.
        /// If there is no name, or loading fails, a new puzzle is generated instead. Only once a
        /// board exists is boardCreated set, which enables redraws on resize.
        /// </summary>
        private void mainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            string cmdLine = Environment.CommandLine;
            string fileName = "";
            bool newBoard = true, tryFailed = false;
            bool loadIt = false;

            // Remove start up program part of command line
            cmdLine = cmdLine.Trim();
            int pos;
            // A quoted program path is skipped up to its closing quote, an unquoted one up to the
            // first space. For example, "prog.exe" 'my game.yps' leaves 'my game.yps'. A quoted
            // path without a closing quote abandons file loading.
            if (cmdLine.StartsWith("\""))
            {
                cmdLine = cmdLine.Substring(1);
                pos = cmdLine.IndexOf('"');
                if (pos >= 0)
                    cmdLine = cmdLine.Substring(pos + 1).Trim();
                else
                    tryFailed = true;
            }
            else
            {
                pos = cmdLine.IndexOf(' ');
                if (pos < 0)
                    cmdLine = "";
                else
                    cmdLine = cmdLine.Substring(pos + 1).Trim();
            }
            // A file name in single or double quotes may contain spaces and is cut at the matching
            // closing quote, so 'my game.yps' gives my game.yps. An unquoted name is the whole
            // remaining text. A missing closing quote, or empty quotes, where pos is -1 or 0,
            // abandons loading.
            if (!tryFailed)
            {
                // Check for filename. Initial '\'' or '"' indicates that there may be spaces in
                // the file name, and so the corresponding terminator is required.
                if (cmdLine == "")
                    loadIt = false;
                else if (cmdLine.StartsWith("'"))
                {
                    cmdLine = cmdLine.Substring(1);
                    pos = cmdLine.IndexOf('\'');
                    if (pos < 1)
                        tryFailed = true;
                    else
                        cmdLine = cmdLine.Substring(0, pos);
                }
                else if (cmdLine.StartsWith("\""))
                {
                    cmdLine = cmdLine.Substring(1);
                    pos = cmdLine.IndexOf('"');
                    if (pos < 1)
                        tryFailed = true;
                    else
                        cmdLine = cmdLine.Substring(0, pos);
                }
                if (cmdLine.Length > 0)
                {
                    fileName = cmdLine;
                    loadIt = true;
                }
                else
                    loadIt = false;
            }
            if (tryFailed)  // Missing closing quote. Give up.
                loadIt = false;
            if (loadIt)
            {
                // Pick out folder in case that is stored for future saving/loading
                if (fileName.Contains('\\'))
                {
                    string loadSudokuFolder = fileName.Substring(0, fileName.LastIndexOf('\\'));
                    Miscellaneous.SetPermanentValue("File Folder", loadSudokuFolder);
                }
                // A failed load has already shown its message, and a new puzzle is generated below
                // instead.
                if (LoadFile(fileName))
                    newBoard = false;
             }
            if (newBoard)
                CreateNewBoard();  
            // The start-up game, whether new or loaded, begins with no pending save prompt.
            activeBoard.ChangeOccurred = false;
            // Set last, after the first board exists; from here on SizeChanged redraws and
            // CreateNewBoard clears playTable.
            boardCreated = true;
        }

    }
}
