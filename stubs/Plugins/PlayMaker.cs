// Stand-in for PlayMaker (HutongGames.PlayMaker): a PlayMakerFSM holds an Fsm of named states, each
// with actions and event transitions. Start enters the start state; each frame the active state's
// unfinished actions get OnUpdate; SendEvent follows the active state's transition, if any.
using System;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
	public Fsm Fsm = new Fsm();

	public string FsmName
	{
		get { return Fsm.Name; }
	}

	void Start()
	{
		Fsm.Start(gameObject);
	}

	void Update()
	{
		Fsm.Update();
	}

	public void SendEvent(string eventName)
	{
		Fsm.Event(eventName);
	}
}

namespace HutongGames.PlayMaker
{
	public class Fsm
	{
		public string Name = "FSM";
		public List<FsmState> States = new List<FsmState>();
		public FsmState ActiveState;
		public GameObject Owner;

		public void Start(GameObject owner)
		{
			Owner = owner;
			foreach (FsmState state in States)
			{
				foreach (FsmStateAction action in state.Actions)
				{
					action.Fsm = this;
					action.Owner = owner;
					action.Awake();
				}
			}
			// This stub enters the first state in the list; PlayMaker itself enters the state
			// named as the FSM's start state.
			if (States.Count > 0)
			{
				SwitchState(States[0]);
			}
		}

		public void Update()
		{
			FsmState state = ActiveState;
			if (state == null)
			{
				return;
			}
			foreach (FsmStateAction action in state.Actions)
			{
				if (ActiveState != state)
				{
					return;
				}
				if (!action.Finished)
				{
					action.OnUpdate();
				}
			}
		}

		public void Event(string eventName)
		{
			string target;
			// Only the active state's own transitions are checked here, whereas PlayMaker also
			// follows global transitions.
			if (ActiveState != null && ActiveState.Transitions.TryGetValue(eventName, out target))
			{
				SwitchState(States.Find(s => s.Name == target));
			}
		}

		public void SwitchState(FsmState state)
		{
			ActiveState = state;
			foreach (FsmStateAction action in state.Actions)
			{
				if (ActiveState != state)
				{
					return;
				}
				action.Finished = false;
				action.OnEnter();
			}
		}

		/// <summary>The owner, unless the field names another object.</summary>
		public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
		{
			if (ownerDefault == null || ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner)
			{
				return Owner;
			}
			return ownerDefault.GameObject.Value;
		}
	}

	public class FsmState
	{
		public string Name;
		public List<FsmStateAction> Actions = new List<FsmStateAction>();
		public Dictionary<string, string> Transitions = new Dictionary<string, string>();

		public FsmState(string name)
		{
			Name = name;
		}

		/// <summary>Adds an action as the editor does: Reset gives its defaults, then the designer's values.</summary>
		public FsmState Add<T>(Action<T> setup = null) where T : FsmStateAction, new()
		{
			T action = new T();
			action.Reset();
			if (setup != null)
			{
				setup(action);
			}
			Actions.Add(action);
			return this;
		}
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm;
		public GameObject Owner;
		public bool Finished;

		/// <summary>
		/// Only sets the flag. In PlayMaker, once every action of the active state has finished,
		/// the FSM also sends FINISHED and follows that transition, which never happens in this
		/// stub.
		/// </summary>
		public void Finish()
		{
			Finished = true;
		}

		public virtual void Reset() { }
		public virtual void Awake() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
	}

	public abstract class ComponentAction<T> : FsmStateAction where T : Component
	{
		GameObject cachedGameObject;
		T cachedComponent;

		protected Rigidbody2D rigidbody2d
		{
			get { return cachedComponent as Rigidbody2D; }
		}

		protected bool UpdateCache(GameObject go)
		{
			if (go == null)
			{
				return false;
			}
			if (cachedComponent == null || cachedGameObject != go)
			{
				cachedComponent = go.GetComponent<T>();
				cachedGameObject = go;
			}
			return cachedComponent != null;
		}
	}

	public abstract class NamedVariable
	{
		public string Name = "";
		public bool UseVariable;

		/// <summary>Set to use a variable, but no variable chosen.</summary>
		public bool IsNone
		{
			get { return UseVariable && string.IsNullOrEmpty(Name); }
		}
	}

	public class FsmFloat : NamedVariable
	{
		public float Value;
		public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
	}

	public class FsmInt : NamedVariable
	{
		public int Value;
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
	}

	public class FsmBool : NamedVariable
	{
		public bool Value;
	}

	public class FsmString : NamedVariable
	{
		public string Value = "";
		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
	}

	public class FsmVector3 : NamedVariable
	{
		public Vector3 Value;
		public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
	}

	public class FsmGameObject : NamedVariable
	{
		public GameObject Value;
		public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
	}

	public class FsmArray : NamedVariable
	{
		public UnityEngine.Object[] objectReferences = new UnityEngine.Object[0];

		public int Length
		{
			get { return objectReferences.Length; }
		}
	}

	public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption;
		public FsmGameObject GameObject;
	}

	public class FsmVariables
	{
		static readonly FsmVariables globals = new FsmVariables();
		Dictionary<string, NamedVariable> variables = new Dictionary<string, NamedVariable>();

		public static FsmVariables GlobalVariables
		{
			get { return globals; }
		}

		/// <summary>Defines a variable under its Name (what the editor's globals window does).</summary>
		public void Add(NamedVariable variable)
		{
			variables[variable.Name] = variable;
		}

		T Find<T>(string name) where T : NamedVariable
		{
			NamedVariable v;
			return variables.TryGetValue(name, out v) ? v as T : null;
		}

		public FsmFloat FindFsmFloat(string name) { return Find<FsmFloat>(name); }
		public FsmFloat GetFsmFloat(string name) { return Find<FsmFloat>(name); }
		public FsmInt GetFsmInt(string name) { return Find<FsmInt>(name); }
		public FsmVector3 FindFsmVector3(string name) { return Find<FsmVector3>(name); }
	}

	public enum ActionCategory { Convert, GameObject, Input, Physics2D }
	public enum UIHint { Variable, FsmName }
	public enum MouseButton { Left }

	public class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
		public ActionCategoryAttribute(ActionCategory category) { }
	}

	public class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
	public class RequiredFieldAttribute : Attribute { }
	public class UIHintAttribute : Attribute { public UIHintAttribute(UIHint hint) { } }
	public class CheckForComponentAttribute : Attribute { public CheckForComponentAttribute(Type type) { } }

	public static class ActionHelpers
	{
		public static PlayMakerFSM GetGameObjectFsm(GameObject go, string fsmName)
		{
			foreach (PlayMakerFSM fsm in go.GetComponents<PlayMakerFSM>())
			{
				if (fsm.FsmName == fsmName)
				{
					return fsm;
				}
			}
			return null;
		}
	}
}
