/*
 * PlayMaker action that passes the prefab key and the add amount to AddPrefab on the shared
 * Transitions instance, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    
    [ActionCategory(("NormevelActions"))]
    public class UpdatePlayerPrefs : FsmStateAction
    {
        public GameConfig.NamePrefabs prefab;
        public FsmInt add;
        

        public bool isNOTupdate;
        public override void Reset()
        {           
            add = null;
            isNOTupdate = false;

        }


        public override void OnEnter()
        {
            TSingleton<Transitions>.Instance.AddPrefab(prefab, add.Value);
            Finish();
        }
       

    }
}
