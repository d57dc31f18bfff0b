/*
 * PlayMaker action that plays one clip from audioClips on the shared SoundManager's effect
 * channel. It steps through a shuffled order, so every clip plays once before any repeats. On
 * first entry the original order is copied into saveClips, because Reshuffle reorders audioClips
 * in place. result receives each played clip's index in that original order.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

    [ActionCategory(("NormevelActions"))]
    public class PlaySoundRandomAudio : FsmStateAction
    {
        public AudioClip[] audioClips;
        public FsmInt result;
        AudioClip[] saveClips;
        /// <summary>
        /// Starts at -2 so the first call moves it to -1. That is out of range, so the first play
        /// shuffles the clips.
        /// </summary>
        int index = -2;
        bool isSave;


        //===================
        public override void Reset()
        {
            result = null;
            
            isSave = false;

        }


        public override void OnEnter()
        {
            if (!isSave)
            {

                saveClips = new AudioClip[audioClips.Length];
                for (int i = 0; i < audioClips.Length; i++)
                {
                    saveClips[i] = audioClips[i];
                }
                
                isSave = true;
            }



            DoPlay();

            Finish();
        }
        




        public override void OnUpdate()
        {
            DoPlay();
        }

        void DoPlay()
        {
            if (audioClips.Length <= 0 )
            {
                return;
            }
          
            int i = RandomFrequence();
            {
                if (audioClips[i] != null)
                {

                    result.Value = GetIndexByAudioClip(audioClips[i]);
                    TSingleton<SoundManager>.Instance.PlaySFX_EF(audioClips[i]);
                }
            }
        }

         /// <summary>
         /// Returns the clip's position in the saved original order, or -1 for a null or unknown
         /// clip.
         /// </summary>
         int GetIndexByAudioClip(AudioClip audio)
        {
            for(int i = 0; i < saveClips.Length; i++)
            {
                if (audio != null)
                {
                    if (audio == saveClips[i])
                    {
                        return i;
                    }
                }
            }
            return -1;
        }



        int RandomFrequence()
        {
            index++;
            if (index < 0 || index >= audioClips.Length)
            {
                index = 0;
                Reshuffle(audioClips);
            }

            return index;
        }        

        /// <summary>
        /// Fisher–Yates shuffle: each slot swaps with a random slot at or after it. Integer
        /// Random.Range excludes the upper bound.
        /// </summary>
        void Reshuffle(AudioClip[] list)
        {
            for (var i = 0; i < list.Length; i++)
            {
                var tmpAudioClip = list[i];
                int rndIndex = Random.Range(i, list.Length);
                list[i] = list[rndIndex];
                list[rndIndex] = tmpAudioClip;
            }
        }



    }

}
