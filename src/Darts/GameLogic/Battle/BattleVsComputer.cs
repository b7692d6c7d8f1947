/*
 * Runs a turn-based darts match between the human player and a computer opponent, on top of the
 * shared battle flow in BattleBase. The computer's darts live in two lists: npcDartList holds
 * darts ready to throw, and npcDartUsedList holds darts already thrown this turn. NpcStartToShoot
 * moves a dart from the first list to the second, and CollectNpcDarts moves them all back.
 * OnRoundCinematicOver alternates turns by flipping CurPlayer and either enabling player input or
 * starting a computer throw. ShootTargetZone turns a chosen board zone, a hit-or-miss flag and an
 * accuracy into a world-space aim point for the computer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RALTADEX.Common;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.Utility;

namespace RALTADEX.Darts.GameLogic.Battle
{
	public abstract class BattleVsComputer : BattleBase
	{
		/// <summary>
		/// The computer side: its scores and shot index, plus the prefab used to build its pooled
		/// darts.
		/// </summary>
		protected CharacterBase npc;
		protected Vector3 npcShootDestination;
		protected List<Dart> npcDartList = new List<Dart>();
		protected List<Dart> npcDartUsedList = new List<Dart>();
		protected bool playerFirst;
		/// <summary>
		/// Not read in this class.
		/// </summary>
		protected ArtificialIntelligence aiConfig;

		/// <summary>
		/// Builds the computer character and fills npcDartList from its dart prefab before any
		/// throw can take a dart from that list.
		/// </summary>
		protected override void OnAwake ()
		{
			base.OnAwake();

			playerFirst = true;
			npc = new CharacterBase(EPlayer.AI);
			LoadDartGameObject(npc.dartPrefab, npcDartList);
		}

		protected override void BeforeStartAnimation()
		{
			base.BeforeStartAnimation();

			// Returns darts left over from an earlier showing, so the match starts with a full
			// ready list.
			CollectNpcDarts();
		}

		protected override void AfterStartAnimation()
		{
			base.AfterStartAnimation();

			// Round numbering starts at 1; whoever throws first opens it.
			curRound = 1;
			if (playerFirst)
			{
				canShoot = true;
			}
			else
			{
				NpcShootDart();
			}

			commonBattleUI.NewRoundAnim(curRound);
		}

		/// <summary>
		/// Runs after each turn's cinematic: it shows the round score, clears both round scores,
		/// and hands the turn to the other side.
		/// </summary>
		protected override void OnRoundCinematicOver()
		{
			if (CurPlayer == EPlayer.AI)
			{
				commonBattleUI.playerScoreControl.NewRoundScore(player.CurrentScore);
			}
			else
			{
				commonBattleUI.npcScoreControl.NewRoundScore(npc.CurrentScore);
			}
			player.ResetRoundScore();
			npc.ResetRoundScore();

			// The round counter goes up only when the turn passes back to the side that threw
			// first, so one round is one turn per side.
			if (CurPlayer == EPlayer.Player)
			{
				if (!playerFirst)
				{
					curRound++;

					commonBattleUI.NewRoundAnim(curRound);
				}

				// Clears the player's darts and blocks input before the computer throws.
				CollectPlayerDarts();

				canShoot = false;
				CurPlayer = EPlayer.AI;
				NpcShootDart();
			}
			else
			{
				if (playerFirst)
				{
					curRound++;

					commonBattleUI.NewRoundAnim(curRound);
				}

				// The computer's darts go back to the ready list before the player's turn, so the
				// next computer turn has darts to take.
				CollectNpcDarts();

				canShoot = true;
				CurPlayer = EPlayer.Player;
			}
		}

		/// <summary>
		/// Resets each thrown dart (stopping any flight and restoring the physics step), restores
		/// its normal scale and hides it, then moves it back to the ready list. The used list is
		/// cleared after the loop, not inside it, because the loop is still walking that list.
		/// </summary>
		protected void CollectNpcDarts()
		{
			foreach (var dart in npcDartUsedList)
			{
				dart.ResetState();
				dart.transform.localScale = Vector3.one;
				dart.gameObject.SetActive(false);
				npcDartList.Add(dart);
			}
			npcDartUsedList.Clear();
		}

		/// <summary>
		/// Sends each landed dart's result to the character whose turn it is; subclasses score it
		/// through CheckShootResult.
		/// </summary>
		protected sealed override void OnDartShootTargetAction(ShootResult shootResult)
		{
			if (CurPlayer == EPlayer.Player)
			{
				CheckShootResult(player, shootResult);
			}
			else
			{
				CheckShootResult(npc, shootResult);
			}
		}

		/// <summary>
		/// Returns a random point on the board face within TargetRadius of its centre, rotated into
		/// the board's orientation. Easy, Normal and Hard all take the same path; any other
		/// difficulty value returns Vector3.zero.
		/// </summary>
		protected virtual Vector3 GetNpcShootDestination()
		{
			var position = Vector3.zero;
			switch (GameFrame.Instance.GetCurDifficulty())
			{
				case EDifficulty.Easy:
				case EDifficulty.Hard:
				case EDifficulty.Normal:
					var rnd = Random.insideUnitCircle;
					position = dartTarget.DartTrans.position + dartTarget.DartTrans.rotation * new Vector3(rnd.x, rnd.y, 0) * Random.Range(0f, dartTarget.TargetRadius);
					break;
			}
			return position;
		}

		/// <summary>
		/// Left empty for subclasses, which apply their game rules and then usually call
		/// ContinueToShoot or end the round.
		/// </summary>
		protected virtual void CheckShootResult(CharacterBase character, ShootResult shootResult){}

		/// <summary>
		/// When IncrementShootIndex reports that the character's throws are used up, the round is
		/// ended; otherwise the same side throws again: the player by having input re-enabled, the
		/// computer by a new delayed throw.
		/// </summary>
		protected void ContinueToShoot(CharacterBase character)
		{
			UnityLog.Log("Continue to shoot++");
			if (character.IncrementShootIndex())
			{
				UnityLog.Log("Will end current round");
				EndCurrentRound();
			}
			else
			{
				UnityLog.Log("Can continue to shoot next");
				if (CurPlayer == EPlayer.Player)
				{
					canShoot = true;
				}
				else
				{
					NpcShootDart();
				}
			}
		}

		/// <summary>
		/// True only for the side that throws second, on its final shot. For example, with
		/// playerFirst set, the player's last dart returns false and the computer's last dart
		/// returns true.
		/// </summary>
		protected bool OneRoundOver(CharacterBase character)
		{
			if( character.Character == EPlayer.Player )
			{
				return !playerFirst && character.IsFinalShot();
			}
			else
			{
				return playerFirst && character.IsFinalShot();
			}
		}

		protected bool CharacterTurnOver(CharacterBase character)
		{
			return character.IsFinalShot();
		}

		/// <summary>
		/// Runs the throw as a coroutine so the one-second delay does not block the frame.
		/// </summary>
		protected void NpcShootDart()
		{
			StartCoroutine(NpcStartToShoot());
		}

		/// <summary>
		/// Needs at least one dart in npcDartList; taking the dart at index 0 fails on an empty
		/// list, which CollectNpcDarts prevents by refilling the list before each computer turn.
		/// </summary>
		private IEnumerator NpcStartToShoot()
		{
			yield return new WaitForSeconds(1f);

			npcShootDestination = GetNpcShootDestination();

			UnityLog.Log("NPC shoot position: " + npcShootDestination);

			currentDart = npcDartList[0];
			npcDartList.RemoveAt(0);
			npcDartUsedList.Add(currentDart);

			currentDart.NpcShoot(dartTarget, cameraOrtho, npcShootDestination);
		}

		/// <summary>
		/// Aims the computer at a zone. The angle comes from the 18-degree sector for the score
		/// zone, and the radius comes from the ring band. The board's radii are expected to grow in
		/// this order: inner circle, outer circle, triple inner, triple outer, double inner, double
		/// outer. TargetDistanceThreshold keeps hits clear of ring borders. Misses are pushed past
		/// a border by a distance that grows as accuracy falls: at accuracy 100 the Lerp factor is
		/// 0, giving the smallest offset.
		/// </summary>
		protected Vector3 ShootTargetZone(TargetZone targetZone, bool shootTarget, float accuracy)
		{
			float shootAngle = 0;
			float angleOffset = 0;
			float shootHeightRadius = 0;
			float heightOffset = 0;
			int scoreZoneIndex;

			if (targetZone.scoreZone == EScoreZone.Score_Bullseye)
			{
				// The bull is circular, so any angle works and only the radius decides hit or
				// miss.
				shootAngle = Random.Range(0, 360f);
				if (targetZone.timesZone == ETimesZone.Single)
				{
					if (shootTarget)
					{
						shootHeightRadius = Random.Range(dartTarget.InnerCircleRadius + dartTarget.TargetDistanceThreshold, dartTarget.OutterCircleRadius - dartTarget.TargetDistanceThreshold);
						UnityLog.Log(string.Format("Shoot single Bullseye, angleOffset:{0}, distance:{1}", angleOffset, shootHeightRadius));
					}
					else
					{
						// For example, accuracy 75 gives a factor of 0.25, so the offset is a
						// quarter of the way from the threshold to TargetMissRadius beyond the
						// outer bull ring.
						heightOffset = Mathf.Lerp(dartTarget.TargetDistanceThreshold, dartTarget.TargetMissRadius, 1 - accuracy/100f);
						shootHeightRadius = dartTarget.OutterCircleRadius + heightOffset;
						UnityLog.Log(string.Format("Miss Shoot single Bullseye, angleOffset:{0}, distanceOffset:{1}, accuracy:{2}", angleOffset, heightOffset, accuracy));
					}
				}
				else
				{
					if (shootTarget)
					{	
						shootHeightRadius = Random.Range(0, dartTarget.InnerCircleRadius - dartTarget.TargetDistanceThreshold);
						UnityLog.Log(string.Format("Shoot Bullseye, angleOffset:{0}, distance:{1}", angleOffset, shootHeightRadius));
					}
					else
					{
						UnityLog.Log(dartTarget.TargetDistanceThreshold + " : " + dartTarget.TargetMissRadius);
						heightOffset = Mathf.Lerp(dartTarget.TargetDistanceThreshold, dartTarget.TargetMissRadius, 1 - accuracy/100f);
						shootHeightRadius = dartTarget.InnerCircleRadius + heightOffset;
						UnityLog.Log(string.Format("Miss Shoot Bullseye, angleOffset:{0}, distanceOffset:{1}, accuracy:{2}", angleOffset, heightOffset, accuracy));
					}
				}
			}
			else
			{
				scoreZoneIndex = GameUtil.GetTargetScoreZoneIndex((int)targetZone.scoreZone);
				// Each of the 20 sectors spans 18 degrees, so a jitter of plus or minus 7 degrees
				// keeps the throw inside the sector's plus or minus 9 degree half-width.
				shootAngle = 18 * scoreZoneIndex;
				if (targetZone.timesZone == ETimesZone.Single)
				{
					if (shootTarget)
					{
						shootAngle += Random.Range(0f, 14f) - 7f;
						// A single can land in either single band, the one inside the triple ring
						// or the one outside it, each picked with equal chance.
						if (Random.Range(0, 100f) < 50f)
						{
							shootHeightRadius = Random.Range(dartTarget.OutterCircleRadius + dartTarget.TargetDistanceThreshold,
							                                  dartTarget.TrippleZoneInnerRadius - dartTarget.TargetDistanceThreshold);
						}
						else
						{
							shootHeightRadius = Random.Range(dartTarget.TrippleZoneOutterRaidus + dartTarget.TargetDistanceThreshold,
							                                  dartTarget.DoubleZoneInnerRadius - dartTarget.TargetDistanceThreshold);
						}
						UnityLog.Log(string.Format("Shoot single scoreZone {0}, angleOffset:{1}, distance:{2}", targetZone.ToString(), angleOffset, shootHeightRadius));

					}
					else
					{
						angleOffset = Mathf.Lerp(gameConfiguration.missAngleRange.x,
						                          gameConfiguration.missAngleRange.y,
						                          1 - accuracy/100f);
						// Starting at 9 degrees puts the dart just past the sector edge, and the
						// accuracy offset pushes it further into a neighbouring sector.
						shootAngle += Random.Range(0f, 100f) < 50f ? 9f + angleOffset : -9f - angleOffset;
						shootHeightRadius = Random.Range(dartTarget.OutterCircleRadius + dartTarget.TargetDistanceThreshold, 
						                                 dartTarget.DoubleZoneOutterRadius - dartTarget.TargetDistanceThreshold);
						UnityLog.Log(string.Format("Miss Shoot single scoreZone {0}, angleOffset:{1}, distance:{2}", targetZone.ToString(), angleOffset, shootHeightRadius));
					}
				}
				else if (targetZone.timesZone == ETimesZone.Double)
				{
					shootAngle += Random.Range(0f, 14f) - 7f;
					if (shootTarget)
					{
						shootHeightRadius = Random.Range(dartTarget.DoubleZoneInnerRadius + dartTarget.TargetDistanceThreshold, 
						                                 dartTarget.DoubleZoneOutterRadius - dartTarget.TargetDistanceThreshold);

						UnityLog.Log(string.Format("Shoot double scoreZone {0}, angleOffset:{1}, distance:{2}", targetZone.ToString(), angleOffset, shootHeightRadius));

					}
					else
					{
						heightOffset = Mathf.Lerp(dartTarget.TargetDistanceThreshold, dartTarget.TargetMissRadius, 1 - accuracy/100f);
						
						// A missed double lands inside the double ring 70% of the time and outside
						// the board edge otherwise.
						if (Random.Range(0, 100f) < 70f)
						{
							shootHeightRadius = dartTarget.DoubleZoneInnerRadius - heightOffset;
						}
						else
						{
							shootHeightRadius = dartTarget.DoubleZoneOutterRadius + heightOffset;
						}
						UnityLog.Log(string.Format("Miss Shoot double scoreZone {0}, angleCenter:{1}, distanceOffset:{2}, accuracy:{3}",targetZone.ToString(), shootAngle, heightOffset, accuracy));
					}
				}
				else if (targetZone.timesZone == ETimesZone.Tripple)
				{
					shootAngle += Random.Range(0f, 14f) - 7f;
					if (shootTarget)
					{
						shootHeightRadius = Random.Range(dartTarget.TrippleZoneInnerRadius + dartTarget.TargetDistanceThreshold, 
						                                 dartTarget.TrippleZoneOutterRaidus - dartTarget.TargetDistanceThreshold);

						UnityLog.Log(string.Format("Shoot tripple scoreZone {0}, angleCenter:{1}, distance:{2}", targetZone.ToString(), shootAngle, shootHeightRadius));

					}
					else
					{
						heightOffset = Mathf.Lerp(dartTarget.TargetDistanceThreshold, dartTarget.TargetMissRadius, 1 - accuracy/100f);
						
						if (Random.Range(0, 100f) < 50f)
						{
							shootHeightRadius = dartTarget.TrippleZoneInnerRadius - heightOffset;
						}
						else
						{
							shootHeightRadius = dartTarget.TrippleZoneOutterRaidus + heightOffset;
						}
						UnityLog.Log(string.Format("Miss Shoot tripple scoreZone {0}, angleCenter:{1}, distanceOffset:{2}, accuracy:{3}",targetZone.ToString(), shootAngle, heightOffset, accuracy));
					}
				}
				else
				{
					// Any other times-zone uses the full single-to-double radius span, so only the
					// angle decides hit or miss.
					shootHeightRadius = Random.Range(dartTarget.OutterCircleRadius + dartTarget.TargetDistanceThreshold, 
					                                  dartTarget.DoubleZoneOutterRadius - dartTarget.TargetDistanceThreshold);
					if (shootTarget)
					{
						shootAngle += Random.Range(0f, 14f) - 7f;
					}
					else
					{
						angleOffset = Mathf.LerpAngle(gameConfiguration.missAngleRange.x, 
						                                 gameConfiguration.missAngleRange.y, 1 - accuracy/100f);
						shootAngle += Random.Range(0f, 100f) < 50f ? 9f + angleOffset : -9f - angleOffset;
					}
				}
			}

			// Rotates the board's up direction by shootAngle about the board's forward axis, then
			// scales it by the chosen radius from the board centre.
			return dartTarget.DartTrans.position + Quaternion.AngleAxis(shootAngle, dartTarget.DartTrans.forward) * dartTarget.ShootUpDirection * shootHeightRadius;
		}
	}
}
