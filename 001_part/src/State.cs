/*
 * Represents one node of a StateMachine. A table indexed by input ID holds the destination state
 * for each input, and Input asks the owning machine to switch there. The table starts with 20
 * empty entries and grows when a transition is set for a larger ID. Inputs beyond the table, or
 * mapped to null, change nothing.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class State
{
	protected StateMachine _stateMachine;
	
	protected int _ID;
	protected Array _transitionTable;
	
	protected float _stateBeginTime;
	protected float _stateEndTime;
	
	public State(StateMachine stateMachine, int ID) {
		_transitionTable = new Array();
		
		_stateMachine = stateMachine;
		_ID = ID;
		
		for (int i=0; i<20; i++) _transitionTable.Add(null);
	}
	
	// Access
	public virtual float GetStateBeginTime() { return _stateBeginTime; }
	public virtual void SetStateBeginTime(float t) { _stateBeginTime = t; }
	public virtual float GetStateEndTime() { return _stateEndTime; }
	public virtual void SetStateEndTime(float t) { _stateEndTime = t; }
	public virtual int GetID() { return _ID; }
	
	
	// Funcs
	public virtual void SetStateChangeByInput(int inputID, State destState) {
		// Growing to inputID plus Constants.arrayPadding leaves spare room, so later nearby IDs
		// need no further resize.
		if (inputID >= _transitionTable.Count) ResizeTable(inputID + Constants.arrayPadding);
		_transitionTable [inputID] = destState;
		
	}
	
	public virtual void ResizeTable(int size)
	{
		Array newTransitionTable = new Array(size);
		int i;
		// Existing entries keep their positions, and the remaining room is filled with null.
		for (i=0; i<_transitionTable.Count; i++) newTransitionTable.Add(_transitionTable[i]);
		for (; i<size; i++) newTransitionTable.Add(null);
		
		_transitionTable = newTransitionTable;
	}
	
	public virtual void Input(int inputID) {
		if (inputID >= _transitionTable.Count) return;
		
		State destState = (State) _transitionTable[inputID];
		if (destState != null) {
			_stateMachine.ChangeState(destState);
		}
	}
	
	
	// Events
	public virtual void OnEnterState() {}
	
	public virtual void OnLeaveState() {}
	
	public virtual void Update() {}
	
	public virtual void FixedUpdate() {}
}
