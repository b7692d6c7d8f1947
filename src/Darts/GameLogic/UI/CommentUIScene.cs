/*
 * A rating prompt that scales its panel up from hideScale to full size on entry and back down on
 * exit with DOTween, both using showDuraiton. Rating or closing shuts the window and, while a
 * battle is in progress, opens the result window.
 */
using DG.Tweening;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class CommentUIScene : UIWindow
    {
        [SerializeField]
        private RectTransform windowPanel;
        private float initScale;
        [SerializeField]
        private float showDuraiton = 0.3f;
        [SerializeField]
        private Ease showType = Ease.OutBack;
        [SerializeField]
        private Ease leaveType = Ease.InBack;
        /// <summary>
        /// Uniform scale the panel starts from on entry and shrinks to on exit; at 0.3 the panel
        /// grows from 30% to 100% of its size.
        /// </summary>
        [SerializeField]
        private float hideScale = 0.3f;
        protected override void OnAwake()
        {
            base.OnAwake();
            initScale = 1;
        }

        protected override void AfterLeaveWindow()
        {
            if (GameFrame.Instance.CurrentBattle != null)
            {
                UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.ResultUIScene, true);
            }
        }

        protected override IEnumerator EnterAnimation()
        {
            // Setting the start scale first makes the pop-in cover the full range even if an
            // earlier tween left the panel part-way.
            windowPanel.localScale = Vector3.one * hideScale;
            Tweener tweener = windowPanel.DOScale(Vector3.one, showDuraiton).SetEase(showType);
            yield return tweener.WaitForCompletion();
        }

        protected override IEnumerator ExitAnimation()
        {
            windowPanel.localScale = Vector3.one;
            // The float overload of DOScale scales all three axes to the same value.
            Tweener tweener = windowPanel.DOScale(hideScale, showDuraiton).SetEase(leaveType);
            yield return tweener.WaitForCompletion();
        }

        protected override void ResetState()
        {
            // Puts the panel back at full size so it never stays shrunk.
            windowPanel.localScale = Vector3.one;
        }
        /// <summary>
        /// Sends the rating request through the SDK and records in the player profile that the game
        /// was rated, then leaves the same way as Close.
        /// </summary>
        public void Rate()
        {
            SDKManager.Comment();
            GameFrame.Instance.playerProfile.RatedGame();
            CloseWindow();
            if (GameFrame.Instance.CurrentBattle != null)
            {
                UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.ResultUIScene, true);
            }
        }
        public void Close()
        {
            CloseWindow();
            if (GameFrame.Instance.CurrentBattle != null)
            {
                UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.ResultUIScene, true);
            }

        }

    }
}
