/*
 * Holds one square's state and draws it into a WPF board: solved and given flags, a value, and an
 * ascending, duplicate-free list of candidates. DrawCell works out the row and column from the
 * index and the board's RootSize. It then moves the cell's single private Grid onto that board's
 * VisibleGrid at odd row and column slots and rebuilds its contents. The contents are one large
 * digit, a correct-versus-entered pair with a cross, or a rootSize by rootSize block of
 * candidates. The last board drawn on is remembered, so clicks are forwarded to its
 * MouseClickOnCell and the next draw can detach from it. RemoveCell instead searches the board for
 * whatever child sits at the cell's slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Sudoku
{
    public class Cell
    {
        /// <summary>
        /// Through the properties, given implies solved: setting Given true sets this, and setting
        /// Solved false clears given.
        /// </summary>
        private bool solved;
        private bool given = false;
        private int solutionValue;
        /// <summary>
        /// MakePossible keeps this ascending and without repeats.
        /// </summary>
        private List<int> possibilities = new List<int>();
        private int cellIndex;
        /// <summary>
        /// A single Grid is reused across redraws; DrawCell clears and refills it each time.
        /// </summary>
        Grid localGrid = new Grid();
        /// <summary>
        /// Null until the first DrawCell. Clicks are forwarded to this board, and the next DrawCell
        /// detaches localGrid from it.
        /// </summary>
        private GameBoard parentBoard = null;
        /// <summary>
        /// Prevents DrawCell from adding the MouseDown handler again on each redraw, which would
        /// call MouseClickOnCell several times per click.
        /// </summary>
        bool mouseHandlerAttached = false;
        private int rootSize;
        private int gameSize;
        private int row;
        private int column;

        private Brush givenColour = Brushes.Black;
        private Brush solvedColour = Brushes.MediumBlue;
        private Brush manualColour = Brushes.Firebrick;
        private Brush pencilColour = Brushes.Firebrick;
        private Brush correctColour = Brushes.OliveDrab;

        public Cell(int cellIndex)
        {
            this.cellIndex = cellIndex;
        }
        /// <summary>
        /// Clearing Solved also clears given, so an unsolved cell is never left marked as given.
        /// </summary>
        public bool Solved { get { return solved; } set { solved = value; if (!solved) { given = false; } } }
        /// <summary>
        /// Setting false leaves solved unchanged.
        /// </summary>
        public bool Given { get { return given; } set { given = value; if (given) solved = true; } }
        public int SolutionValue { get { return solutionValue; } set { solutionValue = value; } }
        /// <summary>
        /// Returns the live list, so changes made through it skip the sorting and duplicate checks
        /// in MakePossible.
        /// </summary>
        public List<int> Possibilities { get { return possibilities; } }
        public int NumberOfPossibilities { get { return possibilities.Count; } }
        public int CellIndex { get { return cellIndex; } }

        public void ClearPossibilities()
        {
            possibilities.Clear();
        }

        /// <summary>
        /// Adds and re-sorts only when i is absent, and returns whether the list changed. Example:
        /// with [2,5], adding 3 gives [2,3,5] and true; adding 5 then returns false.
        /// </summary>
        public bool MakePossible(int i)
        {
            if (!possibilities.Contains(i))
            {
                possibilities.Add(i);
                possibilities.Sort();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns whether i was present. The order of the remaining items is kept, so the list
        /// stays sorted.
        /// </summary>
        public bool MakeImpossible(int i)
        {
            if (possibilities.Contains(i))
            {
                possibilities.Remove(i);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// The copy gets a fresh candidate list built through MakePossible. localGrid, parentBoard
        /// and the handler flag are not carried over.
        /// </summary>
        public Cell CopyCell()  // make a copy of a cell and return it.
        {
            Cell temp = new Cell(this.cellIndex);
            temp.Given = given;
            temp.Solved = solved;
            temp.SolutionValue = solutionValue;
            foreach (var v in possibilities)
                temp.MakePossible(v);
            return temp;
        }

        public void DrawCell(GameBoard gameBoard)
        {
            // Example: RootSize 3 gives gameSize 9, and cellIndex 40 gives row 4, column 4.
            rootSize = gameBoard.RootSize;
            gameSize = rootSize * rootSize;
            row = cellIndex / gameSize;
            column = cellIndex % gameSize;

            // A WPF element can have only one parent panel, so adding localGrid again without
            // first removing it would throw.
            if (parentBoard != null && parentBoard.VisibleGrid.Children.Contains(localGrid))
            { // remove from old board so we don't duplicate
                parentBoard.VisibleGrid.Children.Remove(localGrid);
            }

            // Cells sit at odd grid slots, with the even slots between them for frame lines; row 4
            // maps to grid row 9.
            localGrid.SetValue(Grid.RowProperty, row * 2 + 1);
            localGrid.SetValue(Grid.ColumnProperty, column * 2 + 1);
            // A Transparent background, unlike a null one, is hit-testable, so a click anywhere in
            // the square raises MouseDown, not only a click on the text.
            localGrid.Background = Brushes.Transparent;

            if(!mouseHandlerAttached)
            {
                localGrid.MouseDown += new MouseButtonEventHandler(localGrid_MouseDown);

                mouseHandlerAttached = true;
            }

            gameBoard.VisibleGrid.Children.Add(localGrid);

            // Content from the previous draw stays in the reused grid until it is cleared here.
            localGrid.Children.Clear();
            localGrid.RowDefinitions.Clear();
            localGrid.ColumnDefinitions.Clear();

            // A value is shown when the cell is solved or the board is displaying the solution;
            // otherwise the candidates are shown.
            if (solved || gameBoard.DisplayingSolution)
            {

                // A solved cell whose value differs from the solved board's, while the solution is
                // displayed, gets a 2x2 layout. The correct value goes top-left and the entered
                // value bottom-right, crossed out.
                if ((solved && gameBoard.DisplayingSolution) && (solutionValue != gameBoard.SolvedBoard.Cell[cellIndex].SolutionValue))
                {
                    localGrid.RowDefinitions.Add(new RowDefinition());
                    localGrid.RowDefinitions.Add(new RowDefinition());
                    localGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    localGrid.ColumnDefinitions.Add(new ColumnDefinition());
                    for (int i = 0; i < 2; i++)
                    {
                        TextBlock tb = new TextBlock();
                        // Example: PhysicalSize 450 on a 9-wide board gives a 50-unit cell and a
                        // font size of 25.
                        tb.FontSize = gameBoard.PhysicalSize / gameSize / 2D;  // 1/2 the cell size for 2x2 cell
                        tb.FontWeight = FontWeights.Bold;
                        tb.HorizontalAlignment = HorizontalAlignment.Center;
                        tb.VerticalAlignment = VerticalAlignment.Center;
                        if (i == 0)
                        {
                            tb.Foreground = correctColour;
                            tb.Text = gameBoard.SolvedBoard.Cell[cellIndex].SolutionValue.VisibleValue();
                        }
                        else
                        {
                            tb.Foreground = solvedColour;
                            tb.Text = SolutionValue.VisibleValue();
                            tb.SetValue(Grid.RowProperty, 1);  // use lower-right sub-cell
                            tb.SetValue(Grid.ColumnProperty, 1);
                        }
                        localGrid.Children.Add(tb);

                    }
                    double boardWidth = gameBoard.PhysicalSize;
                    double cellWidth = boardWidth / gameSize;
                    double subCellWidth = cellWidth / 2d;

                    Line[] l = new Line[2];
                    for (int i = 0; i < 2; i++)  // 2 lines drawn in lower right 2x2 cell
                    {
                        l[i] = new Line();
                        l[i].Stroke = Brushes.Black;
                        l[i].StrokeThickness = 2D;
                        l[i].SetValue(Grid.RowProperty, 1);  // lower right
                        l[i].SetValue(Grid.ColumnProperty, 1);
                        l[i].X1 = 0;
                        l[i].X2 = subCellWidth;
                        // The i=0 line runs from (0,0) to (w,w) and i=1 runs from (0,w) to (w,0),
                        // crossing the sub-cell; with w=25 the lines are 25 units each way.
                        l[i].Y1 = subCellWidth * i;
                        l[i].Y2 = subCellWidth * (1 - i);
                        localGrid.Children.Add(l[i]);
                    }

                }
                else
                {
                    Brush solvedBrush;
                    int visibleValue;
                    // Given values are black. Other solved values are firebrick in Manual status
                    // and medium blue otherwise. An unsolved cell gets here only while the
                    // solution is displayed, so it shows the solved board's value in olive drab.
                    if(given)
                    {
                        visibleValue = solutionValue;
                        solvedBrush = givenColour;
                    }
                    else
                    {
                        if (solved)
                        {
                            visibleValue = solutionValue;
                            if (gameBoard.GameStatus == Status.Manual)
                            {
                                solvedBrush = manualColour;
                            }
                            else
                            {
                                solvedBrush = solvedColour;
                            }
                        }
                        else
                        {
                            visibleValue = (gameBoard.SolvedBoard.Cell[cellIndex].SolutionValue);
                            solvedBrush = correctColour;
                        }
                    }
                    TextBlock tb = new TextBlock();
                    // Three quarters of the cell size: 450 / 9 * 3 / 4 = 37.5.
                    tb.FontSize = gameBoard.PhysicalSize / gameSize * 3D / 4D;
                    tb.FontWeight = FontWeights.Bold;
                    tb.Foreground = solvedBrush;
                    tb.Text = visibleValue.VisibleValue();
                    tb.HorizontalAlignment = HorizontalAlignment.Center;
                    tb.VerticalAlignment = VerticalAlignment.Center;
                    localGrid.Children.Add(tb);
                    // The cell's own value is crossed out only when ShowingWrong is set, the game
                    // is Active, the cell is solved and its value differs from the solved board's.
                    if ((gameBoard.ShowingWrong)
                        && (gameBoard.GameStatus == Status.Active)
                        && (solved)
                        && (visibleValue != gameBoard.SolvedBoard.Cell[cellIndex].SolutionValue))
                    {

                        double boardWidth = gameBoard.PhysicalSize;
                        double cellWidth = boardWidth / gameSize;

                        // No row or column definitions exist on this path, so slot 0,0 covers the
                        // whole cell and the lines span the full cellWidth.
                        Line [] l = new Line[2];
                        for (int i = 0; i < 2; i++)
                        {
                            l[i] = new Line();
                            l[i].Stroke = Brushes.Black;
                            l[i].StrokeThickness = 2D;
                            l[i].SetValue(Grid.RowProperty, 0);
                            l[i].SetValue(Grid.ColumnProperty, 0);
                            l[i].X1 = 0;
                            l[i].X2 = cellWidth;
                            l[i].Y1 = cellWidth * i;
                            l[i].Y2 = cellWidth * (1 - i);
                            localGrid.Children.Add(l[i]);
                        }
                    }
                }
            }
            else
            {
                // draw possibilities
                for (int i = 0; i < rootSize; i++)
                {
                    // Gives a rootSize by rootSize block, for example 3x3 on a 9x9 board.
                    localGrid.RowDefinitions.Add(new RowDefinition());
                    localGrid.ColumnDefinitions.Add(new ColumnDefinition());
                }
                for (int index = 0; index < Possibilities.Count; index++)
                {
                    TextBlock tb = new TextBlock();
                    // Example: 450 / 9 / 3 * 4 / 5 gives about 13.33.
                    tb.FontSize = gameBoard.PhysicalSize / gameSize / rootSize * 4D / 5D;
                    tb.FontWeight = FontWeights.Bold;
                    tb.Foreground = pencilColour;
                    tb.Text = Possibilities[index].VisibleValue();
                    // When arranging is on, placement depends on the value: with rootSize 3, value
                    // 5 goes to row 1, column 2. Otherwise placement depends on the position in
                    // the sorted list: the third candidate (index 2) goes to row 0, column 2.
                    if (gameBoard.ArrangePossibilities)
                    {
                        tb.SetValue(Grid.RowProperty, Possibilities[index] / rootSize);
                        tb.SetValue(Grid.ColumnProperty, Possibilities[index] % rootSize);
                    }
                    else
                    {
                        tb.SetValue(Grid.RowProperty, index / rootSize);
                        tb.SetValue(Grid.ColumnProperty, index % rootSize);
                    }
                    tb.HorizontalAlignment = HorizontalAlignment.Center;
                    tb.VerticalAlignment = VerticalAlignment.Center;

                    localGrid.Children.Add(tb);
                }
            }
            // Set last, so the removal check at the start of the next draw and click forwarding
            // both use this board.
            this.parentBoard = gameBoard;
        }

        /// <summary>
        /// Finds the target by its attached row and column, not by localGrid, and removes the first
        /// match. Example: cellIndex 10 on a 9-wide board targets grid row 3, column 3. parentBoard
        /// is left unchanged.
        /// </summary>
        public void RemoveCell(GameBoard gameBoard)
        {

            rootSize = gameBoard.RootSize;
            gameSize = rootSize * rootSize;
            int row = cellIndex / gameSize * 2 + 1;  // we're doubling the number of rows/cols: odd = filled cells, even = frame cells
            int col = cellIndex % gameSize * 2 + 1;

            int r;
            int c;

            for (int i = 0; i < gameBoard.VisibleGrid.Children.Count; i++)
            {
                UIElement child = gameBoard.VisibleGrid.Children[i];
                // Children without an explicit Row or Column report the default 0. That is an even
                // frame slot, so such children never match a cell's odd slot.
                r = Convert.ToInt32(child.GetValue(Grid.RowProperty));
                c = Convert.ToInt32(child.GetValue(Grid.ColumnProperty));
                if ((r == row) && (c == col))
                { // remove child if it's in the same position
                    gameBoard.VisibleGrid.Children.Remove(child);
                    return;  // we can stop because there can only be one child in a grid cell row,col
                }
            }
        }

        private void localGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops MouseDown from bubbling further up to containing
            // elements after the board has been told which cell was clicked.
            e.Handled = true;
            parentBoard.MouseClickOnCell(cellIndex, e);
        }
    }
}
