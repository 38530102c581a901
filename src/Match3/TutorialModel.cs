/*
 * Holds one tutorial step's settings as the tutorial classes read them. The type picks the class
 * in the factory, and the fields give the squares left uncovered, the square to act on, the arrow
 * and bubble placement, and the text key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3 {
    public class TutorialModel {
        public List<SquarePosition> squarePositions = new List<SquarePosition>();

        public TutorialType type;
        public SquarePosition primaryPosition;
        public SquarePosition secondaryPosition;

        public Vector2 arrowPosition;
        public int arrowAngle;

        public Vector2 bubblePosition;
        public string bubbleTranslationKey;

        public bool highlightTargets;
        public bool highlightMoves;

        public TutorialModel(TutorialType type) {
            this.type = type;
        }
    }
}
