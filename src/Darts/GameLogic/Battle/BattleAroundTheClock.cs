/*
 * Runs the around-the-clock game against a computer opponent: each side must hit the numbers 1 to
 * 20 in order and then the bull, with CurrentScore holding the current target and 25 standing for
 * the bull stage. CheckShootResult advances the target on a hit and ends the battle on a bull hit
 * during the bull stage. Below Hard difficulty the human player's current target is highlighted at
 * the start, after each turn cinematic and after each dart. GetNpcShootDestination aims the
 * computer at its own target, hitting or missing by the per-round AI rolls.
 */
using RALTADEX.Common;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.GameLogic.Core;
using RALTADEX.Darts.Utility;
using UnityEngine;

namespace RALTADEX.Darts.GameLogic.Battle
{
    public class BattleAroundTheClock : BattleVsComputer
    {
        protected TargetZone curTarget;

        public BattleAroundTheClock()
        {
        }

        protected override void OnAwake()
        {
            base.OnAwake();

            curTarget = new TargetZone();

            if (Difficulty == EDifficulty.Easy)
            {
                aiConfig = gameConfiguration.BattleAroundClockEasy;
            }
            else if (Difficulty == EDifficulty.Normal)
            {
                aiConfig = gameConfiguration.BattleAroundClockNormal;
            }
            else
            {
                // Any difficulty other than Easy or Normal gets the Hard settings.
                aiConfig = gameConfiguration.BattleAroundClockHard;
            }

        }

        protected override void InitializePlayerScore()
        {
            // testAroundClock starts the player at 19 so the last numbers and the bull stage come
            // quickly; the NPC always starts at 1.
            var playerScore = gameConfiguration.testAroundClock ? 19 : 1;
            player.CurrentScore = playerScore;
            npc.CurrentScore = 1;
            player.ResetRoundScore();
            npc.ResetRoundScore();
            
            commonBattleUI.playerScoreControl.NewRoundScore(playerScore);
            commonBattleUI.npcScoreControl.NewRoundScore(1);
        }

        protected override void AfterStartAnimation()
        {
            base.AfterStartAnimation();

            commonBattleUI.Activate(true);

            if (CurPlayer == EPlayer.Player && Difficulty != EDifficulty.Hard)
            {
                // CurrentScore doubles as the target number, so the cast maps it straight to the
                // score zone; All accepts any multiplier.
                curTarget.scoreZone = (EScoreZone)player.CurrentScore;
                curTarget.timesZone = ETimesZone.All;
                highlightControl.HighlightZone(curTarget, dartTarget);
            }
        }

        protected override void OnRoundCinematicOver()
        {
            base.OnRoundCinematicOver();

            if (CurPlayer == EPlayer.Player && Difficulty != EDifficulty.Hard)
            {
                curTarget.scoreZone = (EScoreZone)player.CurrentScore;
                curTarget.timesZone = ETimesZone.All;
                highlightControl.HighlightZone(curTarget, dartTarget);
            }
        }

        protected override void CheckShootResult(CharacterBase character, ShootResult shootResult)
        {
            //Hide the highlight
            highlightControl.HideHightlight();

            bool onBullStage = false;
            int hitNumber = shootResult.score;
            int curIndex = character.CurShootIndex;
            // Taken before RecordShootResult, so it reflects whether this dart was the last of the
            // turn.
            var shootFinish = character.IsFinalShot();

            character.RecordShootResult(hitNumber);

            // At 25 only a single or double bull counts; any other number is a miss.
            onBullStage = character.CurrentScore == 25;
            if (onBullStage)
            {
                if (shootResult.zone == ETargetZone.DoubleBull || shootResult.zone == ETargetZone.SingleBull)
                {
                    scoreText.text = "Win!";
                    PlayerWin = character.Character == EPlayer.Player;
                    PlayResultCinematic();
                }
                else
                {
                    scoreText.text = "Miss";
                    ContinueToShoot(character);
                }
            }
            else
            {
                if (hitNumber == character.CurrentScore)
                {
                    // After 20 the target jumps to 25 rather than 21. Example: target 20, hit 20
                    // gives 25; target 7, hit 7 gives 8; hitting 8 with target 7 is a miss. Only
                    // the base number is compared, so any multiplier counts.
                    if (hitNumber == 20)
                    {
                        character.CurrentScore = 25;
                        scoreText.text = "Hit";
                        ContinueToShoot(character);
                    }
                    else
                    {
                        character.CurrentScore += 1;
                        scoreText.text = "Hit";
                        ContinueToShoot(character);
                    }
                }
                else
                {
                    scoreText.text = "Miss";
                    ContinueToShoot(character);
                }
            }

            // Re-highlights the next target only while the player still has darts this turn and
            // the battle has not ended.
            if (CurPlayer == EPlayer.Player && Difficulty != EDifficulty.Hard && !shootFinish && !isBattleOver)
            {
                curTarget.scoreZone = (EScoreZone)player.CurrentScore;
                curTarget.timesZone = ETimesZone.All;
                highlightControl.HighlightZone(curTarget, dartTarget);
            }

            // On the bull stage the score cell shows BULL instead of the number.
            if (character.CurrentScore == 25)
            {
                commonBattleUI.SetText(character.Character, curIndex, hitNumber, "BULL");
            }
            else
            {
                commonBattleUI.SetScore(character.Character, curIndex, hitNumber, character.CurrentScore);
            }
        }

        protected override Vector3 GetNpcShootDestination()
        {
            int shootScore = npc.CurrentScore;
            float curRadius = 0;
            float curAngle = 0;

            var shootTargetSuccess = aiConfig.ShootTarget(curRound);
            float roundAccuracy = aiConfig.GetRoundAccuracy(curRound);

            bool detectTarget = aiConfig.DetectTargetZone(curRound);
            if (detectTarget)
            {
                // Bull target: any angle, radius inside the outer bull circle so single and double
                // bull both win; a miss lands outside it by the accuracy-based offset.
                if (shootScore == 25)
                {
                    curAngle = UnityEngine.Random.Range(0f, 360f);

                    if (shootTargetSuccess)
                    {
                        curRadius = UnityEngine.Random.Range(0, dartTarget.OutterCircleRadius - dartTarget.TargetDistanceThreshold);
                    }
                    else
                    {
                        float expand = Mathf.Lerp(dartTarget.TargetDistanceThreshold, dartTarget.TargetMissRadius, 1 - roundAccuracy / 100);
                        curRadius = dartTarget.OutterCircleRadius + expand;
                    }
                }
                else
                {
                    var index = GameUtil.GetTargetScoreZoneIndex(shootScore);
                    curAngle = 18 * index;

                    // Any ring of the segment counts, so the radius spans from the bull's edge to
                    // the double's outer edge; a hit jitters the angle by -8 to +8 degrees around
                    // the segment centre.
                    curRadius = UnityEngine.Random.Range(dartTarget.OutterCircleRadius,
                            dartTarget.DoubleZoneOutterRadius);

                    if (shootTargetSuccess)
                    {
                        float expandAngle = UnityEngine.Random.Range(1f, 17f) - 9f;
                        curAngle += expandAngle;
                    }
                    else
                    {
                        // A miss pushes the angle past the segment's 9-degree half-width by an
                        // amount lerped from missAngleRange by inaccuracy, into a neighbouring
                        // number.
                        var angleExpand = Mathf.Lerp(gameConfiguration.missAngleRange.x, gameConfiguration.missAngleRange.y, 1 - roundAccuracy / 100);
                        if (UnityEngine.Random.Range(0f, 100f) < 50f)
                        {
                            curAngle -= 9f + angleExpand;
                        }
                        else
                        {
                            curAngle += 9f + angleExpand;
                        }
                    }
                }
            }
            else
            {
                // A failed detect roll throws anywhere within the double ring's outer edge.
                curAngle = UnityEngine.Random.Range(0f, 360f);
                curRadius = UnityEngine.Random.Range(0, dartTarget.DoubleZoneOutterRadius);

            }

            return dartTarget.DartTrans.position +
                                Quaternion.AngleAxis(curAngle, dartTarget.DartTrans.forward) * dartTarget.ShootUpDirection *
                                curRadius;
        }
    }
}
