/// <summary>
/// The round's score multiplier, raised by gameController when a word is solved.
/// </summary>
public static class gameScore
{
    public static int scoreMultiplier;
}
