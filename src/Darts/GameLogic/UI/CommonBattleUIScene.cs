/*
 * Battle overlay window whose Pause handler opens the pause window over it.
 */
using RALTADEX.Common.UI;
using UnityEngine;
using UnityEngine.UI;
namespace RALTADEX.Darts.GameLogic.UI {
    public class CommonBattleUIScene : UIWindow {
        public void Pause() {
            UIManager.Instance.ShowUIWindow(UIManager.EUISceneEnum.PauseUIScene, true);
        }
    }
}
