using UnityEngine;

/// <summary>
/// Emotions that can be displayed by an emotion display view.
/// </summary>
public enum EmotionType
{
	///<sumary>Bubble to show in words</sumary>
	Bubble,
	/// <summary>
	/// Values follow declaration order, so Bubble is 0 and Mark is 1.
	/// </summary>
	Mark,
	///<sumary>Show character action online</sumary>
	Character,
	///<sumary>Show an action for the area</sumary>
	Area,
}
