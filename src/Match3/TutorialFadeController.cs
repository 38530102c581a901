/*
 * Dims the game behind a tutorial and cuts holes in the dimming. A full-screen sprite fades to
 * half opacity and one of three side-panel fades is shown. Sprite masks spawned over board squares
 * leave those squares visible, and HUD booster buttons can be lifted onto the tutorial canvas.
 * Masks and moved buttons stay until Clear runs, which puts the buttons back, destroys every
 * spawned mask and fades everything out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

namespace Match3 {
    public class TutorialFadeController : MonoBehaviour {
        public SpriteRenderer tutorialFade;
        public Canvas tutorialCanvas;

        public RectTransform movesAreaRef;

        public GameObject maskItemPrefab;
        public Sprite boardSquareMask;
        public Image leftPanelFullFade;
        public Image leftPanelMovesFade;
        public Image leftPanelTargetsFade;

        public RectTransform hudHammerOriginalParent;
        public RectTransform hudHammerTransform;

        public RectTransform hudRainbowHammerOriginalParent;
        public RectTransform hudRainbowHammerTransform;

        private List<GameObject> maskItems = new List<GameObject>();

        /// <summary>
        /// Target opacity for the dimming, and the duration in seconds of each fade.
        /// </summary>
        private float alpha = 0.5f;
        private float time = 0.15f;

        #region VISUAL
        public void ShowFade(bool moveMask = false, bool targetMask = false) {
            tutorialFade.DOKill();
            tutorialFade.DOFade(alpha, time);
            // Only one panel is shown: moves wins over targets, and with neither flag the whole
            // left panel is dimmed.
            if (moveMask) {
                ShowImageFade(leftPanelMovesFade);
            } else if (targetMask) {
                ShowImageFade(leftPanelTargetsFade);
            } else {
                ShowImageFade(leftPanelFullFade);
            }
        }

        public void HideFade() {
            tutorialFade.DOKill();
            tutorialFade.DOFade(0f, time);

            // All three are hidden because any one of them may have been shown.
            HideImageFade(leftPanelFullFade);
            HideImageFade(leftPanelMovesFade);
            HideImageFade(leftPanelTargetsFade);
        }

        public void MaskBoard(HashSet<SquarePosition> positions) {
            foreach (SquarePosition tilePosition in positions) {
                AddMaskItem(boardSquareMask, tilePosition);
            }
        }

        public void MaskHammer() {
            // Under the tutorial canvas the button takes that canvas's drawing order; as the first
            // child it draws beneath the canvas's other children.
            hudHammerTransform.SetParent(tutorialCanvas.transform);
            hudHammerTransform.SetAsFirstSibling();
        }

        public void MaskRainbowHammer() {
            hudRainbowHammerTransform.SetParent(tutorialCanvas.transform);
            hudRainbowHammerTransform.SetAsFirstSibling();
        }

        public void AddMaskItem(Sprite sprite, SquarePosition position) {
            AddMaskItem(sprite, BoardManager.Instance.SquarePositionToRealGlobalPosition(position));
        }

        public void AddMaskItem(Sprite sprite, Vector3 position) {
            GameObject go = Instantiate(maskItemPrefab, position, Quaternion.identity, transform);
            SpriteMask spriteMask = go.GetComponent<SpriteMask>();
            spriteMask.sprite = sprite;
            // Kept in the list so Clear can destroy it.
            maskItems.Add(go);
        }

        private void ShowImageFade(Image image) {
            image.DOKill();
            // The image is activated before the fade so it can become visible; HideImageFade
            // deactivates it again when its fade ends.
            image.gameObject.SetActive(true);
            image.DOFade(alpha, time);
        }

        private void HideImageFade(Image image) {
            image.DOKill();
            // Inactive images are skipped, so hiding an already hidden panel starts no tween.
            if (image.gameObject.activeSelf) {
                image.DOFade(0f, time).OnComplete(() => {
                    image.gameObject.SetActive(false);
                });
            }
        }
        #endregion

        #region MANAGEMENT
        public void Clear() {
            // SetParent keeps world position by default, so the buttons stay where they are on
            // screen.
            hudHammerTransform.SetParent(hudHammerOriginalParent);
            hudRainbowHammerTransform.SetParent(hudRainbowHammerOriginalParent);
            foreach (var maskItem in maskItems) {
                Destroy(maskItem);
            }
            maskItems.Clear();
            HideFade();
        }
        #endregion
    }
}
