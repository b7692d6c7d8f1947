/*
 * Runs the 501-style countdown game against a computer opponent. Both sides start from initiaScore
 * and each dart's score is subtracted; a dart that leaves exactly zero on a double or double bull
 * wins, while leaving one or less any other way busts the round. SetCharacterRemainScore is the
 * shared checkout finder. CheckShootResult and OnRoundCinematicOver call it to highlight a
 * suggested target for the human player below Hard difficulty, and GetNpcShootDestination calls it
 * to pick the computer's aim. Its results travel through playerRemainZone and npcRemainZone,
 * indexed by dart number within the round. Battle501 only supplies the starting score and
 * difficulty-specific AI settings in OnAwake.
 */
using System;
using System.Collections.Generic;
using RALTADEX.Common;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.Utility;
using UnityEngine;

namespace RALTADEX.Darts.GameLogic.Battle
{
    public abstract class Battle301501Base : BattleVsComputer
    {
        /// <summary>
        /// Starting score copied into both sides by InitializePlayerScore; subclasses set it, as
        /// Battle501 does in OnAwake, and until then it is 0.
        /// </summary>
        protected int initiaScore;

        protected Battle301501Base()
        {
        }

        protected override void BeforeStartAnimation()
        {
            base.BeforeStartAnimation();
        }

        protected override void AfterStartAnimation()
        {
            base.AfterStartAnimation();

            commonBattleUI.Activate(true);
        }

        protected override void InitializePlayerScore()
        {
            // Both sides restart from the starting score with cleared round scores, so the bust
            // rollback in CheckShootResult has nothing stale to add back.
            player.CurrentScore = initiaScore;
            npc.CurrentScore = initiaScore;
            player.ResetRoundScore();
            npc.ResetRoundScore();

            commonBattleUI.playerScoreControl.NewRoundScore(initiaScore);
            commonBattleUI.npcScoreControl.NewRoundScore(initiaScore);
        }

        protected override void OnRoundCinematicOver()
        {
            base.OnRoundCinematicOver();

            // 170 is the highest score finishable in three darts (treble 20, treble 20, double
            // bull), so above it no checkout exists and the search is skipped; Hard gets no hints.
            // Entry 0 of playerRemainZone is the suggestion for the round's first dart.
            if (CurPlayer == EPlayer.Player && player.CurrentScore <= 170 && Difficulty != EDifficulty.Hard)
            {
                var hasCheckout = SetCharacterRemainScore(player);
                if (hasCheckout)
                {
                    highlightControl.HighlightZone(playerRemainZone[0], dartTarget);
                }
            }
        }

        protected override void CheckShootResult(CharacterBase character, ShootResult shootResult)
        {
            UnityLog.Log("Enter 301501 CheckShootResult");

            //Hide the highlight
            highlightControl.HideHightlight();

            // afterScore is what would remain if this dart counted; CurrentScore is only changed
            // once the outcome is known, which the bust rollback below relies on.
            int damage = shootResult.FinalScore();
            int afterScore = character.CurrentScore - damage;
            int curIndex = character.CurShootIndex;

            // Remaining 1 also fails because no double can finish it. Example: with 32 left,
            // double 16 gives 0 and wins, single 16 gives 16 and play continues, treble 11 (33)
            // gives -1 and busts.
            if (afterScore <= 1)
            {
                UnityLog.Log("afterScore < 1 : " + afterScore);
                if (afterScore == 0 &&
                    (shootResult.zone == ETargetZone.DoubleZone ||
                        shootResult.zone == ETargetZone.DoubleBull))
                {
                    UnityLog.Log("Win " + character);

                    character.CurrentScore = 0;
                    character.RecordShootResult(damage);

                    scoreText.text = damage.ToString();

                    PlayerWin = character.Character == EPlayer.Player;

                    PlayResultCinematic();
                }
                else
                {
                    UnityLog.Log("Bust");
                    //Bust!
                    for (var i = curIndex - 1; i >= 0; i--)
                    {
                        character.CurrentScore += character.GetRoundScore(i);
                    }
                    character.ResetRoundScore();

                    EndCurrentRound();
                    scoreText.text = "Bust!";
                }
            }
            else
            {
                UnityLog.Log("Not enough");
                character.CurrentScore -= damage;
                character.RecordShootResult(damage);

                scoreText.text = damage.ToString();

                UnityLog.Log("continue to shoot");
                ContinueToShoot(character);

                // This reads player.CurShootIndex as left by ContinueToShoot to choose which
                // playerRemainZone entry to highlight, after a fresh search from the reduced
                // score; the bound of 2 keeps the lookup inside the three-entry array.
                if (character.Character == EPlayer.Player && player.CurShootIndex <= 2 && Difficulty != EDifficulty.Hard)
                {
                    UnityLog.Log("Try to find solution");
                    var hasCheckout = SetCharacterRemainScore(player);
                    if (hasCheckout)
                    {
                        UnityLog.Log("Found solution");
                        highlightControl.HighlightZone(playerRemainZone[player.CurShootIndex], dartTarget);
                    }
                }
            }

            // curIndex was captured before the shot was processed, so the UI slot is the dart just
            // thrown; after a bust the shown total is the restored score.
            commonBattleUI.SetScore(character.Character, curIndex, damage, character.CurrentScore);
            UnityLog.Log("UIScore set");
        }

        /// <summary>
        /// One candidate checkout route: remainZones holds a target per dart slot of the round (0
        /// to 2), filled from CurIndex onward, so the route's first dart sits at CurIndex and its
        /// finishing double at the last filled slot.
        /// </summary>
        private class AvailableZone
        {
            public TargetZone[] remainZones;
            public AvailableZone(int curIndex, int endIndex)
            {
                CurIndex = curIndex;
                remainZones = new TargetZone[3];
            }
            public int CurIndex { get; private set; }
            public int EndIndex { get; private set; }
        }

        /// <summary>
        /// Suggested target per dart slot, written by SetCharacterRemainScore; only slots from the
        /// current dart onward are rewritten, so earlier slots keep values from previous searches.
        /// </summary>
        protected TargetZone[] playerRemainZone = new TargetZone[3];
        protected TargetZone[] npcRemainZone = new TargetZone[3];

        /// <summary>
        /// Set character's remain score zone, so that it can be finish in following shots
        /// </summary>
        protected bool SetCharacterRemainScore(CharacterBase character)
        {
            // Searches for a way to reach exactly zero with the darts left in the round, ending on
            // a double, and writes the chosen route into the character's remain-zone array,
            // returning true if one was found. scores is indexed by multiplier (1 single, 2
            // double, 3 treble) and each entry lists base values; the early breaks below assume
            // those lists are ascending.
            List<AvailableZone> oneShotZones = new List<AvailableZone>();
            List<AvailableZone> twoShotZones = new List<AvailableZone>();
            List<AvailableZone> threeShotZones = new List<AvailableZone>();

            var scores = GameFrame.Instance.DartAllScores;
            var shootIndex = character.CurShootIndex;
            // Darts left in this round including the current one: shootIndex 0 gives 3, shootIndex
            // 2 gives 1.
            int remainShot = 3 - shootIndex;

            // One-dart finishes: a double whose value equals the remaining score, e.g. 40 left
            // matches double 20.
            List<int> zone2 = scores[2];
            foreach (var q in zone2)
            {
                int scoreInDouble = q * 2;
                if (scoreInDouble == character.CurrentScore)
                {
                    AvailableZone route = new AvailableZone(shootIndex, shootIndex);
                    route.remainZones[shootIndex].scoreZone = (EScoreZone)q;
                    route.remainZones[shootIndex].timesZone = ETimesZone.Double;
                    oneShotZones.Add(route);
                }
            }

            // Reserves the dart the finishing double will use; what is left counts darts available
            // before it.
            remainShot--;

            if (remainShot > 0)
            {
                // Two-dart routes: for each double not above the score, the rest (next) must be
                // hit exactly by one single, double or treble. Example: 50 left, double 20 leaves
                // 10, matched by single 10 or double 5; each match becomes a route with that setup
                // dart first and the double last.
                foreach (var q in zone2)
                {
                    int scoreInDouble = q * 2;
                    if (scoreInDouble > character.CurrentScore)
                    {
                        // Once one double overshoots, every later one does too, given the
                        // ascending order.
                        break;
                    }
                    var next = character.CurrentScore - scoreInDouble;

                    for (int i = 1; i <= 3; i++)
                    {
                        var zoneScore = scores[i];

                        foreach (var t in zoneScore)
                        {
                            int finalScoreTmp = t * i;
                            if (finalScoreTmp == next)
                            {
                                AvailableZone route = new AvailableZone(shootIndex, shootIndex + 1);
                                route.remainZones[shootIndex].scoreZone = (EScoreZone)t;
                                route.remainZones[shootIndex].timesZone = (ETimesZone)i;
                                route.remainZones[shootIndex + 1].scoreZone = (EScoreZone)q;
                                route.remainZones[shootIndex + 1].timesZone = ETimesZone.Double;

                                twoShotZones.Add(route);
                            }
                            else if (finalScoreTmp < next)
                            {
                                int next1 = next - finalScoreTmp;
                                // A third dart can cover the gap next1 only when shootIndex is 0,
                                // since remainShot is still 2 here only in that case.
                                if (remainShot - 1 > 0)
                                {
                                    for (int j = 1; j <= 3; j++)
                                    {
                                        var endZoneScore = scores[j];
                                        foreach (var f in endZoneScore)
                                        {
                                            // Larger values in this ascending list would overshoot
                                            // next1 as well.
                                            if (f * j > next1)
                                            {
                                                break;
                                            }
                                            else if (f * j == next1)
                                            {
                                                // Route order is f, then t, then the double q, the
                                                // reverse of the order the loops found them; e.g.
                                                // 100 left could be treble 20, single 20, double 10.
                                                AvailableZone route = new AvailableZone(shootIndex, shootIndex + 2);
                                                route.remainZones[shootIndex].scoreZone = (EScoreZone)f;
                                                route.remainZones[shootIndex].timesZone = (ETimesZone)j;
                                                route.remainZones[shootIndex + 1].scoreZone = (EScoreZone)t;
                                                route.remainZones[shootIndex + 1].timesZone = (ETimesZone)i;
                                                route.remainZones[shootIndex + 2].scoreZone = (EScoreZone)q;
                                                route.remainZones[shootIndex + 2].timesZone = ETimesZone.Double;
                                                threeShotZones.Add(route);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Fewest darts win: a one-dart finish takes the first match, while two- and three-dart
            // finishes pick uniformly among all matches, so suggestions can change between calls.
            if (oneShotZones.Count > 0)
            {
                AvailableZone route = oneShotZones[0];
                if (character.Character == EPlayer.Player)
                {
                    playerRemainZone[shootIndex].scoreZone = route.remainZones[route.CurIndex].scoreZone;
                    playerRemainZone[shootIndex].timesZone = route.remainZones[route.CurIndex].timesZone;
                }
                else
                {
                    npcRemainZone[shootIndex].scoreZone = route.remainZones[route.CurIndex].scoreZone;
                    npcRemainZone[shootIndex].timesZone = route.remainZones[route.CurIndex].timesZone;
                }
                return true;
            }
            else if (twoShotZones.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so every list index is
                // reachable and none past the end.
                AvailableZone route = twoShotZones[UnityEngine.Random.Range(0, twoShotZones.Count)];
                if (character.Character == EPlayer.Player)
                {
                    playerRemainZone[shootIndex].scoreZone = route.remainZones[route.CurIndex].scoreZone;
                    playerRemainZone[shootIndex].timesZone = route.remainZones[route.CurIndex].timesZone;

                    playerRemainZone[shootIndex + 1].scoreZone = route.remainZones[route.CurIndex + 1].scoreZone;
                    playerRemainZone[shootIndex + 1].timesZone = route.remainZones[route.CurIndex + 1].timesZone;
                }
                else
                {
                    npcRemainZone[shootIndex].scoreZone = route.remainZones[route.CurIndex].scoreZone;
                    npcRemainZone[shootIndex].timesZone = route.remainZones[route.CurIndex].timesZone;

                    npcRemainZone[shootIndex + 1].scoreZone = route.remainZones[route.CurIndex + 1].scoreZone;
                    npcRemainZone[shootIndex + 1].timesZone = route.remainZones[route.CurIndex + 1].timesZone;
                }
                return true;
            }
            else if (threeShotZones.Count > 0)
            {
                AvailableZone route = threeShotZones[UnityEngine.Random.Range(0, threeShotZones.Count)];
                if (character.Character == EPlayer.Player)
                {
                    playerRemainZone[shootIndex].scoreZone = route.remainZones[route.CurIndex].scoreZone;
                    playerRemainZone[shootIndex].timesZone = route.remainZones[route.CurIndex].timesZone;

                    playerRemainZone[shootIndex + 1].scoreZone = route.remainZones[route.CurIndex + 1].scoreZone;
                    playerRemainZone[shootIndex + 1].timesZone = route.remainZones[route.CurIndex + 1].timesZone;

                    playerRemainZone[shootIndex + 2].scoreZone = route.remainZones[route.CurIndex + 2].scoreZone;
                    playerRemainZone[shootIndex + 2].timesZone = route.remainZones[route.CurIndex + 2].timesZone;
                }
                else
                {
                    npcRemainZone[shootIndex].scoreZone = route.remainZones[route.CurIndex].scoreZone;
                    npcRemainZone[shootIndex].timesZone = route.remainZones[route.CurIndex].timesZone;

                    npcRemainZone[shootIndex + 1].scoreZone = route.remainZones[route.CurIndex + 1].scoreZone;
                    npcRemainZone[shootIndex + 1].timesZone = route.remainZones[route.CurIndex + 1].timesZone;

                    npcRemainZone[shootIndex + 2].scoreZone = route.remainZones[route.CurIndex + 2].scoreZone;
                    npcRemainZone[shootIndex + 2].timesZone = route.remainZones[route.CurIndex + 2].timesZone;
                }
                return true;
            }
            else
            {
                // No exact finish fits in the remaining darts; both remain arrays are left
                // unchanged.
                return false;
            }
        }

        protected override Vector3 GetNpcShootDestination()
        {
            // Aims the computer's dart as a point on the board: a radius from DartTrans along
            // ShootUpDirection, rotated by an angle about the board's forward axis. With 170 or
            // less left it tries to follow a checkout; otherwise, or when no route exists or the
            // detect roll fails, it falls back to a zone list chosen by detect chance.
            Vector3 destination = Vector3.zero;
            float curRadius = 0;
            float curAngle = 0;

            // These per-round values come from aiConfig; the two success flags decide below
            // whether the dart hits its zone or misses on purpose.
            float roundAccuracy = aiConfig.GetRoundAccuracy(curRound);
            float roundDetectChance = aiConfig.GetRoundDetectChance(curRound);
            var detectTargetSuccess = aiConfig.DetectTargetZone(curRound);
            var shootTargetSuccess = aiConfig.ShootTarget(curRound);

            EScoreZone shootZone = EScoreZone.Score_01;
            ETimesZone timesZone = ETimesZone.All;
            if (npc.CurrentScore <= 170)
            {
                var canBeShoot = false;
                // The assignment inside the condition keeps canBeShoot for the check below; the
                // aim is the entry for the NPC's current dart.
                if (canBeShoot = SetCharacterRemainScore(npc))
                {
                    UnityLog.Log("Score can be reached, found solution:" + npcRemainZone[0] + npcRemainZone[1] + npcRemainZone[2]);
                    shootZone = npcRemainZone[npc.CurShootIndex].scoreZone;
                    timesZone = npcRemainZone[npc.CurShootIndex].timesZone;
                }

                if (detectTargetSuccess && canBeShoot)
                {
                    if (shootZone == EScoreZone.Score_Bullseye)
                    {
                        if (timesZone == ETimesZone.Double)
                        {
                            // Any angle lands in the bull, so only the radius matters; the
                            // threshold margin keeps the point off the ring edge.
                            curAngle = UnityEngine.Random.Range(0f, 360f);
                            if (shootTargetSuccess)
                            {
                                //set in bullseye
                                UnityLog.Log("Find bullseye, shoot bullseye");
                                curRadius = UnityEngine.Random.Range(0, dartTarget.InnerCircleRadius - dartTarget.TargetDistanceThreshold);
                                destination = dartTarget.DartTrans.position +
                                             Quaternion.AngleAxis(curAngle, dartTarget.DartTrans.forward) * dartTarget.ShootUpDirection * curRadius;
                            }
                            else
                            {
                                //miss bullseye
                                UnityLog.Log("Find bullseye, miss shoot bullseye");
                                // Miss distance grows as accuracy falls: the lerp factor is 1 -
                                // accuracy/100, so accuracy 100 misses by just the threshold and
                                // accuracy 0 by TargetMissRadius; at 75 it is a quarter of the way
                                // between them.
                                var expandMultiplier = Mathf.Lerp(dartTarget.TargetDistanceThreshold, dartTarget.TargetMissRadius, 1 - roundAccuracy / 100);
                                curRadius = dartTarget.InnerCircleRadius + expandMultiplier;
                                destination = dartTarget.DartTrans.position +
                                             Quaternion.AngleAxis(curAngle, dartTarget.DartTrans.forward) * dartTarget.ShootUpDirection * curRadius;
                            }
                        }
                        else
                        {
                            if (shootTargetSuccess)
                            {
                                //set in single 25
                                UnityLog.Log("Find single bullseye, shoot singleBulls bullseye");
                                // Radius inside the single-bull ring between InnerCircleRadius and
                                // OutterCircleRadius, kept a threshold away from both edges.
                                curRadius = UnityEngine.Random.Range(dartTarget.InnerCircleRadius + dartTarget.TargetDistanceThreshold,
                                    dartTarget.OutterCircleRadius - dartTarget.TargetDistanceThreshold);
                                destination = dartTarget.DartTrans.position + Quaternion.AngleAxis(curAngle,
                                    dartTarget.DartTrans.forward) * dartTarget.ShootUpDirection *
                                              curRadius;
                            }
                            else
                            {
                                //miss 25
                                UnityLog.Log("Find single bullseye, miss shoot singleBulls bullseye");
                                var expandMultiplier = Mathf.Lerp(dartTarget.TargetDistanceThreshold, dartTarget.TargetMissRadius, 1 - roundAccuracy / 100);
                                curRadius = dartTarget.OutterCircleRadius + expandMultiplier;
                                destination = dartTarget.DartTrans.position + Quaternion.AngleAxis(curAngle,
                                    dartTarget.DartTrans.forward) * dartTarget.ShootUpDirection *
                                              curRadius;
                            }
                        }
                        return destination;
                    }
                    else
                    {
                        var index = GameUtil.GetTargetScoreZoneIndex((int)shootZone);
                        // Segments are 18 degrees wide (20 per turn); the symmetric jitter below
                        // treats 18 * index as the segment's centre.
                        curAngle = 18 * index;
                        if (shootTargetSuccess)
                        {
                            UnityLog.Log("Find and shoot: " + shootZone.ToString() + timesZone.ToString());

                            // Jitter of up to 7 degrees either way stays inside the segment's
                            // 9-degree half-width with a 2-degree margin.
                            curAngle += UnityEngine.Random.Range(0f, 14f) - 7f; //shoot inside target zone
                            if (timesZone == ETimesZone.Single)
                            {
                                // A single can be hit in either single band, inner (between bull
                                // and treble ring) or outer (between treble and double rings),
                                // each with equal chance.
                                bool expand = UnityEngine.Random.Range(0f, 100f) < 50f;
                                curRadius = expand ?
                                    UnityEngine.Random.Range(dartTarget.OutterCircleRadius + dartTarget.TargetDistanceThreshold,
                                        dartTarget.TrippleZoneInnerRadius - dartTarget.TargetDistanceThreshold) :
                                    UnityEngine.Random.Range(dartTarget.TrippleZoneOutterRaidus + dartTarget.TargetDistanceThreshold,
                                        dartTarget.DoubleZoneInnerRadius - dartTarget.TargetDistanceThreshold);

                            }
                            else if (timesZone == ETimesZone.Double)
                            {
                                curRadius = UnityEngine.Random.Range(dartTarget.DoubleZoneInnerRadius + dartTarget.TargetDistanceThreshold,
                                    dartTarget.DoubleZoneOutterRadius - dartTarget.TargetDistanceThreshold);
                            }
                            else if (timesZone == ETimesZone.Tripple)
                            {
                                curRadius = UnityEngine.Random.Range(dartTarget.TrippleZoneInnerRadius + dartTarget.TargetDistanceThreshold,
                                    dartTarget.TrippleZoneOutterRaidus - dartTarget.TargetDistanceThreshold);
                            }
                            else
                            {
                                // Other multipliers accept any ring from the bull's edge to the
                                // double's outer edge.
                                curRadius = UnityEngine.Random.Range(dartTarget.OutterCircleRadius + dartTarget.TargetDistanceThreshold,
                                    dartTarget.DoubleZoneOutterRadius - dartTarget.TargetDistanceThreshold);
                            }

                            destination = dartTarget.DartTrans.position +
                                             Quaternion.AngleAxis(curAngle, dartTarget.DartTrans.forward) * dartTarget.ShootUpDirection * curRadius;
                        }
                        else
                        {
                            //shot outside target zone
                            UnityLog.Log("Find and miss shoot score zone: " + shootZone.ToString() + timesZone.ToString());
                            // A double is missed short: the radius falls between the double ring's
                            // inner edge minus the accuracy-based offset and that edge minus the
                            // threshold, nearer the centre than the ring.
                            if (timesZone == ETimesZone.Double)
                            {
                                curAngle += UnityEngine.Random.Range(0f, 14f) - 7f;

                                var expandMultiplier = Mathf.Lerp(dartTarget.TargetDistanceThreshold, dartTarget.TargetMissRadius, 1 - roundAccuracy / 100);
                                UnityLog.Log("DoubleZone miss offset: " + expandMultiplier + " roundAccuracy: " + roundAccuracy);
                                curRadius = UnityEngine.Random.Range(dartTarget.DoubleZoneInnerRadius - expandMultiplier,
                                    dartTarget.DoubleZoneInnerRadius - dartTarget.TargetDistanceThreshold);
                            }
                            else if (timesZone == ETimesZone.Tripple)
                            {
                                curAngle += UnityEngine.Random.Range(0f, 14f) - 7f;
                                // A treble is missed on either side with equal chance, by up to
                                // the accuracy-based offset outside or inside the treble ring.
                                bool outExpand = UnityEngine.Random.Range(0f, 100f) < 50f;
                                var expandMultiplier = Mathf.Lerp(dartTarget.TargetDistanceThreshold, dartTarget.TargetMissRadius, 1 - roundAccuracy / 100);
                                curRadius = outExpand ?
                                    UnityEngine.Random.Range(dartTarget.TrippleZoneOutterRaidus + dartTarget.TargetDistanceThreshold,
                                        dartTarget.TrippleZoneOutterRaidus + expandMultiplier) :
                                    UnityEngine.Random.Range(dartTarget.TrippleZoneInnerRadius - expandMultiplier,
                                        dartTarget.TrippleZoneInnerRadius - dartTarget.TargetDistanceThreshold);

                                UnityLog.Log("TrippleZone miss outExpand? " + outExpand + " offset: " + expandMultiplier + " roundAccuracy: " + roundAccuracy);
                            }
                            else
                            {
                                // Singles are missed sideways: the angle moves past the segment
                                // edge (9 degrees) by a further offset lerped from missAngleRange
                                // by inaccuracy, left or right with equal chance, into a
                                // neighbouring number.
                                var angleExpand = Mathf.LerpAngle(gameConfiguration.missAngleRange.x, gameConfiguration.missAngleRange.y, 1 - roundAccuracy / 100);
                                curAngle += UnityEngine.Random.Range(0f, 100f) < 50f ? -9 - angleExpand : 9 + angleExpand;
                                curRadius = UnityEngine.Random.Range(dartTarget.OutterCircleRadius + dartTarget.TargetDistanceThreshold, dartTarget.DoubleZoneOutterRadius - dartTarget.TargetDistanceThreshold);
                                UnityLog.Log("Single Zone miss angle offset: " + angleExpand + " roundAccuracy:" + roundAccuracy);
                            }

                            destination = dartTarget.DartTrans.position +
                                             Quaternion.AngleAxis(curAngle, dartTarget.DartTrans.forward) * dartTarget.ShootUpDirection * curRadius;
                        }

                        return destination;
                    }
                }
            }

            // Fallback: zone groups carry the detect level needed to use them, sorted ascending in
            // place on the config list each call. The loop stops at the first group whose level
            // exceeds roundDetectChance and the group before it is used, the highest level not
            // above the chance; if every level is reached the last group is used. Example: levels
            // 20, 50, 80 with chance 60 stop at index 2 and use the 50 group.
            var detectConfig = aiConfig as AIDetectTargetZone;
            detectConfig.availiableZoneList.Sort(
                (AIDetectTargetZone.AIAvailableDetectZone x, AIDetectTargetZone.AIAvailableDetectZone y) =>
                {
                    return x.detectInterlligence.CompareTo(y.detectInterlligence);
                }
            );

            int zoneIndex = 0;
            List<TargetZone> detectZonelist = new List<TargetZone>();

            for (zoneIndex = 0; zoneIndex < detectConfig.availiableZoneList.Count; zoneIndex++)
            {
                if (roundDetectChance < detectConfig.availiableZoneList[zoneIndex].detectInterlligence)
                {
                    break;
                }
            }

            if (zoneIndex == detectConfig.availiableZoneList.Count)
            {
                detectZonelist = detectConfig.availiableZoneList[zoneIndex - 1].detectZoneList;
            }
            else if (zoneIndex - 1 >= 0)
            {
                detectZonelist = detectConfig.availiableZoneList[zoneIndex - 1].detectZoneList;
            }
            else
            {
                UnityLog.LogError("Cannot find suitable target zones for 301 501 ai");
            }

            var targetZone = detectZonelist[UnityEngine.Random.Range(0, detectZonelist.Count)];

            UnityLog.Log("Can not win this round, shoot random target zone: " + targetZone);
            // The randomly picked zone is handed on with the same hit roll and accuracy.
            return ShootTargetZone(targetZone, shootTargetSuccess, roundAccuracy);
        }
    }


    public class Battle501 : Battle301501Base
    {
        public Battle501()
        {
        }

        protected override void OnAwake()
        {
            base.OnAwake();

            // Any difficulty other than Easy or Normal gets the Hard settings.
            initiaScore = 501;

            if (Difficulty == EDifficulty.Easy)
            {
                aiConfig = gameConfiguration.Battle501Easy;
            }
            else if (Difficulty == EDifficulty.Normal)
            {
                aiConfig = gameConfiguration.Battle501Normal;
            }
            else
            {
                aiConfig = gameConfiguration.Battle501Hard;
            }
        }
    }
}
