/*
 * Runtime form of a newspaper article, with its resolved sprite and creation time.
 * ToFluxNewspaperData stores the layout as an int and the creation time as decimal text of
 * DateTime.ToBinary. Episode, order, bundle and atlas names are not stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.calnero.managers.exchangeManager;
using FluxCore.DataGenerator;
using FluxCore.Adaptors;

public class Newspaper
{
    public NewspaperLayout Layout;
    public string Title;
    public string Text;
    public string SpriteName;
    public string EpisodeNo;
    public int Order;
    public string BundleName;
    public string AtlasName;
    public List<ExchangeData> Rewards;
    public Sprite Sprite;
    public DateTime CreationTime;

    public FluxNewspaperData ToFluxNewspaperData()
    {
        return new FluxNewspaperData(Title, Text, SpriteName, (int)Layout, CreationTime.ToBinary().ToString(), Rewards);
    }
}
