/*
 * Sets up a networked game's lobby screen. Awake points the Photon client at the configured server
 * and starts a connection. Start loads the UI textures, computes screen-relative rectangles and
 * builds the menus. It then reconciles the selected character slot's inventory: it resets expired
 * entries, asks the matchmaking service to refresh timed entries, requests store items the
 * player's level has unlocked, and copies equipped weapon indices into the weapon slots.
 * localCharSlot is read once in Start and keys every inventory lookup, so it must be set before
 * those helpers run. Server requests start as coroutines and are not awaited, so later steps read
 * local inventory as it stands at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public partial class LobbyManager : MonoBehaviour
{
	/// <summary>
	/// Filled in Start with 38 textures addressed by position, so any value assigned in the
	/// inspector is replaced; HandleMatchResult, for example, uses index 33 as the popup icon.
	/// </summary>
	public Texture2D[] m_imgList;
	public Texture2D[] m_imgItem;
	public Texture2D[] m_imgSupply;
	public Texture2D[] m_imgCommon;
	public Texture2D[] m_imgCustom;
	/// <summary>
	/// Declared as Texture but filled with Texture2D loads, which fit because Texture2D derives
	/// from Texture.
	/// </summary>
	public Texture[] m_imgPattern;
	public Light m_Light;
	public Camera m_RenderCamera;
	public SkillNode m_SkillNode;
	/// <summary>
	/// Set in Start from the screen size, with a different x and width on tablets.
	/// </summary>
	private Rect topButtonRect;
	private MAINMENU currentMenu;
	private int selectedTab;
	private int selectedItem;
	private int selectedDuration;
	private int localCharSlot;
	private int lastMatchResult;
	private int maxRoomSize;
	private ItemCatalog.CatalogItem selectedWeapon;
	private ItemCatalog.SkillEntry selectedSkill;
	private float menuTimer;
	public GameObject[] m_listChar;
	private Rect popupRect;
	private POPUPSTATE popupState;
	private POPUPTYPE popupType;
	private Texture2D popupIcon;
	private Rect cameraViewRect;
	private Rect bottomBarRect;
	private float cameraBlendTime;
	public Camera m_mainCamera;
	private RoomEntry selectedRoomEntry;
	private ItemCatalog.CatalogSet catalogSet;
	private int tankSlotCount;
	private int lobbyTabIndex;
	private int friendCount;
	private bool isMatchmaking;
	private bool isRoomReady;
	/// <summary>
	/// Inventory entry for a character slot; its type matches the weapon entries that the refresh
	/// helpers read.
	/// </summary>
	private PlayerInventory.InventoryEntry characterSlot;
	private int tankRoomIndex;
	public Transform m_transPlayer;
	private PLAYERTYPE playerKind;
	public Renderer m_PlatformRender;
	private bool isPlatformReady;
	private GameObject roomPanel;
	private GameObject friendPanel;
	private bool isConnecting;
	private bool isInitialized;
	/// <summary>
	/// Set only through the ErrorDialog property, which also stamps errorDialogUntil.
	/// </summary>
	private string errorDialogText;
	private double errorDialogUntil;
	private float roomRefreshTimer;
	private bool isGameStarting;
	private bool isSceneLoaded;
	private float lastClickTime;
	private VideoNode videoNode;
	private float scrollVelocity;
	private float inertiaTimer;
	private Rect scrollArea;
	private Vector2 scrollViewSize;
	private int countryCode;
	private bool isSupplyOpen;
	private float selectionTimer;
	private string noticeMessage = "Text\n";
	/// <summary>
	/// Starts as the placeholder text and is replaced when HandleMatchResult shows a failed-match
	/// popup.
	/// </summary>
	private string retryMessage = "Text\n";
	private bool isAutoJoinEnabled = true;
	private List<RoomEntry> roomEntries = new List<RoomEntry>();
	private List<RoomEntry> pendingRoomEntries = new List<RoomEntry>();
	private List<ChannelEntry> channelEntries = new List<ChannelEntry>();
	private Dictionary<int, PlayerEntry> playerEntriesById = new Dictionary<int, PlayerEntry>();
	private int selectedMatchIndex = -1;
	private List<ShopEntry> shopEntries = new List<ShopEntry>();
	private GAMEBUTTON pressedButton = GAMEBUTTON.MAX;
	private string defaultRoomName = "myRoom";
	/// <summary>
	/// Holds the nickname copied from AppConfig in Start, alongside PhotonNetwork.playerName.
	/// </summary>
	private string playerNameCache = string.Empty;
	private int highlightedRow = -1;
	public Vector2 scrollPosition = Vector2.zero;
	public float inertiaDuration = 0.15f;
	public int numRows = 18;
	public Vector2 rowSize = new Vector2(300f, 50f);

	public string ErrorDialog
	{
		// Returns the text even after errorDialogUntil has passed; the expiry is only stored here,
		// and whoever reads it decides what to do with it.
		get { return errorDialogText; }
		private set
		{
			errorDialogText = value;

			// Null or empty values clear the text but keep the previous expiry time.
			if (!string.IsNullOrEmpty(value))
			{
				// Time.time counts seconds since startup, so a message set at 10.0 gets an expiry
				// of 14.0.
				errorDialogUntil = Time.time + 4.0f;
			}
		}
	}

	/// <summary>
	/// Runs before Start, so the server address and scene sync are configured before any connection
	/// attempt.
	/// </summary>
	void Awake()
	{
		Debug.Log(AppConfig.inst.ServerAddress);
		// This assignment has to come before ConnectUsingSettings, which reads these server
		// settings.
		PhotonNetwork.PhotonServerSettings.ServerAddress = AppConfig.inst.ServerAddress;
		// With this on, clients load the level that the master client loads.
		PhotonNetwork.automaticallySyncScene = true;

		// A connection is started only from the freshly created peer state; any other state, such
		// as already connected or connecting, skips the call.
		if (PhotonNetwork.connectionStateDetailed == ClientState.PeerCreated)
		{
			PhotonNetwork.ConnectUsingSettings("0.9");
		}

		if (string.IsNullOrEmpty(PhotonNetwork.playerName))
		{
			// Random.Range excludes its integer maximum, so names run from Guest1 to Guest9998.
			// Start later overwrites this name with the configured nickname.
			PhotonNetwork.playerName = "Guest" + UnityEngine.Random.Range(1, 9999);
		}
	}

	void Start()
	{
		isPlatformReady = ScreenLayout.inst.CheckDevice();

		// Resources.Load returns null for a missing path and the as cast keeps it null, so any
		// entry here can be null.
		m_imgList = new Texture2D[38];
		m_imgList[0] = Resources.Load("UI/Lobby/ui_lobby_layout") as Texture2D;
		m_imgList[1] = Resources.Load("UI/Lobby/ui_lobby_focus") as Texture2D;
		m_imgList[2] = Resources.Load("UI/Lobby/ui_lobby_makeroom") as Texture2D;
		m_imgList[3] = Resources.Load("UI/Lobby/ui_lobby_quickjoin") as Texture2D;
		m_imgList[4] = Resources.Load("UI/Lobby/ui_lobby_room_start") as Texture2D;
		m_imgList[5] = Resources.Load("UI/Lobby/ui_lobby_room_start") as Texture2D;
		m_imgList[6] = Resources.Load("UI/Lobby/ui_lobby_room_start") as Texture2D;
		m_imgList[7] = Resources.Load("UI/Lobby/ui_lobby_room_start") as Texture2D;
		m_imgList[8] = Resources.Load("UI/Control/ui_dot_green") as Texture2D;
		m_imgList[9] = Resources.Load("UI/Lobby/ui_lobby_room_start") as Texture2D;
		m_imgList[10] = Resources.Load("UI/Lobby/ui_lobby_room_cancel") as Texture2D;
		m_imgList[11] = Resources.Load("UI/Control/ui_dot_green") as Texture2D;
		m_imgList[12] = Resources.Load("UI/Control/ui_dot_green") as Texture2D;
		m_imgList[13] = Resources.Load("UI/Control/ui_dot_green") as Texture2D;
		m_imgList[14] = Resources.Load("UI/Common/ui_common_sign") as Texture2D;
		m_imgList[15] = Resources.Load("UI/Control/ui_dot_green") as Texture2D;
		m_imgList[16] = Resources.Load("UI/Lobby/ui_lobby_partsbox") as Texture2D;
		m_imgList[17] = Resources.Load("UI/Lobby/ui_lobby_button") as Texture2D;
		m_imgList[18] = Resources.Load("UI/Control/ui_dot_green") as Texture2D;
		m_imgList[19] = Resources.Load("UI/Control/ui_dot_green") as Texture2D;
		m_imgList[20] = Resources.Load("UI/Control/ui_dot_green") as Texture2D;
		m_imgList[21] = Resources.Load("UI/Lobby/ui_lobby_gold") as Texture2D;
		m_imgList[22] = Resources.Load("UI/Lobby/ui_lobby_gold_disable") as Texture2D;
		m_imgList[23] = Resources.Load("UI/Lobby/ui_lobby_gem") as Texture2D;
		m_imgList[24] = Resources.Load("UI/Lobby/ui_lobby_gem_disable") as Texture2D;
		m_imgList[25] = Resources.Load("UI/Lobby/ui_lobby_coin") as Texture2D;
		m_imgList[26] = Resources.Load("UI/Lobby/ui_exp_gauge") as Texture2D;
		m_imgList[27] = Resources.Load("UI/Lobby/ui_lobby_arrow") as Texture2D;
		m_imgList[28] = Resources.Load("UI/Lobby/ui_lobby_setting") as Texture2D;
		m_imgList[29] = Resources.Load("UI/Lobby/ui_lobby_rank") as Texture2D;
		m_imgList[30] = Resources.Load("UI/Control/ui_dot_white") as Texture2D;
		m_imgList[31] = Resources.Load("UI/Lobby/ui_lobby_lock") as Texture2D;
		m_imgList[32] = Resources.Load("UI/Lobby/ui_lobby_ready") as Texture2D;
		m_imgList[33] = Resources.Load("UI/Lobby/ui_lobby_disconnect") as Texture2D;
		m_imgList[34] = Resources.Load("UI/Control/ui_dot_green") as Texture2D;
		m_imgList[35] = Resources.Load("UI/Lobby/ui_lobby_edit") as Texture2D;
		m_imgList[36] = Resources.Load("UI/Lobby/ui_lobby_logout") as Texture2D;
		m_imgList[37] = Resources.Load("UI/Lobby/ui_lobby_go") as Texture2D;

		m_imgItem = new Texture2D[8];
		m_imgItem[0] = Resources.Load("UI/Item/ui_parts_icon_bg") as Texture2D;
		m_imgItem[1] = Resources.Load("UI/Item/ui_parts_icon_focus") as Texture2D;
		m_imgItem[2] = Resources.Load("UI/Item/ui_item_remove_button") as Texture2D;
		m_imgItem[3] = Resources.Load("UI/Item/ui_item_disable") as Texture2D;
		m_imgItem[4] = Resources.Load("UI/Item/ui_item_wp_01") as Texture2D;
		m_imgItem[5] = Resources.Load("UI/Item/ui_item_wp_11") as Texture2D;
		m_imgItem[6] = Resources.Load("UI/Item/ui_item_wp_31") as Texture2D;
		m_imgItem[7] = Resources.Load("UI/Item/ui_item_wp_focus") as Texture2D;
		m_imgSupply = new Texture2D[15];
		m_imgSupply[0] = Resources.Load("UI/Supply/ui_supply_frame") as Texture2D;
		m_imgSupply[1] = Resources.Load("UI/Supply/ui_supply_box") as Texture2D;
		m_imgSupply[2] = Resources.Load("UI/Supply/ui_store_box") as Texture2D;
		m_imgSupply[3] = Resources.Load("UI/Supply/ui_supply_item_01") as Texture2D;
		m_imgSupply[4] = Resources.Load("UI/Supply/ui_supply_item_02") as Texture2D;
		m_imgSupply[5] = Resources.Load("UI/Supply/ui_supply_item_03") as Texture2D;
		m_imgSupply[6] = Resources.Load("UI/Supply/ui_supply_item_04") as Texture2D;
		m_imgSupply[7] = Resources.Load("UI/Supply/ui_supply_item_05") as Texture2D;
		m_imgSupply[8] = Resources.Load("UI/Supply/ui_supply_item_06") as Texture2D;
		m_imgSupply[9] = Resources.Load("UI/Supply/ui_supply_item_07") as Texture2D;
		m_imgSupply[10] = Resources.Load("UI/Supply/ui_supply_item_08") as Texture2D;
		m_imgSupply[11] = Resources.Load("UI/Supply/ui_supply_item_09") as Texture2D;
		m_imgSupply[12] = Resources.Load("UI/Supply/ui_supply_item_10") as Texture2D;
		m_imgSupply[13] = Resources.Load("UI/Supply/ui_supply_item_11") as Texture2D;
		m_imgSupply[14] = Resources.Load("UI/Supply/ui_supply_item_12") as Texture2D;

		m_imgCommon = new Texture2D[3];
		m_imgCommon[0] = Resources.Load("UI/Control/ui_button_noframe") as Texture2D;
		m_imgCommon[1] = Resources.Load("UI/Control/ui_check_button_false") as Texture2D;
		m_imgCommon[2] = Resources.Load("UI/Control/ui_check_button_true") as Texture2D;

		m_imgCustom = new Texture2D[5];
		m_imgCustom[0] = Resources.Load("UI/Custom/ui_custom_pattern_00") as Texture2D;
		m_imgCustom[1] = Resources.Load("UI/Custom/ui_custom_pattern_00") as Texture2D;
		m_imgCustom[2] = Resources.Load("UI/Custom/ui_custom_pattern_00") as Texture2D;
		m_imgCustom[3] = Resources.Load("UI/Custom/ui_custom_pattern_00") as Texture2D;
		m_imgCustom[4] = Resources.Load("UI/Custom/ui_custom_pattern_00") as Texture2D;
		m_imgPattern = new Texture[4];
		m_imgPattern[0] = Resources.Load("UI/Custom/ui_tex_pattern_01") as Texture2D;
		m_imgPattern[1] = Resources.Load("UI/Custom/ui_tex_pattern_02") as Texture2D;
		m_imgPattern[2] = Resources.Load("UI/Custom/ui_tex_pattern_03") as Texture2D;
		m_imgPattern[3] = Resources.Load("UI/Custom/ui_tex_pattern_04") as Texture2D;


		// tmp is a tenth of the screen height. On 1920x1080 the button rect is x 518.4, y 54,
		// width 201.6 and height 75.6.
		float tmp = 0.1f * Screen.height;
		topButtonRect = new Rect(Screen.width * 0.27f, Screen.height * 0.05f, Screen.width * 0.105f, tmp * 0.7f);
		// On tablets the button moves right and narrows; at 1920 wide, x becomes 614.4 and width
		// 172.8.
		if (ScreenLayout.inst.isTablet())		{
			topButtonRect.x = Screen.width * 0.32f;
			topButtonRect.width = Screen.width * 0.09f;
		}

		// The slot must be read before the inventory helpers below, which all look up data by
		// localCharSlot.
		localCharSlot = AppConfig.inst.LobbyCharSlot();
		UpdateCharSlot(localCharSlot, true);

		tmp = Screen.width * 0.45f;
		// Width is 45% of the screen and height is half, centred on both axes. At 1920x1080 this
		// gives x 528, y 270, width 864 and height 540. Screen.width / 2 is integer division, so
		// odd widths round down.
		popupRect = new Rect(Screen.width / 2 - tmp * 0.5f, Screen.height / 2 - Screen.height * 0.25f, tmp * 1.0f, Screen.height * 0.5f);

		ChangeCameraType(CAMERATYPE.MAIN);

		// Replaces any guest name that Awake assigned.
		PhotonNetwork.playerName = AppConfig.inst.Nickname();
		playerNameCache = AppConfig.inst.Nickname();

		UpdateCharSlots();
		UpdateCreateRoom();
		UpdateListRoom();
		UpdateMyroom();
		UpdateItemSupply();
		UpdateTraining();
		UpdatePopup();

		// Pairs each GAMEBUTTON value with a string name.
		UpdateGameButton(GAMEBUTTON.FIRE, "Fire1");
		UpdateGameButton(GAMEBUTTON.COVER, "Run");
		UpdateGameButton(GAMEBUTTON.SCOPE, "Aim");
		UpdateGameButton(GAMEBUTTON.GEAR, "Weapon");
		UpdateGameButton(GAMEBUTTON.GRENADE, "Fire2");
		UpdateGameButton(GAMEBUTTON.MELEE, "Fire3");

		// These run after the slot and menu setup, since they read inventory for the selected character
		// slot and may start server requests.
		RefreshRoomStates();
		RefreshTimedItems();
		RequestUnlockedItems();
		AssignWeaponSlots();
		AttachWeaponManager();

		UpdateWait();
		HandleMatchResult();

		// Runs as a coroutine, so the steps after it do not wait for the inventory update to
		// finish.
		StartCoroutine(MatchmakingService.inst.UpdateUserInventory());

		UpdatePlayers();
		UpdatePrice();
		SetupVideoNode();
		// Cached once per Start; later changes to the property are not picked up here.
		countryCode = PlayerInventory.inst.GetUserPropertyInt(PlayerInventory.USERPROPERTY.COUNTRY);
		UpdateWeaponSlot();
	}

	#region Service Api

	/// <summary>
	/// Reads the match-fail code from AppConfig. Code 1 is cleared to 0 with no message. Codes 2
	/// and 3 show an OK popup with the disconnect icon and the NOMATCH state, and they are not
	/// reset here. Any other value, including 0, does nothing.
	/// </summary>
	void HandleMatchResult()
	{
		switch (AppConfig.inst.GetMatchFail())
		{
			case 1:
				AppConfig.inst.SetMatchFail(0);
				break;
			case 2:
				ShowPopUp(POPUPTYPE.OK, "Matching failed");
				retryMessage = "Retry new match";
				popupIcon = m_imgList[33];
				popupState = POPUPSTATE.NOMATCH;
				break;
			case 3:
				ShowPopUp(POPUPTYPE.OK, "Match already started");
				retryMessage = "Retry new match";
				popupIcon = m_imgList[33];
				popupState = POPUPSTATE.NOMATCH;
				break;
		}
	}

	/// <summary>
	/// Walks the weapon entries of the current slot and skips null entries and any with state 2 or
	/// higher. An entry whose EndDate is 0 or less drops back to state 0 and is unequipped. Entries
	/// still timed then request contract info. Because of that reset, only EndDate &gt; 0 can
	/// trigger a request: state 1 with EndDate 0 becomes state 0 and requests nothing, while state
	/// 0 with EndDate 500 does request.
	/// </summary>
	void RefreshRoomStates()
	{
		Dictionary<int, PlayerInventory.InventoryEntry> listData = PlayerInventory.inst.GetWeaponEntries(localCharSlot);
		// A null dictionary means the slot has no weapon data, so nothing is refreshed.
		if (listData == null)
			return;

		foreach (int idx in listData.Keys)
		{
			if (listData[idx] == null)
				continue;

			if (listData[idx].state >= 2)
				continue;

			if (listData[idx].EndDate <= 0)
			{
				listData[idx].state = 0;
				listData[idx].equipSlot = 0;
			}

			if (listData[idx].state == 1 || listData[idx].EndDate > 0)
				StartCoroutine(MatchmakingService.inst.UpdateContractInfo(localCharSlot, listData[idx].idx));
		}
	}

	/// <summary>
	/// Like RefreshRoomStates but for the quest-data entries, and without resetting anything: each
	/// non-null entry with state 1 or a positive EndDate requests share info.
	/// </summary>
	void RefreshTimedItems()
	{
		Dictionary<int, PlayerInventory.SkillSlot> listData = PlayerInventory.inst.GetQuestDataInfo(localCharSlot);
		if (listData == null)
			return;

		foreach (int idx in listData.Keys)
		{
			if (listData[idx] == null)
				continue;

			if (listData[idx].state == 1 || listData[idx].EndDate > 0)
				StartCoroutine(MatchmakingService.inst.UpdateShareInfo(localCharSlot, listData[idx].idx));
		}
	}

	/// <summary>
	/// Walks the store catalog from 0 to MaxCount - 1. For each store item the player has no record
	/// of, it asks the service to add the item once the character level reaches the item's level.
	/// The local lookup uses the loop index, while the request sends storeItem.idx.
	/// </summary>
	void RequestUnlockedItems()
	{
		for (int idx = 0; idx < ItemCatalog.inst.MaxCount(); idx++)
		{
			ItemCatalog.SkillEntry storeItem = ItemCatalog.inst.GetStoreItem(idx);
			if (storeItem == null)
				continue;

			PlayerInventory.SkillSlot itemInfo = PlayerInventory.inst.GetItemInfo(localCharSlot, idx);
			if (itemInfo == null)
			{
				// The level is read again on each pass, so a change made by the service during the
				// loop would be seen partway through.
				int userLvl = PlayerInventory.inst.GetChlevel();
				if (userLvl >= storeItem.level)
					StartCoroutine(MatchmakingService.inst.AddItemInfo(localCharSlot, storeItem.idx, 0, 0));
			}
		}
	}

	/// <summary>
	/// Rebuilds the first two weapon slots from the equipped entries. Slot numbers 1 and 2 map to
	/// slots 0 and 1, and any other equipSlot value is ignored. Indices are stored plus one so that
	/// 0 means empty: entry idx 0 equipped in slot 1 gives first.idx = 1. A slot with no equipped
	/// entry is reset to 0. If two entries claim the same slot, the last one enumerated wins, and
	/// Dictionary enumeration order is not specified.
	/// </summary>
	void AssignWeaponSlots()
	{
		Dictionary<int, PlayerInventory.InventoryEntry> listData = PlayerInventory.inst.GetWeaponEntries(localCharSlot);
		if (listData == null)
			return;

		int firstSlot = 0;
		int secondSlot = 0;
		foreach (int idx in listData.Keys)
		{
			if (listData[idx] == null)
				continue;

			if (listData[idx].equipSlot == 0)
				continue;

			switch (listData[idx].equipSlot)
			{
				case 1:
					firstSlot = listData[idx].idx + 1;
					break;
				case 2:
					secondSlot = listData[idx].idx + 1;
					break;
			}
		}

		PlayerInventory.WeaponSlot first = PlayerInventory.inst.GetWeaponSlot(localCharSlot, 0);
		if (first != null)
			first.idx = firstSlot;

		PlayerInventory.WeaponSlot second = PlayerInventory.inst.GetWeaponSlot(localCharSlot, 1);
		if (second != null)
			second.idx = secondSlot;
	}

	/// <summary>
	/// Walks entries by position and writes idx + 1 into slot equipSlot - 1, using the same
	/// plus-one encoding. Unlike AssignWeaponSlots, it never clears a slot. In Start it runs first,
	/// so AssignWeaponSlots later overwrites slots 0 and 1.
	/// </summary>
	void UpdateCharSlots()
	{
		int entryCount = PlayerInventory.inst.GetWeaponEntryCount(localCharSlot);
		Debug.Log("UpdateCharSlot = " + entryCount);
		for (int idx = 0; idx < entryCount; idx++)
		{
			PlayerInventory.InventoryEntry weaponEntry = PlayerInventory.inst.GetWeaponEntryAt(localCharSlot, idx);
			if (weaponEntry == null)
				continue;

			// An equipSlot of 0 or less marks an unequipped entry, which has no slot to fill.
			if (weaponEntry.equipSlot <= 0)
				continue;

			PlayerInventory.WeaponSlot slotInfo = PlayerInventory.inst.GetWeaponSlot(localCharSlot, weaponEntry.equipSlot - 1);
			if (slotInfo == null)
				continue;

			Debug.Log(slotInfo.name);
			slotInfo.idx = weaponEntry.idx + 1;
		}
	}

	void AttachWeaponManager()
	{
		// The component is added first so WeaponManager.inst exists for the next line; m_listChar
		// must have an entry at localCharSlot or the index throws.
		gameObject.AddComponent<WeaponManager>();
		WeaponManager.inst.SetEquipNode(m_listChar[localCharSlot]);
	}
	#endregion

	#region Update Openning

	void SetupVideoNode()
	{
		// Adds the component and casts it; the null check guards against that cast failing.
		// m_mainCamera must be assigned before this runs.
		videoNode = gameObject.AddComponent(typeof(VideoNode)) as VideoNode;
			
		if (videoNode != null)
		{
			float positionX = 0.295f;
			// Tablets use a larger x offset, 0.355 instead of 0.295, matching the shift applied to
			// topButtonRect.
			if (ScreenLayout.inst.isTablet())
				positionX = 0.355f;

			videoNode.CreateVideoObject(new Vector3(positionX, 0.08f, 0.89f), new Vector3(0.37f, 0.1f, 1f), m_mainCamera.transform);
			VideoManager.inst.LoadYoutube(localCharSlot);
		}
	}

	/// <summary>
	/// Maps the device language to a numeric code and defaults to the same value as English. Only
	/// five SystemLanguage values are mapped, so ChineseSimplified and ChineseTraditional, which
	/// are separate Unity enum values, fall through to the default.
	/// </summary>
	int GetLanguageCode()
	{
		int code = 163;

		switch (Application.systemLanguage)
		{
			case SystemLanguage.Korean:
				code = 141;
				break;
			case SystemLanguage.English:
				code = 163;
				break;
			case SystemLanguage.Japanese:
				code = 76;
				break;
			case SystemLanguage.Chinese:
				code = 23;
				break;
			case SystemLanguage.German:
				code = 53;
				break;
		}

		return code;
	}
	#endregion
}
