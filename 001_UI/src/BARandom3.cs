public class BARandom3
{
    private const int m = 2147483647;
    private const int l = 24;
    private const int r = 7;

    private int seed;

    public BARandom3(int s)
    {
        seed = s;
        if (seed == 0)
        {
            seed = 745658721;
        }
    }

    public int Next()
    {
        int y = (seed ^ (seed << l)) & m;
        y ^= y >> r;

        // Only the doubled seed is returned; y is unused and seed never changes, so every call
        // returns the same value.
        return seed + seed;
    }

    public int Next(int maxValue)
    {
        return Next() % maxValue;
    }
}
