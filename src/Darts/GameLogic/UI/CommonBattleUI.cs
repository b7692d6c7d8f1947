/*
 * Manages the battle score overlay. It slides the player and NPC score panels and the pause button
 * in from off-screen, forwards score updates to the matching PlayerScoreControl, and plays the
 * round-number banner. Awake records each element's resting position and the banner size. Start
 * parks the panels offset units off-screen and hides the object, and Activate replays the slide-in
 * from there. The banner runs as a chain of DOTween completion callbacks that finishes in
 * HideRoundAnim, which also resets it before every run.
 */
using UnityEngine;
using UnityEngine.UI;
using RALTADEX.Darts.GameLogic.Battle;
using DG.Tweening;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class CommonBattleUI : MonoBehaviour
    {
        public PlayerScoreControl playerScoreControl;
        public PlayerScoreControl npcScoreControl;
        public RectTransform pauseBtnTrans;

        public float offset = 500f;
        public float enterDuration = 1f;
        public Ease enterType;

        /// <summary>
        /// For New Round Animation
        /// </summary>
        public GameObject roundNumGo;
        public Image roundBg;
        public float roundAnimOffset = 500f;
        public float roundAnimEnterDuration = 0.5f;
        public float roundBgDuration = 0.3f;
        public float roundAnimShowDuration = 1f;
        public CanvasGroup roundTxtCanvas;
        public Text roundAnimTxt;
        public Text roundTxt;
        public Ease roundEnterType;
        public Ease roundLeaveType;

        private Vector2 roundAnimInitPos;
        private Vector2 roundBgInitSize;


        // These two are correcpondingy to the text sections of the score boards
        private RectTransform playerScorePanel;
        private RectTransform npcScorePanel;

        private Vector2 playerScoreStartPos;
        private Vector2 npcScoreStartPos;
        private Vector2 pauseBtnStartPos;


        void Awake()
        {
            // The casts require the score controls and the banner to sit on UI objects with
            // RectTransforms; the positions captured here are the targets that every entry tween
            // returns to.
            playerScorePanel = (RectTransform)playerScoreControl.transform;
            npcScorePanel = (RectTransform)npcScoreControl.transform;
            playerScoreStartPos = playerScorePanel.anchoredPosition;
            npcScoreStartPos = npcScorePanel.anchoredPosition;
            pauseBtnStartPos = pauseBtnTrans.anchoredPosition;

            roundAnimInitPos = ((RectTransform)roundTxtCanvas.transform).anchoredPosition;
            roundBgInitSize = roundBg.rectTransform.sizeDelta;

        }

        void Start()
        {
            // Panels start offset units beyond the left and right edges and the pause button
            // offset units up, matching where Activate starts its tweens.
            playerScorePanel.anchoredPosition = new Vector2(-offset, playerScoreStartPos.y);
            npcScorePanel.anchoredPosition = new Vector2(offset, npcScoreStartPos.y);
            pauseBtnTrans.anchoredPosition = new Vector2(pauseBtnStartPos.x, offset);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Activate battle
        /// </summary>
        public void Activate(bool both = true)
        {
            // Each element is snapped back off-screen before tweening, so every activation replays
            // the full slide-in; with offset 500, the player panel moves from x = -500 to its
            // recorded x over enterDuration.
            playerScorePanel.anchoredPosition = new Vector2(-offset, playerScoreStartPos.y);
            playerScorePanel.DOAnchorPos(playerScoreStartPos, enterDuration).SetEase(enterType);
            pauseBtnTrans.anchoredPosition = new Vector2(pauseBtnStartPos.x, offset);
            pauseBtnTrans.DOAnchorPos(pauseBtnStartPos, enterDuration).SetEase(enterType);
            playerScoreControl.gameObject.SetActive(true);
            // Passing both = false shows only the player's panel and hides the NPC panel.
            if (both)
            {
                npcScorePanel.anchoredPosition = new Vector2(offset, npcScoreStartPos.y);
                npcScorePanel.DOAnchorPos(npcScoreStartPos, enterDuration).SetEase(enterType);
                npcScoreControl.gameObject.SetActive(true);
            }
            else
            {
                npcScoreControl.gameObject.SetActive(false);
            }
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Any value other than EPlayer.Player is routed to the NPC panel; the same holds for
        /// SetText and NewRoundScore.
        /// </summary>
        public void SetScore(EPlayer player, int index, int score, int finalScore)
        {
            if (player == EPlayer.Player)
            {
                playerScoreControl.SetScore(index, score, finalScore);
            }
            else
            {
                npcScoreControl.SetScore(index, score, finalScore);
            }
        }

        public void SetText(EPlayer player, int index, int score, string text)
        {
            if (player == EPlayer.Player)
            {
                playerScoreControl.SetFinalScoreString(index, score, text);
            }
            else
            {
                npcScoreControl.SetFinalScoreString(index, score, text);
            }
        }

        public void NewRoundScore(EPlayer player, int finalScore)
        {
            if (player == EPlayer.Player)
            {
                playerScoreControl.NewRoundScore(finalScore);
            }
            else
            {
                npcScoreControl.NewRoundScore(finalScore);
            }
        }

        public void NewRoundAnim(int round)
        {
            // Resetting first puts the banner into its hidden start state, with the background at
            // height 0, the text transparent and shifted roundAnimOffset to the left, so the entry
            // tweens start from the same values each time.
            HideRoundAnim();
            roundAnimTxt.text = round.ToString();
            roundTxt.text = round.ToString();
            roundBg.gameObject.SetActive(true);
            roundTxtCanvas.gameObject.SetActive(true);

            // The background grows back to its recorded size while the text fades in and slides to
            // its resting position. Once the slide completes, everything holds for
            // roundAnimShowDuration, then the text slides right and fades as the background
            // collapses. With an offset of 500, the text travels from x − 500 to x and then on to
            // x + 500.
            roundBg.rectTransform.DOSizeDelta(roundBgInitSize, roundBgDuration);
            roundTxtCanvas.DOFade(1f, roundAnimEnterDuration);
            ((RectTransform)roundTxtCanvas.transform).DOAnchorPos(roundAnimInitPos, roundAnimEnterDuration)
                .SetEase(roundEnterType).OnComplete(() =>
                {
                    ((RectTransform)roundTxtCanvas.transform).DOAnchorPos(roundAnimInitPos + Vector2.right * roundAnimOffset, roundAnimEnterDuration).SetDelay(roundAnimShowDuration)
                        .SetEase(roundLeaveType);
                    roundTxtCanvas.DOFade(0f, roundAnimEnterDuration).SetDelay(roundAnimShowDuration);
                    roundBg.rectTransform.DOSizeDelta(new Vector2(roundBgInitSize.x, 0f), roundBgDuration).SetDelay(roundAnimShowDuration)
                        .OnComplete(() =>
                        {
                            // Runs after the background collapse, leaving the banner deactivated
                            // and parked on the left for the next round.
                            HideRoundAnim();
                        });
                });
        }

        public void HideRoundAnim()
        {
            roundBg.rectTransform.sizeDelta = new Vector2(roundBg.rectTransform.sizeDelta.x, 0f);
            roundBg.gameObject.SetActive(false);
            roundTxtCanvas.alpha = 0f;
            ((RectTransform)(roundTxtCanvas.transform)).anchoredPosition = roundAnimInitPos - Vector2.right * roundAnimOffset;
            roundTxtCanvas.gameObject.SetActive(false);
        }
    }

}
