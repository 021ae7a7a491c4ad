/*
 * Base pickup that is thrown upward, falls under gravity, bounces on the floor, and is collected
 * when its box overlaps the player's. FixedUpdate drives each step: after a short grace period it
 * tests for collision and calls OnGotItem, and otherwise it moves the item and checks its
 * lifetime. Subclasses supply DoItemEffect and GetItemType, and may override movement and pickup.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class Item : MonoBehaviour
{
	public float boundWidth;

	public float boundHeight;

	public AudioClip itemEffectSound;

	public int effectSoundChannel;

	protected float creationTime;

	protected Vector3 curVelocity;

	protected Vector3 gravity;

	protected Transform transformObj;

	protected float rotY;

	protected float destroyTime;

	protected bool checkCollision;

	public Item()
	{
		boundWidth = 1;
		boundHeight = 1;
		// Lifetime in seconds; zero or less turns off AutoRemove.
		destroyTime = 10f;
		checkCollision = true;
	}

	public virtual int GetItemType()
	{
		return 0;
	}

	public virtual void Awake()
	{
		creationTime = UnityEngine.Time.time;
		transformObj = ((Component)this).transform;
		// Every item starts moving straight up at 12 units per second; RandomDirection can add
		// sideways speed.
		curVelocity = new Vector3((float)0, (float)12, (float)0);
		gravity = Constants.instance.gravityVec;
		// The lifetime is halved when isKoreaVersion is set, so 10 s becomes 5 s.
		if (Constants.instance.isKoreaVersion) {
			destroyTime *= 0.5f;
		}
	}

	public virtual void RandomDirection(float from, float to)
	{
		curVelocity.x = UnityEngine.Random.Range(from, to);
	}

	public virtual void FixedUpdate()
	{
		float num = UnityEngine.Time.time - creationTime;
		// For the first 0.3 s after creation no pickup is tested; the item only moves and ages.
		if (!(num <= 0.3f) && CheckPlayerCharCollision()) {
			OnGotItem();
		}
		else {
			UpdateMovement();
			AutoRemove(num);
		}
	}

    public virtual void UpdateMovement()
    {
        // Gravity is applied at twice its configured strength.
        this.curVelocity += this.gravity * 2 * UnityEngine.Time.deltaTime;
        UnityEngine.Vector3 nextPos = this.transformObj.position + this.curVelocity * UnityEngine.Time.deltaTime;
        // The floor is where the item's bottom edge reaches y = 0. On contact the item is clamped
        // there, bounces back up with 30% of its vertical speed and loses all horizontal speed;
        // for example, falling at 10 becomes rising at 3.
        if (!(nextPos.y >= this.boundHeight * 0.5f))
        {
            nextPos.y = this.boundHeight * 0.5f;
            this.curVelocity.y = -this.curVelocity.y * 0.3f;
            this.curVelocity.x = 0;
        }
        this.transformObj.position = nextPos;
    }

	public virtual void AutoRemove(float elaspedTime)
	{
		if (!(destroyTime <= 0) && !(elaspedTime < destroyTime)) {
			ItemManager.instance.RemoveItem(this);
			Object.Destroy(((Component)this).gameObject);
		}
	}

	public virtual void OnGotItem()
	{
		GameManager.instance.GetGameEventHandler().OnGotItem(this);
		DoItemEffect();
		PlayerChar.instance.PlayAudioClip(effectSoundChannel, itemEffectSound);
		ItemManager.instance.RemoveItem(this);
		Object.Destroy(((Component)this).gameObject);
		// Object.Destroy takes effect at the end of the frame, so clearing checkCollision stops
		// later collision tests in the meantime from collecting the item again.
		checkCollision = false;
	}

    public virtual bool CheckPlayerCharCollision()
    {
        bool checkResult = false;

        if (checkCollision)
        {
            PlayerChar playerChar = PlayerChar.instance;
            UnityEngine.Vector3 playerPos = ((Character)playerChar).GetTransform().position;
            float playerBoundMinX = playerPos.x - playerChar.boundWidth * 0.5f;
            float playerBoundMaxX = playerPos.x + playerChar.boundWidth * 0.5f;
            // In these bounds the MinY values hold the top edge and the MaxY values the bottom
            // edge; the player box is shifted up by boundOffsetY.
            float playerBoundMinY = playerPos.y + playerChar.boundOffsetY + playerChar.boundHeight * 0.5f;
            float playerBoundMaxY = playerPos.y + playerChar.boundOffsetY - playerChar.boundHeight * 0.5f;

            UnityEngine.Vector3 itemPos = this.transformObj.position;
            float itemBoundMinX = itemPos.x - this.boundWidth * 0.5f;
            float itemBoundMaxX = itemPos.x + this.boundWidth * 0.5f;
            float itemBoundMinY = itemPos.y + this.boundHeight * 0.5f;
            float itemBoundMaxY = itemPos.y - this.boundHeight * 0.5f;

            // Overlap uses strict inequalities, so boxes that only touch do not count as a pickup.
            checkResult = !(itemBoundMinX >= playerBoundMaxX) && !(itemBoundMaxX <= playerBoundMinX) && !(itemBoundMaxY >= playerBoundMinY) && !(itemBoundMinY <= playerBoundMaxY);
        }

        return checkResult;
    }

	public virtual void DoItemEffect()
	{
	}

	public virtual void Main()
	{
	}
}
