using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RALTADEX.Common;
using RALTADEX.Common.Audio;
using RALTADEX.Common.UI;
using RALTADEX.Common.SceneManagement;
using RALTADEX.Darts.Common;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Battle.Player;

namespace RALTADEX.Darts.GameLogic.Core
{
    /// <summary>
    /// The game's frame on the first scene: it holds the settings and the player's profile, loads
    /// the menu background and the shop's show scene, opens the main menu, and loads, restarts and
    /// leaves battles.
    /// </summary>
    public class GameFrame : MonoSingleton<GameFrame>
    {
        public enum EGameMode
        {
            Practice,
            Battle_301,
            Battle_501,
            AroundTheClock,
            CountUp,
            Criket,
        }

        const float MESSAGE_DURATION = 2f;

        public GameConfiguration gameConfiguration;
        public AudioManager audioManager;
        public bool lowScene;
        public Text messageText;

        public PlayerProfile playerProfile;

        public BattleBase CurrentBattle { get; private set; }
        public ShopShowSceneControl ShopShowControl { get; private set; }

        /// <summary>
        /// Indexed by multiplier (1, 2, 3): the numbers a dart can hit with it, in ascending order.
        /// The bull (25) is a single and a double, never a treble.
        /// </summary>
        public Dictionary<int, List<int>> DartAllScores { get; private set; }

        private EGameMode gameMode;
        private BattleBase.EDifficulty difficulty;
        private ShowMainSceneControl showMainSceneControl;
        private GenerateBattleControl battleControl;
        private float messageTimer;

        /// <summary>
        /// The profile reads the settings through Instance, so it is made here, after Instance is
        /// set. SDKManager's object is made now so native callbacks find it from the start.
        /// </summary>
        protected override void OnAwake()
        {
            playerProfile = new PlayerProfile();
            SDKManager.GetInstance();

            DartAllScores = new Dictionary<int, List<int>>();
            for (int times = 1; times <= 3; times++)
            {
                List<int> scores = new List<int>();
                for (int i = 1; i <= 20; i++)
                {
                    scores.Add(i);
                }
                if (times < 3)
                {
                    scores.Add(25);
                }
                DartAllScores.Add(times, scores);
            }

            messageText.gameObject.SetActive(false);
        }

        void Start()
        {
            SceneManager.Instance.onSceneLoaded += OnSceneLoaded;
            SceneManager.Instance.LoadSceneAsync(GameConstDefine.GAME_SHOW_MAIN_SCENE_PATH, null);
            SceneManager.Instance.LoadSceneAsync(GameConstDefine.SHOP_SHOW_SCENE_PATH, null);
        }

        void Update()
        {
            if (messageTimer > 0f)
            {
                messageTimer -= Time.deltaTime;
                if (messageTimer <= 0f)
                {
                    messageText.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The main menu opens once both show scenes are in: the menu background plays and the
        /// shop's dart stays hidden until the shop shows it.
        /// </summary>
        private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
        {
            ShowMainSceneControl showMain = SceneManager.ConvertScene<ShowMainSceneControl>(scene);
            ShopShowSceneControl shopShow = SceneManager.ConvertScene<ShopShowSceneControl>(scene);
            GenerateBattleControl gbc = SceneManager.ConvertScene<GenerateBattleControl>(scene);
            if (showMain != null)
            {
                showMainSceneControl = showMain;
                showMainSceneControl.Show();
            }
            if (shopShow != null)
            {
                ShopShowControl = shopShow;
                ShopShowControl.Hide();
            }
            if (gbc != null)
            {
                battleControl = gbc;
            }
            if ((showMain != null || shopShow != null) && showMainSceneControl != null && ShopShowControl != null)
            {
                UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.MainUIScene);
            }
        }

        public void SetGameMode(EGameMode mode)
        {
            gameMode = mode;
        }

        public EGameMode GetGameMode()
        {
            return gameMode;
        }

        public void SetDifficulty(BattleBase.EDifficulty difficulty)
        {
            this.difficulty = difficulty;
        }

        public BattleBase.EDifficulty GetCurDifficulty()
        {
            return difficulty;
        }

        public float EvaluateHeight(float ratio)
        {
            return gameConfiguration.heightCurve.Evaluate(ratio);
        }

        public float EvaluateHeightOffset(float ratio)
        {
            return gameConfiguration.heightOffsetCurve.Evaluate(ratio);
        }

        /// <summary>
        /// The size of the sideways offset for a swipe's horizontal speed; the dart adds the sign.
        /// </summary>
        public float GetHorizonOffset(float swipeSpeedX)
        {
            float speedX = Mathf.Clamp(Mathf.Abs(swipeSpeedX), gameConfiguration.swipeSpeedXMin, gameConfiguration.swipeSpeedXMax);
            float ratio = (speedX - gameConfiguration.swipeSpeedXMin) / (gameConfiguration.swipeSpeedXMax - gameConfiguration.swipeSpeedXMin);
            return gameConfiguration.horizonOffsetCurve.Evaluate(ratio);
        }

        public void LoadBattle()
        {
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.LoadingUIScene);
            showMainSceneControl.Hide();
            SceneManager.Instance.LoadSceneAsync(GameConstDefine.BATTLE_SCENE_PATH, null);
            StartCoroutine(StartBattleWhenLoaded());
        }

        /// <summary>
        /// The battle starts once its scene is in and the loading window is on top; the loading
        /// window then hides but stays in UIManager's stack. A second tap before then starts no
        /// second battle.
        /// </summary>
        private IEnumerator StartBattleWhenLoaded()
        {
            while (battleControl == null || UIManager.Instance.CurFullWindow == null
                || UIManager.Instance.CurFullWindow != UIManager.Instance.GetWindow(UIManager.EUISceneEnum.LoadingUIScene))
            {
                yield return null;
            }
            if (CurrentBattle != null)
            {
                yield break;
            }
            CurrentBattle = battleControl.StartBattle();
            UIManager.Instance.HideCurrentFullCoverWindow();
        }

        public void RetryBattle()
        {
            CurrentBattle.RetryBattle();
        }

        /// <summary>
        /// The caller opens the main menu afterwards.
        /// </summary>
        public void ExitBattle()
        {
            CurrentBattle.QuitBattle();
            CurrentBattle.LeavelBattle();
            SceneManager.Instance.UnloadScene(GameConstDefine.BATTLE_SCENE_PATH);
            CurrentBattle = null;
            battleControl = null;
            showMainSceneControl.Show();
        }

        /// <summary>
        /// Shows the notice for a moment; a new one replaces it and restarts the time.
        /// </summary>
        public void ShowMessage(string message)
        {
            UnityLog.Log(message);
            messageText.text = message;
            messageText.gameObject.SetActive(true);
            messageTimer = MESSAGE_DURATION;
        }

        public void HideRedDot()
        {
            if (battleControl != null)
            {
                battleControl.redDot.gameObject.SetActive(false);
            }
        }
    }
}
