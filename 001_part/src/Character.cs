/*
 * Runs a side-scrolling character: its hit points, velocity, facing, animation state, shield and
 * timed buffs. FixedUpdate is the core loop. It runs every buff, applies the per-state physics and
 * timeouts for the CharState held in curState, then moves the transform by curVelocity and clamps
 * it to the ground (y = 0) and to minX/maxX. Move, Attack, Damage/RangeDamage and the StateTo*
 * methods are the ways other code changes curState, and each stamps stateBeginTime for the timers.
 * Awake must run before any of these, because it caches the transform, material, collider bounds
 * and limits they all read. Many virtual members return neutral defaults for subclasses to
 * override.
 */
using System;
[Serializable]
public class Character : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Acceleration in units per second squared that Move adds to curVelocity.x; the top speed is
    /// maxSpeed scaled by speedUp.
    /// </summary>
    public float moveAccel = 10;
    public float maxSpeed = 20;
    /// <summary>
    /// Playback speed of the "Move" clip before it is multiplied by speedUp.
    /// </summary>
    public float moveAnimSpeed = 1.5f;
    public float maxHP = 10.0f;
    public string weaponBone;
    public string throwWeaponBone;
    /// <summary>
    /// Child path passed to Transform.Find in CreateShield; if no child matches, no shield is
    /// created.
    /// </summary>
    public string shieldBone;
    public bool startWithSpawnAnim;
    public UnityEngine.AudioClip deathSound;
    /// <summary>
    /// Slot 0 plays the shield block sound and slot 1 the death sound; an index at or past the
    /// array length is ignored.
    /// </summary>
    public UnityEngine.AudioSource[] audioObjs;
    public UnityEngine.GameObject shieldPrefab;
    /// <summary>
    /// Name of the child whose renderer's material becomes mainMaterial; Awake needs this child to
    /// exist and to have a renderer.
    /// </summary>
    public string materialObject;
    protected UnityEngine.Material mainMaterial;
    /// <summary>
    /// The three bound values are recomputed in Awake from the BoxCollider and the local scale, so
    /// values set in the inspector are overwritten.
    /// </summary>
    public float boundOffsetY;
    public float boundWidth;
    public float boundHeight;
    /// <summary>
    /// Damage subtracts armor plus armorUp from each hit.
    /// </summary>
    public float armor = 0;
    public float powerUp = 1;
    public float armorUp = 0;
    public float speedUp = 1;
    /// <summary>
    /// Awake sets this to maxHP; Heal caps it at maxHP, but SetHP does not.
    /// </summary>
    protected float HP = 10.0f;
    /// <summary>
    /// Horizontal limits applied in FixedUpdate, taken from GameManager by RefreshMinMax.
    /// </summary>
    protected float minX;
    protected float maxX;
    /// <summary>
    /// Lower limit for a hit after armor is taken off; this class never assigns it, so it keeps the
    /// float default of 0.
    /// </summary>
    protected float minDamage;
    /// <summary>
    /// Velocity in units per second; FixedUpdate adds curVelocity * deltaTime to the position on
    /// every step.
    /// </summary>
    protected UnityEngine.Vector3 curVelocity;
    protected Weapon curWeapon;
    protected Shield curShield;
    /// <summary>
    /// Holds a CharState value cast to int.
    /// </summary>
    protected int curState;
    /// <summary>
    /// Time.time when the current state was entered, read by the state timeouts in FixedUpdate.
    /// </summary>
    protected float stateBeginTime;
    protected float lastAttackTime = -1000;
    /// <summary>
    /// The last moveDist given to Move, keeping its sign; StopMove resets it to 0.
    /// </summary>
    protected float lastMoveDir;
    /// <summary>
    /// Seconds the Damage state lasts before FixedUpdate returns to Idle; Damage sets it from
    /// damageTime.
    /// </summary>
    protected float damageStateTime = 1;
    /// <summary>
    /// 0 means no red flash is active; otherwise it holds the time the material was turned red.
    /// </summary>
    protected float twinkleStartTime;
    protected UnityEngine.Transform transformObj;
    protected UnityEngine.GameObject gameObj;
    protected UnityEngine.Vector3 originalScale;
    protected UnityEngine.Color originalColor;
    /// <summary>
    /// Removal is deferred: entries go into buffToRemoveArray and are taken out only after every
    /// buff has been updated.
    /// </summary>
    protected UnityScript.Lang.Array buffArray = new UnityScript.Lang.Array();
    protected UnityScript.Lang.Array buffToRemoveArray = new UnityScript.Lang.Array();
    protected UnityEngine.Texture texture;
    /// <summary>
    /// Damage calls this on the attacker with the damage left after armor; the constructor sets a
    /// no-op, so it is never null by default.
    /// </summary>
    public Action<Character, float> CB_OnAttackSucceed;
    /// <summary>
    /// Integer aliases for CharState values, so code that compares them with curState reads the
    /// same numbers.
    /// </summary>
    public const int STATE_IDLE = (int)CharState.Idle, STATE_MOVE = (int)CharState.Moving, STATE_DAMAGE = (int)CharState.Damage, STATE_FREEZE = (int)CharState.Freeze;
    public const int STATE_DEAD = (int)CharState.Death, DEAD = (int)CharState.Death, State_Die = (int)CharState.Death, State_AttackStand = (int)CharState.Attacking;
    public const int State_SpawnInit = (int)CharState.PreSpawn, State_SpawnLeap = (int)CharState.Spawn, State_Dodge = 9;

    public Character() {
        CB_OnAttackSucceed = CBEmpty_OnAttackSucceed;
    }

    public virtual void CBEmpty_OnAttackSucceed ( Character target , float damge ) {
    }

    public virtual StateMachine GetStateMachine () {
        return null;
    }

    public virtual int GetCurState () {
        return curState;
    }

    public virtual float GetStateBeginTime () {
        return stateBeginTime;
    }

    /// <summary>
    /// Changes the speed of the "Move" clip at once, for example moveAnimSpeed 1.5 with speedUp1 2
    /// gives a speed of 3; a "Move" clip must exist.
    /// </summary>
    public virtual void SetSpeedUp ( float speedUp1 ) {
        speedUp = speedUp1;
        animation[ "Move" ].speed = moveAnimSpeed * speedUp;
    }

    public virtual float GetHP () {
        return HP;
    }

    public virtual void SetHP ( float amount ) {
        HP = amount;
    }

    public virtual float GetMinX () {
        return minX;
    }

    public virtual float GetMaxX () {
        return maxX;
    }

    public virtual float GetBoundWidth () {
        return boundWidth;
    }

    public virtual float GetBoundHeight () {
        return boundHeight;
    }

    public virtual float GetBoundOffsetY () {
        return boundOffsetY;
    }

    public virtual UnityEngine.Transform GetTransform () {
        return transformObj;
    }

    public virtual UnityEngine.Vector3 GetOriginalScale () {
        return originalScale;
    }

    public virtual UnityEngine.Color GetOriginalColor () {
        return originalColor;
    }

    public virtual UnityEngine.Material GetMaterial () {
        return mainMaterial;
    }

    public virtual UnityEngine.GameObject GetGameObj () {
        return gameObj;
    }

    public virtual void SetGameObj ( UnityEngine.GameObject gameObj1 ) {
        gameObj = gameObj1;
    }

    public virtual float GetPowerUp () {
        return powerUp;
    }

    public virtual float GetArmorUp () {
        return armorUp;
    }

    public virtual float GetSpeedUp () {
        return speedUp;
    }

    public virtual void SetTexture ( UnityEngine.Texture tex ) {
        texture = tex;
    }

    public virtual UnityEngine.Texture GetTexture () {
        return texture;
    }

    public virtual Weapon GetCurWeapon () {
        return curWeapon;
    }

    /// <summary>
    /// Does nothing when no shield is attached.
    /// </summary>
    public virtual void EnableShield ( bool enable ) {
        if (curShield) curShield.Enable ( enable );
    }

    /// <summary>
    /// Cross-fades over 0.01 s, which makes the switch almost immediate.
    /// </summary>
    public virtual void SetAnim ( string anim , UnityEngine.WrapMode wrap ) {
        animation.CrossFade ( anim , 0.01f );
        animation.wrapMode = wrap;
    }

    public virtual void SetAnim ( string anim , UnityEngine.WrapMode wrap , float animSpeed ) {
        animation.CrossFade ( anim , 0.01f );
        animation.wrapMode = wrap;
        animation[ anim ].speed = animSpeed;
    }

    /// <summary>
    /// The clip starts after the current one finishes instead of interrupting it.
    /// </summary>
    public virtual void SetAnimQueued ( string anim , UnityEngine.WrapMode wrap ) {
        animation.PlayQueued ( anim );
        animation.wrapMode = wrap;
    }

    public virtual void PlayAudioClip ( int audioIndex , UnityEngine.AudioClip audioClip1 ) {
        // With sound turned off, nothing plays and the source's clip is left as it was.
        if (!Option.soundON) return;
        if ( audioIndex < audioObjs.Length ) {
            UnityEngine.AudioSource obj = audioObjs[ audioIndex ];
            obj.clip = audioClip1;
            obj.Play ();
        }
    }

    public virtual void StopAudio ( int audioIndex ) {
        if ( audioIndex < audioObjs.Length ) {
            UnityEngine.AudioSource obj = audioObjs[ audioIndex ];
            obj.Stop ();
        }
    }

    /// <summary>
    /// SetCharDir writes a Y angle of 0 for left-facing and 180 for right-facing, so this compares
    /// against 0.
    /// </summary>
    public virtual bool IsLeftDir () {
        return transformObj.localEulerAngles.y == 0;
    }

    public virtual void SetCharDir ( bool isLeft ) {
        UnityEngine.Vector3 angles = transformObj.localEulerAngles;
        if ( isLeft ) {
            angles.y = 0;
        }
        else {
            angles.y = 180;
        }
        transformObj.localEulerAngles = angles;
    }

    public virtual void RefreshMinMax () {
        minX = GameManager.instance.GetCharMinX();
        maxX = GameManager.instance.GetCharMaxX();
    }

    /// <summary>
    /// For example, HP 8, maxHP 10 and amount 5 give 10.
    /// </summary>
    public virtual void Heal ( float amount ) {
        HP += amount;
        if (HP > maxHP) HP = maxHP;
    }

    /// <summary>
    /// The transform is cached first because every later step reads transformObj.
    /// </summary>
    public virtual void Awake () {
        transformObj = transform;
        gameObj = gameObject;
        HP = maxHP;
        UnityEngine.BoxCollider boxCollider = gameObject.GetComponent<UnityEngine.BoxCollider>();
        // For example, a collider center.y of 2 and a local scale.y of 1.5 give 2 * 1.5 * 0.5 =
        // 1.5.
        boundOffsetY = boxCollider.center.y * transformObj.localScale.y * 0.5f;
        boundWidth = boxCollider.size.x * transformObj.localScale.x;
        boundHeight = boxCollider.size.y * transformObj.localScale.y;
        RefreshMinMax ();
        UnityEngine.Transform subObj = transformObj.Find ( materialObject );
        mainMaterial = subObj.renderer.material;
        if (shieldPrefab != null) CreateShield ( shieldPrefab );
        // Read after the shield is attached. originalColor is read from mainMaterial, so the
        // material must be assigned first.
        originalScale = transformObj.localScale;
        originalColor = mainMaterial.color;
        // Picks the entry state; both branches stamp stateBeginTime.
        if (startWithSpawnAnim) StateToSpawnAnim ();
        else StateToIdle ();
    }

    /// <summary>
    /// Enumerating a Transform visits only its direct children, so deeper renderers keep their own
    /// texture; SetTexture has to be called before Start for this to apply.
    /// </summary>
    public virtual void Start () {
        if (texture != null) {
            foreach ( UnityEngine.Transform subObj in transformObj ) {
                UnityEngine.Renderer subRenderer = subObj.renderer;
                if ( subRenderer != null ) subRenderer.material.mainTexture = texture;
            }
        }
    }

    /// <summary>
    /// Destroys every buff still held; anything waiting in buffToRemoveArray but already removed is
    /// not touched here.
    /// </summary>
    public virtual void OnDestroy () {
        foreach ( BuffDebuff buffDebuff in buffArray ) {
            buffDebuff.Destroy ();
        }
        buffArray.Clear ();
    }

    /// <summary>
    /// Spawns the prefab under the shield bone and remaps its local position from (x, y, z) to (x,
    /// -z, y); for example (1, 2, 3) becomes (1, -3, 2). The rotation gets 90° added to X and its Y
    /// and Z Euler angles swapped.
    /// </summary>
    public virtual void CreateShield ( UnityEngine.GameObject prefab ) {
        UnityEngine.Transform shieldBoneObj = transformObj.Find ( shieldBone );
        if (shieldBoneObj != null) {
            UnityEngine.GameObject obj = (UnityEngine.GameObject)Instantiate ( prefab );
            UnityEngine.Vector3 pos = prefab.transform.localPosition;
            UnityEngine.Quaternion qua = prefab.transform.localRotation;
            UnityEngine.Transform target = obj.transform;
            target.parent = shieldBoneObj;
            target.localPosition = new UnityEngine.Vector3 ( pos.x , -pos.z , pos.y );
            target.localRotation = UnityEngine.Quaternion.Euler ( qua.eulerAngles.x + 90 , qua.eulerAngles.z , qua.eulerAngles.y );
            target.localScale = prefab.transform.localScale;
            curShield = obj.GetComponent<Shield>();
        }
    }

    /// <summary>
    /// The shield is unparented before Destroy, and the reference is cleared so EnableShield and
    /// RangeDamage skip it.
    /// </summary>
    public virtual void DestroyShield () {
        if ( curShield != null ) {
            UnityEngine.GameObject obj = curShield.gameObject;
            obj.transform.parent = null;
            Destroy ( obj );
            curShield = null;
        }
    }

    /// <summary>
    /// Only works from Idle or Moving. The animation is set up once, on the change into Moving.
    /// With moveAccel 10 and deltaTime 0.02, each call changes velocity by 0.2, capped at ±maxSpeed
    /// * speedUp (±20 with the defaults).
    /// </summary>
    public virtual void Move ( float moveDist , string anim , float animSpeed ) {
        if ( curState != (int)CharState.Idle && curState != (int)CharState.Moving ) return;
        if ( curState != (int)CharState.Moving ) {
            curState = (int)CharState.Moving;
            stateBeginTime = UnityEngine.Time.time;
            animation.CrossFade ( anim );
            animation.wrapMode = UnityEngine.WrapMode.Loop;
            animation[ anim ].speed = animSpeed;
        }
        // A negative distance faces left. A distance of 0 faces right and takes the decelerating
        // (leftward) branch below.
        SetCharDir ( moveDist < 0 );
        if ( moveDist > 0 ) {
            curVelocity.x += moveAccel * UnityEngine.Time.deltaTime;
            if ( curVelocity.x > maxSpeed * speedUp ) curVelocity.x = maxSpeed * speedUp;
        }
        else {
            curVelocity.x -= moveAccel * UnityEngine.Time.deltaTime;
            if ( curVelocity.x < -maxSpeed * speedUp ) curVelocity.x = -maxSpeed * speedUp;
        }
        lastMoveDir = moveDist;
    }

    public virtual void Move ( float moveDist ) {
        Move ( moveDist , "Move" , moveAnimSpeed * speedUp );
    }

    /// <summary>
    /// Velocity is not cleared here; once in Idle, FixedUpdate bleeds it away through DecelMoving.
    /// </summary>
    public virtual void StopMove () {
        if ( curState == (int)CharState.Moving ) StateToIdle ();
        lastMoveDir = 0;
    }

    /// <summary>
    /// Returns false when not in Idle or Moving, when no weapon is held, or when the weapon
    /// refuses, in which case the OnAttackNotAvailable hook runs first. Rewind restarts the clip
    /// even if it is already playing. Leaving Attacking is left to the weapon, through AttackUpdate
    /// in FixedUpdate.
    /// </summary>
    public virtual bool Attack () {
        if ( curState != (int)CharState.Idle && curState != (int)CharState.Moving ) return false;
        if ( curWeapon == null ) return false;
        if ( !curWeapon.IsAttackAvailable () ) {
            OnAttackNotAvailable ();
            return false;
        }
        curState = (int)CharState.Attacking;
        stateBeginTime = lastAttackTime = UnityEngine.Time.time;
        animation.CrossFade ( curWeapon.attackAnim , 0.01f );
        animation.wrapMode = UnityEngine.WrapMode.Once;
        animation.Rewind ( curWeapon.attackAnim );
        animation[ curWeapon.attackAnim ].speed = curWeapon.attackAnimSpeed;
        curWeapon.StartAttack ( this );
        return true;
    }

    /// <summary>
    /// The effect is placed at 80% of the bound height and 0.1 toward the camera (negative z), 0.5
    /// to the side. bReverse moves it to +x and turns it 180°. The green prefab is used when blood
    /// is off.
    /// </summary>
    public virtual void ShowBloodEffect ( bool bReverse ) {
        UnityEngine.Vector3 pos = transformObj.position;
        pos.y += boundHeight * 0.8f;
        pos.z -= 0.1f;
        UnityEngine.Quaternion angle = new UnityEngine.Quaternion();
        if ( bReverse ) {
            pos.x += 0.5f;
            angle = UnityEngine.Quaternion.Euler ( 0 , 180 , 0 );
        }
        else {
            pos.x -= 0.5f;
            angle = UnityEngine.Quaternion.identity;
        }
        if (Option.bloodON)
            Instantiate ( Constants.instance.bloodEffectPrefab , pos , angle );
        else
            Instantiate ( Constants.instance.bloodEffectGreenPrefab , pos , angle );
    }

    /// <summary>
    /// When blood is off, this falls back to ShowBloodEffect, so the instantiation below runs only
    /// with blood on. The effect's scale is multiplied by a random factor from 0.8 to 1.2. The
    /// rotations for each side are the reverse of those in ShowBloodEffect.
    /// </summary>
    public virtual void ShowBloodEffect1 ( bool bReverse ) {
        if (!Option.bloodON) {
            ShowBloodEffect ( bReverse );
            return;
        }
        UnityEngine.Vector3 pos = transformObj.position;
        pos.y += boundHeight * 1.0f;
        pos.z -= 0.5f;
        UnityEngine.Quaternion angle = new UnityEngine.Quaternion();
        if ( bReverse ) {
            pos.x += 0.5f;
            angle = UnityEngine.Quaternion.identity;
        }
        else {
            pos.x -= 0.5f;
            angle = UnityEngine.Quaternion.Euler ( 0 , 180 , 0 );
        }
        UnityEngine.GameObject effect = null;
        if (Option.bloodON)
            effect = (UnityEngine.GameObject)Instantiate ( Constants.instance.bloodEffectPrefab1 , pos , angle );
        effect.transform.localScale = effect.transform.localScale * ( 0.8f + UnityEngine.Random.value * 0.4f );
    }

    /// <summary>
    /// Returns false only if already dead; a null attacker counts as standing at x = 0. For
    /// example, damage 5 with armor 1 and armorUp 2 leaves 2, while damage 2 would give -1 and be
    /// floored to minDamage.
    /// </summary>
    public virtual bool Damage ( float damage , Character attacker , float blowPower , float damageTime ) {
        float attackerPosX = 0;
        if ( attacker != null ) attackerPosX = attacker.GetTransform().position.x;
        if ( curState == (int)CharState.Death ) return false;
        damage -= armor + armorUp;
        if ( damage < minDamage ) damage = minDamage;
        HP -= damage;
        if ( attacker != null )
            attacker.CB_OnAttackSucceed ( this , damage );
        // HP is clamped to 0, so it never reads negative after death.
        if ( HP <= 0 ) {
            HP = 0;
            StateToDeath ();
            ShowBloodEffect1 ( attackerPosX > transformObj.position.x );
        }
        else if ( damageTime != 0 ) {
            curState = (int)CharState.Damage;
            stateBeginTime = UnityEngine.Time.time;
            animation.CrossFade ( "Damage" , 0 );
            animation.wrapMode = UnityEngine.WrapMode.Loop;
            // Knockback is sent away from the attacker, up at 45°; a blowPower of 10 gives about
            // (±7.07, 7.07).
            if ( blowPower != 0 ) {
                if ( attackerPosX > transformObj.position.x )
                    curVelocity = new UnityEngine.Vector3 ( -1 , 1 , 0 ).normalized * blowPower;
                else
                    curVelocity = new UnityEngine.Vector3 ( 1 , 1 , 0 ).normalized * blowPower;
            }
            ShowBloodEffect ( attackerPosX > transformObj.position.x );
            damageStateTime = damageTime;
        }
        // The flash starts only from pure white, so hits during a flash do not restart its timer.
        // A material whose color is not white never flashes. The flash also happens on a killing
        // blow.
        UnityEngine.Color color = mainMaterial.color;
        if ( color.r == 1 && color.g == 1 && color.b == 1 ) {
            twinkleStartTime = UnityEngine.Time.time;
            mainMaterial.color = new UnityEngine.Color ( 1 , 0 , 0 );
        }
        return true;
    }

    /// <summary>
    /// The shield blocks only when enabled, in Idle or Moving, and facing the attacker. Facing left
    /// (Y = 0) blocks attackers with a smaller x. A block pushes the character away by
    /// knockBackForce, plays the block sound in slot 0 and returns false. Otherwise this returns
    /// true even if Damage ignored the hit because the character is already dead.
    /// </summary>
    public virtual bool RangeDamage ( float damage , Character attacker , float blowPower , float damageTime ) {
        float attackerPosX = 0;
        if ( attacker != null ) attackerPosX = attacker.GetTransform().position.x;
        if ( curShield != null && curShield.IsEnabled () ) {
            if ( curState == (int)CharState.Idle || curState == (int)CharState.Moving ) {
                if ( transformObj.localEulerAngles.y == 0 ) {
                    if ( transformObj.position.x - attackerPosX > 0 ) {
                        curVelocity.x += curShield.knockBackForce;
                        PlayAudioClip ( 0 , curShield.blockSound );
                        return false;
                    }
                }
                else {
                    if ( transformObj.position.x - attackerPosX < 0 ) {
                        curVelocity.x -= curShield.knockBackForce;
                        PlayAudioClip ( 0 , curShield.blockSound );
                        return false;
                    }
                }
            }
        }
        Damage ( damage , attacker , blowPower , damageTime );
        return true;
    }

    /// <summary>
    /// The death sound uses audio slot 1.
    /// </summary>
    public virtual void StateToDeath () {
        curState = (int)CharState.Death;
        stateBeginTime = UnityEngine.Time.time;
        animation.CrossFade ( "Death" , 0.01f );
        animation.wrapMode = UnityEngine.WrapMode.Once;
        PlayAudioClip ( 1 , deathSound );
    }

    public virtual void StateToIdle () {
        curState = (int)CharState.Idle;
        stateBeginTime = UnityEngine.Time.time;
        animation.CrossFade ( "Idle" , 0.1f );
        animation.wrapMode = UnityEngine.WrapMode.Loop;
    }

    public virtual void StateToPreSpawn () {
        curState = (int)CharState.PreSpawn;
        stateBeginTime = UnityEngine.Time.time;
        animation.CrossFade ( "PreSpawn" , 0.1f );
        animation.wrapMode = UnityEngine.WrapMode.Loop;
    }

    public virtual void StateToSpawn () {
        curState = (int)CharState.Spawn;
        stateBeginTime = UnityEngine.Time.time;
        animation.CrossFade ( "Spawn" , 0.1f );
        animation.wrapMode = UnityEngine.WrapMode.Loop;
        animation[ "Spawn" ].speed = 1.1f;
    }

    /// <summary>
    /// Stops every animation. FixedUpdate has no timeout for Freeze, so only another StateTo* call
    /// ends it.
    /// </summary>
    public virtual void StateToFreeze () {
        curState = (int)CharState.Freeze;
        stateBeginTime = UnityEngine.Time.time;
        animation.Stop ();
    }

    /// <summary>
    /// FixedUpdate leaves this state once the "Spawn" clip's length has passed.
    /// </summary>
    public virtual void StateToSpawnAnim () {
        curState = (int)CharState.Spawning;
        stateBeginTime = UnityEngine.Time.time;
        animation.CrossFade ( "Spawn" , 0 );
    }

    /// <summary>
    /// The order matters: buffs update first, then the state logic changes velocity, then velocity
    /// is applied and the position is clamped, then the flash is timed.
    /// </summary>
    public virtual void FixedUpdate () {
        UpdateBuffArray ();
        if ( curState == (int)CharState.Idle ) {
            DecelMoving ();
        }
        else if ( curState == (int)CharState.Moving ) {
        }
        else if ( curState == (int)CharState.Attacking ) {
            // curWeapon is not null here, because Attack is the only place in this class that sets
            // Attacking, and it checks the weapon first.
            curWeapon.AttackUpdate ( this );
        }
        else if ( curState == (int)CharState.Death ) {
            curVelocity += Constants.instance.gravityVec * UnityEngine.Time.deltaTime;
            DecelMoving ();
            // The state stays Death, so once 1.5 s have passed OnDestroy1 is called again on every
            // later step.
            if ( UnityEngine.Time.time - stateBeginTime > 1.5f ) {
                OnDestroy1 ();
            }
        }
        else if ( curState == (int)CharState.Damage ) {
            // There is no horizontal deceleration here, so knockback slides at full speed until
            // the Damage state ends.
            curVelocity += Constants.instance.gravityVec * UnityEngine.Time.deltaTime;
            if ( UnityEngine.Time.time - stateBeginTime > damageStateTime ) StateToIdle ();
        }
        else if ( curState == (int)CharState.Freeze ) {
            DecelMoving ();
            curVelocity += Constants.instance.gravityVec * UnityEngine.Time.deltaTime;
        }
        else if ( curState == (int)CharState.PreSpawn ) {
            // After 1 s in PreSpawn the character leaps with an upward speed of 8.
            if ( UnityEngine.Time.time - stateBeginTime > 1 ) {
                StateToSpawn ();
                curVelocity = new UnityEngine.Vector3 ( 0 , 8 , 0 );
            }
        }
        else if ( curState == (int)CharState.Spawn ) {
            UnityEngine.Vector3 curVel = curVelocity;
            curVelocity += Constants.instance.gravityVec * UnityEngine.Time.deltaTime;
            // At the top of the leap, where vertical velocity changes from ≥ 0 to < 0, z is set to
            // 0.
            if ( curVel.y >= 0 && curVelocity.y < 0 ) {
                UnityEngine.Vector3 spawnPos = transformObj.position;
                spawnPos.z = 0;
                transformObj.position = spawnPos;
            }
            if ( UnityEngine.Time.time - stateBeginTime > 1.5f ) StateToIdle ();
        }
        else if ( curState == (int)CharState.Spawning ) {
            if ( UnityEngine.Time.time - stateBeginTime > animation[ "Spawn" ].length ) StateToIdle ();
        }
        // Euler step: a velocity of (5, 0, 0) with deltaTime 0.02 moves the character by 0.1 in x.
        transformObj.position += curVelocity * UnityEngine.Time.deltaTime;
        // y = 0 is the ground; zeroing vertical velocity stops gravity from building up while
        // standing.
        if ( transformObj.position.y < 0 ) {
            curVelocity.y = 0;
            UnityEngine.Vector3 groundPos = transformObj.position;
            groundPos.y = 0;
            transformObj.position = groundPos;
        }
        // Only the position is clamped; curVelocity.x keeps its value, so a push into a wall
        // continues.
        if ( transformObj.position.x < minX ) {
            UnityEngine.Vector3 minPos = transformObj.position;
            minPos.x = minX;
            transformObj.position = minPos;
        }
        if ( transformObj.position.x > maxX ) {
            UnityEngine.Vector3 maxPos = transformObj.position;
            maxPos.x = maxX;
            transformObj.position = maxPos;
        }
        // After 0.1 s the material is set back to plain white, not to originalColor.
        if ( twinkleStartTime != 0 && UnityEngine.Time.time - twinkleStartTime > 0.1f ) {
            mainMaterial.color = new UnityEngine.Color ( 1 , 1 , 1 );
            twinkleStartTime = 0;
        }
    }

    /// <summary>
    /// Hook called by Attack when the weapon refuses; it does nothing here.
    /// </summary>
    public virtual void OnAttackNotAvailable () {
    }

    /// <summary>
    /// Hook called from the Death state after 1.5 s; it does nothing here.
    /// </summary>
    public virtual void OnDestroy1 () {
    }

    public virtual void EnableAI ( bool bEnable ) {
    }
    /// <summary>
    /// The defaults below stand for "none": -1 for indices, null for objects, 0 for counts, and the
    /// base index unchanged for FindNextWeapon.
    /// </summary>
    public virtual float GetWeaponCoolTimeBySlot ( int slotNum ) { return 0; }
    public virtual int GetWeaponSlot ( int slotNum ) { return -1; }
    public virtual int GetCurWeaponIndex () { return -1; }
    public virtual Weapon GetWeaponClassObjBySlot ( int slotNum ) { return null; }
    public virtual Weapon GetWeaponClassObj ( int typeID ) { return null; }
    public virtual void SetWeaponSlot ( int slotNum , int weaponIndex ) { }
    public virtual void ChangeCurWeapon ( int newWeaponIndex ) { }
    public virtual int FindNextWeapon ( int baseIndex , int count , int minIndex , int maxIndex ) { return baseIndex; }
    public virtual void InitWeapons () { }
    public virtual void Attack ( int slotNum ) { }
    public virtual void Activate ( bool bActive ) { }
    public virtual void AddKey ( int count ) { }
    public virtual int GetKeyCount () { return 0; }
    public virtual void SetKeyCount ( int count ) { }
    public virtual void Rebirth ( bool invincible ) { }
    public virtual void OnStageStart () { }
    public virtual void OnFinishStage () { }
    public virtual int GetProductLevelOfType ( int typeID ) { return 0; }
    public virtual void TakeWeapon ( UnityEngine.GameObject prefabToTake , int typeID ) { }
    public virtual void TakeShield ( UnityEngine.GameObject prefabToTake ) { }
    public virtual void TakeArmorSuit ( UnityEngine.GameObject prefabToTake ) { }
    public virtual void OnArrowHit ( Projectile projectile ) { }
    public virtual BatEffect GetBatEffect () { return null; }
    public virtual void SetBatEffect ( BatEffect batEff ) { }
    public virtual AIStrategy GetCurAI () { return null; }
    public virtual void ApplyStageBalancing () { }
    public virtual void InitAI () { }
    public virtual void ReCalcAIWeights () { }
    public virtual void RandomSelectAIStrategy () { }
    public virtual void UpdateAI () { }

    /// <summary>
    /// Every buff is updated before any is removed. Removing inside the first loop would shift
    /// indices and skip buffs. Anything queued during the updates is removed in the same call. Each
    /// queued entry removes only the first matching reference.
    /// </summary>
    public virtual void UpdateBuffArray () {
        for ( int i = 0; i < buffArray.length; i++ ) {
            BuffDebuff buffDebuff = (BuffDebuff)buffArray[i];
            buffDebuff.Update ();
        }
        for ( int j = 0; j < buffToRemoveArray.length; j++ ) {
            object buffToRemove = buffToRemoveArray[j];
            for ( int i = 0; i < buffArray.length; i++ ) {
                if ( buffToRemove == buffArray[i] ) {
                    buffArray.RemoveAt ( i );
                    break;
                }
            }
        }
        buffToRemoveArray.Clear ();
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public virtual bool AddBuffDebuff ( BuffDebuff buffDebuff ) {
        buffArray.Add ( buffDebuff );
        return false;
    }

    public virtual bool AddBuffToRemove ( BuffDebuff buffDebuff ) {
        buffToRemoveArray.Add ( buffDebuff );
        return false;
    }

    /// <summary>
    /// Each match is destroyed at once but stays in buffArray until the next UpdateBuffArray. Until
    /// then GetBuffOfType can still return it.
    /// </summary>
    public virtual void RemoveBuffOfType ( int typeID ) {
        for ( int i = 0; i < buffArray.length; i++ ) {
            BuffDebuff buffDebuff = (BuffDebuff)buffArray[i];
            if ( buffDebuff.GetTypeID () == typeID ) {
                buffDebuff.Destroy ();
                buffToRemoveArray.Add ( buffDebuff );
            }
        }
    }

    /// <summary>
    /// Returns the first buff of that type, or null.
    /// </summary>
    public virtual BuffDebuff GetBuffOfType ( int typeID ) {
        for ( int i = 0; i < buffArray.length; i++ ) {
            BuffDebuff buffDebuff = (BuffDebuff)buffArray[i];
            if ( buffDebuff.GetTypeID () == typeID ) return buffDebuff;
        }
        return null;
    }

    /// <summary>
    /// Keeps 90% of the speed per call and snaps to 0 below 0.1; a speed of 1.0 reaches 0 after 22
    /// calls (0.9^22 ≈ 0.098).
    /// </summary>
    public virtual void DecelMoving () {
        if ( curVelocity.x != 0 ) {
            curVelocity.x *= 0.9f;
            if ( curVelocity.x < 0.1f && curVelocity.x > -0.1f ) curVelocity.x = 0;
        }
    }

    /// <summary>
    /// The speed, power and armor buffs replace any buff of the same type. Because removal is
    /// deferred, the old and new buffs sit in buffArray together until the next fixed step.
    /// </summary>
    public virtual void AddSpeedUpBuff ( float duration1 , float speedUp1 ) {
        RemoveBuffOfType ( (int)BuffType.SPEED_UP );
        Buff_SpeedUp buffAdd = new Buff_SpeedUp();
        buffAdd.Init ( this , duration1 , speedUp1 );
        buffArray.Add ( buffAdd );
    }

    public virtual void AddPowerUpBuff ( float duration1 , float powerUp1 , float scaleUp1 ) {
        RemoveBuffOfType ( (int)BuffType.POWER_UP );
        Buff_PowerUp buffAdd = new Buff_PowerUp();
        buffAdd.Init ( this , duration1 , powerUp1 , scaleUp1 );
        buffArray.Add ( buffAdd );
    }

    public virtual void AddArmorUpBuff ( float duration1 , float armorUp1 , UnityEngine.Color destColor1 ) {
        RemoveBuffOfType ( (int)BuffType.ARMOR_UP );
        Buff_ArmorUp buffAdd = new Buff_ArmorUp();
        buffAdd.Init ( this , duration1 , armorUp1 , destColor1 );
        buffArray.Add ( buffAdd );
    }

    /// <summary>
    /// The ice, fire, berserk, bloodsucking and fear effects refresh an existing buff through Reset
    /// instead of stacking a second one.
    /// </summary>
    public virtual void AddIceDebuff ( UnityEngine.GameObject iceEffectPrefab , float duration1 ) {
        Debuff_Ice debuff = (Debuff_Ice)GetBuffOfType ( (int)BuffType.ICE_DEBUFF );
        if ( debuff != null ) debuff.Reset ( duration1 );
        else {
            debuff = new Debuff_Ice();
            debuff.Init ( this , iceEffectPrefab , duration1 );
            buffArray.Add ( debuff );
        }
    }

    public virtual void AddFireDebuff ( UnityEngine.GameObject fireEffectPrefab , float duration1 , float damagePerSec1 ) {
        Debuff_Fire debuff = (Debuff_Fire)GetBuffOfType ( (int)BuffType.FIRE_DEBUFF );
        if ( debuff != null ) debuff.Reset ( duration1 , damagePerSec1 );
        else {
            debuff = new Debuff_Fire();
            debuff.Init ( this , fireEffectPrefab , duration1 , damagePerSec1 );
            buffArray.Add ( debuff );
        }
    }

    public virtual Buff_Berserk AddBerserkBuff ( UnityEngine.GameObject effectPrefab , string effectPos , float duration1 , float speedUpValue , float powerUpValue ) {
        Buff_Berserk buff = (Buff_Berserk)GetBuffOfType ( (int)BuffType.BERSERK );
        if ( buff != null ) buff.Reset ( duration1 , speedUpValue , powerUpValue );
        else {
            buff = new Buff_Berserk();
            buff.Init ( this , duration1 , speedUpValue , powerUpValue , effectPrefab , effectPos );
            buffArray.Add ( buff );
        }
        return buff;
    }

    public virtual void AddBloodsuckingBuff ( UnityEngine.GameObject effectPrefab , string effectPos1 , string effectPos2 , float duration1 , float hpRecover ) {
        Buff_Bloodsucking buff = (Buff_Bloodsucking)GetBuffOfType ( (int)BuffType.BLOODSUCKING );
        if ( buff != null ) buff.Reset ( duration1 , hpRecover );
        else {
            buff = new Buff_Bloodsucking();
            buff.Init ( this , duration1 , hpRecover , effectPrefab , effectPos1 , effectPos2 );
            buffArray.Add ( buff );
        }
    }

    /// <summary>
    /// On refresh only the duration is reset; the speedUpValue passed to the first Init is kept.
    /// </summary>
    public virtual void AddFearDebuff ( UnityEngine.GameObject effectPrefab , string effectPos , float speedUpValue , float duration1 ) {
        Debuff_Feared debuff = (Debuff_Feared)GetBuffOfType ( (int)BuffType.FEARED );
        if ( debuff != null ) debuff.Reset ( duration1 );
        else {
            debuff = new Debuff_Feared();
            debuff.Init ( this , duration1 , effectPrefab , effectPos , speedUpValue );
            buffArray.Add ( debuff );
        }
    }

    /// <summary>
    /// Only adds gravity to the velocity; the position moves in FixedUpdate's step. Returns true
    /// when the character is below ground, after snapping it to y = 0.
    /// </summary>
    public virtual bool UpdateFallDown () {
        curVelocity += Constants.instance.gravityVec * UnityEngine.Time.deltaTime;
        if ( transformObj.position.y < 0 ) {
            curVelocity.y = 0;
            UnityEngine.Vector3 groundPos = transformObj.position;
            groundPos.y = 0;
            transformObj.position = groundPos;
            return true;
        }
        return false;
    }

    /// <summary>
    /// A dead character does not set off bombs.
    /// </summary>
    public virtual void OnBombHit ( Bomb bomb ) {
        if ( curState != (int)CharState.Death ) bomb.Explode ();
    }

    /// <summary>
    /// Uses the same position and rotation remap as CreateShield. It falls back to the root when
    /// the bone is missing. The caller owns the returned object.
    /// </summary>
    public virtual UnityEngine.GameObject CreateAndAttachObj ( UnityEngine.GameObject prefab , string attachPosition ) {
        UnityEngine.Transform trans = transformObj;
        UnityEngine.Transform boneTrans = trans.Find ( attachPosition );
        if ( boneTrans == null ) boneTrans = trans;
        UnityEngine.GameObject obj = (UnityEngine.GameObject)Instantiate ( prefab );
        UnityEngine.Transform prefabTrans = prefab.transform;
        UnityEngine.Vector3 pos = prefabTrans.localPosition;
        UnityEngine.Quaternion qua = prefabTrans.localRotation;
        UnityEngine.Transform objTrans = obj.transform;
        objTrans.parent = boneTrans;
        objTrans.localPosition = new UnityEngine.Vector3 ( pos.x , -pos.z , pos.y );
        objTrans.localRotation = UnityEngine.Quaternion.Euler ( qua.eulerAngles.x + 90 , qua.eulerAngles.z , qua.eulerAngles.y );
        objTrans.localScale = prefab.transform.localScale;
        return obj;
    }

    /// <summary>
    /// Null is ignored; the object is unparented before it is destroyed.
    /// </summary>
    public virtual void DetachAndDestroyObj ( UnityEngine.GameObject gameObj ) {
        if ( gameObj != null ) {
            gameObj.transform.parent = null;
            Destroy ( gameObj );
        }
    }

    /// <summary>
    /// Stored in curState as int; the STATE_* constants alias these values.
    /// </summary>
    [Serializable]
    public enum CharState {
        Idle = 0,
        Moving = 1,
        Attacking = 2,
        Death = 3,
        Damage = 4,
        Freeze = 5,
        PreSpawn = 6,
        Spawn = 7,
        Spawning = 8,
    }
}
