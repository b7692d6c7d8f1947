/*
 * Holds the game's fixed values in one static class: scene asset paths, layer and animator-state
 * names, in-app-purchase identifiers, camera timings and distances, dartboard geometry, dart
 * flight settings and swipe-to-shoot thresholds. The class has no behaviour of its own. The board
 * numbering array is indexed by the zone lookup in GameUtil, and the other values are read by
 * other code as plain constants.
 */
using RALTADEX.Darts.Utility;
using UnityEngine;

namespace RALTADEX.Darts.Common
{
    public static class GameConstDefine
    {
        //----------------------Scene Constants--------------------------//
        /// <summary>
        /// UI scene directory
        /// </summary>
        public const string UISCENE_PATN = "_Scenes/UIScene/";

        /// <summary>
        /// Main 3D battle scene
        /// </summary>
        public const string BATTLE_SCENE_PATH = "_Scenes/BattleScene/BattleScene_new";


        /// <summary>
        /// Show main scene
        /// </summary>
        public const string GAME_SHOW_MAIN_SCENE_PATH = "_Scenes/ShowMainScene";

        /// <summary>
        /// Shop Show Scene
        /// </summary>
        public const string SHOP_SHOW_SCENE_PATH = "_Scenes/ShopShowScene";

        /// <summary>
        /// Layer's name
        /// </summary>
        public const string DART_LAYER_NAME = "Dart";
        /// <summary>
        /// Score's layer anme
        /// </summary>
        public const string DART_UISCORE_LAYER_NAME = "UIScore";


        /// <summary>
        /// Result of camera constants
        /// </summary>
        public const string RESULT_ANIMATOR_FINAL_TAG = "final";
        /// <summary>
        /// Camera walking
        /// </summary>
        public const string RESULT_ANIMATOR_CAMERA_WALKING = "CameraWalking";
        /// <summary>
        /// Init State
        /// </summary>
        public const string RESULT_ANIMATOR_INIT_STATE = "InitState";

        //--------------------IAP Constants-------------------// 

        /// <summary>
        /// Remove Ads
        /// </summary>
        public const string REMOVE_ADS = "removeads";

        /// <summary>
        /// Because these identifiers are const, their text is copied into each compiled caller, so
        /// a changed value only takes effect in callers that are rebuilt.
        /// </summary>
        public const string buyItemString = "darts.king.master.shooting.free.099";
        public const string removeAdItemString = "darts.king.master.removeads.free.099";

        public const string buyCoin199 = "darts.king.master.shooting.free.199";
        public const string buyCoin499 = "darts.king.master.shooting.free.499";
        public const string buyCoin999 = "darts.king.master.shooting.free.999";
        public const string buyCoin1999 = "darts.king.master.shooting.free.1999";
        public const string buyCoin4999 = "darts.king.master.shooting.free.4999";
        public const string buyCoin9999 = "darts.king.master.shooting.free.9999";


        //----------------------------------------------------//

        /// <summary>
        /// Constants
        /// </summary>
        public const float CAMERA_ENTER_DURATION = 3.0f;
        public const float CAMERA_ZOOMIN_DURATION = 1.0f;
        public const int COUNTUP_ROUND_NUM = 8;
        // Camera distance to the target board
        public const float FAR_CAMERA_DISTANCE = 3.0f;
        public const float NEAR_CAMERA_DISTANCE = 1.423f;
        // Dart targetrelative
        public const float INNER_CIRCLE_RADIUS = 0.00635f;
        public const float OUTTER_CIRCLE_RADIUS = 0.0159f;
        public const float BOTTOM_ZONE_HEIGHT = 0.0798f;
        public const float DOUBLE_TRIPPLE_ZONE_HEIGHT = 0.008f;
        public const float TOP_ZONE_HEIGHT = 0.0552f;
        public const float DARTS_TARGET_RADIUS = 0.227f;
        public const float DARTS_TARGET_MISS_RADIUS = 0.03f;

        public const float DARTS_TARGET_DIST_THRESHOLD = 0.0001f;

        public const float DARTS_SCALE_MULTIPLIER = 1f;

        public const float DART_SHOOT_DURATION = 1f;
        public const float DART_SHOOT_HORIZON_SPEED = 5f;
        public const float DART_SHOOT_TRANS_TO_TARGET_DISTANCE = 3.0f;
        /// <summary>
        /// Board numbers in clockwise order from the top segment, as on a standard dartboard.
        /// GameUtil.GetDartTargetZone turns a clamped 0–180 degree angle into an index here. On the
        /// right side, 20 degrees gives floor((20 + 9) / 18) = 1, which is number 1. On the left
        /// side it also gives 1, which is mirrored to 20 − 1 = 19, which is number 5.
        /// GetTargetScoreZoneIndex does the reverse lookup and returns -1 for a number that is not
        /// in the array.
        /// </summary>
        public static int[] DARTS_TARGET = new int[] { 20, 1, 18, 4, 13, 6, 10, 15, 2, 17, 3, 19, 7, 16, 8, 11, 14, 9, 12, 5 };
        public static Vector3 DART_END_ROTATION = new Vector3(15.0f, 0f, 0f);

        // Dart gravity
        public const float DARTS_GRAVITY = -10f;
        // Distance from dart to camera when player was in control
        public const float DART_TO_CAMERA_DISTANCE = 0.9f;

        /// <summary>
        /// shooting logics
        /// </summary>
        public const float SHOOT_FIXED_DELTA_TIME = 0.001f;

        public const float TOUCH_DELTA_Y_THRESHOLD = 20f;

        public const float MIN_ACCUMULATE_TIME_TO_SHOOT = 0.25f;

        /// <summary>
        /// The swipe speed limits bound a range, so SWIPE_Y_SPEED_MIN has to stay below
        /// SWIPE_Y_SPEED_MAX for any swipe to fall inside it.
        /// </summary>
        public const float SWIPE_Y_DISTANCE_TO_SHOOT = 60f;
        public const float TOUCH_ALLOW_STAY_DURATION = 0.2f;
        public const float SWIPE_Y_SPEED_MIN = 10f;
        public const float SWIPE_Y_SPEED_MAX = 6000f;
    }
}
