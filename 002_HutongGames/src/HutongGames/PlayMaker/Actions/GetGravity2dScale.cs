/*
 * PlayMaker action that reads the target object's Rigidbody2D gravity scale into a float variable
 * and finishes at once. UpdateCache finds and caches the rigidbody. If the object has none, the
 * variable is left unchanged.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Physics2D)]
    [Tooltip("Sets The degree to which this object is affected by gravity.  NOTE: Game object must have a rigidbody 2D.")]
    public class GetGravity2dScale : ComponentAction<Rigidbody2D>
    {
        [RequiredField]
        [CheckForComponent(typeof(Rigidbody2D))]
        [Tooltip("The GameObject with a Rigidbody 2d attached")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The gravity scale effect")]
        public FsmFloat gravityScale;

        public override void Reset()
        {
            gameObject = null;
            // gravityScale is an output, so this default is overwritten whenever a rigidbody is
            // found.
            gravityScale = 1f;
        }

        public override void OnEnter()
        {
            DoSetGravityScale();
            Finish();
        }

        void DoSetGravityScale()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (!UpdateCache(go))
            {
                return;
            }

            gravityScale.Value = rigidbody2d.gravityScale;
        }
    }
}
