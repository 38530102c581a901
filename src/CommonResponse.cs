/*
 * Base response with an error flag and message; a subclass adds integer-list data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class CommonResponse
{
		public bool error;
		public string message;
}

public class IntListResponse : CommonResponse
{
		public List<int> data;
}
