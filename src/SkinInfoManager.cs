using System;
using System.Collections;
using com.calnero.managers;
using FluxCore.DataGenerator;
using Zenject;

/// <summary>
/// Holds the skins of the map items: the skin sets of the "Skins" collection, and the skins the
/// player has unlocked and chosen for each item, in the "Skins" save section.
/// </summary>
public class SkinInfoManager : ZenjectBaseManager<SkinInfoManager>
{
    private const string DataKey = "Skins";

    [Inject] private DataManager _dataManager;

    private SkinSetCollection _skinSetCollection;

    protected override bool CanInitialize()
    {
        return base.CanInitialize() && _dataManager.IsReady();
    }

    protected override IEnumerator PreloadAssets()
    {
        ReadCollection<SkinSetCollection>("Skins", collection => { _skinSetCollection = collection; });
        yield return WaitForAssets();
    }

    public SkinSetData GetSkinSetData(int skinSetId)
    {
        return _skinSetCollection.SkinSets.Find(set => set.id == skinSetId);
    }

    /// <summary>
    /// The chosen skin; -1 when none is chosen.
    /// </summary>
    public int GetSelectedSkin(int itemId)
    {
        var item = FindItem(itemId);
        return item != null ? item.Selected : -1;
    }

    public bool IsItemHasUnlockedSkin(int itemId)
    {
        var item = FindItem(itemId);
        return item != null && item.Unlocked.Count > 0;
    }

    public void UnlockSkin(int itemId, int skinIndex)
    {
        Change(itemId, item =>
        {
            if (!item.Unlocked.Contains(skinIndex))
                item.Unlocked.Add(skinIndex);
        });
    }

    public void SetSkinSelected(int itemId, int skinIndex)
    {
        Change(itemId, item => item.Selected = skinIndex);
    }

    private FluxItemSkinData FindItem(int itemId)
    {
        return _dataManager.GetData<FluxSkinsData>(DataKey).Items.Find(item => item.ItemId == itemId);
    }

    private void Change(int itemId, Action<FluxItemSkinData> change)
    {
        var data = _dataManager.GetData<FluxSkinsData>(DataKey);
        var item = data.Items.Find(i => i.ItemId == itemId);
        if (item == null)
        {
            item = new FluxItemSkinData { ItemId = itemId };
            data.Items.Add(item);
        }
        change(item);
        _dataManager.SetData(DataKey, data);
    }
}
