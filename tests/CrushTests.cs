/*
 * Plays the Crush grid of 7 rows by 8 columns by reading each cell's sprite name into a board
 * array. Settled waits until every cell holds a resting candy and no line of three is left. Swaps
 * tries every neighbouring swap on a copy of the board and ranks the swaps that make, or fail to
 * make, a line, and Swap clicks the two cells. The tests play a seeded game to SUCCESS, check that
 * candies land under a scaled grid, and check that a swap without a line leaves both candies in
 * place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CrushTests
{
    /// <summary>
    /// A cell's path is grid/rowR/cell_R_C; for example, row 2, column 5 is grid/row2/cell_2_5.
    /// </summary>
    static Transform Cell(int r, int c) { return Play.Find("grid").transform.Find("row" + r + "/cell_" + r + "_" + c); }
    static bool Tool(string s) { return s.StartsWith("tool"); }

    // Each cell's sprite; null while it is empty or its candy moves or explodes.
    static string[,] Board()
    {
        var b = new string[7, 8];
        // Each index i from 0 to 55 maps to row i / 8 and column i % 8; for example, 13 is row 1,
        // column 5.
        for (int i = 0; i < 56; i++)
        {
            Transform cell = Cell(i / 8, i % 8);
            // A cell with no child or with more than one child reads as empty.
            SpriteRenderer art = cell.childCount == 1 ? cell.GetChild(0).GetComponent<SpriteRenderer>() : null;
            if (art != null && art.enabled && Vector3.Distance(art.transform.position, cell.position) < 0.001f) b[i / 8, i % 8] = art.sprite.name;
        }
        return b;
    }

    // The cells in lines of three of one candy colour (tools make none).
    static List<(int r, int c)> Lines(string[,] b)
    {
        var cells = new List<(int, int)>();
        for (int i = 0; i < 112; i++)
        {
            // Each of the 112 indexes is one cell and one direction: r = i / 16, c = i / 2 % 8,
            // and dr = i % 2 selects down (1) or right (0). For example, i = 35 is row 2, column
            // 1, going down.
            int r = i / 16, c = i / 2 % 8, dr = i % 2, dc = 1 - dr;
            string s = b[r, c];
            // A run that would leave the board, or that starts on an empty cell or a tool, is
            // skipped. A cell that lies in two runs is added once for each run.
            if (r + 2 * dr > 6 || c + 2 * dc > 7 || s == null || Tool(s) || s != b[r + dr, c + dc] || s != b[r + 2 * dr, c + 2 * dc]) continue;
            cells.AddRange(new[] { (r, c), (r + dr, c + dc), (r + 2 * dr, c + 2 * dc) });
        }
        return cells;
    }

    static string[,] Settled()
    {
        string[,] b = null;
        // The condition assigns b on every check, so the board returned is the last one read even
        // if the 20 s run out. If the game is already over at the first check, b is never read and
        // null is returned.
        Play.Until(() => Play.Over || (b = Board()).Cast<string>().All(s => s != null) && Lines(b).Count == 0, 20);
        return b;
    }

    // Swaps (a candy clicked first) that make a line, or none: lines under a tool first, then low ones.
    static IEnumerable<(int r, int c, int r2, int c2)> Swaps(string[,] b, bool line)
    {
        var found = new List<((int, int, int, int), int)>();
        for (int i = 0; i < 224; i++)
        {
            // The 224 indexes cover 7 rows by 8 columns by 4 neighbours. The offsets (i % 4 - 1) %
            // 2 and (i % 4 - 2) % 2 give (-1,0), (0,-1), (1,0) and (0,1) for i % 4 = 0 to 3,
            // because C# keeps the sign of the remainder.
            int r = i / 32, c = i / 4 % 8, r2 = r + (i % 4 - 1) % 2, c2 = c + (i % 4 - 2) % 2;
            // A tool is never the first candy of a swap, and neighbours outside the grid are
            // skipped.
            if (r2 < 0 || r2 > 6 || c2 < 0 || c2 > 7 || Tool(b[r, c])) continue;
            // The swap is tried on a clone so that b keeps the board as read for the other swaps
            // and for the tool check.
            var s = (string[,])b.Clone();
            (s[r, c], s[r2, c2]) = (b[r2, c2], b[r, c]);
            var cells = Lines(s);
            // Only swaps whose result matches line are kept; with line false, those are the swaps
            // that make no line.
            if (cells.Count > 0 != line) continue;
            // A swap's score adds the row of each line cell, plus 10 when a tool sits above that
            // cell in the same column. For example, a cell in row 5 under a tool adds 15.
            found.Add(((r, c, r2, c2), cells.Sum(p => p.r + (Enumerable.Range(0, p.r).Any(up => Tool(b[up, p.c])) ? 10 : 0))));
        }
        // OrderByDescending is a stable sort, so swaps with equal scores keep their scan order.
        return found.OrderByDescending(f => f.Item2).Select(f => f.Item1);
    }

    static void Swap((int r, int c, int r2, int c2) s)
    {
        Play.Click(Cell(s.r, s.c).gameObject);
        Play.Click(Cell(s.r2, s.c2).gameObject);
    }

    [Fact]
    public void PlayerMakesLinesUntilTheFourToolsAreOut()
    {
        Play.Start("Crush", seed: 1);
        // The count starts at 1 so that after the n-th swap the number of goodFX sounds must equal
        // n. The loop allows at most 299 swaps.
        for (int swaps = 1; swaps < 300; swaps++)
        {
            string[,] b = Settled();
            if (Play.Over) break;
            // First throws if no swap on the settled board makes a line.
            Swap(Swaps(b, true).First());
            Assert.Equal(swaps, Play.Sounds.Count(s => s == "goodFX"));
        }
        Assert.Equal("SUCCESS", Play.Result);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void CandiesLandOnTheirCellsUnderAScaledGrid()
    {
        Play.Start("Crush", seed: 1);
        // The grid is scaled after the game starts, so candies must still come to rest within
        // 0.001 of their scaled cells.
        Play.Find("grid").transform.localScale = new Vector3(0.8f, 0.8f, 1);
        Assert.True(Settled().Cast<string>().All(s => s != null)); // the first lines explode and the candies above them fall
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void SwapWithoutALineLeavesBothCandies()
    {
        Play.Start("Crush", seed: 2);
        var s = Swaps(Settled(), false).First();
        // The two candy transforms are captured before the swap so the test can check afterwards
        // that each is back under its own cell.
        Transform a = Cell(s.r, s.c).GetChild(0), b = Cell(s.r2, s.c2).GetChild(0);
        Swap(s);
        Play.Wait(1);
        Assert.Equal("badFX", Play.Sounds.Last());
        Assert.True(a.parent == Cell(s.r, s.c) && b.parent == Cell(s.r2, s.c2) && Board().Cast<string>().All(n => n != null));
        Assert.Empty(Play.Exceptions);
    }
}
