/*
 * Flies one dart from its start point to a point on the board along a two-phase ballistic arc,
 * then reports the landing to the DartTarget. Shoot turns a player's swipe into a destination: it
 * snaps the destination away from ring borders, then works out rise and fall times and a launch
 * velocity. NpcShoot builds a fixed shallow arc to a destination the computer has already chosen.
 * FixedUpdate moves the dart under gravity, pitches it, spins it and grows its scale until the
 * total flight time runs out. Both throw methods lower the global physics step for the flight;
 * FixedUpdate restores it on landing, and ResetState restores it when a flight is stopped.
 */
using UnityEngine;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.Common;
using RALTADEX.Common;
using RALTADEX.Common.Utility;

namespace RALTADEX.Darts.GameLogic.Battle
{
	public class Dart : MonoBehaviour
	{
		private Transform m_dartTrans;
		[HideInInspector] public bool shoot;
		/// <summary>
		/// The point that MatchScreenWorldPos positions the dart against; the dart's offset from it
		/// is recorded in Start.
		/// </summary>
		public Transform centerTrans;
		public float spinSpeed = 360;
		/// <summary>
		/// The physics step used only while this dart is in flight.
		/// </summary>
		public float fixedDeltaTime = GameConstDefine.SHOOT_FIXED_DELTA_TIME;

		private float initFixedDeltaTime;
		private float timer;
		private EPlayer curPlayer;
		private DartTarget dartTarget;
		private Vector3 shootDestination;
		private Vector3 relativePos;
		private Quaternion relativeRot;
		private Vector3 shootTransPos;
		private Quaternion shootTransRot;
		private Vector3 shootTransInitPos;
		private Quaternion shootTransInitRot;
		private float rotAngleX;
		private float rotAngleZ;
		private float shootHeight;
		private float heightOffset;
		private float horizonOffset;
		private float upRotSpeedX;
		private float downRotSpeedX;
		private Vector3 velocity;
		/// <summary>
		/// t1 is the time to rise from the start to the arc's top; t2 is the time to fall from the
		/// top to the destination.
		/// </summary>
		private float t1;
		private float t2;
		private float swipeSpeedY;
		private float swipeSpeedX;
		private GameConfiguration gameConfiguration;

		/// <summary>
		/// Falls back to transform before Awake has cached it.
		/// </summary>
		public Transform DartTrans
		{
			get
			{
				if (m_dartTrans != null)
					return m_dartTrans;
				else
					return transform;
			}
		}

		void Awake()
		{
			shoot = false;
			m_dartTrans = transform;
			gameConfiguration = GameFrame.Instance.gameConfiguration;
		}

		void Start()
		{
			relativePos = transform.position - (centerTrans.position);
			relativeRot = transform.rotation * Quaternion.Inverse(centerTrans.rotation);
		}

		void Update()
		{
		}

		/// <summary>
		/// Gravity changes only the vertical velocity, so the x and z speeds stay fixed and the
		/// dart covers its forward and sideways distance in exactly t1 + t2. The pitch moves toward
		/// 0 during the rise and toward DART_END_ROTATION.x during the fall, while the dart spins
		/// steadily about z.
		/// </summary>
		void FixedUpdate()
		{
			if (shoot)
			{
				timer += Time.fixedDeltaTime;
				velocity += Vector3.up * gameConfiguration.gravity * Time.fixedDeltaTime;
				DartTrans.position += velocity * Time.fixedDeltaTime;

				if (timer <= t1)
				{
					rotAngleX += upRotSpeedX * Time.fixedDeltaTime;
				}		
				else if (timer <= (t1 + t2))
				{
					rotAngleX += downRotSpeedX * Time.fixedDeltaTime;
				}
			

				rotAngleZ += spinSpeed * Time.fixedDeltaTime;
				DartTrans.rotation = Quaternion.Euler(rotAngleX, 0, rotAngleZ);
				DartTrans.localScale = Vector3.Lerp(Vector3.one * gameConfiguration.dartReadyScale, Vector3.one, timer / (t1 + t2));

				// Scale is forced to exactly 1 and the physics step is restored before the target
				// is told about the landing.
				if (timer >= (t1 + t2))
				{
					DartTrans.localScale = Vector3.one;
					shoot = false;
					Time.fixedDeltaTime = initFixedDeltaTime;
					dartTarget.OnDartShootBoard(shootDestination, this);
				}
			}
		}

		public void ResetState()
		{
			// A dart stopped in flight never lands, so the step that Shoot lowered is restored here.
			if (shoot)
			{
				Time.fixedDeltaTime = initFixedDeltaTime;
			}
			shoot = false;
		}

		public void MatchScreenWorldPos(Vector3 worldPos)
		{
			DartTrans.position = worldPos + relativePos;
		}

		/// <summary>
		/// gravity is expected to be negative and heightOffset positive, so every square root gets
		/// a non-negative argument.
		/// </summary>
		public void Shoot(DartTarget target, ShootParameters shootParam)
		{
			dartTarget = target;

			timer = 0;
			shootTransInitPos = DartTrans.position;
			rotAngleX = DartTrans.rotation.eulerAngles.x;
			rotAngleZ = DartTrans.rotation.eulerAngles.z;

			initFixedDeltaTime = Time.fixedDeltaTime;
			// This changes the global physics step; FixedUpdate restores it when the flight
			// finishes, or ResetState when the flight is stopped.
			Time.fixedDeltaTime = fixedDeltaTime;

			// Speeds are the swipe distance in screen pixels divided by the swipe's duration.
			swipeSpeedY = (shootParam.endTouchPosY - shootParam.startTouchPosY) / shootParam.accumulateTime;
			swipeSpeedX = (shootParam.endTouchPosX - shootParam.startTouchPosX) / shootParam.accumulateTime;
			UnityLog.Log("Stay touchSpeedX: " + swipeSpeedX + " touchSpeedY: " + swipeSpeedY);

			shootHeight = GetShootHeight(swipeSpeedY);
			if (shootHeight < 0)
			{
				heightOffset = gameConfiguration.heightOffsetBelowZero;
			}
			else
			{
				var swipeDistanceY = shootParam.endTouchPosY - shootParam.startTouchPosY;
				heightOffset = GetHeightOffset(swipeDistanceY);
			}

			horizonOffset = Mathf.Sign(swipeSpeedX) * GameFrame.Instance.GetHorizonOffset(swipeSpeedX);

			float shootDisOffset = Util.GetDirectionDistance(dartTarget.DartTrans.position, DartTrans.position, dartTarget.DartTrans.forward);
			// Starts from the dart's own position, moves it by the forward distance to the board,
			// then raises it by the swipe height and shifts it sideways by the horizontal offset.
			shootDestination = shootTransInitPos - dartTarget.DartTrans.forward * shootDisOffset + Vector3.up * shootHeight - dartTarget.DartTrans.right * horizonOffset;
			shootDestination = ErrorAdjustShootPosition(shootDestination, dartTarget);

			// Height and sideways offset are measured again from the snapped destination, so the
			// flight lands on the adjusted point rather than the raw one.
			shootHeight = Util.GetDirectionDistanceValue(shootDestination, shootTransInitPos, dartTarget.ShootUpDirection);
			horizonOffset = Util.GetDirectionDistanceValue(shootDestination, shootTransInitPos, -dartTarget.DartTrans.right);



			// Rising shot: the dart climbs shootHeight + heightOffset and falls heightOffset. For
			// example, with gravity -10, shootHeight 0.5 and heightOffset 0.2, t1 = sqrt(0.14) ≈
			// 0.374, t2 = 0.2 and velocity.y = sqrt(14) ≈ 3.74, which equals 10 × t1.
			if (shootHeight >= 0f)
			{
				t2 = Mathf.Sqrt(2f * (-heightOffset) / gameConfiguration.gravity);
				t1 = Mathf.Sqrt(2f * (shootHeight + heightOffset) / (-gameConfiguration.gravity));
			}
			else
			{
				// Falling shot: the dart climbs only heightOffset and then falls heightOffset -
				// shootHeight to a destination below its start.
				t1 = Mathf.Sqrt(2f * (-heightOffset) / gameConfiguration.gravity);
				t2 = Mathf.Sqrt(2f * (heightOffset - shootHeight) / (-gameConfiguration.gravity));
			}


			upRotSpeedX = (0 - gameConfiguration.dartReadyRotation.x) / t1;
			downRotSpeedX = (GameConstDefine.DART_END_ROTATION.x - 0) / t2;

			if (shootHeight >= 0f)
			{
				velocity.y = Mathf.Sqrt(-2f * gameConfiguration.gravity * (shootHeight + heightOffset));
			}
			else
			{
				velocity.y = Mathf.Sqrt(-2f * gameConfiguration.gravity * heightOffset);
			}

			// A destination off the board face is moved one board thickness further forward, so a
			// missed dart travels past the board plane.
			if (Vector3.Distance(shootDestination, dartTarget.DartTrans.position) > dartTarget.TargetRadius)
			{
				shootDisOffset += dartTarget.targetThickness;
				shootDestination += dartTarget.ShootForwardDirection * dartTarget.targetThickness;
			}
			velocity.z = shootDisOffset / (t1 + t2);

			velocity.x = horizonOffset / (t1 + t2);

			Debug.Log("t1: " + t1 + " t2: " + t2 + " velocity: " + velocity);
			shoot = true;
		}

		/// <summary>
		/// Previews where a swipe would aim, for the aiming display. There is no depth step, no
		/// snapping and no flight, but the swipe fields are overwritten.
		/// </summary>
		public Vector3 GetShootDestPos(DartTarget target, ShootParameters aimParam)
		{
			swipeSpeedY = (aimParam.endTouchPosY - aimParam.startTouchPosY) / aimParam.accumulateTime;
			swipeSpeedX = (aimParam.endTouchPosX - aimParam.startTouchPosX) / aimParam.accumulateTime;

			shootHeight = GetShootHeight(swipeSpeedY);
			horizonOffset = Mathf.Sign(swipeSpeedX) * GameFrame.Instance.GetHorizonOffset(swipeSpeedX);

			return DartTrans.position + Vector3.up * shootHeight - target.DartTrans.right * horizonOffset;
		}

		/// <summary>
		/// Places the dart in front of the chosen destination, at a fixed distance from the camera,
		/// using the ready scale and rotation. It then throws with zero height and a 0.1 arc, so t1
		/// equals t2: with gravity -10, each is sqrt(0.02) ≈ 0.141.
		/// </summary>
		public void NpcShoot(DartTarget target, Camera camOrtho, Vector3 destination)
		{
			shootDestination = destination;
			dartTarget = target;

			shootHeight = 0;
			heightOffset = 0.1f;
			horizonOffset = 0;

			float shootDisOffset = Util.GetDirectionDistance(target.DartTrans.position, camOrtho.transform.position, target.ShootForwardDirection);
			shootDisOffset -= GameConstDefine.DART_TO_CAMERA_DISTANCE;
			var shootPos = shootDestination - target.ShootForwardDirection * shootDisOffset;

			DartTrans.position = shootPos;
			DartTrans.localScale = gameConfiguration.dartReadyScale * Vector3.one;
			DartTrans.rotation = Quaternion.Euler(gameConfiguration.dartReadyRotation);
			gameObject.SetActive(true);
			
			timer = 0;
			shootTransInitPos = DartTrans.position;
			rotAngleX = DartTrans.rotation.eulerAngles.x;
			rotAngleZ = DartTrans.rotation.eulerAngles.z;
			
			initFixedDeltaTime = Time.fixedDeltaTime;
			Time.fixedDeltaTime = fixedDeltaTime;
			

			t2 = Mathf.Sqrt(2f * (-heightOffset) / gameConfiguration.gravity);
			t1 = Mathf.Sqrt(2f * (shootHeight + heightOffset) / (-gameConfiguration.gravity));


			upRotSpeedX = (0 - gameConfiguration.dartReadyRotation.x) / t1;
			downRotSpeedX = (GameConstDefine.DART_END_ROTATION.x - 0) / t2;

			velocity.y = Mathf.Sqrt(-2f * gameConfiguration.gravity * (shootHeight + heightOffset));
			
			if (Vector3.Distance(shootDestination, dartTarget.DartTrans.position) > dartTarget.TargetRadius)
			{
				shootDisOffset += dartTarget.targetThickness;
				shootDestination += dartTarget.ShootForwardDirection * dartTarget.targetThickness;
			}
			velocity.z = shootDisOffset / (t1 + t2);
			velocity.x = horizonOffset / (t1 + t2);
			
			shoot = true;
		}

		/// <summary>
		/// Clamps the vertical swipe speed to the configured range and normalises it to 0..1 before
		/// the height curve is read. For example, with a range of 100 to 500, a speed of 300 gives
		/// a ratio of 0.5.
		/// </summary>
		float GetShootHeight(float swipeSpeedY)
		{
			swipeSpeedY = Mathf.Clamp(swipeSpeedY, gameConfiguration.swipeSpeedYMin, gameConfiguration.swipeSpeedYMax);
			var ratio = (swipeSpeedY - gameConfiguration.swipeSpeedYMin) / (gameConfiguration.swipeSpeedYMax - gameConfiguration.swipeSpeedYMin);

			var height = GameFrame.Instance.EvaluateHeight(ratio);
			UnityLog.Log("Clamp swipe speed y: " + swipeSpeedY + " ratio: " + ratio + " shootHeight: " + height);
			return height;
		}

		/// <summary>
		/// Normalises the vertical swipe distance by the screen height, so a swipe across the whole
		/// screen gives a ratio of 1.
		/// </summary>
		float GetHeightOffset(float swipeDistanceY)
		{
			swipeDistanceY = Mathf.Clamp(swipeDistanceY, 0, Screen.height);
			var ratio = swipeDistanceY / Screen.height;
			var offset = GameFrame.Instance.EvaluateHeightOffset(ratio);
			UnityLog.Log("Clamp swipe distance y: " + swipeDistanceY + " ratio: " + ratio + " heightOffset: " + offset);
			return offset;
		}

		/// <summary>
		/// On the board plane, a point within errorAdjustDist of a ring border is moved to exactly
		/// errorAdjustDist from that border, on the side it was already on. For example, with an
		/// inner radius of 1 and an adjust distance of 0.05, a distance of 0.98 becomes 0.95. The
		/// checks run in order and the first match wins, so a point exactly on a border is pulled
		/// inward. A moved point loses its offset along the board's forward axis; a point that is
		/// not moved keeps it.
		/// </summary>
		Vector3 ErrorAdjustShootPosition(Vector3 shootPos, DartTarget target)
		{
			var newShootPos = shootPos;
			var shootRelativeToTarget = shootPos - target.DartTrans.position;
			shootRelativeToTarget = Vector3.ProjectOnPlane(shootRelativeToTarget, target.ShootForwardDirection);
			var distance = shootRelativeToTarget.magnitude;
			if (distance >= target.InnerCircleRadius - gameConfiguration.errorAdjustDist && distance <= target.InnerCircleRadius)
			{
				UnityLog.Log("InnerCircle - errorAdjust");	
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.InnerCircleRadius - gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.InnerCircleRadius && distance <= target.InnerCircleRadius + gameConfiguration.errorAdjustDist)
			{
				UnityLog.Log("InnerCircle + errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.InnerCircleRadius + gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.OutterCircleRadius - gameConfiguration.errorAdjustDist && distance <= target.OutterCircleRadius)
			{
				UnityLog.Log("OutterCircle - errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.OutterCircleRadius - gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.OutterCircleRadius && distance <= target.OutterCircleRadius + gameConfiguration.errorAdjustDist)
			{
				UnityLog.Log("InnerCircle + errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.OutterCircleRadius + gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.TrippleZoneInnerRadius - gameConfiguration.errorAdjustDist && distance <= target.TrippleZoneInnerRadius)
			{
				UnityLog.Log("TrippleInner - errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.TrippleZoneInnerRadius - gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.TrippleZoneInnerRadius && distance <= target.TrippleZoneInnerRadius + gameConfiguration.errorAdjustDist)
			{
				UnityLog.Log("TrippleInner + errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.TrippleZoneInnerRadius + gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.TrippleZoneOutterRaidus - gameConfiguration.errorAdjustDist && distance <= target.TrippleZoneOutterRaidus)
			{
				UnityLog.Log("TrippleOutter - errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.TrippleZoneOutterRaidus - gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.TrippleZoneOutterRaidus && distance <= target.TrippleZoneOutterRaidus + gameConfiguration.errorAdjustDist)
			{
				UnityLog.Log("TrippleOutter + errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.TrippleZoneOutterRaidus + gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.DoubleZoneInnerRadius - gameConfiguration.errorAdjustDist && distance <= target.DoubleZoneInnerRadius)
			{
				UnityLog.Log("DoubleInner - errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.DoubleZoneInnerRadius - gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.DoubleZoneInnerRadius && distance <= target.DoubleZoneInnerRadius + gameConfiguration.errorAdjustDist)
			{
				UnityLog.Log("DoubleInner + errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.DoubleZoneInnerRadius + gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.DoubleZoneOutterRadius - gameConfiguration.errorAdjustDist && distance <= target.DoubleZoneOutterRadius)
			{
				UnityLog.Log("DoubleOutter - errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.DoubleZoneOutterRadius - gameConfiguration.errorAdjustDist);
			}
			else if (distance >= target.DoubleZoneOutterRadius && distance <= target.DoubleZoneOutterRadius + gameConfiguration.errorAdjustDist)
			{
				UnityLog.Log("DoubleOutter + errorAdjust");
				newShootPos = target.DartTrans.position + shootRelativeToTarget.normalized * (target.DoubleZoneOutterRadius + gameConfiguration.errorAdjustDist);
			}
			return newShootPos;
		}

		void OnDrawGizmosSelected()
		{
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(shootDestination, shootDestination + Vector3.up * heightOffset);
			Gizmos.color = Color.white;
			Gizmos.DrawLine(shootTransInitPos, shootDestination);
		}
	}
}
