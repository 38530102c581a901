/*
 * A serializable configuration entry: a name and value pair with an id and description.
 */
using System;
using Newtonsoft.Json;

[Serializable]
public class GameConfigurationEntity
{
		public string name;
	  public string value;
	  public int id;
		public string description;
}
