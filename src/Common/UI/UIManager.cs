/*
 * Loads each UI window from its own additive scene, moves the window under this manager, unloads
 * the scene and then shows the window. Scene paths come from a table built in OnAwake that maps
 * each EUISceneEnum member to "_Scenes/UIScene/" plus the member name, and a window's sceneName is
 * later matched against those paths to find it again. Full-cover windows sit on a stack whose top
 * is the current screen, while popups stay off the stack and only toggle the top window's
 * interactable flag. ShowUIWindow is the usual entry point: when the window is not loaded yet it
 * starts a load, and the load callback calls ShowUIWindow again to finish the show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALTADEX.Common;

namespace RALTADEX.Common.UI
{
    public class UIManager : MonoSingleton<UIManager>
    {
        /// <summary>
        /// Every member except None gets a table entry in OnAwake, so every ContainsKey check
        /// rejects None and SceneNameToEnum can use it to mean an unknown name.
        /// </summary>
        public enum EUISceneEnum
        {
            None,
            CommonBattleUIScene,
            DifficultyChooseUIScene,
            LevelChooseUIScene,
            MainUIScene,
            OptionUIScene,
            PauseUIScene,
            ResultUIScene,
            LoadingUIScene,
            ShopUIScene,
            CommentUIScene,
            CoinShopUIScene,
        }

        /// <summary>
        /// OnAwake falls back to Camera.main only when nothing was assigned in the Inspector.
        /// </summary>
        public Camera uiCam;


        private Dictionary<EUISceneEnum, string> uiSceneDict = new Dictionary<EUISceneEnum, string>();
        /// <summary>
        /// Windows are added here and never removed in this class, so each scene's window is loaded
        /// once and reused by later shows.
        /// </summary>
        private List<UIWindow> loadedUIWindows = new List<UIWindow>();
        /// <summary>
        /// Paths whose load has started but whose window is not registered yet;
        /// AlreadyLoadedUIScene counts them, so a second request during the load is refused.
        /// </summary>
        private List<string> loadingUIScenes = new List<string>();
        /// <summary>
        /// Full-cover windows in show order, with the one on screen on top; popups are never
        /// pushed.
        /// </summary>
        private Stack<UIWindow> fullCoverWindows = new Stack<UIWindow>();

        private Transform thisTrans;
        public Transform ManagerTransform { get { return thisTrans; } }

        /// <summary>
        /// CurFullWindow and LastFullWindow change together when a full-cover window becomes the
        /// top; NextFullWindow is set just before the current top exits, so it already names the
        /// incoming window while that exit runs.
        /// </summary>
        public UIWindow CurFullWindow { get; private set; }
        public UIWindow LastFullWindow { get; private set; }
        public UIWindow NextFullWindow { get; private set; }


        /// <summary>
        /// Raised from OnUISceneLoaded after a new window is registered and ShowUIWindow has been
        /// called for it; not raised when the scene held no window.
        /// </summary>
        public event Action<UIWindow> onUIWindowLoaded;

        protected override void OnAwake()
        {
            thisTrans = transform;

            if (uiCam == null)
            {
                uiCam = Camera.main;
            }

            // Each path is the folder plus the member name, so a new member needs a scene file of
            // that name in that folder and its own Add line here.
            uiSceneDict.Add(EUISceneEnum.CommonBattleUIScene, "_Scenes/UIScene/" + EUISceneEnum.CommonBattleUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.DifficultyChooseUIScene, "_Scenes/UIScene/" + EUISceneEnum.DifficultyChooseUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.LevelChooseUIScene, "_Scenes/UIScene/" + EUISceneEnum.LevelChooseUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.MainUIScene, "_Scenes/UIScene/" + EUISceneEnum.MainUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.OptionUIScene, "_Scenes/UIScene/" + EUISceneEnum.OptionUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.PauseUIScene, "_Scenes/UIScene/" + EUISceneEnum.PauseUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.ResultUIScene, "_Scenes/UIScene/" + EUISceneEnum.ResultUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.LoadingUIScene, "_Scenes/UIScene/" + EUISceneEnum.LoadingUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.ShopUIScene, "_Scenes/UIScene/" + EUISceneEnum.ShopUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.CommentUIScene, "_Scenes/UIScene/" + EUISceneEnum.CommentUIScene.ToString());
            uiSceneDict.Add(EUISceneEnum.CoinShopUIScene, "_Scenes/UIScene/" + EUISceneEnum.CoinShopUIScene.ToString());
        }

        void Start()
        {
        }

        void OnDestroy()
        {
        }


        /// <summary>
        /// Logs an error and returns for a member missing from the table or a scene already loaded
        /// or loading; otherwise the string overload does the load.
        /// </summary>
        public void LoadUIScene(EUISceneEnum sceneEnum)
        {
            if (uiSceneDict.ContainsKey(sceneEnum))
            {
                if (AlreadyLoadedUIScene(uiSceneDict[sceneEnum]))
                {
                    UnityLog.LogError(uiSceneDict[sceneEnum] + "is loaded already.");
                }
                else
                {
                    LoadUIScene(uiSceneDict[sceneEnum]);
                }
            }
            else
            {
                UnityLog.LogError(sceneEnum + "is not defined.");
            }
        }

        public void LoadUIScene(string sceneName)
        {
            if (AlreadyLoadedUIScene(sceneName))
            {
                UnityLog.LogError(sceneName + "is loaded already.");
            }
            else
            {
                // Marked before LoadScene so another request in the same frame is refused;
                // WaitUISceneLoaded clears the mark.
                loadingUIScenes.Add(sceneName);
                SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
                StartCoroutine(WaitUISceneLoaded(sceneName));
            }
        }

        /// <summary>
        /// LoadScene finishes on a later frame; the window is registered and shown then.
        /// </summary>
        private IEnumerator WaitUISceneLoaded(string sceneName)
        {
            // GetSceneByName needs the bare name: "_Scenes/UIScene/MainUIScene" gives
            // "MainUIScene"; with no '/', LastIndexOf gives -1 and the whole string is kept.
            string shortedName = sceneName.Substring(sceneName.LastIndexOf('/') + 1);
            while (!SceneManager.GetSceneByName(shortedName).isLoaded)
            {
                yield return null;
            }
            loadingUIScenes.Remove(sceneName);
            OnUISceneLoaded(SceneManager.GetSceneByName(shortedName));
        }

        /// <summary>
        /// Must be run with StartCoroutine or yielded; for a missing or already loaded scene it
        /// logs and ends at once.
        /// </summary>
        public IEnumerator LoadUISceneAsync(EUISceneEnum sceneEnum,Action<float> progressCallBack)
        {
            if (uiSceneDict.ContainsKey(sceneEnum))
            {
                if (AlreadyLoadedUIScene(uiSceneDict[sceneEnum]))
                {
                    UnityLog.LogError(uiSceneDict[sceneEnum] + "is loaded already.");
                    yield break;
                }
                else
                {
                    yield return LoadUISceneAsync(uiSceneDict[sceneEnum], progressCallBack);
                }
            }
            else
            {
                UnityLog.LogError(sceneEnum + "is not defined.");
                yield break;
            }
        }

        public IEnumerator LoadUISceneAsync(string sceneName, Action<float> progressCallBack)
        {
            if (AlreadyLoadedUIScene(sceneName))
            {
                UnityLog.LogError(sceneName + "is loaded already.");
                yield break;
            }

            loadingUIScenes.Add(sceneName);
            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            while (!op.isDone)
            {
                if (progressCallBack != null)
                {
                    // progressCallBack may be null, as ShowUIWindow passes it.
                    progressCallBack(op.progress);
                }
                yield return null;
            }
            string shortedName = sceneName.Substring(sceneName.LastIndexOf('/') + 1);
            Scene loadScene = SceneManager.GetSceneByName(shortedName);
            while (!loadScene.isLoaded)
            {
                Debug.Log(sceneName + "Scene is not loaded");

                yield return null;
            }
            loadingUIScenes.Remove(sceneName);
            OnUISceneLoaded(loadScene);
        }

        /// <summary>
        /// asyncLoad picks LoadUISceneAsync or LoadScene for an unloaded window; either path ends
        /// in OnUISceneLoaded calling this method again with the window registered.
        /// </summary>
        public void ShowUIWindow(EUISceneEnum sceneEnum, bool asyncLoad = true)
        {
            if (uiSceneDict.ContainsKey(sceneEnum))
            {
                UIWindow uiWin = GetUIWindow(sceneEnum);
                if (uiWin != null)
                {
                    if (uiWin.windowMode == UIWindow.EWindowMode.Popup)
                    {
                        UIWindow topFullWin = fullCoverWindows.Count > 0 ? fullCoverWindows.Peek() : null;
                        if (topFullWin != null)
                        {
                            // A popup only locks input on the full-cover window under it until
                            // CloseUIWindow gives it back.
                            topFullWin.interactable = false;
                        }
                        uiWin.Initialize();
                    }
                    else if (uiWin.windowMode == UIWindow.EWindowMode.FullCover)
                    {
                        // A full-cover window already on the stack is moved to the top; if it is
                        // already the top, nothing happens.
                        if (fullCoverWindows.Contains(uiWin))
                        {
                            if (uiWin != fullCoverWindows.Peek())
                            {
                                // Pulls the window out of the stack while keeping the others in
                                // order. With A, B, C (C on top) and A shown: C and B go to
                                // tmpStack, A is popped, B and C go back, C exits, and A is
                                // pushed, giving B, C, A.
                                Stack<UIWindow> tmpStack = new Stack<UIWindow>();

                                while (fullCoverWindows.Peek() != uiWin)
                                {
                                    UIWindow tmpWin = fullCoverWindows.Pop();
                                    tmpStack.Push(tmpWin);
                                }
                                fullCoverWindows.Pop();
                                while (tmpStack.Count > 0)
                                {
                                    fullCoverWindows.Push(tmpStack.Pop());
                                }

                                NextFullWindow = uiWin;
                                UIWindow currentFullWin = fullCoverWindows.Peek();
                                currentFullWin.ExitUIWindow();

                                LastFullWindow = CurFullWindow;
                                CurFullWindow = uiWin;
                                uiWin.Initialize();
                                fullCoverWindows.Push(uiWin);
                            }
                        }
                        else
                        {
                            if (fullCoverWindows.Count > 0)
                            {
                                NextFullWindow = uiWin;
                                UIWindow currentFullWin = fullCoverWindows.Peek();
                                currentFullWin.ExitUIWindow();
                            }

                            LastFullWindow = CurFullWindow;
                            CurFullWindow = uiWin;
                            uiWin.Initialize();
                            fullCoverWindows.Push(uiWin);
                        }
                    }
                }
                else
                {
                    // A repeat call before the load finishes is refused by AlreadyLoadedUIScene
                    // with a logged error.
                    if (asyncLoad)
                    {
                        StartCoroutine(LoadUISceneAsync(sceneEnum,null));

                    }
                    else
                    {
                        LoadUIScene(sceneEnum);
                    }
                }
            }
            else
            {
                Debug.LogError(sceneEnum.ToString() + "is not add to the dictionary.");
            }
        }

        /// <summary>
        /// A popup exits and the top full-cover window gets input back. A full-cover window closes
        /// only when it is the top; the one below becomes current and is reverted. Closing the last
        /// one empties the stack and leaves CurFullWindow and LastFullWindow as they were.
        /// </summary>
        public void CloseUIWindow(EUISceneEnum sceneEnum)
        {
            if (uiSceneDict.ContainsKey(sceneEnum))
            {
                UIWindow uiWin = GetUIWindow(sceneEnum);
                if (uiWin == null)
                {
                    return;
                }


                if (uiWin.windowMode == UIWindow.EWindowMode.Popup)
                {
                    uiWin.ExitUIWindow();
                    if (fullCoverWindows.Count > 0)
                    {
                        UIWindow topFullWin = fullCoverWindows.Peek();
                        topFullWin.interactable = true;
                    }
                }
                else if (uiWin.windowMode == UIWindow.EWindowMode.FullCover)
                {
                    if (fullCoverWindows.Count > 0 && fullCoverWindows.Peek() == uiWin)
                    {
                        fullCoverWindows.Pop();

                        UIWindow lastFullWin = null;
                        if (fullCoverWindows.Count > 0)
                        {
                            lastFullWin = fullCoverWindows.Peek();
                            NextFullWindow = lastFullWin;
                        }

                        uiWin.ExitUIWindow();
                        if (lastFullWin != null)
                        {
                            LastFullWindow = CurFullWindow;
                            CurFullWindow = lastFullWin;
                            lastFullWin.RevertUIWindow();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A sceneName that matches no table entry gives None, and the call is then ignored.
        /// </summary>
        public void CloseUIWindow(UIWindow uiWindow)
        {
            EUISceneEnum sceneEnum = SceneNameToEnum(uiWindow.sceneName);
            if (sceneEnum != EUISceneEnum.None)
            {
                CloseUIWindow(sceneEnum);
            }
        }

        public void CloseCurrentFullCoverWindow()
        {
            // Stack.Peek throws InvalidOperationException on an empty stack, so a full-cover
            // window must be showing; HideCurrentFullCoverWindow has the same requirement.
            UIWindow currFullWin = fullCoverWindows.Peek();
            CloseUIWindow(currFullWin);
        }

        /// <summary>
        /// Only deactivates the top window: it stays on the stack, no exit hooks run and
        /// CurFullWindow is unchanged.
        /// </summary>
        public void HideCurrentFullCoverWindow()
        {
            UIWindow currFullWin = fullCoverWindows.Peek();
            currFullWin.ShowUIWindow(false);
        }

        /// <summary>
        /// Compares enums through SceneNameToEnum, where GetUIWindow compares path strings; both
        /// return the first match or null.
        /// </summary>
        public UIWindow GetWindow(EUISceneEnum sceneEnum)
        {
            if (sceneEnum != EUISceneEnum.None)
            {
                foreach (UIWindow uiWin in loadedUIWindows)
                {
                    if (SceneNameToEnum(uiWin.sceneName) == sceneEnum)
                    {
                        return uiWin;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Takes the first root holding a UIWindow and stores the scene path without "Assets/" and
        /// ".unity", so "Assets/_Scenes/UIScene/MainUIScene.unity" becomes
        /// "_Scenes/UIScene/MainUIScene", matching the table.
        /// </summary>
        private void OnUISceneLoaded(Scene scene)
        {
            EUISceneEnum sceneEnum = EUISceneEnum.None;
            UIWindow uiWin = null;
            foreach (GameObject go in scene.GetRootGameObjects())
            {
                uiWin = go.GetComponentInChildren<UIWindow>();
                if (uiWin != null)
                {
                    uiWin.transform.SetParent(ManagerTransform);
                    uiWin.transform.localPosition = Vector3.zero;
                    uiWin.transform.localScale = Vector3.one;
                    uiWin.sceneName = scene.path.Replace("Assets/", string.Empty).Replace(".unity", string.Empty);

                    uiWin.gameObject.SetActive(false);
                    loadedUIWindows.Add(uiWin);
                    sceneEnum = SceneNameToEnum(uiWin.sceneName);
                    // One window a scene: roots after it would overwrite uiWin with null.
                    break;
                }
            }
            // Reparenting under the manager moved the window out of this scene, so unloading drops
            // the scene's other objects and keeps the window; the scene is unloaded even when no
            // window was found.
            SceneManager.UnloadScene(scene);
            if (sceneEnum != EUISceneEnum.None)
            {
                ShowUIWindow(sceneEnum,true);
                if (onUIWindowLoaded != null)
                {
                    onUIWindowLoaded(uiWin);
                }
            }
            else
            {
                Debug.LogError("Scene is not assign UIWindow component!");
            }
        }

        /// <summary>
        /// Matches the SceneManager.sceneLoaded signature. Unlike OnUISceneLoaded it keeps the
        /// scene, takes every root holding a window, and destroys the other roots when any window
        /// was found.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
        {
            List<GameObject> otherGoInScene = new List<GameObject>();
            bool containUIWindow = false;
            foreach (GameObject go in scene.GetRootGameObjects())
            {
                UIWindow uiWin = go.GetComponentInChildren<UIWindow>();
                if (uiWin != null)
                {
                    containUIWindow = true;
                    uiWin.transform.SetParent(ManagerTransform);
                    uiWin.transform.localPosition = Vector3.zero;
                    uiWin.transform.localScale = Vector3.one;
                    uiWin.sceneName = scene.path.Replace("Assets/", string.Empty).Replace(".unity", string.Empty);

                    uiWin.gameObject.SetActive(false);
                    if (uiWin.windowMode == UIWindow.EWindowMode.Popup)
                    {
                        uiWin.Initialize();
                    }
                    else if (uiWin.windowMode == UIWindow.EWindowMode.FullCover)
                    {
                        // A full-cover window replaces the current top instead of stacking on it;
                        // Peek needs a non-empty stack, and CurFullWindow and LastFullWindow are
                        // not updated here.
                        UIWindow lastFullWin = fullCoverWindows.Peek();
                        lastFullWin.ExitUIWindow();
                        fullCoverWindows.Pop();
                        uiWin.Initialize();
                        fullCoverWindows.Push(uiWin);
                    }
                    loadedUIWindows.Add(uiWin);

                }
                else
                {
                    otherGoInScene.Add(go);
                }
            }
            if (containUIWindow)
            {
                foreach (GameObject go in scene.GetRootGameObjects())
                {
                    if (otherGoInScene.Contains(go))
                    {
                        Destroy(go);
                    }
                }
            }

        }

        /// <summary>
        /// Returns true once OnUISceneLoaded has registered the window, and while a load of it is
        /// still running.
        /// </summary>
        private bool AlreadyLoadedUIScene(string sceneName)
        {
            if (loadingUIScenes.Contains(sceneName))
            {
                return true;
            }
            foreach (UIWindow uiWin in loadedUIWindows)
            {
                if (uiWin.sceneName == sceneName)
                {
                    return true;
                }
            }

            return false;
        }

        private UIWindow GetUIWindow(EUISceneEnum sceneEnum)
        {
            if (uiSceneDict.ContainsKey(sceneEnum))
            {
                foreach (UIWindow uiWin in loadedUIWindows)
                {
                    if (uiWin.sceneName == uiSceneDict[sceneEnum])
                    {
                        return uiWin;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search of the table values; an unmatched name returns None.
        /// </summary>
        public EUISceneEnum SceneNameToEnum(string sceneName)
        {
            foreach (var item in uiSceneDict)
            {
                if (item.Value == sceneName)
                {
                    return item.Key;

                }
            }

            return EUISceneEnum.None;
        }

    }
}
