using UnityEngine;
using HutongGames.PlayMaker;


namespace HutongGames.PlayMaker.Actions
{

    /// <summary>
    /// Plays sound through the shared SoundManager on the channel chosen by typeAudio. BGM, the music
    /// channel, passes true as the second argument.
    /// </summary>
    public class PlaySoundAudio : FsmStateAction
    {
        public TypeAudio typeAudio;
        public SoundType sound;


        //===================
       
        void GetAudio()
        {

            switch (typeAudio)
            {
                case TypeAudio.BGM:
                    TSingleton<SoundManager>.Instance.PlaySFX_BGM(sound, true);
                    break;
                case TypeAudio.Effect:
                     TSingleton<SoundManager>.Instance.PlaySFX_EF(sound);
                        break;
                // Any value other than BGM or Effect, including UI, plays on the UI channel.
                case TypeAudio.UI:
                default:
                    TSingleton<SoundManager>.Instance.PlaySFX_UI(sound);
                    break;

            }
            



        }

        public override void OnEnter()
        {
            GetAudio();

            Finish();
        }

        public override void OnUpdate()
        {
            GetAudio();
        }
    }

}
