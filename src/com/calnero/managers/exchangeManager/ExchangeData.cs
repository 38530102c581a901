using System;
using UnityEngine;

namespace com.calnero.managers.exchangeManager
{
    /// <summary>
    /// One change of the player's holdings: a type, its subtype and a signed amount (seconds for
    /// Utility exchanges). Reward packs, packages and level rewards are lists of these.
    /// </summary>
    [Serializable]
    public class ExchangeData
    {
        private const string SpriteCollectionPath = "ExchangeSpriteCollection";
        private static ExchangeSpriteCollection _spriteCollection;

        public ExchangeType Type;
        public int SubType;
        public int Value;

        public ExchangeData(ExchangeType type, int subType, int value)
        {
            Type = type;
            SubType = subType;
            Value = value;
        }

        /// <summary>The icon of this type and subtype, from the exchange sprite collection.</summary>
        public Sprite GetSprite()
        {
            if (_spriteCollection == null)
                _spriteCollection = Resources.Load<ExchangeSpriteCollection>(SpriteCollectionPath);
            var entry = _spriteCollection.ExchangeSprites.Find(s => s.Type == Type && s.SubType == SubType);
            return entry != null ? entry.Sprite : null;
        }

        /// <summary>Label text of the amount, e.g. "x5".</summary>
        public string GetValueAsLocalizedKey()
        {
            return "x" + Value;
        }

        /// <summary>Utility values are durations in seconds rather than counts.</summary>
        public bool IsTimeSpanValue()
        {
            return Type == ExchangeType.Utility;
        }
    }
}
