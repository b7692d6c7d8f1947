/*
 * Static helpers for searching a transform hierarchy, normalizing angles, measuring distance along
 * a direction and putting thousands separators in gold amounts.
 */
using UnityEngine;

namespace RALTADEX.Common.Utility
{
    public static class Util
    {
        public static GameObject FindChild(GameObject parent, string childName)
        {
            Transform targetTrans = FindChild(parent.transform,childName);
            if(targetTrans!=null)
            {
                return targetTrans.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Depth-first search that checks parent itself first, then each child in order; returns
        /// the first match, or null when none is found.
        /// </summary>
        public static Transform FindChild(Transform parent, string childName)
        {
            if (childName == parent.name)
            {
                return parent;
            }
            else
            {
                Transform targetTrans = null;
                for (int i = 0; i < parent.childCount; i++)
                {
                    targetTrans = FindChild(parent.GetChild(i), childName);
                    if (targetTrans != null)
                    {
                        break;
                    }
                }

                return targetTrans;
            }
        }

        /// <summary>
        /// 角度歸一化
        /// 將角度限制在(-180,180]之間 保留符號
        /// </summary>
        public static float GetNormalizedAngle(float angle)
        {
            if (angle < -180)
            {
                // Shifts by whole turns: -190 gives (int)10 / 360 + 1 = 1 turn, so 170; 190 gives
                // 190 - 360 = -170.
                angle += (((int)(Mathf.Abs(angle) - 180) / 360 + 1) * 360);
            }
            else if (angle > 180)
            {
                angle -= (((int)(angle - 180) / 360 + 1) * 360);
            }
            return angle;
        }

        public static float GetDirectionDistance(Vector3 v1, Vector3 v2, Vector3 direction)
        {
            Vector3 diff = v1 - v2;
            // Projects v1 - v2 onto the direction's unit vector: v1 (3,4,0), v2 zero and direction
            // (2,0,0) give 3; the Value variant keeps the sign, negative when v1 lies behind v2.
            float dis = Vector3.Dot(diff, direction.normalized);
            return Mathf.Abs(dis);
        }

        public static float GetDirectionDistanceValue(Vector3 v1, Vector3 v2, Vector3 direction)
        {
            Vector3 diff = v1 - v2;
            float dis = Vector3.Dot(diff, direction.normalized);
            return dis;
        }

        public static string FormatGold(this int gold)
        {
            string goldStr = gold.ToString();
            int goldStrLength = goldStr.Length;
            // Positions come from the original length and insertion goes right to left, so earlier
            // indices stay valid: 1234567 gets a comma at 4, then at 1, giving "1,234,567".
            for (int i = 1; goldStrLength > 3 * i; i++)
            {
                goldStr = goldStr.Insert(goldStrLength - 3 * i, ",");
            }
            return goldStr;
        }

    }
}
