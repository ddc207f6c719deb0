/*
 * Tests a SudokuSolver by capturing its console output and comparing the text: a 9x9 puzzle must
 * print its solution grid, a 4x4 puzzle with an impossible cell must print the no-solution
 * message, and a generated 4x4 puzzle must come with a valid full grid that it matches and that
 * solving reproduces. Run captures the output of each call, and GridAfter turns printed rows back
 * into numbers.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace LINQConsoleApplication1.Tests
{
    public class SudokuSolverTests
    {
        // Runs a job on a real solver and returns what it printed.
        private static string Run(Action<SudokuSolver> job)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            job(new SudokuSolver());
            // Dropping \r lets the expected strings use \n whatever the platform's newline is.
            return output.ToString().Replace("\r", "");
        }

        // The grid of size rows printed after the heading.
        private static int[] GridAfter(string output, string heading, int size)
        {
            // An empty heading matches at index 0, so the whole output is parsed, as the last test
            // does with Solve's output; empty lines are dropped before taking size rows.
            return output.Substring(output.IndexOf(heading) + heading.Length)
                .Split('\n', StringSplitOptions.RemoveEmptyEntries).Take(size)
                .SelectMany(row => row.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Select(int.Parse).ToArray();
        }

        [Fact]
        public void SolvePrintsTheBuiltInPuzzlesSolution()
        {
            int[] sudoku = {
                0,7,1, 0,9,0, 8,0,0,
                0,0,0, 3,0,6, 0,0,0,
                4,9,0, 0,0,0, 7,0,5,
                0,1,0, 9,0,0, 0,0,0,
                9,0,2, 0,0,0, 6,0,3,
                0,0,0, 0,0,8, 0,2,0,
                8,0,5, 0,0,0, 0,7,6,
                0,0,0, 6,0,7, 0,0,0,
                0,0,7, 0,4,0, 3,5,0
            };
            Assert.Equal(
                "3 7 1 5 9 4 8 6 2\n5 2 8 3 7 6 1 9 4\n4 9 6 2 8 1 7 3 5\n" +
                "6 1 4 9 2 3 5 8 7\n9 8 2 7 1 5 6 4 3\n7 5 3 4 6 8 9 2 1\n" +
                "8 4 5 1 3 9 2 7 6\n2 3 9 6 5 7 4 1 8\n1 6 7 8 4 2 3 5 9\n\n",
                Run(s => s.Solve(sudoku)));
        }

        [Fact]
        public void SolveReportsAPuzzleWithACellNoNumberFits()
        {
            // Row 0 can only take a 4 in its last cell, but row 1 already has a 4 in that column.
            int[] sudoku = { 1,2,3,0, 0,0,0,4, 0,0,0,0, 0,0,0,0 };
            Assert.Equal("No Solution found!\n", Run(s => s.Solve(sudoku)));
        }

        [Fact]
        public void GeneratePrintsAFullGridAndAPuzzleWhoseOnlySolutionItIs()
        {
            string output = Run(s => s.generatePuzzle(4));
            int[] answer = GridAfter(output, "The answer is :", 4);
            int[] puzzle = GridAfter(output, "The puzzle is :", 4);

            // These give the row, column and 2x2 box of index i; for i=13 the box is 13%4/2 +
            // 13/8*2 = 0+2 = 2, the bottom-left box.
            Func<int, int>[] units = { i => i / 4, i => i % 4, i => i % 4 / 2 + i / 8 * 2 };
            foreach (var unit in units)
                for (int k = 0; k < 4; k++)
                    Assert.Equal(new[] { 1, 2, 3, 4 },
                        Enumerable.Range(0, 16).Where(i => unit(i) == k).Select(i => answer[i]).OrderBy(n => n));

            Assert.Contains(0, puzzle);
            Assert.All(Enumerable.Range(0, 16).Where(i => puzzle[i] != 0), i => Assert.Equal(answer[i], puzzle[i]));
            Assert.Equal(answer, GridAfter(Run(s => s.Solve(puzzle)), "", 4));
        }
    }
}
