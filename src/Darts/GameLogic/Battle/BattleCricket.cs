/*
 * Plays a cricket darts match against the computer. Each side keeps its own marks on 15 through 20
 * and the bull. A number needs three marks to close, and marks past that score points only while
 * the opponent still has that number open. CheckShootResult drives each dart: ValidShoot filters
 * out non-cricket hits, SetZoneStatus advances the marks and returns the points, and the end
 * checks either stop the match or pass control on through ContinueToShoot. Below Hard difficulty
 * the player's turn highlights every number not yet closed by both sides, and
 * GetNpcShootDestination makes the AI aim only at such numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Common;

namespace RALTADEX.Darts.GameLogic.Battle
{
    public class BattleCricket :BattleVsComputer
    {
        /// <summary>
        /// The ordinals 0 to 3 are used as mark counts in arithmetic. Locked through Unlock mean
        /// zero to three marks, and Unlock is the closed state.
        /// </summary>
        public enum ELockSign
        {
            Locked,
            SingleLock,
            DoubleLock,
            Unlock,
            Max,
        }
        /// <summary>
        /// Each value equals its board number, so a cast to int gives the dictionary key and a cast
        /// to EScoreZone feeds highlighting.
        /// </summary>
        public enum ECricketScore
        {
            Score_15 = 15,
            Score_16 = 16,
            Score_17 = 17,
            Score_18 = 18,
            Score_19 = 19,
            Score_20 = 20,
            Score_Bullseye = 25,
        }

        //Lock Signs for each score for each side
        private Dictionary<int, ELockSign> playerScoreLockSignDict = new Dictionary<int, ELockSign>();
        /// <summary>
        /// Both dictionaries hold the same seven keys. playerScoreLockSignDict also serves as the
        /// set of cricket numbers in ValidShoot and in the AI filter.
        /// </summary>
        private Dictionary<int,ELockSign> npcScoreLockSignDict = new Dictionary<int, ELockSign>();

        /// <summary>
        /// These flags latch to true once DictUnlockAll finds a side fully closed, and only
        /// InitializePlayerScore clears them.
        /// </summary>
        private bool playerUnlockAll = false;
        private bool npcUnlockAll = false ;

        /// <summary>
        /// This one object is reused, and its fields are overwritten before every HighlightZone
        /// call.
        /// </summary>
        protected TargetZone targetZone;
        
        /// <summary>
        /// initialization before first awake;
        /// </summary>
        protected override void OnAwake()
        {
            base.OnAwake();

            //targetZone
            targetZone = new TargetZone();

            //Get Ai Config
            if (Difficulty == EDifficulty.Easy)
            {
                aiConfig = gameConfiguration.BattleCricketEasy;
            }
            else if (Difficulty == EDifficulty.Normal)
            {
                aiConfig = gameConfiguration.BattleCricketNormal;
            }
            else
            {
                aiConfig = gameConfiguration.BattleCricketHard;
            }
        }

        private bool IsZoneUnlocked(int index, ELockSign[] lockSigns)
        {
            // An out-of-range index logs an error and counts as not closed.
            if (index < 0 || index >= lockSigns.Length)
            {
                UnityLog.LogError("LockSign index invalid: " + index);
                return false;
            }

            return lockSigns[index] == ELockSign.Unlock;
        }
        /// <summary>
        /// Updates the lock sign of the hit zone and returns the score gained by the shot.
        /// </summary>
        /// <param name="shootResult"></param>
        /// <returns></returns>
        private int SetZoneStatus(CharacterBase character, ShootResult shootResult)
        {   
            int finalScore = 0;
            int lockScore = 0;
            int times = 0;
            ELockSign lockSign = ELockSign.Locked;
            ELockSign enemyLockSign = ELockSign.Locked;
            // The bull is handled apart because shootResult.score is not its key. Both bull rings
            // map to key 25: the single bull gives one mark and the double bull two.
            if (shootResult.zone == ETargetZone.DoubleBull || shootResult.zone==ETargetZone.SingleBull)
            {
                lockScore = (int)ECricketScore.Score_Bullseye;
                times = shootResult.zone == ETargetZone.DoubleBull?2:1;
                lockSign = character.Character == EPlayer.Player? playerScoreLockSignDict[lockScore]:npcScoreLockSignDict[lockScore];
                enemyLockSign = character.Character == EPlayer.Player ? npcScoreLockSignDict[lockScore] : playerScoreLockSignDict[lockScore];

                if (lockSign == ELockSign.Unlock)
                {
                    if (enemyLockSign == ELockSign.Unlock)
                    { 
                        finalScore = 0;
                    }
                    else
                    { 
                        finalScore = shootResult.FinalScore();
                    }
                }
                else
                {
                    // Starting from SingleLock (1), a DoubleBull makes 3, which closes the bull
                    // for no points. Starting from DoubleLock (2) it makes 4, which closes it and
                    // scores a flat 25 if the opponent is still open, however many marks overflow.
                    int lockTime = (int)lockSign + times;

                    if (lockTime <= (int)ELockSign.Unlock)
                    {
                        lockSign = (ELockSign)(lockTime);
                        finalScore = 0;
                    }
                    else
                    { 
                        lockSign = ELockSign.Unlock;
                        if (enemyLockSign == ELockSign.Unlock)
                        {
                            finalScore = 0;
                        }
                        else
                        { 
                            finalScore = 25;
                        }
                    }
                }
            }
            else
            {
                // Double and triple rings give two and three marks, and single rings give one. Any
                // other zone gives zero marks, which leaves the sign unchanged below.
                switch (shootResult.zone)
                {
                    case ETargetZone.DoubleZone:
                        times = 2;
                        break;
                    case ETargetZone.TrippleZone:
                        times = 3;
                        break;
                    case ETargetZone.InnerZone:
                    case ETargetZone.OutterZone:
                        times = 1;
                        break;
                    default:
                        times = 0;
                        break;
                }

                if (times <= 0)//invalid shoot
                {
                    finalScore = 0;
                }

                // For numbers outside 15 to 20, lockScore stays 0. Since 0 is never a key, such a
                // shot scores nothing and neither dictionary is written.
                if (playerScoreLockSignDict.ContainsKey(shootResult.score))
                {
                    lockScore = shootResult.score;
                }


                if (playerScoreLockSignDict.ContainsKey(lockScore))
                {
                    lockSign = character.Character == EPlayer.Player ? playerScoreLockSignDict[lockScore] : npcScoreLockSignDict[lockScore];
                    enemyLockSign = character.Character == EPlayer.Player ? npcScoreLockSignDict[lockScore] : playerScoreLockSignDict[lockScore];

                    if (lockSign == ELockSign.Unlock)//this side has already unlocked
                    {
                        if (enemyLockSign == ELockSign.Unlock)
                        {
                            finalScore = 0;
                        }
                        else
                        {
                            finalScore = shootResult.FinalScore();
                        }
                    }
                    else
                    {
                        // Only marks beyond the third score. From DoubleLock (2), a triple 20
                        // makes 5, which is 2 extra marks and 40 points if the opponent has 20
                        // open. From Locked, a triple makes exactly 3 and closes the number for no
                        // points.
                        int lockTime = (int)lockSign + times;

                        if (lockTime <= (int)ELockSign.Unlock)
                        {
                            lockSign = (ELockSign)(lockTime);
                            finalScore = 0;
                        }
                        else
                        {
                            int extraTime = lockTime - (int)ELockSign.Unlock;

                            lockSign = ELockSign.Unlock;

                            if (enemyLockSign == ELockSign.Unlock)
                            {
                                finalScore = 0;
                            }
                            else
                            { 
                                finalScore = shootResult.score * extraTime;
                            }
                        }

                    }
                }
                else
                {
                    finalScore = 0;
                }
            }
            
            // Only the shooter's dictionary is written. Reaching Unlock triggers a scan of the
            // whole dictionary so the all-closed flag can latch.
            if (character.Character == EPlayer.Player && playerScoreLockSignDict.ContainsKey(lockScore))
            {
                playerScoreLockSignDict[lockScore] = lockSign;

                if (lockSign == ELockSign.Unlock)
                {
                    if (DictUnlockAll(playerScoreLockSignDict))
                        playerUnlockAll = true;
                }
            }
            else if (character.Character==EPlayer.AI && npcScoreLockSignDict.ContainsKey(lockScore))
            { 
                npcScoreLockSignDict[lockScore] = lockSign;
                if (lockSign == ELockSign.Unlock)
                {
                    if (DictUnlockAll(npcScoreLockSignDict))
                        npcUnlockAll = true;
                }
            }
            
            return finalScore;
        }
        private bool ValidShoot(ShootResult shootResult)
        {
            return shootResult.zone == ETargetZone.DoubleBull
                    || shootResult.zone == ETargetZone.SingleBull
                    || playerScoreLockSignDict.ContainsKey(shootResult.score);
        }
        private bool DictUnlockAll(Dictionary<int, ELockSign> lockSignDict)
        {
            // This returns true only if every entry is Unlock, and it stops at the first open
            // number. An empty dictionary yields true.
            bool result = true;
            foreach (var lockSign in lockSignDict)
            {
                result &= lockSign.Value == ELockSign.Unlock;

                if (!result)
                    break;
            }

            return result;
        }
        protected override void InitializePlayerScore()
        {
            base.InitializePlayerScore();
            player.CurrentScore = 0;
            npc.CurrentScore = 0;
            player.ResetRoundScore();
            npc.ResetRoundScore();

            // No round limit is set here, and the shown end conditions are the all-closed checks
            // in CheckShootResult.
            curRound = 1; 
            // Both dictionaries are cleared and refilled with 15 to 20 plus the bull, all Locked,
            // so a new match starts from zero marks.
            playerScoreLockSignDict.Clear();
            npcScoreLockSignDict.Clear();
            for(int i=15;i<=20;i++)
            {
                playerScoreLockSignDict.Add(i, ELockSign.Locked);
                npcScoreLockSignDict.Add(i,ELockSign.Locked);
            }
            playerScoreLockSignDict.Add((int)ECricketScore.Score_Bullseye, ELockSign.Locked);
            npcScoreLockSignDict.Add((int)ECricketScore.Score_Bullseye, ELockSign.Locked);

            playerUnlockAll = false;
            npcUnlockAll = false;
        }
        protected override void AfterStartAnimation()
        {
            base.AfterStartAnimation();

            cricketBattleUI.Activate();

            // On Easy and Normal, when the player throws first, each number that either side still
            // has open gets highlighted.
            if (CurPlayer == EPlayer.Player && Difficulty!=EDifficulty.Hard)
            {
                foreach(var lockSign in playerScoreLockSignDict)
                {
                    if (npcScoreLockSignDict[lockSign.Key] != ELockSign.Unlock
                        || playerScoreLockSignDict[lockSign.Key] != ELockSign.Unlock)
                    {
                        targetZone.scoreZone = (EScoreZone)lockSign.Key;
                        targetZone.timesZone = ETimesZone.All;
                        highlightControl.HighlightZone(targetZone, dartTarget);
                    }
                }
            }
        }
        protected override void OnRoundCinematicOver()
        {
            base.OnRoundCinematicOver();

            // The same highlight pass runs again when a round cinematic ends, because
            // CheckShootResult hides the highlights on every dart.
            if (CurPlayer == EPlayer.Player && Difficulty != EDifficulty.Hard)
            {
                foreach (var lockSign in playerScoreLockSignDict)
                {
                    if (npcScoreLockSignDict[lockSign.Key] != ELockSign.Unlock
                        || playerScoreLockSignDict[lockSign.Key] != ELockSign.Unlock)
                    {
                        targetZone.scoreZone = (EScoreZone)lockSign.Key;
                        targetZone.timesZone = ETimesZone.All;
                        highlightControl.HighlightZone(targetZone, dartTarget);
                    }
                }
            }
        }
        protected override void CheckShootResult(CharacterBase character, ShootResult shootResult)
        {
            //remove hightlight
            highlightControl.HideHightlight();

            int lockScore;
            // Points go to the battle's own player or npc field, while the UI call uses the
            // character argument.
            CharacterBase shooter = character.Character == EPlayer.Player ? player : npc;
            // A miss or a non-cricket number skips scoring and shows Miss, but it still runs the
            // end checks and ContinueToShoot.
            bool shootValid = ValidShoot(shootResult);

            //Score
            if (shootValid)
            {
                if (shootResult.zone == ETargetZone.DoubleBull || shootResult.zone == ETargetZone.SingleBull)
                {
                    lockScore = (int)ECricketScore.Score_Bullseye;
                }
                else
                {
                    lockScore = shootResult.score;
                }

                // SetZoneStatus must run before the lock sign is read back below, since it writes
                // the updated sign that the UI then displays.
                int finalScore = SetZoneStatus(character, shootResult);

                scoreText.text = finalScore.ToString();
                shooter.CurrentScore += finalScore;

                ELockSign currentLockSign = character.Character == EPlayer.Player ? playerScoreLockSignDict[lockScore] : npcScoreLockSignDict[lockScore];
                cricketBattleUI.SetCharacterLockSign(character,
                    (ECricketScore)lockScore, currentLockSign, character.CurrentScore);
            }
            else
            {
                scoreText.text = "Miss";
            }
            
            //Battle over detect
            if (playerUnlockAll && npcUnlockAll)
            {
                // When both sides have everything closed, the higher total wins and a tie goes to
                // the player.
                PlayerWin = player.CurrentScore >= npc.CurrentScore;
                PlayResultCinematic();
                return;
            }
            else if (character.Character == EPlayer.Player)
            {
                // After the player's dart, closing the last number ends the match as a win only if
                // the player is level or ahead. If the player is behind, play continues so points
                // can still be scored on numbers the computer has open.
                if (playerUnlockAll)
                {
                    if (npcUnlockAll == false)
                    {
                        if (player.CurrentScore >= npc.CurrentScore)
                        {
                            PlayerWin = true;
                            PlayResultCinematic();
                            return;
                        }
                    }
                    else
                    {
                        if (player.CurrentScore == npc.CurrentScore)
                        {
                            PlayerWin = false;
                            PlayResultCinematic();
                            return;
                        }
                        else
                        {
                            PlayerWin = player.CurrentScore > npc.CurrentScore;
                            PlayResultCinematic();
                            return;
                        }
                    }
                }
                else if (npcUnlockAll)
                {
                    // The computer alone has everything closed, and it wins when it is level or
                    // ahead.
                    if (npc.CurrentScore >= player.CurrentScore)
                    {
                        PlayerWin = false;
                        PlayResultCinematic();
                        return;
                    }
                }
            }
            else if (character.Character == EPlayer.AI)
            {
                // After the computer's dart the checks mirror the player's. If only the computer
                // has all closed, it wins when level or ahead. If only the player has all closed
                // and is level or ahead, the player wins.
                if (npcUnlockAll)
                {
                    if (playerUnlockAll)
                    {
                        if (npc.CurrentScore == player.CurrentScore)
                        {
                            PlayerWin = true;
                            PlayResultCinematic();
                            return;
                        }
                        else
                        {
                            PlayerWin = player.CurrentScore > npc.CurrentScore;
                            PlayResultCinematic();
                            return;
                        }
                    }
                    else
                    {
                        if (npc.CurrentScore >= player.CurrentScore)
                        {
                            PlayerWin = false;
                            PlayResultCinematic();
                            return;
                        }
                    }
                }
                else if (playerUnlockAll)
                {
                    if (player.CurrentScore >= npc.CurrentScore)
                    {
                        PlayerWin = true;
                        PlayResultCinematic();
                        return;
                    }
                }
            }
           
            // Highlights come back only if the match goes on, it is the player's turn, the last
            // dart of the turn has not been thrown, and the difficulty is below Hard.
            if (!isBattleOver && CurPlayer == EPlayer.Player 
                && !player.IsFinalShot()
                && Difficulty!=EDifficulty.Hard)
            {
                foreach (var lockSign in playerScoreLockSignDict)
                {
                    if (npcScoreLockSignDict[lockSign.Key] != ELockSign.Unlock
                        || playerScoreLockSignDict[lockSign.Key] != ELockSign.Unlock)
                    {
                        targetZone.scoreZone = (EScoreZone)lockSign.Key;
                        targetZone.timesZone = ETimesZone.All;
                        highlightControl.HighlightZone(targetZone, dartTarget);
                    }
                }
            }
            
            ContinueToShoot(character);
        }

        protected override Vector3 GetNpcShootDestination()
        {
            float accuracy = aiConfig.GetRoundAccuracy(curRound);
            float detectChance = aiConfig.GetRoundDetectChance(curRound);
            bool doDetect = aiConfig.DetectTargetZone(curRound);
            bool doShoot = aiConfig.ShootTarget(curRound);

            AIDetectTargetZone detectConfig = aiConfig as AIDetectTargetZone;
            // Sorted ascending so the loop below picks the entry with the highest
            // detectInterlligence not above detectChance, as in count-up.
            detectConfig.availiableZoneList.Sort((x, y) =>
            {
                return x.detectInterlligence.CompareTo(y.detectInterlligence);
            });

            int index = 0;
            List<TargetZone> list = new List<TargetZone>();

            for (index = 0; index < detectConfig.availiableZoneList.Count; index++)
            {
                if (detectChance < detectConfig.availiableZoneList[index].detectInterlligence)
                {
                    break;
                }
            }

            if (index == detectConfig.availiableZoneList.Count)
            {
                list = detectConfig.availiableZoneList[index - 1].detectZoneList;
            }
            else if (index - 1 >= 0)
            {
                list = detectConfig.availiableZoneList[index - 1].detectZoneList;
            }
            else
            {
                // Unlike count-up, no fallback zone is added here, so list stays empty.
                RALTADEX.Common.UnityLog.LogError("Cannot find suitable target zones for Cricket ai");
            }

            // Remove zones that both of the players have been unlocked
            List<TargetZone> worthlessZones = new List<TargetZone>();
            List<TargetZone> targetableZones = new List<TargetZone>();
            foreach (TargetZone zone in list)
            {
                // Zones outside cricket or closed by both sides are worthless to hit. The AI then
                // picks only from the rest.
                if (!playerScoreLockSignDict.ContainsKey((int)zone.scoreZone)
                    || (IsPlayerUnlockZone((int)zone.scoreZone) && IsNpcUnlockZone((int)zone.scoreZone))
                    )
                {
                    worthlessZones.Add(zone);
                    continue;
                }
            }

            // This second pass keeps, in band order, every entry that was not collected as
            // worthless.
            foreach(TargetZone zone in list)
            {
                if (!worthlessZones.Contains(zone))
                    targetableZones.Add(zone);
            }

            // If no zone is still worth aiming at, Random.Range(0, 0) returns 0 and the indexer
            // throws.
            TargetZone zoneAfterChoose = targetableZones[UnityEngine.Random.Range(0, targetableZones.Count)];
            worthlessZones.Clear();
            targetableZones.Clear();
            worthlessZones = null;
            targetableZones = null;

            // The chosen zone, this round's shoot roll and the accuracy go to ShootTargetZone,
            // which returns the aim point.
            return ShootTargetZone(zoneAfterChoose, doShoot, accuracy);
        }
        private bool IsPlayerUnlockZone(int zoneScore)
        {
            // Returns false both for open numbers and for values that are not cricket keys.
            if (playerScoreLockSignDict.ContainsKey(zoneScore))
            {
                return playerScoreLockSignDict[zoneScore] == ELockSign.Unlock;
            }

            return false;
        }
        private bool IsNpcUnlockZone(int zoneScore)
        {
            if (npcScoreLockSignDict.ContainsKey(zoneScore))
            {
                return npcScoreLockSignDict[zoneScore] == ELockSign.Unlock;
            }

            return false;
        }
    }
}
