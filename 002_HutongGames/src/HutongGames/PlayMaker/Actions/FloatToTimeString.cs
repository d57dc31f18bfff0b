/*
 * Formats a float count of seconds as a minutes:seconds string for a PlayMaker state. OnEnter
 * converts once and finishes unless everyFrame is set, in which case OnUpdate repeats the
 * conversion each frame, with previousTimeInt carried between calls.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Convert)]
    public class FloatToTimeString : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [HutongGames.PlayMaker.Tooltip("The Float variable to convert.")]
        public FsmFloat floatVariable;

        [HutongGames.PlayMaker.Tooltip("The Result variable in time format.")]
        public FsmString timeString;

        [HutongGames.PlayMaker.Tooltip("Repeat every frame while the state is active.")]
        public bool everyFrame;

        [HutongGames.PlayMaker.Tooltip("Used with Every Frame. Adds the value over one second to make the operation frame rate independent.")]
        public bool perSecond;

        /// <summary>
        /// Holds the last whole-second value formatted; starting at -1 lets the first call pass the
        /// perSecond check for non-negative inputs.
        /// </summary>
        private int previousTimeInt = -1;

        private object[] objectArray;

        public override void Reset()
        {
            floatVariable = null;
            timeString = null;
            previousTimeInt = -1;
        }

        public override void OnEnter()
        {
            if (floatVariable.IsNone)
            {
                Finish();
            }

            DoConvertString();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoConvertString();
        }

        private void DoConvertString()
        {
            objectArray = new object[2];
            
            int timeInt = Mathf.FloorToInt(floatVariable.Value);

            // With perSecond, the string is rebuilt only when the floored second changes: 3.2 then
            // 3.9 both floor to 3, so the second call returns early.
            if (perSecond && timeInt == previousTimeInt)
            {
                return;
            }

            previousTimeInt = timeInt;

            // Example: 125.7 floors to 125, giving 2 minutes and 5 seconds, padded to "02" and
            // "05" and joined as "02:05".
            int minutes = timeInt / 60;
			string minutesText = minutes.ToString();
			if(minutes < 10) minutesText = "0" + minutes.ToString();

            int seconds = timeInt % 60;
			string secondsText = seconds.ToString();
			if(seconds < 10) secondsText = "0" + seconds.ToString();

			objectArray[0] = minutesText;
			objectArray[1] = secondsText;

			timeString.Value = string.Format("{0}:{1}", objectArray);
        }
    }
}
