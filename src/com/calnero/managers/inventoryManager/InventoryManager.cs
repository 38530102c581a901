using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using FluxCore;
using FluxCore.DataGenerator;
using Zenject;

namespace com.calnero.managers.inventoryManager
{
    /// <summary>
    /// Holds the player's counted values (coins, stars, lives, boosters, badges) by exchange type and
    /// subtype. Every change goes through Process, where the type's handler accepts or refuses it
    /// and clamps the result; listeners hear of each applied change through OnInventoryProcess.
    /// The amounts are the "Inventory" section of the player's data; a new player starts with the
    /// values of the "Inventory" collection.
    /// </summary>
    public class InventoryManager : ZenjectBaseManager<InventoryManager>
    {
        private const string DataKey = "Inventory";

        [Inject] private DataManager _dataManager;

        private readonly Dictionary<ExchangeType, IInventoryHandler> _handlers = new Dictionary<ExchangeType, IInventoryHandler>();
        private FluxInventoryData _data;

        public event Action<ExchangeData> OnInventoryProcess;

        protected override bool CanInitialize()
        {
            return base.CanInitialize() && _dataManager.IsReady();
        }

        protected override IEnumerator InitializeManager()
        {
            foreach (var handler in new IInventoryHandler[] { new ScoreInventoryHandler(), new BoosterInventoryHandler() })
                _handlers[handler.Type] = handler;

            _data = _dataManager.GetData<FluxInventoryData>(DataKey);
            if (_data.Score.Count == 0)
            {
                ReadCollection<InventoryCollection>("Inventory", collection =>
                {
                    foreach (var initial in collection.InitialValues)
                        Values(initial.Type)[initial.SubType.ToString()] = initial.Value;
                });
                yield return WaitForAssets();
                Save();
            }

            SetManagerReady();
        }

        public int GetValue(ExchangeType type, int subType)
        {
            int value;
            return Values(type).TryGetValue(subType.ToString(), out value) ? value : 0;
        }

        /// <summary>
        /// Applies the exchange when its handler allows it; returns false, changing nothing, when the
        /// change is refused (e.g. spending more than is held).
        /// </summary>
        public bool Process(ExchangeData exchange, int reasonId, int reasonItemId = 0, Dictionary<string, object> extra = null)
        {
            var handler = _handlers[exchange.Type];
            var amount = GetValue(exchange.Type, exchange.SubType);
            if (!handler.IsValid(amount, exchange, reasonId, reasonItemId))
                return false;

            Values(exchange.Type)[exchange.SubType.ToString()] = handler.Clamp(amount, exchange, reasonId, reasonItemId);
            handler.OnProcessed(amount, exchange, reasonId, reasonItemId);
            Save();

            LogManager.LogAction(reasonId, reasonItemId, extra);
            OnInventoryProcess?.Invoke(exchange);
            return true;
        }

        /// <summary>The saved amounts of a type by subtype: boosters apart, every other type as scores.</summary>
        private Dictionary<string, int> Values(ExchangeType type)
        {
            return type == ExchangeType.Booster ? _data.Booster : _data.Score;
        }

        protected override void SaveData(bool isImmediate = false)
        {
            _dataManager.SetData(DataKey, _data);
        }
    }
}
