using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /*
     * Trả ra vị trí ngẫu nghiên của điểm ở giữa vòng tròn
     * Cách sử dụng:
     *      - center: vị trí giữa đường tròn
     *      - radius: bán kính đường tròn
     *      - posResult: vị trí muốn gán kết quả
     */

    [ActionCategory("NormevelActions")]
    public class RandomCircle : FsmStateAction
    {

        [RequiredField]
        public FsmFloat radius;
        [RequiredField]
        public FsmVector3 center;
        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmVector3 posResult;
        public FsmFloat angleResult;

        public override void Reset()
        {
            radius = 1f;
            center = null;
            posResult = null;
            angleResult = null;
        }

        public override void OnEnter()
        {
            posResult.Value = RandomAroundCircle(center.Value, radius.Value);
            Finish();
        }

        Vector3 RandomAroundCircle(Vector3 center, float rad)
        {
            Vector3 pos;
            float radAngle = Random.value * 360;
            // The angle is negated so that rotating by it around z lines up with the direction
            // used below.
            angleResult.Value = -radAngle;
            // Sin for x and cos for y measure the angle clockwise from up: 90 degrees gives center
            // plus (rad, 0).
            pos.x = center.x + rad * Mathf.Sin(radAngle * Mathf.Deg2Rad);
            pos.y = center.y + rad * Mathf.Cos(radAngle * Mathf.Deg2Rad);
            pos.z = 0;

            return pos;
        }
    }
}
