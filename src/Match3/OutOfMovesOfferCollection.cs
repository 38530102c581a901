using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Offers shown when the player runs out of moves, read from the "OutOfMovesOffers" collection.
    /// </summary>
    public class OutOfMovesOfferCollection : ScriptableObject
    {
        public List<OutOfMovesOfferInfo> OutOfMovesOffers = new List<OutOfMovesOfferInfo>();
    }
}
