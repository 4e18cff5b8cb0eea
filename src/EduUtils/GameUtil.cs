/*
 * Randomizer draws integers from an inclusive range without repeating them: its RandomRule keeps
 * drawn values blocked, and once every value is used the rule is reset or the draw throws.
 * NumberRange checks inclusive bounds, TimeCalculator turns a distance into seconds at one fixed
 * speed, and GridRep caches a two-level child hierarchy as rows of cells that GridPoint addresses
 * by row and column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.GameUtil
{
    // the default rule of a Randomizer: what it returns is blocked until Reset
    public class RandomRule
    {
        internal readonly HashSet<int> blocked = new HashSet<int>();
        /// <summary>
        /// lastBlock is 0 until the first Block and is not cleared by Reset.
        /// </summary>
        private int lastBlock;

        internal void Block(int value)
        {
            blocked.Add(value);
            lastBlock = value;
        }

        public int getLastBlock()
        {
            return lastBlock;
        }

        public void Reset()
        {
            blocked.Clear();
        }
    }

    // values in [min, max]; no Unity API before getRandom (constructors run in field initializers)
    public class Randomizer
    {
        /// <summary>
        /// Public, so callers can reset the rule or read its last drawn value.
        /// </summary>
        public RandomRule randomRule = new RandomRule();
        private readonly int min;
        private readonly int max;
        private readonly bool autoReset;

        public Randomizer(int min, int max, bool autoReset = true)
        {
            this.min = min;
            this.max = max;
            this.autoReset = autoReset;
        }

        public Randomizer(NumberRange range, bool autoReset = true) : this(range.min, range.max, autoReset)
        {
        }

        /// <summary>
        /// doNotUseRules draws uniformly from the whole range without reading or updating the
        /// blocked set; max + 1 because Range's int upper bound is exclusive.
        /// </summary>
        public int getRandom(bool doNotUseRules = false)
        {
            if (max < min)
            {
                throw new InvalidOperationException("Empty range: " + min + ".." + max);
            }
            if (doNotUseRules)
            {
                return UnityEngine.Random.Range(min, max + 1);
            }
            // free counts unblocked values; it relies on blocked holding only values inside the
            // range, which is all Block receives from here.
            int free = max - min + 1 - randomRule.blocked.Count;
            if (free == 0)
            {
                // Without autoReset, the draw after the last free value throws instead of starting
                // over.
                if (!autoReset)
                {
                    throw new InvalidOperationException("No more numbers left in " + min + ".." + max);
                }
                randomRule.Reset();
                free = max - min + 1;
            }
            // pick is a rank among unblocked values: for 1..5 with 2 and 4 blocked, free is 3, and
            // pick 1 skips 1, passes over 2 without counting it, and returns 3.
            int pick = UnityEngine.Random.Range(0, free);
            // The loop always ends, since pick is below the number of unblocked values it counts
            // through.
            for (int value = min; ; value++)
            {
                if (!randomRule.blocked.Contains(value) && pick-- == 0)
                {
                    randomRule.Block(value);
                    return value;
                }
            }
        }
    }

    [Serializable]
    public class NumberRange
    {
        public enum ComparisonMethod
        {
            EQ // both ends inclusive
        }

        public int min;
        public int max;

        public NumberRange(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public bool verify(int n)
        {
            return verify(n, ComparisonMethod.EQ);
        }

        public bool verify(int n, ComparisonMethod method)
        {
            // Both ends count: NumberRange(1, 5) accepts 1 and 5 but not 6.
            return n >= min && n <= max;
        }
    }

    // constant speed: distance takes seconds
    [Serializable]
    public class TimeCalculator
    {
        public float distance;
        public float seconds;

        public TimeCalculator(float distance, float seconds)
        {
            this.distance = distance;
            this.seconds = seconds;
        }

        public float calcTime(float d)
        {
            // Time is d over the speed distance / seconds: with (19.14, 2), 9.57 units take 1 s;
            // distance must not be 0.
            return d * seconds / distance;
        }

        public float calcTime(Vector3 from, Vector3 to)
        {
            return calcTime(Vector3.Distance(from, to));
        }
    }

    [Serializable]
    public struct GridPoint
    {
        public int x; // row, 0 at the top
        public int y; // column, 0 at the left

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public static GridPoint Zero
        {
            get { return new GridPoint(0, 0); }
        }

        public static bool operator ==(GridPoint a, GridPoint b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(GridPoint a, GridPoint b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is GridPoint && (GridPoint)other == this;
        }

        public override int GetHashCode()
        {
            // (1, 2) hashes to 397 ^ 2 = 399; equal points give equal hashes, as Equals needs.
            return x * 397 ^ y;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }

    // children are rows, their children cells (name_row_col)
    public class GridRep : MonoBehaviour
    {
        /// <summary>
        /// Cached once in Awake; cols reads only row 0, so rows are taken to be the same length.
        /// </summary>
        private GameObject[][] cells;

        public int rows
        {
            get { return cells.Length; }
        }

        public int cols
        {
            get { return cells.Length > 0 ? cells[0].Length : 0; }
        }

        public GameObject[] this[int row]
        {
            // Returns the cached row array itself, so writes to it change the cache.
            get { return cells[row]; }
        }

        private void Awake()
        {
            // Children added or reordered after Awake are not seen.
            cells = new GameObject[transform.childCount][];
            for (int row = 0; row < cells.Length; row++)
            {
                Transform rowTransform = transform.GetChild(row);
                cells[row] = new GameObject[rowTransform.childCount];
                for (int col = 0; col < cells[row].Length; col++)
                {
                    cells[row][col] = rowTransform.GetChild(col).gameObject;
                }
            }
        }

        public bool hasAbove(GridPoint p)
        {
            return p.x - 1 >= 0;
        }

        public bool hasBelow(GridPoint p)
        {
            return p.x + 1 < rows;
        }

        public bool hasToLeft(GridPoint p)
        {
            return p.y - 1 >= 0;
        }

        public bool hasToRight(GridPoint p)
        {
            return p.y + 1 < cols;
        }

        public bool isNeighbor(GridPoint a, GridPoint b)
        {
            // Only edge-sharing cells count: (1, 1) and (1, 2) are neighbours, (1, 1) and (2, 2)
            // are not.
            return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) == 1;
        }

        public IEnumerable<GridPoint> getNeighbors(GridPoint p, bool diagonals)
        {
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    int x = p.x + dx;
                    int y = p.y + dy;
                    // Skips the point itself, diagonals unless asked for, and anything off the
                    // grid; for (0, 0) with diagonals it yields (0, 1), (1, 0) and (1, 1) in that
                    // order, lazily as enumerated.
                    if ((dx != 0 || dy != 0) && (diagonals || dx == 0 || dy == 0) && x >= 0 && x < rows && y >= 0 && y < cols)
                    {
                        yield return new GridPoint(x, y);
                    }
                }
            }
        }
    }
}
