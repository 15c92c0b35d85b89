/*
 * Shows a lobby character's two equipped weapons by parenting weapon models to an equip node's
 * attach points. Start instantiates one hidden preset model per catalog item. ResetSlots then
 * fills a two-entry slot list from the player inventory, and ApplySlots shows and poses the chosen
 * models. Slot values are weapon type indexes, and 100 marks an empty slot. When both slots hold
 * the same type, the preset serves slot 0 and a separately instantiated copy, kept in m_goWeapon,
 * serves slot 1. Nothing is attached while m_EquipNode is null.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponNode : MonoBehaviour {

	public EquipNode m_EquipNode;
	/// <summary>
	/// Extra copy made only when slot 1 repeats slot 0's type; it is destroyed at the start of each
	/// ApplySlots.
	/// </summary>
	GameObject m_goWeapon = null;

	/// <summary>
	/// Preset models indexed by weapon type and built once in Start. The same object is re-parented
	/// when it is attached, not recreated.
	/// </summary>
	List<GameObject> m_goWeapons = new List<GameObject>();
	
	/// <summary>
	/// Weapon type for equip slots 0 and 1; 100 means empty.
	/// </summary>
	List<int> m_Slots2 = new List<int>();

	// Use this for initialization
	void Start ()
	{
		// Presets must exist before ResetSlots, because ApplySlots skips any slot value that is
		// not below m_goWeapons.Count.
		MakePresetWeapon();
		ResetSlots();
	}

	public void	ResetSlots()
	{
		m_Slots2.Clear();

		for ( int i = 0 ; i < 2 ; i ++ )
		{
			m_Slots2.Add( 100 );
		}

		AllWeaponsDisable();
		DeleteWeapon ();

		SyncSlotsFromInventory();
	}

	public void SyncSlotsFromInventory()
	{
		Debug.Log("ResetSlot !! " + AppConfig.inst.LobbyCharSlot());
			// Inventory indexes are 1-based, and 0 or less means nothing is equipped, so idx 3
			// stores weapon type 2.
			PlayerInventory.WeaponSlot a =
			PlayerInventory.inst.GetWeaponSlot(
				AppConfig.inst.LobbyCharSlot(), 0 );

		int nCount = 0;
		if ( a != null && a.idx > 0 )
		{
			Debug.Log("slot1.index = " + a.idx);
			SetSlotIndex( 0, a.idx - 1 );
			++nCount;
		}

		PlayerInventory.WeaponSlot b =
			PlayerInventory.inst.GetWeaponSlot(
				AppConfig.inst.LobbyCharSlot(), 1 );
		// A null second slot leaves slot 1 unchanged (100 right after ResetSlots). A present but
		// empty second slot sets it to 100.
		if ( b != null )
		{
			if ( b.idx > 0 )
			{
				Debug.Log("slot2.index = " + b.idx);
				SetSlotIndex( 1, b.idx - 1 );
				++nCount;
			}
			else
			{
				SetSlotIndex( 1, 100 );
			}
		}
		
		// With neither slot filled from the inventory, slot 0 is set to weapon type 0. If only
		// slot 1 was filled, slot 0 keeps its previous value.
		if ( nCount == 0 )
		{
			SetSlotIndex( 0, 0 );
		}

		ApplySlots();
	}


	void AllWeaponsDisable()
	{
		for (int i = 0; i < m_goWeapons.Count; ++i )
		{
			UpdateWeaponVisible( i, false );
		}
	}

	/// <summary>
	/// Destroys only the slot-1 duplicate; preset models are only hidden here, never destroyed.
	/// </summary>
	void DeleteWeapon()
	{
		if ( m_goWeapon != null )
		{
			Debug.Log( m_goWeapon.name );
			GameObject.Destroy(m_goWeapon);
		}
	}

	string GetWeaponStr( int nType )
	{
		// Resource path for a weapon type. Unlisted types, including any above 17, load the same
		// prefab as case 0.
		string str = "Models/Gear/";

		switch ( nType )
		{
		case 0: str += "prefAR4"; break;	// AR4
		case 1: str += "prefKA47"; break;	// KA-47
		case 6: str += "prefGE3"; break;	// GE3
		case 3: str += "prefKA74U"; break;	// KA-74U
		case 2: str += "prefGE36"; break;	// GE36
		case 4: str += "prefKA5C"; break;	// KA-5C
		case 5: str += "prefAR85"; break;	// AR-85
		case 10: str += "prefKAVal"; break;	// KA-Val
		case 8: str += "prefSMG45"; break;	// SMG-45
		case 9: str += "prefAP5SD"; break;	// AP-5(SD)
		case 7: str += "prefAP5"; break;	// AP-5
		case 11: str += "prefITHAKI37"; break;  // ITHAKI 37
		case 12: str += "prefRem870"; break;	// REM 870
		case 13: str += "prefMoss500"; break;	// MOSS 500
		case 14: str += "prefShot12"; break;	// SHOT 12
		case 15: str += "prefM21"; break;	// SNIPER_1(M21)
		case 16: str += "prefSVD"; break;	// SNIPER_2(SVD)
		case 17: str += "prefS96"; break;	// SNIPER_3(S96)
		default: str += "prefAR4"; break;
		}

		return str;
	}

	void MakePresetWeapon()
	{
		// One model per catalog item, with the type taken from the loop index, so a catalog of
		// more than 18 items repeats the default prefab.
		int length = ItemCatalog.inst.GetItemCount();

		for ( int i = 0 ; i < length ; i ++ )
		{
			string str = GetWeaponStr( i );
			GameObject goWeapon = Instantiate( Resources.Load(str) ) as GameObject;
			m_goWeapons.Add( goWeapon );

			goWeapon.transform.parent = gameObject.transform;
		}
	}

	public void SetEquipNode( GameObject goEquipNode )
	{
		if ( goEquipNode == null )
		{
			return;
		}

		m_EquipNode = goEquipNode.GetComponent<EquipNode>();
	}

	/// <summary>
	/// nType here is a weapon type index, not an equip slot.
	/// </summary>
	void UpdateWeaponVisible( int nType, bool bVisible )
	{
		if ( nType >= m_goWeapons.Count )
		{
			return;
		}

		Renderer[] renders = m_goWeapons[nType].GetComponentsInChildren<Renderer>();

		foreach (Renderer ren in renders)
		{
			ren.enabled = bVisible;
			// Every renderer is also moved onto the UI layer, whether it is being shown or hidden.
			ren.gameObject.layer = LayerMask.NameToLayer("UI");
		}
	}

	public void SetSlotIndex( int nSlot, int value )
	{
		// Only slots 0 and 1 exist after ResetSlots, so higher slot numbers are ignored; the value
		// itself is checked later by ApplySlots.
		if ( nSlot >= m_Slots2.Count )
		{
			return;
		}

		m_Slots2[nSlot] = value;
	}

	public void ApplySlots()
	{
		// Clearing first makes each call rebuild the display from m_Slots2 alone; without it,
		// weapons shown by earlier calls would stay visible.
		AllWeaponsDisable();
		DeleteWeapon();

		for ( int i = 0 ; i < m_Slots2.Count ; i ++ )
		{
			if ( m_Slots2[i] == 100 )
			{
				continue;
			}

			// Types without a preset model are skipped instead of indexing past the list.
			if ( m_Slots2[i] >= m_goWeapons.Count )
			{
				continue;
			}

			
			int slotValue = m_Slots2[i];

			if ( i == 0 )
			{
				AttachModel( i, slotValue );
			}
			else if ( i == 1)
			{
				if ( m_Slots2[0] == m_Slots2[i] ) //  서브가 뭐냐 주슬롯하고 같은무기냐
				{
					// As in AttachModel, nothing is shown without an equip node.
					if ( m_EquipNode == null )
					{
						continue;
					}

					// The preset is already attached to slot 0, so slot 1 gets its own instance.
					// For example, both slots at type 7 puts the preset in slot 0 and a new type 7
					// copy in slot 1.
					MakeWeapon( slotValue );
					transformWeapon( m_goWeapon, i, slotValue );
				}
				else
				{
					DeleteWeapon();
					AttachModel( i, slotValue );
				}
			}
		}
	}

	/// <summary>
	/// Shows the preset for nType and parents it to attach point nWeaponSlot. It returns without
	/// doing anything when there is no equip node or the type is unknown.
	/// </summary>
	public void AttachModel( int nWeaponSlot, int nType )
	{
		if ( m_EquipNode == null )
		{
			return;
		}

		if ( nType >= m_goWeapons.Count )
		{
			return;
		}

		UpdateWeaponVisible( nType, true );

		transformWeapon( m_goWeapons[nType], nWeaponSlot, nType );
	}

	/// <summary>
	/// Destroys any earlier duplicate before overwriting the field, so at most one extra instance
	/// exists at a time.
	/// </summary>
	void MakeWeapon( int nType )
	{
		DeleteWeapon();

		string str = GetWeaponStr( nType );
		m_goWeapon = Instantiate( Resources.Load(str) ) as GameObject;
		Debug.Log( "MakeWeapon = " + m_goWeapon.name );
	}

	void transformWeapon( GameObject goWeapon, int nEquipSlot, int nType )
	{
		// Callers check m_EquipNode before calling; this method uses it without a null check.
		Transform tf = m_EquipNode.getTargetTransform( nEquipSlot );
		goWeapon.transform.parent = tf;

        // Slot 1 poses use one shared rotation for every type except 15, with positions set per
        // type and a default for the rest.
        if (nEquipSlot == 1)
        {

            switch (nType)
            {
            case 9:	// AP5(SD)
                goWeapon.transform.localPosition = new Vector3(-0.002f, -0.097f, -0.188f);
                goWeapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                break;
            case 11:	// ITHAKI
                goWeapon.transform.localPosition = new Vector3(-0.189f, -0.112f, -0.222f);
                goWeapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                break;
            case 12:	// REM870
                goWeapon.transform.localPosition = new Vector3(-0.236f, -0.100f, -0.214f);
                goWeapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                break;
            case 13:	// MOSS500
            case 14:	// SHOT12
                goWeapon.transform.localPosition = new Vector3(-0.410f, -0.093f, -0.313f);
                goWeapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                break;
            case 15:	// SNIPER_1
                goWeapon.transform.localPosition = new Vector3(-0.173f, -0.12f, -0.266f);
                goWeapon.transform.localEulerAngles = new Vector3(-79.613f, -5.080f, 178.345f);
                break;
            default:
                goWeapon.transform.localPosition = new Vector3(-00.223f, -00.084f, -00.308f);
                goWeapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                break;
            }
        }
        else
        {
            // Slot 0 sets only the position per type here. The rotation is applied after the
            // switch, again with type 15 as the only exception.
            switch (nType)
            {
            case 0: goWeapon.transform.localPosition = new Vector3(-0.113f, -0.017f, 0.028f); break;   // AR4
            case 1: goWeapon.transform.localPosition = new Vector3(-0.123f, -0.013f, 0.009f); break;   // KA-47
            case 2: goWeapon.transform.localPosition = new Vector3(-0.074f, -0.020f, -0.004f); break;   // GE36
            case 3: goWeapon.transform.localPosition = new Vector3(-0.073f, -0.042f, 00.027f); break;   // KA74U
            case 4: goWeapon.transform.localPosition = new Vector3(-0.077f, -0.029f, -0.010f); break;   // KA-5C
            case 5: goWeapon.transform.localPosition = new Vector3(-0.243f, 0.015f, 0.008f); break;   // AR-85
            case 6: goWeapon.transform.localPosition = new Vector3(-0.080f, -0.023f, 0.007f); break;   // GE3
            case 7: goWeapon.transform.localPosition = new Vector3(-0.110f, -0.024f, 0.011f); break;   // AP5
            case 8: goWeapon.transform.localPosition = new Vector3(-0.111f, -0.028f, -0.007f); break;   // SMG-45
            case 9: goWeapon.transform.localPosition = new Vector3(-0.180f, 0.009f, -0.096f); break;   // AP5(SD)
            case 10: goWeapon.transform.localPosition = new Vector3(-0.086f, -0.042f, 00.037f); break;   // KA-Val
            case 11: goWeapon.transform.localPosition = new Vector3(-0.003f, -0.048f, -0.040f); break;   // ITHAKI
            case 12: goWeapon.transform.localPosition = new Vector3(-0.037f, -0.060f, -0.047f); break;   // REM870
            case 13: goWeapon.transform.localPosition = new Vector3(-0.085f, -0.024f, 0.011f); break;   // MOSS500
            case 14: goWeapon.transform.localPosition = new Vector3(-0.057f, -0.037f, 0.033f); break;   // SHOT12
            case 15: goWeapon.transform.localPosition = new Vector3(-0.149f, 0.010f, -0.042f); break;   // M21
            case 16: goWeapon.transform.localPosition = new Vector3(-0.009f, -0.045f, -0.001f); break;   // SVD
            case 17: goWeapon.transform.localPosition = new Vector3(-0.006f, -0.044f, -0.015f); break;   // S96
            default: goWeapon.transform.localPosition = new Vector3(000.005f, -0.001f, -0.001f); break;
            }

            if (nType == 15)
            {
                goWeapon.transform.localEulerAngles = new Vector3(-109.400f, -67.998f, 67.983f);
            }
            else
                goWeapon.transform.localEulerAngles = new Vector3(174.659f, -4.854f, -73.045f);
        }
	}

}
