/// <summary>
/// Easing helpers of the bobsleigh game.
/// </summary>
public class BobsleighUtility
{
    /// <summary>
    /// Quadratic ease-in from start to end; value runs from 0 to 1, e.g. 60 to 80 at 0.5 gives 65.
    /// </summary>
    public static float easeInQuad(float start, float end, float value)
    {
        end -= start;
        return end * value * value + start;
    }
}
