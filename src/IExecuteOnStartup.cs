/*
 * Declares a single contract for types that run a parameterless startup routine through
 * ExecuteStartup.
 */
using UnityEngine;

public interface IExecuteOnStartup {
	void ExecuteStartup();
}
