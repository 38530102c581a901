/*
 * Serializable authored definition of a newspaper article, including where its thumbnail lives by
 * atlas, bundle and sprite name. ToFluxNewspaperData stamps the current server time as the
 * creation time, so each call yields a new timestamp. ToFluxNewspaperMessage wraps that data for
 * the message system.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FluxCore.Adaptors;
using FluxCore.DataGenerator;
using com.calnero.managers.exchangeManager;

[Serializable]
public class NewspaperData
{
    [Serializable]
    public class SpritePath
    {
        public string AtlasName;
        public string BundleName;
        public string SpriteName;

        public SpritePath(string AtlasName, string BundleName, string SpriteName)
        {
            this.AtlasName = AtlasName;
            this.BundleName = BundleName;
            this.SpriteName = SpriteName;
        }
    }

    /// <summary>
    /// Also forms the runtime sprite name, NewspaperArticles_ plus the Id, in NewspaperFactory.
    /// </summary>
    public int Id;
    public NewspaperLayout Layout;
    public string Title;
    public string Text;
    public string SpriteName;
    public string EpisodeNo;
    public int Order;
    public SpritePath Thumbnail;
    public List<ExchangeData> Rewards;

    public FluxNewspaperData ToFluxNewspaperData()
    {
        return new FluxNewspaperData(Title, Text, SpriteName, (int)Layout, Timestamp.GetServerDateTime().ToBinary().ToString(), Rewards);
    }

    public FluxNewspaperMessage ToFluxNewspaperMessage()
    {
        return new FluxNewspaperMessage(ToFluxNewspaperData());
    }
}
