/// <summary>
/// Produces pseudo-random ints by XORing two generators. One is a Park–Miller step (multiplier
/// 16807, modulus 2^31−1) computed with Schrage's method so the product never overflows. The other
/// is a linear congruential step that wraps in 32-bit arithmetic. For non-negative inputs, the
/// constructor maps the first seed into 1..m−1.
/// </summary>
public class BARandom1
{
    private const int m = 2147483647; // Mersenne prime
    private const int a = 16807; // Multipicator
    private const int q = 127773; // m div a
    private const int r = 2836; // m mod a

    private int seed1;

    private const int m2 = 2043284821;
    private const int i2 = 907633385;

    private int seed2;

    public BARandom1(int s1, int s2)
    {
        seed1 = s1 % (m - 1) + 1;
        seed2 = s2;
    }

    public int Next()
    {
        int i;
        int k = seed1 / q;                  // q = [m/a]
        i = seed1 % q;                      // r = rem(m/a)
        int m1 = a * i - r * k;
        if (m1 > 0)
        {
            seed1 = m1;
        }
        else
        {
            seed1 = m1 + m;
        }

        seed2 = seed2 * m2 + i2;

        return seed1 ^ seed2;
    }

    public int Next(int maxValue)
    {
        return Next() % maxValue;
    }
}
