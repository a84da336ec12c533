using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Helper class to generate a maze that fits the size of the maze 
/// that a "player" has to go through in the Maze scene.
/// 
/// Usage: call MazeGenerator.Generate(size) to generate a maze.
/// </summary>
public class MazeGenerator : MonoBehaviour
{
    public static string HINT_ZERO = "0";

    public class Maze
    {
        public int iExit; // x position ov the exit to the maze
        public int jExit; // y position of the exit to the maze
        /// <summary>
        /// Indexed [i][j] like the grid, with "0" at the exit.
        /// </summary>
        public string[][] hints; // a grid in which the value of the cell represents the hint to display in text at this position
        public int size; // size of the maze

        /// <summary>
        /// return a specific hint text. Generally you will use GetHint(xPos, yPos) to get the hint for the
        /// cell with for position (xPos, yPos)
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns>hint text for the specified cell</returns>
        public string GetHint(int i, int j)
        {
            // The hints array is square, so hints.Length bounds both indices. Positions outside
            // the grid return null.
            if (i < 0 || j < 0 || i >= hints.Length || j >= hints.Length)
                return null;
            return hints[i][j];
        }
    }

    /// <summary>
    /// Represents a cell of the maze. Has properties which tell which walls are standing in the way,
    /// and also what cells can be visited from it.
    /// 
    /// The pathId is a way to identify if a path is crossing another cell (or multiple cells). It 
    /// helps make sure that no 2 walls are connecting paths together multiple times (so that you 
    /// don't have multiple path to reach the end)
    /// </summary>
    private class Cell
    {
        public int gridSize;
        public int pathId;

        public bool t; // true if a removable wall stands between this cell and the top cell
        public bool r; // true if a removable wall stands between this cell and the right cell
        public bool b; // true if a removable wall stands between this cell and the bottom cell
        public bool l; // true if a removable wall stands between this cell and the left cell

        public int i;
        public int j;

        public Cell(int i, int j, int gridSize)
        {
            this.i = i;
            this.j = j;
            this.gridSize = gridSize;

            // Each cell starts with its own unique path id, from 0 to size*size-1. Cell (0,0) gets
            // 0, which becomes the id of the finished maze because merges keep the smaller id.
            this.pathId = j * gridSize + i;

            this.t = true;
            this.r = true;
            this.b = true;
            this.l = true;

            if (j == 0)
                this.t = false;

            if (i == gridSize - 1) 
                this.r = false;

            if (j == gridSize - 1) 
                this.b = false;

            if (i == 0)
                this.l = false;
        }
    }

    /// <summary>
    /// Entry point to the maze generation. Generates a grid containing a maze.
    /// </summary>
    /// <param name="size"></param>
    /// <returns></returns>
    public static Maze Generate(int size)
    {
        var grid = CreateGrid(size);
        var changeableCells = CreateChangeableCellList(grid);

        int safe = 0;

        // Each call merges at most two paths, and joining size*size cells needs size*size-1
        // merges. A call that removes no wall drops ten cells for good, so at most size*size/10
        // calls fail, and the cap of 2*size*size calls always suffices.
        while(!IsMazeComplete(grid) && safe++ < 2 * size * size)
        {
            RemoveRandomWall(grid, changeableCells); 
        }

        var endPos = ChooseExit(size);

        var maze = new Maze();
        maze.iExit = (int) endPos.x;
        maze.jExit = (int) endPos.y;
        maze.size = size;
        maze.hints = ComputeHints(grid, maze);

        return maze;
    }

    private static Vector2 ChooseExit(int size)
    {
        // Random.Range with int arguments excludes the max, so both values fall in 1..size-2 and
        // the exit never lands on a corner.
        var iChoice = Random.Range(1, size-1);
        var jChoice = Random.Range(1, size-1);
        
        // The two diagonals split the square into four triangles, and the point is pushed onto the
        // outer edge of its triangle. For example, with size 10 and a pick of (2,5): 2<5 and 7<10,
        // so the exit is (0,5).
        if(iChoice < jChoice)
        {
            if (iChoice + jChoice < size)
                iChoice = 0;
            else
                jChoice = size-1;
        }
        else
        {
            if (iChoice + jChoice < size)
                jChoice = 0;
            else
                iChoice = size-1;
        }

        return new Vector2(iChoice, jChoice);
    }

    private static string[][] ComputeHints(Cell[][] grid, Maze maze)
    {
        var hints = new string[maze.size][];

        for (int i = 0; i < maze.size; i++)
        {
            hints[i] = new string[maze.size];
            for (int j = 0; j < maze.size; j++)
            {
                hints[i][j] = string.Empty;
            }
        }

        var currentAstarCells = new List<Cell>();

        // The exit is labelled before the walk so the empty-string check never revisits it.
        hints[maze.iExit][maze.jExit] = HINT_ZERO;
        currentAstarCells.Add(grid[maze.iExit][maze.jExit]);

        // Breadth-first walk from the exit. Since the maze has one route between any two cells,
        // step is the length of that route to the exit.
        int step = 1;
        while (currentAstarCells.Count > 0)
        {
            // The letter restarts at 'A' for each distance, giving labels like "3A", "3B". With
            // more than 26 cells at one distance, it continues past 'Z' into the following
            // character codes.
            char part = 'A';
            List<Cell> newAstarCells = new List<Cell>();
            foreach (var cell in currentAstarCells)
            {
                List<Cell> nextCells = new List<Cell>();

                // A false flag also marks the grid border, so the index check keeps the border
                // from being read as an opened wall.
                if (cell.t == false && cell.j > 0)
                    nextCells.Add(grid[cell.i][cell.j - 1]);

                if (cell.r == false && cell.i < maze.size - 1)
                    nextCells.Add(grid[cell.i + 1][cell.j]);

                if (cell.b == false && cell.j < maze.size - 1)
                    nextCells.Add(grid[cell.i][cell.j + 1]);

                if (cell.l == false && cell.i > 0)
                    nextCells.Add(grid[cell.i - 1][cell.j]);

                foreach (var nextCell in nextCells)
                {
                    // An empty string means the cell has not been reached yet.
                    if (hints[nextCell.i][nextCell.j] == string.Empty)
                    {
                        hints[nextCell.i][nextCell.j] = step.ToString() + part;
                        newAstarCells.Add(nextCell);
                        part++;
                    }
                }
            }
            currentAstarCells = newAstarCells;
            step++;
        }

        return hints;
    }

    private static Cell[][] CreateGrid(int size)
    {
        var grid = new Cell[size][];

        for (int i = 0; i < size; i++)
        {
            grid[i] = new Cell[size];
            for (int j = 0; j < size; j++)
            {
                grid[i][j] = new Cell(i, j, size);
            }
        }

        return grid;
    }

    /// <summary>
    /// We use this list to randomly select a cell. We then remove the cell from the list, so we avoid having
    /// too many tries to remove a random wall.
    /// </summary>
    /// <param name="grid"></param>
    /// <returns></returns>
    private static List<Cell> CreateChangeableCellList(Cell[][] grid)
    {
        var changeableCells = new List<Cell>();
        foreach (var iCell in grid)
        {
            foreach (var cell in iCell)
            {
                changeableCells.Add(cell);
            }
        }
        return changeableCells;
    }

    /// <summary>
    /// Selects a random cell, and removes a random wall next to the cell, if it is possible.
    /// If the wall that is removed is standing between cells from different paths, we merge the
    /// paths together.
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="changeableCells"></param>
    private static void RemoveRandomWall(Cell[][] grid, List<Cell> changeableCells)
    {
        bool wallRemoved = false;
        int safe = 0;

        // Up to 10 cells are tried per call, so a call may end without removing any wall.
        while (!wallRemoved && safe++ < 10)
        {
            // Selects a random cell
            Cell cell = changeableCells[Random.Range(0, changeableCells.Count)];

            // will select one of the 4 walls of the cell randomly
            int r = Random.Range(0, 4);
            // Starts at the random wall r and tries all four walls in turn.
            int loop = 0;
            while (!wallRemoved && loop++ < 4)
            {
                switch (r)
                {
                    case 0:
                        // remove the top wall
                        if (cell.t)
                        {
                            // cell.t is only true when j > 0, so this index stays in range. The
                            // same holds for the other three cases.
                            var neighborCell = grid[cell.i][cell.j - 1];
                            // Opening a wall between two cells already on the same path would
                            // create a second route between them.
                            if (neighborCell.pathId != cell.pathId)
                            {
                                cell.t = false;
                                neighborCell.b = false;

                                MergePaths(grid, cell.pathId, neighborCell.pathId);
                                wallRemoved = true;
                            }
                        }
                        break;
                    case 1:
                        // remove the right wall
                        if (cell.r)
                        {
                            var neighborCell = grid[cell.i + 1][cell.j];
                            if (neighborCell.pathId != cell.pathId)
                            {
                                cell.r = false;
                                neighborCell.l = false;

                                MergePaths(grid, cell.pathId, neighborCell.pathId);
                                wallRemoved = true;
                            }
                        }
                        break;
                    case 2:
                        // remove the bottom wall
                        if (cell.b)
                        {
                            var neighborCell = grid[cell.i][cell.j + 1];
                            if (neighborCell.pathId != cell.pathId)
                            {
                                cell.b = false;
                                neighborCell.t = false;

                                MergePaths(grid, cell.pathId, neighborCell.pathId);
                                wallRemoved = true;
                            }
                        }
                        break;
                    case 3:
                        // remove the left wall
                        if (cell.l)
                        {
                            var neighborCell = grid[cell.i - 1][cell.j];
                            if (neighborCell.pathId != cell.pathId)
                            {
                                cell.l = false;
                                neighborCell.r = false;

                                MergePaths(grid, cell.pathId, neighborCell.pathId);
                                wallRemoved = true;
                            }
                        }
                        break;
                }

                if (!wallRemoved)
                    r = (r + 1) % 4;
            }

            // All four walls failed, so every neighbour already shares this cell's path. Paths
            // only merge, so the cell can never be useful again and is dropped.
            if (!wallRemoved)
                changeableCells.Remove(cell);
        }
    }

    /// <summary>
    /// Merge 2 paths together.
    /// Eg: if there was a cell in the first path, and a cell in second path, with a wall in between
    /// them: we remove the wall, so that there are actually neightbour cells. This merges both paths together.
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="pathId1"></param>
    /// <param name="pathId2"></param>
    private static void MergePaths(Cell[][] grid, int pathId1, int pathId2)
    {
        // Keeping the smaller id means path 0 only grows, so IsMazeComplete can simply test every
        // cell for 0.
        int finalPathId = Mathf.Min(pathId1, pathId2);

        foreach (var iCell in grid)
        {
            foreach (var cell in iCell)
            {
                if (cell.pathId == pathId1 || cell.pathId == pathId2)
                {
                    cell.pathId = finalPathId;
                }
            }
        }
    }

    /// <summary>
    /// Return true if the maze is complete, which means that every cell is part of the same path.
    /// </summary>
    /// <param name="grid"></param>
    /// <returns></returns>
    private static bool IsMazeComplete(Cell[][] grid)
    {
        foreach (var iCell in grid)
        {
            foreach (var cell in iCell)
            {
                if (cell.pathId != 0)
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// For debug: display the maze in the Console.log
    /// </summary>
    /// <param name="grid"></param>
    private static void Trace(Cell[][] grid)
    {
        Debug.Log("Results");
        // Each grid row takes three text rows: top wall, side walls with path id, and bottom wall.
        // Text rows are indexed by j, so j runs downward in the output.
        string[] results = new string[3 * (grid.Length + 1)];
        for (var l = 0; l < results.Length; l++)
        {
            results[l] = string.Empty;
        }

        for (var i = 0; i < grid.Length; i++)
        {
            for (var j = 0; j < grid.Length; j++)
            {
                var cell = grid[i][j];
                results[cell.j * 3 + 0] += cell.t ? " -- " : "    ";
                // Ids below 10 get a leading space so every cell stays four characters wide.
                results[cell.j * 3 + 1] += (cell.l ? "|" : " ") + (cell.pathId < 10 ? " " : string.Empty) + cell.pathId + (cell.r ? "|" : " ");
                results[cell.j * 3 + 2] += cell.b ? " -- " : "    ";
            }
        }

        foreach (var result in results)
        {
            Debug.Log(result);
        }
    }
}
