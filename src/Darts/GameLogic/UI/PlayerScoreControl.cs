/*
 * Per-player score card for one round of three darts: three shot labels, a running total and three
 * dart icons. NewRoundScore clears the shots and shows all the darts. Each SetScore fills one
 * shot, hides that dart and updates the total, while SetFinalScoreString fills a shot but writes
 * custom text in place of the total.
 */
using RALTADEX.Common;
using RALTADEX.Darts.GameLogic.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class PlayerScoreControl : MonoBehaviour
    {
        [SerializeField] private Text firstShotTxt;
        [SerializeField] private Text secondShotTxt;
        [SerializeField] private Text thirdShotTxt;
        [SerializeField] private Text finalScoreTxt;
        [SerializeField] private Image firstDart;
        [SerializeField] private Image secondDart;
        [SerializeField] private Image thirdDart;

        public void SetScore(int index, int score, int finalScore)
        {
            // An index outside 0 to 2 logs an error and changes nothing.
            if (index < 0 || index >= 3)
            {
                UnityLog.LogError("Score index invalid: " + index);
                return;
            }

            if (index == 0)
            {
                firstShotTxt.text = score.ToString();
                // Hiding the icon marks that dart as thrown.
                firstDart.gameObject.SetActive(false);
            }
            else if (index == 1)
            {
                secondShotTxt.text = score.ToString();
                secondDart.gameObject.SetActive(false);
            }
            else if (index == 2)
            {
                thirdShotTxt.text = score.ToString();
                thirdDart.gameObject.SetActive(false);
            }
            finalScoreTxt.text = finalScore.ToString();

        }

        public void NewRoundScore(int finalScore)
        {
            firstShotTxt.text = string.Empty;
            secondShotTxt.text = string.Empty;
            thirdShotTxt.text = string.Empty;

            firstDart.gameObject.SetActive(true);
            secondDart.gameObject.SetActive(true);
            thirdDart.gameObject.SetActive(true);

            // In AroundTheClock, a total of 25 displays as BULL. In other modes, or for other
            // values, the number is shown.
            if (GameFrame.Instance.GetGameMode() == GameFrame.EGameMode.AroundTheClock && finalScore == 25)
            {
                finalScoreTxt.text = "BULL";
            }
            else
            {
                finalScoreTxt.text = finalScore.ToString();
            }
            
        }

        /// <summary>
        /// Leaves the dart icons as they are, unlike SetScore, but rejects the same out-of-range
        /// indexes.
        /// </summary>
        public void SetFinalScoreString(int index, int score, string text)
        {
            if (index < 0 || index >= 3)
            {
                UnityLog.LogError("Score index invalid: " + index);
                return;
            }

            if (index == 0)
            {
                firstShotTxt.text = score.ToString();
            }
            else if (index == 1)
            {
                secondShotTxt.text = score.ToString();
            }
            else if (index == 2)
            {
                thirdShotTxt.text = score.ToString();
            }
            finalScoreTxt.text = text;
        }
    }
}
