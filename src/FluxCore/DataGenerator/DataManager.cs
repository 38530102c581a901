using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FluxCore.Adaptors;
using UnityEngine;
using Zenject;

namespace FluxCore.DataGenerator
{
    /// <summary>
    /// The player's save data, as sections by key ("Common", "Inventory", ...). On start it reads
    /// the local and the cloud copy, drops sections that fail their validator, and, when the cloud
    /// copy is ahead of the local one, lets the player choose (DataSelectionController); sections
    /// missing from the chosen copy come from the other. Then it writes the result to both places
    /// and is ready. Changed sections are written by Flush (DataSyncChecker calls it), or at once
    /// for an immediate SetData: locally while the disk dependency holds, and to the cloud while
    /// sending is on.
    /// </summary>
    public class DataManager : MonoBehaviour, IManager
    {
        /// <summary>Asked to choose between the local (first) and cloud (second) copy; answer true for local.</summary>
        public static Action<Dictionary<string, SerializableData>, Dictionary<string, SerializableData>, Action<bool>> DataSelectionFunction;

        [Inject(Id = "Local")] private IDataStorage _localStorage;
        [Inject(Id = "Cloud")] private IDataStorage _cloudStorage;
        [Inject(Id = "DataManager")] private IDependency _diskDependency;
        [Inject] private IDataConflictController _conflictController;
        [Inject] private DataSelectionController _selectionController;
        [Inject] private DataLogGenerator _logGenerator;

        /// <summary>Off stops sending data to the cloud, as after an account conflict.</summary>
        public bool enableSendData = true;

        private Dictionary<string, SerializableData> _data = new Dictionary<string, SerializableData>();
        private readonly HashSet<string> _changed = new HashSet<string>();
        private readonly Dictionary<string, Func<SerializableData, bool>> _validators = new Dictionary<string, Func<SerializableData, bool>>();
        private bool _isReady;

        public bool ForceDisableLocalSync
        {
            get { return _localStorage.ForceDisabled; }
            set { _localStorage.ForceDisabled = value; }
        }

        public bool ForceDisableCloudSync
        {
            get { return _cloudStorage.ForceDisabled; }
            set { _cloudStorage.ForceDisabled = value; }
        }

        private IEnumerator Start()
        {
            yield return new WaitUntil(() => _localStorage.IsReady() && _cloudStorage.IsReady());
            var local = Validated(_localStorage.Load());
            var cloud = Validated(_cloudStorage.Load());
            _logGenerator.LogDifferences(local, cloud);

            bool? useLocal = true;
            if (local.Count > 0 && cloud.Count > 0 && _conflictController.HasConflict(local, cloud))
            {
                useLocal = null;
                _selectionController.Select(local, cloud, choice => useLocal = choice);
                yield return new WaitUntil(() => useLocal.HasValue);
            }

            _data = useLocal.Value ? local : cloud;
            foreach (var section in useLocal.Value ? cloud : local)
                if (!_data.ContainsKey(section.Key))
                    _data[section.Key] = section.Value;
            _changed.UnionWith(_data.Keys);
            Flush();
            _isReady = true;
        }

        private Dictionary<string, SerializableData> Validated(Dictionary<string, SerializableData> sections)
        {
            return sections.Where(s => IsValid(s.Key, s.Value)).ToDictionary(s => s.Key, s => s.Value);
        }

        private bool IsValid(string key, SerializableData data)
        {
            return !_validators.TryGetValue(key, out var validator) || validator(data);
        }

        public bool IsReady()
        {
            return _isReady;
        }

        /// <summary>The section under key; a new one, with its defaults, when none is kept yet.</summary>
        public T GetData<T>(string key) where T : SerializableData, new()
        {
            if (_data.TryGetValue(key, out var data) && data is T section)
                return section;
            section = new T();
            _data[key] = section;
            return section;
        }

        /// <summary>Every section kept now, by key.</summary>
        public Dictionary<string, SerializableData> GetAllData()
        {
            return new Dictionary<string, SerializableData>(_data);
        }

        /// <summary>
        /// Keeps the section under key, to be written on the next Flush, or now when immediate. A
        /// section that fails its validator is refused and logged. Common data is stamped with
        /// this device and the server time.
        /// </summary>
        public void SetData(string key, SerializableData data, bool isImmediate = false)
        {
            if (!IsValid(key, data))
            {
                LogManager.sendLogErrorEvent("Invalid data refused: " + key, LogPriority.HIGH, nameof(DataManager), nameof(SetData));
                return;
            }
            if (data is FluxCommonData common)
            {
                common.LastDevice = FluxManager.GetUserDeviceID();
                common.LastUpdateTime = Timestamp.GetServerTimeInSeconds();
                common.UpdateHistory[common.LastDevice] = common.LastUpdateTime;
            }
            _data[key] = data;
            _changed.Add(key);
            if (isImmediate)
                Flush();
        }

        /// <summary>Writes the sections changed since the last write.</summary>
        public void Flush()
        {
            if (_changed.Count == 0)
                return;
            var sections = _changed.ToDictionary(key => key, key => _data[key]);
            _changed.Clear();
            if (_localStorage.CanSync && _diskDependency.IsSatisfied())
                _localStorage.Save(sections);
            if (enableSendData && _cloudStorage.CanSync)
                _cloudStorage.Save(sections);
        }

        /// <summary>Sets the check a section must pass to be loaded or saved.</summary>
        public void AddValidationFunction(string key, Func<SerializableData, bool> validator)
        {
            _validators[key] = validator;
        }

        /// <summary>Sets what the difference log of a section tells about its local and server copies.</summary>
        public void AddLogExtraFunction(string key, Func<SerializableData, SerializableData, Dictionary<string, object>> generator)
        {
            _logGenerator.AddLogExtraFunction(key, generator);
        }
    }
}
