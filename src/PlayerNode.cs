using UnityEngine;

public partial class PlayerNode : Photon.MonoBehaviour {
    public void TryMeleeAttack() {
        this.AAAAAAAAAAAAAAAAAAvd = false;
        PlayerNode pNearPlayer = PlayerManager.inst.AAAAAAAAAAAAAAAAAAuj(this, 2.2f, true);
        Debug.Log(string.Concat(new object[]{"pNearPlayer = ", pNearPlayer}));
        if (pNearPlayer != null) {
            Vector3 origin = base.transform.position;
            Vector3 backRight = origin + base.transform.right + new Vector3(0f, 1f, 0f);
            Vector3 backLeft = origin - base.transform.right + new Vector3(0f, 1f, 0f);
            Plane pPlaneBack = new Plane(origin, backRight, backLeft);
            if (!pPlaneBack.GetSide(pNearPlayer.AAAAAAAAAAAAAAAAAAAAAfe())) {
                return;
            }
            Vector3 pivot = origin;
            Vector3 leftEdge = pivot + base.transform.forward * 1f - base.transform.right * 1.5f;
            Vector3 leftEdgeUp = leftEdge + new Vector3(0f, 1f, 0f);
            Plane pPlane = new Plane(pivot, leftEdge, leftEdgeUp);
            if (pPlane.GetSide(pNearPlayer.AAAAAAAAAAAAAAAAAAAAAfe())) {
                return;
            }
            Vector3 rightEdge = leftEdge + base.transform.right * 3f;
            Vector3 rightEdgeUp = rightEdge + new Vector3(0f, 1f, 0f);
            Plane pPlaneLeft = new Plane(pivot, rightEdge, rightEdgeUp);
            if (!pPlaneLeft.GetSide(pNearPlayer.AAAAAAAAAAAAAAAAAAAAAfe())) {
                return;
            }
            this.AAAAAAAAAAAAAAAAAAAAvw(pNearPlayer);
            pNearPlayer.AAAAAAAAAAAAAAAAAAAuy(this.AAAAAAAAAAAAAAAAAAAAAfe(), 50f);
            PhotonView view = pNearPlayer.gameObject.GetComponent<PhotonView>();
            if (base.photonView.isMine) {
                float fPower = PlayerInventory.inst.AAAAAAAAAAAAAAxv((int)this.m_idxClass, this.AAAAAAAAAAAAAAAty);
                Debug.Log("Melee Power = " + fPower);
                base.photonView.AAAAAAAAAAAAAAAks("OnMeleeRPC", PhotonTargets.Others, new object[]{base.photonView.viewID, view.viewID, fPower});
                if (this.AAAAAAAAAAAAAAAAAAvi != null) {
                    this.AAAAAAAAAAAAAAAAAAvi.AAAAAAAAAAAAAAAAnf(40f);
                }
            }
        }
    }

    [PunRPC]
    private void OnMeleeRPC(int viewID, int targetID, float fPower) {
        if (viewID < 0) {
            return;
        }
        Debug.Log("OnMeleeRPC = " + viewID + " / " + targetID);
        GameObject targetPView = PhotonView.AAAAAAAAAAAAAAAAAlg(viewID).gameObject;
        if (targetPView == null) {
            return;
        }
        PlayerNode targetPlayer = targetPView.GetComponent<PlayerNode>();
        if (targetPlayer == null) {
            return;
        }
        if (targetID < 0) {
            return;
        }
        PhotonView sPView = PhotonView.AAAAAAAAAAAAAAAAAlg(targetID);
        if (sPView == null) {
            return;
        }
        GameObject sObj = sPView.gameObject;
        if (sObj == null) {
            return;
        }
        PlayerNode sPlayer = sObj.GetComponent<PlayerNode>();
        if (sPlayer == null) {
            return;
        }
        sPlayer.AAAAAAAAAAAAAAAut(fPower, targetPlayer, PlayerNode.DAMAGETYPE.MELEE);
        this.AAAAAAAAAAAAAAAAAAAAvw(sPlayer);
        sPlayer.AAAAAAAAAAAAAAAAAAAuy(targetPlayer.AAAAAAAAAAAAAAAAAAAAAfe(), fPower);
    }

    public bool TryShotgunAttack(float fPower, PlayerNode target, string hitName) {
        float fDist = 10f;
        PlayerNode pNearPlayer = PlayerManager.inst.AAAAAAAAAAAAAAAAAAuj(this, fDist, true);
        if (pNearPlayer != null) {
            if (hitName == "CoverBox") {
                float distGun1Cam = Vector3.Distance(this.FSM_Gun.transform.position, this.AAAAAAAAAAAAAAAAAAAAuz());
                float distGun2Pn = Vector3.Distance(this.FSM_Gun.transform.position, pNearPlayer.AAAAAAAAAAAAAAAAAAAAAfe());
                if (distGun1Cam < distGun2Pn) {
                    return false;
                }
            }
            Debug.Log("OnShotgunAttack = " + fPower);
            Transform t = this.FSM_Gun.transform;
            Vector3 elemGun = t.position - t.forward * 1f;
            Vector3 elemGun2 = elemGun + t.right + new Vector3(0f, 1f, 0f);
            Vector3 elemGun3 = elemGun - t.right + new Vector3(0f, 1f, 0f);
            Plane pPlaneBack = new Plane(elemGun, elemGun2, elemGun3);
            if (pPlaneBack.GetSide(pNearPlayer.AAAAAAAAAAAAAAAAAAAAAfe())) {
                Debug.Log("OnShotgunAttack2 = " + fPower);
                Vector3 pivot = elemGun;
                Vector3 leftEdge = pivot + t.forward * 2f - this.FSM_Gun.transform.right * 2f;
                Vector3 leftEdgeUp = leftEdge + new Vector3(0f, 1f, 0f);
                Plane pPlaneLeft = new Plane(pivot, leftEdge, leftEdgeUp);
                if (!pPlaneLeft.GetSide(pNearPlayer.AAAAAAAAAAAAAAAAAAAAAfe())) {
                    Vector3 rightEdge = leftEdge + t.right * 4f;
                    Vector3 rightEdgeUp = rightEdge + new Vector3(0f, 1f, 0f);
                    Plane pPlaneRight = new Plane(pivot, rightEdge, rightEdgeUp);
                    Debug.Log("OnShotgunAttack3 = " + fPower);
                    if (pPlaneRight.GetSide(pNearPlayer.AAAAAAAAAAAAAAAAAAAAAfe())) {
                        Debug.Log("OnShotgunAttack4 = " + fPower);
                        float distTarget = (pNearPlayer.AAAAAAAAAAAAAAAAAAAAAfe() - elemGun).magnitude;
                        Vector3 front = elemGun + t.forward + t.up;
                        Vector3 front2 = elemGun + t.forward - t.up;
                        Plane pPlaneFront = new Plane(elemGun, front, front2);
                        bool fside = pPlaneFront.GetSide(pNearPlayer.AAAAAAAAAAAAAAAAAAAAAfe());
                        Debug.Log("pPlaneFront= " + fside);
                        Vector3 rayOrigin = t.position + t.forward * 0.5f + t.up * 0.4f;
                        bool isHit = false;
                        for (int i = 0; i < 10; i += 1) {
                            RaycastHit rayHit;
                            Vector3 dir = t.forward;
                            if (fside) {
                                dir += this.FSM_Gun.transform.right * 0.12f * (float)i;
                            } else {
                                dir -= this.FSM_Gun.transform.right * 0.12f * (float)i;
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
                            dir += this.FSM_Gun.transform.up * 0.15f * (float)i;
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
                        if (this.AAAAAAAAAAAAAAux) {
                            isHit = true;
                        }
                        if (!isHit) {
                            return false;
                        }
                        if (distTarget < fDist) {
                            float fP = (fDist - distTarget) / fDist;
                            float fAddPower = fPower * fP * 2.5f;
                            fPower = fAddPower;
                            Debug.Log("fAddPower = " + fAddPower + " / distance : " + distTarget);
                            if (fPower > 200f) {
                                fPower = 200f;
                            }
                        }
                        Debug.Log(string.Concat(new object[]{"OnShotgunAttack5 = ", fPower, "/", target}));
                        int targetViewID = -1;
                        if (pNearPlayer != null) {
                            PhotonView sPView = pNearPlayer.gameObject.GetComponent<PhotonView>();
                            targetViewID = sPView.viewID;
                        }
                        if (base.photonView.isMine) {
                            base.photonView.AAAAAAAAAAAAAAAks("OnShootRPC", PhotonTargets.All, new object[]{base.photonView.viewID, targetViewID, fPower, false, this.AAAAAAAAAAAAAAAAAAAAuz()});
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    [PunRPC]
    private void OnShotgunRPC(int viewID, int targetID, float fPower) {
        if (viewID < 0) {
            return;
        }
        Debug.Log("OnShotgunRPC = " + viewID + " / " + targetID);
        GameObject targetPView = PhotonView.AAAAAAAAAAAAAAAAAlg(viewID).gameObject;
        if (targetPView == null) {
            return;
        }
        PlayerNode targetPlayer = targetPView.GetComponent<PlayerNode>();
        if (targetPlayer == null) {
            return;
        }
        if (targetID < 0) {
            return;
        }
        PhotonView sPView = PhotonView.AAAAAAAAAAAAAAAAAlg(targetID);
        if (sPView == null) {
            return;
        }
        GameObject sObj = sPView.gameObject;
        if (sObj == null) {
            return;
        }
        PlayerNode sPlayer = sObj.GetComponent<PlayerNode>();
        if (sPlayer == null) {
            return;
        }
        sPlayer.AAAAAAAAAAAAAAAut(fPower, targetPlayer, PlayerNode.DAMAGETYPE.WEAPON);
        if (fPower > 0f) {
            this.AAAAAAAAAAAAAAAAAAAAvw(sPlayer);
        }
    }

    private void ClearRimHighlight() {
        this.AAAAAAAAAAAAAAAAAuw = true;
        this.AAAAAAAAAAAAAAAAAux = 0f;
        if (this.AAAAAAAAAAAAAAAAAAAAAup != null) {
            this.AAAAAAAAAAAAAAAAAAAAAup.AAAAAAAAAAAAAAAAAAAAtj(ShaderManager.SHADERTYPE.RIM, false);
        }
    }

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
        if (this.AAAAAAAAAAAAAAva == bSwim) {
            return;
        }
        CapsuleCollider collied = base.gameObject.GetComponent<CapsuleCollider>();
        if (collied == null) {
            return;
        }
        Vector3 center = collied.center;
        if (bSwim) {
            collied.direction = 2;
            center.y = 1.2f;
            collied.height = 1.7f;
        } else {
            collied.direction = 1;
            center.y = 0.85f;
            collied.height = 1.7f;
        }
        collied.center = center;
        this.AAAAAAAAAAAAAAva = bSwim;
    }

    private Vector2 GetBodyDamage(PlayerNode target, float fPower) {
        Vector3 targetPos = this.AAAAAAAAAAAAAAAAAAAAui;
        float diffY = targetPos.y - target.AAAAAAAAAAAAAAAAtp().position.y;
        Debug.Log("GetBodyDamage = " + diffY);
        bool isMotionHit = false;
        float addAim = 0f;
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
        Vector2 result = new Vector2(fPower, ((!isHeadShot) ? 0 : 1));
        return result;
    }

    public void TryFire(bool bTrigger, bool bSpecial = false) {
        if ((int)this.AAAAAAAAAAAAAAAAAAAtu >= 2) {
            return;
        }
        if (!this.m_bUser) {
            this.AAAAAAAAAAAAAAAAsr.FireWeapon(-1, 0f, false, false);
            this.AAAAAAAAAAAAAAAAAAAAvx(this, true);
            return;
        }
        if (this.AAAAAAAAAAAAAAvs()) {
            return;
        }
        if (bSpecial) {
            if (this.AAAAAAAAAAAAAAAAAuq <= 0) {
                return;
            }
            if (this.AAAAAAAAAAAAAAAAAAAAud && this.AAAAAAAAAAAAAAAAAAus != PlayerNode.AIMTYPE.TOP) {
                return;
            }
        } else if (!this.AAAAAAAAAAAAAAAAAAvo()) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAAAAAAuj || this.AAAAAAAAAAAAAAAAsn) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAso) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAAAAAud && !this.AAAAAAAAAAAAAAAAAuk) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAst) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAAAvj || this.AAAAAAAAAAAAAAAAss) {
            return;
        }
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
        float fPower = this.AAAAAAAAAAAAAAAAsr.GetCurrentRecoil();
        float fBulletDistance = this.AAAAAAAAAAAAAAAAsr.GetRandomSpread();
        fPower *= fBulletDistance * 0.01f;
        PlayerNode rayPlayer = null;
        string hName = string.Empty;
        if (this.AAAAAAAAAAAAAAAAsw != null) {
            hName = this.AAAAAAAAAAAAAAAAsw.name;
            rayPlayer = this.AAAAAAAAAAAAAAAAsw.GetComponent<PlayerNode>();
            if (rayPlayer != null && rayPlayer.AAAAAAAAAAAAAAAuw()) {
                rayPlayer = null;
            }
        }
        bool isHeadShot = false;
        if (bSpecial) {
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
        switch (this.AAAAAAAAAAAAAAAAsr.GetCurrentType()) {
            case GearManager.GEARTYPE.SHOTGUN:
                if (bSpecial) {
                    if (this.AAAAAAAAAAAAAAAAAAvi != null) {
                        this.AAAAAAAAAAAAAAAAAAvi.AAAAAAAAAAAAAAAAAou(0.05f, 0.005f);
                    }
                } else {
                    bShotgun = this.TryShotgunAttack(fPower, rayPlayer, hName);
                    fPower = 0f;
                    if (this.AAAAAAAAAAAAAAAAAAvi != null) {
                        this.AAAAAAAAAAAAAAAAAAvi.AAAAAAAAAAAAAAAAAou(0.1f, 0.1f);
                    }
                }
                break;
            case GearManager.GEARTYPE.SNIPER:
                if (this.AAAAAAAAAAAAAAAAAAvi != null) {
                    this.AAAAAAAAAAAAAAAAAAvi.AAAAAAAAAAAAAAAAAou(0.15f, 0.1f);
                }
                break;
            default:
                if (this.AAAAAAAAAAAAAAAAAAvi != null) {
                    this.AAAAAAAAAAAAAAAAAAvi.AAAAAAAAAAAAAAAAAou(0.1f, 0.01f);
                }
                break;
        }
        if (this.AAAAAAAAAAAAAAAAsr.GetCurrentType() == GearManager.GEARTYPE.SNIPER && this.AAAAAAAAAAAAAAAAAuk) {
            this.AAAAAAAAAAAAAAAuk(false, false);
        }
        int targetViewID = -1;
        if (rayPlayer != null) {
            PhotonView sPView = rayPlayer.gameObject.GetComponent<PhotonView>();
            targetViewID = sPView.viewID;
        }
        if (bSpecial == false) {
            this.AAAAAAAAAAAAAAAAsr.FireWeapon(targetViewID, fPower, isHeadShot, bShotgun);
        } else {
            this.AAAAAAAAAAAAAAAAAuq -= 1;
            if (this.AAAAAAAAAAAAAAAAAuq <= 0) {
                this.AAAAAAAAAAAAAAAAAuq = 0;
            }
            this.BroadcastShoot(targetViewID, 500f, isHeadShot);
            return;
        }
        this.AAAAAAAAAAAAAAAAAAho.SetBool("IsShoot", true);
        this.AAAAAAAAAAAAAAAAsr.HeatUp(600f);
        float amount = this.AAAAAAAAAAAAAAAAsr.GetDamage() * 0.1f;
        this.AAAAAAAAAAAAAAAAAAAAAtc(new Vector2(Random.Range(-amount, amount), Random.Range(0f, amount + 1f)));
        if (this.AAAAAAAAAAAAAAAAsr.IsTargetFree() == false) {
            this.AAAAAAAAAAAAAAAAAAAAvx(this, false);
        }
        switch (this.AAAAAAAAAAAAAAAAsr.GetCurrentType()) {
            case GearManager.GEARTYPE.SHOTGUN:
            case GearManager.GEARTYPE.SNIPER:
                this.FinishShooting();
                break;
        }
    }

    public void BroadcastShoot(int targetViewID, float fPower, bool bHeadShot) {
        if (base.photonView.isMine) {
            base.photonView.AAAAAAAAAAAAAAAks("OnShootRPC", PhotonTargets.All, new object[]{base.photonView.viewID, targetViewID, fPower, bHeadShot, this.AAAAAAAAAAAAAAAAAAAAuz()});
            Debug.Log(string.Concat(new object[]{"OnSendShoot = ", targetViewID, "/", fPower, "/", bHeadShot}));
        }
    }

    [PunRPC]
    private void OnShootRPC(int viewID, int targetID, float fPower, bool bHeadShot, Vector3 aimPosition) {
        if (viewID < 0) {
            return;
        }
        if (this.AAAAAAAAAAAAAAAAsr == null) {
            return;
        }
        Debug.Log(string.Concat(new object[]{"PunRPC = ", viewID, " / ", targetID, " / ", fPower}));
        GameObject targetPView = PhotonView.AAAAAAAAAAAAAAAAAlg(viewID).gameObject;
        if (targetPView == null) {
            return;
        }
        PlayerNode targetPlayer = targetPView.GetComponent<PlayerNode>();
        if (targetPlayer == null) {
            return;
        }
        targetPlayer.AAAAAAAAAAAAAAAAtd(aimPosition);
        if (fPower >= 500f) {
            targetPlayer.AAAAAAAAAAAAAAAAAAAui();
            PlayerManager.inst.AAAAAAAAAAAAAAAAAAAAtr(viewID, fPower);
            return;
        }
        this.AAAAAAAAAAAAAAAAAAAAvx(targetPlayer, false);
        if (targetID < 0) {
            return;
        }
        PhotonView sPView = PhotonView.AAAAAAAAAAAAAAAAAlg(targetID);
        if (sPView == null) {
            return;
        }
        GameObject sObj = sPView.gameObject;
        if (sObj == null) {
            return;
        }
        PlayerNode sPlayer = sObj.GetComponent<PlayerNode>();
        if (sPlayer == null) {
            return;
        }
        if (targetPlayer == this) {
            switch (this.AAAAAAAAAAAAAAAAsr.GetCurrentType()) {
                case GearManager.GEARTYPE.SHOTGUN:
                    if (this.AAAAAAAAAAAAAAAAAAvi != null) {
                        this.AAAAAAAAAAAAAAAAAAvi.AAAAAAAAAAAAAAAAnf(fPower);
                    }
                    break;
                case GearManager.GEARTYPE.SNIPER:
                    if (this.AAAAAAAAAAAAAAAAAAvi != null) {
                        this.AAAAAAAAAAAAAAAAAAvi.AAAAAAAAAAAAAAAAnf(fPower * 0.3f);
                    }
                    break;
            }
        }
        if (PlayerManager.inst.AAAAAAAAAAAAAAAAqr(targetPlayer.actorNr, sPlayer.actorNr) == false) {
            sPlayer.AAAAAAAAAAAAAAAut(fPower, targetPlayer, ((!bHeadShot) ? PlayerNode.DAMAGETYPE.WEAPON : PlayerNode.DAMAGETYPE.HEADSHOT));
            if (fPower > 0f) {
                this.AAAAAAAAAAAAAAAAAAAAvw(sPlayer);
            }
            AAAAAAAAAAAAAAAAjt crosshair = PlayerManager.inst.AAAAAAAAAAAAAAAAApe(targetPlayer.actorNr);
            if (crosshair != null) {
                int point = (int)(fPower * 0.1f);
                if (point > 0) {
                    AAAAAAAAAAAAAAAAAAAAmq.AAAAAAAAAAAAAAAAAmn(crosshair, point);
                }
            }
        }
    }

    public void FinishShooting() {
        if (this.m_bUser == false) {
            return;
        }
        this.AAAAAAAAAAAAAAAAAAho.SetBool("IsShoot", false);
        if (this.AAAAAAAAAAAAAAAAAAAAAum != null && this.AAAAAAAAAAAAAAAAAAAAAum.AAAAAAAAAAAAAAAxu() != 0) {
            this.AAAAAAAAAAAAAAAAsr.ResetCurrentBurst();
        }
    }

    public void StopShootAnim() {
        if (this.m_bUser == false) {
            return;
        }
        this.AAAAAAAAAAAAAAAAAAho.SetBool("IsShoot", false);
    }

    public void SetSoundPlaying(bool bPlay) {
        if (this.AAAAAAAAAAAAAAAAAAva != null) {
            if (bPlay) {
                this.AAAAAAAAAAAAAAAAAAva.AAAAAAAAAAAAAAAAAAAAwu(0);
            } else {
                this.AAAAAAAAAAAAAAAAAAva.AAAAAAAAAAAAAAAAAwz(0);
            }
        }
    }

    public void SetUnderwater(bool bUnder) {
        if ((int)this.AAAAAAAAAAAAAAAAAAAtu <= 1) {
            return;
        }
        bool isUnder = this.AAAAAAAAAAAAAAAAAAho.GetBool("IsUnderWater");
        if (bUnder) {
            if (isUnder == false) {
                this.AAAAAAAAAAAAAAAAAAho.SetBool("IsSwim", false);
                this.SetSwimCollider(false);
                this.AAAAAAAAAAAAAAAAAAAtu = PlayerNode.WATERSTATE.WATERUNDER;
                this.AAAAAAAAAAAAAAAAAAho.SetBool("IsUnderWater", true);
                if (!this.AAAAAAAAAAAAAAAAAAAAuu) {
                    this.AAAAAAAAAAAAAAAAAAAAAue = new Vector3(0f, 0f, 0.2f);
                    this.AAAAAAAAAAAAAAuu = this.AAAAAAAAAAAAAAAAAAAAAue + new Vector3(0f, -1f, 0.2f);
                    this.AAAAAAAAAAAAAAAAAAAAuu = true;
                }
            }
            this.SetLyingCollider(true);
        } else {
            if (isUnder) {
                this.AAAAAAAAAAAAAAAAAAAtu = PlayerNode.WATERSTATE.WATER;
                this.AAAAAAAAAAAAAAAAAAho.SetBool("IsUnderWater", false);
                if (!this.AAAAAAAAAAAAAAAAAAAAuu) {
                    this.AAAAAAAAAAAAAAAAAAAAuu = true;
                }
            }
            this.SetLyingCollider(false);
        }
    }

    public void SetGuarding(bool bGuard) {
        if (this.AAAAAAAAAAAAAAAAAAAAud) {
            return;
        }
        if (bGuard) {
            if (!this.AAAAAAAAAAAAAAAAso) {
                this.AAAAAAAAAAAAAAAAsp = true;
                this.AAAAAAAAAAAAAAuw = 1f;
            }
        } else if (this.AAAAAAAAAAAAAAAAso) {
            this.AAAAAAAAAAAAAAAui(false);
        }
    }
}
