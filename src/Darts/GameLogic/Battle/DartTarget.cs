/*
 * Scores where a dart lands: OnDartShootBoard flattens the point into the board's plane and picks
 * a ring from its distance to the centre, using radii built outward from the bull. For the
 * numbered rings it asks GameUtil for the sector from the angle off the board's up and which side
 * it falls on, then raises the result to subscribers. Each landing also leaves a marker object on
 * the board, which CollectShadow later destroys all at once.
 */
using UnityEngine;
using System.Collections.Generic;
using RALTADEX.Common;
using RALTADEX.Common.Signal;
using RALTADEX.Darts.Common;
using RALTADEX.Darts.Utility;

namespace RALTADEX.Darts.GameLogic.Battle
{
    /// <summary>
    /// The board. Its forward faces the player, so a throw travels along -forward; its up is the
    /// middle of sector 20. A landed dart's point is scored here and raised as
    /// ON_DART_SHOOT_TARGET.
    /// </summary>
    public class DartTarget : MonoBehaviour
    {
        public Transform camInitTrans;
        public Transform camPerspecEndTrans;
        public float targetThickness = 0.02f;

        /// <summary>
        /// One marker per landing, added by OnDartShootBoard and emptied only by CollectShadow.
        /// </summary>
        private List<GameObject> shadowList = new List<GameObject>();

        public Transform DartTrans { get { return transform; } }
        public Vector3 ShootForwardDirection { get { return -DartTrans.forward; } }
        public Vector3 ShootUpDirection { get { return DartTrans.up; } }

        /// <summary>
        /// The bull radii are measured from the centre; each ring outward adds its width.
        /// </summary>
        public float InnerCircleRadius { get { return GameConstDefine.INNER_CIRCLE_RADIUS * GameConstDefine.DARTS_SCALE_MULTIPLIER; } }
        public float OutterCircleRadius { get { return GameConstDefine.OUTTER_CIRCLE_RADIUS * GameConstDefine.DARTS_SCALE_MULTIPLIER; } }
        /// <summary>
        /// Each ring edge is the previous edge plus a scaled width, so the radii grow outward in
        /// order; the first-match chain in OnDartShootBoard relies on that order.
        /// </summary>
        public float TrippleZoneInnerRadius { get { return OutterCircleRadius + GameConstDefine.BOTTOM_ZONE_HEIGHT * GameConstDefine.DARTS_SCALE_MULTIPLIER; } }
        public float TrippleZoneOutterRaidus { get { return TrippleZoneInnerRadius + GameConstDefine.DOUBLE_TRIPPLE_ZONE_HEIGHT * GameConstDefine.DARTS_SCALE_MULTIPLIER; } }
        public float DoubleZoneInnerRadius { get { return TrippleZoneOutterRaidus + GameConstDefine.TOP_ZONE_HEIGHT * GameConstDefine.DARTS_SCALE_MULTIPLIER; } }
        public float DoubleZoneOutterRadius { get { return DoubleZoneInnerRadius + GameConstDefine.DOUBLE_TRIPPLE_ZONE_HEIGHT * GameConstDefine.DARTS_SCALE_MULTIPLIER; } }
        public float TargetRadius { get { return GameConstDefine.DARTS_TARGET_RADIUS * GameConstDefine.DARTS_SCALE_MULTIPLIER; } }
        public float TargetMissRadius { get { return GameConstDefine.DARTS_TARGET_MISS_RADIUS * GameConstDefine.DARTS_SCALE_MULTIPLIER; } }
        public float TargetDistanceThreshold { get { return GameConstDefine.DARTS_TARGET_DIST_THRESHOLD * GameConstDefine.DARTS_SCALE_MULTIPLIER; } }

        public Vector3 ProjectOnTargetPlane(Vector3 point)
        {
            // Removes the component along forward, so the result lies in the plane through the
            // board's centre. With the board at the origin facing -z, the point (0.1, 0.2, -0.05)
            // becomes (0.1, 0.2, 0).
            return DartTrans.position + Vector3.ProjectOnPlane(point - DartTrans.position, DartTrans.forward);
        }

        /// <summary>
        /// Scores the landing point by its distance from the centre in the board's plane, and for
        /// the numbered rings by its angle from sector 20 on the player's right or left.
        /// </summary>
        public void OnDartShootBoard(Vector3 point, Dart dart)
        {
            // The offset lies in the board's plane, so how deep the dart sank does not change the
            // distance.
            Vector3 offset = ProjectOnTargetPlane(point) - DartTrans.position;
            float distance = offset.magnitude;

            ShootResult result = new ShootResult();
            result.shootPos = point;
            // Rings are tried from the centre outward with <=, so a point exactly on a boundary
            // goes to the inner ring; anything past DoubleZoneOutterRadius is a Miss.
            if (distance <= InnerCircleRadius)
            {
                result.zone = ETargetZone.DoubleBull;
            }
            else if (distance <= OutterCircleRadius)
            {
                result.zone = ETargetZone.SingleBull;
            }
            else if (distance <= TrippleZoneInnerRadius)
            {
                result.zone = ETargetZone.InnerZone;
            }
            else if (distance <= TrippleZoneOutterRaidus)
            {
                result.zone = ETargetZone.TrippleZone;
            }
            else if (distance <= DoubleZoneInnerRadius)
            {
                result.zone = ETargetZone.OutterZone;
            }
            else if (distance <= DoubleZoneOutterRadius)
            {
                result.zone = ETargetZone.DoubleZone;
            }
            else
            {
                result.zone = ETargetZone.Miss;
            }

            // Both bulls score 25; for the numbered rings, score holds only the sector number and
            // the ring stays in zone.
            if (result.zone == ETargetZone.DoubleBull || result.zone == ETargetZone.SingleBull)
            {
                result.score = 25;
            }
            else if (result.zone == ETargetZone.Miss)
            {
                result.score = 0;
            }
            else
            {
                // The player's right is up turned 90 degrees about forward, where sector 1 follows 20.
                Vector3 rightDirection = Quaternion.AngleAxis(90f, DartTrans.forward) * ShootUpDirection;
                // Vector3.Angle gives 0 to 180 degrees with no side, so this sign picks between
                // the mirrored sectors; a point exactly on the up line counts as left.
                bool right = Vector3.Dot(offset, rightDirection) > 0f;
                result.score = GameUtil.GetDartTargetZone(right, Vector3.Angle(ShootUpDirection, offset));
            }

            // Parented to the board so the marker moves with it, and kept in shadowList for
            // CollectShadow.
            GameObject shadow = new GameObject("Shadow");
            shadow.transform.SetParent(DartTrans);
            shadow.transform.position = point;
            shadowList.Add(shadow);

            UnityLog.Log("Shoot result: " + result);
            // Raise<T> casts every ON_DART_SHOOT_TARGET handler to funsig<ShootResult>, so each
            // subscriber must have that delegate type.
            SignalMgr.instance.Raise(GAME_EVT.ON_DART_SHOOT_TARGET, result);
        }

        public void CollectShadow()
        {
            // Destroys every marker, then clears the list so later calls do not reach objects
            // already destroyed.
            foreach (GameObject shadow in shadowList)
            {
                Destroy(shadow);
            }
            shadowList.Clear();
        }
    }
}
