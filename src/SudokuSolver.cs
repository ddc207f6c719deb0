/*
 * Solves and generates square Sudoku grids held as flat row-major int arrays, where 0 marks an
 * empty cell. Solve and generatePuzzle set the shared mode fields and reset the solution counter,
 * then call the recursive backtracking solvePuzzle, which stores a completed grid in
 * _solved_sudoku. generatePuzzle builds a full grid by randomized solving, then blanks cells in
 * random order, keeping each blank only if a counting run finds exactly one solution.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LINQConsoleApplication1
{
    class SudokuSolver
    {
        private Random _random = new Random();
        private int _size;
        private int _RegionSize;
        private bool _isRandomized;
        private bool _isFindOneSolution;

        /// <summary>
        /// Completed grids reached in the current search; callers reset it to 0 before each run.
        /// </summary>
        private int _solutionFound;
        private int[] _solved_sudoku;
        private Stack<int> traceInt = new Stack<int>();

        private String PrintSudoku(int[] sudoku)
        {
            // Side length from cell count, so 81 cells give 9 and every ninth number is followed
            // by a newline instead of a space.
            int size = (int)(Math.Sqrt(sudoku.Length));
            int i = 0;
            return sudoku.Aggregate("", (r, n) => r + n + ((++i % size == 0) ? "\n" : " "));
        }


        public void Solve(int[] sudoku)
        {
            this._size = (int)Math.Sqrt(sudoku.Length);
            // 81 cells give a side of 9 and regions of 3; the cell count must be a fourth power
            // for regions to tile the grid.
            this._RegionSize = (int)Math.Sqrt(this._size);
            //Setup
            this._isRandomized = false;
            this._isFindOneSolution = true;
            //Go
            this._solutionFound = 0;
            Boolean hasSolution = solvePuzzle(sudoku);
            if (hasSolution)
            {
                Console.WriteLine(PrintSudoku(this._solved_sudoku));
            }
            else
            {
                Console.WriteLine("No Solution found!");
            }
        }





        public void generatePuzzle(int size)
        {
            //size must be a square of Integer
            this._size = size;
            this._RegionSize = (int)Math.Sqrt(this._size);
            //Setup
            this._isRandomized = true;
            this._isFindOneSolution = true;

            //Go
            this._solutionFound = 0;
            // An all-zero grid with shuffled candidate order makes the first solution found a
            // random complete grid.
            int[] sudoku = new int[size * size];
            solvePuzzle(sudoku);
            //result will be in variable _solved_sudoku
            Console.WriteLine("The answer is :");
            Console.WriteLine(PrintSudoku(this._solved_sudoku));

            sudoku = this._solved_sudoku;
            //randomize
            foreach (int i in Enumerable.Range(0, size * size).OrderBy(n => _random.Next()))
            {
                this._isRandomized = false;
                // Counting mode: solvePuzzle keeps searching until it has seen a second solution,
                // so _solutionFound ends at 1 only for a unique puzzle.
                this._isFindOneSolution = false;
                //Go
                this._solutionFound = 0;
                int backup = sudoku[i];
                sudoku[i] = 0;
                solvePuzzle(sudoku);
                // Blanking a cell of a solved grid still leaves that grid as a solution, so any
                // count other than 1 means ambiguity and the value is restored.
                if (this._solutionFound != 1)
                {
                    sudoku[i] = backup;
                }
                Console.Write(i + " ");
            }
            Console.WriteLine("The puzzle is :");
            Console.WriteLine(PrintSudoku(sudoku));

        }






        //if return true, will set the _solved_Sudoku
        private bool solvePuzzle(int[] sudoku)
        {

            var tuples = sudoku.Select((n, index) => new
            {
                Index = index,
                Num = n,
                Col = index % _size,
                Row = index / _size,
                Region = (index % _size) / _RegionSize + ((index / _size) / _RegionSize) * _RegionSize
            });

            var emptyCells = tuples.Where(cell => cell.Num == 0);

            //if emptyCells not contains element , the sudoku is solved, return true
            if (emptyCells.ToArray().Length == 0)
            {
                _solved_sudoku = sudoku;
                _solutionFound++;
                return true;
            }

            var candidateNum = Enumerable.Range(1, _size);
            //randomize
            if (_isRandomized == true)
            {
                candidateNum = candidateNum.OrderBy(n => _random.Next());
            }


            // Only the first empty cell is tried, because of the break below; the recursive calls
            // fill the remaining cells.
            foreach (var emptyCell in emptyCells)
            {
                // The list also holds zeros and the cell's own value, but Except only removes
                // numbers in 1..size, so they have no effect.
                var conflictNum = (from cell in tuples where cell.Row == emptyCell.Row || cell.Col == emptyCell.Col || cell.Region == emptyCell.Region select cell.Num);
                var possibleNum = candidateNum.Except(conflictNum);

                //if possibleNum is empty, means there is no solution for this sudoku
                if (possibleNum.ToArray().Length == 0)
                    return false;

                // Cloning leaves the caller's grid untouched; the one copy is reused because each
                // candidate overwrites the same cell.
                var candidate_sudoku = sudoku.Clone() as int[];
                foreach (int num in possibleNum)
                {
                    candidate_sudoku[emptyCell.Index] = num;

                    // && binds tighter than ||, so this returns on the first solution in
                    // one-solution mode, or once two solutions are counted in counting mode.
                    if (solvePuzzle(candidate_sudoku) && this._isFindOneSolution || this._solutionFound > 1)
                    {
                        return true;
                    }
                }
                break;
            }
            // Reached when every candidate for the first empty cell fails, or in counting mode
            // when fewer than two solutions were found.
            return false;
        }







        static void Main(string[] args)
        {
            int[] sudoku = new int[] {
                                        0,7,1,	0,9,0,	8,0,0,
                                        0,0,0,	3,0,6,	0,0,0,
                                        4,9,0,	0,0,0,	7,0,5,

                                        0,1,0,	9,0,0,	0,0,0,
                                        9,0,2,	0,0,0,	6,0,3,
                                        0,0,0,	0,0,8,	0,2,0,

                                        8,0,5,	0,0,0,	0,7,6,
                                        0,0,0,	6,0,7,	0,0,0,
                                        0,0,7,	0,4,0,	3,5,0
                                    };
            SudokuSolver sudokuSolver = new SudokuSolver();
            sudokuSolver.Solve(sudoku);
            Console.WriteLine("=======================================");
            sudokuSolver.generatePuzzle(9);

            // Waits for Enter so the console output stays visible.
            Console.ReadLine();
        }


    }
}
