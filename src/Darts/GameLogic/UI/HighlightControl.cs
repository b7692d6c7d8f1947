/*
 * Highlights dartboard zones by showing pulsing copies of template images. Six pools, one per
 * template, hand out hidden copies or clone a new one, and each clone is named after its kind so
 * HideHightlight can sort it back into the right pool. HighlightZone picks the images for a target
 * zone, rotates them to its sector and starts an endless fade loop tagged with one shared id.
 * Every image it shows stays listed until HideHightlight kills the tagged tweens, hides the images
 * and returns them, so several zones can pulse at once before one hide clears them all.
 */
using System.Collections.Generic;
using DG.Tweening;
using RALTADEX.Darts.GameLogic.Battle;
using RALTADEX.Darts.GameLogic.Battle.Player;
using RALTADEX.Darts.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace RALTADEX.Darts.GameLogic.UI
{
    public class HighlightControl : MonoBehaviour
    {
        public Image singleZoneImg;
        public Image doubleZoneImg;
        public Image trippleZoneImg;
        public Image singleBullseyeImg;
        public Image bullseyeImg;
        public Image allZoneImg;

        /// <summary>
        /// fadeDuration is one leg of the yoyo; the alpha swings between fadeColor's alpha and
        /// fadeAlpha.
        /// </summary>
        public float fadeDuration = 1f;
        public Color fadeColor = Color.yellow;
        public float fadeAlpha = .5f;

        /// <summary>
        /// Every image currently shown, across all HighlightZone calls since the last hide.
        /// </summary>
        private List<Image> highlightImgList = new List<Image>();
        private List<Image> singleZoneImgPool = new List<Image>();
        private List<Image> doubleZoneImgPool = new List<Image>();
        private List<Image> trippleZoneImgPool = new List<Image>();
        private List<Image> singleBullseyeImgPool = new List<Image>();
        private List<Image> bullseyeImgPool = new List<Image>();
        private List<Image> allZoneImgPool = new List<Image>();

        /// <summary>
        /// Rotation in degrees about the board's forward axis for the current call; it stays 0 for
        /// the bullseye.
        /// </summary>
        private float centerAngle;
        
        /// <summary>
        /// Tween id shared by all fade loops; HideHightlight kills every tween carrying it.
        /// </summary>
        private const string FADE_STRING = "Highlight";
        /// <summary>
        /// Object names that tag each clone with the pool it belongs to.
        /// </summary>
        private const string SINGLE_ZONE = "SingleZone";
        private const string DOUBLE_ZONE = "DoubleZone";
        private const string TRIPPLE_ZONE = "TrippleZone";
        private const string SINGLE_BULLSEYE = "SingleBullseye";
        private const string BULLSEYE = "Bullseye";
        private const string ALL_ZONE = "All";

        private void Awake()
        {
        }


        /// <summary>
        /// Takes the first pooled copy. When the pool is empty, it clones the template under this
        /// transform and copies the template's world position, rotation and scale. The clone is
        /// named SINGLE_ZONE so it can be returned to this pool, and the five getters below follow
        /// the same pattern for their own template.
        /// </summary>
        private Image GetSingleZoneImg()
        {
            Image img;
            if (singleZoneImgPool.Count > 0)
            {
                img = singleZoneImgPool[0];
                singleZoneImgPool.RemoveAt(0);
            }
            else
            {
                img = Instantiate(singleZoneImg);
                img.transform.SetParent(transform);
                img.transform.position = singleZoneImg.transform.position;
                img.transform.rotation = singleZoneImg.transform.rotation;
                img.transform.localScale = singleZoneImg.transform.localScale;

                img.gameObject.name = SINGLE_ZONE;
            }
            return img;
        }

        private Image GetDoubleZoneImg()
        {
            Image img;
            if (doubleZoneImgPool.Count > 0)
            {
                img = doubleZoneImgPool[0];
                doubleZoneImgPool.RemoveAt(0);
            }
            else
            {
                img = Instantiate(doubleZoneImg);
                img.transform.SetParent(transform);
                img.transform.position = doubleZoneImg.transform.position;
                img.transform.rotation = doubleZoneImg.transform.rotation;
                img.transform.localScale = doubleZoneImg.transform.localScale;

                img.gameObject.name = DOUBLE_ZONE;
            }
            return img;
        }

        private Image GetTrippleZoneImg()
        {
            Image img;
            if (trippleZoneImgPool.Count > 0)
            {
                img = trippleZoneImgPool[0];
                trippleZoneImgPool.RemoveAt(0);
            }
            else
            {
                img = Instantiate(trippleZoneImg);
                img.transform.SetParent(transform);
                img.transform.position = trippleZoneImg.transform.position;
                img.transform.rotation = trippleZoneImg.transform.rotation;
                img.transform.localScale = trippleZoneImg.transform.localScale;

                img.gameObject.name = TRIPPLE_ZONE;
            }
            return img;
        }

        private Image GetSingleBullseyeImg()
        {
            Image img;
            if (singleBullseyeImgPool.Count > 0)
            {
                img = singleBullseyeImgPool[0];
                singleBullseyeImgPool.RemoveAt(0);
            }
            else
            {
                img = Instantiate(singleBullseyeImg);
                img.transform.SetParent(transform);
                img.transform.position = singleBullseyeImg.transform.position;
                img.transform.rotation = singleBullseyeImg.transform.rotation;
                img.transform.localScale = singleBullseyeImg.transform.localScale;

                img.gameObject.name = SINGLE_BULLSEYE;
            }
            return img;
        }

        private Image GetBullseyeImg()
        {
            Image img;
            if (bullseyeImgPool.Count > 0)
            {
                img = bullseyeImgPool[0];
                bullseyeImgPool.RemoveAt(0);
            }
            else
            {
                img = Instantiate(bullseyeImg);
                img.transform.SetParent(transform);
                img.transform.position = bullseyeImg.transform.position;
                img.transform.rotation = bullseyeImg.transform.rotation;
                img.transform.localScale = bullseyeImg.transform.localScale;

                img.gameObject.name = BULLSEYE;
            }
            return img;
        }

        private Image GetAllZoneImg()
        {
            Image img;
            if (allZoneImgPool.Count > 0)
            {
                img = allZoneImgPool[0];
                allZoneImgPool.RemoveAt(0);
            }
            else
            {
                img = Instantiate(allZoneImg);
                img.transform.SetParent(transform);
                img.transform.position = allZoneImg.transform.position;
                img.transform.rotation = allZoneImg.transform.rotation;
                img.transform.localScale = allZoneImg.transform.localScale;

                img.gameObject.name = ALL_ZONE;
            }
            return img;
        }

        public void HighlightZone(TargetZone targetZone, DartTarget dartTarget)
        {
            centerAngle = 0f;
            // Holds only this call's images, so the styling loop below does not restart images
            // shown by earlier calls.
            List<Image> curImgList = new List<Image>();
            Image img;
            // The bullseye gets no sector rotation. Single shows the single-bullseye copy, Double
            // the bullseye copy, and any other multiplier shows both.
            if (targetZone.scoreZone == EScoreZone.Score_Bullseye)
            {
                if (targetZone.timesZone == ETimesZone.Single)
                {
                    img = GetSingleBullseyeImg();
                    curImgList.Add(img);
                    highlightImgList.Add(img);
                }
                else if (targetZone.timesZone == ETimesZone.Double)
                {
                    img = GetBullseyeImg();
                    curImgList.Add(img);
                    highlightImgList.Add(img);
                }
                else
                {
                    img = GetSingleBullseyeImg();
                    curImgList.Add(img);
                    highlightImgList.Add(img);
                    img = GetBullseyeImg();
                    curImgList.Add(img);
                    highlightImgList.Add(img);
                }
            }
            else
            {
                // At 18 degrees per sector index, index 3 gives 54 degrees. Any multiplier other
                // than single, double or triple uses the whole-zone image.
                int scoreSector = GameUtil.GetTargetScoreZoneIndex((int)targetZone.scoreZone);
                centerAngle = 18f*scoreSector;
                if (targetZone.timesZone == ETimesZone.Single)
                {
                    img = GetSingleZoneImg();
                    curImgList.Add(img);
                    highlightImgList.Add(img);
                }
                else if (targetZone.timesZone == ETimesZone.Double)
                {
                    img = GetDoubleZoneImg();
                    curImgList.Add(img);
                    highlightImgList.Add(img);
                }
                else if (targetZone.timesZone == ETimesZone.Tripple)
                {
                    img = GetTrippleZoneImg();
                    curImgList.Add(img);
                    highlightImgList.Add(img);
                }
                else
                {
                    img = GetAllZoneImg();
                    curImgList.Add(img);
                    highlightImgList.Add(img);
                }
            }

            foreach (var zoneImg in curImgList)
            {
                // Rotation is set outright rather than added, so a reused copy loses its previous
                // sector.
                zoneImg.transform.rotation = Quaternion.AngleAxis(centerAngle, dartTarget.DartTrans.forward);
                // Setting the full color restores the alpha that a previous, killed fade left
                // behind.
                zoneImg.color = fadeColor;
                zoneImg.gameObject.SetActive(true);
                // Loops of -1 repeat forever, so the pulse runs until its tween is killed by id.
                zoneImg.DOFade(fadeAlpha, fadeDuration).SetLoops(-1, LoopType.Yoyo).SetId(FADE_STRING);
            }
        }

        public void HideHightlight()
        {
            // Kills every tween with this id, including those of images that were highlighted
            // earlier.
            List<Tween> tweens = DOTween.TweensById(FADE_STRING);
            if (tweens != null && tweens.Count > 0)
            {
                foreach (var tween in tweens)
                {
                    tween.Kill();
                }
            }

            // Each image is routed back by the name it got when cloned. Every clone receives one
            // of these names, so every shown image returns to its pool.
            foreach (var zoneImg in highlightImgList)
            {
                zoneImg.gameObject.SetActive(false);
                if (zoneImg.gameObject.name == SINGLE_ZONE)
                {
                    singleZoneImgPool.Add(zoneImg);
                }
                else if (zoneImg.gameObject.name == DOUBLE_ZONE)
                {
                    doubleZoneImgPool.Add(zoneImg);
                }
                else if (zoneImg.gameObject.name == TRIPPLE_ZONE)
                {
                    trippleZoneImgPool.Add(zoneImg);
                }
                else if (zoneImg.gameObject.name == SINGLE_BULLSEYE)
                {
                    singleBullseyeImgPool.Add(zoneImg);
                }
                else if (zoneImg.gameObject.name == BULLSEYE)
                {
                    bullseyeImgPool.Add(zoneImg);
                }
                else if (zoneImg.gameObject.name == ALL_ZONE)
                {
                    allZoneImgPool.Add(zoneImg);
                }
            }
            // Cleared after returning, so the next HighlightZone starts from an empty set.
            highlightImgList.Clear();
        }
    }
}
