/// <summary>
/// Holds one time and scale pair, both set together by the constructor.
/// </summary>
public struct ShowKeyFrame
{
	public float time, scale;

	public ShowKeyFrame(float t, float s)
	{
		time = t;
		scale = s;
	}
}
