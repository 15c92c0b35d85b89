/*
 * Runs a soldier each frame. It casts an aim ray from the body centre along its facing, bent by a
 * recoil offset that decays to zero, and times out the hit highlight and any pending guard. Only
 * the user's soldier reads input and, at Start, takes its class, level and loadout from the saved
 * lobby slot and the inventory before equipping through GearManager. TakeDamage lowers health to
 * no less than zero, at which point the soldier is dead and no longer a valid target.
 */
using System.Collections;
using UnityEngine;

public partial class PlayerNode {
    public enum CLASSTYPE {
        ASSAULT = 0,
        RECON,
        ENGINEER
    }
    public enum DAMAGETYPE {
        WEAPON = 0,
        HEADSHOT,
        MELEE
    }
    public enum AIMTYPE {
        TOP = 0
    }
    public enum WATERSTATE {
        NONE = 0,
        WATER = 2,
        WATERUNDER
    }
    /// <summary>
    /// Only the soldier with this set reads input, follows the camera and loads the saved loadout.
    /// </summary>
    public bool m_bUser;
    public CLASSTYPE m_idxClass;
    public int m_idxMotion;
    public int actorNr;
    public GameObject FSM_Gun;
    /// <summary>
    /// Clamped at 0 by TakeDamage; zero or less means dead.
    /// </summary>
    public float m_fHealth = 100f;
    public int m_nSpecialShots = 1;                 // special shots left
    public WATERSTATE m_waterState;
    private int m_nLevel = 1;                  // level, for the melee power
    private GearManager m_gearManager;
    private Animator m_animator;
    private CameraManager m_camera;
    private SoundNode m_soundNode;
    private ShaderManager m_shaderManager;
    private UX_Manager m_uxManager;
    private GameObject m_aimTarget;              // under the aim
    private Vector3 m_vAimPoint;             // its hit point
    private bool m_bAiming;                   // aiming
    private bool m_bGuarding;                    // guarding
    private bool m_bGuardPending;                    // guard coming up
    private float m_fGuardDelay;                     // time until guarding
    private bool m_bHighlightCleared = true;            // no hit highlight
    private float m_fHighlightTime;                  // hit highlight time
    private bool m_bSwimCollider;                      // swim collider
    private bool AAAAAAAAAAAAAAux, AAAAAAAAAAAAAAAAAAvd, AAAAAAAAAAAAAAAAAAAAud, AAAAAAAAAAAAAAAAAAAAAuj, AAAAAAAAAAAAAAAAsn;
    private bool AAAAAAAAAAAAAAAAst, AAAAAAAAAAAAAAAAAAvj, AAAAAAAAAAAAAAAAss, AAAAAAAAAAAAAAAAAAAAuu;
    private AIMTYPE m_aimType;
    private Vector3 AAAAAAAAAAAAAAAAAAAAAue, AAAAAAAAAAAAAAuu;
    private Vector2 m_vRecoil;

    /// <summary>
    /// Caches components from the same object, so they must be added before it is activated or
    /// these stay null.
    /// </summary>
    void Awake() {
        this.m_gearManager = base.GetComponent<GearManager>();
        this.m_animator = base.GetComponent<Animator>();
        this.m_soundNode = base.GetComponent<SoundNode>();
        this.m_shaderManager = base.GetComponent<ShaderManager>();
    }

    void Start() {
        // Other soldiers equip 0 and 0, which the weapon slots use for empty, and keep their
        // current class.
        int gear1 = 0, gear2 = 0;
        if (this.m_bUser) {
            // the lobby's character slot is the class; its weapon slots hold catalog index + 1
            int slot = AppConfig.inst.LobbyCharSlot();
            // The slot number becomes the class: 0 ASSAULT, 1 RECON, 2 ENGINEER.
            this.m_idxClass = (CLASSTYPE)slot;
            this.m_nLevel = PlayerInventory.inst.level;
            gear1 = PlayerInventory.inst.GetWeaponSlot(slot, 0).idx;
            gear2 = PlayerInventory.inst.GetWeaponSlot(slot, 1).idx;
            this.m_camera = CameraManager.instance;
            if (this.m_camera != null) {
                this.m_camera.SetTarget(base.transform);
            }
        }
        // GearManager gets the class before EquipLoadout.
        this.m_gearManager.m_idxClass = this.m_idxClass;
        this.m_gearManager.EquipLoadout(this.m_idxClass, gear1, gear2);
    }

    void Update() {
        // the aim: a ray from the body centre along the facing, turned by the recoil
        Vector3 dir = base.transform.rotation * Quaternion.Euler(-m_vRecoil.y, m_vRecoil.x, 0f) * Vector3.forward;
        RaycastHit hit;
        // The ray starts inside the soldier's own colliders, which Physics.Raycast does not
        // report, and reaches 100 units.
        if (Physics.Raycast(this.GetBodyCenter(), dir, out hit, 100f)) {
            // a hit on a soldier's body part (such as "soldier_1") counts as the soldier
            Transform t = hit.transform;
            // A hit on a child whose parent has a PlayerNode targets the parent soldier.
            this.m_aimTarget = (t.parent != null && t.parent.GetComponent<PlayerNode>() != null) ? t.parent.gameObject : t.gameObject;
            this.m_vAimPoint = hit.point;
        } else {
            this.m_aimTarget = null;
            // On a miss, the aim point is the far end of the ray.
            this.m_vAimPoint = this.GetBodyCenter() + dir * 100f;
        }
        // Each frame keeps 1 - 10·dt of the recoil, about 0.83 at 60 fps. The clamp zeroes it when
        // a frame lasts 0.1 s or more, so it never flips sign.
        m_vRecoil *= Mathf.Clamp01(1f - Time.deltaTime * 10f);
        if (!this.m_bHighlightCleared) {
            this.m_fHighlightTime += Time.deltaTime;
            // The rim highlight lasts 0.1 s after the last hit.
            if (this.m_fHighlightTime >= 0.1f) {
                this.ClearRimHighlight();
            }
        }
        if (this.m_bGuardPending) {
            this.m_fGuardDelay -= Time.deltaTime;
            if (this.m_fGuardDelay <= 0f) {
                // ApplyGuard also clears the pending flag, so the guard applies once.
                this.ApplyGuard(true);
            }
        }
        if (!this.m_bUser) {
            return;
        }
        if (this.m_uxManager == null) {
            // Looked up lazily and retried each frame while none exists.
            this.m_uxManager = FindObjectOfType<UX_Manager>();
        }
        // Holding Fire1 tries to fire every frame. Ammo is logged only when the clip count
        // changed, so attempts that fire nothing stay quiet.
        if (Input.GetButton("Fire1")) {
            GearManager.WeaponSlot gear = this.m_gearManager.GetCurrentSlot();
            int ammo = gear.clipAmmo;
            this.TryFire(true);
            if (gear.clipAmmo != ammo) {
                Debug.Log("Ammo = " + gear.clipAmmo + " / " + gear.reserveAmmo);
            }
        }
        if (Input.GetButtonDown("Fire2")) {
            // Unlike Fire1, this fires once per press.
            this.TryFire(true, true);
        }
        if (Input.GetButtonDown("Fire3")) {
            this.TryMeleeAttack();
        }
        if (Input.GetButtonDown("Weapon")) {
            this.m_gearManager.SwapGear();
        }
    }

    // the reload ends after its time (longer for shotguns and snipers) through GearManager.SetReloading(false)
    public void StartReload() {
        GearManager.WeaponSlot gear = this.m_gearManager.GetCurrentSlot();
        Debug.Log("Reload start = " + gear.clipAmmo + " / " + gear.reserveAmmo);
        // The wait is 1.5 s plus the weapon's own reload duration.
        base.StartCoroutine(this.Reloading(1.5f + gear.reloadDuration));
    }

    IEnumerator Reloading(float time) {
        yield return new WaitForSeconds(time);
        this.m_gearManager.SetReloading(false);
        GearManager.WeaponSlot gear = this.m_gearManager.GetCurrentSlot();
        Debug.Log("Reload end = " + gear.clipAmmo + " / " + gear.reserveAmmo);
    }

    // body centre
    public Vector3 GetBodyCenter() {
        // 0.85 above the soldier's origin.
        return base.transform.position + new Vector3(0f, 0.85f, 0f);
    }

    // aim point
    public Vector3 GetAimPoint() {
        return this.m_vAimPoint;
    }

    public Transform GetTransform() {
        return base.transform;
    }

    public CameraManager GetCamera() {
        return this.m_camera;
    }

    // takes damage
    public void TakeDamage(float fPower, PlayerNode attacker, DAMAGETYPE type) {
        if (this.IsDead()) {
            return;
        }
        // A dead soldier ignores further damage. The log reads the attacker's name, so an attacker
        // is needed.
        this.m_fHealth = Mathf.Max(0f, this.m_fHealth - fPower);
        Debug.Log("Damage = " + fPower + " / " + type + " / " + base.name + " by " + attacker.name + " / HP = " + this.m_fHealth);
    }

    // hit reaction
    public void PlayHitReaction(Vector3 from, float fPower) {
        this.m_animator.SetTrigger("Hit");
    }

    // hit highlight on the target, cleared by its ClearRimHighlight
    public void ShowHitHighlight(PlayerNode target) {
        // The highlight is put on the target, not on this soldier; the target's own Update clears
        // it after 0.1 s.
        if (target.m_shaderManager != null) {
            target.m_shaderManager.SetShader(ShaderManager.SHADERTYPE.RIM, true);
        }
        target.m_bHighlightCleared = false;
        target.m_fHighlightTime = 0f;
    }

    // shot effect: the shooter's gun sound
    public void PlayShotEffect(PlayerNode shooter, bool bAI) {
        // The sound plays on the shooter passed in, not on this soldier.
        shooter.SetSoundPlaying(true);
    }

    // recoil on the aim, in degrees (x sideways, y up)
    public void AddRecoil(Vector2 recoil) {
        // Recoil adds up across shots and decays in Update.
        m_vRecoil += recoil;
    }

    // aim at pos (the shooter's aim point as its shot tells it)
    public void SetAimPoint(Vector3 pos) {
        this.m_vAimPoint = pos;
    }

    // special-shot effect
    public void PlaySpecialShotEffect() {
        if (this.m_camera != null) {
            this.m_camera.Shake(0.3f, 0.2f);
        }
    }

    public void SetAiming(bool bAim, bool bInstant) {
        this.m_bAiming = bAim;
        this.m_animator.SetBool("IsAim", bAim);
    }

    public void ApplyGuard(bool bGuard) {
        this.m_bGuarding = bGuard;
        // Cancels any pending guard, whether guarding starts or stops.
        this.m_bGuardPending = false;
        this.m_animator.SetBool("IsGuard", bGuard);
    }

    // dead
    public bool IsDead() {
        return this.m_fHealth <= 0f;
    }

    // the gun can fire: ready, loaded and not reloading
    public bool CanFire() {
        return this.m_gearManager.CanFire() && !this.m_gearManager.IsReloading();
    }

    // not a valid target
    public bool IsInvalidTarget() {
        // Only death makes a soldier an invalid target.
        return this.IsDead();
    }

    public void Respawn() {
        // The spawn point is chosen by LevelManager from the actor number.
        base.transform.position = LevelManager.Instance.GetSpawnPosition(this.actorNr);
    }
}
