/*
 * Runs solo practice with no opponent. Each dart's score is recorded, added to the player's total
 * and shown on the scoreboard, and the turn ends once IncrementShootIndex reports the last dart.
 * When the round cinematic finishes, the darts are collected, the total resets to zero and the
 * round counter advances, with an interstitial ad shown every practiceRoundScreen rounds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using RALTADEX.Common.Input;

namespace RALTADEX.Darts.GameLogic.Battle
{
    public class BattlePractice : BattleBase
    {
        protected override void OnAwake()
        {
            base.OnAwake();
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
        protected override void BeforeStartAnimation()
        {
            base.BeforeStartAnimation();
            // Practice has no round limit, so the round counter display is hidden.
            commonBattleUI.roundNumGo.SetActive(false);
        }
        protected override void AfterStartAnimation()
        {
            base.AfterStartAnimation();
            canShoot = true;
            player.ResetRoundScore();
            commonBattleUI.Activate(false);
            commonBattleUI.playerScoreControl.NewRoundScore(0);

            curRound = 1;
        }

        protected override void OnTouchStart(TouchHandler touch)
        {
            base.OnTouchStart(touch);

        }
        protected override void OnTouchEnd(TouchHandler touch)
        {
            base.OnTouchEnd(touch);

        }
        protected override void OnLeaveBattle()
        {
            base.OnLeaveBattle();
        }
        protected override void OnDartShootTargetAction(ShootResult shootResult)
        {
            int finalScore = shootResult.FinalScore();
            // Captured before IncrementShootIndex advances it, so SetScore fills the slot of the
            // dart just thrown.
            int curIndex = player.CurShootIndex;
            if (CurPlayer == EPlayer.Player)
            {
                player.RecordShootResult(finalScore);
                player.CurrentScore += finalScore;

                // True means this was the turn's last dart. Otherwise shooting is re-enabled for
                // the next one.
                if (player.IncrementShootIndex())
                {
                    EndCurrentRound();
                }
                else
                {
                    canShoot = true;
                }
            }

            scoreText.text = finalScore.ToString();

            //Set Ui Score
            commonBattleUI.SetScore(EPlayer.Player, curIndex, finalScore, player.CurrentScore);

        }
        protected override void OnRoundCinematicOver()
        {
            //collect darts
            CollectPlayerDarts();
            //start next round
            canShoot = true;
            player.ResetRoundScore();

            // Each practice round starts from zero, so the displayed total is per round.
            player.CurrentScore = 0;
            commonBattleUI.playerScoreControl.NewRoundScore(player.CurrentScore);
            curRound++;

            // This is checked after the increment. With practiceRoundScreen at 3, the ad shows
            // when curRound becomes 3, 6, 9 and so on. A value of zero throws
            // DivideByZeroException.
            if (curRound % gameConfiguration.practiceRoundScreen == 0)
            {
                SDKManager.ShowInterstitial(Common.AD.EAdPlacementTag.AfterGameOver);
            }
        }
    }
}
