/*
 * An asset that holds sprites keyed by exchange type and subtype, which can be sorted from the
 * inspector context menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.calnero.managers.exchangeManager;

[CreateAssetMenu(fileName = "ExchangeSpriteCollection.asset")]
public class ExchangeSpriteCollection : ScriptableObject
{
		public List<ExchangeSprite> ExchangeSprites;

		[ContextMenu("Sort")]
		public void Sort()
		{
				// An unassigned list is left as it is instead of being sorted.
				if (ExchangeSprites == null)
				{
						return;
				}

				// Orders entries by Type first and breaks ties by SubType, so entries of the same
				// type group together in ascending subtype order.
				ExchangeSprites.Sort((x, y) => {
                        var compareResult = x.Type.CompareTo(y.Type);
                        if (compareResult == 0) {
                                compareResult = x.SubType.CompareTo(y.SubType);
                        }
                    return compareResult;
                });
		}

	  [Serializable]
	  public class ExchangeSprite
		{
				public ExchangeType Type;
				public int SubType;
				public Sprite Sprite;
		}
}
