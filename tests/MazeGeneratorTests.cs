/*
 * Checks generated mazes with xunit: one test walks every cell of a 20 by 20 grid and requires a
 * neighbour whose distance is one less, so each hint leads down to the single "0" exit. The other
 * test matches GetHint against the hints array and expects null off the grid.
 */
using System.Linq;
using Xunit;

public class MazeGeneratorTests
{
    [Fact]
    public void GenerateLabelsEveryCellByItsDistanceFromABorderExit()
    {
        const int size = 20;
        var maze = MazeGenerator.Generate(size);

        Assert.Equal(size, maze.size);
        Assert.True(maze.iExit == 0 || maze.iExit == size - 1 || maze.jExit == 0 || maze.jExit == size - 1);
        // The exit lies on the border but off the corners: its coordinate along that side falls
        // within 1 to size - 2.
        Assert.InRange(maze.iExit == 0 || maze.iExit == size - 1 ? maze.jExit : maze.iExit, 1, size - 2);
        Assert.Equal("0", maze.GetHint(maze.iExit, maze.jExit));
        Assert.Single(maze.hints.SelectMany(column => column), hint => hint == "0");
        Assert.DoesNotContain(maze.hints.SelectMany(column => column), string.IsNullOrEmpty);

        for (int i = 0; i < size; i++)
        {
            for (int j = 0; j < size; j++)
            {
                if (i == maze.iExit && j == maze.jExit)
                    continue;
                var hint = maze.GetHint(i, j);
                Assert.True(char.IsDigit(hint[0]) && hint[^1] >= 'A', $"cell ({i}, {j}) has hint {hint}");
                // Off-grid neighbours come back null, which the predicate below skips.
                var neighbours = new[] { maze.GetHint(i - 1, j), maze.GetHint(i + 1, j), maze.GetHint(i, j - 1), maze.GetHint(i, j + 1) };
                Assert.Contains(neighbours, n => n != null && Distance(n) == Distance(hint) - 1);
            }
        }
    }

    private static int Distance(string hint)
    {
        // The last character is dropped, so "7X" gives 7, while the exit's "0" gives 0.
        return hint == "0" ? 0 : int.Parse(hint[..^1]);
    }

    [Fact]
    public void GetHintReadsACellAndGivesNullOutsideTheGrid()
    {
        const int size = 5;
        var maze = MazeGenerator.Generate(size);

        Assert.Equal(maze.hints[2][3], maze.GetHint(2, 3));
        Assert.Null(maze.GetHint(-1, 0));
        Assert.Null(maze.GetHint(0, -1));
        Assert.Null(maze.GetHint(size, 0));
        Assert.Null(maze.GetHint(0, size));
    }
}
