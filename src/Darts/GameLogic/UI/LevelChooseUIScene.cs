/*
 * Mode selection window. Choosing a mode stores it in GameFrame and opens difficulty choice.
 * Practice skips that step and loads an Easy battle directly. The entry direction depends on the
 * previous full window. Coming from the main window, the panel and mode buttons slide in from the
 * right and stagger first to last. Coming back from difficulty choice, they slide in from the left
 * and stagger last to first. The exit direction is chosen from the next full window. A return to
 * this window replays the entry.
 */
using DG.Tweening;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace RALTADEX.Darts.GameLogic.UI {
    public class LevelChooseUIScene : UIWindow {
        public RectTransform canvasTrans;
        public Ease modeEnterEase;

        /// <summary>
        /// Mode buttons animated one by one; their authored anchored positions are captured on
        /// awake as both show and start positions.
        /// </summary>
        public RectTransform[] modesTrans;
        private Vector2[] modesShowPos;
        private Vector2[] modesStartPos;
        private Vector2 windowShowPos;
        private Vector2 windowStartPos;
        private Vector2 windowLeavePos;
        private bool enterFromRight;

        public float offsetPos = 1000f;

        public float windowEnterDuration = 0.3f;
        public Ease windowEnterType = Ease.OutQuint;
        public Ease windowLeaveType = Ease.InQuint;

        public float modesEnterDelay = 0.2f;
        public float modesEnterDuration = 0.3f;
        protected override void OnAwake() {
            windowShowPos = canvasTrans.anchoredPosition;
            windowStartPos = new Vector2(offsetPos, canvasTrans.anchoredPosition.y);
            windowLeavePos = new Vector2(-offsetPos, canvasTrans.anchoredPosition.y);
            modesStartPos = new Vector2[modesTrans.Length];
            modesShowPos = new Vector2[modesTrans.Length];
            for (int i = 0; i < modesTrans.Length; i++) {
                // Vector2 is a struct, so both arrays hold separate copies. Only the x of the
                // start positions is changed later, and buttons always return to their authored
                // show positions.
                modesShowPos[i] = modesStartPos[i] = modesTrans[i].anchoredPosition;
            }
        }
        protected override void InitialzeData() {
            base.InitialzeData();
        }
        protected override void BeforeEnterWindow() {
            // When the previous window is neither main nor difficulty choice, the start positions
            // and enterFromRight keep their last values. Before any set, enterFromRight is false,
            // the buttons start where they already sit, and the panel starts at +offsetPos.
            if (UIManager.Instance.SceneNameToEnum(UIManager.Instance.LastFullWindow.sceneName) == UIManager.EUISceneEnum.MainUIScene) {
                enterFromRight = true;
                for (int i = 0; i < modesTrans.Length; i++) {
                    // offsetPos is used as an absolute x for each button, not as a shift from its
                    // authored x.
                    modesStartPos[i].x = offsetPos;
                }
                windowStartPos.x = offsetPos;
            }
            else if (UIManager.Instance.SceneNameToEnum(UIManager.Instance.LastFullWindow.sceneName) == UIManager.EUISceneEnum.DifficultyChooseUIScene) {
                enterFromRight = false;
                for (int i = 0; i < modesTrans.Length; i++) {
                    modesStartPos[i].x = -offsetPos;
                }
                windowStartPos.x = -offsetPos;
            }
        }
        protected override void BeforeLeaveWindow() {
            if (UIManager.Instance.SceneNameToEnum(UIManager.Instance.NextFullWindow.sceneName) == UIManager.EUISceneEnum.MainUIScene) {
                windowLeavePos.x = offsetPos;
            }
            else if (UIManager.Instance.SceneNameToEnum(UIManager.Instance.NextFullWindow.sceneName) == UIManager.EUISceneEnum.DifficultyChooseUIScene) {
                windowLeavePos.x = -offsetPos;
            }
        }
        protected override IEnumerator EnterAnimation() {
            Sequence enterSeq = DOTween.Sequence();
            canvasTrans.anchoredPosition = windowStartPos;
            enterSeq.Append(canvasTrans.DOAnchorPos(windowShowPos, windowEnterDuration).SetEase(windowEnterType));
            // Picks the stagger order. With 4 buttons and enterFromRight false, i runs 3, 2, 1, 0
            // and the loop ends when i reaches -1. Running forward, it ends at i = 4.
            int startIndex = enterFromRight ? 0 : modesTrans.Length - 1;
            int step = enterFromRight ? 1 : -1;
            // The first button waits one full modesEnterDelay. With 0.2 and 4 buttons, the inserts
            // start at 0.2, 0.4, 0.6 and 0.8; each lasts 0.3, so the buttons finish at 1.1.
            float delay = modesEnterDelay;
            for (int i = startIndex; i >= 0 && i < modesTrans.Length; i += step) {
                // Each button is placed at its start position before its tween is inserted, so it
                // waits off to the side until its delay has passed.
                modesTrans[i].anchoredPosition = modesStartPos[i];
                enterSeq.Insert(delay, modesTrans[i].DOAnchorPos(modesShowPos[i], modesEnterDuration).SetEase(modeEnterEase));
                delay += modesEnterDelay;
            }
            // The coroutine ends only when both the panel tween and the last button tween are
            // done.
            yield return enterSeq.WaitForCompletion();
        }

        protected override IEnumerator ExitAnimation() {
            canvasTrans.anchoredPosition = windowShowPos;
            Tweener tweener = canvasTrans.DOAnchorPos(windowLeavePos, windowEnterDuration).SetEase(windowLeaveType);
            yield return tweener.WaitForCompletion();
        }
        /// <summary>
        /// Same steps as EnterAnimation, using the direction stored by the last BeforeEnterWindow.
        /// </summary>
        protected override IEnumerator RevertAnimation() {
            Sequence enterSeq = DOTween.Sequence();
            canvasTrans.anchoredPosition = windowStartPos;
            enterSeq.Append(canvasTrans.DOAnchorPos(windowShowPos, windowEnterDuration).SetEase(windowEnterType));
            int startIndex = enterFromRight ? 0 : modesTrans.Length - 1;
            int step = enterFromRight ? 1 : -1;
            float delay = modesEnterDelay;
            for (int i = startIndex; i >= 0 && i < modesTrans.Length; i += step) {
                modesTrans[i].anchoredPosition = modesStartPos[i];
                enterSeq.Insert(delay, modesTrans[i].DOAnchorPos(modesShowPos[i], modesEnterDuration).SetEase(modeEnterEase));
                delay += modesEnterDelay;
            }
            yield return enterSeq.WaitForCompletion();
        }

        protected override void ResetState() {
            // Puts the panel and every button back at their authored positions.
            canvasTrans.anchoredPosition = windowShowPos;
            for (int i = 0; i < modesTrans.Length; i++) {
                modesTrans[i].anchoredPosition = modesShowPos[i];
            }
        }
        public void ChooseAroundTheClock() {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            GameFrame.Instance.SetGameMode(GameFrame.EGameMode.AroundTheClock);
            // The mode is stored before difficulty choice opens, so any difficulty picked there
            // applies to this mode.
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.DifficultyChooseUIScene, true);
        }
        public void ChooseBattle301() {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            GameFrame.Instance.SetGameMode(GameFrame.EGameMode.Battle_301);
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.DifficultyChooseUIScene, true);
        }
        public void ChooseBattle501() {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            GameFrame.Instance.SetGameMode(GameFrame.EGameMode.Battle_501);
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.DifficultyChooseUIScene, true);
        }
        public void ChooseCountup() {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            GameFrame.Instance.SetGameMode(GameFrame.EGameMode.CountUp);
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.DifficultyChooseUIScene, true);
        }
        public void ChooseCriket() {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            GameFrame.Instance.SetGameMode(GameFrame.EGameMode.Criket);
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.DifficultyChooseUIScene, true);
        }
        public void ChoosePractice() {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            GameFrame.Instance.SetGameMode(GameFrame.EGameMode.Practice);
            // Practice always uses Easy and skips difficulty choice, so it is never charged gold.
            GameFrame.Instance.SetDifficulty(BattleBase.EDifficulty.Easy);
            GameFrame.Instance.LoadBattle();
        }
        public void Back() {
            GameFrame.Instance.audioManager.PlaySound2D("Tap");
            CloseWindow();
        }
    }
}
