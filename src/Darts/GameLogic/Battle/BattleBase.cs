/*
 * Base Unity component for a darts battle that turns touch gestures into dart throws and runs the
 * camera cinematics around them. Awake copies scene references from the required
 * GenerateBattleControl, and Start hooks up touch callbacks and the shoot-result signal, waits for
 * the opening animation, then calls StartBattle. A touch start takes a dart from playerDartList
 * and a touch hold moves it with the finger while timing an upward swipe. A touch end either
 * shoots the dart into playerUsedDartList or puts it back in the pool. The flags start, canShoot
 * and ready gate these handlers. Subclasses fill the virtual hooks and call EndCurrentRound or
 * PlayResultCinematic, which run coroutines that move the cameras.
 */
using UnityEngine;
using System.Collections;
using RALTADEX.Common;
using RALTADEX.Common.Input;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RALTADEX.Common.UI;
using RALTADEX.Common.Audio;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.GameLogic.UI;
using UnityEngine.SceneManagement;
using RALTADEX.Common.Signal;
using RALTADEX.Darts.Common;
using RALTADEX.Darts.GameLogic.Battle.Player;
using System.Collections.Generic;

namespace RALTADEX.Darts.GameLogic.Battle
{
    /// <summary>
    /// Awake reads every camera, UI and tween setting from this component through GetComponent, so
    /// it must sit on the same GameObject.
    /// </summary>
    [RequireComponent(typeof(GenerateBattleControl))]
    public abstract class BattleBase : MonoBehaviour
    {
        public enum EDifficulty
        {
            Easy,
            Normal,
            Hard
        }

        /// <summary>
        /// Signature of onLeaveBattleHandler, which LeavelBattle raises after OnLeaveBattle.
        /// </summary>
        public delegate void OnLeaveBattleCallback();

        protected DartTarget dartTarget;
        protected Transform dartsParentTrans;
        protected Camera cameraPerspec;
        protected Camera cameraOrtho;
        protected Camera cameraUIScore;
        protected Text scoreText;
        /// <summary>
        /// Score popup tween settings copied from gbc in Awake and used by OnDartShootTarget.
        /// </summary>
        protected float scoreTextOffsetY;
        protected float scoreTextMoveDuration;
        protected float fadeAlpha;
        protected float scoreTextFadeDuration;
        protected Ease scoreTextMoveType;
        /// <summary>
        /// Running score popup tween; OnDartShootTarget kills it before starting a new one, and its
        /// OnComplete sets it back to null.
        /// </summary>
        protected Sequence scoreTextSeq;
        /// <summary>
        /// Pivot for the perspective camera during the round cinematic: the camera is parented here
        /// at a negative local z, so rotating the pivot orbits the camera around the focus point.
        /// </summary>
        protected Transform camPerspecParent;
        protected Animator resultAnimator;
        protected Canvas scoreCanvas;
        protected Camera resultCamera;
        protected GameObject pauseBtnGo;

        /// <summary>
        /// Set true in AfterStartAnimation; the touch handlers ignore input while it is false.
        /// </summary>
        protected bool start;
        //Control whether player can shoot or not
        protected bool canShoot;
        /// <summary>
        /// True from a touch start that picked up a dart until the touch end or PauseGame, and it
        /// means currentDart is in the player's hand.
        /// </summary>
        protected bool ready;

        protected CharacterBase player;

        /// <summary>
        /// Dart in hand or the last dart thrown; both cinematics read its position to choose where
        /// to focus.
        /// </summary>
        protected Dart currentDart;

        //Dart World Position. When Touch Move, resolve screen touch position to world coordinate.
        protected Vector3 dartWorldPos;
        /// <summary>
        /// Touch screen point whose z is set to DART_TO_CAMERA_DISTANCE, so ScreenToWorldPoint on
        /// the orthographic camera places the dart at a fixed depth.
        /// </summary>
        protected Vector3 dartScPos;
        /// <summary>
        /// Seconds of qualifying upward swipe, compared in OnTouchEnd with
        /// MIN_ACCUMULATE_TIME_TO_SHOOT.
        /// </summary>
        protected float verticalAccumulateTime;
        /// <summary>
        /// Screen position where the upward swipe began; ResetAccumulation sets the Y to
        /// Screen.height, which makes the measured swipe distance zero or less for any on-screen
        /// touch.
        /// </summary>
        protected float startAccumulatePosY;
        protected float startAccumulatePosX;

        /// <summary>
        /// Darts ready to throw; OnTouchStart takes index 0, and darts that are put back are
        /// appended at the end.
        /// </summary>
        protected List<Dart> playerDartList = new List<Dart>();
        /// <summary>
        /// Darts already thrown, kept out of the pool until CollectPlayerDarts returns them.
        /// </summary>
        protected List<Dart> playerUsedDartList = new List<Dart>();

        private float shootTransToCamDist;
        private TrailRenderer trailRenderer;
        private Sequence enterSeq;
        /// <summary>
        /// Culling mask captured in Awake, before the round cinematic adds the dart layers;
        /// ResetCamPerspective restores it.
        /// </summary>
        private LayerMask camPerspecInitLayerMask;
        /// <summary>
        /// Hash of the result animator state that ends the win cinematic, computed once so
        /// PlayWinCinematic can compare it each frame.
        /// </summary>
        private int resultFinalNameHash;

        /// <summary>
        /// Vertical touch delta from the previous moved frame, used to tell if the swipe is
        /// speeding up or slowing down.
        /// </summary>
        protected float lastDeltaY;
        protected float lastDeltaX;
        protected bool startAccumulate;
        /// <summary>
        /// Total stationary time during one accumulation; moving does not reset it, only
        /// ResetAccumulation or a new touch does.
        /// </summary>
        protected float stayTime;

        /// <summary>
        /// Current dart tilt, the target tilt and the velocity that SmoothDampAngle carries from
        /// frame to frame.
        /// </summary>
        private float dartRotAngleZ;
        private float dartDestRotAngleZ;
        private float dartRotZVelocity;

        private Vector3 shootPos;
        private float swipeVerticalDist;

        private ShootParameters aimParam;

        protected int curRound;
        protected int totalRound;

        //Battle Touch UI
        protected TouchHandler touch;
        //Customized Parameters on Inspector
        protected GameConfiguration gameConfiguration;
        protected CommonBattleUI commonBattleUI;
        protected CricketBattleUI cricketBattleUI;
        protected HighlightControl highlightControl;

        //Describe which Player is on the stage
        public EPlayer CurPlayer { get; protected set; }

        public EDifficulty Difficulty { get; set; }

        //Describe how many dart does the player have
        public int InitDartNum { get; protected set; }

        public int CurDartLeft { get; protected set; }

        //Whether player win or not
        public bool PlayerWin { get; protected set; }

        /// <summary>
        /// Set true when the result cinematic starts and false again by ResetIntialState.
        /// </summary>
        protected bool isBattleOver;

        public bool Paused{ get; private set; }

        private GenerateBattleControl gbc;

        //Battle Events
        public event OnLeaveBattleCallback onLeaveBattleHandler;

        /// <summary>
        /// Fills the fields before Start uses them. The player is created before OnAwake because
        /// the default OnAwake loads darts from player.dartPrefab, and OnAwake runs last so
        /// overrides see every field set.
        /// </summary>
        private void Awake()
        {
            gameConfiguration = MonoSingleton<GameFrame>.Instance.gameConfiguration;
            gbc = GetComponent<GenerateBattleControl>();
            trailRenderer = gbc.trailRenderer;
            dartTarget = gbc.dartTarget;
            dartsParentTrans = gbc.dartsParentTrans;
            cameraPerspec = gbc.cameraPerspec;
            cameraOrtho = gbc.cameraOrtho;
            cameraUIScore = gbc.cameraUIScore;
            scoreText = gbc.scoreText;
            scoreTextOffsetY = gbc.scoreTextOffsetY;
            scoreTextMoveDuration = gbc.scoreTextMoveDuration;
            fadeAlpha = gbc.fadeAlpha;
            scoreTextFadeDuration = gbc.scoreTextFadeDuration;
            scoreTextMoveType = gbc.scoreTextMoveType;
            camPerspecParent = gbc.camPerspecParent;
            commonBattleUI = gbc.commonBattleUI;
            cricketBattleUI = gbc.cricketBattleUI;
            resultAnimator = gbc.resultAnimator;
            scoreCanvas = gbc.scoreCanvas;
            pauseBtnGo = gbc.pauseBtnGo;
            resultCamera = gbc.resultCamera;
            highlightControl = gbc.highlightControl;
            resultFinalNameHash = Animator.StringToHash(GameConstDefine.RESULT_ANIMATOR_CAMERA_WALKING);
            // Saved before any cinematic changes it, so it can be restored exactly later.
            camPerspecInitLayerMask = cameraPerspec.cullingMask;
            Difficulty = MonoSingleton<GameFrame>.Instance.GetCurDifficulty();
            CurPlayer = EPlayer.Player;
            start = false;
            canShoot = false;
            ready = false;
            // The trail is turned on only in debug builds while a swipe is being timed.
            trailRenderer.enabled = false;
            player = new CharacterBase(EPlayer.Player);
            OnAwake();
        }

        /// <summary>
        /// touch is assigned in the part of the Start coroutine that runs before its first yield,
        /// and Unity runs that before the first Update, so touch is not null here.
        /// </summary>
        private void Update()
        {
            touch.Update();
            OnUpdate();
        }

        /// <summary>
        /// Polls each frame until layer 0 of the opening animator is 98% through its current state;
        /// normalizedTime keeps rising on looping states, so the loop still ends.
        /// </summary>
        private IEnumerator OpeningCinematic()
        {
            while (gbc.anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.98f)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Waits one frame before AfterStartAnimation so that work set up by BeforeStartAnimation
        /// settles first.
        /// </summary>
        private IEnumerator StartGameAnimation()
        {
            yield return null;
            AfterStartAnimation();
        }

        /// <summary>
        /// The one-second wait lets the score popup show; the coroutine then switches from the
        /// orthographic and UI score cameras to the perspective camera for an orbit around the
        /// landing point.
        /// </summary>
        private IEnumerator PlayRoundEndCinematic()
        {
            yield return new WaitForSeconds(1f);
            scoreText.gameObject.SetActive(false);
            Sequence seq = DOTween.Sequence();
            cameraOrtho.enabled = false;
            cameraUIScore.enabled = false;
            cameraPerspec.enabled = true;

            // The dart is projected onto the board plane, and its distance from the board centre
            // picks the focus. With TargetRadius 0.2, a projection 0.15 away focuses on the dart
            // and one 0.25 away focuses on the board centre.
            Vector3 planePoint = dartTarget.ProjectOnTargetPlane(currentDart.DartTrans.position);
            float dist = (planePoint - dartTarget.DartTrans.position).magnitude;
            if (dist <= dartTarget.TargetRadius)
            {
                camPerspecParent.position = currentDart.DartTrans.position;
            }
            else
            {
                camPerspecParent.position = dartTarget.DartTrans.position;
            }

            // The camera is zeroed under the pivot so that only the pivot rotation and the local z
            // set below place it.
            cameraPerspec.transform.SetParent(camPerspecParent);
            cameraPerspec.transform.localPosition = Vector3.zero;
            cameraPerspec.transform.localRotation = Quaternion.identity;

            // Random signs pick the side and height from which the orbit starts.
            float horizonSign = Random.Range(0f, 1f) < 0.5f ? 1 : -1;
            float verticalSign = Random.Range(0f, 1f) < 0.5f ? 1 : -1;
            Vector2 horizonOffsetRange = gameConfiguration.horizonDistOffsetRange;
            float horizonOffset = Random.Range(horizonOffsetRange.x, horizonOffsetRange.y);
            Vector2 verticalOffsetRange = gameConfiguration.verticalDistOffsetRange;
            float verticalOffset = Random.Range(verticalOffsetRange.x, verticalOffsetRange.y);
            // The start direction points from the dart toward a point ahead of it, offset sideways
            // along the board's right and vertically along ShootUpDirection by the random amounts.
            Vector3 lookStartPos = currentDart.DartTrans.position + dartTarget.ShootForwardDirection
                + horizonOffset * dartTarget.DartTrans.right * horizonSign
                + dartTarget.ShootUpDirection * verticalOffset * verticalSign;

            horizonOffset = Random.Range(horizonOffsetRange.x, horizonOffsetRange.y);
            verticalOffset = Random.Range(verticalOffsetRange.x, verticalOffsetRange.y);
            horizonSign = Random.Range(0f, 1f) < 0.5f ? 1 : -1;
            // For a dart lower than the board centre, the end direction always takes the negative
            // vertical side; otherwise it keeps the sign drawn for the start.
            if (currentDart.DartTrans.position.y < dartTarget.DartTrans.position.y)
            {
                verticalSign = -1f;
            }
            Vector3 lookEndPos = currentDart.DartTrans.position + dartTarget.ShootForwardDirection
                + dartTarget.DartTrans.right * horizonOffset * horizonSign
                + dartTarget.ShootUpDirection * verticalOffset * verticalSign;

            // The start rotation is applied at once and only the end rotation is tweened.
            camPerspecParent.rotation = Quaternion.LookRotation(lookStartPos - currentDart.DartTrans.position);
            Quaternion endRotation = Quaternion.LookRotation(lookEndPos - currentDart.DartTrans.position);

            Vector2 startDistRange = gameConfiguration.camStartDistRange;
            Vector2 endDistRange = gameConfiguration.camEndDistRange;
            float startDist = Random.Range(startDistRange.x, startDistRange.y);
            float endDist = Random.Range(endDistRange.x, endDistRange.y);
            // The camera sits startDist behind the pivot along its local z and moves to endDist
            // during the tween, so the shot dollies while it orbits.
            cameraPerspec.transform.localPosition = new Vector3(0f, 0f, -startDist);
            // Adds the dart and dart score layers so the perspective camera draws them during the
            // cinematic.
            cameraPerspec.cullingMask |= 1 << LayerMask.NameToLayer(GameConstDefine.DART_LAYER_NAME) | 1 << LayerMask.NameToLayer(GameConstDefine.DART_UISCORE_LAYER_NAME);

            Ease rotateType = gameConfiguration.camRotateEaseType;
            float duration = gameConfiguration.camRotateDuration;
            seq.Append(camPerspecParent.DORotate(endRotation.eulerAngles, duration, RotateMode.Fast).SetEase(rotateType));
            // Inserted at time 0, so the dolly runs in parallel with the rotation over the same
            // duration.
            seq.Insert(0f, cameraPerspec.transform.DOLocalMoveZ(-endDist, duration, false));
            yield return seq.WaitForCompletion();

            // Cameras are put back before the subclass hook runs, so OnRoundCinematicOver sees the
            // in-play camera setup.
            ResetCamPerspective();
            OnRoundCinematicOver();
        }

        /// <summary>
        /// Undoes the round cinematic: restores the culling mask, moves the camera from the pivot
        /// back under this object at the board's end pose, and switches rendering back to the
        /// orthographic and UI score cameras.
        /// </summary>
        private void ResetCamPerspective()
        {
            cameraPerspec.cullingMask = camPerspecInitLayerMask;
            cameraPerspec.transform.SetParent(transform);
            cameraPerspec.transform.position = dartTarget.camPerspecEndTrans.position;
            cameraPerspec.transform.rotation = dartTarget.camPerspecEndTrans.rotation;
            cameraOrtho.enabled = true;
            cameraUIScore.enabled = true;
            cameraPerspec.enabled = false;
            dartTarget.CollectShadow();
        }

        /// <summary>
        /// Cancels the current swipe timing without dropping the dart, so the player can start a
        /// new upward swipe within the same touch.
        /// </summary>
        private void ResetAccumulation()
        {
            stayTime = 0f;
            startAccumulate = false;
            verticalAccumulateTime = 0f;
            trailRenderer.Clear();
            startAccumulatePosY = Screen.height;
        }

        protected virtual void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(dartWorldPos, 0.1f);
        }

        /// <summary>
        /// Runs as a coroutine: it shows the opening from the board's initial camera pose, creates
        /// the touch handler before the first yield, and calls StartBattle only after the opening
        /// animation has nearly finished.
        /// </summary>
        protected virtual IEnumerator Start()
        {
            cameraPerspec.enabled = true;
            cameraOrtho.enabled = false;
            cameraPerspec.transform.position = dartTarget.camInitTrans.position;
            cameraPerspec.transform.rotation = dartTarget.camInitTrans.rotation;

            touch = new DeviceTouchHandler();
            touch.onTouchStart += OnTouchStart;
            touch.onTouchHold += OnTouchHold;
            touch.onTouchEnd += OnTouchEnd;

            // Shoot results come back through this signal, which LeavelBattle unsubscribes from.
            SignalMgr.instance.Subscribe(GAME_EVT.ON_DART_SHOOT_TARGET, new funsig<ShootResult>(OnDartShootTarget));

            yield return OpeningCinematic();
            StartBattle();
        }

        /// <summary>
        /// The default implementation loads the player's three darts with the profile's texture; an
        /// override that skips base must fill playerDartList itself.
        /// </summary>
        protected virtual void OnAwake()
        {
            LoadDartGameObject(player.dartPrefab, playerDartList, MonoSingleton<GameFrame>.Instance.playerProfile.UseDartTexture);
        }

        /// <summary>
        /// Returns cameras, the result animator and the score canvas to their in-play state,
        /// undoing what PlayWinCinematic changed, such as overlay render mode, the result camera
        /// and the hidden pause button.
        /// </summary>
        protected void ResetIntialState()
        {
            isBattleOver = false;
            cameraPerspec.transform.position = dartTarget.camPerspecEndTrans.position;
            cameraPerspec.transform.rotation = dartTarget.camPerspecEndTrans.rotation;
            gbc.anim.enabled = false;
            cameraOrtho.enabled = true;
            CurPlayer = EPlayer.Player;
            // Stops the result animation and snaps it to its initial state with a zero-length
            // cross-fade.
            resultAnimator.SetBool("play", false);
            resultAnimator.CrossFade(GameConstDefine.RESULT_ANIMATOR_INIT_STATE, 0f);
            scoreCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            scoreCanvas.worldCamera = cameraOrtho;
            cameraPerspec.enabled = false;
            cameraOrtho.enabled = true;
            resultCamera.enabled = false;
            pauseBtnGo.SetActive(true);
            dartTarget.CollectShadow();
            CurPlayer = EPlayer.Player;
        }

        /// <summary>
        /// StopAllCoroutines cancels a round or win cinematic that is still running, so it cannot
        /// move the cameras after the reset.
        /// </summary>
        protected void StartBattle()
        {
            Paused = false;
            StopAllCoroutines();
            ResetIntialState();
            BeforeStartAnimation();
            StartCoroutine(StartGameAnimation());
        }

        /// <summary>
        /// The subclass reacts first, then the popup is placed at the hit position and keeps its
        /// own z. Alpha is reset to 1 because the last fade left it at fadeAlpha.
        /// </summary>
        protected void OnDartShootTarget(ShootResult shootResult)
        {
            UnityLog.Log("Enter OnDartShootTarget");
            OnDartShootTargetAction(shootResult);

            UnityLog.Log("Start play score animation");
            Vector3 textPos = shootResult.shootPos;
            textPos.z = scoreText.transform.position.z;
            scoreText.transform.position = textPos;
            scoreText.gameObject.SetActive(true);
            Color color = scoreText.color;
            color.a = 1f;
            scoreText.color = color;

            if (scoreTextSeq != null)
            {
                // Kill(false) skips OnComplete, so the text stays active for the new popup.
                scoreTextSeq.Kill(false);
            }
            scoreTextSeq = DOTween.Sequence();
            // SetRelative makes the text rise by scoreTextOffsetY from where it is now, while the
            // fade runs in parallel from time 0.
            scoreTextSeq.Append(scoreText.rectTransform.DOAnchorPosY(scoreTextOffsetY, scoreTextMoveDuration, false).SetRelative(true).SetEase(scoreTextMoveType));
            scoreTextSeq.Insert(0f, scoreText.DOFade(fadeAlpha, scoreTextFadeDuration));
            scoreTextSeq.OnComplete(() =>
            {
                scoreText.gameObject.SetActive(false);
                scoreTextSeq = null;
            });
            UnityLog.Log("Start playing score animation");
        }

        protected virtual void OnDartShootTargetAction(ShootResult shootResult)
        {
        }

        /// <summary>
        /// Returns thrown darts to the pool and hides the round animation before the opening delay.
        /// </summary>
        protected virtual void BeforeStartAnimation()
        {
            CollectPlayerDarts();
            commonBattleUI.HideRoundAnim();
        }

        /// <summary>
        /// Opens input, shows the guide when the profile marks this as the first shot, then lets
        /// the subclass set scores.
        /// </summary>
        protected virtual void AfterStartAnimation()
        {
            start = true;
            if (MonoSingleton<GameFrame>.Instance.playerProfile.FirstShoot)
            {
                gbc.ShowGuide();
            }
            InitializePlayerScore();
        }

        protected virtual void InitializePlayerScore()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        /// <summary>
        /// Any running enterSeq is completed first. Touches over UI are ignored, and with canShoot
        /// true the first pooled dart is taken, so the pool must not be empty at that point.
        /// </summary>
        protected virtual void OnTouchStart(TouchHandler touch)
        {
            if (enterSeq != null)
            {
                enterSeq.Complete();
                enterSeq = null;
            }

            DeviceTouchHandler deviceTouch = touch as DeviceTouchHandler;
            if (EventSystem.current.IsPointerOverGameObject(deviceTouch.FingerID))
            {
                return;
            }
            if (!canShoot)
            {
                return;
            }

            if (start && CurPlayer == EPlayer.Player && canShoot)
            {
                ready = true;
                currentDart = playerDartList[0];
                playerDartList.RemoveAt(0);
                currentDart.gameObject.SetActive(true);

                // The dart is placed under the finger at once, with the ready rotation and scale
                // from the configuration; scale goes back to one when the dart is returned.
                dartScPos.x = touch.Position.x;
                dartScPos.y = touch.Position.y;
                dartScPos.z = GameConstDefine.DART_TO_CAMERA_DISTANCE;
                dartWorldPos = cameraOrtho.ScreenToWorldPoint(dartScPos);
                currentDart.MatchScreenWorldPos(dartWorldPos);
                currentDart.DartTrans.rotation = Quaternion.Euler(gameConfiguration.dartReadyRotation);
                currentDart.DartTrans.localScale = Vector3.one * gameConfiguration.dartReadyScale;

                // Clears all swipe state so that each touch times a fresh gesture.
                lastDeltaX = 0f;
                lastDeltaY = 0f;
                startAccumulatePosY = touch.Position.y;
                startAccumulatePosX = touch.Position.x;
                stayTime = 0f;
                trailRenderer.Clear();
                verticalAccumulateTime = 0f;
                startAccumulate = false;
            }
        }

        /// <summary>
        /// While a dart is held it follows the finger each frame, tilts, and times how long the
        /// touch moves steadily upward.
        /// </summary>
        protected virtual void OnTouchHold(TouchHandler touch)
        {
            if (start && ready && canShoot)
            {
                dartScPos.x = touch.Position.x;
                dartScPos.y = touch.Position.y;
                dartScPos.z = GameConstDefine.DART_TO_CAMERA_DISTANCE;
                dartWorldPos = cameraOrtho.ScreenToWorldPoint(dartScPos);
                currentDart.MatchScreenWorldPos(dartWorldPos);

                if (touch.Phase == TouchPhase.Moved)
                {
                    // The dart tilts against the horizontal movement: a move to the right targets
                    // -dartMoveDestRotZ, and a move to the left targets +dartMoveDestRotZ.
                    dartDestRotAngleZ = touch.DeltaPosition.x > 0f ? -gameConfiguration.dartMoveDestRotZ : gameConfiguration.dartMoveDestRotZ;
                }
                else if (touch.Phase == TouchPhase.Stationary)
                {
                    // A still finger makes the target sway as a sine of time, scaled by
                    // dartStayDestRotZ.
                    dartDestRotAngleZ = Mathf.Sin(gameConfiguration.dartStaySinAlpha * Time.time) * gameConfiguration.dartStayDestRotZ;
                }
                // SmoothDampAngle eases toward the target across the 0/360 wrap, and the result is
                // applied with the ready X rotation and no Y.
                dartRotAngleZ = Mathf.SmoothDampAngle(dartRotAngleZ, dartDestRotAngleZ, ref dartRotZVelocity, gameConfiguration.dartMoveRotDampTime);
                currentDart.DartTrans.rotation = Quaternion.Euler(gameConfiguration.dartReadyRotation.x, 0f, dartRotAngleZ);

                if (touch.Moved)
                {
                    if (!startAccumulate)
                    {
                        // Timing starts only on the first upward delta, and the start position
                        // moves there so swipe distance counts from where the upward motion began.
                        if (touch.DeltaPosition.y > 0f)
                        {
                            startAccumulate = true;
                            startAccumulatePosY = touch.Position.y;
                            startAccumulatePosX = touch.Position.x;
                            lastDeltaY = touch.DeltaPosition.y;
                        }
                    }

                    if (startAccumulate)
                    {
                        if (touch.Phase == TouchPhase.Moved)
                        {
                            // Any downward movement cancels the timing.
                            if (touch.DeltaPosition.y < 0f)
                            {
                                ResetAccumulation();
                            }
                            else if (touch.DeltaPosition.y > lastDeltaY || Mathf.Abs(touch.DeltaPosition.y - lastDeltaY) < GameConstDefine.TOUCH_DELTA_Y_THRESHOLD)
                            {
                                verticalAccumulateTime += Time.deltaTime;
                            }
                        }
                        else if (touch.Phase == TouchPhase.Stationary)
                        {
                            stayTime += Time.deltaTime;
                            // Short pauses still count toward the swipe, but once the total pause
                            // time reaches TOUCH_ALLOW_STAY_DURATION the timing is cancelled.
                            if (stayTime < GameConstDefine.TOUCH_ALLOW_STAY_DURATION)
                            {
                                verticalAccumulateTime += Time.deltaTime;
                            }
                            else
                            {
                                ResetAccumulation();
                            }
                        }
                    }
                    // Stored after the checks, so the next frame compares against this frame's
                    // delta.
                    lastDeltaY = touch.DeltaPosition.y;
                }

                if (Debug.isDebugBuild && startAccumulate)
                {
                    trailRenderer.enabled = true;
                    trailRenderer.transform.position = dartWorldPos;
                }
            }
        }

        protected virtual void OnTouchEnd(TouchHandler touch)
        {
            // The red dot is hidden on every touch end, whether or not a dart was held.
            MonoSingleton<GameFrame>.Instance.HideRedDot();
            if (start && ready && canShoot)
            {
                // Measured from where accumulation started, so after ResetAccumulation the
                // distance is zero or less.
                swipeVerticalDist = touch.Position.y - startAccumulatePosY;
                // A throw needs the Ended phase plus either enough timed swipe or enough vertical
                // distance; a cancelled touch or a weak swipe goes to the else branch.
                if (touch.Phase == TouchPhase.Ended && (verticalAccumulateTime > GameConstDefine.MIN_ACCUMULATE_TIME_TO_SHOOT || swipeVerticalDist > GameConstDefine.SWIPE_Y_DISTANCE_TO_SHOOT))
                {
                    // Swipe start, end, last delta and frame time go to Dart.Shoot as the throw's
                    // input.
                    ShootParameters shootParam = new ShootParameters();
                    shootParam.accumulateTime = verticalAccumulateTime;
                    shootParam.startTouchPosX = startAccumulatePosX;
                    shootParam.startTouchPosY = startAccumulatePosY;
                    shootParam.endTouchPosX = touch.Position.x;
                    shootParam.endTouchPosY = touch.Position.y;
                    shootParam.lastDeltaPos = touch.DeltaPosition;
                    shootParam.lastDeltaTime = Time.deltaTime;
                    currentDart.Shoot(dartTarget, shootParam);
                    playerUsedDartList.Add(currentDart);
                    // canShoot stays false after a throw until a subclass sets it again, and the
                    // thrown dart stays in playerUsedDartList.
                    canShoot = false;
                    gbc.HideGuide();
                    MonoSingleton<GameFrame>.Instance.playerProfile.ShootDart();
                }
                else
                {
                    // An unthrown dart is hidden, rescaled and appended to the end of the pool.
                    currentDart.gameObject.SetActive(false);
                    currentDart.transform.localScale = Vector3.one;
                    playerDartList.Add(currentDart);
                }
            }
            // Cleared on every touch end, so the next hold does nothing without a new touch start.
            ready = false;
        }

        /// <summary>
        /// Instantiates three darts under dartsParentTrans, inactive and added to dartList. It
        /// stops at the first instance without a Dart component, so the list can gain fewer than
        /// three.
        /// </summary>
        protected void LoadDartGameObject(GameObject prefab, List<Dart> dartList, Texture dartTexture = null)
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject dartGo = Instantiate<GameObject>(prefab);
                Dart dart = dartGo.GetComponent<Dart>();
                if (dart == null)
                {
                    UnityLog.LogError("DartPrefab missing Dart component!", prefab);
                    break;
                }
                if (dartTexture != null)
                {
                    MeshRenderer meshRenderer = dartGo.GetComponentInChildren<MeshRenderer>();
                    if (meshRenderer != null)
                    {
                        // Accessing material gives this renderer its own material instance, so the
                        // texture affects only this dart.
                        meshRenderer.material.mainTexture = dartTexture;
                    }
                }
                dartGo.transform.localScale = Vector3.one;
                dartGo.transform.SetParent(dartsParentTrans);
                dartList.Add(dart);
                dartGo.SetActive(false);
            }
        }

        /// <summary>
        /// Subclasses call this after a throw; OnRoundCinematicOver fires when the cinematic and
        /// the camera reset are done.
        /// </summary>
        protected void EndCurrentRound()
        {
            StartCoroutine(PlayRoundEndCinematic());
        }

        protected virtual void OnRoundCinematicOver()
        {
        }

        protected virtual void OnLeaveBattle()
        {
        }

        /// <summary>
        /// Marks the battle over before the win cinematic starts.
        /// </summary>
        protected void PlayResultCinematic()
        {
            isBattleOver = true;
            StartCoroutine(PlayWinCinematic());
        }

        /// <summary>
        /// Switches to the result camera and an overlay score canvas, hides pause, and places the
        /// result animator on the last dart or on the board centre using the same radius test as
        /// the round cinematic. It then waits for the final animator state.
        /// </summary>
        private IEnumerator PlayWinCinematic()
        {
            resultCamera.enabled = true;
            cameraPerspec.enabled = false;
            cameraOrtho.enabled = false;
            scoreCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            pauseBtnGo.SetActive(false);
            MonoSingleton<UIManager>.Instance.CloseUIWindow(UIManager.EUISceneEnum.PauseUIScene);

            Vector3 planePoint = dartTarget.ProjectOnTargetPlane(currentDart.DartTrans.position);
            float dist = (planePoint - dartTarget.DartTrans.position).magnitude;
            if (dist <= dartTarget.TargetRadius)
            {
                resultAnimator.transform.position = currentDart.DartTrans.position;
            }
            else
            {
                resultAnimator.transform.position = dartTarget.DartTrans.position;
            }
            resultAnimator.SetBool("play", true);

            while (resultAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash != resultFinalNameHash)
            {
                yield return null;
            }

            // Counts one more finished round. When the player has not rated and the count divides
            // evenly by showCommentPlayRound, the comment window opens instead of the result
            // window: with a setting of 5, rounds 5 and 10 show it.
            MonoSingleton<GameFrame>.Instance.playerProfile.IncrementPlayRound();
            int playRound = MonoSingleton<GameFrame>.Instance.playerProfile.PlayRound;
            if (!MonoSingleton<GameFrame>.Instance.playerProfile.Rated && playRound % gameConfiguration.showCommentPlayRound == 0)
            {
                MonoSingleton<UIManager>.Instance.ShowUIWindow(UIManager.EUISceneEnum.CommentUIScene, true);
            }
            else
            {
                MonoSingleton<UIManager>.Instance.ShowUIWindow(UIManager.EUISceneEnum.ResultUIScene, true);
            }
            yield return null;
        }

        /// <summary>
        /// Only detaches the touch callbacks; overrides should call base so that input stops
        /// reaching this battle.
        /// </summary>
        public virtual void QuitBattle()
        {
            touch.onTouchStart -= OnTouchStart;
            touch.onTouchHold -= OnTouchHold;
            touch.onTouchEnd -= OnTouchEnd;
        }

        public virtual void RestartBattle()
        {
        }

        /// <summary>
        /// Resets each thrown dart, hides it and appends it to the pool, then empties the used
        /// list.
        /// </summary>
        public void CollectPlayerDarts()
        {
            foreach (Dart dart in playerUsedDartList)
            {
                dart.ResetState();
                dart.gameObject.SetActive(false);
                dart.transform.localScale = Vector3.one;
                playerDartList.Add(dart);
            }
            playerUsedDartList.Clear();
        }

        public void RetryBattle()
        {
            StartBattle();
        }

        /// <summary>
        /// Unsubscribes from the shoot signal, runs the subclass hook, then notifies any listeners.
        /// </summary>
        public void LeavelBattle()
        {
            SignalMgr.instance.Unsubscribe(GAME_EVT.ON_DART_SHOOT_TARGET, new funsig<ShootResult>(OnDartShootTarget));
            OnLeaveBattle();
            if (onLeaveBattleHandler != null)
            {
                onLeaveBattleHandler();
            }
        }

        /// <summary>
        /// A dart in hand goes back to the pool so resuming needs a new touch; calling this again
        /// while paused does nothing.
        /// </summary>
        public void PauseGame()
        {
            if (!Paused)
            {
                if (start && ready)
                {
                    currentDart.gameObject.SetActive(false);
                    currentDart.transform.localScale = Vector3.one;
                    playerDartList.Add(currentDart);
                    ready = false;
                }
                Paused = true;
                MonoSingleton<UIManager>.Instance.ShowUIWindow(UIManager.EUISceneEnum.PauseUIScene, true);
            }
        }

        /// <summary>
        /// Only clears the flag and closes the pause window; no dart is picked up again.
        /// </summary>
        public void ResumeGame()
        {
            if (Paused)
            {
                Paused = false;
                MonoSingleton<UIManager>.Instance.CloseUIWindow(UIManager.EUISceneEnum.PauseUIScene);
            }
        }
    }
}
