/*
 * Builds, grades and checks puzzles using a ladder of logical solving techniques. CreateNewPuzzle
 * fills a random complete grid and keeps it in solvedBoard. It then clears cells singly or in
 * mirrored pairs, calling SolvePuzzle after each removal, and restores a cell as Given when logic
 * capped at the chosen level cannot finish. SolvePuzzle rebuilds the possibility marks and the
 * per-group lists, then tries solvingAlgorithm entries in index order, restarting from the first
 * after every success and summing their weights. The techniques share the cell array and those
 * lists, return whether they changed anything, and feed hintList when hinting is set.
 * ConvertManual vets a hand-entered grid through a recursive, time-limited search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Sudoku {
  /// <summary>
  /// This is a continuation of the GameBoard class
  /// It contains the methods for game creation and the solving methods
  /// </summary>
  public partial class GameBoard {
    #region Game Status Methods
    #region Game Creation Methods
    /// <summary>
    /// Provides access to the solved board in public code
    /// </summary>
    public GameBoard SolvedBoard {
      // Holds the complete answer grid. CreateNewPuzzle stores a copy of the random full grid
      // before clearing cells, ConvertManual stores the single solution it found, and
      // SetFilingInfo rebuilds it from the saved Solution line. Until one of these runs the field
      // is null, and ReadHint, CheckSolution and ShowWrongEntries read it directly.
      get { return solvedBoard; }
    }

    /// <summary>
    /// Symmetry property
    /// </summary>
    public bool Symmetry {
      // Read only by CreateNewPuzzle. When true, cells are cleared in pairs mirrored through the
      // board centre: index k together with squareSize - 1 - k.
      get { return symmetry; }
      set { symmetry = value; }
    }

    /// <summary>
    /// Creates a new Sudoku puzzle, either from scratch or starting with a grid given.
    /// If from a grid, this is first tested for having a proper solution
    /// </summary>
    public void CreateNewPuzzle(DifficultyRange diffRange) {
      // Number of removal passes tried on one random full grid. Once this many passes have
      // produced a grade outside the limits, the outer loop draws a fresh grid.
      int recursionLimit = 20;          // Arbitrary recursion limit term
      Random random = new Random();
      // The stored difficulty is looked up by the range's name. A multi-level range is therefore
      // recorded under its own name, although only one level picked from it sets the limits below.
      difficulty = Miscellaneous.DifficultyFromName(diffRange.Name);
      // Generation runs the techniques many times; with hinting off, none of them appends to
      // hintList.
      hinting = false;
      bool gainTolerableLevel;

      // Compute difficulty level limits
      DifficultyLevel actualLevel;
      if (diffRange.IsMulti) {
        // Picks a level index uniformly between MinLevel and MaxLevel inclusive. For example,
        // MinLevel 2 and MaxLevel 4 give Next(3), which returns 0 to 2, so the index is 2, 3 or 4.
        actualLevel = Miscellaneous.allDiffLevels[diffRange.MinLevel + random.Next(diffRange.MaxLevel - diffRange.MinLevel + 1)];
      }
      else actualLevel = Miscellaneous.allDiffLevels[diffRange.MinLevel];
      int lowLimit;
      int highLimit;
      // Chooses the allowed range for the summed difficulty weight. With rootSize 2 both limits
      // are 0, so only a board whose total weight stays at 0 is accepted. rootSize 4 uses the
      // large-board totals, and every other size uses the standard totals.
      switch (rootSize) {
        case 2:
          lowLimit = 0;
          highLimit = 0;
          break;
        case 4:
          lowLimit = actualLevel.MinTotalLarge;
          highLimit = actualLevel.MaxTotalLarge;
          break;
        default:
          lowLimit = actualLevel.MinTotal;
          highLimit = actualLevel.MaxTotal;
          break;
      }

      // Each outer pass starts from a new random full grid. It repeats with no cap until an inner
      // pass yields an acceptable grade.
      do {
        int recursionCount = 0;
        FillRandomSolution();
        // Snapshot of the complete grid, taken before any cell is cleared. It supplies the values
        // for cells that are put back, and the full reset when a pass is rejected.
        solvedBoard = CopyBoard();
        do {
          int cellToRemove = 0;
          int otherCellToRemove = 0;
          int randomListPosition = 0;
          // Candidate indexes to clear, each tried exactly once per pass, in random order.
          List<int> removeList = new List<int>();
          int removeListSize;
          // With symmetry only the first half is listed, since each entry also clears its mirror.
          // For 81 cells that is (81 + 1) / 2 = 41 entries, 0 to 40; for 16 cells it is 8 entries,
          // paired with 15 down to 8.
          if (symmetry)
            removeListSize = (squareSize + 1) / 2;
          else removeListSize = squareSize;
          for (int i = 0; i < removeListSize; i++)
            removeList.Add(i);
          // Grade from the most recent removal that logic could still solve. Failed removals are
          // undone, so after the pass this is the grade of the board as it was left.
          int levelReached = 0;
          do {
            // SolvePuzzle marks cells Solved as it works. Every cell that is not Given is
            // therefore returned to unsolved before each trial, or the next trial would start with
            // the previous answers filled in.
            for (int i = 0; i < squareSize; i++)
              if (!cell[i].Given)
                cell[i].Solved = false;
            bool removeSymmetricCell = false;
            // Choose and drop a random remaining candidate, so the removal order differs from pass
            // to pass.
            randomListPosition = random.Next(removeList.Count);
            cellToRemove = removeList[randomListPosition];
            removeList.RemoveAt(randomListPosition);
            cell[cellToRemove].Solved = false;
            if (symmetry) {
              // On a 9 by 9 board, index 40 is the centre and its own mirror (80 - 40 = 40), so it
              // is cleared alone. The other sizes have an even cell count, so every listed index
              // has a distinct partner.
              if (!(cellToRemove == 40 && rootSize == 3)) {
                otherCellToRemove = (squareSize - 1) - cellToRemove;
                cell[otherCellToRemove].Solved = false;
                removeSymmetricCell = true;
              }
            }
            // Solve using only techniques up to the level's MaxAlgorithm index.
            int thisTotal = SolvePuzzle(actualLevel.MaxAlgorithm);
            // -1 means that set of techniques cannot finish the board. The cleared cell, and its
            // mirror if one was cleared, go back as Given clues with their values taken from the
            // snapshot.
            if (thisTotal == -1) {
              cell[cellToRemove].Given = true;
              cell[cellToRemove].SolutionValue = solvedBoard.Cell[cellToRemove].SolutionValue;
              if (removeSymmetricCell) {
                cell[otherCellToRemove].Given = true;
                cell[otherCellToRemove].SolutionValue = solvedBoard.Cell[otherCellToRemove].SolutionValue;
              }
            }
            else levelReached = thisTotal;
          } while (removeList.Count > 0);
          // A pass whose final grade lies outside the limits is thrown away.
          if (levelReached < lowLimit || levelReached > highLimit) {
            // Every cell is replaced by a copy from the snapshot, making the whole grid Given
            // again for the next pass.
            for (int i = 0; i < squareSize; i++)
              cell[i] = solvedBoard.Cell[i].CopyCell();
            gainTolerableLevel = false;
          }
          else gainTolerableLevel = true;
          // Counts rejected passes on this grid. At recursionLimit the inner loop gives up and the
          // outer loop draws a new grid.
          recursionCount++;
        } while (!gainTolerableLevel && recursionCount < recursionLimit);
      } while (!gainTolerableLevel);
      // Leaves the accepted puzzle ready for play: cleared cells become unsolved with no
      // possibility marks, while Given clues keep their values.
      for (int i = 0; i < squareSize; i++) {
        if (!cell[i].Given) {
          cell[i].Solved = false;
          cell[i].ClearPossibilities();
        }
      }
    }

    /// <summary>
    /// Fills the board with a random selection of values
    /// </summary>
    private void FillRandomSolution() {
      // Builds a complete valid grid by depth-first backtracking over cells in index order. Each
      // cell starts at a random value remembered in trial. On a clash the value steps upward,
      // wrapping to 0; if it comes back round to its start, every value has failed, so the search
      // steps back one cell and advances that cell's value instead. A shared iteration counter
      // caps the work, and at failSafe the whole fill restarts from cell 0.
      int tryNumber = 0;
      bool valueFits;
      int[] trial = new int[squareSize];
      Random random = new Random();
      int iterations;
      // Limit on value steps within one attempt, counting the steps made while backtracking.
      int failSafe = 200000;             // Arbitrary limit on iterations
      bool reTry;
      // Each pass of this loop is one full attempt, starting from cell 0.
      do {
        iterations = 0;
        reTry = false;
        int cellLocation = 0;
        do {
          tryNumber = random.Next(gameSize);
          // Start value for this cell; reaching it again while stepping means every value has been
          // tried here.
          trial[cellLocation] = tryNumber;
          do {                 // Cycle through different possibilities
            valueFits = true;
            // ConsistentSoFar compares only against cells with lower indexes, which are the ones
            // filled in this attempt. Later cells may still hold values left over from an earlier
            // attempt.
            if (!ConsistentSoFar(tryNumber, cellLocation)) {
              valueFits = false;
              bool continueTrialError;
              do {
                continueTrialError = true;
                tryNumber++;
                // Values cycle through 0 to gameSize - 1; for gameSize 9, the step after 8 is 0.
                if (tryNumber == gameSize) tryNumber = 0;
                if (tryNumber == trial[cellLocation]) {
                  // Every value failed here, so step back and continue from the previous cell's
                  // current value. continueTrialError is false, so the loop runs again and
                  // advances that value before it is checked.
                  cellLocation--;
                  tryNumber = cell[cellLocation].SolutionValue;
                  continueTrialError = false;
                }
                iterations++;
                // Hitting the cap abandons the attempt. Every enclosing loop tests reTry, so
                // control unwinds to the outer restart.
                if (iterations >= failSafe) reTry = true;
              } while (!continueTrialError && !reTry);
            }
          } while (!valueFits && !reTry);
          // Only a value that passed ConsistentSoFar is stored; the next cell then gets a fresh
          // random start.
          cell[cellLocation].SolutionValue = tryNumber;
          cellLocation++;
        } while (cellLocation < squareSize && !reTry);
      } while (reTry);
      // Marks the finished grid as all clues; CreateNewPuzzle clears cells starting from this
      // state.
      for (int i = 0; i < squareSize; i++) cell[i].Given = true;
    }

    /// <summary>
    /// Checks that the given currently-tried value will work in a given cell
    /// </summary>
    /// <param name="queryValue"></param>
    /// <returns></returns>
    private bool ConsistentSoFar(int queryValue, int cellIndex) {
      // Returns true when queryValue does not already appear in a lower-indexed cell of the same
      // row, column or block.
      bool catchValue = false;
      List<int> cellIndexes;
      int number;
      foreach (GroupType type in Enum.GetValues(typeof(GroupType))) {
        number = 0;
        cellIndexes = CellGroup(type, cellIndex);
        // Group lists are built in ascending cell order, so the scan stops at the first member at
        // or beyond cellIndex. For cell 10 on a 9 by 9 board, the row scan checks only cell 9.
        // number < gameSize is tested first, so the list is never read past its end, and once a
        // clash is found the later groups are skipped.
        while (!catchValue && number < gameSize && cellIndexes[number] < cellIndex) {
          if (cell[cellIndexes[number]].SolutionValue == queryValue)
            catchValue = true;
          number++;
        }
      }
      return !catchValue;
    }
    #endregion

    #region Creation Log
    /// <summary>
    /// Algorithm indexes, in the order they acted, from the last SolvePuzzle run that finished the
    /// board; index 0 is never recorded. ConvertManual grades from this log, and GetFilingInfo
    /// saves it together with its weight total.
    /// </summary>
    public List<int> CreationLog {
      get { return creationLog; }
    }
    #endregion

    #region Solving Methods
    /// <summary>
    /// Given a set of cell possibilities, uses logical procedures to determine
    /// all the cell values.  Returns the sum of difficulty units if successful;
    /// or else returns -1 if puzzle cannot be resolved
    /// </summary>
    /// <param name="algorithmLevel"></param>
    /// <returns></returns>
    private int SolvePuzzle(int algorithmLevel) {
      // Returns the summed DifficultyWeight of every technique application, or -1 when the board
      // is still incomplete once no technique up to algorithmLevel acts. Each pass tries
      // techniques from index 0 upward, and the first one that acts ends the pass, so cheaper
      // techniques are always retried before dearer ones. For example, Hidden Single acting twice
      // and Exposed Pair once totals twice the weight of index 4 plus the weight of index 5.
      int difficultyTotal = 0;
      // Cached fill state; only the techniques that place values refresh it.
      bool allFilled = AllFilled;
      bool conditionMet = true;

      // Fill a board with all possibilities
      SetUpPossibilities();

      // Create lists of unsolved cells in each row, column and block
      SetUpUnsolvedLists();
      int lastUsed;

      // Begin solving the board
      List<int> tempLog = new List<int>();
      // Ends when the board is filled, or when a whole pass finds nothing to do.
      while (conditionMet && !allFilled) {
        lastUsed = 0;
        conditionMet = false;
        // The possibility unions per group must reflect the previous pass's eliminations before
        // any technique reads them.
        SetUpPossibilityLists();

        // Cycle through algorithms
        do {
          // The delegates in solvingAlgorithm are bound to this board, so the technique works on
          // this instance's cells and lists.
          conditionMet = solvingAlgorithm[lastUsed].Method();
          if (conditionMet) {
            // Indexes 1 to 4 (the two multiple hidden single variants, exposed single and hidden
            // single) place values. Only after those are the fill check and the unsolved lists
            // recomputed; the other techniques only remove marks.
            if (lastUsed > 0 && lastUsed < 5) {
              allFilled = AllFilled;
              SetUpUnsolvedLists();
            }
            // Every application adds its weight, so a technique that acts three times counts three
            // times.
            difficultyTotal += solvingAlgorithm[lastUsed].DifficultyWeight;
            // Remove Possibilities (index 0) runs at the start of almost every pass, so only
            // indexes above 0 are logged.
            if (lastUsed > 0)
              tempLog.Add(lastUsed);
          }
          lastUsed++;
        } while (!conditionMet && lastUsed <= algorithmLevel);
      }
      // Only a finished board replaces creationLog; a failed run leaves the earlier log untouched.
      if (allFilled) {
        creationLog.Clear();
        for (int i = 0; i < tempLog.Count; i++)
          creationLog.Add(tempLog[i]);
        return difficultyTotal;
      }
      else return -1;
    }

    /// <summary>
    /// Lists unsolved cells in each row, column and block
    /// </summary>
    private void SetUpUnsolvedLists() {
      // Rebuilds from scratch, for each row, column and block, the list of cells not marked
      // Solved, in ascending cell order. Cells solved since the last call drop out. The techniques
      // scan these lists rather than whole groups.
      rowUnsolved = new List<int>[gameSize];
      columnUnsolved = new List<int>[gameSize];
      blockUnsolved = new List<int>[gameSize];

      for (int i = 0; i < gameSize; i++) {
        rowUnsolved[i] = new List<int>();
        columnUnsolved[i] = new List<int>();
        blockUnsolved[i] = new List<int>();
      }
      for (int i = 0; i < squareSize; i++)
        if (!cell[i].Solved) {
          rowUnsolved[LocateCell(GroupType.row, i)].Add(i);
          columnUnsolved[LocateCell(GroupType.column, i)].Add(i);
          blockUnsolved[LocateCell(GroupType.block, i)].Add(i);
        }
    }

    /// <summary>
    /// Given a row, column or block and a number, returns the
    /// list of unsolved cells in that group
    /// </summary>
    /// <param name="rcb"></param>
    /// <param name="i"></param>
    /// <returns></returns>
    private List<int> GetUnsolvedList(GroupType rcb, int i) {
      // Any group kind other than row or column is treated as block.
      switch (rcb) {
        case GroupType.row: return rowUnsolved[i];
        case GroupType.column: return columnUnsolved[i];
        default: return blockUnsolved[i];
      }
    }

    /// <summary>
    /// Lists all the values appearing as possibilities in each row,
    /// column and block
    /// </summary>
    private void SetUpPossibilityLists() {
      // For each row, column and block, collects the distinct values still marked possible in its
      // unsolved cells and sorts them. It reads rowUnsolved and the related lists, so
      // SetUpUnsolvedLists must run first.
      rowPossibilities = new List<int>[gameSize];
      columnPossibilities = new List<int>[gameSize];
      blockPossibilities = new List<int>[gameSize];
      for (int i = 0; i < gameSize; i++) {
        rowPossibilities[i] = new List<int>();
        columnPossibilities[i] = new List<int>();
        blockPossibilities[i] = new List<int>();
        // Union over the row's unsolved cells; the Contains check keeps each value once.
        for (int j = 0; j < rowUnsolved[i].Count; j++) {
          List<int> possibleList = cell[rowUnsolved[i][j]].Possibilities;
          for (int k = 0; k < possibleList.Count; k++) {
            int value = possibleList[k];
            if (!rowPossibilities[i].Contains(value))
              rowPossibilities[i].Add(value);
          }
        }
        for (int j = 0; j < columnUnsolved[i].Count; j++) {
          List<int> possibleList = cell[columnUnsolved[i][j]].Possibilities;
          for (int k = 0; k < possibleList.Count; k++) {
            int value = possibleList[k];
            if (!columnPossibilities[i].Contains(value))
              columnPossibilities[i].Add(value);
          }
        }
        for (int j = 0; j < blockUnsolved[i].Count; j++) {
          List<int> possibleList = cell[blockUnsolved[i][j]].Possibilities;
          for (int k = 0; k < possibleList.Count; k++) {
            int value = possibleList[k];
            if (!blockPossibilities[i].Contains(value))
              blockPossibilities[i].Add(value);
          }
        }
        // Ascending order lets the combination loops of the pair, triple and quad techniques visit
        // each value set once, with its values in increasing order.
        rowPossibilities[i].Sort();
        columnPossibilities[i].Sort();
        blockPossibilities[i].Sort();
      }
    }

    /// <summary>
    /// Given a row, block or column number, returns the 
    /// list of possibilities appearing within the group
    /// </summary>
    /// <param name="rcb"></param>
    /// <param name="i"></param>
    /// <returns></returns>
    private List<int> GetPossibilityList(GroupType rcb, int i) {
      switch (rcb) {
        case GroupType.row: return rowPossibilities[i];
        case GroupType.column: return columnPossibilities[i];
        default: return blockPossibilities[i];
      }
    }

    /// <summary>
    /// Directly removes from the possibility list any values present in
    /// the same group
    /// </summary>
    private bool DirectPossibilityRemove() {
      // For every unsolved cell, removes each value held by a Solved cell in its row, column or
      // block. acted becomes true only when MakeImpossible reports a removal. When hinting, each
      // removal adds a (cell, value) pair to hintList.
      bool acted = false;
      List<int> located;
      for (int i = 0; i < squareSize; i++) {
        if (!cell[i].Solved) {
          foreach (GroupType type in Enum.GetValues(typeof(GroupType))) {
            located = CellGroup(type, i);
            for (int j = 0; j < gameSize; j++) {
              if (cell[located[j]].Solved) {
                if (cell[i].MakeImpossible(cell[located[j]].SolutionValue)) {
                  acted = true;
                  if (hinting) {
                    hintList.Add(i);
                    hintList.Add(cell[located[j]].SolutionValue);
                  }
                }
              }
            }
          }
        }
      }
      return acted;
    }

    /// <summary>
    /// Solves all hidden singles at once if they cover more than
    /// the given percentage of the unsolved cells
    /// </summary>
    /// <param name="percentage"></param>
    /// <returns></returns>
    private bool MultipleHiddenSingles(int percentage) {
      // Gathers every hidden single across all groups without applying any, keeping at most one
      // value per cell. It applies them all at once only if their number exceeds percentage per
      // cent of the unsolved cells. With 50 unsolved cells and 40 per cent, the bar is 50 * 40 /
      // 100 = 20, so at least 21 singles are needed; otherwise nothing changes. No hint data is
      // written.
      List<int> locationList = new List<int>();
      List<int> valueList = new List<int>();

      // For each possibility in each group
      // find a single location to which it could refer
      foreach (GroupType type in Enum.GetValues(typeof(GroupType))) {
        for (int group = 0; group < gameSize; group++) {
          List<int> possibleList = GetPossibilityList(type, group);
          foreach (int value in possibleList) {
            int occurrences = 0;
            
            // Get rid of references to previously solved cells
            List<int> groupList = GetUnsolvedList(type, group);

            // Locate a cell which contains this possibility
            int location = 0;
            // Counts the unsolved cells in the group still marked with value. location ends as the
            // last such cell, which matters only when the count is 1.
            foreach (int cellIndex in groupList) {
              if (cell[cellIndex].Possibilities.Contains(value)) {
                occurrences++;
                location = cellIndex;
              }
            }

            // If it is the only occurrence, add it to the list
            if (occurrences == 1 && !locationList.Contains(location)) {
              // A cell can be a hidden single in its row, column and block at once; the Contains
              // check keeps only the first value found for it.
              locationList.Add(location);
              valueList.Add(value);
            }
          }
        }
      }

      // If a certain percentage of the cells can be solved, do so
      if (locationList.Count > (squareSize - NumberSolved) * percentage / 100) {
        for (int i = 0; i < locationList.Count; i++) {
          cell[locationList[i]].Solved = true;
          cell[locationList[i]].SolutionValue = valueList[i];
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Algorithm 1
    /// </summary>
    /// <returns></returns>
    private bool MultipleHiddenSingles_High() {
      // 40 per cent threshold, used at index 1.
      return MultipleHiddenSingles(40);
    }

    /// <summary>
    /// Algorithm 2
    /// </summary>
    /// <returns></returns>
    private bool MultipleHiddenSingles_Low() {
      // 12 per cent threshold, used at index 2; it is reached only when the 40 per cent version
      // did not act in the same pass.
      return MultipleHiddenSingles(12);
    }

    /// <summary>
    /// Algorithm 3
    /// </summary>
    /// <returns></returns>
    private bool ExposedSingle() {
      // Solves, in a single sweep, every unsolved cell that has exactly one mark left, recording
      // (cell, value) pairs for hints.
      bool acted = false;
      for (int i = 0; i < squareSize; i++) {
        if (!cell[i].Solved && cell[i].Possibilities.Count == 1) {
          cell[i].Solved = true;
          cell[i].SolutionValue = cell[i].Possibilities[0];
          acted = true;
          if (hinting) {
            hintList.Add(i);
            hintList.Add(cell[i].SolutionValue);
          }
        }
      }
      return acted;
    }

    // Algorithm 4
    private bool HiddenSingle() {
      bool acted = false;
      int location = 0;
      foreach (GroupType type in Enum.GetValues(typeof(GroupType))) {
        for (int i = 0; i < gameSize; i++) {
          // For each group, and each value still possible in it, counts the unsolved cells
          // carrying that mark.
          List<int> possibleList = GetPossibilityList(type, i);
          foreach (int value in possibleList) {
            int occurrences = 0;

            // Scan the unsolved cell list
            foreach (int cellIndex in GetUnsolvedList(type, i)) {
              if (cell[cellIndex].Possibilities.Contains(value)) {
                occurrences++;
                location = cellIndex;
              }
            }
            // Exactly one cell in the group can take the value, so it is placed at once and
            // scanning continues. Hint entries are triples: cell, group kind as 0, 1 or 2, and
            // value.
            if (occurrences == 1) {
              cell[location].Solved = true;
              cell[location].SolutionValue = value;
              acted = true;
              if (hinting) {
                hintList.Add(location);
                hintList.Add(GroupTypeToInt(type));
                hintList.Add(value);
              }
            }
          }
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 5
    /// </summary>
    /// <returns></returns>
    private bool ExposedPair() {
      // Finds two unsolved cells in one group whose marks are exactly the same two values, and
      // removes both values from the group's other unsolved cells. Rows are searched first, then
      // columns, then blocks, and the search stops at the first group where a mark is removed.
      bool acted = false;
      bool endLoop = false;
      List<int> locations = new List<int>();
      GroupType type = GroupType.row;
      while (!acted && !endLoop) {
        for (int i = 0; !acted && i < gameSize; i++) {
          List<int> possibleList = GetPossibilityList(type, i);
          // Groups with three or fewer candidate values are skipped.
          if (possibleList.Count > 3) {
            List<int> unsolvedList = GetUnsolvedList(type, i);
            for (int j = 0; !acted && j < possibleList.Count - 1; j++) {
              for (int k = j + 1; !acted && k < possibleList.Count; k++) {
                int firstPair = possibleList[j];
                int secondPair = possibleList[k];
                locations.Clear();
                for (int l = 0; l < unsolvedList.Count; l++) {
                  // Exact match on Possibilities[0] and [1]. firstPair is below secondPair because
                  // the group list is sorted, so a cell matches only if its two marks are stored
                  // in that same ascending order.
                  if (cell[unsolvedList[l]].Possibilities.Count == 2 &&
                      cell[unsolvedList[l]].Possibilities[0] == firstPair &&
                      cell[unsolvedList[l]].Possibilities[1] == secondPair)
                    locations.Add(unsolvedList[l]);
                }
                // Exactly two such cells must hold these two values between them, so every other
                // unsolved cell in the group loses both marks.
                if (locations.Count == 2) {
                  for (int l = 0; l < unsolvedList.Count; l++) {
                    if (!locations.Contains(unsolvedList[l])) {
                      if (cell[unsolvedList[l]].MakeImpossible(firstPair)) {
                        acted = true;
                        // Only the first action is recorded: the two cells, the group kind, then
                        // the two values, the order ExposedPairHint reads.
                        if (hinting && hintList.Count == 0) {
                          hintList.Add(locations[0]);
                          hintList.Add(locations[1]);
                          hintList.Add(GroupTypeToInt(type));
                          hintList.Add(firstPair);
                          hintList.Add(secondPair);
                        }
                      }
                      if (cell[unsolvedList[l]].MakeImpossible(secondPair)) {
                        acted = true;
                        if (hinting && hintList.Count == 0) {
                          hintList.Add(locations[0]);
                          hintList.Add(locations[1]);
                          hintList.Add(GroupTypeToInt(type));
                          hintList.Add(firstPair);
                          hintList.Add(secondPair);
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        // Advances from row to column to block; after blocks, the outer while ends.
        switch (type) {
          case GroupType.row: type = GroupType.column; break;
          case GroupType.column: type = GroupType.block; break;
          default: endLoop = true; break;
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 6
    /// </summary>
    /// <returns></returns>
    private bool Pointers() {
      // For each block, and each value possible in it, records the distinct rows and columns of
      // the block's unsolved cells that carry the mark. If they all share one row, the value is
      // removed from that row's unsolved cells outside the block. The column case is tried only
      // when the row case removed nothing. Hint data: block, line kind, line number, value.
      bool acted = false;
      List<int> rowList = new List<int>();
      List<int> columnList = new List<int>();
      // The loop also stops as soon as any mark has been removed.
      for (int i = 0; i < gameSize && !acted; i++) {         // For each block in turn
        List<int> possibleList = GetPossibilityList(GroupType.block, i);
        if (possibleList.Count != 0) {
          for (int j = 0; j < possibleList.Count && !acted; j++) {
            int value = possibleList[j];
            rowList.Clear();
            columnList.Clear();
            // Rows and columns are gathered afresh for each value.
            foreach (int l in blockUnsolved[i]) {
              int row = LocateCell(GroupType.row, l);
              int column = LocateCell(GroupType.column, l);
              if (cell[l].Possibilities.Contains(value)) {
                if (!rowList.Contains(row)) rowList.Add(row);
                if (!columnList.Contains(column)) columnList.Add(column);
              }
            }
            // One row means the block's copy of the value must lie on that row.
            if (rowList.Count == 1) {
              foreach (int l in rowUnsolved[rowList[0]]) {
                // Cells inside the block itself keep the mark.
                if (LocateCell(GroupType.block, l) != i)
                  if (cell[l].MakeImpossible(value)) {
                    acted = true;
                    if (hinting && hintList.Count == 0) {
                      hintList.Add(i);
                      hintList.Add(GroupTypeToInt(GroupType.row));
                      hintList.Add(rowList[0]);
                      hintList.Add(value);
                    }
                  }
              }
            }
            if (!acted && columnList.Count == 1) {
              foreach (int l in columnUnsolved[columnList[0]]) {
                if (LocateCell(GroupType.block, l) != i)
                  if (cell[l].MakeImpossible(value)) {
                    acted = true;
                    if (hinting && hintList.Count == 0) {
                      hintList.Add(i);
                      hintList.Add(GroupTypeToInt(GroupType.column));
                      hintList.Add(columnList[0]);
                      hintList.Add(value);
                    }
                  }
              }
            }
          }
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 7
    /// </summary>
    /// <returns></returns>
    private bool BlockLineRemoval() {
      // Mirror of Pointers. For each row, then each column, and each value possible in it, finds
      // which blocks hold that value's marks. If only one does, the value must lie where the line
      // crosses that block, so it is removed from the block's other unsolved cells. The scan stops
      // at the first removal. Hint data: block, line kind, line number, value.
      bool acted = false;
      List<int> blockList = new List<int>();
      List<int>[] checkList = rowUnsolved;
      GroupType type = GroupType.row;
      int i = 0;

      // Assume type lies within row or column
      while (i < gameSize && !acted) {                // For each row or column
        List<int> possibleList = GetPossibilityList(type, i);
        if (possibleList.Count != 0) {
          for (int j = 0; j < possibleList.Count && !acted; j++) {       // For each possibility
            int value = possibleList[j];
            blockList.Clear();
            // Collects the distinct blocks of the line's unsolved cells that are marked with
            // value.
            foreach (int l in checkList[i]) {              // For each possibility, check for blocks occupied
              int blockNumber = LocateCell(GroupType.block, l);
              if (cell[l].Possibilities.Contains(value) && !blockList.Contains(blockNumber))
                blockList.Add(blockNumber);
            }
            if (blockList.Count == 1) {                 // Remove the value from the rest of the block
              foreach (int l in blockUnsolved[blockList[0]]) {
                // LocateCell(type, l) gives the cell's row or column; cells on the line itself
                // keep the mark.
                if (LocateCell(type, l) != i)
                  if (cell[l].MakeImpossible(value)) {
                    acted = true;
                    if (hinting && hintList.Count == 0) {
                      hintList.Add(blockList[0]);
                      hintList.Add(GroupTypeToInt(type));
                      hintList.Add(i);
                      hintList.Add(value);
                    }
                  }
              }
            }
          }
        }
        i++;
        if (i == gameSize && type == GroupType.row) {
          i = 0;
          type = GroupType.column;
          checkList = columnUnsolved;
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 8
    /// </summary>
    /// <returns></returns>
    private bool HiddenPair() {
      // For each value pair in a group with more than four candidate values, collects the unsolved
      // cells marked with either value. If only two cells hold all those marks, the code treats
      // the pair as belonging to them and strips every other mark from both. Groups run rows, then
      // columns, then blocks, stopping at the first group that acts.
      bool acted = false;
      bool endLoop = false;
      List<int> locations = new List<int>();
      int[] numberPointer = new int[2];                // To sweep through possibility positions
      int[] values = new int[2];                       // Actual possibility values
      GroupType type = GroupType.row;
      while (!acted && !endLoop) {
        for (int i = 0; !acted && i < gameSize; i++) {
          List<int> possibleList = GetPossibilityList(type, i);
          if (possibleList.Count > 4) {
            List<int> unsolvedList = GetUnsolvedList(type, i);
            numberPointer[0] = 0;
            // numberPointer holds ascending positions into the sorted candidate list, so each
            // unordered pair is tried once; five values give 10 pairs.
            while (!acted && numberPointer[0] < possibleList.Count - 1) {
              numberPointer[1] = numberPointer[0] + 1;
              while (!acted && numberPointer[1] < possibleList.Count) {
                for (int j = 0; j < 2; j++)
                  values[j] = possibleList[numberPointer[j]];
                locations.Clear();
                // A cell counts if it carries either value.
                for (int j = 0; j < unsolvedList.Count; j++) {
                  int unsolvedCell = unsolvedList[j];
                  bool match = false;
                  for (int k = 0; k < 2; k++) {
                    if (cell[unsolvedCell].Possibilities.Contains(values[k]))
                      match = true;
                  }
                  if (match)
                    locations.Add(unsolvedCell);
                }
                // Exactly two cells carry every mark of both values.
                if (locations.Count == 2) {

                  // Here are a hidden pair

                  for (int j = 0; j < gameSize; j++) {
                    // matched means j is neither pair value, so mark j is stripped from both
                    // cells.
                    bool matched = true;
                    for (int k = 0; k < 2; k++) {
                      if (j == values[k]) matched = false;
                    }
                    if (matched) {
                      for (int k = 0; k < 2; k++) {
                        if (cell[locations[k]].MakeImpossible(j)) {
                          acted = true;
                          if (hinting && hintList.Count == 0) {
                            for (int m = 0; m < 2; m++) {
                              hintList.Add(locations[m]);
                              hintList.Add(values[m]);
                            }
                            hintList.Add(GroupTypeToInt(type));
                          }
                        }
                      }
                    }
                  }
                }
                numberPointer[1]++;
              }
              numberPointer[0]++;
            }
          }
        }
        switch (type) {
          case GroupType.row: type = GroupType.column; break;
          case GroupType.column: type = GroupType.block; break;
          default: endLoop = true; break;
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 9
    /// </summary>
    /// <returns></returns>
    private bool ExposedTriple() {
      // For each triple of values in a group with more than five candidates, collects the unsolved
      // cells whose every mark lies inside the triple. Three such cells must take those three
      // values, so the values are removed from all other unsolved cells of the group. A cell need
      // not hold all three: {1,2}, {2,3} and {1,3} qualify for the triple 1, 2, 3.
      bool acted = false;
      bool endLoop = false;
      List<int> locations = new List<int>();
      int[] numberPointer = new int[3];                // To sweep through possibility positions
      int[] values = new int[3];                       // Actual possibility values
      GroupType type = GroupType.row;
      while (!acted && !endLoop) {
        for (int i = 0; !acted && i < gameSize; i++) {
          List<int> possibleList = GetPossibilityList(type, i);
          if (possibleList.Count > 5) {
            List<int> unsolvedList = GetUnsolvedList(type, i);
            numberPointer[0] = 0;
            while (!acted && numberPointer[0] < possibleList.Count - 2) {
              numberPointer[1] = numberPointer[0] + 1;
              while (!acted && numberPointer[1] < possibleList.Count - 1) {
                numberPointer[2] = numberPointer[1] + 1;
                while (!acted && numberPointer[2] < possibleList.Count) {
                  for (int j = 0; j < 3; j++)
                    values[j] = possibleList[numberPointer[j]];
                  locations.Clear();
                  for (int j = 0; j < unsolvedList.Count; j++) {
                    int unsolvedCell = unsolvedList[j];
                    bool match = false;
                    // match is set when the cell has any mark outside the triple, which
                    // disqualifies it.
                    for (int k = 0; k < cell[unsolvedCell].Possibilities.Count; k++) {
                      int cellValue = cell[unsolvedCell].Possibilities[k];
                      bool tripleMatch = false;
                      for (int l = 0; l < 3; l++)
                        if (values[l] == cellValue) tripleMatch = true;
                      if (!tripleMatch) match = true;
                    }
                    if (!match)
                      locations.Add(unsolvedCell);
                  }
                  // Hint data is three cell and value pairs, then the group kind; pairing by
                  // position is only a layout, not a claim that the cell holds that value.
                  if (locations.Count == 3) {

                    // Here are an exposed triple

                    for (int j = 0; j < unsolvedList.Count; j++)
                      if (!locations.Contains(unsolvedList[j])) {
                        for (int k = 0; k < 3; k++)
                          if (cell[unsolvedList[j]].MakeImpossible(values[k])) {
                            acted = true;
                            if (hinting && hintList.Count == 0) {
                              for (int l = 0; l < 3; l++) {
                                hintList.Add(locations[l]);
                                hintList.Add(values[l]);
                              }
                              hintList.Add(GroupTypeToInt(type));
                            }
                          }
                      }
                  }
                  numberPointer[2]++;
                }
                numberPointer[1]++;
              }
              numberPointer[0]++;
            }
          }
        }
        switch (type) {
          case GroupType.row: type = GroupType.column; break;
          case GroupType.column: type = GroupType.block; break;
          default: endLoop = true; break;
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 10
    /// </summary>
    /// <returns></returns>
    private bool HiddenTriple() {
      // Hidden counterpart of ExposedTriple for groups with more than six candidates. If exactly
      // three unsolved cells carry any of the three values, every other mark is removed from those
      // three cells.
      bool acted = false;
      bool endLoop = false;
      List<int> locations = new List<int>();
      int[] numberPointer = new int[3];
      int[] values = new int[3];
      GroupType type = GroupType.row;
      while (!acted && !endLoop) {
        for (int i = 0; !acted && i < gameSize; i++) {
          List<int> possibleList = GetPossibilityList(type, i);
          if (possibleList.Count > 6) {
            List<int> unsolvedList = GetUnsolvedList(type, i);
            numberPointer[0] = 0;
            while (!acted && numberPointer[0] < possibleList.Count - 2) {
              numberPointer[1] = numberPointer[0] + 1;
              while (!acted && numberPointer[1] < possibleList.Count - 1) {
                numberPointer[2] = numberPointer[1] + 1;
                while (!acted && numberPointer[2] < possibleList.Count) {
                  for (int j = 0; j < 3; j++)
                    values[j] = possibleList[numberPointer[j]];
                  locations.Clear();
                  for (int j = 0; j < unsolvedList.Count; j++) {
                    int unsolvedCell = unsolvedList[j];
                    bool match = false;
                    for (int k = 0; k < 3; k++) {
                      if (cell[unsolvedCell].Possibilities.Contains(values[k]))
                        match = true;
                    }
                    if (match)
                      locations.Add(unsolvedCell);
                  }
                  // Three cells carry every mark of the three values.
                  if (locations.Count == 3) {

                    // Here are a hidden triple

                    for (int j = 0; j < gameSize; j++) {
                      bool matched = true;
                      for (int k = 0; k < 3; k++) {
                        if (j == values[k]) matched = false;
                      }
                      if (matched) {
                        for (int k = 0; k < 3; k++) {
                          if (cell[locations[k]].MakeImpossible(j)) {
                            acted = true;
                            if (hinting && hintList.Count == 0) {
                              for (int m = 0; m < 3; m++) {
                                hintList.Add(locations[m]);
                                hintList.Add(values[m]);
                              }
                              hintList.Add(GroupTypeToInt(type));
                            }
                          }
                        }
                      }
                    }
                  }
                  numberPointer[2]++;
                }
                numberPointer[1]++;
              }
              numberPointer[0]++;
            }
          }
        }
        switch (type) {
          case GroupType.row: type = GroupType.column; break;
          case GroupType.column: type = GroupType.block; break;
          default: endLoop = true; break;
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 11
    /// </summary>
    /// <returns></returns>
    private bool ExposedQuad() {
      // ExposedTriple's scheme for four values, in groups with more than seven candidates. Four
      // cells confined to the four values keep them, and the rest of the group loses those values.
      // Hint data is four cell and value pairs, then the group kind: nine entries.
      bool acted = false;
      bool endLoop = false;
      List<int> locations = new List<int>();
      int[] numberPointer = new int[4];                // To sweep through possibility positions
      int[] values = new int[4];                       // Actual possibility values
      GroupType type = GroupType.row;
      while (!acted && !endLoop) {
        for (int i = 0; !acted && i < gameSize; i++) {
          List<int> possibleList = GetPossibilityList(type, i);
          if (possibleList.Count > 7) {
            List<int> unsolvedList = GetUnsolvedList(type, i);
            numberPointer[0] = 0;
            while (!acted && numberPointer[0] < possibleList.Count - 3) {
              numberPointer[1] = numberPointer[0] + 1;
              while (!acted && numberPointer[1] < possibleList.Count - 2) {
                numberPointer[2] = numberPointer[1] + 1;
                while (!acted && numberPointer[2] < possibleList.Count - 1) {
                  numberPointer[3] = numberPointer[2] + 1;
                  while (!acted && numberPointer[3] < possibleList.Count) {
                    for (int j = 0; j < 4; j++)
                      values[j] = possibleList[numberPointer[j]];
                    locations.Clear();
                    for (int j = 0; j < unsolvedList.Count; j++) {
                      int unsolvedCell = unsolvedList[j];
                      bool match = false;
                      for (int k = 0; k < cell[unsolvedCell].Possibilities.Count; k++) {
                        int cellValue = cell[unsolvedCell].Possibilities[k];
                        bool quadMatch = false;
                        for (int l = 0; l < 4; l++)
                          if (values[l] == cellValue) quadMatch = true;
                        if (!quadMatch) match = true;
                      }
                      if (!match)
                        locations.Add(unsolvedCell);
                    }
                    if (locations.Count == 4) {

                      // Here are an exposed quad

                      for (int j = 0; j < unsolvedList.Count; j++)
                        if (!locations.Contains(unsolvedList[j])) {
                          for (int k = 0; k < 4; k++)
                            if (cell[unsolvedList[j]].MakeImpossible(values[k])) {
                              acted = true;
                              if (hinting && hintList.Count == 0) {
                                for (int l = 0; l < 4; l++) {
                                  hintList.Add(locations[l]);
                                  hintList.Add(values[l]);
                                }
                                hintList.Add(GroupTypeToInt(type));
                              }
                            }
                        }
                    }
                    numberPointer[3]++;
                  }
                  numberPointer[2]++;
                }
                numberPointer[1]++;
              }
              numberPointer[0]++;
            }
          }
        }
        switch (type) {
          case GroupType.row: type = GroupType.column; break;
          case GroupType.column: type = GroupType.block; break;
          default: endLoop = true; break;
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 12
    /// </summary>
    /// <returns></returns>
    private bool HiddenQuad() {
      // Four-value version of HiddenTriple for groups with more than eight candidates. On a 9 by 9
      // board, a group is examined only while all nine values are still open in it.
      bool acted = false;
      bool endLoop = false;
      List<int> locations = new List<int>();
      int[] numberPointer = new int[4];
      int[] values = new int[4];
      GroupType type = GroupType.row;
      while (!acted && !endLoop) {
        for (int i = 0; !acted && i < gameSize; i++) {
          List<int> possibleList = GetPossibilityList(type, i);
          if (possibleList.Count > 8) {
            List<int> unsolvedList = GetUnsolvedList(type, i);
            numberPointer[0] = 0;
            while (!acted && numberPointer[0] < possibleList.Count - 3) {
              numberPointer[1] = numberPointer[0] + 1;
              while (!acted && numberPointer[1] < possibleList.Count - 2) {
                numberPointer[2] = numberPointer[1] + 1;
                while (!acted && numberPointer[2] < possibleList.Count - 1) {
                  numberPointer[3] = numberPointer[2] + 1;
                  while (!acted && numberPointer[3] < possibleList.Count) {
                    for (int j = 0; j < 4; j++)
                      values[j] = possibleList[numberPointer[j]];
                    locations.Clear();
                    for (int j = 0; j < unsolvedList.Count; j++) {
                      int unsolvedCell = unsolvedList[j];
                      bool match = false;
                      for (int k = 0; k < 4; k++) {
                        if (cell[unsolvedCell].Possibilities.Contains(values[k]))
                          match = true;
                      }
                      if (match)
                        locations.Add(unsolvedCell);
                    }
                    if (locations.Count == 4) {

                      // Here are a hidden quad

                      for (int j = 0; j < gameSize; j++) {
                        bool matched = true;
                        for (int k = 0; k < 4; k++) {
                          if (j == values[k]) matched = false;
                        }
                        if (matched) {
                          for (int k = 0; k < 4; k++) {
                            if (cell[locations[k]].MakeImpossible(j)) {
                              acted = true;
                              if (hinting && hintList.Count == 0) {
                                for (int m = 0; m < 4; m++) {
                                  hintList.Add(locations[m]);
                                  hintList.Add(values[m]);
                                }
                                hintList.Add(GroupTypeToInt(type));
                              }
                            }
                          }
                        }
                      }
                    }
                    numberPointer[3]++;
                  }
                  numberPointer[2]++;
                }
                numberPointer[1]++;
              }
              numberPointer[0]++;
            }
          }
        }
        switch (type) {
          case GroupType.row: type = GroupType.column; break;
          case GroupType.column: type = GroupType.block; break;
          default: endLoop = true; break;
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 13
    /// </summary>
    /// <returns></returns>
    private bool XWing() {
      // For each value, looks for two rows that each have exactly two marks, in the same two
      // columns. The value then lies on one diagonal of that rectangle, so it is removed from the
      // rest of both columns. The same search then runs on columns, crossing rows. It stops at the
      // first removal. Hint data: the two cells of the first line, the two of the second, the
      // value, and the line kind as 0 or 1.
      bool acted = false;

      // Assume groupType1 lies within row or column
      GroupType groupType1 = GroupType.row;
      GroupType groupType2 = GroupType.column;
      bool cycleDone = false;
      List<int>[] unsolved = new List<int>[2];
      List<int>[] unsolvedValues = new List<int>[2];
      List<int>[] unsolvedOpposites = new List<int>[2];
      for (int i = 0; i < 2; i++)
        unsolvedValues[i] = new List<int>();
      while (!acted && !cycleDone) {
        for (int i = 0; !acted && i < gameSize; i++) {     // For each possibility
          for (int j = 0; !acted && j < gameSize - 1; j++) {   // For each group
            unsolved[0] = GetUnsolvedList(groupType1, j);
            // A line with one or no unsolved cells cannot hold a pair.
            if (unsolved[0].Count > 1) {
              unsolvedValues[0].Clear();
              for (int k = 0; k < unsolved[0].Count; k++)  // Gather positions
                if (cell[unsolved[0][k]].Possibilities.Contains(i))
                  unsolvedValues[0].Add(unsolved[0][k]);
              // Exactly two marks in the first line; a later line must match them.
              if (unsolvedValues[0].Count == 2) {    // If there are two, look for a pair
                // Only later lines are tried, so each pair of lines is examined once.
                for (int k = j + 1; !acted && k < gameSize; k++) {
                  unsolved[1] = GetUnsolvedList(groupType1, k);
                  if (unsolved[1].Count != 0) {
                    unsolvedValues[1].Clear();
                    for (int m = 0; m < unsolved[1].Count; m++)  // Gather positions
                      if (cell[unsolved[1][m]].Possibilities.Contains(i))
                        unsolvedValues[1].Add(unsolved[1][m]);

                    // If a pair occurs in the same relevant positions
                    // (e.g for a row, the same columns)
                    // then remove the value from the group in the opposite direction

                    if (unsolvedValues[1].Count == 2 && 
                      LocateCell(groupType2, unsolvedValues[1][0]) == LocateCell(groupType2, unsolvedValues[0][0]) &&
                      LocateCell(groupType2, unsolvedValues[1][1]) == LocateCell(groupType2, unsolvedValues[0][1])) {

                      // For groupType2 numbers corresponding to matched positions
                      for (int m = 0; m < 2; m++) {
                        // Both position lists are in ascending cell order, so the first entries of
                        // the two lines share one cross line and the second entries share the
                        // other.
                        unsolvedOpposites[0] = GetUnsolvedList(groupType2, LocateCell(groupType2, unsolvedValues[0][0]));
                        unsolvedOpposites[1] = GetUnsolvedList(groupType2, LocateCell(groupType2, unsolvedValues[0][1]));
                        // A cross line whose only unsolved cells are the two corners has nothing
                        // else to clear.
                        if (unsolvedOpposites[m].Count > 2) {
                          foreach (int cellIndex in unsolvedOpposites[m]) {
                            if (cellIndex != unsolvedValues[0][m] && cellIndex != unsolvedValues[1][m]) {
                              if (cell[cellIndex].MakeImpossible(i)) {
                                acted = true;
                                if (hinting && hintList.Count == 0) {
                                  for (int n = 0; n < 2; n++)
                                    for (int p = 0; p < 2; p++)
                                      hintList.Add(unsolvedValues[n][p]);
                                  hintList.Add(i);
                                  hintList.Add(GroupTypeToInt(groupType1));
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
            }
          }
        }
        // After the row pass, reruns with columns as lines and rows as cross lines.
        if (groupType1 == GroupType.row) {
          groupType1 = GroupType.column;
          groupType2 = GroupType.row;
        }
        else cycleDone = true;
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 14
    /// </summary>
    /// <returns></returns>
    private bool YWing() {
      // Y-Wing over cells with exactly two marks. A pivot shares one value with a second cell it
      // sees. The pivot's other value and the second cell's other value must be, in ascending
      // order, the marks of a third cell that sees the pivot but not the second. Whichever value
      // the pivot takes, the second or third cell gets the second cell's unique value, so any
      // unsolved cell seeing both loses it. Example: pivot {2,5}, second {5,7}, third {2,7}; cells
      // seeing the second and third lose 7.
      bool acted = false;
      List<int> dualCellList = new List<int>();
      for (int i = 0; i < squareSize; i++) {
        if (!cell[i].Solved && cell[i].Possibilities.Count == 2) {
          dualCellList.Add(i);
        }
      }
      // At least three two-mark cells are needed to form a wing.
      if (dualCellList.Count > 2) {
        for (int i = 0; !acted && i < dualCellList.Count; i++) {
          int firstDual = dualCellList[i];
          int[] firstValues = new int[2];
          firstValues[0] = cell[firstDual].Possibilities[0];
          firstValues[1] = cell[firstDual].Possibilities[1];
          for (int j = 0; !acted && j < dualCellList.Count; j++) {
            if (j != i) {
              int secondDual = dualCellList[j];
              if (CanSeeEachOther(firstDual, secondDual)) {
                int[] secondValues = new int[2];
                secondValues[0] = cell[secondDual].Possibilities[0];
                secondValues[1] = cell[secondDual].Possibilities[1];

                // Check they do not have identical possibility pairs
                if (secondValues[0] != firstValues[0] || secondValues[1] != firstValues[1]) {
                  int matchCell1 = -1;
                  int matchCell2 = -1;

                  // Compare first and second value pairs
                  for (int k = 0; k < 2; k++) {
                    // Records the positions of a value the two cells share; matchCell1 stays -1
                    // when they share none.
                    for (int l = 0; l < 2; l++) {
                      if (secondValues[k] == firstValues[l]) {
                        matchCell2 = k;
                        matchCell1 = l;
                      }
                    }
                  }
                  // No shared value means no wing from this pair.
                  if (matchCell1 >= 0) {
                    // 1 - position picks the other mark of a two-mark cell.
                    int uniqueFirstValue = firstValues[1 - matchCell1];
                    int uniqueSecondValue = secondValues[1 - matchCell2];
                    int lowerUniqueValue;
                    int higherUniqueValue;
                    // Orders the two unique values so they can be compared with the third cell's
                    // marks, held in ascending order.
                    if (uniqueFirstValue > uniqueSecondValue) {
                      lowerUniqueValue = uniqueSecondValue;
                      higherUniqueValue = uniqueFirstValue;
                    }
                    else {
                      lowerUniqueValue = uniqueFirstValue;
                      higherUniqueValue = uniqueSecondValue;
                    }
                    for (int k = 0; !acted && k < dualCellList.Count; k++) {
                      int thirdDual = dualCellList[k];
                      // The third cell must see the pivot but not the second cell.
                      if (CanSeeEachOther(thirdDual, firstDual) &&
                        !CanSeeEachOther(thirdDual, secondDual) &&
                        cell[thirdDual].Possibilities[0] == lowerUniqueValue &&
                        cell[thirdDual].Possibilities[1] == higherUniqueValue) {
                        // Every board cell is tested; CanSeeEachOther means sharing a row, column
                        // or block.
                        for (int l = 0; l < squareSize; l++) {
                          if (!cell[l].Solved && CanSeeEachOther(l, thirdDual) &&
                            CanSeeEachOther(l, secondDual) &&
                            cell[l].MakeImpossible(uniqueSecondValue)) {
                            acted = true;
                            // Hint data: pivot, second, third, target, the shared value, the
                            // pivot's other value, then the removed value, the order YWingHint
                            // reads.
                            if (hinting && hintList.Count == 0) {
                              hintList.Add(firstDual);
                              hintList.Add(secondDual);
                              hintList.Add(thirdDual);
                              hintList.Add(l);
                              hintList.Add(firstValues[matchCell1]);
                              hintList.Add(firstValues[1 - matchCell1]);
                              hintList.Add(uniqueSecondValue);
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
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 15
    /// </summary>
    /// <returns></returns>
    private bool ZWing() {
      // Z-Wing around a pivot with exactly three marks and two two-mark cells that both see it.
      // The two cells do not see each other, have different marks, and draw both marks from the
      // pivot's three. The value common to all three must sit in one of them, so it is removed
      // from any other unsolved cell that sees all three. Example: pivot {1,4,6}, wings {1,4} and
      // {4,6}: 4 leaves such cells.
      bool acted = false;
      List<int> dualCellList = new List<int>();
      for (int i = 0; i < squareSize; i++) {
        if (!cell[i].Solved && cell[i].Possibilities.Count == 2) {
          dualCellList.Add(i);
        }
      }
      // At least two two-mark cells are needed for the wings.
      if (dualCellList.Count > 1) {
        for (int i = 0; !acted && i < squareSize; i++) {
          if (!cell[i].Solved && cell[i].Possibilities.Count == 3) {
            int[] triValues = new int[3];
            triValues[0] = cell[i].Possibilities[0];
            triValues[1] = cell[i].Possibilities[1];
            triValues[2] = cell[i].Possibilities[2];
            for (int j = 0; !acted && j < dualCellList.Count; j++) {
              int secondDual = dualCellList[j];
              if (CanSeeEachOther(i, secondDual)) {
                int[] secondValues = new int[2];
                secondValues[0] = cell[secondDual].Possibilities[0];
                secondValues[1] = cell[secondDual].Possibilities[1];
                // Both of the wing's marks must be among the pivot's three values.
                if (triValues.Contains(secondValues[0]) && triValues.Contains(secondValues[1])) {
                  for (int k = 0; !acted && k < dualCellList.Count; k++) {
                    int thirdDual = dualCellList[k];
                    // The third cell must see the pivot but not the second.
                    if (CanSeeEachOther(thirdDual, i) && !CanSeeEachOther(thirdDual, secondDual)) {
                      int[] thirdValues = new int[2];
                      thirdValues[0] = cell[thirdDual].Possibilities[0];
                      thirdValues[1] = cell[thirdDual].Possibilities[1];
                      if (triValues.Contains(thirdValues[0]) && triValues.Contains(thirdValues[1])) {
                        // Identical wings are rejected.
                        if (thirdValues[0] != secondValues[0] || thirdValues[1] != secondValues[1]) {
                          // Starts from the pivot's first value and replaces it with a later one
                          // found in both wings, giving the value the two wings share within the
                          // pivot. Example: pivot {1,4,6} with wings {1,4} and {1,6} keeps 1.
                          int commonValue = triValues[0];
                          for (int l = 1; l < 3; l++)
                            if (secondValues.Contains(triValues[l]) && thirdValues.Contains(triValues[l]))
                              commonValue = triValues[l];
                          // The pivot and wings are excluded explicitly, because a cell always
                          // sees itself.
                          for (int l = 0; l < squareSize; l++) {
                            if (l != i && l != secondDual && l != thirdDual
                              && !cell[l].Solved && CanSeeEachOther(l, thirdDual)
                              && CanSeeEachOther(l, secondDual) && CanSeeEachOther(l, i)
                              && cell[l].MakeImpossible(commonValue)) {
                              acted = true;
                              // Hint data: pivot, second, third, target, common value, the pivot's
                              // three values, then each wing's two values; twelve entries in all.
                              if (hinting && hintList.Count == 0) {
                                hintList.Add(i);
                                hintList.Add(secondDual);
                                hintList.Add(thirdDual);
                                hintList.Add(l);
                                hintList.Add(commonValue);
                                for (int m = 0; m < 3; m++)
                                  hintList.Add(triValues[m]);
                                for (int m = 0; m < 2; m++)
                                  hintList.Add(secondValues[m]);
                                for (int m = 0; m < 2; m++)
                                  hintList.Add(thirdValues[m]);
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
          }
        }
      }
      return acted;
    }

    /// <summary>
    /// Algorithm 16
    /// </summary>
    /// <returns></returns>
    private bool Swordfish() {
      // Swordfish for each value: three lines (rows first, then columns) that each have two or
      // three marks for it, all within the same three cross lines. The value must occupy those
      // intersections in some order, so every other unsolved cell of the three cross lines loses
      // it. Lines are taken as ascending combinations, 84 triples per value and direction for 9
      // lines. Hint data: three line numbers, three cross line numbers, value, line kind.
      bool acted = false;
      GroupType groupType1 = GroupType.row;
      GroupType groupType2 = GroupType.column;
      bool cycleDone = false;
      List<int>[] unsolved = new List<int>[3];
      List<int>[] unsolvedValues = new List<int>[3];
      List<int>[] unsolvedOpposites = new List<int>[3];
      int[] indexList = new int[3];
      List<int> locations = new List<int>();
      for (int i = 0; i < 3; i++)
        unsolvedValues[i] = new List<int>();
      while (!acted && !cycleDone) {
        for (int i = 0; !acted && i < gameSize; i++) {     // For each possibility
          // indexList holds three ascending line numbers, advanced like nested counters.
          indexList[0] = 0;
          while (!acted && indexList[0] < gameSize - 2) {
            indexList[1] = indexList[0] + 1;
            while (!acted && indexList[1] < gameSize - 1) {
              indexList[2] = indexList[1] + 1;
              while (!acted && indexList[2] < gameSize) {
                bool linesMatch = true;
                for (int j = 0; j < 3; j++) {
                  unsolved[j] = GetUnsolvedList(groupType1, indexList[j]);
                  if (unsolved[j].Count > 1) {
                    unsolvedValues[j].Clear();
                    for (int k = 0; k < unsolved[j].Count; k++)
                      if (cell[unsolved[j][k]].Possibilities.Contains(i))
                        unsolvedValues[j].Add(unsolved[j][k]);
                    // A line with fewer than two or more than three marks disqualifies the whole
                    // triple.
                    if (unsolvedValues[j].Count != 2 && unsolvedValues[j].Count != 3) {
                      linesMatch = false;
                    }
                  }
                  else linesMatch = false;
                }
                if (linesMatch) {
                  locations.Clear();
                  for (int j = 0; j < 3; j++) {
                    for (int k = 0; k < unsolvedValues[j].Count; k++) {
                      int location = LocateCell(groupType2, unsolvedValues[j][k]);
                      if (!locations.Contains(location))
                        locations.Add(location);
                    }
                  }
                  // The union of cross positions over the three lines must be exactly three.
                  if (locations.Count == 3) {

                    // Here we have a Swordfish
                    // Cycle through the second positions in each case and remove the key
                    // value from other groups

                    for (int j = 0; j < 3; j++) {
                      List<int> group = GetGroup(groupType2, locations[j]);
                      for (int k = 0; k < gameSize; k++) {
                        // Whole cross lines are scanned, so solved or unmarked cells are filtered
                        // out here. The mark is known to be present, so removing it counts as an
                        // action.
                        if (!cell[group[k]].Solved &&
                          cell[group[k]].Possibilities.Contains(i)) {
                          int comparisonPosition = LocateCell(groupType1, group[k]);
                          bool included = false;
                          for (int m = 0; m < 3; m++) {
                            if (comparisonPosition == indexList[m])
                              included = true;
                          }
                          // Cells on one of the three chosen lines keep the mark.
                          if (!included) {
                            cell[group[k]].MakeImpossible(i);
                            acted = true;
                            // Only the first action is recorded.
                            if (hinting && hintList.Count == 0) {
                              for (int m = 0; m < 3; m++)
                                hintList.Add(indexList[m]);
                              for (int m = 0; m < 3; m++)
                                hintList.Add(locations[m]);
                              hintList.Add(i);
                              hintList.Add(GroupTypeToInt(groupType1));
                            }
                          }
                        }
                      }
                    }
                  }
                }
                indexList[2]++;
              }
              indexList[1]++;
            }
            indexList[0]++;
          }
        }
        // After the row pass, reruns with columns as lines.
        if (groupType1 == GroupType.row) {
          groupType1 = GroupType.column;
          groupType2 = GroupType.row;
        }
        else cycleDone = true;
      }
      return acted;
    }

    // ****************************************** PARITY CHAINS
    // Divide board cells into two sets, those listing any given value
    // as a possibility and those not
    private bool ParityChainOn() {         // On-chain method
      // Parity chain with elimination on the chain. For each value, takes the unsolved cells
      // marked with it and repeatedly extracts a chain of conjugate pairs: cells that are the only
      // two marks for the value in some group. The chain splits into two halves, and one half must
      // hold the value. If two cells of the same half see each other, that half cannot, so the
      // value is removed from every cell of it.
      bool acted = false;
      int mark = 0;
      List<int> workList = new List<int>();
      do {
        workList.Clear();
        // Every unsolved cell still marked with this value.
        for (int i = 0; i < squareSize; i++)
          if (!cell[i].Solved && cell[i].Possibilities.Contains(mark))
            workList.Add(i);
        // FindParityChain removes each chain's cells from workList, so new chains keep being taken
        // until three or fewer cells remain or one chain acts.
        while (!acted && workList.Count > 3) {
          // Get a parity chain
          List<int>[] links = FindParityChain(mark, workList);

          // If successful, compare half-sets for location pairs in
          // the same row, column or block and remove from other lists.

          for (int i = 0; !acted && i < 2; i++) {
            // A half needs two cells before it can clash.
            if (links[i].Count > 1) {
              for (int j = 0; !acted && j < links[i].Count - 1; j++) {
                for (int k = j + 1; !acted && k < links[i].Count; k++) {
                  // j and k are distinct positions, so a cell is never compared with itself.
                  if (CanSeeEachOther(links[i][j], links[i][k])) {
                    for (int n = 0; n < links[i].Count; n++)
                      cell[links[i][n]].MakeImpossible(mark);
                    acted = true;
                    // Hint data: value, size of the clashing half, size of the other half, the
                    // clashing half's cells, the other half's cells, then the two clashing cells.
                    if (hinting && hintList.Count == 0) {
                      hintList.Add(mark);
                      hintList.Add(links[i].Count);
                      hintList.Add(links[1 - i].Count);
                      for (int m = 0; m < links[i].Count; m++)
                        hintList.Add(links[i][m]);
                      for (int m = 0; m < links[1 - i].Count; m++)
                        hintList.Add(links[1 - i][m]);
                      hintList.Add(links[i][j]);
                      hintList.Add(links[i][k]);
                    }
                  }
                }
              }
            }
          }
        }
        // Moves to the next value only when this one produced nothing.
        mark++;
      } while (!acted && mark < gameSize);
      return acted;
    }

    /// <summary>
    /// Parity chain with elimination off the chain. A marked cell outside the current chain that
    /// sees at least one cell in each half loses the value, since one of the halves must hold it.
    /// </summary>
    private bool ParityChainOff() {     // Off-chain method
      bool acted = false;
      int mark = 0;
      List<int> workList = new List<int>();
      // fixedList keeps every marked cell, because FindParityChain consumes workList.
      List<int> fixedList = new List<int>();
      do {
        workList.Clear();
        fixedList.Clear();
        for (int i = 0; i < squareSize; i++)
          if (!cell[i].Solved && cell[i].Possibilities.Contains(mark)) 
            { workList.Add(i); fixedList.Add(i); }
        // Chains are taken until few enough cells remain or one acts.
        while (!acted && workList.Count > 3) {
          List<int>[] links = FindParityChain(mark, workList);

          // Examine remaining cells in relevant spaces for those pointing
          // directly into the current parity chain
          // If found, the common value can be removed from the cell

          for (int i = 0; !acted && i < fixedList.Count; i++) {
            int cellIndex = fixedList[i];
            // Cells of the current chain are not targets.
            if (!links[0].Contains(cellIndex) && !links[1].Contains(cellIndex)) {
              int[] directTouch = new int[2]{-1, -1};
              // For each half, records the first chain cell this cell sees; -1 means none.
              for (int j = 0; j < 2; j++) {
                for (int k = 0; directTouch[j] == -1 && k < links[j].Count; k++) {
                  if (CanSeeEachOther(cellIndex, links[j][k])) {
                    directTouch[j] = links[j][k];
                  }
                }
              }
              // Seeing both halves means this cell cannot hold the value.
              if (directTouch[0] != -1 && directTouch[1] != -1) {
                if (cell[cellIndex].MakeImpossible(mark)) {
                  acted = true;
                  // Hint data: value, both half sizes, both halves, the two seen chain cells, then
                  // the target cell.
                  if (hinting && hintList.Count == 0) {
                    hintList.Add(mark);
                    hintList.Add(links[0].Count);
                    hintList.Add(links[1].Count);
                    for (int m = 0; m < links[0].Count; m++)
                      hintList.Add(links[0][m]);
                    for (int m = 0; m < links[1].Count; m++)
                      hintList.Add(links[1][m]);
                    hintList.Add(directTouch[0]);
                    hintList.Add(directTouch[1]);
                    hintList.Add(cellIndex);
                  }
                }
              }
            }
          }
        }
        mark++;
      } while (!acted && mark < gameSize);
      return acted;
    }

    /// <summary>
    /// Returns a linked chain of cells where, in each link, the value testValue
    /// can occur in one or other cell but not in both.
    /// Returned as two lists, those of odd and even cells in a chain
    /// </summary>
    /// <param name="testValue"></param>
    /// <param name="locations"></param>
    /// <returns></returns>
    private List<int>[] FindParityChain(int testValue, List<int> locations) {
      // Grows one chain of conjugate pairs for testValue, breadth first, from the last cell in
      // locations. Each processed cell links through its row, column and block in turn to the
      // single other marked cell of that group, if there is one; a newly linked cell joins the
      // opposite half. Cells are removed from the caller's list as they join. Example: A in half 0
      // links to B, the only other mark in its row, so B goes to half 1; B links to C in its
      // block, so C goes to half 0.
      List<int>[] returnLists = new List<int>[2];
      returnLists[0] = new List<int>();
      returnLists[1] = new List<int>();
      // The seed is taken from the end of the caller's list and removed from it.
      int chainStart = locations[locations.Count - 1];
      locations.RemoveAt(locations.Count - 1);
      returnLists[0].Add(chainStart);
      // half is the list being processed; pointer[h] counts the cells of list h already processed.
      int half = 0;
      int[] pointer = new int[2];
      pointer[0] = 0;
      pointer[1] = 0;
      do {
        // Next unprocessed cell of the current half.
        chainStart = returnLists[half][pointer[half]];
        GroupType linkCheck = GroupType.row;
        bool check = false;
        do {
          // -1 means the group has no other mark, or more than one.
          int tryLocation = FindUniqueOther(testValue, chainStart, linkCheck);
          // Membership in locations means the cell is marked and not yet in any chain.
          if (locations.Contains(tryLocation) && tryLocation != -1) {
            returnLists[1 - half].Add(tryLocation);
            locations.Remove(tryLocation);
          }
          switch (linkCheck) {
            case GroupType.row: linkCheck = GroupType.column; break;
            case GroupType.column: linkCheck = GroupType.block; break;
            default: check = true; break;
          }
        } while (!check);
        pointer[half]++;
        // When the current half is fully processed, switches to the other; the loop ends once both
        // are done.
        if (pointer[half] == returnLists[half].Count)
          half = 1 - half;
      } while (pointer[0] < returnLists[0].Count || pointer[1] < returnLists[1].Count);
      return returnLists;
    }

    /// <summary>
    /// For a row, column or block and a given cell,
    /// if the cell contains the testValue as a possiblity, finds
    /// whether there is another cell in the relevant space
    /// containing the testValue and returns its index
    /// or else returns -1 if there is none
    /// </summary>
    /// <param name="testValue"></param>
    /// <param name="givenCell"></param>
    /// <param name="rcb"></param>
    /// <returns></returns>
    private int FindUniqueOther(int testValue, int givenCell, GroupType rcb) {
      // Returns the only other unsolved cell in givenCell's row, column or block (chosen by rcb)
      // that is marked with testValue, or -1 when there are none or several.
      int returnValue = 0;
      // Reads the unsolved lists, so they must be current for the board being examined.
      List<int> cellGroup = GetUnsolvedList(rcb, LocateCell(rcb, givenCell));
      int existTotal = 0;
      for (int i = 0; i < cellGroup.Count; i++) {
        if (cell[cellGroup[i]].Possibilities.Contains(testValue) && cellGroup[i] != givenCell) {
          returnValue = cellGroup[i];
          existTotal++;
        }
      }
      // With two or more matches, returnValue holds only the last one, which is why the count
      // decides the result.
      if (existTotal == 1) return returnValue;
      else return -1;
    }

    /// <summary>
    /// Indicates if two cells lie in the same row, columnn or block
    /// </summary>
    /// <param name="num0"></param>
    /// <param name="num1"></param>
    /// <returns></returns>
    private bool CanSeeEachOther(int num0, int num1) {
      // True when the two cells share a row, column or block.
      bool returnResult = false;          // Do not (yet) know
      GroupType type = GroupType.row;
      bool check = false;
      // Checks row, then column, then block, stopping at the first match; the same cell passed
      // twice counts as seeing itself.
      while (!returnResult && !check) {
        if (LocateCell(type, num0) == LocateCell(type, num1))
          returnResult = true;
        switch (type) {
          case GroupType.row: type = GroupType.column; break;
          case GroupType.column: type = GroupType.block; break;
          default: check = true; break;
        }
      }
      return returnResult;
    }

    /// <summary>
    /// Algorithm 19
    /// </summary>
    /// <returns></returns>
    private bool Jellyfish() {
      // Swordfish extended to four lines. Each of four lines must carry two to four marks for the
      // value, and together they must span exactly four cross lines; the value is then removed
      // from every other unsolved cell of those cross lines. Hint data: four lines, four cross
      // lines, value, line kind.
      bool acted = false;

      // Assume groupType1 lies within row or column
      GroupType groupType1 = GroupType.row;
      GroupType groupType2 = GroupType.column;
      bool cycleDone = false;
      List<int>[] unsolved = new List<int>[4];
      List<int>[] unsolvedValues = new List<int>[4];
      List<int>[] unsolvedOpposites = new List<int>[4];
      int[] indexList = new int[4];
      List<int> locations = new List<int>();
      for (int i = 0; i < 4; i++)
        unsolvedValues[i] = new List<int>();
      while (!acted && !cycleDone) {
        for (int i = 0; !acted && i < gameSize; i++) {     // For each possibility
          indexList[0] = 0;
          // indexList holds four ascending line numbers; 9 lines give 126 combinations per value
          // and direction.
          while (!acted && indexList[0] < gameSize - 3) {
            indexList[1] = indexList[0] + 1;
            while (!acted && indexList[1] < gameSize - 2) {
              indexList[2] = indexList[1] + 1;
              while (!acted && indexList[2] < gameSize - 1) {
                indexList[3] = indexList[2] + 1;
                while (!acted && indexList[3] < gameSize) {
                  bool linesMatch = true;
                  for (int j = 0; j < 4; j++) {
                    unsolved[j] = GetUnsolvedList(groupType1, indexList[j]);
                    if (unsolved[j].Count > 1) {
                      unsolvedValues[j].Clear();
                      for (int k = 0; k < unsolved[j].Count; k++)
                        if (cell[unsolved[j][k]].Possibilities.Contains(i))
                          unsolvedValues[j].Add(unsolved[j][k]);
                      if (unsolvedValues[j].Count < 2 || unsolvedValues[j].Count > 4) {
                        linesMatch = false;
                      }
                    }
                    else linesMatch = false;
                  }
                  if (linesMatch) {
                    locations.Clear();
                    for (int j = 0; j < 4; j++) {
                      for (int k = 0; k < unsolvedValues[j].Count; k++) {
                        int location = LocateCell(groupType2, unsolvedValues[j][k]);
                        if (!locations.Contains(location))
                          locations.Add(location);
                      }
                    }
                    // The union of cross positions must be exactly four.
                    if (locations.Count == 4) {

                      // Here we have a Jellyfish
                      // Cycle through the second positions in each case and remove the key
                      // value from other groups

                      for (int j = 0; j < 4; j++) {
                        List<int> group = GetGroup(groupType2, locations[j]);
                        for (int k = 0; k < gameSize; k++) {
                          if (!cell[group[k]].Solved &&
                            cell[group[k]].Possibilities.Contains(i)) {
                            int comparisonPosition = LocateCell(groupType1, group[k]);
                            bool included = false;
                            for (int m = 0; m < 4; m++) {
                              if (comparisonPosition == indexList[m])
                                included = true;
                            }
                            if (!included) {
                              cell[group[k]].MakeImpossible(i);
                              acted = true;
                              // Only the first action is recorded, ten entries before the
                              // algorithm index.
                              if (hinting && hintList.Count == 0) {
                                for (int m = 0; m < 4; m++)
                                  hintList.Add(indexList[m]);
                                for (int m = 0; m < 4; m++)
                                  hintList.Add(locations[m]);
                                hintList.Add(i);
                                hintList.Add(GroupTypeToInt(groupType1));
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                  indexList[3]++;
                }
                indexList[2]++;
              }
              indexList[1]++;
            }
            indexList[0]++;
          }
        }
        if (groupType1 == GroupType.row) {
          groupType1 = GroupType.column;
          groupType2 = GroupType.row;
        }
        else cycleDone = true;
      }
      return acted;
    }
    #endregion
    #endregion

    #region Manual to Computer Conversion
    /// <summary>
    /// Checks if a manually-entered grid is a legitimate sudoku and if
    /// so, solves it for records, etc.
    /// </summary>
    /// <returns></returns>
    public bool ConvertManual(bool gradeManual) {
      // A full grid leaves nothing to solve, so it is refused.
      if (AllFilled) {
        MessageBox.Show("All cells are filled. There is no puzzle here!", "Yellow Pig Sudoku", MessageBoxButton.OK, MessageBoxImage.Hand);
        return false;
      }
      bool success = false;

      // Attempt to find out the solution path
      creationLog.Clear();
      // Start time read by every recursive FindValidSolutions call, to stop deeper searching after
      // convertManualTimeOut.
      Miscellaneous.convertManualStart = DateTime.Now;
      // Zero entries means no solution, one a unique solution, and two or more several.
      List<GameBoard> validSolutions = FindValidSolutions();
      // Only a unique solution makes the grid a puzzle.
      if (validSolutions.Count == 1) {
        gameStart = validSolutions[0].GameStart;
        // Analysed means logic alone solved it; otherwise guessing was needed.
        if (validSolutions[0].GameStart == StartType.Analysed) {
          // A board with 2 by 2 blocks is always graded Very Easy. Otherwise the solved copy's log
          // is graded if requested, or the grade is Unknown.
          if (rootSize == 2) difficulty = Miscellaneous.DifficultyFromName("Very Easy");
          else if (gradeManual) difficulty = FindDifficultyFromLog(validSolutions[0].CreationLog);
          else difficulty = Miscellaneous.DifficultyFromName("Unknown");
          string marker = "This is a valid Sudoku puzzle.\n\n";
          if (gradeManual) marker += "Difficulty Level: " + difficulty.Name + "\n\n";
          marker += "Good luck!";
          if (MessageBox.Show(marker, "Yellow Pig Sudoku", 
                        MessageBoxButton.OKCancel, MessageBoxImage.Asterisk)
                        == MessageBoxResult.OK) {
            // On acceptance, every entered value becomes a fixed clue, undo and redo history is
            // dropped, and the found solution and its log are adopted.
            for (int i = 0; i < squareSize; i++)
              if (cell[i].Solved) cell[i].Given = true;
            undoList.Clear();
            undoCount.Clear();
            redoList.Clear();
            redoCount.Clear();
            // The solved board from the search becomes the answer used by hints and checking.
            solvedBoard = validSolutions[0];
            creationLog = validSolutions[0].CreationLog;
            success = true;
          }
        }
        else {
          // Unique but found only by guessing: if accepted, difficulty is Unknown and the log is
          // not adopted.
          string marker = "This arrangement has a single Sudoku solution, so can be said to be a valid puzzle.\n\n";
          marker += "However, it is not solvable by any logical methods known to Yellow Pig Sudoku. ";
          marker += "You may tackle it if you wish, but there is no guarantee that a solution can be found ";
          marker += "other than by trial-and-error.\n\n";
          marker += "Do you wish to attempt it anyway?";
          if (MessageBox.Show(marker, "Yellow Pig Sudoku",
                        MessageBoxButton.YesNo, MessageBoxImage.Exclamation)
                        == MessageBoxResult.Yes) {
            for (int i = 0; i < squareSize; i++)
              if (cell[i].Solved) cell[i].Given = true;
            undoList.Clear();
            undoCount.Clear();
            redoList.Clear();
            redoCount.Clear();
            solvedBoard = validSolutions[0];
            difficulty = Miscellaneous.DifficultyFromName("Unknown");
            success = true;
          }
        }
      }
      else {
        // No solution, or more than one: the board is left unchanged and false is returned.
        string marker = "This is not a valid Sudoku puzzle.\n\n";
        marker += "Either there are too few fixed cells and more than one ";
        marker += "\"solution\" fits them, or else the fixed cells are inconsistent ";
        marker += "and there is no valid solution.";
        MessageBox.Show(marker, "Yellow Pig Sudoku", MessageBoxButton.OK, MessageBoxImage.Hand);
      }
      return success;
    }

    /// <summary>
    /// Returns a list of valid solutions for the current board
    /// In accordance with the requirements of a manual board, 
    /// this will contain either one solution found by 
    /// logical analysis, or one with no logical deduction available,
    /// (so must be found by trial-and-error) or else filled with 
    /// boards which are allowed by the initial conditions
    /// </summary>
    /// <returns></returns>
    private List<GameBoard> FindValidSolutions() {
      // Recursive search reporting how many solutions the board has, capped at two. It first tries
      // pure logic on a copy. If that fails, it guesses each mark of the first cell logic left
      // unsolved and recurses. A branch with one solution adds a copy marked Recursed; a branch
      // with several adds two entries, since past that point only the count matters. The search
      // stops once two are counted, and after the time limit deeper calls are skipped, so those
      // branches count as none.
      List<GameBoard> returnList = new List<GameBoard>();
      GameBoard thisAttempt = CopyBoard();
      thisAttempt.GameStart = StartType.Analysed;
      // SetUpPossibilities also strikes values seen among solved cells, so a cell left with no
      // marks means the entries already conflict.
      thisAttempt.SetUpPossibilities();
      if (thisAttempt.ThereAreBlanks()) return returnList;
      // Uses every technique; a copy finished by logic still has to pass IsSolutionValid.
      if (thisAttempt.SolvePuzzle(solvingAlgorithm.Count - 1) != -1) {   // then solved
        if (thisAttempt.IsSolutionValid()) {                           // partial grid can be analysed
          returnList.Add(thisAttempt);
          return returnList;
        }
        else return returnList;
      }
      else {
        // Logic may have reached a contradiction; such a branch has no solution.
        if (thisAttempt.ThereAreBlanks()) return returnList;
        // Guessing starts at the first cell logic left unsolved, working on the board as logic
        // left it.
        int start = 0;
        while (thisAttempt.Cell[start].Solved) start++;                // find something to change
        // Each mark of that cell is tried in turn as its value.
        List<int> changes = thisAttempt.Cell[start].Possibilities;
        int tried = 0;
        int validSolutionTotal = 0;
        do {
          // The guess is written straight into the attempt; the recursive call starts by copying
          // it.
          thisAttempt.Cell[start].Solved = true;                      // change it
          thisAttempt.Cell[start].SolutionValue = changes[tried];
          List<GameBoard> levelValidSolutions = new List<GameBoard>();
          // Past the time limit, the branch is not explored and counts as no solution.
          if (DateTime.Now - Miscellaneous.convertManualStart < convertManualTimeOut) {
            levelValidSolutions = thisAttempt.FindValidSolutions();
          }
          // Only continue if fewer than two valid solutions as we cannot
          // get enough information from it.
          int levelTotal = levelValidSolutions.Count;
          // Nothing is added for a branch with no solution.
          if (levelTotal > 0) {
            // A single solution under this guess is stored as a copy, and the first stored
            // solution is marked Recursed.
            if (levelTotal == 1) {
              returnList.Add(levelValidSolutions[0].CopyBoard());
              returnList[0].GameStart = StartType.Recursed;
              validSolutionTotal++;
            }
            else {
              // Two entries stand for several solutions; the same board is added twice only to
              // reach the count.
              returnList.Add(levelValidSolutions[0]);
              returnList.Add(levelValidSolutions[0]);
              validSolutionTotal += 2;
            }
          }
          tried++;
          // Two counted solutions already settle the answer.
          if (validSolutionTotal >= 2) break;
        } while (tried < changes.Count);
      }
      return returnList;
    }

    /// <summary>
    /// Checks a completed board to ensure that all group statuses
    /// hold the digits 0..M-1
    /// </summary>
    /// <returns></returns>
    public bool IsSolutionValid() {
      // Checks that each value 0 to gameSize - 1 appears in every row, column and block; for 9 by
      // 9, that is 9 values times 9 groups, each scanned across its 9 cells.
      if (!AllFilled) return false;
      bool solutionOK = true;
      // i is the value sought and j the group number.
      for (int i = 0; i < gameSize; i++) {
        for (int j = 0; j < gameSize; j++) {
          bool rowOK = false;
          bool columnOK = false;
          bool blockOK = false;
          for (int k = 0; k < gameSize; k++) {
            // The row, column and block lists give the cells of group j.
            if (cell[row[j][k]].SolutionValue == i) rowOK = true;
            if (cell[column[j][k]].SolutionValue == i) columnOK = true;
            if (cell[block[j][k]].SolutionValue == i) blockOK = true;
          }
          if (!rowOK || !columnOK || !blockOK) solutionOK = false;
        }
      }
      return solutionOK;
    }

    /// <summary>
    /// Checks an incomplete board for remaining cells with no legal solutions
    /// </summary>
    /// <returns></returns>
    private bool ThereAreBlanks() {
      // True when some unsolved cell has no marks left, which means the current values contradict
      // each other.
      bool blanksDetected = false;
      for (int i = 0; !blanksDetected && i < squareSize; i++) {
        if (!cell[i].Solved && cell[i].Possibilities.Count == 0) blanksDetected = true;
      }
      return blanksDetected;
    }
    #endregion

    #region Difficulty Level Miscellaneous Methods
    /// <summary>
    /// Derives a difficulty level from a completed list of algorithm indexes
    /// </summary>
    /// <param name="log"></param>
    /// <returns></returns>
    private DifficultyRange FindDifficultyFromLog(List<int> log) {
      // Grades a solve log against the difficulty table. The hardest technique used and the summed
      // weight each pick the lowest level that allows them, and the harder of the two wins. The
      // result is the single-level range whose MinLevel equals that level, or entry 0 if none
      // matches. Example: log 4, 4, 5 has highest index 5 and a total of twice the weight of 4
      // plus the weight of 5.
      if (log.Count == 0) return Miscellaneous.DifficultyFromName("Unknown");
      else {
        // Boards with 2 by 2 blocks are always Very Easy.
        if (rootSize == 2) return Miscellaneous.DifficultyFromName("Very Easy");
        int maxLevelTotal = 0;
        int difficultyTotal = 0;
        for (int i = 0; i < log.Count; i++) {
          if (log[i] > maxLevelTotal) maxLevelTotal = log[i];
          difficultyTotal += solvingAlgorithm[log[i]].DifficultyWeight;
        }

        int maxLevel1 = 0;
        int maxLevel2 = 0;
        // Scanning downward and overwriting leaves the lowest level whose MaxAlgorithm covers the
        // hardest technique, or 0 if none does.
        for (int i = Miscellaneous.allDiffLevels.Length - 1; i >= 0; i--) {
          if (Miscellaneous.allDiffLevels[i].MaxAlgorithm >= maxLevelTotal)
            maxLevel1 = i;
        }
        // Same scan for the weight total, using the standard caps for rootSize 3 and the large
        // caps for other sizes.
        for (int i = Miscellaneous.allDiffLevels.Length - 1; i >= 0; i--) {
          if (rootSize == 3) {
            if (Miscellaneous.allDiffLevels[i].MaxTotal >= difficultyTotal)
              maxLevel2 = i;
          }
          else
            if (Miscellaneous.allDiffLevels[i].MaxTotalLarge >= difficultyTotal)
              maxLevel2 = i;
        }
        int maxLevel;
        // Takes the harder of the two levels.
        if (maxLevel1 > maxLevel2) maxLevel = maxLevel1;
        else maxLevel = maxLevel2;

        int returnIndex = 0;
        // Only single-level ranges qualify; a later match overrides an earlier one.
        for (int i = 0; i < Miscellaneous.allDiffRanges.Length; i++) {
          if (!Miscellaneous.allDiffRanges[i].IsMulti &&
            Miscellaneous.allDiffRanges[i].MinLevel == maxLevel)
            returnIndex = i;
        }
        return Miscellaneous.allDiffRanges[returnIndex];
      }
    }
    #endregion
  }
}
