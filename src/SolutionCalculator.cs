using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Works out the fewest slides that solve the board.
/// </summary>
public class SolutionCalculator : MonoBehaviour
{
    public void MinimiumMovesToSolve(List<Vector2> emptyPositions, List<Vector2> letterPositions, List<Vector2> solutionPositions, List<Vector2> relevantPositions)
    {
    }
}
