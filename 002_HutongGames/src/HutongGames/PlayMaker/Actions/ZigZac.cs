using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /*
     * điều hướng object
     * Cách sử dụng:
     *  - thêm vào object bạn muốn hành động
     *  - Gameobject: object nào sẽ đi
     *  - Targetobject: target của object
     *  - speed: tốc độ object
     *  - sequence: hiệu ứng nhấp nhô
     *  - magnitude: độ cao thấp của object
     */

    [ActionCategory("NormevelActions")]
    public class ZigZac : FsmStateAction
    {
        /// <summary>
        /// Moves the object toward the target's initial direction with a sine wobble added along
        /// the direction vector.
        /// </summary>
        [RequiredField]
        [Tooltip("The GameObject to Move")]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The GameObject to Target")]
        public FsmOwnerDefault targetObject;
        public FsmFloat speed;
        public FsmFloat sequence;
        public FsmFloat magnitude;
        public FsmVector3 direction;
        public Space space = Space.World;

        private GameObject go;
        private GameObject goTarget;

        private Vector3 targetPos;
        public override void Reset()
        {
            gameObject = null;
            targetObject = null;
            // Reset picks Self although the field declares World; the inspector value is what
            // applies.
            space = Space.Self;
        }

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            goTarget = Fsm.GetOwnerDefaultTarget(targetObject);

            // The heading is taken once on entry, so a moving target is not followed.
            targetPos = (goTarget.transform.position - go.transform.position);
            targetPos = targetPos.normalized;
        }

        public override void OnUpdate()
        {
            DoZigZac();
        }

        void DoZigZac()
        {
            // Skips paused frames, since Time.time keeps running and the sine term would still
            // move the object.
            if (Time.deltaTime == 0.0f)
                return;

            // Phương hướng đi ban đầu
            Vector3 movePos = targetPos * Time.deltaTime * speed.Value + direction.Value * Mathf.Sin(Time.time * sequence.Value) * magnitude.Value;
            if (space == Space.Self)
            {
                go.transform.localPosition += movePos;
            }
            else
            {
                go.transform.position += movePos;
            }
        }
    }
}
