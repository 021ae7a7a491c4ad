/*
 * A State that also carries a Character reference and an empty overridable Main.
 */
using UnityEngine;

[System.Serializable]
public class CharState : State {
	protected Character _char;
	public CharState(StateMachine stateMachine, int ID) : base(stateMachine, ID) {}
	
	public virtual void Main(){
	}
}
