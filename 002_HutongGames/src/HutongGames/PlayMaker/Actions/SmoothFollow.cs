/*
 * PlayMaker action that eases a camera object toward a target along one axis each frame with
 * Vector3.SmoothDamp, keeping its other coordinates. The padding values are fractions of the view.
 * OnEnter turns paddingLeft into world units of view width and paddingBottom into world units of
 * view height. OnEnter also finds both objects, so it must run before OnUpdate.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(("NormevelActions"))]
    public class SmoothFollow : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault cameraObject;
        [RequiredField]
        public FsmOwnerDefault targetObject;

        public FsmFloat paddingLeft;
        public FsmFloat paddingBottom;
        public FsmFloat smoothTime;
        public bool isHorizontal;

        private float m_PaddingX;
        private float m_PaddingY;
        private float WidthCam;
        /// <summary>
        /// SmoothDamp keeps its current velocity here between frames; MoveX and MoveY share it.
        /// </summary>
        private Vector3 velocity = Vector3.zero;
        private GameObject go;
        private GameObject goTarget;



        public override void OnEnter()
        {

            go = Fsm.GetOwnerDefaultTarget(cameraObject);
            goTarget = Fsm.GetOwnerDefaultTarget(targetObject);

            WidthCam = 2f * Camera.main.orthographicSize * Camera.main.aspect;
            // With orthographic size 5, aspect 16/9 and paddingLeft 0.25, the view is about 17.8
            // wide. The camera then aims about 4.4 ahead of the target.
            m_PaddingX = WidthCam * paddingLeft.Value;
            m_PaddingY = 2f * Camera.main.orthographicSize * paddingBottom.Value;
        }



        public override void OnUpdate()
        {
            if (isHorizontal)
            {
                MoveX();
            }
            else
            {
                MoveY();
            }
        }

        void MoveX()
        {
            var targetPosition = new Vector3(
                goTarget.transform.position.x + m_PaddingX,
                go.transform.position.y,
                go.transform.position.z);

            go.transform.position = Vector3.SmoothDamp(go.transform.position, targetPosition, ref velocity, smoothTime.Value);
        }

        void MoveY()
        {
            var targetPosition = new Vector3(
                go.transform.position.x,
                goTarget.transform.position.y + m_PaddingY,
                go.transform.position.z);

            go.transform.position = Vector3.SmoothDamp(go.transform.position, targetPosition, ref velocity, smoothTime.Value);
        }


    }
}
