/*
 * Handles combat and body shape for a networked player. Melee and shotgun hit tests build planes
 * from the player's or the gun's transform to check whether the nearest player lies in a wedge
 * ahead. Confirmed hits go out through Photon RPCs so that other clients apply damage, highlights
 * and hit reactions. TryFire is the shooting entry point: it gates on state flags and the current
 * motion, derives power from the gear manager, adjusts it per body region with GetBodyDamage, and
 * sends it through FireWeapon or BroadcastShoot. OnShootRPC runs on every client and applies
 * damage and score only between opposing sides. The collider helpers reshape the capsule for the
 * standing, lying and swimming states that SetUnderwater switches between.
 */
using UnityEngine;

public partial class PlayerNode : Photon.MonoBehaviour {
    public void TryMeleeAttack() {
        this.AAAAAAAAAAAAAAAAAAvd = false;
        // Only the single nearest player within 2.2 units is considered, so a second player
        // standing inside the arc but farther away is never struck.
        PlayerNode pNearPlayer = PlayerManager.inst.FindNearestPlayer(this, 2.2f, true);
        Debug.Log("pNearPlayer = " + pNearPlayer);
        if (pNearPlayer != null) {
            Vector3 origin = base.transform.position;
            Vector3 backRight = origin + base.transform.right + new Vector3(0f, 1f, 0f);
            Vector3 backLeft = origin - base.transform.right + new Vector3(0f, 1f, 0f);
            // The three points span the transform's right axis and world up, so this plane is
            // vertical and faces along forward; it rejects targets behind the attacker.
            Plane pPlaneBack = new Plane(origin, backRight, backLeft);
            if (!pPlaneBack.GetSide(pNearPlayer.GetBodyCenter())) {
                return;
            }
            Vector3 pivot = origin;
            // The left and right planes pass through the pivot and points 1 forward and 1.5 to
            // either side, giving a wedge of about 56 degrees each side of forward (atan 1.5/1).
            // The side tests are inverted between left and right because the two planes are wound
            // in the same order but lie on opposite sides.
            Vector3 leftEdge = pivot + base.transform.forward * 1f - base.transform.right * 1.5f;
            Vector3 leftEdgeUp = leftEdge + new Vector3(0f, 1f, 0f);
            Plane pPlaneLeft = new Plane(pivot, leftEdge, leftEdgeUp);
            if (pPlaneLeft.GetSide(pNearPlayer.GetBodyCenter())) {
                return;
            }
            Vector3 rightEdge = leftEdge + base.transform.right * 3f;
            Vector3 rightEdgeUp = rightEdge + new Vector3(0f, 1f, 0f);
            Plane pPlaneRight = new Plane(pivot, rightEdge, rightEdgeUp);
            if (!pPlaneRight.GetSide(pNearPlayer.GetBodyCenter())) {
                return;
            }
            // Highlight and hit reaction are played locally at once with a fixed strength of 50,
            // while the RPC below carries the real power to the other clients.
            this.ShowHitHighlight(pNearPlayer);
            pNearPlayer.PlayHitReaction(this.GetBodyCenter(), 50f);
            PhotonView view = pNearPlayer.gameObject.GetComponent<PhotonView>();
            // Only the owning client computes power and sends the RPC. Without this check, every
            // copy of the attacker would broadcast the same hit.
            if (base.photonView.isMine) {
                float fPower = PlayerInventory.inst.GetMeleePower((int)this.m_idxClass, this.m_nLevel);
                Debug.Log("Melee Power = " + fPower);
                // Sent to Others only, so TakeDamage runs on remote clients and the attacker's own
                // client does not repeat the reaction it has already played.
                base.photonView.RPC("OnMeleeRPC", PhotonTargets.Others, new object[]{base.photonView.viewID, view.viewID, fPower});
                if (this.m_camera != null) {
                    this.m_camera.Kick(40f);
                }
            }
        }
    }

    [PunRPC]
    private void OnMeleeRPC(int viewID, int targetID, float fPower) {
        // A negative ID marks a missing player. Each lookup below returns early, so a player who
        // has left or been destroyed leaves the RPC with no effect.
        if (viewID < 0) {
            return;
        }
        Debug.Log("OnMeleeRPC = " + viewID + " / " + targetID);
        GameObject shooterObj = PhotonView.Find(viewID).gameObject;
        if (shooterObj == null) {
            return;
        }
        PlayerNode shooter = shooterObj.GetComponent<PlayerNode>();
        if (shooter == null) {
            return;
        }
        if (targetID < 0) {
            return;
        }
        PhotonView targetView = PhotonView.Find(targetID);
        if (targetView == null) {
            return;
        }
        GameObject targetObj = targetView.gameObject;
        if (targetObj == null) {
            return;
        }
        PlayerNode target = targetObj.GetComponent<PlayerNode>();
        if (target == null) {
            return;
        }
        // Runs on the receiving client's copy of the target, with the attacker's body center as
        // the source of the reaction.
        target.TakeDamage(fPower, shooter, PlayerNode.DAMAGETYPE.MELEE);
        this.ShowHitHighlight(target);
        target.PlayHitReaction(shooter.GetBodyCenter(), fPower);
    }

    public bool TryShotgunAttack(float fPower, PlayerNode target, string hitName) {
        // The search radius doubles as the falloff distance for the power scaling further down.
        float fDist = 10f;
        PlayerNode pNearPlayer = PlayerManager.inst.FindNearestPlayer(this, fDist, true);
        if (pNearPlayer != null) {
            // When the aim ray struck cover, the shot counts only if the cover is farther from the
            // gun than the nearest player. For example, cover at 3 units and a player at 5 units
            // returns false.
            if (hitName == "CoverBox") {
                float distGun1Cam = Vector3.Distance(this.FSM_Gun.transform.position, this.GetAimPoint());
                float distGun2Pn = Vector3.Distance(this.FSM_Gun.transform.position, pNearPlayer.GetBodyCenter());
                if (distGun1Cam < distGun2Pn) {
                    return false;
                }
            }
            Debug.Log("OnShotgunAttack = " + fPower);
            Transform t = this.FSM_Gun.transform;
            // The pivot sits 1 unit behind the gun so that targets right at the muzzle still fall
            // inside the wedge.
            Vector3 elemGun = t.position - t.forward * 1f;
            Vector3 elemGun2 = elemGun + t.right + new Vector3(0f, 1f, 0f);
            Vector3 elemGun3 = elemGun - t.right + new Vector3(0f, 1f, 0f);
            Plane pPlaneBack = new Plane(elemGun, elemGun2, elemGun3);
            if (pPlaneBack.GetSide(pNearPlayer.GetBodyCenter())) {
                Debug.Log("OnShotgunAttack2 = " + fPower);
                Vector3 pivot = elemGun;
                // The side planes run from the pivot to points 2 forward and 2 to either side, a
                // 45 degree half-angle cone, so the shotgun spread is narrower than the melee arc.
                Vector3 leftEdge = pivot + t.forward * 2f - this.FSM_Gun.transform.right * 2f;
                Vector3 leftEdgeUp = leftEdge + new Vector3(0f, 1f, 0f);
                Plane pPlaneLeft = new Plane(pivot, leftEdge, leftEdgeUp);
                if (!pPlaneLeft.GetSide(pNearPlayer.GetBodyCenter())) {
                    Vector3 rightEdge = leftEdge + t.right * 4f;
                    Vector3 rightEdgeUp = rightEdge + new Vector3(0f, 1f, 0f);
                    Plane pPlaneRight = new Plane(pivot, rightEdge, rightEdgeUp);
                    Debug.Log("OnShotgunAttack3 = " + fPower);
                    if (pPlaneRight.GetSide(pNearPlayer.GetBodyCenter())) {
                        Debug.Log("OnShotgunAttack4 = " + fPower);
                        float distTarget = (pNearPlayer.GetBodyCenter() - elemGun).magnitude;
                        Vector3 front = elemGun + t.forward + t.up;
                        Vector3 front2 = elemGun + t.forward - t.up;
                        // This plane contains forward and up, so its side test tells on which
                        // lateral side of the gun's forward line the target stands. The ray fan
                        // below sweeps toward that side.
                        Plane pPlaneFront = new Plane(elemGun, front, front2);
                        bool fside = pPlaneFront.GetSide(pNearPlayer.GetBodyCenter());
                        Debug.Log("pPlaneFront= " + fside);
                        Vector3 rayOrigin = t.position + t.forward * 0.5f + t.up * 0.4f;
                        bool isHit = false;
                        // Ten steps fan out sideways by 0.12 × i of the right vector, reaching
                        // 1.08 at i = 9. Each step casts a second ray from 0.2 lower that is also
                        // bent upward by 0.15 × i. A hit counts only when the first collider
                        // struck is named "soldier_1", so any other object in the way blocks that
                        // ray.
                        for (int i = 0; i < 10; i += 1) {
                            RaycastHit rayHit;
                            Vector3 dir = t.forward;
                            if (fside) {
                                dir += this.FSM_Gun.transform.right * 0.12f * i;
                            } else {
                                dir -= this.FSM_Gun.transform.right * 0.12f * i;
                            }
                            dir.Normalize();
                            if (Physics.Raycast(rayOrigin, dir, out rayHit, 100f)) {
                                GameObject hitObj = rayHit.collider.gameObject;
                                switch (hitObj.name) {
                                    case "soldier_1":
                                        isHit = true;
                                        break;
                                }
                            }
                            if (isHit) {
                                break;
                            }
                            Vector3 rayOrigin2 = rayOrigin - t.up * 0.2f;
                            // The upward bend is added to the sideways direction already
                            // normalized above, so the second ray of each step leans both ways.
                            dir += this.FSM_Gun.transform.up * 0.15f * i;
                            dir.Normalize();
                            if (Physics.Raycast(rayOrigin2, dir, out rayHit, 100f)) {
                                GameObject hitObj2 = rayHit.collider.gameObject;
                                switch (hitObj2.name) {
                                    case "soldier_1":
                                        isHit = true;
                                        break;
                                }
                            }
                            if (isHit) {
                                break;
                            }
                        }
                        // This flag forces a hit even when every ray missed.
                        if (this.AAAAAAAAAAAAAAux) {
                            isHit = true;
                        }
                        if (!isHit) {
                            return false;
                        }
                        // Power scales linearly with closeness and is capped at 200. For example,
                        // power 40 at 2 units gives (10 - 2) / 10 = 0.8, then 40 × 0.8 × 2.5 = 80.
                        // A target 10 or more units from the pivot keeps the unscaled power.
                        if (distTarget < fDist) {
                            float fP = (fDist - distTarget) / fDist;
                            float fAddPower = fPower * fP * 2.5f;
                            fPower = fAddPower;
                            Debug.Log("fAddPower = " + fAddPower + " / distance : " + distTarget);
                            if (fPower > 200f) {
                                fPower = 200f;
                            }
                        }
                        Debug.Log("OnShotgunAttack5 = " + fPower + "/" + target);
                        int targetViewID = -1;
                        if (pNearPlayer != null) {
                            PhotonView targetView = pNearPlayer.gameObject.GetComponent<PhotonView>();
                            targetViewID = targetView.viewID;
                        }
                        if (base.photonView.isMine) {
                            // The result goes out through the general shoot RPC to All, with the
                            // headshot flag false, so the shooter's client also runs OnShootRPC
                            // and applies damage there.
                            base.photonView.RPC("OnShootRPC", PhotonTargets.All, new object[]{base.photonView.viewID, targetViewID, fPower, false, this.GetAimPoint()});
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same lookup chain as OnMeleeRPC, but the damage type is WEAPON and the highlight shows only
    /// when some power was dealt.
    /// </summary>
    [PunRPC]
    private void OnShotgunRPC(int viewID, int targetID, float fPower) {
        if (viewID < 0) {
            return;
        }
        Debug.Log("OnShotgunRPC = " + viewID + " / " + targetID);
        GameObject shooterObj = PhotonView.Find(viewID).gameObject;
        if (shooterObj == null) {
            return;
        }
        PlayerNode shooter = shooterObj.GetComponent<PlayerNode>();
        if (shooter == null) {
            return;
        }
        if (targetID < 0) {
            return;
        }
        PhotonView targetView = PhotonView.Find(targetID);
        if (targetView == null) {
            return;
        }
        GameObject targetObj = targetView.gameObject;
        if (targetObj == null) {
            return;
        }
        PlayerNode target = targetObj.GetComponent<PlayerNode>();
        if (target == null) {
            return;
        }
        target.TakeDamage(fPower, shooter, PlayerNode.DAMAGETYPE.WEAPON);
        if (fPower > 0f) {
            this.ShowHitHighlight(target);
        }
    }

    private void ClearRimHighlight() {
        // The cleared flag is set and the timer zeroed even when no shader manager exists, so the
        // highlight counts as finished either way.
        this.m_bHighlightCleared = true;
        this.m_fHighlightTime = 0f;
        if (this.m_shaderManager != null) {
            this.m_shaderManager.SetShader(ShaderManager.SHADERTYPE.RIM, false);
        }
    }

    /// <summary>
    /// Keeps the capsule upright on the Y axis (direction 1). Standing gives height 1.7 centred at
    /// 0.85; otherwise height 1 centred at 0.5, so the bottom stays at the feet in both cases.
    /// </summary>
    private void SetStandingCollider(bool bStand = true) {
        CapsuleCollider collied = base.gameObject.GetComponent<CapsuleCollider>();
        if (collied == null) {
            return;
        }
        Vector3 center = collied.center;
        if (bStand) {
            center.y = 0.85f;
            collied.height = 1.7f;
        } else {
            center.y = 0.5f;
            collied.height = 1f;
        }
        collied.direction = 1;
        collied.center = center;
    }

    /// <summary>
    /// Lying turns the capsule along Z (direction 2) and drops its centre to 0.25 so it lies along
    /// the ground. Releasing restores the upright standing shape.
    /// </summary>
    private void SetLyingCollider(bool bLying = true) {
        CapsuleCollider collied = base.gameObject.GetComponent<CapsuleCollider>();
        if (collied == null) {
            return;
        }
        Vector3 center = collied.center;
        if (bLying) {
            collied.direction = 2;
            center.y = 0.25f;
            collied.height = 1.7f;
        } else {
            collied.direction = 1;
            center.y = 0.85f;
            collied.height = 1.7f;
        }
        collied.center = center;
    }

    private void SetSwimCollider(bool bSwim = true) {
        // The cached state skips redundant updates. It is updated only after a capsule was
        // actually changed, so a missing collider leaves the cache unchanged and a later call
        // tries again.
        if (this.m_bSwimCollider == bSwim) {
            return;
        }
        CapsuleCollider collied = base.gameObject.GetComponent<CapsuleCollider>();
        if (collied == null) {
            return;
        }
        Vector3 center = collied.center;
        if (bSwim) {
            collied.direction = 2;
            // Swimming lays the capsule along Z like lying, but raises its centre to 1.2 to match
            // a body floating higher in the water.
            center.y = 1.2f;
            collied.height = 1.7f;
        } else {
            collied.direction = 1;
            center.y = 0.85f;
            collied.height = 1.7f;
        }
        collied.center = center;
        this.m_bSwimCollider = bSwim;
    }

    private Vector2 GetBodyDamage(PlayerNode target, float fPower) {
        // The vertical hit point comes from the shooter's stored aim point, measured against the
        // target's transform origin, which is normally at the feet.
        Vector3 targetPos = this.m_vAimPoint;
        float diffY = targetPos.y - target.GetTransform().position.y;
        Debug.Log("GetBodyDamage = " + diffY);
        bool isMotionHit = false;
        float addAim = 0f;
        // The target's current motion picks the thresholds. For motions in this list the head
        // counts from 0.87 up, with no low-hit penalty; other motions use 1.4 for the head and 0.5
        // for the legs.
        switch (target.m_idxMotion) {
            case 376746856:
            case 430282409:
            case 523314404:
            case 556969549:
            case 599598952:
            case 621765631:
            case 773171826:
            case 1205243816:
            case 1273720945:
            case 1278189245:
            case 1412923178:
            case 1503169043:
            case 1697808197:
            case 1766529538:
            case 1956344807:
            case 1981086402:
            case 1986972818:
            case -1913355470:
            case -1880959035:
            case -1750051707:
            case -1666886493:
            case -1591678912:
            case -1578053275:
            case -1439307674:
            case -1410997927:
            case -1334755375:
            case -910048666:
            case -703806490:
            case -591720413:
            case -556828657:
            case -515986240:
            case -352328124:
            case -343310587:
            case 120178035:
                isMotionHit = true;
                break;
        }
        bool isHeadShot = false;
        if (isMotionHit) {
            // Worked values for power 40: diffY 1.5 on a standing motion gives 40 + 20 = 60 with
            // the headshot flag set, and diffY 0.3 gives 40 - 12 = 28.
            if (diffY >= 0.87f) {
                addAim = fPower * 0.5f;
                isHeadShot = true;
            }
        } else {
            if (diffY >= 1.4f) {
                addAim = fPower * 0.5f;
                isHeadShot = true;
            }
            if (diffY <= 0.5f) {
                addAim = -(fPower * 0.3f);
            }
        }
        fPower += addAim;
        // X carries the adjusted power and Y carries the headshot flag as 1 or 0, which TryFire
        // tests with greater than zero.
        return new Vector2(fPower, isHeadShot ? 1 : 0);
    }

    public void TryFire(bool bTrigger, bool bSpecial = false) {
        // No firing at all once the water state reaches WATER or beyond.
        if (this.m_waterState >= PlayerNode.WATERSTATE.WATER) {
            return;
        }
        // A copy not driven by the local user only plays the gun and shot effect with no target
        // and zero power, before any of the gating checks below.
        if (!this.m_bUser) {
            this.m_gearManager.FireWeapon(-1, 0f, false, false);
            this.PlayShotEffect(this, true);
            return;
        }
        if (this.IsDead()) {
            return;
        }
        // Special shots bypass CanFire and need a remaining charge instead; the extra condition
        // allows them only with the TOP aim type.
        if (bSpecial) {
            if (this.m_nSpecialShots <= 0) {
                return;
            }
            if (this.AAAAAAAAAAAAAAAAAAAAud && this.m_aimType != PlayerNode.AIMTYPE.TOP) {
                return;
            }
        } else if (!this.CanFire()) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAAAAAAuj || this.AAAAAAAAAAAAAAAAsn) {
            return;
        }
        if (this.m_bGuarding) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAAAAAud && !this.m_bAiming) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAst) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAAAvj || this.AAAAAAAAAAAAAAAAss) {
            return;
        }
        // Firing is blocked while the shooter is in any of these motions.
        switch (this.m_idxMotion) {
            case 395189384:
            case 912428772:
            case 1872303695:
            case 1980390644:
            case 2110663009:
            case 2112801704:
            case -2142500783:
            case -1340002297:
            case -1281596672:
            case -825361010:
                return;
        }
        // Base power is recoil times spread as a percentage. For example, recoil 30 with spread 80
        // gives 30 × 0.8 = 24.
        float fPower = this.m_gearManager.GetCurrentRecoil();
        float fBulletDistance = this.m_gearManager.GetRandomSpread();
        fPower *= fBulletDistance * 0.01f;
        PlayerNode rayPlayer = null;
        string hName = string.Empty;
        if (this.m_aimTarget != null) {
            hName = this.m_aimTarget.name;
            rayPlayer = this.m_aimTarget.GetComponent<PlayerNode>();
            // Targets that report themselves invalid are dropped, so the shot goes out with no
            // target ID and deals no damage.
            if (rayPlayer != null && rayPlayer.IsInvalidTarget()) {
                rayPlayer = null;
            }
        }
        bool isHeadShot = false;
        if (bSpecial) {
            // Power 500 is the value OnShootRPC treats as a special shot. Clearing the target
            // makes special shots hit no player directly.
            fPower = 500f;
            rayPlayer = null;
        } else if (rayPlayer != null) {
            Vector2 p = this.GetBodyDamage(rayPlayer, fPower);
            if (p.y > 0f) {
                isHeadShot = true;
            }
            fPower = p.x;
        }
        bool bShotgun = false;
        switch (this.m_gearManager.GetCurrentType()) {
            case GearManager.GEARTYPE.SHOTGUN:
                if (bSpecial) {
                    if (this.m_camera != null) {
                        this.m_camera.Shake(0.05f, 0.005f);
                    }
                } else {
                    // The shotgun path has already broadcast its own OnShootRPC with scaled power
                    // when it hit. Power is zeroed before FireWeapon so the same shot is not given
                    // power a second time; bShotgun records whether the hit test passed.
                    bShotgun = this.TryShotgunAttack(fPower, rayPlayer, hName);
                    fPower = 0f;
                    if (this.m_camera != null) {
                        this.m_camera.Shake(0.1f, 0.1f);
                    }
                }
                break;
            case GearManager.GEARTYPE.SNIPER:
                if (this.m_camera != null) {
                    this.m_camera.Shake(0.15f, 0.1f);
                }
                break;
            default:
                if (this.m_camera != null) {
                    this.m_camera.Shake(0.1f, 0.01f);
                }
                break;
        }
        // A sniper shot ends aiming.
        if (this.m_gearManager.GetCurrentType() == GearManager.GEARTYPE.SNIPER && this.m_bAiming) {
            this.SetAiming(false, false);
        }
        int targetViewID = -1;
        if (rayPlayer != null) {
            PhotonView targetView = rayPlayer.gameObject.GetComponent<PhotonView>();
            targetViewID = targetView.viewID;
        }
        if (bSpecial == false) {
            this.m_gearManager.FireWeapon(targetViewID, fPower, isHeadShot, bShotgun);
        } else {
            // The count is clamped at zero and the special shot is broadcast directly, skipping
            // the animation, heat and recoil steps below.
            this.m_nSpecialShots -= 1;
            if (this.m_nSpecialShots <= 0) {
                this.m_nSpecialShots = 0;
            }
            this.BroadcastShoot(targetViewID, 500f, isHeadShot);
            return;
        }
        this.m_animator.SetBool("IsShoot", true);
        this.m_gearManager.HeatUp(600f);
        float amount = this.m_gearManager.GetDamage() * 0.1f;
        // Recoil scales with weapon damage: horizontal kick in ±damage × 0.1, vertical kick in 0
        // to damage × 0.1 + 1.
        this.AddRecoil(new Vector2(Random.Range(-amount, amount), Random.Range(0f, amount + 1f)));
        if (this.m_gearManager.IsTargetFree() == false) {
            this.PlayShotEffect(this, false);
        }
        // Shotgun and sniper shots end the shooting state at once, while other types leave IsShoot
        // set until FinishShooting is called.
        switch (this.m_gearManager.GetCurrentType()) {
            case GearManager.GEARTYPE.SHOTGUN:
            case GearManager.GEARTYPE.SNIPER:
                this.FinishShooting();
                break;
        }
    }

    public void BroadcastShoot(int targetViewID, float fPower, bool bHeadShot) {
        // Only the owner broadcasts; the RPC goes to All, so the shooter's client applies the
        // result through OnShootRPC too.
        if (base.photonView.isMine) {
            base.photonView.RPC("OnShootRPC", PhotonTargets.All, new object[]{base.photonView.viewID, targetViewID, fPower, bHeadShot, this.GetAimPoint()});
            Debug.Log("OnSendShoot = " + targetViewID + "/" + fPower + "/" + bHeadShot);
        }
    }

    [PunRPC]
    private void OnShootRPC(int viewID, int targetID, float fPower, bool bHeadShot, Vector3 aimPosition) {
        if (viewID < 0) {
            return;
        }
        if (this.m_gearManager == null) {
            return;
        }
        Debug.Log("PunRPC = " + viewID + " / " + targetID + " / " + fPower);
        GameObject shooterObj = PhotonView.Find(viewID).gameObject;
        if (shooterObj == null) {
            return;
        }
        PlayerNode shooter = shooterObj.GetComponent<PlayerNode>();
        if (shooter == null) {
            return;
        }
        // The shooter's aim point is updated on every client before effects are played, so the
        // effects use the sender's position.
        shooter.SetAimPoint(aimPosition);
        // Power at or above 500 is handled as a special shot: its effect and area handling go to
        // PlayerManager, and no single target is damaged.
        if (fPower >= 500f) {
            shooter.PlaySpecialShotEffect();
            PlayerManager.inst.ApplySpecialShot(viewID, fPower);
            return;
        }
        // The shot effect plays even when no target was hit (target ID -1).
        this.PlayShotEffect(shooter, false);
        if (targetID < 0) {
            return;
        }
        PhotonView targetView = PhotonView.Find(targetID);
        if (targetView == null) {
            return;
        }
        GameObject targetObj = targetView.gameObject;
        if (targetObj == null) {
            return;
        }
        PlayerNode target = targetObj.GetComponent<PlayerNode>();
        if (target == null) {
            return;
        }
        // The camera kick runs only on the client whose own node fired. Shotgun kicks by the full
        // power and sniper by 30 percent; other weapon types get none.
        if (shooter == this) {
            switch (this.m_gearManager.GetCurrentType()) {
                case GearManager.GEARTYPE.SHOTGUN:
                    if (this.m_camera != null) {
                        this.m_camera.Kick(fPower);
                    }
                    break;
                case GearManager.GEARTYPE.SNIPER:
                    if (this.m_camera != null) {
                        this.m_camera.Kick(fPower * 0.3f);
                    }
                    break;
            }
        }
        // Damage, highlight and score apply only when shooter and target are on different sides,
        // so teammates take no damage here.
        if (PlayerManager.inst.IsSameSide(shooter.actorNr, target.actorNr) == false) {
            target.TakeDamage(fPower, shooter, (bHeadShot ? PlayerNode.DAMAGETYPE.HEADSHOT : PlayerNode.DAMAGETYPE.WEAPON));
            if (fPower > 0f) {
                this.ShowHitHighlight(target);
            }
            ScoreCounter counter = PlayerManager.inst.GetScoreCounter(shooter.actorNr);
            if (counter != null) {
                // Score is a tenth of the power, truncated. For example, power 25 gives 2 points,
                // and power under 10 gives none.
                int point = (int)(fPower * 0.1f);
                if (point > 0) {
                    Scores.AddPoints(counter, point);
                }
            }
        }
    }

    public void FinishShooting() {
        // Only the user-driven node owns the shooting animation state.
        if (this.m_bUser == false) {
            return;
        }
        this.m_animator.SetBool("IsShoot", false);
        // The burst counter is reset only while the fire button reports a non-zero value.
        if (this.m_uxManager != null && this.m_uxManager.GetFireButton() != 0) {
            this.m_gearManager.ResetCurrentBurst();
        }
    }

    public void StopShootAnim() {
        if (this.m_bUser == false) {
            return;
        }
        this.m_animator.SetBool("IsShoot", false);
    }

    public void SetSoundPlaying(bool bPlay) {
        if (this.m_soundNode != null) {
            if (bPlay) {
                // Slot 0 of the sound node is started or stopped; nothing happens when the node is
                // missing.
                this.m_soundNode.PlaySound(0);
            } else {
                this.m_soundNode.StopSound(0);
            }
        }
    }

    public void SetUnderwater(bool bUnder) {
        // Only applies once the player is in water (WATER or deeper).
        if (this.m_waterState < PlayerNode.WATERSTATE.WATER) {
            return;
        }
        bool isUnder = this.m_animator.GetBool("IsUnderWater");
        // Diving turns off swimming, restores the upright collider, then moves to WATERUNDER. The
        // two vectors are set only the first time, guarded by the flag.
        if (bUnder) {
            if (isUnder == false) {
                this.m_animator.SetBool("IsSwim", false);
                this.SetSwimCollider(false);
                this.m_waterState = PlayerNode.WATERSTATE.WATERUNDER;
                this.m_animator.SetBool("IsUnderWater", true);
                if (!this.AAAAAAAAAAAAAAAAAAAAuu) {
                    this.AAAAAAAAAAAAAAAAAAAAAue = new Vector3(0f, 0f, 0.2f);
                    this.AAAAAAAAAAAAAAuu = this.AAAAAAAAAAAAAAAAAAAAAue + new Vector3(0f, -1f, 0.2f);
                    this.AAAAAAAAAAAAAAAAAAAAuu = true;
                }
            }
            // The lying collider is applied on every call, not only when the state changes.
            this.SetLyingCollider(true);
        } else {
            if (isUnder) {
                // Surfacing returns the state to WATER. The lying collider is then released to the
                // upright shape.
                this.m_waterState = PlayerNode.WATERSTATE.WATER;
                this.m_animator.SetBool("IsUnderWater", false);
                if (!this.AAAAAAAAAAAAAAAAAAAAuu) {
                    this.AAAAAAAAAAAAAAAAAAAAuu = true;
                }
            }
            this.SetLyingCollider(false);
        }
    }

    public void SetGuarding(bool bGuard) {
        // Guard requests are ignored while this flag is set.
        if (this.AAAAAAAAAAAAAAAAAAAAud) {
            return;
        }
        // Pressing guard does not set m_bGuarding here; it records a pending request with a delay
        // of 1. Releasing calls ApplyGuard(false) at once.
        if (bGuard) {
            if (!this.m_bGuarding) {
                this.m_bGuardPending = true;
                this.m_fGuardDelay = 1f;
            }
        } else if (this.m_bGuarding) {
            this.ApplyGuard(false);
        }
    }
}
