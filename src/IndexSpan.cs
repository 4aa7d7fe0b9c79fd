/// <summary>
/// A run of neighbouring columns in a slice: startIndex is its first column (-1 when no run was
/// found) and width how many columns it covers.
/// </summary>
public class IndexSpan
{
	public int startIndex;
	public int width;
	
	public IndexSpan(int startIndex, int width) {
		this.startIndex = startIndex;
		this.width = width;
	}
}
