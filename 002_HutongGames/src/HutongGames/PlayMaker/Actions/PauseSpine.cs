/*
 * PlayMaker action that sets a Spine SkeletonAnimation's timeScale from the timeScale variable,
 * then finishes. 0 freezes the animation and 1 plays it at normal speed. Objects without the
 * component are left alone.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Spine.Unity;
 
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(("NormevelActions"))]
    [Tooltip("Pause a Spine anim.")]
    public class PauseSpine : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The target. A Skeleton Animation component is required")]
        public FsmOwnerDefault gameObject;

        private SkeletonAnimation skeletonAnim;
        /// <summary>
        /// Applied as given, so values between 0 and 1 slow the animation and values above 1 speed
        /// it up.
        /// </summary>
        public FsmFloat timeScale;
        
        public override void Reset()
        {
            gameObject = null;
          
            
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            skeletonAnim = go.GetComponent<SkeletonAnimation>();
            if(skeletonAnim != null)
            {
                skeletonAnim.timeScale = timeScale.Value;
            }

            Finish();
        }  

    }
}
