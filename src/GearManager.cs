/// <summary>
/// GearManager
/// 무기 관리자.
/// </summary>
using UnityEngine;
using System.Collections.Generic;

public class GearManager : MonoBehaviour {

	/// <summary>
	/// 무기 모델 종류
	/// </summary>
	public enum GEARMODEL {
		M4A1,				// 라이플
		AK47,				// 라이플
		G36,				// 라이플
		AK74,				// 라이플
		AK5C,				// 라이플
		L85,				// 라이플
		G3,					// 라이플
		UMP9,				// SMG
		UMP45,				// SMG
		G3G5SD,				// SMG
		ASVAL,				// SMG
		M37,				// 샷건
		M870,				// 샷건
		M590,				// 샷건
		SPAS12,				// 샷건
		M21,				// 스나이퍼
		SVD,				// 스나이퍼
		AWM,				// 스나이퍼
		MAX,
	};

	/// <summary>
	/// 무기 종류
	/// </summary>
	public enum GEARTYPE {
		RIFLE,			// 라이플
		SMG,			// SMG
		SHOTGUN,		// 샷건
		SNIPER,			// 저격
		MAX,
	};

	/// <summary>
	/// 무기 정보
	/// </summary>
	public class WeaponSlot {
		public GEARTYPE	weaponType;							// 종류
		public int		modelId;							// 모델
		public GameObject	weaponObject;					// 무기 게임 오브젝트
		public bool		isReady;							// 발사 가능 여부
		public bool		finishShootingPending;						// 발사 종료 알림 대기
		public bool		isReloading;							// 재장전 중
		public bool		isHidden;							// 총 렌더러 숨김 여부
		public int		clipAmmo;							// 활성화 탄
		public int		clipSize;							// 최대 장탄수
		public int		reserveAmmo;						// 전체 총알 수
		public float	recoil;								// 반동
		public float	baseSpread;							// 정탄 정확도
		public float	currentSpread;						// 현재 정탄 정확도
		public float	damage;								// 공격력
		public float	fireTimer;							// 발사 타이머
		public float	fireInterval;						// 발사 간격
		public float	reloadDuration;						// 무기별 추가 시간 값
		public float	hideTimer;							// 숨김 타이머
		public bool		isTargetFree;						// 반동 되돌리기 가능 여부
		public int		lastTargetId;						// 마지막 반동 값
		public int		burstCount;							// 연속 반동 카운트
		public float	accumulatedDamage;					// 누적 추가 반동
		public Renderer	m_rendererGun;						// 총 렌더러
	};

	public Transform[]	m_transBone;					// 본
	private List<WeaponSlot>	m_list = new List<WeaponSlot>();	// 가지고 있는 무기 리스트
	private int		m_idx = 0;								// 현재 쓰고 있는 무기 인덱스
	public PlayerNode.CLASSTYPE	m_idxClass;				// 플레이어 대원 종류
	bool			m_isHeated = false;					// 반동 셋팅
	bool			m_useTotalAmmo = true;					// 전체 총알 수에 제한 둘건지 여부
	float			m_heat = 0;					// 추가 탄퍼짐 수치


	void Start() {

	}
	
	// 발사 상태 초기화
	void OnSwitchLoad() {
		for(int i=0; i<m_list.Count; ++i) {
			m_list[i].isReady = true;
			m_list[i].fireTimer = 0.0f;
		}
	}

	// 모든 무기 탄창 채움
	public void RefillClips() {
		// Both branches fill every magazine to clipSize; reserves are untouched.
		for(int i=0; i<m_list.Count; ++i) {
			switch(m_list[i].weaponType) {
				case GEARTYPE.RIFLE:
				case GEARTYPE.SMG:
					m_list[i].clipAmmo = m_list[i].clipSize;
					break;
				default:
					m_list[i].clipAmmo = m_list[i].clipSize;
					break;
			}
		}
	}

	// 전체 총알 수 제한 설정
	public void SetAmmoLimited(bool useTotalAmmo) {
		m_useTotalAmmo = useTotalAmmo;
	}

	// 게임 오브젝트에서 이름으로 렌더러 찾는 함수
	Renderer FindRendererFromTransform(GameObject gOwnerObject, string findObjectName) {

		// 자식 포함 전부 찾음
		Renderer[] listRender = gOwnerObject.GetComponentsInChildren<Renderer>();

		foreach(Renderer render in listRender) {
			if( render.gameObject.name == findObjectName) {
				// 찾음
				return render;
			}
		}

		// 없음
		return null;
	}

	/// <summary>
	/// 무기 추가
	/// </summary>
	/// <param name="type">무기 종류.</param>
	/// <param name="model">무기 모델 종류.</param>
	/// <param name="ammo">총알수.</param>
	/// <param name="totalAmmo">전체 총알수.</param>
	/// <param name="recoil">반동.</param>
	/// <param name="spread">정탄.</param>
	/// <param name="damage">공격력.</param>
	/// <param name="reloadTime">무기별 추가 시간 값.</param>
	/// <param name="fireDelay">발사 간격(밀리초).</param>
	public WeaponSlot AddWeapon(GEARTYPE type, int model, int ammo, int totalAmmo, float recoil, float spread, float damage, float reloadTime, float fireDelay) {

		Debug.Log("AddWeapon = " + model);

		// 구조체 생성
		WeaponSlot gear = new WeaponSlot();
		gear.weaponType = type;									// 종류
		gear.modelId = model;									// 모델
		gear.isReady = true;									// 발사 가능 여부
		gear.finishShootingPending = true;								// 발사 종료 알림 대기
		gear.isReloading = false;									// 재장전 중
		gear.isHidden = false;									// 숨김 여부
		gear.clipAmmo = ammo;									// 활성화 탄
		gear.clipSize = ammo;									// 최대 장탄수
		// The ammo argument is one full magazine, and totalAmmo counts it too, so reserve is the
		// rest. Example: ammo 30, totalAmmo 120 gives reserve 90.
		gear.reserveAmmo = totalAmmo - ammo;					// 전체 총알 수
		// Recoil is stored at 80 percent of the catalog value.
		gear.recoil = recoil * 0.8f;							// 반동
		gear.baseSpread = spread;								// 정탄 정확도
		gear.currentSpread = spread;							// 현재 정탄 정확도
		gear.damage = damage;									// 공격력
		gear.fireTimer = 0.0f;									// 발사 타이머
		// fireDelay is in milliseconds and fireInterval in seconds. Example: 100 becomes 0.1.
		gear.fireInterval = fireDelay * 0.001f;					// 발사 간격
		gear.reloadDuration = reloadTime;						// 무기별 추가 시간 값
		gear.hideTimer = 0.0f;									// 숨김 타이머

		// 추가 반동 리셋
		gear.isTargetFree = true;
		// -2 marks "no previous target" and matches ResetCurrentBurst. FireWeapon returns
		// before comparing when the value is negative, so this can never equal a real value.
		gear.lastTargetId = -2;
		gear.burstCount = 0;
		gear.accumulatedDamage = 0.0f;

		// 문자열 구함
		string strGearPath = GetGearPath(gear.modelId);

		// 무기 오브젝트에 넣어줌
		gear.weaponObject = Instantiate(Resources.Load(strGearPath)) as GameObject;

		// 무기 본에 장착 위치 설정
		SetGearPosition(m_list.Count, gear);

		// 무기 추가
		m_list.Add(gear);

		// 무기 구조체 리턴
		return gear;
	}

	/// <summary>
	/// 보유 무기 추가
	/// </summary>
	/// <param name="idxClass">플레이어 대원 종류.</param>
	/// <param name="gear1">무기 인덱스 + 1.</param>
	/// <param name="gear2">무기 인덱스 + 1.</param>
	public void EquipLoadout(PlayerNode.CLASSTYPE idxClass, int gear1 = 0, int gear2 = 0) {

		int arrayCount = 0;
		
		// 첫번째 무기가 있으면
		if(gear1 > 0) {
		
			// 클래스에 기본 무기를 넣어줌
			ItemCatalog.CatalogItem weapon1 = ItemCatalog.inst.GetItem(gear1-1);

			// 무기 추가
			AddPlayerWeaponRegister(weapon1);
			arrayCount++;
		}

		// 두번째 무기가 있으면
		if(gear2 > 0) {
		
			// 클래스에 기본 무기를 넣어줌
			ItemCatalog.CatalogItem weapon2 = ItemCatalog.inst.GetItem(gear2-1);

			// 무기 추가
			AddPlayerWeaponRegister(weapon2);
			arrayCount++;
		}

		// 없으면
		if(arrayCount <= 0) {

			// 마이박스에 무기가 없다면 기본무기를 세팅
			ItemCatalog.CatalogItem defaultWeapon = ItemCatalog.inst.GetItem(0);

			// 무기 추가
			AddPlayerWeaponRegister(defaultWeapon);
		}
	}

	// 플레이어가 무기를 들도록하는 함수
	void AddPlayerWeaponRegister(ItemCatalog.CatalogItem weapon) {
		GEARTYPE type = GEARTYPE.RIFLE;
		switch(weapon.weaponType) {
			case (int)GEARTYPE.SMG:
				type = GEARTYPE.SMG;
				// weaponAmmo is the total ammo and weaponFireDelay the interval in milliseconds.
				// Shotguns and snipers pass 0.5 as reloadDuration.
				AddWeapon(type, weapon.weaponNum, weapon.weaponMagazine, weapon.weaponAmmo, weapon.weaponRecoil, weapon.weaponSpread, weapon.weaponDamage, 0.0f, weapon.weaponFireDelay);	
				break;
			case (int)GEARTYPE.SHOTGUN:
				type = GEARTYPE.SHOTGUN;
				AddWeapon(type, weapon.weaponNum, weapon.weaponMagazine, weapon.weaponAmmo, weapon.weaponRecoil, weapon.weaponSpread, weapon.weaponDamage, 0.5f, weapon.weaponFireDelay);
				break;
			case (int)GEARTYPE.SNIPER:
				type = GEARTYPE.SNIPER;
				float accBase = weapon.weaponSpread;

				// 리콘인 경우 정탄 보정 + 5
				if(m_idxClass == PlayerNode.CLASSTYPE.RECON) {
					accBase += 5.0f;
				}
				AddWeapon(type, weapon.weaponNum, weapon.weaponMagazine, weapon.weaponAmmo, weapon.weaponRecoil, accBase, weapon.weaponDamage, 0.5f, weapon.weaponFireDelay);	
				break;
			default:
				AddWeapon(type, weapon.weaponNum, weapon.weaponMagazine, weapon.weaponAmmo, weapon.weaponRecoil, weapon.weaponSpread, weapon.weaponDamage, 0.0f, weapon.weaponFireDelay);	
				break;
		}
	}

	// 무기의 이름을 구함
	string GetGearPath(int model) {

		// 폴더 경로
		string path = "Models/Gear/";

		switch(model) {

			// 라이플
			case (int)GEARMODEL.M4A1:
				path += "prefAR4";
				break;
			case (int)GEARMODEL.AK47:
				path += "prefKA47";
				break;
			case (int)GEARMODEL.G3:
				path += "prefGE3";
				break;
			case (int)GEARMODEL.AK74:
				path += "prefKA74U";
				break;
			case (int)GEARMODEL.G36:
				path += "prefGE36";
				break;
			case (int)GEARMODEL.AK5C:
				path += "prefKA5C";
				break;
			case (int)GEARMODEL.L85:
				path += "prefAR85";
				break;
			case (int)GEARMODEL.ASVAL:
				path += "prefKAVal";
				break;
			case (int)GEARMODEL.UMP45:
				path += "prefSMG45";
				break;
			case (int)GEARMODEL.G3G5SD:
				path += "prefAP5SD";
				break;
			case (int)GEARMODEL.UMP9:
				path += "prefAP5";
				break;

			// 샷건
			case (int)GEARMODEL.M37:
				path += "prefITHAKI37";
				break;
			case (int)GEARMODEL.M870:
				path += "prefRem870";
				break;
			case (int)GEARMODEL.M590:
				path += "prefMoss500";
				break;
			case (int)GEARMODEL.SPAS12:
				path += "prefShot12";
				break;

			// 스나이퍼
			case (int)GEARMODEL.M21:
				path += "prefM21";
				break;
			case (int)GEARMODEL.SVD:
				path += "prefSVD";
				break;
			case (int)GEARMODEL.AWM:
				path += "prefS96";
				break;

			// 없으면
			default:
				path += "prefAR4";
				break;
		}
		return path;
	}

	/// <summary>
	/// 무기 위치 설정함수.
	/// </summary>
	/// <param name="idxBone">본 인덱스.</param>
	/// <param name="idxGear">무기 인덱스.</param>
	void SetGearPosition(int idxBone, int idxGear) {

		PlayerNode playerNode = GetComponent<PlayerNode>();
		if(playerNode == null) {
			return;
		}

		// 본이 sizeoverflow 이면 리턴
		if(idxBone >= m_transBone.Length) {
			return;
		}

		// 무기 리스트가 sizeoverflow 이면 리턴
		if(idxGear >= m_list.Count) {
			return;
		}

		// 무기 구조체 구함
		WeaponSlot gear = m_list[idxGear];
		gear.weaponObject.transform.parent = m_transBone[idxBone];

		GameObject goNowSelectGear = gear.weaponObject;

		// 분위치
		if(idxBone == 1) {
			
			// 무기별로 위치를 다르게 보이도록
			switch(gear.modelId) {
				case (int)GEARMODEL.G3G5SD:
					goNowSelectGear.transform.localPosition = new Vector3(-0.114f, -0.127f, -0.214f);
					break;
				case (int)GEARMODEL.M37:
					goNowSelectGear.transform.localPosition = new Vector3(-0.252f, -0.178f, -0.183f);
					break;
				case (int)GEARMODEL.M870:
					goNowSelectGear.transform.localPosition = new Vector3(-0.251f, -0.187f, -0.186f);
					break;
				case (int)GEARMODEL.SPAS12:
					goNowSelectGear.transform.localPosition = new Vector3(-0.454f, -0.137f, -0.321f);
					break;
				case (int)GEARMODEL.M21:
					goNowSelectGear.transform.localPosition = new Vector3(-0.145f, -0.136f, -0.201f);
					break;
				default:
					goNowSelectGear.transform.localPosition = new Vector3(-0.24f, -0.127f, -0.293f);
					break;
			}

			// 무기별로 각도를 다르게 보이도록
			switch(gear.modelId) {
				case (int)GEARMODEL.M21:
					goNowSelectGear.transform.localEulerAngles = new Vector3(-68.004f, -0.165f, 173.8f);
					break;
				default:
					goNowSelectGear.transform.localEulerAngles = new Vector3(29.616f, -5.957f, 92.888f);
					break;	
			}

			// 등에 매어 있음(오른팔)
		} else { 

			// 무기별로 위치를 다르게 보이도록
			switch(gear.modelId) {
				case (int)GEARMODEL.M4A1:
					goNowSelectGear.transform.localPosition = new Vector3(-0.138f, -0.089f, 0.019f);
					break;
				case (int)GEARMODEL.AK47:
					goNowSelectGear.transform.localPosition = new Vector3(-0.089f, -0.078f, -0.008f);
					break;
				case (int)GEARMODEL.AK74:
					goNowSelectGear.transform.localPosition = new Vector3(-0.086f, -0.07f, -0.022f);
					break;
				case (int)GEARMODEL.AK5C:
					goNowSelectGear.transform.localPosition = new Vector3(-0.044f, -0.064f, -0.037f);
					break;
				case (int)GEARMODEL.L85:
					goNowSelectGear.transform.localPosition = new Vector3(-0.162f, -0.063f, -0.012f);
					break;
				case (int)GEARMODEL.G3:
					goNowSelectGear.transform.localPosition = new Vector3(-0.166f, -0.075f, 0.002f);
					break;
				case (int)GEARMODEL.UMP9:
					goNowSelectGear.transform.localPosition = new Vector3(-0.106f, -0.072f, -0.008f);
					break;
				case (int)GEARMODEL.UMP45:
					goNowSelectGear.transform.localPosition = new Vector3(-0.11f, -0.051f, -0.02f);
					break;
				case (int)GEARMODEL.G3G5SD:
					goNowSelectGear.transform.localPosition = new Vector3(-0.257f, -0.03f, -0.049f);
					break;
				case (int)GEARMODEL.M37:
					goNowSelectGear.transform.localPosition = new Vector3(-0.096f, -0.022f, -0.086f);
					break;
				case (int)GEARMODEL.M870:
					goNowSelectGear.transform.localPosition = new Vector3(-0.032f, -0.02f, -0.087f);
					break;
				case (int)GEARMODEL.M590:
					goNowSelectGear.transform.localPosition = new Vector3(-0.025f, -0.093f, -0.009f);
					break;
				case (int)GEARMODEL.SPAS12:
					goNowSelectGear.transform.localPosition = new Vector3(-0.04f, -0.071f, -0.009f);
					break;
				case (int)GEARMODEL.M21:
					goNowSelectGear.transform.localPosition = new Vector3(-0.157f, -0.022f, -0.037f);
					break;
				case (int)GEARMODEL.SVD:
					goNowSelectGear.transform.localPosition = new Vector3(-0.068f, -0.074f, -0.023f);
					break;
				case (int)GEARMODEL.AWM:
					goNowSelectGear.transform.localPosition = new Vector3(-0.067f, -0.064f, -0.036f);
					break;
				default:
					goNowSelectGear.transform.localPosition = new Vector3(-0.138f, -0.089f, 0.019f);
					break;
			}

			// 무기별로 각도를 다르게 보이도록
			switch(gear.modelId) {
				case (int)GEARMODEL.M21:
					goNowSelectGear.transform.localEulerAngles = new Vector3(-109.72f, -163.38f, 162.088f);
					break;
				default:
					goNowSelectGear.transform.localEulerAngles = new Vector3(-148.86f, -10.131f, -76.95f);
					break;
			}
		}
	}
	/// <summary>
	/// 무기 위치 설정함수.
	/// </summary>
	/// <param name="idxBone">본 인덱스.</param>
	/// <param name="gear">무기 정보.</param>
	void SetGearPosition(int idxBone, WeaponSlot gear) {

		PlayerNode playerNode = GetComponent<PlayerNode>();
		if(playerNode == null) {
			return;
		}

		// 본이 sizeoverflow 이면 리턴
		if(idxBone >= m_transBone.Length) {
			return;
		}

		GameObject goNowSelectGear = gear.weaponObject;
		gear.weaponObject.transform.parent = m_transBone[idxBone];
		
		switch(idxBone) {

			// 오른 팔
		case 0:

			// 분위치
			switch(gear.weaponType) {
			case GEARTYPE.RIFLE:
			switch(m_idxClass) {
				case PlayerNode.CLASSTYPE.RECON:
					goNowSelectGear.transform.localPosition = new Vector3(-0.391f,-0.048f,-0.009f);
					goNowSelectGear.transform.localEulerAngles = new Vector3(5f,85f,280f);
					break;
				default:
					goNowSelectGear.transform.localPosition = new Vector3(-0.302f,-0.017f,0.067f);
					goNowSelectGear.transform.localEulerAngles = new Vector3(10.093f,99.69f,-85.98f);
					break;
			}
			break;

			// 샷건
			case GEARTYPE.SHOTGUN:

				switch(m_idxClass) {
				case PlayerNode.CLASSTYPE.ENGINEER:
					goNowSelectGear.transform.localPosition = new Vector3(-0.0961f,-0.0011f,0.0408f);
					goNowSelectGear.transform.localEulerAngles = new Vector3(-7.78f,-93.662f,83.759f);
					break;
				default:
					goNowSelectGear.transform.localPosition = new Vector3(-0.212f,-0.015f,0.149f);
					goNowSelectGear.transform.localEulerAngles = new Vector3(-18.9f,283.39f,-264.75f);
					break;
				}
				break;

			// 스나이퍼
			case GEARTYPE.SNIPER:
				goNowSelectGear.transform.localPosition = new Vector3(-0.4f,-0.02f,-0.09f);
				goNowSelectGear.transform.localEulerAngles = new Vector3(345f,175f,275f);
				break;

			// SMG
			case GEARTYPE.SMG:
				goNowSelectGear.transform.localPosition = new Vector3(-0.098f,-0.009f,0.028f);
				goNowSelectGear.transform.localEulerAngles = new Vector3(-13.314f,-93.927f,91.618f);
				break;
			}
			break;

			// 왼 손
		case 1:

			// 분위치
			switch(gear.weaponType) {
			case GEARTYPE.RIFLE:
				goNowSelectGear.transform.localPosition = new Vector3(0.084f,-0.187f,-0.11f);
				goNowSelectGear.transform.localEulerAngles = new Vector3(6.843f,-91.219f,-315.48f);
				break;

				// 샷건
			case GEARTYPE.SHOTGUN:

				switch(m_idxClass) {
				case PlayerNode.CLASSTYPE.ENGINEER:
					goNowSelectGear.transform.localPosition = new Vector3(0f,-0.09f,0.012f);
					goNowSelectGear.transform.localEulerAngles = new Vector3(-2.67f,95.5f,-67f);
					break;
				default:
					goNowSelectGear.transform.localPosition = new Vector3(-0.024f,-0.2f,0.0185f);
					goNowSelectGear.transform.localEulerAngles = new Vector3(-11.1f,90.95f,-66.89f);
					break;
				}
				break;

				// 스나이퍼
			case GEARTYPE.SNIPER:
				goNowSelectGear.transform.localPosition = new Vector3(0f,-0.18f,-0.15f);
				goNowSelectGear.transform.localEulerAngles = new Vector3(320f,180f,90f);
				break;

				// SMG
			case GEARTYPE.SMG:
				goNowSelectGear.transform.localPosition = new Vector3(-0.013f,-0.064f,-0.003f);
				goNowSelectGear.transform.localEulerAngles = new Vector3(-1.243f,-268.935f,293.913f);
				break;
			}
			break;
		}
	}

	/// <summary>
	/// 무기 설정 By 인덱스
	/// </summary>
	/// <param name="idx">Index.</param>
	public void SetGearByIndex(int idx) {

		// Readying every weapon on each switch means a weapon can fire again at once after a swap.
		OnSwitchLoad();

		if(idx >= m_list.Count) {
			return;
		}

		Debug.Log("SetGearByIndex = " + idx);

		// With two weapons, the current one goes to bone 0 and the other to bone 1. With only one
		// weapon, the call for index 1 finds no weapon and does nothing.
		switch(idx) {
			case 0:
				SetGearPosition(0, 0);
				SetGearPosition(1, 1);
				break;
			case 1:
				SetGearPosition(1, 0);
				SetGearPosition(0, 1);
				break;
		}

		m_idx = idx;
	}

	public void SetCurrentVisible(bool isSetVisible) {

		if(m_idx >= m_list.Count) {
			return;
		}

		RefreshGearVisible(m_list[m_idx], isSetVisible);
	}

	void RefreshGearVisible(WeaponSlot gear, bool isSetVisible) {
	}

	public void SwapGear() {

		// Toggles between 0 and 1; any other index switches to 1.
		switch(m_idx) {
			case 1:
				SetGearByIndex(0);
				break;
			case 0:
			default:
				SetGearByIndex(1);
				break;
		}
	}

	/// <summary>
	/// 현재 장착한 총을 발사할 수 있는지 여부
	/// </summary>
	/// <returns>true : 발사 가능 , false : 탄이 없거나 발사 대기 중</returns>
	public bool CanFire(bool useTotalAmmo = true) {
		if(m_idx >= m_list.Count) {
			return false;
		}
		if(m_useTotalAmmo && m_list[m_idx].clipAmmo <= 0) {
			// 탄창에 총알이 없음
			return false;
		}
		return m_list[m_idx].isReady;
	}

	/// <summary>
	/// 현재 장착한 총에 발사할 탄이 있는지 여부
	/// </summary>
	/// <returns>true : 총알이 있음 , false : 총알이 없음</returns>
	public bool HasAmmo() {
		if(m_idx >= m_list.Count) {
			return false;
		}
		if(m_useTotalAmmo && m_list[m_idx].clipAmmo <= 0 && m_list[m_idx].reserveAmmo <= 0) {
			// 탄창에 총알이 없음
			return false;
		}
		return true;
	}

	/// <summary>
	/// 현재 무기 인덱스
	/// </summary>
	/// <returns>무기 인덱스</returns>
	public int GetCurrentIndex() {
		return m_idx;
	}

	/// <summary>
	/// 현재 장착한 총의 종류
	/// </summary>
	/// <returns>무기 종류</returns>
	public GEARTYPE GetCurrentType() {
		if(m_idx >= m_list.Count) {
			return GEARTYPE.RIFLE;
		}
		return m_list[m_idx].weaponType;
	}

	/// <summary>
	/// 현재 장착한 총의 모델
	/// </summary>
	/// <returns>모델 번호</returns>
	public int GetCurrentModel() {
		if(m_idx >= m_list.Count) {
			return 0;
		}
		return m_list[m_idx].modelId;
	}

	/// <summary>
	/// 현재 장착한 총의 반동
	/// </summary>
	/// <returns>총의 반동</returns>
	public float GetCurrentRecoil() {
		if(m_idx >= m_list.Count) {
			return 0.0f;
		}
		return m_list[m_idx].recoil;
	}

	/// <summary>
	/// 현재 정탄 정확도에서 100 사이의 임의 값
	/// </summary>
	/// <returns>정탄 값</returns>
	public float GetRandomSpread() {
		if(m_idx >= m_list.Count) {
			return 0.0f;
		}
		// Returns a value between currentSpread and 100. A currentSpread above 100 gives reversed
		// bounds.
		return Random.Range(m_list[m_idx].currentSpread, 100.0f);
	}

	/// <summary>
	/// 현재 장착한 총의 공격력
	/// </summary>
	/// <returns>총의 공격력</returns>
	public float GetDamage() {
		if(m_idx >= m_list.Count) {
			return 0.0f;
		}
		return m_list[m_idx].damage;
	}

	/// <summary>
	/// 현재 무기 구하는 함수
	/// </summary>
	/// <returns>현재 무기</returns>
	public WeaponSlot GetCurrentSlot() {
		if(m_idx >= m_list.Count) {
			return null;
		}
		return m_list[m_idx];
	}

	/// <summary>
	/// 해당 무기 탄퍼짐 상승
	/// </summary>
	/// <param name="heatPerSecond">초당 탄퍼짐 상승량.</param>
	public void HeatUp(float heatPerSecond = 120.0f) {
		m_isHeated = true;
		// 탄퍼짐 상승
		m_heat += Time.deltaTime * heatPerSecond;

		// 30까지 상승
		if(m_heat >= 30.0f) {
			m_heat = 30.0f;
		}
	}

	/// <summary>
	/// 발사 처리 함수
	/// </summary>
	/// <param name="targetViewId">View id of the soldier hit, or -1 for none.</param>
	public void FireWeapon(int targetViewId, float power, bool isHeadShot = false, bool isShotgunHit = false) {

		if(m_idx >= m_list.Count) {
			return;
		}

		// 탄 감소
		m_list[m_idx].clipAmmo--;
		if(m_list[m_idx].clipAmmo <= 0) {
			m_list[m_idx].clipAmmo = 0;
		}

		// 발사 대기 상태로 전환
		m_list[m_idx].isReady = false;
		m_list[m_idx].fireTimer = 0.0f;

		PlayerNode playerNode = GetComponent<PlayerNode>();
		if(playerNode == null) {
			return;
		}


		// 남은 탄이 0이면 재장전
		if(m_list[m_idx].clipAmmo <= 0 && playerNode != null) {
			TriggerReload();
		}

		// a shotgun hit was already sent by TryShotgunAttack
		if(isShotgunHit) {
			return;
		}

		if(m_list[m_idx].weaponType != GEARTYPE.RIFLE) {
			playerNode.BroadcastShoot(targetViewId, power, isHeadShot);
			return;
		}

		// 되돌리기 불가
		m_list[m_idx].isTargetFree = false;

		// 에러
		if(targetViewId < 0) {
			return;
		}

		// 다른 발사의 경우 반동 플레이
		if(m_list[m_idx].lastTargetId != targetViewId) {
			playerNode.BroadcastShoot(targetViewId, power, isHeadShot);
			m_list[m_idx].lastTargetId = targetViewId;
			return;
		}

		// 무기 반동 1은 패스
		m_list[m_idx].burstCount++;
		if(m_list[m_idx].burstCount == 2) {
			m_list[m_idx].accumulatedDamage += power;
		}

		// 무기 반동 2 이상인 경우 추가 반동 처리
		if(m_list[m_idx].burstCount > 2) {
			m_list[m_idx].accumulatedDamage += power;
			playerNode.BroadcastShoot(targetViewId, m_list[m_idx].accumulatedDamage, isHeadShot);
			m_list[m_idx].accumulatedDamage = 0.0f;
			m_list[m_idx].burstCount = 0;
			m_list[m_idx].isTargetFree = true;
		}

		// 반동 값 저장
		m_list[m_idx].lastTargetId = targetViewId;
	}

	//---------------------------------------
	// 반동 리셋
	//---------------------------------------
	public void ResetCurrentBurst() {
		if(m_idx >= m_list.Count) {
			return;
		}
		m_list[m_idx].lastTargetId = -2;
		m_list[m_idx].accumulatedDamage = 0.0f;
		m_list[m_idx].burstCount = 0;
		m_list[m_idx].isTargetFree = true;
	}

	//---------------------------------------
	// 되돌릴수 있는 지 여부
	//---------------------------------------
	public bool IsTargetFree() {
		if(m_idx >= m_list.Count) {
			return false;
		}
		if(m_list[m_idx].isTargetFree == false) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 데이터베이스에서 무기 탄 정보 갱신
	/// </summary>
	public void RefreshStatsFromDatabase() {
		for(int i=0; i<m_list.Count; ++i) {
			int model = m_list[i].modelId;
			// modelId is used directly as the catalog index here, while EquipLoadout subtracts one
			// from its arguments. The magazine is not refilled, so clipAmmo can end up above a
			// smaller clipSize.
			ItemCatalog.CatalogItem weapon = ItemCatalog.inst.GetItem(model);
			if(weapon == null) {
				continue;
			}
			m_list[i].clipSize = weapon.weaponMagazine;
			m_list[i].reserveAmmo = weapon.weaponAmmo - weapon.weaponMagazine;
		}
	}

	/// <summary>
	/// 무기를 장전하는 함수
	/// </summary>
	public void ReloadCurrent() {

		if(m_idx >= m_list.Count) {
			return;
		}

		// 탄이 남아 있으면
		if(m_list[m_idx].clipAmmo > 0) {

			// 충전해야할 탄
			int charge = m_list[m_idx].clipSize - m_list[m_idx].clipAmmo;

			// 남은 총탄이 충전해야할 탄에 더 많은 경우
			if(m_list[m_idx].reserveAmmo >= charge) {
				m_list[m_idx].clipAmmo = m_list[m_idx].clipSize;
				m_list[m_idx].reserveAmmo -= charge;
			}
			// 적은 경우
			else {
				m_list[m_idx].clipAmmo += m_list[m_idx].reserveAmmo;
				m_list[m_idx].reserveAmmo = 0;
			}
		}
		// 0이 남았음
		else if(m_list[m_idx].reserveAmmo >= m_list[m_idx].clipSize) {
			m_list[m_idx].clipAmmo = m_list[m_idx].clipSize;
			m_list[m_idx].reserveAmmo -= m_list[m_idx].clipSize;
		} else {
			m_list[m_idx].clipAmmo = m_list[m_idx].reserveAmmo;
			m_list[m_idx].reserveAmmo = 0;
		}
	}

	/// <summary>
	/// 무기의 재장전 중 체크
	/// </summary>
	public void SetReloading(bool set) {

		if(m_idx >= m_list.Count) {
			return;
		}

		m_list[m_idx].isReloading = set;

		// 장전 끝났음
		if(!set) {
			ReloadCurrent();
			ResetCurrentBurst();
		}
	}

	// 탄이 남아 있고 재장전 중인지 여부
	public bool IsReloading() {
		// Has no index check, so it needs at least one weapon and m_idx within the list.
		if(m_list[m_idx].clipAmmo > 0) {
			return m_list[m_idx].isReloading;
		}
		return false;
	}

	/// <summary>
	/// 재장전 시작
	/// </summary>
	public void TriggerReload() {

		if(m_idx >= m_list.Count) {
			return;
		}

		// Nothing happens without a PlayerNode on this object, and a full magazine never starts a
		// reload.
		PlayerNode playerNode = GetComponent<PlayerNode>();
		if(playerNode != null) {

			// 탄창이 가득 차 있으면 리턴
			if(m_list[m_idx].clipAmmo >= m_list[m_idx].clipSize) {
				return;
			}

			m_list[m_idx].isReloading = true;
			playerNode.StartReload();

			// 총 렌더러 숨김
			if(m_list[m_idx].m_rendererGun != null) {
				m_list[m_idx].isHidden = true;
				SetRendererEnabled(false);
			}
		}
	}

	public void SetRendererEnabled(bool isVisible) {

		if(m_idx >= m_list.Count) {
			return;
		}

		if(m_list[m_idx].m_rendererGun != null) {
			m_list[m_idx].m_rendererGun.enabled = isVisible;
		}
	}

	void Update() {

		if(m_idx >= m_list.Count) {
			return;
		}

		// 발사 대기 처리
		if(!m_list[m_idx].isReady) {
			// 타이머 상승
			m_list[m_idx].fireTimer += Time.deltaTime;

			// 타이머가 기준 이상인 경우
			if(m_list[m_idx].finishShootingPending && m_list[m_idx].fireTimer >= m_list[m_idx].fireInterval) {
				m_list[m_idx].finishShootingPending = false;

				// 플레이어에 발사 종료 알림
				PlayerNode player = GetComponent<PlayerNode>();
				if(player != null) {
					player.FinishShooting();
				}
			}

			// Same threshold as the notice above, so on the frame the interval ends the notice is
			// sent first and then the weapon becomes ready. fireTimer restarts at zero rather than
			// carrying the overshoot, so long frames stretch the effective interval.
			if(m_list[m_idx].fireTimer >= m_list[m_idx].fireInterval) {	
				m_list[m_idx].isReady = true;
				m_list[m_idx].finishShootingPending = true;
				m_list[m_idx].fireTimer = 0.0f;			
			}
		}

		// Hides the gun renderer for one second after a reload starts, then shows it again. Only
		// the current weapon's timer advances, so a hidden weapon switched away stays hidden until
		// it is current again.
		if(m_list[m_idx].isHidden) {
			m_list[m_idx].hideTimer += Time.deltaTime;
			if(m_list[m_idx].hideTimer >= 1f) {
				m_list[m_idx].isHidden = false;
				m_list[m_idx].hideTimer = 0f;
				SetRendererEnabled(true);
			}
		}
		// Spread recovery runs only while HeatUp has raised heat. At 100 per second a full heat of
		// 30 drains in 0.3 seconds.
		if(m_isHeated) {
			m_heat -= Time.deltaTime * 100f;	// 1초에 100 감소
			if(m_heat <= 0f) {
				m_heat = 0f;
				m_isHeated = false;
			}
			// Heat lowers currentSpread below baseSpread. Example: baseSpread 80 with heat 30
			// gives 50, which widens the range GetRandomSpread draws from (50..100 instead of
			// 80..100).
			m_list[m_idx].currentSpread = m_list[m_idx].baseSpread - m_heat;
		}
	}

	void OnGUI() {
		
	}
}
