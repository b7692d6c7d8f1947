// The example host standing in for Unity's player: what each scene and prefab that the code loads
// holds. Each builder makes the root objects with the components the scripts look for, lets the
// engine fill the empty references with blank objects, then sets only what the code needs beyond
// them (window modes, the cricket lock slots, animator states, the poses of the board and cameras).
using System;
using RALTADEX.Common.Audio;
using RALTADEX.Common.UI;
using RALTADEX.Darts.Common;
using RALTADEX.Darts.GameLogic;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.GameLogic.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Mode = RALTADEX.Common.UI.UIWindow.EWindowMode;

namespace Example
{
    public static class Scenes
    {
        public static void RegisterGame()
        {
            Engine.RegisterScene(Host.FirstScene, Start);
            Window<MainUIScene>(Mode.FullCover);
            Window<LevelChooseUIScene>(Mode.FullCover);
            Window<DifficultyChooseUIScene>(Mode.FullCover);
            Window<LoadingUIScene>(Mode.FullCover);
            Window<CommonBattleUIScene>(Mode.FullCover);
            Window<ResultUIScene>(Mode.FullCover, result =>
            {
                // Each of the four result panels holds its own reward text.
                GameObject[] panels = { result.playerWinPanel, result.playerLosePanel, result.playerWinPanelNative, result.playerLosePanelNative };
                for (int i = 0; i < panels.Length; i++) result.coinText[i].transform.SetParent(panels[i].transform);
            });
            Window<PauseUIScene>(Mode.Popup);
            Window<CommentUIScene>(Mode.Popup);
            Window<CoinShopUIScene>(Mode.Popup);
            Window<OptionUIScene>(Mode.FullCover, option =>
            {
                // The scene's persistent listeners of the two switches.
                option.musicToggle.onValueChanged.AddListener(option.OnMusicToggle);
                option.sfxToggle.onValueChanged.AddListener(option.OnSFXToggle);
                // A rule's title and text sit in the description panel.
                option.descTitleTxt.transform.SetParent(option.descriptionPanel.transform);
                option.descriptionTxt.transform.SetParent(option.descriptionPanel.transform);
            });
            Window<ShopUIScene>(Mode.FullCover, shop =>
            {
                // The list item is a template: only its copies show.
                shop.scrollItem.highlightImg.gameObject.SetActive(false);
                shop.scrollItem.useImg.gameObject.SetActive(false);
                shop.scrollItem.gameObject.SetActive(false);
                // The gold price is the gold buy button's label.
                shop.goldBtnText.transform.SetParent(shop.buyButtonGold.transform);
            });
            Engine.RegisterScene(GameConstDefine.BATTLE_SCENE_PATH, Battle);
            Engine.RegisterScene(GameConstDefine.GAME_SHOW_MAIN_SCENE_PATH, ShowMain);
            Engine.RegisterScene(GameConstDefine.SHOP_SHOW_SCENE_PATH, ShopShow);
            foreach (string dart in new[] { "PlayerDart", "NpcDart", "PlayerDart_low", "NpcDart_low" })
            {
                Engine.RegisterPrefab("Prefab/" + dart, () => DartPrefab(dart));
            }
        }

        static T Child<T>(Transform parent, string name) where T : Component
        {
            return Empty(parent, name).gameObject.AddComponent<T>();
        }

        static Transform Empty(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
            return go.transform;
        }

        static RuntimeAnimatorController Controller(params (string state, float length)[] states)
        {
            RuntimeAnimatorController c = new RuntimeAnimatorController();
            foreach (var s in states) c.AddState(s.state, s.length);
            return c;
        }

        static void Start()
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            Camera uiCam = cam.AddComponent<Camera>();
            uiCam.orthographic = true;

            GameObject frameGo = new GameObject("GameFrame");
            AudioManager audio = frameGo.AddComponent<AudioManager>();
            GameFrame frame = frameGo.AddComponent<GameFrame>();
            frame.audioManager = audio;
            frame.gameConfiguration = Resources.Load<GameConfiguration>("GameConfiguration");

            GameObject ui = new GameObject("UIManager");
            ui.AddComponent<UIManager>().uiCam = uiCam;
            GameObject sm = new GameObject("SceneManager");
            sm.AddComponent<RALTADEX.Common.SceneManagement.SceneManager>();
            GameObject events = new GameObject("EventSystem");
            events.AddComponent<EventSystem>();
            foreach (GameObject root in new[] { cam, frameGo, ui, sm, events }) Engine.FillPlaceholders(root);
        }

        static void Window<T>(Mode mode, Action<T> setup = null) where T : UIWindow
        {
            Engine.RegisterScene(GameConstDefine.UISCENE_PATN + typeof(T).Name, () =>
            {
                GameObject root = new GameObject(typeof(T).Name);
                T window = root.AddComponent<T>();
                window.windowMode = mode;
                Engine.FillPlaceholders(root);
                if (setup != null) setup(window);
            });
        }

        /// <summary>
        /// The board stands at the origin across the z axis, facing the player who throws toward +z;
        /// the perspective camera opens above and behind the player and ends at the player's eye.
        /// </summary>
        static void PoseBoard(DartTarget board)
        {
            board.transform.position = Vector3.zero;
            board.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            board.camInitTrans.position = new Vector3(0f, 0.5f, -4f);
            board.camInitTrans.rotation = Quaternion.LookRotation(-board.camInitTrans.position);
            board.camPerspecEndTrans.position = new Vector3(0f, 0f, -3f);
            board.camPerspecEndTrans.rotation = Quaternion.identity;
        }

        static void Pose(Camera cam, Vector3 position, bool orthographic)
        {
            cam.transform.position = position;
            cam.transform.rotation = Quaternion.identity;
            cam.orthographic = orthographic;
        }

        static void Battle()
        {
            GameObject root = new GameObject("BattleScene");
            Animator opening = root.AddComponent<Animator>();
            opening.runtimeAnimatorController = Controller(("Opening", 3f));
            GenerateBattleControl gbc = root.AddComponent<GenerateBattleControl>();
            gbc.anim = opening;
            Engine.FillPlaceholders(root);

            PoseBoard(gbc.dartTarget);
            Pose(gbc.cameraOrtho, new Vector3(0f, 0f, -3f), true);
            gbc.cameraOrtho.orthographicSize = 0.5f;
            Pose(gbc.cameraPerspec, new Vector3(0f, 0f, -3f), false);
            Pose(gbc.cameraUIScore, new Vector3(0f, 0f, -3f), false);
            Pose(gbc.resultCamera, new Vector3(0f, 0f, -3f), false);

            RuntimeAnimatorController result = Controller(("InitState", 1f), ("CameraWalking", 2f));
            result.AddTransition("InitState", "CameraWalking", "play");
            gbc.resultAnimator.runtimeAnimatorController = result;

            // The inspector's values of the score popup and the swipe guide.
            gbc.scoreTextOffsetY = 100f;
            gbc.scoreTextMoveDuration = 1f;
            gbc.scoreTextFadeDuration = 1f;
            gbc.fadeAlpha = 0f;
            gbc.fingerDuration = 1f;
            gbc.guideText.transform.SetParent(gbc.guideGo.transform);
            gbc.finger.transform.SetParent(gbc.guideGo.transform);
            gbc.guideGo.SetActive(false);
            // The round banner's number shows and hides with its canvas group.
            gbc.commonBattleUI.roundAnimTxt.transform.SetParent(gbc.commonBattleUI.roundTxtCanvas.transform);
            // The round number sits in the round panel, which practice hides.
            gbc.commonBattleUI.roundTxt.transform.SetParent(gbc.commonBattleUI.roundNumGo.transform);

            CricketBattleUI cricket = gbc.cricketBattleUI;
            for (int i = 14; i <= 20; i++)
            {
                Engine.FillPlaceholders(Child<CricketLockControl>(cricket.playerLockParent, "Player_" + i).gameObject);
                Engine.FillPlaceholders(Child<CricketLockControl>(cricket.npcLockParent, "Npc_" + i).gameObject);
            }
        }

        static void ShowMain()
        {
            GameObject root = new GameObject("ShowMainScene");
            root.AddComponent<Animator>().runtimeAnimatorController = Controller(("Show1", 4f), ("Show2", 5f));
            root.AddComponent<ShowMainSceneControl>();
            Engine.FillPlaceholders(root);
        }

        static void ShopShow()
        {
            GameObject root = new GameObject("ShopShowScene");
            ShopShowSceneControl show = root.AddComponent<ShopShowSceneControl>();
            Engine.FillPlaceholders(root);
            Child<MeshRenderer>(show.dartGo.transform, "Mesh");
            show.showCamera.orthographic = false;
        }

        static GameObject DartPrefab(string name)
        {
            GameObject go = new GameObject(name);
            Dart dart = go.AddComponent<Dart>();
            dart.centerTrans = Empty(go.transform, "Center");
            Child<MeshRenderer>(go.transform, "Mesh");
            Engine.FillPlaceholders(go);
            return go;
        }

        /// <summary>The trajectory rig: a board and, in front of it, the rig's dart with ShootTest.</summary>
        public static void ShootTestRig()
        {
            GameObject boardGo = new GameObject("DartTarget");
            DartTarget board = boardGo.AddComponent<DartTarget>();
            Engine.FillPlaceholders(boardGo);
            PoseBoard(board);

            // ShootTest aims wantHeight (1) above and horizonOffset (0.1) to the right of where its
            // dart starts, so the dart starts that far below and to the left of the bull.
            GameObject dartGo = new GameObject("ShootTestDart");
            dartGo.transform.position = new Vector3(-0.1f, -1f, -2.1f);
            ShootTest rig = dartGo.AddComponent<ShootTest>();
            rig.dartTarget = board;
            rig.shootTrans = Empty(dartGo.transform, "ShootTrans");
            Child<MeshRenderer>(dartGo.transform, "Mesh");
            Engine.FillPlaceholders(dartGo);

            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            Pose(cam.AddComponent<Camera>(), new Vector3(0f, 0f, -3f), false);
        }
    }
}
