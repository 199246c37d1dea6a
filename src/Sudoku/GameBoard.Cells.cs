using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sudoku {
  /// <summary>
  /// Part of the GameBoard class: the board's cells and its rows, columns and blocks,
  /// with services that support GameBoard game display / solving methods
  /// </summary>
  public partial class GameBoard {

    #region Board Properties
    /// <summary>
    /// Size of a block side
    /// </summary>
    public int RootSize {
      get { return rootSize; }
    }

    /// <summary>
    /// Number of cells in a row, column or block
    /// </summary>
    public int GameSize {
      get { return gameSize; }
    }

    /// <summary>
    /// Number of cells on the board
    /// </summary>
    public int SquareSize {
      get { return squareSize; }
    }

    /// <summary>
    /// The playing cells
    /// </summary>
    public Cell[] Cell {
      get { return cell; }
    }

    /// <summary>
    /// Number of cells which are given or solved
    /// </summary>
    public int NumberSolved {
      // Recounted on every call by scanning the whole board, so a caller inside a loop pays
      // squareSize steps each time.
      get {
        int total = 0;
        for (int i = 0; i < squareSize; i++) {
          if (cell[i].Solved || cell[i].Given)
            total++;
        }
        return total;
      }
    }

    /// <summary>
    /// Indicates whether every cell has a value
    /// </summary>
    public bool AllFilled {
      get { return NumberSolved == squareSize; }
    }
    #endregion

    // Constructor
    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="size"></param>
    public GameBoard(int size) {
      // The argument is the block side. For 3 the board has 9 cells per group and 81 cells in all;
      // for 4 it has 16 and 256.
      rootSize = size;
      gameSize = rootSize * rootSize;
      squareSize = gameSize * gameSize;
      cell = new Cell[squareSize];       // Create array of playing cells
      for (int i = 0; i < squareSize; i++) cell[i] = new Cell(i);
      row = new List<int>[gameSize];     // Set up the lists of cells in each row / column / block
      column = new List<int>[gameSize];
      block = new List<int>[gameSize];
      for (int i = 0; i < gameSize; i++) {
        row[i] = new List<int>();
        column[i] = new List<int>();
        block[i] = new List<int>();
      }
      // Cells are numbered row by row, and each one is added to its row, column and block in
      // rising index order. Every group list is therefore sorted ascending, and ConsistentSoFar
      // relies on that order to stop early.
      for (int i = 0; i < squareSize; i++) {
        row[LocateCell(GroupType.row, i)].Add(i);
        column[LocateCell(GroupType.column, i)].Add(i);
        block[LocateCell(GroupType.block, i)].Add(i);
      }
      SetAlgorithmDetails();
    }

    /// <summary>
    /// Retrieves the list of linked cells for a row, column or block
    /// </summary>
    /// <param name="rcb"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private List<int> GetGroup(GroupType rcb, int index) {
      switch (rcb) {
        case GroupType.row: return row[index];
        case GroupType.column: return column[index];
        default: return block[index];
      }
    }
    #endregion

    // Cell integer sequence methods
    #region Cell Sequence Methods
    /// <summary>
    /// Returns the row, column or block of a given index in the sequence
    /// </summary>
    /// <param name="rcb"></param>
    /// <param name="cellIndex"></param>
    /// <returns></returns>
    private int LocateCell(GroupType rcb, int cellIndex) {
      switch (rcb) {
        case GroupType.row:
          return cellIndex / gameSize;
        case GroupType.column:
          return cellIndex % gameSize;
        case GroupType.block:
          // Blocks are numbered across and then down in block units. For side 3, cell 40 gives 40
          // / 3 % 3 = 1, plus 3 × (40 / 27) = 3, so it falls in block 4, the centre.
          return (cellIndex / rootSize % rootSize) + 
                   rootSize * (cellIndex / (rootSize * gameSize));
        default: return 0;
      }
    }

    /// <summary>
    /// Returns the row, column or block of a given index in the sequence
    /// </summary>
    /// <param name="rcb"></param>
    /// <param name="cellIndex"></param>
    /// <returns></returns>
    private List<int> CellGroup(GroupType rcb, int cellIndex) {
      switch (rcb) {
        case GroupType.row: return row[LocateCell(GroupType.row, cellIndex)];
        case GroupType.column: return column[LocateCell(GroupType.column, cellIndex)];
        case GroupType.block: return block[LocateCell(GroupType.block, cellIndex)];
        default: return null;
      }
    }
    #endregion

    #region Possibilities Methods
    /// <summary>
    /// Sets up board with all possibilities
    /// </summary>
    public void SetUpPossibilities() {
      for (int i = 0; i < squareSize; i++) {
        // Old marks are cleared before refilling so that no value from an earlier pass survives.
        // Solved cells are left with no marks.
        if (cell[i].NumberOfPossibilities > 0)
          cell[i].ClearPossibilities();
        if (!cell[i].Solved)
          for (int j = 0; j < gameSize; j++)
            cell[i].MakePossible(j);
      }
      DirectPossibilityRemove();          // Because cell may be solved already
    }

    /// <summary>
    /// Clears all possibilitiy marks on the board
    /// </summary>
    public void ClearPossibilities() {
      for (int i = 0; i < squareSize; i++) cell[i].ClearPossibilities();
    }
    #endregion

    #region Miscellaneous Methods
    /// <summary>
    /// Copies one board to another
    /// </summary>
    /// <returns></returns>
    public GameBoard CopyBoard() {
      // The new board rebuilds its group lists through the constructor. Only the cells are carried
      // across, each through CopyCell; no other field of this board is copied.
      GameBoard returnGame = new GameBoard(rootSize);
      for (int i = 0; i < squareSize; i++) {
        returnGame.Cell[i] = cell[i].CopyCell();
      }
      return returnGame;
    }
    #endregion
  }
}
