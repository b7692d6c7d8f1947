/*
 * Holds where a dart landed, the ring zone it hit and its sector score; FinalScore applies the
 * fixed bull values and the double and triple multipliers.
 */
using UnityEngine;

namespace RALTADEX.Darts.GameLogic.Battle
{
	public struct ShootResult
	{
		public Vector3 shootPos;
		public ETargetZone zone;
		public int score;

		/// <summary>
		/// For example, a sector score of 20 in TrippleZone gives 60; Bullseye always gives 50,
		/// whatever the score is.
		/// </summary>
		public int FinalScore()
		{
			switch (zone)
			{
				case ETargetZone.Bullseye:
					return 50;
				case ETargetZone.SingleBull:
					return 25;
				case ETargetZone.InnerZone:
				case ETargetZone.OutterZone:
					return score;
				case ETargetZone.TrippleZone:
					return 3 * score;
				case ETargetZone.DoubleZone:
					return 2 * score;
				case ETargetZone.Miss:
					return 0;
				default:
					return 0;
			}
		}

		public override string ToString()
		{
			return string.Format("Zone:{0}/Score:{1}", zone.ToString(), score);
		}
	}
}
