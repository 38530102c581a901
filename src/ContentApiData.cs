/// <summary>
/// Wraps a typed payload together with its type string and item id.
/// </summary>
public class ContentApiData<T>
{
		public string type;
		public string itemId;
		public T data;

	public ContentApiData()
	{
	}

	public ContentApiData(string type, string itemId, T data)
	{
		this.type = type;
		this.itemId = itemId;
		this.data = data;
	}
}
