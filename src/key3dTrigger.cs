/// <summary>
/// The medal to pop up on the next home screen; -1 when there is none.
/// </summary>
public static class key3dTrigger
{
    public static int medalArrayIndex = -1;
}
