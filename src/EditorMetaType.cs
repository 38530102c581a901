using UnityEngine;

/// <summary>
/// Meta type for location, type of location, at <see cref="EditorMetaData"/>.
/// </summary>
public enum EditorMetaType
{
	/// <summary>
	/// None is 0, so an unset field of this type reads as None.
	/// </summary>
	None,
	Spawn,
	Exit,
	PortalIn,	// Enter the scene
	PortalOut,	// leave the scene
}
