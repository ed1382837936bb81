/// <summary>
/// Linear congruential generator whose state wraps in 32-bit arithmetic; a zero seed is replaced by
/// a fixed nonzero one, and Next returns the new state.
/// </summary>
public class BARandom2
{
    private const int m = 2043284821;
    private const int i = 67827911;

    private int seed;

    public BARandom2(int s)
    {
        seed = s;
        if (seed == 0)
        {
            seed = 745658721;
        }
    }

    public int Next()
    {
        seed = seed * m + i;
        return seed;
    }

    public int Next(int maxValue)
    {
        return Next() % maxValue;
    }
}
