/*
 * PlayMaker action that fades its owner's sprite back and forth between transparent and opaque,
 * each leg taking time seconds. Once running, it never finishes by itself.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("NormevelActions")]
    public class FadeAlpha : FsmStateAction {
        [RequiredField]
        [Tooltip("The GameObject to add the Component to.")]
        public FsmOwnerDefault gameObject;
        [RequiredField]
        [Tooltip("The float variable to time.")]
        public FsmFloat time;

        UnityEngine.SpriteRenderer mySprite;
        float countTime;
        float aValue;

        public override void Reset() {
            time = null;
            gameObject = null;
        }

        public override void Awake() {
            mySprite = Fsm.GetOwnerDefaultTarget(gameObject).GetComponent<UnityEngine.SpriteRenderer>();
        }

        public override void OnEnter() {
            if (mySprite == null) {
                Finish();
            }
        }

        public override void OnUpdate() {
            FadeTo();
        }

        /// <summary>
        /// aValue starts at 0, so the first leg fades out.
        /// </summary>
        private void ChangeAValue() {
            if (aValue == 0) {
                aValue = 1;
            } else {
                aValue = 0;
            }
        }

        private void FadeTo() {
            float alpha = mySprite.color.a;
            countTime += Time.deltaTime / time.Value;
            // Lerping from the current alpha with a growing factor speeds up toward the end and
            // reaches the goal when countTime hits 1, which takes 2 seconds when time is 2. RGB is
            // reset to white.
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, countTime));
            mySprite.color = newColor;

            if (countTime >= 1f) {
                countTime = 0;
                ChangeAValue();
            }
        }
    }
}
