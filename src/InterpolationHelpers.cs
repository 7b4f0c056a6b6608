/// <summary>
/// Curves that map a 0 to 1 input onto a 0 to 1 output.
/// </summary>
public static class InterpolationHelpers
{
    /// <summary>
    /// The straight line: the output equals the input.
    /// </summary>
    public static float Linear(float t)
    {
        return t;
    }
}
