/*
 * Builds runtime newspapers either from authored definitions or from stored and messaged data, and
 * resolves sprites through NewspaperManager's sprite collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FluxCore.DataGenerator;
using FluxCore.Adaptors;
using com.calnero.managers.exchangeManager;

public class NewspaperFactory
{
    private NewspaperManager _newspaperManager;

    public NewspaperFactory(NewspaperManager newspaperManager)
    {
        _newspaperManager = newspaperManager;
    }

    /// <summary>
    /// The runtime SpriteName becomes NewspaperArticles_ plus the Id, while the collection sprite
    /// is looked up by data.SpriteName and skipped for the DailyDrift layout. Thumbnail must be
    /// set. Rewards go into a new list, so adding to or removing from it leaves the definition's
    /// list unchanged.
    /// </summary>
    public Newspaper Create(NewspaperData data)
    {
        Newspaper newspaper = new Newspaper();
        newspaper.Layout = data.Layout;
        newspaper.Title = data.Title;
        newspaper.Text = data.Text;
        newspaper.SpriteName = "NewspaperArticles_" + data.Id;
        newspaper.EpisodeNo = data.EpisodeNo;
        newspaper.Order = data.Order;
        newspaper.Rewards = new List<ExchangeData>(data.Rewards);
        newspaper.BundleName = data.Thumbnail.BundleName;
        newspaper.AtlasName = data.Thumbnail.AtlasName;

        if (data.Layout != NewspaperLayout.DailyDrift)
        {
            newspaper.Sprite = _newspaperManager.GetSprite(data.SpriteName);
        }

        newspaper.CreationTime = Timestamp.GetServerDateTime();
        return newspaper;
    }

    /// <summary>
    /// Parses the creation time from the decimal DateTime.ToBinary text that ToFluxNewspaperData
    /// writes; Int64.Parse throws on malformed text. Episode, order, bundle and atlas stay at their
    /// defaults.
    /// </summary>
    public Newspaper Create(FluxNewspaperData data)
    {
        return new Newspaper
        {
            Layout = (NewspaperLayout)data.NewspaperLayout,
            Title = data.Title,
            Text = data.Text,
            SpriteName = data.SpriteName,
            Rewards = new List<ExchangeData>(data.Rewards),
            Sprite = _newspaperManager.GetSprite(data.SpriteName),
            CreationTime = DateTime.FromBinary(Int64.Parse(data.CreationTime))
        };
    }

    public Newspaper Create(FluxNewspaperMessage data)
    {
        return Create(data.FluxNewspaperData);
    }
}
