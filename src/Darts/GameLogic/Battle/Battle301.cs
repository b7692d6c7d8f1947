/*
 * Sets a 301 starting score and picks the AI settings by Difficulty after the base OnAwake runs;
 * any difficulty other than Easy or Normal gets the Hard settings.
 */
using UnityEngine;

namespace RALTADEX.Darts.GameLogic.Battle
{
    public class Battle301 : Battle301501Base
    {
        protected override void OnAwake()
        {
            base.OnAwake();
            initiaScore = 301;
            if (Difficulty == EDifficulty.Easy)
            {
                aiConfig = gameConfiguration.Battle301Easy;
            }
            else if (Difficulty == EDifficulty.Normal)
            {
                aiConfig = gameConfiguration.Battle301Normal;
            }
            else
            {
                aiConfig = gameConfiguration.Battle301Hard;
            }
        }


    }
}
