/*
 * Base for a window shown by UIManager: subclasses override the empty data, hook and animation
 * methods, and the private coroutines call them in a fixed order around the interactable flag.
 * windowMode tells the manager whether to stack the window as a full-cover screen or treat it as a
 * popup, and sceneName is the key the manager finds it by.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RALTADEX.Common;

namespace RALTADEX.Common.UI
{
    public class UIWindow :Interactable
    {
        public enum EWindowMode
        {
            Popup,
            FullCover,
        }

        public EWindowMode windowMode;
        [HideInInspector]
        public string sceneName;

        protected override  void OnAwake()
        {

        }


        /// <summary>
        /// Activates before StartCoroutine, since Unity cannot start a coroutine on an inactive
        /// GameObject.
        /// </summary>
        public void Initialize()
        {
            InitialzeData();
            ShowUIWindow(true);
            StartCoroutine(EnterWindow());

        }

        public void ShowUIWindow(bool visible)
        {
            gameObject.SetActive(visible);
        }

        public void ExitUIWindow()
        {
            // An inactive window cannot run the exit coroutine, so it skips the hooks and
            // animation and only hides and resets.
            if (gameObject.activeSelf)
            {
                StartCoroutine(ExitWindow());
            }
            else
            {
                OnWindowExit();
            }
        }

        public void RevertUIWindow()
        {
            ShowUIWindow(true);
            StartCoroutine(RevertWindow());
        }

        public void CloseWindow()
        {
            UIManager.Instance.CloseUIWindow(this);
        }

        protected virtual void InitialzeData()
        {

        }

        protected virtual void BeforeLeaveWindow()
        {

        }

        protected virtual void AfterLeaveWindow()
        {

        }

        protected virtual void BeforeEnterWindow()
        {

        }

        protected virtual void AfterEnterWindow()
        {

        }

        protected virtual IEnumerator EnterAnimation()
        {
            yield return null;
        }

        protected virtual IEnumerator ExitAnimation()
        {
            yield return null;
        }

        protected virtual IEnumerator RevertAnimation()
        {
            yield return null;

        }

        protected virtual void ResetState()
        {

        }

        private IEnumerator EnterWindow()
        {
            BeforeEnterWindow();

            yield return EnterAnimation();
            interactable = true;

            AfterEnterWindow();
        }

        private IEnumerator ExitWindow()
        {
            BeforeLeaveWindow();
            // Input goes off before the exit animation and comes back only at the end of
            // EnterWindow or RevertWindow.
            interactable = false;


            yield return ExitAnimation();
            AfterLeaveWindow();
            OnWindowExit();
        }

        private IEnumerator RevertWindow()
        {
            BeforeEnterWindow();

            ShowUIWindow(true);
            yield return RevertAnimation();
            interactable = true;

            AfterEnterWindow();
        }

        private void OnWindowExit()
        {
            ShowUIWindow(false);
            ResetState();
        }
    }
}
