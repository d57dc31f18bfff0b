 
/*
 * PlayMaker action that stores the sign of a float variable as 1, 0 or -1. It runs once on entry,
 * or every frame when everyFrame is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(("NormevelActions"))]
    [Tooltip("Return the sign of a Float. Value is 1 when f is positive, 0 when is zero and -1 when is negative")]
    public class GetSignFloat : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The float variable to test.")]
        public FsmFloat floatValue;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The float variable to test.")]
        public FsmFloat storeResult;

        [Tooltip("Repeat every frame. Useful if the variable is changing and you're waiting for a particular result.")]
        public bool everyFrame;
       

        public override void Reset()
        {
            floatValue = null;
            storeResult = null;
        }


        public override void OnEnter()
        {            
            GetSign();            
           
            // Calling Finish only when everyFrame is false keeps OnUpdate running each frame.
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {            
            GetSign();            
        }

        void GetSign()
        {



            // If either variable is unset, storeResult is left as it was.
            if (floatValue == null  ||storeResult == null)
            {
                return;
            }
           

            // Mathf.Sign returns 1 for zero, so zero is overwritten next: -3.5 gives -1, 0 gives 0
            // and 2 gives 1.
            storeResult.Value = Mathf.Sign(floatValue.Value );
            if (floatValue.Value==0)
            {

                storeResult.Value = 0;

            }
            
           

        }


    }
}
