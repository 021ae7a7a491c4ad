/*
 * Gem pickup that credits a gem of its type and, instead of vanishing, flies to the matching HUD
 * gem icon while shrinking. OnGotItem reuses the base timer fields: it resets creationTime and
 * sets destroyTime to the animation length. The base FixedUpdate therefore keeps calling
 * UpdateMovement, and AutoRemove removes the gem when the flight ends.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;



[System.Serializable]
public class GemItem : Item
{
	protected bool got;

	protected int gemType;

	protected Vector3 deltaScale;

	public GemItem()
	{
	}

	public virtual void SetGemType(int type)
	{
		gemType = type;
	}

	public override void DoItemEffect()
	{
		GameManager.instance.AddGem(gemType);
	}

	public override int GetItemType()
	{
		return 7;
	}

	/// <summary>
	/// After pickup, movement ignores gravity and bouncing: the gem travels in a straight line
	/// toward the icon and shrinks at a constant rate.
	/// </summary>
	public override void UpdateMovement()
	{
		if (!got) {
			base.UpdateMovement();
			return;
		}
		transformObj.localPosition = transformObj.localPosition + curVelocity * UnityEngine.Time.deltaTime;
		transformObj.localScale = transformObj.localScale + deltaScale * UnityEngine.Time.deltaTime;
	}

	public override void OnGotItem()
	{
		// The got flag turns a second pickup into a no-op, and clearing checkCollision below also
		// stops the base collision test.
		if (got) {
			return;
		}
		GameManager instance = GameManager.instance;
		instance.GetGameEventHandler().OnGotItem(this);
		DoItemEffect();
		PlayerChar.instance.PlayAudioClip(effectSoundChannel, itemEffectSound);
		checkCollision = false;
		got = true;
		GameObject gemIconObject = instance.GetGemIconObject(gemType);
		if (null == gemIconObject) {
			Object.Destroy(((Component)this).gameObject);
			return;
		}
		creationTime = UnityEngine.Time.time;
		destroyTime = Constants.instance.gemGotAniTime;
		transformObj.parent = gemIconObject.transform.parent;
		// The velocity covers the distance to the icon in exactly destroyTime seconds. Its z part
		// is zeroed so the gem keeps the depth set just in front of the icon.
		curVelocity = (gemIconObject.transform.localPosition - transformObj.localPosition) / destroyTime;
		curVelocity.z = 0;
		Vector3 localPosition = transformObj.localPosition;
		localPosition.z = gemIconObject.transform.localPosition.z - 0.1f;
		transformObj.localPosition = localPosition;
		float gemGotDestScale = Constants.instance.gemGotDestScale;
		// For example, with gemGotDestScale 0.8 the scale ends at 20% of its starting size.
		deltaScale = -(transformObj.localScale * gemGotDestScale) / destroyTime;
	}

	public override void Main()
	{
	}
}
