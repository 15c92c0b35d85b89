/*
 * Draws two immediate-mode lobby panels each GUI pass from inventory and catalog data: a record
 * panel for the weapon in localCharSlot and a weapon panel with slot tabs and a scrollable catalog
 * list. The record panel shows win/loss and kill stats once the weapon has a record; otherwise it
 * shows the description and a gold or gem purchase button. The weapon panel updates shared
 * selection fields (selectedTab, selectedItem, selectedWeapon, scrollPosition, numRows,
 * characterSlot) while drawing. It then passes the selected catalog item to DrawItemInfo after the
 * list, so the selection made during the loop feeds the info panel in the same call.
 */
using UnityEngine;

public partial class LobbyManager : MonoBehaviour {

	void DrawRecordPanel()
	{
		ItemCatalog.ItemProperty weapon = ItemCatalog.inst.GetItemProperty(localCharSlot);
		if (weapon == null)
			return;
		
		// GUI.color is a global tint for every later draw, so it is saved here and restored at the
		// end of the method.
		Color old_color = GUI.color;
		
		// Layout scales with screen height. At a height of 1000, unit is 100, so the panel starts
		// at y 280 and is 480 tall.
		float unit = Screen.height*0.1f;
		Rect rc = new Rect(Screen.width*0.73f, unit*2.8f, Screen.width*0.2f, unit*4.8f);
		
		// The header strip sits directly above the panel: its height is 12% of the panel, and it
		// is shifted up by that same amount.
		Rect rc1 = new Rect(rc.x, rc.y-rc.height*0.12f, rc.width, rc.height*0.12f);
		FillRect (rc1, Color.black);
		GUI.Label (rc1, " Record", ScreenLayout.inst.GetSkin().GetStyle ("Text18Italic"));
		GUI.color = new Color (0,0,0,0.3f);
		GUI.DrawTexture( new Rect(rc.x, rc.y, rc.width, rc.height*0.78f),  m_imgList[1] );
		
		Rect rc2 = new Rect(rc.x, rc.y+rc.height*0.07f, rc.width, rc.height*0.08f);
		GUI.color = new Color (1, 1, 1, 0.9f);
		Rect rc5 = new Rect(rc.x+rc.width*0.18f, rc.y+rc.height*0.20f, rc.width*0.8f, rc.height*0.08f);
		
		PlayerInventory.PlayerRecord record = PlayerInventory.inst.GetWeaponRecord(localCharSlot);
		
		if (record != null)
		{
			// rc4 sets one row height (8% of the panel). The stat grids below are placed in
			// multiples of it, with values at rows 4 and 7 and titles one row above each.
			Rect rc4 = new Rect(rc.x, rc.y, rc.width * 0.5f, rc2.height);
			
			int win = record.iWinCount;
			int lose = record.iLoseCount;
			int kill = record.kill;
			int head = record.iHeadKill;
			int survivor = record.iSurvivor;
			for (int i = 0; i < 3; i ++)
			{
				string strWert = win.ToString();
				switch(i)
				{
				case 1:
					strWert = lose.ToString();
					break;
				case 2:
					// The float division yields Infinity or NaN when lose is 0, so the two checks
					// below replace it. For example, 7 wins and 2 losses gives "3.50", 0 wins
					// gives "0" even with 0 losses, and 5 wins with 0 losses gives "INF".
					strWert = string.Format("{0:F2}", (float)win/lose);
					if (win == 0)
						strWert = "0";
					else if (lose == 0)
						strWert = "INF";
					break;
				}
				
				// Columns start 12% into the panel and step by 26% of its width, and each cell is
				// 24% wide. The middle column gets a grey top bar and the outer ones an orange
				// bar.
				Rect rc6 = new Rect(rc4.x+rc.width*0.12f+i*rc.width*0.26f, rc4.y+rc4.height*4, rc4.width*0.48f, rc4.height);
				FillRect (rc6, new Color (0,0,0,0.2f));
				FillRect (new Rect(rc6.x, rc6.y, rc6.width,2), i == 1 ? new Color (0.5f,0.5f,0.5f,0.8f) : new Color(1, 0.5f, 0,0.7f));
				
				GUI.Label(rc6, strWert, ScreenLayout.inst.GetSkin().GetStyle ("Text16"));
				
				Rect rc7 = new Rect(rc6.x, rc6.y-rc4.height*1, rc6.width, rc6.height);
				
				string strTitle = "WIN";
				switch(i)
				{
				case 1: strTitle = "LOSE"; break;
				case 2: strTitle = "W/L"; break;
				}
				
				GUI.Label(rc7, strTitle, ScreenLayout.inst.GetSkin().GetStyle ("Text8Middle"));
			}
			
			for (int i = 0; i < 3; i ++)
			{
				string strWert = kill.ToString();
				switch(i)
				{
				case 1:
					strWert = head.ToString();
					break;
				case 2:
					strWert = survivor.ToString();
					break;
				}
				
				Rect rc6 = new Rect(rc4.x+rc.width*0.12f+i*rc.width*0.26f, rc4.y+rc4.height*7, rc4.width*0.48f, rc4.height);
				FillRect (rc6, new Color (0,0,0,0.2f));
				FillRect (new Rect(rc6.x, rc6.y, rc6.width,2), i == 1 ? new Color (0.5f,0.5f,0.5f,0.8f) : new Color(1, 0.5f, 0,0.7f));
				
				GUI.Label(rc6, strWert, ScreenLayout.inst.GetSkin().GetStyle ("Text16"));
				
				Rect rc7 = new Rect(rc6.x, rc6.y-rc4.height*1, rc6.width, rc6.height);
				
				string strTitle = "KILL";
				switch(i)
				{
				case 1: strTitle = "HEAD"; break;
				case 2: strTitle = "SURVIVE"; break;
				}
				
				GUI.Label(rc7, strTitle, ScreenLayout.inst.GetSkin().GetStyle ("Text8Middle"));
			}
		}
		else
		{
			// With no record, the weapon is treated as not yet owned, and its description and
			// price are shown instead of stats.
			GUI.Label(rc5, weapon.desc1, ScreenLayout.inst.GetSkin().GetStyle ("Text8"));
			int iType = weapon.internalType;
			bool bEnough = true;
			
			// internalType 0 prices the weapon in gold, and any other value prices it in gems. The
			// matching balance decides whether the button is enabled.
			int iValue = (iType == 0) ? weapon.Price_Gold : weapon.Price_Gem;
			if (iType == 0)
			{
				if (PlayerInventory.inst.GetUserPropertyInt(PlayerInventory.USERPROPERTY.GOLD )< iValue)
					bEnough = false;
			}
			else
			{
				if (PlayerInventory.inst.GetUserPropertyInt(PlayerInventory.USERPROPERTY.GEM )< iValue)
					bEnough = false;
			}
			
			Rect rc3 = new Rect(rc.x, rc.y+rc.height*0.9f, rc.width, rc.height*0.13f);
			
			// unlock_type 2 always shows a disabled "Lock" button, whatever the player's balance,
			// and clicking it does nothing.
			if (weapon.unlock_type == 2)
			{
				bEnough = false;
				if (DrawLockedShopButton(rc3, "Lock", Color.white,  bEnough))
				{
				}
			}
			else if (DrawShopButton(rc3, iValue.ToString(), iType, Color.white, bEnough))
			{
				// On purchase, the equip request starts as a coroutine, then the local unlock and
				// settings save run in the same frame.
				StartCoroutine (MatchmakingService.inst.AddMyEquip(localCharSlot));
				UnlockWeapon(iType, iValue);
				
				SettingSave();
			}		
		}
		
		// The battle button appears only for a weapon that has a record and only when no popup is
		// open.
		if (record != null && popupType == POPUPTYPE.NONE)
		{
			Color pulseColor = Color.white;
			// PingPong cycles between 0 and 1, so alpha sweeps between 0.3 and 1.3 to make the
			// button pulse.
			pulseColor.a = 0.3f + Mathf.PingPong( Time.time*2.0f,1.0f);
			
			Rect rc3 = new Rect(Screen.width*0.5f-rc.width*0.5f, Screen.height-rc.height*0.4f, rc.width, rc.height*0.14f);
			if (PushButton(rc3, "Start Battle", pulseColor, true))
			{
				// A click is ignored while the supply request is pending, and the overlay below
				// tells the player to wait.
				if (!isSupplyOpen)
					QuickJoin ();
			}
		}
		
		if ( isSupplyOpen )
		{
			Rect rc8 = new Rect(0,Screen.height/2-Screen.height*0.1f, Screen.width, Screen.height*0.2f);
			FillRect (rc8, new Color (0,0,0,0.7f));
			FillRect (new Rect(rc8.x, rc8.y, rc8.width,2), new Color (1, 0.5f, 0,0.8f));
			GUI.Label (rc8, "Please wait a moment!", ScreenLayout.inst.GetSkin().GetStyle ("Text28Italic"));
		}
		
		GUI.color = old_color;
	}
	
	void DrawWeaponPanel()
	{
		float unit = Screen.height*0.1f;
		Rect rc = new Rect(Screen.width*0.05f, unit*2.3f, Screen.width*0.15f, unit*1.1f);
		
		// The panel moves further right on screens where the layout reports a protected area.
		if(ScreenLayout.inst.IsCurrentCapableForProtectArea())
			rc.x = Screen.width*0.07f;
		
		Rect rc01 = new Rect(rc.x, rc.y, rc.width, rc.height*0.6f);
		FillRect(rc01, Color.black);
		GUI.Label(rc01, " Weapon", ScreenLayout.inst.GetSkin().GetStyle ("Text18Italic"));
		
		Color old_color = GUI.color;
		GUI.color = new Color(1,1,1,0.8f);
		// Only tabs 0 and 1 (Primary and Secondary) are drawn. They are stacked 1.05 tab-heights
		// apart, below the header strip.
		for (int i = 0; i < 2; i ++)
		{
			string text02 = "Primary";
			switch(i)
			{
			case 1: text02 = "Secondary"; break;
			case 2: text02 = "Grenade"; break;
			}

		
			Rect rc2 = new Rect(rc.x, rc.y+i*1.05f*rc.height, rc.width, rc.height);
			rc2.y += rc.height*0.6f;
			
			GUI.color = ( i == selectedTab) ? new Color ( 0.6f, 0.5f, 0.3f, 0.9f ) : new Color ( 0,0,0,0.3f);
			
			GUI.DrawTexture(rc2, m_imgList[1]);
			
			if (i == selectedTab)
			{
				FillRect (rc2, new Color(1, 0.5f, 0,0.8f));
			}
			else{
				FillRect (rc2, new Color (0,0,0,0.3f));
			}
			
			if (i == selectedTab) {
				GUI.color = new Color ( 0f, 0f, 0f, 1f);
			}

			GUI.color = (i == selectedTab) ? new Color (1,1,1,1f) : new Color(1,1,1,0.8f);
			GUI.Label(new Rect(rc2.x+rc2.width*0.05f, rc2.y-rc2.height*0.4f, rc2.width, rc2.height), text02, ScreenLayout.inst.GetSkin().GetStyle( "Text8"));
			
			PlayerInventory.WeaponSlot weaponSlot = PlayerInventory.inst.GetWeaponSlot(localCharSlot, i);
			
			// A slot with idx 0 or less is treated as empty, and only the tab background and title
			// are drawn for it.
			if (weaponSlot != null && weaponSlot.idx > 0)
			{
				// The slot's idx is catalog index + 1, so idx 1 maps to item 0; the branch only runs for idx above zero.
				int equippedIndex = weaponSlot.idx -1;
				GUI.Label(rc2, weaponSlot.idx.ToString(), ScreenLayout.inst.GetSkin().GetStyle ("Text18Italic"));
				
				PlayerInventory.InventoryEntry equippedEntry = PlayerInventory.inst.GetWeaponEntry(localCharSlot, equippedIndex);
				
				if (equippedEntry != null)
				{
					ItemCatalog.CatalogItem info = ItemCatalog.inst.GetItem(equippedEntry.idx);
					Texture2D tex = info.refTextureSource;
					Rect rc6 = new Rect(rc2.x + rc2.width*0.1f, rc2.y, rc2.width*0.8f, rc2.height);
					GUI.DrawTexture(rc6, tex);
				}
			}

			// An invisible button covers the whole tab. Switching tabs resets the list selection
			// to the first item and resyncs weapon slots from the inventory.
			if ( GUI.Button (rc2, string.Empty,ScreenLayout.inst.GetSkin().GetStyle( "Text16" ))){
				selectedTab = i;
				selectedItem = 0;
				WeaponManager.inst.UpdateSlotsFromInventory();
			}
		}
		
		// The list sits to the right of the tabs, and its view height is ten header-heights.
		scrollArea = new Rect(rc.x + rc.width*1.0f, rc.y, rc.width*1.6f, rc.height*0.6f*10);
		scrollViewSize = new Vector2( scrollArea.width, scrollArea.height );
		
		rowSize.x = rc.width*1.8f;
		rowSize.y = rc.height*0.6f;
		
		Rect viewRect = new Rect (scrollArea.x, scrollArea.y, scrollViewSize.x, scrollViewSize.y);
		// The content height uses numRows as left by the previous call, since the count is
		// refreshed from the catalog only after BeginScrollView.
		Rect contentSize = new Rect ( 0, 0, rowSize.x, numRows * rowSize.y);
		GUI.skin.verticalScrollbarThumb = ScreenLayout.inst.GetSkin().GetStyle("verticalScrollbarThumb");
		
		scrollPosition = GUI.BeginScrollView( viewRect, scrollPosition, contentSize , false, false, ScreenLayout.inst.GetSkin().GetStyle( "horizontalscrollbar2" ), ScreenLayout.inst.GetSkin().GetStyle( "verticalscrollbar" ));
		Rect butRect = new Rect( 0, 0, rowSize.x, rowSize.y );
		numRows = ItemCatalog.inst.GetItemCount();
		bool bUnlock = false;
		for (int i=0; i< numRows; i++) 
		{
			// Only rows overlapping the visible band from scrollPosition.y to scrollPosition.y
			// plus the view height are drawn. Rows outside it only advance butRect.
			if ( butRect.yMax >= scrollPosition.y && butRect.yMin <= scrollPosition.y + viewRect.height ) {
				ItemCatalog.CatalogItem weapon = ItemCatalog.inst.GetItem(i);
				// This continue also skips the butRect advance at the end of the loop, so the next
				// item takes this row's position.
				if (weapon == null)
					continue;
				
				Rect rc3 = butRect;
				
				GUI.color = ( i == selectedItem) ? new Color ( 0.6f, 0.5f, 0.3f, 0.9f ) : new Color ( 0,0,0,0.3f);
				GUI.DrawTexture(rc3,  m_imgList[1]);
				
				// The first model of each weapon type gets a white line across the top of its row.
				if( weapon.internalType == (int)GearManager.GEARMODEL.M4A1 || weapon.internalType == (int)GearManager.GEARMODEL.UMP9 || weapon.internalType == (int)GearManager.GEARMODEL.M37 || weapon.internalType == (int)GearManager.GEARMODEL.M21)
				{
					GUI.color = Color.white;
					GUI.DrawTexture(new Rect(rc3.x, rc3.y, rc3.width*0.7f,2),  m_imgList[1]);
				}
				
				if ( i == selectedItem ) {
					// The selected item is remembered so its item panel can be drawn after the list.
					selectedWeapon = weapon;
					GUI.color = new Color ( 0f, 0f, 0f, 1f);
				}

				GUI.color = (i == selectedItem) ? new Color (1,1,1,1f) : new Color(1,1,1,0.8f);
				GUI.DrawTexture( new Rect( rc3.x + rc3.width*0.05f, rc3.y, rc3.width*0.25f, rc3.height), weapon.refTextureSource);
				GUI.Label( new Rect( rc3.x + rc3.width*0.35f, rc3.y, rc3.width, rc3.height), weapon.name, ScreenLayout.inst.GetSkin().GetStyle( "Text8"));
				Rect rc4 = new Rect( rc3.x + rc3.width*0.65f, rc3.y, rc3.height, rc3.height);
				// For an owned entry, characterSlot is overwritten on every visible row, so it
				// ends up holding the last visible owned entry.
				PlayerInventory.InventoryEntry unlock = PlayerInventory.inst.GetWeaponEntry(localCharSlot, i);
				if (unlock != null )
				{
					characterSlot = unlock;
					if (unlock.result > 0 )
					{
						GUI.DrawTexture(new Rect(rc4.x+rc4.width*0.3f, rc4.y+rc4.height*0.2f, rc4.width*0.6f, rc4.height*0.6f), m_imgList[32]);
					}
				}else
				{
					int iMaxRank = PlayerInventory.inst.GetMaxRank();
					// A weapon is locked when its level exceeds the max rank plus one. With max
					// rank 4, level 6 is locked but level 5 is not.
					if (iMaxRank+1 < weapon.level)
					{
						if (i == selectedItem)
							bUnlock = true;
						GUI.DrawTexture(rc4, m_imgList[31]);
					}
				}
				
				bool bSelect = false;
				
				if ( i == highlightedRow)
				{
					// Both branches draw the same transparent full-row button. A click selects the
					// row and forwards the index to SelectWeapon.
					bSelect = GUI.Button (butRect, string.Empty,ScreenLayout.inst.GetSkin().GetStyle( "Text16" ));
				} else
				{
					bSelect = GUI.Button (butRect, string.Empty, ScreenLayout.inst.GetSkin().GetStyle( "Text16" ));
				}
				
				if (bSelect ){
					selectedItem = i;
					SelectWeapon( i );
				}
			}
			butRect.y += rowSize.y;
		}
		GUI.EndScrollView ();
		
		GUI.color = old_color;
		// selectedWeapon is updated only while its row is visible, so it can persist from an
		// earlier call after the row scrolls away.
		if (selectedWeapon != null)
		{
			// If the selected row was culled, the loop could not set bUnlock, so the lock test is
			// repeated here using the weapon's id.
			if (!bUnlock)
			{
				PlayerInventory.InventoryEntry unlock = PlayerInventory.inst.GetWeaponEntry(localCharSlot, selectedWeapon.id);
				if (unlock == null)
				{
					int iMaxRank = PlayerInventory.inst.GetMaxRank();
					if (iMaxRank+1 < selectedWeapon.level)
					{
						bUnlock = true;
					}
				}
			}
			DrawItemInfo(selectedWeapon, bUnlock);
		}
	}
}
