/*
 * Loading screen that slides in from the right and out to the left. While it is shown, a looping
 * DOTween sequence slides each loading image from startPosX into its authored place, one after
 * another, then out to endPosX. When the SDK reports a native ad as available, the banner is
 * hidden and the alternate logo shown. The native ad is then placed in nativeImg's rect once entry
 * finishes. It is hidden again, and the banner restored, before the window leaves.
 */
using DG.Tweening;
using RALTADEX.Common.UI;
using RALTADEX.Common.Utility;
using RALTADEX.Darts.GameLogic.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace RALTADEX.Darts.GameLogic.UI
{
    public class LoadingUIScene : UIWindow
    {
        public Action<float> onProgressHandler;
        public RectTransform canvasTrans;
        public Ease enterEaseType;
        public Ease leaveEaseType;
        public Image[] loadingImgs;
        public float startPosX;
        public float endPosX;
        public Ease windowEnterType;
        public Ease windowLeaveType;
        public Image logo;
        public Image logoNative;
        public Image nativeImg;
        private Vector2[] ImgAnchorPos;
        private Vector2 startPos;
        private Vector2 endPos;

        private Vector2 windowShowPos;
        private Vector2 windowStartPos;
        private Vector2 windowEndPos;

        private Sequence sequence;

        public float offsetPos = 1000f;
        public float windowEnterDuration = 0.5f;

        public float enterDelay = 0.5f;
        public float enterDuration = 1f;
        public float stayDuration = 2f;
        private float oneRoundDuration;

        private bool readyToShowNative;

        protected override void OnAwake()
        {
            float delay = 0f;
            ImgAnchorPos = new Vector2[loadingImgs.Length];
            for (int i = 0; i < loadingImgs.Length; i++)
            {
                ImgAnchorPos[i] = loadingImgs[i].rectTransform.anchoredPosition;
                // Adds 0, enterDelay, 2·enterDelay and so on, one term per image. With 3 images
                // and enterDelay 0.5 this gives 1.5; the next step adds 2·1 + 2, for a total of
                // 5.5.
                oneRoundDuration += delay;
                delay += enterDelay;
            }
            oneRoundDuration += enterDuration * 2 + stayDuration;
            // Every image enters from and leaves to the same x, at the first image's y. Reading
            // ImgAnchorPos[0] needs at least one image in loadingImgs.
            startPos = new Vector2(startPosX, ImgAnchorPos[0].y);
            endPos = new Vector2(endPosX, ImgAnchorPos[0].y);

            windowShowPos = canvasTrans.anchoredPosition;
            windowStartPos = new Vector2(offsetPos, canvasTrans.anchoredPosition.y);
            windowEndPos = new Vector2(-offsetPos, canvasTrans.anchoredPosition.y);
        }
        protected override void BeforeEnterWindow()
        {
            // Cleared on each entry so the leave step only undoes a native ad shown during this
            // visit.
            readyToShowNative = false;
            base.BeforeEnterWindow();
            if (SDKManager.IsNativeAble())
            {
                SDKManager.HideBanner();
                logo.gameObject.SetActive(false);
                logoNative.gameObject.SetActive(true);
                readyToShowNative = true;
            }
            else
            {
                logo.gameObject.SetActive(true);
                logoNative.gameObject.SetActive(false);
            }
        }
        protected override void AfterEnterWindow()
        {
            base.AfterEnterWindow();
            if (readyToShowNative)
            {
                // Treats the rect's size and position as units of a 1080 by 1920 layout and turns
                // them into pixels. A width of 540 on a 720-pixel-wide screen gives 540/1080·720 =
                // 360, floored.
                SDKManager.PlayNative(
                    Mathf.FloorToInt(nativeImg.rectTransform.sizeDelta.x / 1080 * Screen.width),
                    Mathf.FloorToInt(nativeImg.rectTransform.sizeDelta.y / 1920 * Screen.height),
                    Mathf.FloorToInt(nativeImg.rectTransform.anchoredPosition.x / 1080 * Screen.width),
                    Mathf.FloorToInt(nativeImg.rectTransform.anchoredPosition.y / 1920 * Screen.height)
                    );
            }
        }
        protected override void BeforeLeaveWindow()
        {
            base.BeforeLeaveWindow();
            if (readyToShowNative)
            {
                // Only undone when this entry hid the banner and showed the native ad.
                SDKManager.HideNative();
                SDKManager.ShowBanner();
            }
        }
        protected override IEnumerator EnterAnimation()
        {
            canvasTrans.anchoredPosition = windowStartPos;
            Tweener tweener = canvasTrans.DOAnchorPos(windowShowPos, windowEnterDuration).SetEase(windowEnterType);
            yield return tweener.WaitForCompletion();
        }

        protected override IEnumerator ExitAnimation()
        {
            canvasTrans.anchoredPosition = windowShowPos;
            Tweener tweener = canvasTrans.DOAnchorPos(windowEndPos, windowEnterDuration).SetEase(windowLeaveType);
            yield return tweener.WaitForCompletion();
        }
        protected override void ResetState()
        {
            canvasTrans.anchoredPosition = windowShowPos;
        }

        protected override void InitialzeData()
        {
            // A live sequence is restarted from the start, delay included, instead of being built
            // again with more tweens.
            if (sequence != null && sequence.IsActive())
            {
                sequence.Restart(true);
            }
            else
            {
                for (int i = 0; i < loadingImgs.Length; i++)
                {
                    // All images are placed at startPos before the tweens are built, so each entry
                    // tween starts from there.
                    loadingImgs[i].rectTransform.anchoredPosition = startPos;
                }
                float delay = enterDelay;
                sequence = DOTween.Sequence();
                // The first image enters at time 0 and the others at enterDelay, 2·enterDelay, and
                // so on.
                sequence.Append(loadingImgs[0].rectTransform.DOAnchorPos(ImgAnchorPos[0], enterDuration).SetEase(enterEaseType));
                for (int i = 1; i < loadingImgs.Length; i++)
                {
                    sequence.Insert(delay, loadingImgs[i].rectTransform.DOAnchorPos(ImgAnchorPos[i], enterDuration).SetEase(enterEaseType));
                    delay += enterDelay;
                }
                delay = 0;
                // The exit phase starts when the last image has arrived. With 3 images, enterDelay
                // 0.5 and enterDuration 1, that is 0.5·2 + 1 = 2.0, so exits start at 2.0, 2.5 and
                // 3.0 and end at 4.0.
                float firstDelay = enterDelay * (loadingImgs.Length - 1) + enterDuration;
                for (int i = 0; i < loadingImgs.Length; i++)
                {
                    sequence.Insert(firstDelay + delay, loadingImgs[i].rectTransform.DOAnchorPos(endPos, enterDuration).SetEase(leaveEaseType));
                    delay += enterDelay;
                }
                // -1 loops forever. The default loop type restarts, so on each round the images
                // jump back to their start values.
                sequence.SetLoops(-1);
            }
        }
    }
}
