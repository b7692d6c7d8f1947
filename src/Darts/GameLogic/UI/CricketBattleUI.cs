/*
 * Cricket score overlay: slides a score panel and the pause button into view and shows, for both
 * the player and the NPC, a lock-sign widget per scoring zone plus a running score. Awake records
 * the on-screen positions and parks the panel off screen; Start moves the pause button away and
 * hides the object. Activate shows the object, fills the two widget arrays on first use, resets
 * them and tweens both elements back to their recorded positions. SetCharacterLockSign then
 * updates one widget and that side's score text.
 */
using DG.Tweening;
using RALTADEX.Common;
using static RALTADEX.Darts.GameLogic.Battle.BattleCricket;
using RALTADEX.Darts.GameLogic.Battle.Player;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class CricketBattleUI : MonoBehaviour
    {
        public RectTransform scorePanel;
        public float enterDuration = 0.5f;
        public float offset = -500f;
        public float buttonOffset = 500f;
        public Ease enterEase;
        public RectTransform pauseBtnTrans;

        public Transform playerLockParent, npcLockParent;
        public Text playerScoreTxt, npcScoreTxt;

        private Vector2 scoreShowPos, scoreHidePos;
        private Vector2 pauseBtnStartPos;
        private CricketLockControl[] playerLockControl;
        private CricketLockControl[] npcLockControl;
        
        private void Awake()
        {
            // Both positions start as the panel's editor position. Only the hidden one has its y
            // replaced by offset, so the panel slides vertically.
            scoreShowPos = scoreHidePos = scorePanel.anchoredPosition;
            scoreHidePos.y = offset;
            pauseBtnStartPos = pauseBtnTrans.anchoredPosition;
            scorePanel.anchoredPosition = scoreHidePos;
        }

        private void Start()
        {
            pauseBtnTrans.anchoredPosition = new Vector2(pauseBtnStartPos.x, buttonOffset);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Looks up children named Player_14 to Player_20 and Npc_14 to Npc_20 into slots 0 to 6. A
        /// missing child or component only logs an error and leaves that slot null.
        /// </summary>
        private void Initialize() {
            int start_index = 14;
            int count = 7;
            playerLockControl = new CricketLockControl[count];
            npcLockControl = new CricketLockControl[count];
            for (int i = 0; i < count; i++) {
                Transform trans = playerLockParent.Find("Player_" + (i + start_index));
                if (trans != null) {
                    playerLockControl[i] = trans.GetComponent<CricketLockControl>();
                    if (playerLockControl[i] == null) {
                        UnityLog.LogError("Player lock index: " + (i + start_index) + " missing component CricketLockControl");
                    }
                } else {
                    UnityLog.LogError("Player lock control missing index: " + (i + start_index));
                }

                trans = npcLockParent.Find("Npc_" + (i + start_index));
                if (trans != null) {
                    npcLockControl[i] = trans.GetComponent<CricketLockControl>();
                    if (npcLockControl[i] == null) {
                        UnityLog.LogError("Npc lock index: " + (i + start_index) + " missing component CricketLockControl");
                    }
                } else {
                    UnityLog.LogError("Npc lock control missing index: " + (i + start_index));
                }
            }
        }

        public void Activate()
        {
            gameObject.SetActive(true);
            // Initialize runs only while an array is still null, so later activations reuse the
            // first lookup.
            if (playerLockControl == null || npcLockControl == null) {
                Initialize();
            }
            ResetAllLockSign();

            scorePanel.DOAnchorPos(scoreShowPos, enterDuration).SetEase(enterEase);
            pauseBtnTrans.DOAnchorPos(pauseBtnStartPos, enterDuration).SetEase(enterEase);

        }

        public void SetCharacterLockSign(CharacterBase character, ECricketScore scoreZone, ELockSign lockSign, int score) {
            // Bullseye goes to slot 0. Any other zone uses its enum value minus 14, so a value of
            // 17 lands in slot 3, the child whose name ends in _17.
            int index = scoreZone == ECricketScore.Score_Bullseye ? 0 : (int)scoreZone - 14;
            if (character.Character == EPlayer.Player) {
                playerLockControl[index].SetLockSign(lockSign);
                playerScoreTxt.text = score.ToString();
            } else {
                npcLockControl[index].SetLockSign(lockSign);
                npcScoreTxt.text = score.ToString();
            }
        }

        /// <summary>
        /// Needs the arrays filled by Activate first. Clears every widget and sets both scores to
        /// "0".
        /// </summary>
        public void ResetAllLockSign() {
            foreach (var lockControl in playerLockControl) {
                lockControl.ResetState();
            }
            foreach (var lockControl in npcLockControl) {
                lockControl.ResetState();
            }
            playerScoreTxt.text = "0";
            npcScoreTxt.text = "0";
        }
    }
}
