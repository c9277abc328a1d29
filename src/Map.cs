/// <summary>
/// Holds one entry's index, state and star count, set in the constructor.
/// </summary>
[System.Serializable]
public class Map
{
	public int index;
	public int state;
	public int star;

	public Map(int index, int state, int star)
	{
		this.index = index;
		this.state = state;
		this.star = star;
	}
}
