using UnityEngine;

/// <summary>
/// Execution modes.
/// </summary>
public enum ExecutionMode
{
	///<sumary>Normal execution.</sumary>
	Normal,
	///<sumary>Mode startup execution.</sumary>
	Startup,
	///<sumary>Mode skip loop execution.</sumary>
	Skip,
	///<sumary>Mode idle execution.</sumary>
	Idle,
	///<sumary>Mode promo execution.</sumary>
	Promo,
	/// <summary>
	/// MapPromo is 5 and last; appending here leaves earlier values unchanged.
	/// </summary>
	MapPromo,
}
