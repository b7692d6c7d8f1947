/*
 * Plays the main showcase clips in shuffled order without repeats. Awake gathers every controller
 * clip whose name contains "Show" into a master list and a working pool. Whenever the current
 * state passes 99% of its normalized time, a random clip is drawn and removed from the pool. The
 * pool is refilled from the master list once it is empty. Show re-enables the Animator and starts
 * a new clip, and Hide disables both the Animator and the object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RALTADEX.Darts.GameLogic
{
    public class ShowMainSceneControl : MonoBehaviour
    {
        Animator anim;
        AnimationClip[] allClips;
        AnimatorStateInfo asi;
        List<AnimationClip> clipList = new List<AnimationClip>();
        List<AnimationClip> showClipList = new List<AnimationClip>();

        void Awake()
        {
            anim = GetComponent<Animator>();
            allClips = anim.runtimeAnimatorController.animationClips;
            for(int i = 0; i < allClips.Length; i++)
            {
                if(allClips[i].name.Contains("Show"))
                {
                    clipList.Add(allClips[i]);
                    showClipList.Add(allClips[i]);
                }
            }
        }

        // Use this for initialization
        void Start()
        {
            ShowRandomAnim();
        }


        void Update()
        {
            asi = anim.GetCurrentAnimatorStateInfo(0);
            if (asi.normalizedTime >= 0.99f)
            {
                ShowRandomAnim();
            }
        }

        void ShowRandomAnim()
        {
            // CrossFade looks up an Animator state by the clip's name, so each clip must sit in a
            // state of the same name, and a duration of 0 makes the switch instant.
            anim.CrossFade(GetRandomClip().name, 0f);
        }

        AnimationClip GetRandomClip()
        {
            if(showClipList.Count > 0)
            {
                AnimationClip clip ;
                int index = Random.Range(0, showClipList.Count);
                clip = showClipList[index];
                // Removing the drawn clip means each clip plays once per cycle; for example, three
                // clips all play in some order before any repeats.
                showClipList.RemoveAt(index);
                return clip;
            }
            else
            {
                foreach(AnimationClip c in clipList)
                {
                    showClipList.Add(c);
                }
                return GetRandomClip();
            }
        }

        public void Hide()
        {
            anim.enabled = false;
            gameObject.SetActive(false);
        }

        public void Show()
        {
            anim.enabled = true;
            gameObject.SetActive(true);
            ShowRandomAnim();
        }
    }
}
