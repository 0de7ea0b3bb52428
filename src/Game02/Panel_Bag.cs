/*
 * Keeps a scrolling column of BagItem slots in step with the bag list in GameDataManager, and
 * handles selecting, previewing, combining and splitting items. Init sizes one row and builds six
 * slots, then ResetBagInfo refills them from saved data. GetItem and RemoveItem fill and empty
 * slots, keep m_ItemCount, and tween the column so the newest row stays in view once more than six
 * are filled. SelectItem moves between nothing selected, a big preview (m_CSIcon) and a popup. It
 * remembers a combine partner in m_LastItemSelect, so that Btn_BigIconClick can look up a CSInfo
 * recipe, remove the parts and add the results.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game02
{
	/// <summary>
	/// One combine or split recipe. For a split, only m_Part1Name is matched, and an empty
	/// m_Part2Name makes Btn_BigIconClick remove just the selected item, ignoring both destroy
	/// flags.
	/// </summary>
	[System.Serializable]
	public class CSInfo
	{
		/// <summary>
		/// 用的材料1
		/// </summary>
		public string m_Part1Name;
		/// <summary>
		/// 用的材料2
		/// </summary>
		public string m_Part2Name;
		/// <summary>
		/// 得到的材料
		/// </summary>
		public string[] m_CombiName;
		/// <summary>
		/// 材料1是否消耗品
		/// </summary>
		public bool m_Destroy1 = true;
		/// <summary>
		/// 材料2是否消耗品
		/// </summary>
		public bool m_Destroy2 = true;
	}

	public class Window_Bag : WindowBase
	{
		/// <summary>
		/// Matched in either order of the two parts, by both ContainsCombiInfo and GetCSInfo.
		/// </summary>
		public CSInfo[] m_CombiInfos;

		/// <summary>
		/// Matched only on m_Part1Name against the selected item.
		/// </summary>
		public CSInfo[] m_SplitInfos;
		public Image m_CSBg;
		/// <summary>
		/// Whether this image is enabled is read throughout as "the big preview is open".
		/// </summary>
		public Image m_CSIcon;
		public ScrollRect m_ScroolRect;
		public RectTransform m_VerticalTrans;
		public GameObject m_BagItemPrefab;

		/// <summary>
		/// Both the number of slots built at Init and the number of rows that fit before the column
		/// is scrolled.
		/// </summary>
		private const int ItemCount = 6;
		/// <summary>
		/// Filled slots: GetItem adds one, RemoveItem takes one away and Clear resets it to zero.
		/// </summary>
		private int m_ItemCount;
		private int m_ItemSpacing;
		/// <summary>
		/// The first part of a pending combine, set when its big preview opens.
		/// </summary>
		private BagItem m_LastItemSelect;
		/// <summary>
		/// Pool of flying icons; FloatingImage pops one and pushes it back when its tween ends.
		/// </summary>
		private Stack<Image> m_FloatingImageStack = new Stack<Image>();
		/// <summary>
		/// Every slot ever built. Empty slots are cleared or deactivated but never destroyed, so
		/// they can be reused.
		/// </summary>
		private List<BagItem> m_ItemList = new List<BagItem>();

		public BagItem m_SelectedItem
		{
			get;
			private set;
		}
		public override void Init(WindowName Name)
		{
			base.Init(Name);
			// Row pitch is the prefab height plus the layout spacing, truncated: a height of 100
			// and spacing of 10.5 give 110.
			m_ItemSpacing = (int)((m_BagItemPrefab.transform as RectTransform).sizeDelta.y + m_VerticalTrans.GetComponent<VerticalLayoutGroup>().spacing);
			for (int i = 0; i < ItemCount; i++)
			{
				AddItem();
			}
			// Runs after the slots exist, so saved items land in the pre-built rows.
			ResetBagInfo();
		}

		public void ResetBagInfo()
		{
			Clear();
			for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
			{
				ItemInfo iteminfo = GameDataManager.GetItemInfo(GameDataManager.m_BagData[i]);
				// Saved names are restored without the flying animation and without writing the
				// save data a second time.
				GetItem(iteminfo, false, false);
			}
			// Ends the rebuild's scroll tween first, so it can't scroll the list back down.
			m_VerticalTrans.DOKill(true);
			m_VerticalTrans.DOAnchorPosY(0f, 0f);
		}
		/// <summary>
		/// With nothing selected, a Combi or Split item that has a big sprite opens its preview and
		/// becomes the combine partner. A Tip opens its preview without becoming a partner, a
		/// BagPop opens its popup, and any other type is only selected.
		/// </summary>
		public void SelectItem(BagItem Item)
		{
            ItemInfo info = Item.m_Info;
			if (m_SelectedItem == null)
			{
				if (info.m_ItemType == ItemType.Combi || info.m_ItemType == ItemType.Split)
				{
					if (info.m_BigSprite != null)
					{
						OpenBig(info);
						m_LastItemSelect = Item;
					}
				}
				else if (info.m_ItemType == ItemType.Tip)
				{
					OpenBig(info);
				}
				else if (info.m_ItemType == ItemType.BagPop)
				{
					OpenBagPop(Item.m_Info);
				}
			}
			else
			{
				m_SelectedItem.UnSelect();
				// Tapping the selected item again deselects it and closes whichever preview or
				// popup it opened.
				if (m_SelectedItem == Item)
				{
					if (m_CSIcon.enabled)
					{
						CloseBig();
					}
					else if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
					{
						MissionManager.Instance.ClosePop();
					}
					m_SelectedItem = null;
					return;
				}
				if (info.m_ItemType == ItemType.Tip)
				{
					OpenBig(info);
				}
				else if (info.m_ItemType == ItemType.Split)
				{
					OpenBig(info);
				}
				else if (info.m_ItemType == ItemType.Combi)
				{
					// A second Combi item keeps the first one's preview open when the two form a
					// recipe, so tapping the preview then combines them. Otherwise it opens its
					// own preview and becomes the new partner.
					if (info.m_BigSprite != null)
					{
						if (m_LastItemSelect == null || !ContainsCombiInfo(m_LastItemSelect.m_Info, info))
						{
							OpenBig(info);
							m_LastItemSelect = Item;
						}
					}
				}
				else if (info.m_ItemType == ItemType.BagPop)
				{
					OpenBagPop(info);
				}
				else if (m_CSIcon.enabled)
				{
					CloseBig();
				}
			}
			m_SelectedItem = Item;
			m_SelectedItem.Select();
		}
		/// <summary>
		/// With SaveData set, the name is written to bag data, and for a fixed set of names an
		/// operation flag is saved as well. The item then goes into the first empty active slot,
		/// else any empty slot, else a newly built one.
		/// </summary>
		public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SaveData = true)
		{
			if (SaveData)
			{
				GameDataManager.SaveGetBagData(Info.m_ItemName);
				if (Info.m_ItemName.Equals("M5Decontaminate"))
				{
					GameDataManager.SaveOperationData("PCM5GetDecontaminate");
				}
				if (Info.m_ItemName.Equals("M6StaveDebrisDirty"))
				{
					GameDataManager.SaveOperationData("PCM6GetStaveDebrisDirty");
				}
				if (Info.m_ItemName.Equals("M6StaveDebris"))
				{
					GameDataManager.SaveOperationData("PCM6GetM6StaveDebris");
				}
				if (Info.m_ItemName.Equals("M7Paper"))
				{
					GameDataManager.SaveOperationData("PCM7GetPaper");
				}
				if (Info.m_ItemName.Equals("M7Key"))
				{
					GameDataManager.SaveOperationData("PCM7Key");
				}
				if (Info.m_ItemName.Equals("M9Boltdriver"))
				{
					GameDataManager.SaveOperationData("PCM9GetBoltdriver");
				}
				if (Info.m_ItemName.Equals("M11Switchnozzle"))
				{
					GameDataManager.SaveOperationData("PCM11GetM11Switchnozzle");
				}
				if (Info.m_ItemName.Equals("M11Tartaricacidsolvent10"))
				{
					GameDataManager.SaveOperationData("PCM11GetTartaricacidsolvent10");
				}
				if (Info.m_ItemName.Equals("M11Pistolwithasilencer"))
				{
					GameDataManager.SaveOperationData("PCM11GetPistolwithasilencer");
				}
				if (Info.m_ItemName.Equals("M12Selfiestickwithamirror"))
				{
					GameDataManager.SaveOperationData("PCM12GetSelfiestickwithamirror");
				}
				if (Info.m_ItemName.Equals("PC_M13_Hairdryer02"))
				{
					GameDataManager.SaveOperationData("PCM13GetHairdryer02");
				}
				if (Info.m_ItemName.Equals("PC_M17FishhookString"))
				{
					GameDataManager.SaveOperationData("PCM17FishhookString");
				}
				if (Info.m_ItemName.Equals("PCM18Key"))
				{
					GameDataManager.SaveOperationData("PCM18GetKey");
				}
			}

			m_ItemCount++;
			BagItem item = m_ItemList.Find(a => a.m_Info == null && a.gameObject.activeInHierarchy);
			if (item == null)
			{
				item = m_ItemList.Find(a => a.m_Info == null);
			}
			if (item == null)
			{
				item = AddItem();
			}
			item.Refresh(Info);
			// Sorting after the fill keeps empty rows below the filled ones.
			Sort();
			// With 8 items and a pitch of 110, offset = 110 × 2 = 220, so the column moves up two
			// rows. Unrestricted mode during the 0.1 s tween stops ScrollRect from clamping the
			// position; Elastic is restored when the tween completes.
			if (m_ItemCount > ItemCount)
			{
				m_ScroolRect.movementType = ScrollRect.MovementType.Unrestricted;
				int offset = m_ItemSpacing * (m_ItemCount - ItemCount);
				// Stops any earlier scroll tween so two tweens don't drive the anchor at once.
				m_VerticalTrans.DOKill();
				m_VerticalTrans.DOAnchorPosY(offset, 0.1f).OnComplete(() =>
				{
					m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
				});
			}
			// When floating, the slot's icon is enabled only when the flying copy lands in
			// FloatingImage.
			if (Floating)
			{
				UIRoot.Instance.ShowTop(Info.m_ItemName);
		
				SoundManager.Instance.PlayEffect(SoundName.pickup);
				CoroutineManager.Instance.DelayStart(1, () =>
				{
					// A slot emptied or refilled within that second has no icon of this pickup to show.
					if (item.m_Info == Info)
					{
						FloatingImage(item);
					}
				});
			}
			else
			{
				item.m_Icon.enabled = true;
			}
			return item;
		}
		/// <summary>
		/// Requires a selection. With Destroy false, the item is only deselected and stays in the
		/// bag.
		/// </summary>
		public void UseItem(bool Destroy = true)
		{
			m_SelectedItem.UnSelect();
			if (Destroy)
			{
				RemoveItem(m_SelectedItem);
				Sort();
			}
			m_SelectedItem = null;
		}
		public bool IsSelectItem()
		{
			if (m_SelectedItem != null)
			{
				return true;
			}
			return false;
		}

		public bool IsSelect(string name)
		{
			if (m_SelectedItem != null && m_SelectedItem.m_Info.m_ItemName.Equals(name))
			{
				return true;
			}
			return false;
		}
		public bool IsContain(string name)
		{
			for (int i = 0; i < m_ItemList.Count; i++)
			{
				if (m_ItemList[i].m_Info != null && m_ItemList[i].m_Info.m_ItemName.Equals(name))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Finds the first filled slot with this name.
		/// </summary>
		public bool GetItem(string name, out BagItem item)
		{
			item = m_ItemList.Find(a => a.m_Info != null && a.m_Info.m_ItemName.Equals(name));
			return item == null ? false : true;
		}
		public void DeleteItem(string name)
		{
			BagItem item;
			if (GetItem(name, out item))
			{
				// Deselects first, so m_SelectedItem never points at a slot that is about to be
				// cleared.
				if (m_SelectedItem == item)
				{
					item.UnSelect();
					m_SelectedItem = null;
				}
				RemoveItem(item);
				Sort();
			}
		}

		/// <summary>
		/// Moves each empty slot to the end of the layout in list order, so [A, empty, B] becomes
		/// [A, B, empty].
		/// </summary>
		public void Sort()
		{
			for (int index = 0; index < m_ItemList.Count; index++)
			{
				if (m_ItemList[index].m_Info == null)
				{
					m_ItemList[index].transform.SetAsLastSibling();
				}
			}
		}
		/// <summary>
		/// CloseBig also nulls the selection and partner. Only filled slots are cleared;
		/// deactivated slots stay inactive.
		/// </summary>
		public void Clear()
		{
			CloseBig();
			if (m_SelectedItem != null)
			{
				m_SelectedItem.UnSelect();
			}
			for (int i = 0; i < m_ItemList.Count; i++)
			{
				if (m_ItemList[i].m_Info != null)
				{
					m_ItemList[i].Clear();
				}
			}
			m_ItemCount = 0;
		}
		private BagItem AddItem()
		{
			Transform bi = Instantiate(m_BagItemPrefab).transform;
			// Passing false keeps local layout values, so the layout group places the new row.
			bi.SetParent(m_VerticalTrans, false);
			BagItem Item = bi.GetComponent<BagItem>();
			Item.Init(this);
			m_ItemList.Add(Item);
			return Item;
		}
		private void FloatingImage(BagItem Item)
		{
			Image image;
			if (m_FloatingImageStack.Count > 0)
			{
				image = m_FloatingImageStack.Pop();
			}
			else
			{
				// New pool images are children of this window and ignore raycasts, so they never
				// block taps.
				image = new GameObject("Floating", typeof(Image)).GetComponent<Image>();
				image.raycastTarget = false;
				image.transform.SetParent(transform, false);
			}
			image.sprite = Item.m_Info.m_Sprite;
			image.enabled = true;
			image.SetNativeSize();
			// Scales the sprite to fit a 100×100 box: 200×50 gives rates 0.5 and 2, and the
			// smaller, 0.5, makes it 100×25.
			float rate1 = 100 / image.rectTransform.sizeDelta.x;
			float rate2 = 100 / image.rectTransform.sizeDelta.y;
			float rate = rate1 < rate2 ? rate1 : rate2;
			image.rectTransform.localScale = new Vector3(rate, rate, 1);
			// Starts at the pointer converted through Camera.main and flies to the slot icon in
			// 0.4 s.
			image.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			image.rectTransform.DOMove(Item.m_IconTrans.position, 0.4f).OnComplete(() =>
			{
				Item.m_Icon.enabled = true;
				image.enabled = false;
				m_FloatingImageStack.Push(image);
			});

		}
		/// <summary>
		/// Records the use in save data before clearing the slot.
		/// </summary>
		private void RemoveItem(BagItem Item)
		{
			GameDataManager.SaveUseBagData(Item.m_Info.m_ItemName);
			m_ItemCount--;
			Item.Clear();
			// Going from 8 to 7 items deactivates the slot and scrolls to one row's offset. Going
			// from 6 to 5 keeps the empty row active, so six rows stay visible.
			if (m_ItemCount >= ItemCount)
			{
				Item.gameObject.SetActive(false);
				m_ScroolRect.movementType = ScrollRect.MovementType.Unrestricted;
				int offset = m_ItemSpacing * (m_ItemCount - ItemCount);
				m_VerticalTrans.DOKill();
				m_VerticalTrans.DOAnchorPosY(offset, 0.1f).OnComplete(() =>
				{
					m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
				});
			}
		}
		/// <summary>
		/// Hides the preview without touching the selection, unlike CloseBig.
		/// </summary>
		private void OpenBagPop(ItemInfo info)
		{
			if (m_CSIcon.enabled)
			{
				m_CSIcon.sprite = null;
				m_CSIcon.enabled = m_CSBg.enabled = false;
			}
			MissionManager.Instance.OpenBagPop(info.m_ItemName);
		}
		/// <summary>
		/// Deselects only when the named item is the one selected.
		/// </summary>
		public void CloseBagPop(string ItemName)
		{
			if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
			{
				m_SelectedItem.UnSelect();
				m_SelectedItem = null;
			}
		}
		private void OpenBig(ItemInfo Info)
		{
			// Clears the partner; the callers that need one set it again right after.
			m_LastItemSelect = null;
			m_CSIcon.sprite = Info.m_BigSprite;
			m_CSIcon.SetNativeSize();
			m_CSIcon.enabled = m_CSBg.enabled = true;
		}
		private void CloseBig()
		{
			if (m_SelectedItem != null)
			{
				m_SelectedItem.UnSelect();
			}
			m_SelectedItem =m_LastItemSelect= null;
			m_CSIcon.sprite = null;
			m_CSIcon.enabled = m_CSBg.enabled = false;
		}
		/// <summary>
		/// True when the two names form a combine recipe in either order.
		/// </summary>
		private bool ContainsCombiInfo(ItemInfo last, ItemInfo now)
		{
			for (int i = 0; i < m_CombiInfos.Length; i++)
			{
				if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
				{
					return true;
				}
				if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// 获取道具组合拆分配置项
		/// </summary>
		private bool GetCSInfo(out CSInfo CSInfo)
		{
			CSInfo = null;
			if (m_SelectedItem.m_Info.m_ItemType == ItemType.Combi)
			{
				for (int i = 0; i < m_CombiInfos.Length; i++)
				{
					if (m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName)
						|| m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
					{
						
						CSInfo = m_CombiInfos[i];
						break;
					}
				}
			}
			else if (m_SelectedItem.m_Info.m_ItemType == ItemType.Split)
			{
				for (int i = 0; i < m_SplitInfos.Length; i++)
				{
					if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
					{
						
						CSInfo = m_SplitInfos[i];
						break;
					}
				}
			}
			if (CSInfo != null)
			{
				return true;
			}
			Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
			return false;
		}

		#region UI事件
		/// <summary>
		/// A tap on the big preview. Example: A is previewed and remembered, then B is selected
		/// with recipe A+B. The tap finds the recipe, removes the consumed parts, adds the results
		/// and selects the first of them.
		/// </summary>
		public void Btn_BigIconClick()
		{
			if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip)
			{
				return;
			}
            if (m_LastItemSelect == null)
            {
	            // With no partner, the selected item stands in, so a Split or a single Combi can
	            // still be looked up.
	            m_LastItemSelect = m_SelectedItem;
			}
			
			CSInfo csInfo;
			if (!GetCSInfo(out csInfo))
			{
				return;
			}
			if (string.IsNullOrEmpty(csInfo.m_Part2Name))
			{
				RemoveItem(m_SelectedItem);
			}
			else
			{
				BagItem Item1;
				BagItem Item2;
				// Orders the pair by the recipe's part names, so each destroy flag applies to the
				// matching part.
				if (m_SelectedItem.m_Info.m_ItemName.Equals(csInfo.m_Part1Name))
				{
					Item1 = m_SelectedItem;
					Item2 = m_LastItemSelect;
				}
				else
				{
					Item1 = m_LastItemSelect;
					Item2 = m_SelectedItem;
				}
				if (csInfo.m_Destroy1)
				{
					RemoveItem(Item1);
				}
				if (csInfo.m_Destroy2)
				{
					RemoveItem(Item2);
				}
			}
			// Resolves each result name and, for a few names, saves a one-time operation flag or
			// starts a chat.
			ItemInfo[] itemInfos = new ItemInfo[csInfo.m_CombiName.Length];
			for (int i = 0; i < itemInfos.Length; i++)
			{
				itemInfos[i] = GameDataManager.GetItemInfo(csInfo.m_CombiName[i]);
				if (csInfo.m_CombiName[i].Equals("M11Pistolwithasilencer"))
				{
					Window_Chat.ChargeStartChat("244",true);
				}
				if (csInfo.m_CombiName[i].Equals("M7Paper") && !GameDataManager.GetOpreationData("M7Paper"))
                {
					GameDataManager.SaveOperationData("M7Paper");
				}
				if (csInfo.m_CombiName[i].Equals("M9Boltdriver") && !GameDataManager.GetOpreationData("M9Ready"))
				{
					GameDataManager.SaveOperationData("M9Ready");
				}
				if (csInfo.m_CombiName[i].Equals("M11Tartaricacidsolvent10") && !GameDataManager.GetOpreationData("M11GetWater"))
				{
					GameDataManager.SaveOperationData("M11GetWater");
				}
			}
			// Pushes the emptied slots to the end before the results fill them.
			Sort();
			// Requires at least one name in m_CombiName. The first result becomes the selection.
			BagItem b = GetItem(itemInfos[0], true,true);
			for (int i = 1; i < itemInfos.Length; i++)
			{
				GetItem(itemInfos[i], true,true);
			}
			// CloseBig nulls the selection, which is then set again to the first result.
			CloseBig();
			m_LastItemSelect = null;
			m_SelectedItem = b;
			b.Select();
		}
		public void Btn_CloseBig()
		{
			SoundManager.Instance.PlayEffect(SoundName.button);
			CloseBig();
		}
		#endregion
	}
}
