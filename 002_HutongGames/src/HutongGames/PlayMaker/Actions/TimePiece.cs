/*
 * PlayMaker action that swings the object's z rotation back and forth between angle and its
 * negative at speed degrees per second. OnEnter reads the starting rotation and the target. Each
 * OnUpdate turns toward the target and flips the target's sign on arrival.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    //Timepiece 
    [ActionCategory(("NormevelActions"))]
    public class TimePiece : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Array Variable to use.")]
        public FsmOwnerDefault gameObject;

        public FsmFloat angle;
        public FsmFloat speed;

        private GameObject go;
        private float targetZ;
        private float angleZ;
        //================================
        public override void Reset()
        {

        }


        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            angleZ = go.transform.localEulerAngles.z;
            targetZ = angle.Value;
        }



        public override void OnUpdate()
        {
            Rotate();
        }


        void Rotate()
        {

            // Within 0.01 degree counts as arrived: with angle 30 the object turns to 30, then to
            // -30, then back to 30.
            if (Mathf.Abs(angleZ - targetZ) <= 0.01f)
            {
                targetZ = -targetZ;
            }

            angleZ = Mathf.MoveTowardsAngle(angleZ, targetZ, speed.Value * Time.deltaTime);
            go.transform.localEulerAngles = new Vector3(0, 0, angleZ);



        }

    }
}
