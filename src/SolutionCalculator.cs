using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Works out the fewest slides that solve the board.
/// </summary>
public class SolutionCalculator : MonoBehaviour
{
    /// <summary>
    /// Breadth-first search over slides (a letter moves into an orthogonally adjacent empty slot among the relevant
    /// positions) from the current layout to one where every letter stands on a solution position of its character;
    /// the fewest slides become the game's moves (gameController.totalMoves and the moves label).
    /// </summary>
    public void MinimiumMovesToSolve(List<Vector2> emptyPositions, List<Vector2> letterPositions, List<Vector2> solutionPositions, List<Vector2> relevantPositions)
    {
        int cells = relevantPositions.Count;
        int letters = letterPositions.Count;
        // letterObjects are made in the word's order, so letter i is wordOri[i]; solution position i wants wordOri[i] too.
        string word = gameController.wordOri;
        List<int>[] neighbours = new List<int>[cells];
        for (int a = 0; a < cells; a++)
        {
            neighbours[a] = new List<int>();
            for (int b = 0; b < cells; b++)
            {
                if (System.Math.Abs(relevantPositions[a].x - relevantPositions[b].x) + System.Math.Abs(relevantPositions[a].y - relevantPositions[b].y) == 1)
                {
                    neighbours[a].Add(b);
                }
            }
        }
        int[] start = new int[letters];
        int[] solution = new int[letters];
        for (int i = 0; i < letters; i++)
        {
            start[i] = relevantPositions.IndexOf(letterPositions[i]);
            solution[i] = relevantPositions.IndexOf(solutionPositions[i]);
        }
        int moves = FewestSlides(start, solution, word, neighbours);
        if (moves >= 0)
        {
            gameController.totalMoves = moves;
            GetComponent<gameController>().movesText.text = moves.ToString();
        }
    }

    /// <summary>
    /// A layout is the cell of each letter (letterObjects are made in the word's order, so letter i is word[i]),
    /// 4 bits a letter in a uint (8 letters at most). Letters of one character are interchangeable, so a layout
    /// keeps their cells in rising order. The layouts reached are bits of a BitArray indexed by the layout's rank
    /// among all placements of the letters on the cells. The search runs from both ends (a slide can be undone),
    /// a layer at a time; -1 when the two never meet.
    /// </summary>
    static int FewestSlides(int[] start, int[] solution, string word, List<int>[] neighbours)
    {
        int cells = neighbours.Length, letters = start.Length;
        int[] sameBefore = new int[letters], sameAfter = new int[letters];
        for (int i = 0; i < letters; i++)
        {
            sameBefore[i] = -1;
            sameAfter[i] = -1;
            for (int j = 0; j < letters; j++)
            {
                if (word[j] == word[i] && j < i)
                {
                    sameBefore[i] = j;
                }
                else if (word[j] == word[i] && j > i && sameAfter[i] < 0)
                {
                    sameAfter[i] = j;
                }
            }
        }
        int placements = 1;
        for (int i = 0; i < letters; i++)
        {
            placements *= cells - i;
        }
        BitArray[] seen = { new BitArray(placements), new BitArray(placements) };
        Queue<uint>[] layer = { new Queue<uint>(), new Queue<uint>() };
        int[] depth = { 0, 0 };
        int[] pos = new int[letters], next = new int[letters];
        int[][] ends = { start, solution };
        int[] endRanks = new int[2];
        for (int side = 0; side < 2; side++)
        {
            for (int i = 0; i < letters; i++)
            {
                for (int j = sameAfter[i]; j >= 0; j = sameAfter[j])
                {
                    if (ends[side][j] < ends[side][i])
                    {
                        int t = ends[side][i]; ends[side][i] = ends[side][j]; ends[side][j] = t;
                    }
                }
            }
            endRanks[side] = Rank(ends[side], cells);
            seen[side][endRanks[side]] = true;
            layer[side].Enqueue(Pack(ends[side]));
        }
        if (endRanks[0] == endRanks[1])
        {
            return 0;
        }
        while (layer[0].Count > 0 && layer[1].Count > 0)
        {
            int side = layer[0].Count <= layer[1].Count ? 0 : 1;
            for (int n = layer[side].Count; n > 0; n--)
            {
                uint layout = layer[side].Dequeue();
                int taken = 0;
                for (int i = 0; i < letters; i++)
                {
                    pos[i] = (int)(layout >> (4 * i)) & 15;
                    taken |= 1 << pos[i];
                }
                for (int i = 0; i < letters; i++)
                {
                    foreach (int to in neighbours[pos[i]])
                    {
                        if ((taken & (1 << to)) != 0)
                        {
                            continue;
                        }
                        Slide(pos, i, to, next, sameBefore, sameAfter);
                        int rank = Rank(next, cells);
                        if (seen[1 - side][rank])
                        {
                            return depth[0] + depth[1] + 1;
                        }
                        if (!seen[side][rank])
                        {
                            seen[side][rank] = true;
                            layer[side].Enqueue(Pack(next));
                        }
                    }
                }
            }
            depth[side]++;
        }
        return -1;
    }

    // next = pos with the letter moved to cell, then moved along the letters of its character to keep their cells rising.
    static void Slide(int[] pos, int letter, int cell, int[] next, int[] sameBefore, int[] sameAfter)
    {
        System.Array.Copy(pos, next, pos.Length);
        next[letter] = cell;
        for (int k = letter; sameBefore[k] >= 0 && next[sameBefore[k]] > next[k]; k = sameBefore[k])
        {
            int t = next[k]; next[k] = next[sameBefore[k]]; next[sameBefore[k]] = t;
        }
        for (int k = letter; sameAfter[k] >= 0 && next[sameAfter[k]] < next[k]; k = sameAfter[k])
        {
            int t = next[k]; next[k] = next[sameAfter[k]]; next[sameAfter[k]] = t;
        }
    }

    static uint Pack(int[] pos)
    {
        uint layout = 0;
        for (int i = 0; i < pos.Length; i++)
        {
            layout |= (uint)pos[i] << (4 * i);
        }
        return layout;
    }

    // The layout's index among the cells!/(cells-letters)! placements: each letter's cell counted among the cells still free.
    static int Rank(int[] pos, int cells)
    {
        int rank = 0, used = 0;
        for (int i = 0; i < pos.Length; i++)
        {
            rank = rank * (cells - i) + pos[i] - System.Numerics.BitOperations.PopCount((uint)(used & ((1 << pos[i]) - 1)));
            used |= 1 << pos[i];
        }
        return rank;
    }
}
