/*
 * Holds the current State and a list of registered states, forwarding FixedUpdate and Input to the
 * current one, which must be set through SetCurState first. ChangeState runs the old state's
 * OnLeaveState and stamps its end time, then enters the new state and stamps its begin time.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class StateMachine
{
	protected State _curState;
	
	protected Array _stateArray = new Array();	// State[]
	
	// Access
	public virtual State GetCurState() {
		return _curState;
	}
	
	public virtual void SetCurState(State curState) {
		// Setting the state directly runs no enter or leave hook and sets no timestamps.
		_curState = curState;
	}
	
	
	// Funcs
	public virtual void FixedUpdate() {	// MonoBehaviour-Func
		_curState.FixedUpdate();
	}
	
	public virtual void Input(int inputID) {
		_curState.Input(inputID);
	}
	
	
	public virtual void ChangeState(State destState) {
		_curState.OnLeaveState();
		
		_curState.SetStateEndTime(Time.time);
		
		_curState = destState;
		_curState.OnEnterState();
		
		// The begin time is set after OnEnterState, so during that hook GetStateBeginTime still
		// returns the previous value.
		_curState.SetStateBeginTime(Time.time);
	}
	
	public virtual State AddState(State newState) {
		_stateArray.Add(newState);
		
		return newState;
	}
	
	public virtual State GetState(int stateID) {
		// Linear search that returns the first state with a matching ID, or null if there is none.
		for (int i=0; i<_stateArray.Count; i++) {
			State iterState = (State) _stateArray[i];
			if (stateID == iterState.GetID()) {
				return iterState;
			}
		}
		return null;
	}
	
	public virtual State GetStateAtIndex(int index) {
		if (index >= 0 && index < _stateArray.Count) {
			State iterState = (State) _stateArray[index];
			return iterState;
		}
		else return null;
	}
}
