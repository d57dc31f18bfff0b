/*
 * PlayMaker action that, on entering its state, asks Transitions.Instance to switch to the chosen
 * GameState, skipping this when there is no instance, then finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
    [ActionCategory("NormevelActions")]
    public class ChangeStateFSM : FsmStateAction {

        public GameState state;

        public override void Reset() {

        }

        public override void OnEnter() {
            ChangeState();
            Finish();
        }

        private void ChangeState() {
            if (Transitions.Instance != null) {
                Transitions.Instance.ChangeGameState(state);
            }
        }
    }
}
