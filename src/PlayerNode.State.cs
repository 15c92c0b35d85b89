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
    public bool m_bUser;
    public CLASSTYPE m_idxClass;
    public int m_idxMotion;
    public int actorNr;
    public GameObject FSM_Gun;
    public float m_fHealth = 100f;
    public int AAAAAAAAAAAAAAAAAuq = 1;                 // special shots left
    public WATERSTATE AAAAAAAAAAAAAAAAAAAtu;
    private int AAAAAAAAAAAAAAAty = 1;                  // level, for the melee power
    private GearManager AAAAAAAAAAAAAAAAsr;
    private Animator AAAAAAAAAAAAAAAAAAho;
    private CameraManager AAAAAAAAAAAAAAAAAAvi;
    private SoundNode AAAAAAAAAAAAAAAAAAva;
    private ShaderManager AAAAAAAAAAAAAAAAAAAAAup;
    private UX_Manager AAAAAAAAAAAAAAAAAAAAAum;
    private GameObject AAAAAAAAAAAAAAAAsw;              // under the aim
    private Vector3 AAAAAAAAAAAAAAAAAAAAui;             // its hit point
    private bool AAAAAAAAAAAAAAAAAuk;                   // aiming
    private bool AAAAAAAAAAAAAAAAso;                    // guarding
    private bool AAAAAAAAAAAAAAAAsp;                    // guard coming up
    private float AAAAAAAAAAAAAAuw;                     // time until guarding
    private bool AAAAAAAAAAAAAAAAAuw = true;            // no hit highlight
    private float AAAAAAAAAAAAAAAAAux;                  // hit highlight time
    private bool AAAAAAAAAAAAAAva;                      // swim collider
    private bool AAAAAAAAAAAAAAux, AAAAAAAAAAAAAAAAAAvd, AAAAAAAAAAAAAAAAAAAAud, AAAAAAAAAAAAAAAAAAAAAuj, AAAAAAAAAAAAAAAAsn;
    private bool AAAAAAAAAAAAAAAAst, AAAAAAAAAAAAAAAAAAvj, AAAAAAAAAAAAAAAAss, AAAAAAAAAAAAAAAAAAAAuu;
    private AIMTYPE AAAAAAAAAAAAAAAAAAus;
    private Vector3 AAAAAAAAAAAAAAAAAAAAAue, AAAAAAAAAAAAAAuu;
    private Vector2 m_vRecoil;

    void Awake() {
        this.AAAAAAAAAAAAAAAAsr = base.GetComponent<GearManager>();
        this.AAAAAAAAAAAAAAAAAAho = base.GetComponent<Animator>();
        this.AAAAAAAAAAAAAAAAAAva = base.GetComponent<SoundNode>();
        this.AAAAAAAAAAAAAAAAAAAAAup = base.GetComponent<ShaderManager>();
    }

    void Start() {
        int gear1 = 0, gear2 = 0;
        if (this.m_bUser) {
            // the lobby's character slot is the class; its weapon slots hold catalog index + 1
            int slot = AppConfig.inst.LobbyCharSlot();
            this.m_idxClass = (CLASSTYPE)slot;
            this.AAAAAAAAAAAAAAAty = PlayerInventory.inst.level;
            gear1 = PlayerInventory.inst.GetWeaponSlot(slot, 0).idx;
            gear2 = PlayerInventory.inst.GetWeaponSlot(slot, 1).idx;
            this.AAAAAAAAAAAAAAAAAAvi = CameraManager.instance;
            if (this.AAAAAAAAAAAAAAAAAAvi != null) {
                this.AAAAAAAAAAAAAAAAAAvi.AAAAAAAAAAAAAAAAnd(base.transform);
            }
        }
        this.AAAAAAAAAAAAAAAAsr.m_idxClass = this.m_idxClass;
        this.AAAAAAAAAAAAAAAAsr.EquipLoadout(this.m_idxClass, gear1, gear2);
    }

    void Update() {
        // the aim: a ray from the body centre along the facing, turned by the recoil
        Vector3 dir = base.transform.rotation * Quaternion.Euler(-m_vRecoil.y, m_vRecoil.x, 0f) * Vector3.forward;
        RaycastHit hit;
        if (Physics.Raycast(this.AAAAAAAAAAAAAAAAAAAAAfe(), dir, out hit, 100f)) {
            // a hit on a soldier's body part (such as "soldier_1") counts as the soldier
            Transform t = hit.transform;
            this.AAAAAAAAAAAAAAAAsw = (t.parent != null && t.parent.GetComponent<PlayerNode>() != null) ? t.parent.gameObject : t.gameObject;
            this.AAAAAAAAAAAAAAAAAAAAui = hit.point;
        } else {
            this.AAAAAAAAAAAAAAAAsw = null;
            this.AAAAAAAAAAAAAAAAAAAAui = this.AAAAAAAAAAAAAAAAAAAAAfe() + dir * 100f;
        }
        m_vRecoil *= Mathf.Clamp01(1f - Time.deltaTime * 10f);
        if (!this.AAAAAAAAAAAAAAAAAuw) {
            this.AAAAAAAAAAAAAAAAAux += Time.deltaTime;
            if (this.AAAAAAAAAAAAAAAAAux >= 0.1f) {
                this.ClearRimHighlight();
            }
        }
        if (this.AAAAAAAAAAAAAAAAsp) {
            this.AAAAAAAAAAAAAAuw -= Time.deltaTime;
            if (this.AAAAAAAAAAAAAAuw <= 0f) {
                this.AAAAAAAAAAAAAAAui(true);
            }
        }
        if (!this.m_bUser) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAAAAAAum == null) {
            this.AAAAAAAAAAAAAAAAAAAAAum = FindObjectOfType<UX_Manager>();
        }
        if (Input.GetButton("Fire1")) {
            GearManager.WeaponSlot gear = this.AAAAAAAAAAAAAAAAsr.GetCurrentSlot();
            int ammo = gear.clipAmmo;
            this.TryFire(true);
            if (gear.clipAmmo != ammo) {
                Debug.Log("Ammo = " + gear.clipAmmo + " / " + gear.reserveAmmo);
            }
        }
        if (Input.GetButtonDown("Fire2")) {
            this.TryFire(true, true);
        }
        if (Input.GetButtonDown("Fire3")) {
            this.TryMeleeAttack();
        }
        if (Input.GetButtonDown("Weapon")) {
            this.AAAAAAAAAAAAAAAAsr.SwapGear();
        }
    }

    // the reload ends after its time (longer for shotguns and snipers) through GearManager.SetAiming(false)
    public void StartReload() {
        GearManager.WeaponSlot gear = this.AAAAAAAAAAAAAAAAsr.GetCurrentSlot();
        Debug.Log("Reload start = " + gear.clipAmmo + " / " + gear.reserveAmmo);
        base.StartCoroutine(this.Reloading(1.5f + gear.reloadDuration));
    }

    IEnumerator Reloading(float time) {
        yield return new WaitForSeconds(time);
        this.AAAAAAAAAAAAAAAAsr.SetAiming(false);
        GearManager.WeaponSlot gear = this.AAAAAAAAAAAAAAAAsr.GetCurrentSlot();
        Debug.Log("Reload end = " + gear.clipAmmo + " / " + gear.reserveAmmo);
    }

    // body centre
    public Vector3 AAAAAAAAAAAAAAAAAAAAAfe() {
        return base.transform.position + new Vector3(0f, 0.85f, 0f);
    }

    // aim point
    public Vector3 AAAAAAAAAAAAAAAAAAAAuz() {
        return this.AAAAAAAAAAAAAAAAAAAAui;
    }

    public Transform AAAAAAAAAAAAAAAAtp() {
        return base.transform;
    }

    public CameraManager AAAAAAAAAAAAAAAud() {
        return this.AAAAAAAAAAAAAAAAAAvi;
    }

    // takes damage
    public void AAAAAAAAAAAAAAAut(float fPower, PlayerNode attacker, DAMAGETYPE type) {
        if (this.AAAAAAAAAAAAAAvs()) {
            return;
        }
        this.m_fHealth = Mathf.Max(0f, this.m_fHealth - fPower);
        Debug.Log("Damage = " + fPower + " / " + type + " / " + base.name + " by " + attacker.name + " / HP = " + this.m_fHealth);
    }

    // hit reaction
    public void AAAAAAAAAAAAAAAAAAAuy(Vector3 from, float fPower) {
        this.AAAAAAAAAAAAAAAAAAho.SetTrigger("Hit");
    }

    // hit highlight on the target, cleared by its ClearRimHighlight
    public void AAAAAAAAAAAAAAAAAAAAvw(PlayerNode target) {
        if (target.AAAAAAAAAAAAAAAAAAAAAup != null) {
            target.AAAAAAAAAAAAAAAAAAAAAup.AAAAAAAAAAAAAAAAAAAAtj(ShaderManager.SHADERTYPE.RIM, true);
        }
        target.AAAAAAAAAAAAAAAAAuw = false;
        target.AAAAAAAAAAAAAAAAAux = 0f;
    }

    // shot effect: the shooter's gun sound
    public void AAAAAAAAAAAAAAAAAAAAvx(PlayerNode shooter, bool bAI) {
        shooter.SetSoundPlaying(true);
    }

    // recoil on the aim, in degrees (x sideways, y up)
    public void AAAAAAAAAAAAAAAAAAAAAtc(Vector2 recoil) {
        m_vRecoil += recoil;
    }

    // aim at pos (the shooter's aim point as its shot tells it)
    public void AAAAAAAAAAAAAAAAtd(Vector3 pos) {
        this.AAAAAAAAAAAAAAAAAAAAui = pos;
    }

    // special-shot effect
    public void AAAAAAAAAAAAAAAAAAAui() {
        if (this.AAAAAAAAAAAAAAAAAAvi != null) {
            this.AAAAAAAAAAAAAAAAAAvi.AAAAAAAAAAAAAAAAAou(0.3f, 0.2f);
        }
    }

    public void AAAAAAAAAAAAAAAuk(bool bAim, bool bInstant) {
        this.AAAAAAAAAAAAAAAAAuk = bAim;
        this.AAAAAAAAAAAAAAAAAAho.SetBool("IsAim", bAim);
    }

    public void AAAAAAAAAAAAAAAui(bool bGuard) {
        this.AAAAAAAAAAAAAAAAso = bGuard;
        this.AAAAAAAAAAAAAAAAsp = false;
        this.AAAAAAAAAAAAAAAAAAho.SetBool("IsGuard", bGuard);
    }

    // dead
    public bool AAAAAAAAAAAAAAvs() {
        return this.m_fHealth <= 0f;
    }

    // the gun can fire: ready, loaded and not reloading
    public bool AAAAAAAAAAAAAAAAAAvo() {
        return this.AAAAAAAAAAAAAAAAsr.CanFire() && !this.AAAAAAAAAAAAAAAAsr.IsAimReady();
    }

    // not a valid target
    public bool AAAAAAAAAAAAAAAuw() {
        return this.AAAAAAAAAAAAAAvs();
    }

    public void AAAAAAAAAAAAAAvo() {
        base.transform.position = LevelManager.Instance.GetSpawnPosition(this.actorNr);
    }
}
