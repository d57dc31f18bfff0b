/*
 * PlayMaker action that asks the shared SoundManager to turn off background music with the given
 * time value, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    public class StopBGM : FsmStateAction
    {
        [RequiredField]
        public FsmFloat time;
        public override void Reset()
        {
            time = null;
        }
        void OnStopAudio()
        {
            TSingleton<SoundManager>.Instance.OffBGM(time.Value);

        }
        public override void OnEnter()
        {
            OnStopAudio();

            Finish();
        }
        public override void OnUpdate()
        {

            OnStopAudio();
        }
    }

}
