using System.Collections;
using System.Collections.Generic;
using com.calnero.managers;
using UnityEngine;
using UnityEngine.U2D;
using Zenject;

/// <summary>
/// Keeps the café's foods and which are unlocked. Foods are unlocked by story tasks, so the list
/// is rebuilt each session as the played cutscenes unlock them again.
/// </summary>
public class FoodManager : ZenjectBaseManager<FoodManager>
{
    [Inject] private SignalBus _signalBus;

    private const string AtlasPath = "Atlases/FoodAtlas";

    private FoodInfoCollection _foodCollection;
    private SpriteAtlas _foodAtlas;
    private readonly List<int> _taskUnlockedFoods = new List<int>();

    protected override IEnumerator PreloadAssets()
    {
        ReadCollection<FoodInfoCollection>("Foods", collection => { _foodCollection = collection; });
        yield return WaitForAssets();
    }

    public List<FoodInfo> GetFoods()
    {
        return _foodCollection.Foods;
    }

    public FoodInfo GetFood(int id)
    {
        return _foodCollection.Foods.Find(f => f.Id == id);
    }

    public bool IsUnlocked(int id)
    {
        return _taskUnlockedFoods.Contains(id);
    }

    public List<FoodInfo> GetUnlockedFoods()
    {
        return _foodCollection.Foods.FindAll(f => IsUnlocked(f.Id));
    }

    /// <summary>
    /// Null while no food is unlocked.
    /// </summary>
    public FoodInfo GetRandomUnlockedFood()
    {
        var foods = GetUnlockedFoods();
        return foods.Count > 0 ? foods[Random.Range(0, foods.Count)] : null;
    }

    /// <summary>
    /// FoodUnlockSignal is fired only for a first-time unlock, not when a session replays it.
    /// </summary>
    public void AddTaskUnlockedFood(int id, bool firstTime = true)
    {
        _taskUnlockedFoods.Add(id);
        if (firstTime)
            _signalBus.Fire(new FoodUnlockSignal(id));
    }

    /// <summary>
    /// The food's sprite is named "Food_" and its id in the food atlas, loaded on first use.
    /// </summary>
    public Sprite GetSpriteOfFood(FoodInfo foodInfo)
    {
        if (_foodAtlas == null)
            _foodAtlas = Resources.Load<SpriteAtlas>(AtlasPath);
        return _foodAtlas.GetSprite("Food_" + foodInfo.Id);
    }
}
