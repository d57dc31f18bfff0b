/*
 * PlayMaker action that reads the integer PlayerPrefs saves under prefab's enum name and stores it
 * in an int variable, a string variable or both, then finishes. A key that does not exist gives
 * PlayerPrefs' default of 0.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

    [ActionCategory(("NormevelActions"))]
    public class GetPlayerPrefs : FsmStateAction
    {
        public GameConfig.NamePrefabs prefab;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the result of the operation in a string variable.")]
        public FsmString storeResult;

        [UIHint(UIHint.Variable)]
        [Tooltip("Store the result of the operation in a int variable.")]
        public FsmInt iResult;

        public override void Reset()
        {
            storeResult = null;
            iResult = null;
        }

        public override void OnEnter()
        {
           // Casting to object compares the plain reference, so an output left unassigned is
           // skipped.
           if ((object)iResult != null)
            {
                iResult.Value = PlayerPrefs.GetInt(prefab.ToString());
            }

            if ((object)storeResult != null)
            {
                storeResult.Value = PlayerPrefs.GetInt(prefab.ToString()).ToString() ;
            }

            Finish();
        }
       

    }
}
