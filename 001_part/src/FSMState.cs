using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The states an NPC can be in; each enemy behaviour uses the ones it needs.
/// NullStateID stands for a state that does not exist.
/// </summary>
public enum StateID
{
	NullStateID = 0,
	Idle,
	Chase,
	Attack,
	BeingHit,
	Relocate,
	Rest,
	Align,
	Anticipation,
	Think,
	Exposed,
	Patrol,
	Produce,
}

/// <summary>
/// The transitions between states. NullTransition stands for a transition that does not exist.
/// </summary>
public enum Transition
{
	NullTransition = 0,
	CK_PlayerCloseEnough, CK_PlayerHitsWhAttack, CK_PlayerHitsWhChase, CK_PlayerIsDead, CK_PlayerOutOFView, CK_PlayerOutOfAttackR,
	CK_Return2AttackFrBH, CK_Return2ChaseFrBH, CK_Return2IdleFrBH, CK_SawPlayerAvailable,
	From0to1, From0to2, From0to3, From0to5, From0to7, From0to8,
	From1to0, From1to2, From1to3, From1to4, From1to5, From1to6, From1to7, From1to8,
	From2to0, From2to1, From2to3, From2to4, From2to6, From2to7, From2to8,
	From3to0, From3to1, From3to2, From3to4, From3to6, From3to7,
	From4to0, From4to1, From4to3, From4to5, From4to6, From4to7, From4to8,
	From5to0, From5to1, From5to4, From5to6, From5to7,
	From6to0, From6to1, From6to2, From6to3, From6to4, From6to5, From6to7, From6to8,
	From7to0, From7to2, From7to3, From7to4, From7to5, From7to6, From7to8,
	From8to0, From8to1, From8to2, From8to4, From8to5, From8to6, From8to7,
}

/// <summary>
/// A state of an NPC's finite state machine (driven by FSMSystem). Each state holds a map of
/// transition -> next state; Reason decides which transition to fire, Act does the state's work.
/// </summary>
public abstract class FSMState
{
	protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();
	protected StateID stateID;
	public StateID ID { get { return stateID; } }

	protected static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		return Object.Instantiate(original, position, rotation);
	}

	public void AddTransition(Transition trans, StateID id)
	{
		map[trans] = id;
	}

	/// <summary>
	/// The state the machine goes to with this transition, or NullStateID if this state does not hold it.
	/// </summary>
	public StateID GetOutputState(Transition trans)
	{
		StateID id;
		if (map.TryGetValue(trans, out id))
			return id;
		return StateID.NullStateID;
	}

	/// <summary> Sets the state up before the machine enters it. </summary>
	public virtual void DoBeforeEntering() { }

	/// <summary> Cleans up before the machine leaves it for another state. </summary>
	public virtual void DoBeforeLeaving() { }

	/// <summary> Decides whether the state should transition to another one. </summary>
	public abstract void Reason(GameObject player, GameObject npc);

	/// <summary> The state's behaviour: movement, animation, attacks. </summary>
	public abstract void Act(GameObject player, GameObject npc);
}
