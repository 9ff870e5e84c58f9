/*
 * Item tile inside the shop: it builds an ItemMerchandise from its e_ItemInfo, shows caption and
 * description, and refreshes the buy button and price each time it is enabled. A buy goes through
 * pInfo.BuyMerchandise. On success the per-game buy count rises, the tile and coin display refresh
 * and a success line is shown; otherwise a failure line is shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop 캔버스에 뿌려질 아이템 프리팹에 붙일 스크립트
/// 실제 아이템을 구매하는 부분또한 여기에 덧붙임
/// </summary>
public class Canvas_ShopItem : MonoBehaviour
{
	Canvas_Shop shop;

	#region SERIALIZED FIELD
	#region ITEM INFO
	[Space]
	[Header("상품 종류")]
	public E_ItemInfo e_ItemInfo;
	#endregion
	#region OTHERS
	[ReadOnly(false)]
	public ItemMerchandise merchandise;
	#endregion
	#region CONTROL
	[Space]
	[Header("컨트롤")]
	public Button Button_Buy;
	public Text Text_Caption;
	public Text Text_Content;
	public Text Text_Price;
	#endregion
	#endregion

	public void Awake()
	{
		shop = GetComponentInParent<Canvas_Shop>();
		Button_Buy.onClick.AddListener(OnButtonBuy);
		// Built from e_ItemInfo as set on the tile before Awake; caption and description are
		// written once here.
		merchandise = new ItemMerchandise(e_ItemInfo);
		Text_Caption.text = merchandise.GetCaption();
		Text_Content.text = merchandise.GetExplaination();
	}

	public void OnEnable()
	{
		ButtonActiveCheck();
		SetPrice();
	}

	/// <summary>
	/// 게임 종료시 혹은 게임에서 나갈 시 호출되도록 설계함
	/// </summary>
	public void Clear()
	{
		// Resets the per-game count that OnButtonBuy raises on each successful purchase.
		merchandise.buyCountDruingOneGame = 0;
	}

	#region EVENT
	void OnButtonBuy()
	{
		MonoSingletone<SM>.inst.PlaySfx_BtnClick();
		bool result = MonoSingletone<GM>.inst.pInfo.BuyMerchandise(merchandise);

		if (result)
		{
			// Raised before ButtonActiveCheck and SetPrice so both refresh after the purchase is
			// counted.
			merchandise.buyCountDruingOneGame++;
			ButtonActiveCheck();
			SetPrice();
			string msg = merchandise.GetCaption() + "\n\r"
				+ DataSheet<E_TextInfo, TextInfo>.dic[E_TextInfo.ItemBuySuccess].GetContent(GM.lang);
			MonoSingletone<Canvas_LineMsg>.inst.DrawMsg(msg, 1.3f);
			MonoSingletone<Canvas_Coin>.inst.UpdateCoin(MonoSingletone<GM>.inst.pInfo.coinCount);
			MonoSingletone<GM>.inst.ItemCheck();
		}
		else
		{
			MonoSingletone<Canvas_LineMsg>.inst.DrawMsg(
				DataSheet<E_TextInfo,TextInfo>.dic[E_TextInfo.ItemBuyFail].GetContent(GM.lang), 1.3f);
		}
	}
	#endregion

	/// <summary>
	/// 턴 한정 아이템은 중복구매를 방지하기 위한 처리
	/// </summary>
	public void ButtonActiveCheck()
	{
		//
		//  분기조건
		//		1. 턴 한정 아이템
		//			1-1. 아직 구매하지 않았거나
		//			1-2. 구매했으나 다 사용했거나
		//
		if (merchandise.itemInfo.isTurnBaseItem)
		{
			// Only turn-based items are checked: a match by seqNum among the player's owned
			// merchandise with at least one turn left disables buying, and no match enables it.
			ItemMerchandise item = MonoSingletone<GM>.inst.pInfo.myMercahndises.Find(
				(x) => x.itemInfo.seqNum == merchandise.itemInfo.seqNum);

			if (item == null)
			{
				Button_Buy.interactable = true;
			}
			else
			{
				if (item.remainTurnCount >= 1)
				{
					Button_Buy.interactable = false;
				}
			}
		}
	}

	public void SetPrice()
	{
		Text_Price.text = merchandise.PriceCurrent.ToString();
	}
}
