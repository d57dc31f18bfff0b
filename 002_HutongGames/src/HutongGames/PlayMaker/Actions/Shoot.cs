/*
 * Fires the next object from a pool of GameObjects, from the shooter's position toward a target,
 * optionally every frame. OnEnter copies the FsmArray into a GameObject array and resolves both
 * objects. Each OnShoot then moves one pooled object to the shooter and sets its Rigidbody2D
 * velocity toward the target, cycling through the pool.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    /*
     * Bắn object về phía tọa độ giả định
     * Cách sử dụng:
     *      - Viết core object trên PlayMaker trước, và xóa tắt cả giá trị trên gameobject đó
     *      - Ovh Path: hướng bắn
     *      - Speed: tốc độ bắn
     */

    [ActionCategory(ActionCategory.GameObject)]
    public class Shoot : FsmStateAction
    {
        

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Array Variable to use.")]
        public FsmArray array;
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Array Variable to use.")]
        public FsmOwnerDefault targetObject;
        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("The Array Variable to use.")]
        public FsmOwnerDefault gameObject;
        public FsmFloat speed;
        public bool everyFrame;

        private GameObject[] listGO;
        private GameObject target;
        private GameObject gameObj;
        private int indexCount;

        public override void Reset()
        {
            array = null;
            listGO = null;
            targetObject = null;
            gameObject = null;
            everyFrame = false;
        }

        public override void OnEnter()
        {
            target = Fsm.GetOwnerDefaultTarget(targetObject);
            gameObj = Fsm.GetOwnerDefaultTarget(gameObject);
            
            // Each array entry must be a GameObject with a Rigidbody2D, since OnShoot casts the
            // entry and reads that component.
            listGO =  new GameObject[(int)array.Length];
            for (int i = 0; i < listGO.Length; i++)
            {
                listGO[i] = (GameObject)array.objectReferences[i];
            }

            OnShoot();
            if (!everyFrame)
                Finish();
        }

        public override void OnUpdate()
        {
            OnShoot();
        }

        void OnShoot()
        {
                // Only x and y are used. Normalizing makes speed the object's units per second,
                // whatever the distance to the target.
                Vector2 vec2 = (Vector2)(target.transform.position - gameObj.transform.position);
                // The index wraps, so a pool of 3 fires as 0, 1, 2, 0. An object still in flight
                // is pulled back when its turn comes again.
                if (indexCount >= listGO.Length) indexCount = 0;
                listGO[indexCount].transform.position = gameObj.transform.position;
                Rigidbody2D rb = listGO[indexCount++].GetComponent<Rigidbody2D>();
                rb.velocity = vec2.normalized * speed.Value;
        }
    }
}
