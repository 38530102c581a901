/*
 * Shows and hides one lazily created loading overlay, parented to the canvas found by name, and
 * spins its loader image in fixed steps while the overlay is active.
 */
using System.Collections;
using UnityEngine;

public class LoadingPanel : MonoBehaviour
{
	
	#region Static
	static GameObject Instance;
	const string prefabPath = "Prefabs/MainUI/LoadingPanel";
	public const string DefaultCanvasName = "MainCanvas";
	#endregion
			
	static Transform _defaultCanvas;
	static Transform DefaultCanvas
	{
		get
		{
			if (_defaultCanvas == null)
				_defaultCanvas = GameObject.Find(DefaultCanvasName).transform;
			return _defaultCanvas;
		}
	}

	[SerializeField]
	protected float TurnPerSecond;

	[SerializeField]
	protected int Step;

	[SerializeField]
	protected Transform LoaderImage;

	private void OnEnable()
	{
		// Deactivating the object stops this coroutine, so each re-enable restarts the spin from
		// zero.
		StartCoroutine(TurnImage());
	}

	private IEnumerator TurnImage()
	{
		// A Step of 8 gives 45-degree ticks, and a TurnPerSecond of 2 waits 0.5 seconds between
		// ticks.
		var angleStep = 360f / Step;		
		var eulerAngle = Vector3.zero;
		LoaderImage.localEulerAngles = eulerAngle;
		var waitStep = new WaitForSeconds(1f / TurnPerSecond);
		while (true)
		{
			eulerAngle.z -= angleStep;
			LoaderImage.localEulerAngles = eulerAngle;
			yield return waitStep;
		}
	}

	public static void Show()
	{
		if (Instance == null)
			Instance = Instantiate(Resources.Load<GameObject>(prefabPath), DefaultCanvas);
		Instance.SetActive(true);
	}
	public static void Hide()
	{
		if (Instance != null)
			Instance.SetActive(false);
	}
}
