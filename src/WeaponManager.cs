/*
 * Keeps one preloaded model of every catalog weapon in the scene and mounts up to two of them on a
 * character's equip points. Start builds the weapons list, indexed by catalog id, and then fills
 * the two entries of equips, where the value 100 marks an empty slot. UpdateSlotsFromInventory
 * copies the lobby character's inventory slots into equips and calls RefreshWeapons.
 * RefreshWeapons hides every model, destroys the extra copy in weaponObj and parents the chosen
 * models to transforms taken from the EquipNode that SetEquipNode stored. Nothing is mounted while
 * that EquipNode is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponManager : MonoBehaviour {
    /// <summary>
    /// Cached instance for inst, filled on first access by a scene search.
    /// </summary>
    static private WeaponManager _inst = null;

	/// <summary>
	/// One instantiated model per catalog id, built once in loadWeaponModel; a gun index is a
	/// position in this list.
	/// </summary>
	private List<GameObject> weapons = new List<GameObject>();
	/// <summary>
	/// Gun index per slot, with position 0 for the first slot and position 1 for the second; 100
	/// means the slot is empty.
	/// </summary>
	private List<int> equips = new List<int>();

    private EquipNode equipNode;
    /// <summary>
    /// Separate copy made only when both slots hold the same gun, because one GameObject can have
    /// only one parent; it is destroyed on every refresh.
    /// </summary>
    private GameObject weaponObj;

    /// <summary>
    /// Returns the cached instance, searching the scene when none is cached; if no WeaponManager
    /// exists it logs and returns null, so every access repeats the search.
    /// </summary>
    public static WeaponManager inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType(typeof(WeaponManager)) as WeaponManager;

                if (_inst == null)
                    Debug.Log("Could not locate a WeaponManager object. You have to have exactly one WeaponManager in the scene.");
            }

            return _inst;
        }
    }

	// Use this for initialization
	void Start () {
		// Models must exist before ResetSlots, because the refresh steps read weapons.Count and
		// index into the list.
		loadWeaponModel ();
		ResetSlots ();
	}

	public void ResetSlots()
	{
		// Clearing and then adding two entries fixes equips at two slots; SetSlotValue ignores any
		// higher slot index.
		equips.Clear ();

		for (int i = 0; i < 2; ++ i)
			equips.Add (100);

        refreshGraphic();

        refreshWeaponModel();

        // apply equip;
        UpdateSlotsFromInventory();
    }

    public void UpdateSlotsFromInventory()
    {
        // A weapon slot's idx is stored as gun index + 1, so 0 means nothing is equipped. For example,
        // idx 3 puts gun 2 in the slot.
        PlayerInventory.WeaponSlot firstSlot = PlayerInventory.inst.GetWeaponSlot(
            AppConfig.inst.LobbyCharSlot(), 
            0);

        // Counts the slots that got a gun from inventory, so the fallback below runs only when
        // neither did.
        int cnt = 0;

        // When the first inventory slot is null or empty, slot 0 keeps whatever value it already
        // had.
        if (firstSlot != null && firstSlot.idx > 0)
        {
            SetSlotValue(0, firstSlot.idx - 1);
            cnt++;
        }

        PlayerInventory.WeaponSlot secondSlot = PlayerInventory.inst.GetWeaponSlot(
            AppConfig.inst.LobbyCharSlot(),
            1);

        // A null second slot leaves slot 1 unchanged, while an empty one clears it to 100.
        if (secondSlot != null)
        {
            if (secondSlot.idx > 0)
            {
                SetSlotValue(1, secondSlot.idx - 1);
                cnt++;
            }
            else
            {
                SetSlotValue(1, 100);
            }
        }
                
        // 둘다 없을때..
        if (cnt == 0)
        {
            // Puts gun 0 in the first slot, so with an empty inventory the first catalog weapon is
            // shown.
            SetSlotValue(0, 0);
            SetSlotValue(1, 100);
        }

        RefreshWeapons();
    }

    void refreshGraphic()
    {
        // Only Renderer components are switched off, so each model stays active and keeps its
        // current parent.
        for (int i = 0; i < weapons.Count; i++)
        {
            setWeaponAppearance(i, false);
        }
    }

    void refreshWeaponModel()
    {
        // Removes the copy built by makeWeapon; the shared models in weapons are never destroyed
        // here.
        if (weaponObj != null)
        {
            Debug.Log(weaponObj.name);
            Destroy(weaponObj);
        }
    }

	string getModelPathById(int weaponId)
	{
		// Path for Resources.Load, relative to a Resources folder; for example, id 2 gives
		// Models/Gear/prefGE36. The cases are not in numeric order, and any id without a case,
		// such as 18 or -1, gets the prefAR4 path.
		string path = "Models/Gear/";

		switch(weaponId){

		case 0:
			path += "prefAR4";
			break;

		case 1:
			path += "prefKA47";
			break;

		case 6:
			path += "prefGE3";
			break;

		case 3:
			path += "prefKA74U";
			break;

		case 2:
			path += "prefGE36";
			break;

		case 4:
			path += "prefKA5C";
			break;

		case 5:
			path += "prefAR85";
			break;

		case 10:
			path += "prefKAVal";
			break;

		case 8:
			path += "prefSMG45";
			break;

		case 9:
			path += "prefAP5SD";
			break;

		case 7:
			path += "prefAP5";
			break;

		case 11:
			path += "prefITHAKI37";
			break;

		case 12:
			path += "prefRem870";
			break;

		case 13:
			path += "prefMoss500";
			break;

		case 14:
			path += "prefShot12";
			break;

		case 15:
			path += "prefM21";
			break;

		case 16:
			path += "prefSVD";
			break;

		case 17:
			path += "prefS96";
			break;

		default:
			path += "prefAR4";
			break;
		}

		return path;
	}

	void loadWeaponModel()
	{
		// Load Weapon Models
		for (int i = 0; i < ItemCatalog.inst.GetItemCount (); ++ i) 
		{
			// Make Model Path
			string path = getModelPathById (i);

			// Model Data Creation & Insert
			GameObject modelObj = Instantiate ( Resources.Load (path) ) as GameObject;

			// Catalog id i becomes entry i, so list positions and model ids match; with a catalog
			// count above 18, the extra entries are further prefAR4 copies.
			weapons.Add(modelObj);
		}
	}

	/// <summary>
	/// Stores the mount source, and a null character leaves the previous node in place; models are
	/// attached only by a later RefreshWeapons or AttachWeapon call.
	/// </summary>
	public void SetEquipNode(GameObject character)
	{
		if (character == null)
			return;

		equipNode = character.GetComponent<EquipNode> ();
	}
    
    void setWeaponAppearance(int gunIndex, bool enable)
    {
        // Indices at or past the end of the list are ignored.
        if (gunIndex >= weapons.Count)
            return;

        Renderer[] pRenderers = weapons[gunIndex].GetComponentsInChildren<Renderer>();

        foreach (Renderer r in pRenderers)
        {
            r.enabled = enable;
        }
    }

	public void SetSlotValue(int slotIndex, int gunIndex)
	{
		// Indices past the two slots are ignored, and gunIndex is stored unchecked; values of 100
		// or past the list are skipped later in RefreshWeapons.
		if (slotIndex >= equips.Count)
			return;

		equips[slotIndex] = gunIndex;
	}

	public void RefreshWeapons()
	{
        // Starts from a clean state, with all models hidden and any copy destroyed, so a gun that
        // has left both slots disappears.
        refreshGraphic();
        refreshWeaponModel();

        for (int i = 0; i < equips.Count; ++i)
        {
            if (equips[i] == 100)
                continue;

            if (equips[i] >= weapons.Count)
                continue;

			int gunIndex = equips [i];

            if (i == 0)
            {
                // Slot 0 always uses the shared model from the weapons list.
                AttachWeapon(i, gunIndex);
            }
            else if (i == 1)
            {
                // slot 2

                if(equips[0] == equips[i])
                {
                    // As in AttachWeapon, nothing is mounted until SetEquipNode has supplied a
                    // mount source.
                    if (equipNode == null)
                        continue;

                    // The shared model is already parented to node 0, so node 1 gets a fresh
                    // instance; for example, equips {3, 3} mounts weapons[3] on node 0 and a new
                    // prefKA74U copy on node 1.
                    makeWeapon(gunIndex);
                    setPlayerWeaponByProp(weaponObj, 1, gunIndex);
                }
                else
                {
                    // For two different guns, any copy is discarded and the shared model for this
                    // gun is moved to node 1.
                    refreshWeaponModel();
                    AttachWeapon(i, gunIndex);
                }
            }
        }
	}

    /// <summary>
    /// Shows the shared model for gunIndex and parents it to node slotIndex, doing nothing without
    /// an EquipNode or for an index past the list; because the same object is moved, attaching one
    /// gun to two slots leaves it only at the last one.
    /// </summary>
    public void AttachWeapon(int slotIndex, int gunIndex)
    {
        if (equipNode == null)
			return;

		if (gunIndex >= weapons.Count)
        	return;

        setWeaponAppearance(gunIndex, true);
        setPlayerWeaponByProp(weapons[gunIndex], slotIndex, gunIndex);
    }

    void makeWeapon(int gunIndex)
    {
        // Replaces any earlier copy with a new instance of the gun's prefab; its renderers keep
        // the prefab's state, since setWeaponAppearance only touches the shared list.
        refreshWeaponModel();

		string path = getModelPathById (gunIndex);

		weaponObj = Instantiate (Resources.Load (path)) as GameObject;

        Debug.Log("MakeWeapon = " + weaponObj.name);
    }

    /// <summary>
    /// Parents weapon to the transform EquipNode returns for nodeIndex, then sets a fixed local
    /// position and rotation chosen by node and gun index; equipNode is dereferenced here, so
    /// callers check it first.
    /// </summary>
    void setPlayerWeaponByProp(GameObject weapon, int nodeIndex, int index)
    {
		Transform targetTransform = equipNode.getTargetTransform (nodeIndex);

        weapon.transform.parent = targetTransform;

        switch (nodeIndex)
        {
            // On node 1, guns 9, 11, 12, 13, 14 and 15 have their own positions, only 15 also
            // changes rotation, and every other gun shares the default values.
            case 1:
            {
                switch (index)
                {
                    case 9:
                        weapon.transform.localPosition = new Vector3(-0.002f, -0.097f, -0.188f);
                        weapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                        break;
                    case 11:
                        weapon.transform.localPosition = new Vector3(-0.189f, -0.112f, -0.222f);
                        weapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                        break;
                    case 12:
                        weapon.transform.localPosition = new Vector3(-0.236f, -0.1f, -0.214f);
                        weapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                        break;
                    case 13:
                    case 14:
                        weapon.transform.localPosition = new Vector3(-0.41f, -0.093f, -0.313f);
                        weapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                        break;
                    case 15:
                        weapon.transform.localPosition = new Vector3(-0.173f, -0.12f, -0.266f);
                        weapon.transform.localEulerAngles = new Vector3(-79.613f, -5.08f, 178.345f);
                        break;
                    default:
                        weapon.transform.localPosition = new Vector3(-0.223f, -0.084f, -0.308f);
                        weapon.transform.localEulerAngles = new Vector3(172.691f, 173.578f, -88.737f);
                        break;
                }
            }
            break;

            default:
            {
                // Any node other than 1 takes a per-gun position for ids 0 to 17, and a default
                // position for the rest.
                switch (index)
                {
                    case 0:
                        weapon.transform.localPosition = new Vector3(-0.113f, -0.017f, 0.028f);
                        break;
                    case 1:
                        weapon.transform.localPosition = new Vector3(-0.123f, -0.013f, 0.009f);
                        break;
                    case 2:
                        // GE36
                        weapon.transform.localPosition = new Vector3(-0.074f, -0.02f, -0.004f);
                        break;
                    case 3:
                        weapon.transform.localPosition = new Vector3(-0.073f, -0.042f, 0.027f);
                        break;
                    case 4:
                        weapon.transform.localPosition = new Vector3(-0.077f, -0.029f, -0.01f);
                        break;
                    case 5:
                        weapon.transform.localPosition = new Vector3(-0.243f, 0.015f, 0.008f);
                        break;
                    case 6:
                        weapon.transform.localPosition = new Vector3(-0.08f, -0.023f, 0.007f);
                        break;
                    case 7:
                        weapon.transform.localPosition = new Vector3(-0.11f, -0.024f, 0.011f);
                        break;
                    case 8:
                        weapon.transform.localPosition = new Vector3(-0.111f, -0.028f, -0.007f);
                        break;
                    case 9:
                        weapon.transform.localPosition = new Vector3(-0.18f, 0.009f, -0.096f);
                        break;
                    case 10:
                        weapon.transform.localPosition = new Vector3(-0.086f, -0.042f, 0.037f);
                        break;
                    case 11:
                        weapon.transform.localPosition = new Vector3(-0.003f, -0.048f, -0.04f);
                        break;
                    case 12:
                        weapon.transform.localPosition = new Vector3(-0.037f, -0.06f, -0.047f);
                        break;
                    case 13:
                        weapon.transform.localPosition = new Vector3(-0.085f, -0.024f, 0.011f);
                        break;
                    case 14:
                        weapon.transform.localPosition = new Vector3(-0.057f, -0.037f, 0.033f);
                        break;
                    case 15:
                        weapon.transform.localPosition = new Vector3(-0.149f, 0.01f, -0.042f);
                        break;
                    case 16:
                        weapon.transform.localPosition = new Vector3(-0.009f, -0.045f, -0.001f);
                        break;
                    case 17:
                        weapon.transform.localPosition = new Vector3(-0.006f, -0.044f, -0.015f);
                        break;
                    default:
                        weapon.transform.localPosition = new Vector3(0.005f, -0.001f, -0.001f);
                        break;
                }

                // All guns on these nodes share one rotation except gun 15.
                if (index == 15)
                {
                    weapon.transform.localEulerAngles = new Vector3(-109.4f, -67.998f, 67.983f);
                }
                else
                {
                    weapon.transform.localEulerAngles = new Vector3(174.659f, -4.854f, -73.045f);
                }
            }
            break;
        }
    }
}
