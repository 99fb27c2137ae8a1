/// <summary>
/// Small deterministic generator (PCG32): the seed sets the start, the sequence picks the stream,
/// so the same two arguments always give the same numbers.
/// </summary>
public class SeededRandom
{
	private ulong state;
	private ulong increment;

	public SeededRandom(uint seed, int sequence)
	{
		// The increment must be odd; each sequence gives its own stream
		increment = ((ulong)sequence << 1) | 1u;
		state = 0;
		nextUInt();
		state += seed;
		nextUInt();
	}

	private uint nextUInt()
	{
		ulong old = state;
		state = old * 6364136223846793005UL + increment;
		uint xorShifted = (uint)(((old >> 18) ^ old) >> 27);
		int rot = (int)(old >> 59);
		return (xorShifted >> rot) | (xorShifted << ((-rot) & 31));
	}

	// In [0,1): the top 24 bits, which a float holds exactly
	public float nextFloat()
	{
		return (nextUInt() >> 8) * (1.0f / 16777216.0f);
	}

	// In [min,max)
	public float nextFloatRange(float min, float max)
	{
		return min + nextFloat() * (max - min);
	}
}
