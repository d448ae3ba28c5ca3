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
    public void MinimumMovesToSolve(List<Vector2> emptyPositions, List<Vector2> letterPositions, List<Vector2> solutionPositions, List<Vector2> relevantPositions)
    {
        int cells = relevantPositions.Count;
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
        // A state is what stands on each relevant cell, 5 bits a cell: 0 when blank, else the letter's character
        // (its first place in the word, from 1), so letters of one character are interchangeable.
        ulong start = 0, solution = 0;
        for (int i = 0; i < letterPositions.Count; i++)
        {
            ulong character = (ulong)(word.IndexOf(word[i]) + 1);
            start |= character << (5 * relevantPositions.IndexOf(letterPositions[i]));
            solution |= character << (5 * relevantPositions.IndexOf(solutionPositions[i]));
        }
        int moves = FewestSlides(start, solution, neighbours);
        if (moves >= 0)
        {
            gameController.totalMoves = moves;
            GetComponent<gameController>().movesText.text = moves.ToString();
        }
    }

    /// <summary>
    /// The search runs from both ends (a slide can be undone), a layer at a time from the smaller one, and stops
    /// where the two meet; -1 when they never do.
    /// </summary>
    static int FewestSlides(ulong start, ulong solution, List<int>[] neighbours)
    {
        if (start == solution)
        {
            return 0;
        }
        HashSet<ulong>[] seen = { new HashSet<ulong> { start }, new HashSet<ulong> { solution } };
        List<ulong>[] layer = { new List<ulong> { start }, new List<ulong> { solution } };
        int slides = 0;
        while (layer[0].Count > 0 && layer[1].Count > 0)
        {
            int side = layer[0].Count <= layer[1].Count ? 0 : 1;
            List<ulong> next = new List<ulong>();
            slides++;
            foreach (ulong state in layer[side])
            {
                for (int a = 0; a < neighbours.Length; a++)
                {
                    ulong character = (state >> (5 * a)) & 31;
                    if (character == 0)
                    {
                        continue;
                    }
                    foreach (int b in neighbours[a])
                    {
                        if (((state >> (5 * b)) & 31) != 0)
                        {
                            continue;
                        }
                        ulong after = (state & ~(31UL << (5 * a))) | (character << (5 * b));
                        if (seen[1 - side].Contains(after))
                        {
                            return slides;
                        }
                        if (seen[side].Add(after))
                        {
                            next.Add(after);
                        }
                    }
                }
            }
            layer[side] = next;
        }
        return -1;
    }
}
