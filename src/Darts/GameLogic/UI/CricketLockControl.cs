/*
 * Lock-sign widget of three images. Raising the lock sign reveals the missing images with a
 * staggered fill and zoom animation. A test mode can replay a chosen transition and later rebuild
 * the real state from Locked.
 */
using DG.Tweening;
using static RALTADEX.Darts.GameLogic.Battle.BattleCricket;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class CricketLockControl : MonoBehaviour
    {
        public Image[] lockSignImgs = new Image[3];
        public float fillDuration = 0.3f;
        public float enterDelay = 0.05f;
        public float zoomScale = 1.5f;
        public Ease scaleEaseType;

        [HideInInspector]
        public ELockSign initLockSign, endLockSign;

        private ELockSign restoreLockSign;
        private ELockSign curLockSign;
        private Sequence animSeq;
        private bool isTesting;
        public void ResetState() {
            for (int i = 0; i < 3; i++) {
                lockSignImgs[i].gameObject.SetActive(false);
            }
            // Sets the tracked sign to Locked with every image hidden, so the next SetLockSign
            // counts from there.
            curLockSign = ELockSign.Locked;
        }

        public void SetLockSign(ELockSign lockSign) {
            animSeq = DOTween.Sequence();
            float delay = 0f;
            // The difference between the enum values is how many images to reveal. Going from
            // value 1 to 3 animates images 1 and 2, with start delays 0 and enterDelay. A lower or
            // equal sign reveals nothing new but is still stored.
            int addCount = (int)lockSign - (int)curLockSign;
            if (addCount > 0) {
                for (int i = (int)curLockSign; i < (int)curLockSign + addCount; i++) {
                    lockSignImgs[i].fillAmount = 0;
                    lockSignImgs[i].gameObject.SetActive(true);
                    animSeq.Insert(delay, lockSignImgs[i].DOFillAmount(1f, fillDuration));
                    animSeq.Insert(delay,
                        lockSignImgs[i].rectTransform.DOScale(zoomScale, fillDuration).From().SetRelative(true).SetEase(scaleEaseType));
                    delay += enterDelay;
                }
            }
            curLockSign = lockSign;
        }

        public void TestLockSignAnimation() {
            if (!isTesting) {
                isTesting = true;
                restoreLockSign = curLockSign;
            }
            curLockSign = initLockSign;
            SetLockSign(endLockSign);
        }

        public void RestoreLockSign() {
            if (isTesting) {
                isTesting = false;
                curLockSign = ELockSign.Locked;
                SetLockSign(restoreLockSign);
            }
        }
    }
}
