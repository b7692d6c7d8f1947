/*
 * Plays a count-up darts match against the computer. Each dart's score is added to the thrower's
 * running total, and the higher total wins after the last turn of the final round, with a tie
 * going to the player. OnAwake picks the AI tuning, and InitializePlayerScore zeroes both sides
 * and sets the round limit. CheckShootResult then handles every landed dart and either ends the
 * match or hands control on through ContinueToShoot, while GetNpcShootDestination chooses where
 * the computer aims.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.Common;

namespace RALTADEX.Darts.GameLogic.Battle
{
    public class BattleCountUp :BattleVsComputer
    {
        /// <summary>
        /// Easy and Normal each map to their own tuning, and any other difficulty value falls
        /// through to the Hard tuning.
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();

            //Get Ai Config
            if (Difficulty == EDifficulty.Easy)
            {
                aiConfig = gameConfiguration.BattleCountupEasy;
            }
            else if (Difficulty == EDifficulty.Normal)
            {
                aiConfig = gameConfiguration.BattleCountupNormal;
            }
            else
            {
                aiConfig = gameConfiguration.BattleCountupHard;
            }
        }
        protected override void InitializePlayerScore()
        {
            player.CurrentScore = 0;
            npc.CurrentScore = 0;
            player.ResetRoundScore();
            npc.ResetRoundScore();

            commonBattleUI.playerScoreControl.NewRoundScore(0);
            commonBattleUI.npcScoreControl.NewRoundScore(0);

            totalRound = GameConstDefine.COUNTUP_ROUND_NUM;
            // curRound starts at 1 because the final-round test in CheckShootResult and the
            // per-round AI lookups both read it.
            curRound = 1;
        }
        protected override void AfterStartAnimation()
        {
            base.AfterStartAnimation();

            commonBattleUI.Activate(true);
        }
        protected override void CheckShootResult(CharacterBase character, ShootResult shootResult)
        {
            int finalScore = shootResult.FinalScore();
            // This is read before RecordShootResult, so SetScore gets the dart slot as it stood
            // when this dart landed.
            int curIndex = character.CurShootIndex;
            character.RecordShootResult(finalScore);
            scoreText.text = finalScore.ToString();
            character.CurrentScore += finalScore;
            

            // The game ends only once the final round's turn is over, so the last dart's score
            // is shown and decides the result.
            if (OneRoundOver(character) && curRound >= totalRound)
            {
                commonBattleUI.SetScore(character.Character, curIndex, finalScore, character.CurrentScore);
                // Equal totals make this comparison true, so a tie counts as a player win.
                PlayerWin = player.CurrentScore >= npc.CurrentScore;
                PlayResultCinematic();
            }
            else
            {
                //Set Ui Score
                commonBattleUI.SetScore(character.Character, curIndex, finalScore, character.CurrentScore);

                ContinueToShoot(character);
            }
        }
        protected override Vector3 GetNpcShootDestination()
        {
            float accuracy = aiConfig.GetRoundAccuracy(curRound);
            float detectChance = aiConfig.GetRoundDetectChance(curRound);
            bool doDetect = aiConfig.DetectTargetZone(curRound);
            bool doShoot = aiConfig.ShootTarget(curRound);
            AIDetectTargetZone detectConfig = aiConfig as AIDetectTargetZone;
            // The list is sorted in place by ascending detectInterlligence so that the loop can
            // stop at the first threshold above detectChance.
            detectConfig.availiableZoneList.Sort((x, y) =>
            {
                return x.detectInterlligence.CompareTo(y.detectInterlligence);
            });

            int index = 0;
            List<TargetZone> list = new List<TargetZone>();

            // Take thresholds 0.0, 0.4 and 0.7. A detectChance of 0.5 breaks at index 2, so entry
            // 1 is used. A detectChance of 0.9 never breaks, index ends at 3, and entry 2 is used.
            for(index = 0; index < detectConfig.availiableZoneList.Count; index++)
            {
                if ( detectChance < detectConfig.availiableZoneList[index].detectInterlligence)
                {
                    break;
                }
            }

            if (index == detectConfig.availiableZoneList.Count)
            {
                list = detectConfig.availiableZoneList[index-1].detectZoneList;
            }
            else if(index - 1 >= 0 )
            {
                list = detectConfig.availiableZoneList[index-1].detectZoneList;
            }
            else
            {
                RALTADEX.Common.UnityLog.LogError("Cannot find suitable target zones for CountUp ai");
                // When detectChance is below every threshold, the AI aims at a single triple-20
                // zone.
                TargetZone zone = new TargetZone();
                zone.scoreZone = EScoreZone.Score_20;
                zone.timesZone = ETimesZone.Tripple;
                list.Add(zone);
            }

            TargetZone zoneAfterChoose = list[UnityEngine.Random.Range(0, list.Count)];

            return ShootTargetZone(zoneAfterChoose, doShoot, accuracy);
        }
    }
}
