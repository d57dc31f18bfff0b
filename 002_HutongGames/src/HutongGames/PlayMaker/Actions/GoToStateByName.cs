/*
 * PlayMaker action that switches an FSM to the state whose name equals stateName. The target is
 * the FSM named fsmName on the owner object, or else a PlayMakerFSM component found there. If
 * neither is found, this action's own FSM is used. If no state matches the name, nothing changes.
 */
using UnityEngine;
using HutongGames.PlayMaker;


namespace HutongGames.PlayMaker.Actions
{

    [ActionCategory(("NormevelActions"))]
    [Tooltip("Immediately switch to a state with the selected name.")]
    public class GoToStateByName : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject that owns the FSM")]
        public FsmOwnerDefault gameObject;

        [UIHint(UIHint.FsmName)]
        [Tooltip("Name of FSM on Game Object. Leave to none to target this fsm")]
        public FsmString fsmName;

        [RequiredField]
        [Tooltip("The name of the state to go to")]
        public FsmString stateName;

        public override void Reset()
        {
            gameObject = null;
            // Reset sets fsmName to None, so by default the target is the object's PlayMakerFSM
            // component, not a named one.
            fsmName = new FsmString() { UseVariable = true };
            stateName = null;
        }

        public override void OnEnter()
        {
            DoGotoState();
            Finish();
        }

        void DoGotoState()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

            // Without a target object nothing switches; OnEnter still calls Finish.
            if (go == null)
                return;

            Fsm fsmComponent = Fsm;

            if (!fsmName.IsNone)
            {
                var fsm = ActionHelpers.GetGameObjectFsm(go, fsmName.Value);
               
                if (fsm != null)
                {
                    fsmComponent = fsm.Fsm;
                }
            }
            else
            {
                var fsm = go.GetComponent<PlayMakerFSM>();
                if (fsm != null)
                {
                    fsmComponent = fsm.Fsm;
                }
            }

            FsmState state = null;
            // Linear search with ordinal string equality; the first state whose name matches wins.
            foreach (var item in fsmComponent.States)
            {
                if (item.Name == stateName.Value)
                {
                    state = item;
                    break;
                }
            }

            if (state != null)
            {
                fsmComponent.SwitchState(state);
            }

            Finish();
        }
    }
}
