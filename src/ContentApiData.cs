public class ContentApiData<T2>
{
		public string type;
		public string itemId;
		public T2 data;

	/// <summary>
	/// Parameterless constructor lets deserializers create instances, then fill the fields.
	/// </summary>
	public ContentApiData()
	{
	}

	public ContentApiData(string type, string itemId, T2 data)
	{
		this.type = type;
		this.itemId = itemId;
		this.data = data;
	}
}
