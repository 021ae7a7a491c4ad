using UnityEngine;

/// <summary>
/// Base for timed character effects; subclasses override Update, Destroy and GetTypeID.
/// </summary>
[System.Serializable]
public class BuffDebuff {
	
	protected Character ownerChar;
	
	public BuffDebuff()
	{
	}

	public virtual void  Update()
	{
	}

	public virtual void  Destroy()
	{
	}

	/// <summary>
	/// -1 marks the base type; subclasses return their own ID.
	/// </summary>
	public virtual int GetTypeID() { return -1; }
	
	public virtual void Main(){}
}
