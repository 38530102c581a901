/*
 * Serializable form of a tutorial step, with positions stored as integer pairs rather than board
 * square types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
    [Serializable]
    public class TutorialData {
        public List<TutorialPositionData> positions = new List<TutorialPositionData>();
        public TutorialPositionData primaryPosition = new TutorialPositionData();
        public TutorialPositionData secondaryPosition = new TutorialPositionData();
        public TutorialPositionData arrowPosition = new TutorialPositionData();
        public TutorialPositionData bubblePosition = new TutorialPositionData();
        public int arrowAngle;
        public string bubbleTranslationKey;
        public TutorialType tutorialType;
        public bool highlightTargets;
        public bool highlightMoves;

        public TutorialData() { }
        /// <summary>
        /// Sets only the type; all other fields keep their defaults.
        /// </summary>
        public TutorialData(TutorialType type) {
            tutorialType = type;
        }
    }

    [Serializable]
    public class TutorialPositionData {
        /// <summary>
        /// Positions default to (1, 1), and every position field starts with an instance, so a
        /// freshly built object has no null positions.
        /// </summary>
        public int x = 1;
        public int y = 1;

        public TutorialPositionData() { }
        public TutorialPositionData(int x, int y) {
            this.x = x;
            this.y = y;
        }
    }
}
