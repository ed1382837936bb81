/// <summary>
/// Shift-and-XOR generator whose state is masked to 31 bits so it stays non-negative. Next returns
/// twice the state, so results are always even. A zero seed is replaced by a fixed one.
/// </summary>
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

        seed = y;
        return seed + seed;
    }

    public int Next(int maxValue)
    {
        return Next() % maxValue;
    }
}
