/*
 * Stores a list of SpecialOffer entries as a Unity asset made from the editor's Create menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Level_-1_SpecialOfferCollection", menuName = "ScriptableObject/SpecialOfferCollection")]
public class SpecialOfferCollection : ScriptableObject
{
    public List<SpecialOffer> SpecialOffers;
}
