/*
 * Declares a single contract: implementers refresh their view through a parameterless call with no
 * result.
 */
using UnityEngine;

public interface IArgumentView {
	void RefreshView();
}
