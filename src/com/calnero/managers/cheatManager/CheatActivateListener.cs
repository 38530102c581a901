using UnityEngine;
using Zenject;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// Unlocks cheats when the player taps the screen cells of the pattern in order. The screen is
    /// split into a grid of cells numbered from 1, row by row from the top left; each tap must come
    /// within the interval of the one before, else the pattern starts over. The pattern opens the panel.
    /// </summary>
    public class CheatActivateListener : MonoBehaviour
    {
        [Inject] private CheatManager _cheatManager;

        private float _interval;
        private int[] _pattern;
        private Vector2Int _gridSize;

        private int _matched;
        private float _lastTapTime;

        [Inject]
        public void Construct(float interval, int[] pattern, Vector2Int gridSize)
        {
            _interval = interval;
            _pattern = pattern;
            _gridSize = gridSize;
        }

        private void Update()
        {
            if (!Input.GetMouseButtonDown(0))
                return;

            if (Time.unscaledTime - _lastTapTime > _interval)
                _matched = 0;
            _lastTapTime = Time.unscaledTime;

            var position = Input.mousePosition;
            var column = Mathf.Clamp((int)(position.x / Screen.width * _gridSize.x), 0, _gridSize.x - 1);
            var row = Mathf.Clamp((int)((Screen.height - position.y) / Screen.height * _gridSize.y), 0, _gridSize.y - 1);
            var cell = row * _gridSize.x + column + 1;

            _matched = cell == _pattern[_matched] ? _matched + 1 : (cell == _pattern[0] ? 1 : 0);
            if (_matched == _pattern.Length)
            {
                _matched = 0;
                _cheatManager.EnableCheats();
                _cheatManager.ShowCheats();
            }
        }
    }
}
