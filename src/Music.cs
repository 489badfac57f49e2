/// <summary>
/// Holds a fixed float minimum and maximum pair, and Directional groups four integer direction
/// fields.
/// </summary>
public class Range
{
	float m_min;
	float m_max;
	
	public Range(float min, float max)
	{
		m_min = min;
		m_max = max;
	}
	
	public float Min
	{
		get
		{
			return m_min;
		}
	}
	
	public float Max
	{
		get
		{
			return m_max;
		}
	}
}

struct Directional
{
	public int left;
	public int right;
	public int forward;
	public int backwards;
}
