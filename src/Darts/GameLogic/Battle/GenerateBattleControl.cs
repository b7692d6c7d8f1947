/*
 * Battle-scene component that holds the inspector references a battle needs: the darts, three
 * cameras, the score text, the UI panels, the result animator and the guide overlay. StartBattle
 * reads the current mode from the GameFrame singleton, adds the matching BattleBase subclass to
 * this same GameObject, enables the Animator and returns the new battle. Awake has to run first
 * because it caches and disables the Animator. OnPause forwards to whichever battle StartBattle
 * created. ShowGuide and HideGuide start and stop the looping hint tweens.
 */
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.GameLogic.UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RALTADEX.Darts.GameLogic.Battle
{
    public class GenerateBattleControl : MonoBehaviour
    {
        /// <summary>
        /// Dart related components
        /// </summary>
        public TrailRenderer trailRenderer;
        public DartTarget dartTarget;
        public Transform dartsParentTrans;

        /// <summary>
        /// Camera associated with the battle
        /// </summary>
        public Camera cameraPerspec;
        public Camera cameraOrtho;
        public Camera cameraUIScore;

        /// <summary>
        /// Score-hitting text and its animation member variables
        /// </summary>
        public Text scoreText;
        public float scoreTextOffsetY;
        public float scoreTextMoveDuration;
        public float fadeAlpha;
        public float scoreTextFadeDuration;
        public Ease scoreTextMoveType;


        public Transform camPerspecParent;

        /// <summary>
        /// Score UI panel
        /// </summary>
        public CommonBattleUI commonBattleUI;
        public CricketBattleUI cricketBattleUI;


        public Animator resultAnimator;
        /// <summary>
        /// 3D score UI canvas
        /// </summary>
        public Canvas scoreCanvas;

        public Camera resultCamera;

        /// <summary>
        /// Pause button
        /// </summary>
        public GameObject pauseBtnGo;

        /// <summary>
        ///  Highlight
        /// </summary>
        public HighlightControl highlightControl;

        /// <summary>
        /// Guide section  
        /// </summary>
        public GameObject guideGo;
        public Image finger;
        public float fingerDuration;
        public Text guideText;
        public Ease fingerType;
        /// <summary>
        /// First shoot 
        /// </summary>
        public Image redDot;

        [HideInInspector]
        public Animator anim;

        /// <summary>
        /// Set only by StartBattle, and OnPause dereferences it, so pausing is only valid after a
        /// battle has started.
        /// </summary>
        private BattleBase battleBase;

        private Tweener textTweener;
        private Sequence fingerSeq;
        private Vector2 fingerInitPos;

        /// <summary>
        /// Keeps the Animator off until StartBattle runs, and records the finger's resting position
        /// so that each ShowGuide begins from there rather than from wherever a killed loop left
        /// it.
        /// </summary>
        private void Awake()
        {
            anim = GetComponent<Animator>();
            anim.enabled = false;
            fingerInitPos = finger.rectTransform.anchoredPosition;
        }

        /// <summary>
        /// Each call adds a new component instead of reusing an existing one, and battleBase refers
        /// to the most recently added battle.
        /// </summary>
        public BattleBase StartBattle()
        {
            switch (MonoSingleton<GameFrame>.Instance.GetGameMode())
            {
                case GameFrame.EGameMode.Practice:
                    battleBase = gameObject.AddComponent<BattlePractice>();
                    break;
                case GameFrame.EGameMode.Battle_301:
                    battleBase = gameObject.AddComponent<Battle301>();
                    break;
                case GameFrame.EGameMode.Battle_501:
                    battleBase = gameObject.AddComponent<Battle501>();
                    break;
                case GameFrame.EGameMode.AroundTheClock:
                    battleBase = gameObject.AddComponent<BattleAroundTheClock>();
                    break;
                case GameFrame.EGameMode.CountUp:
                    battleBase = gameObject.AddComponent<BattleCountUp>();
                    break;
                case GameFrame.EGameMode.Criket:
                    battleBase = gameObject.AddComponent<BattleCricket>();
                    break;
                // Any mode not listed above falls back to practice.
                default:
                    battleBase = gameObject.AddComponent<BattlePractice>();
                    break;
            }
            anim.enabled = true;
            return battleBase;
        }

        public void OnPause()
        {
            battleBase.PauseGame();
        }

        public void ShowGuide()
        {
            guideGo.SetActive(true);
            // Restores full alpha before fading, because DOFade tweens from the current alpha and
            // a loop killed by HideGuide may have left the text partly faded.
            guideText.color = new Color(guideText.color.r, guideText.color.g, guideText.color.b, 1f);
            // Loops forever (-1), fading between alpha 1 and 0.3 and back over 1 second each way,
            // until HideGuide kills it.
            textTweener = guideText.DOFade(.3f, 1f).SetLoops(-1, LoopType.Yoyo);

            finger.rectTransform.anchoredPosition = fingerInitPos;
            fingerSeq = DOTween.Sequence();

            // Each pass moves the finger up 600 units relative to its start over fingerDuration,
            // then idles 1 second; Restart puts it back at the start position before the next
            // pass.
            fingerSeq.Append(finger.rectTransform.DOAnchorPosY(600f, fingerDuration).SetRelative().SetDelay(1f));
            fingerSeq.AppendInterval(1f);
            fingerSeq.SetLoops(-1, LoopType.Restart);
        }

        public void HideGuide()
        {
            // The null checks and the activeInHierarchy check let HideGuide be called before any
            // ShowGuide, or twice in a row, without error.
            if (textTweener != null)
            {
                textTweener.Kill();
                textTweener = null;
            }
            if (fingerSeq != null)
            {
                fingerSeq.Kill();
                fingerSeq = null;
            }
            if (guideGo.activeInHierarchy)
            {
                guideGo.SetActive(false);
            }
        }


    }
}
