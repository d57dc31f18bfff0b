/*
 * Stores in a bool variable, on entry and every frame, whether the chosen mouse button is held
 * while the pointer is not over a UI element. For a touch that has just begun, the UI test is
 * redone using that finger's id.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Input)]
    public class GetMouseDoubleDown : FsmStateAction
    {

        [RequiredField]
        [Tooltip("The mouse button to test.")]
        public MouseButton button;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        [Tooltip("Store the pressed state in a Bool Variable.")]
        public FsmBool storeResult;

        public override void Reset()
        {
            button = MouseButton.Left;
            storeResult = null;
        }

        public override void OnEnter()
        {
            DoMouseEnter();
        }

        public override void OnUpdate()
        {
            DoMouseEnter();
        }

        void DoMouseEnter()
        {
            bool getMouseButton = Input.GetMouseButton((int)button);
            if (getMouseButton)
            {
                // The plain check tests the mouse pointer. If it reports UI, the result is false
                // before any touch is looked at.
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    getMouseButton = false;
                }

                else if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        // For a new touch the result becomes true only if that finger is not over UI.
                        getMouseButton = !EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
                    }
                }
            }
            storeResult.Value = getMouseButton;
        }
    }
}
