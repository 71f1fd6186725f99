/*
 * Shows a multi-result purchase: pets and items mixed in one object list, revealed one every 0.2 s
 * into one or two scroll rows, with OK and retry buttons. Create reuses an open container of this
 * name or builds one. Setup clears the old state, stores the inputs and calls CreateRandomRune,
 * which computes the page count, sets button state and the retry price through SetPageBtnState,
 * and starts the InsertSlots coroutine. Retry runs the static _retryAction supplied from outside;
 * OK or the back key closes and destroys the container.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;

public class UIResultBuyPet : UIContainerBase
{
    protected PackedSprite _imgBg;
    protected BTButton _btnFrame;
  
    protected SpriteText _imgTitle;

    protected UIScrollList _scrList1;
    protected UIScrollList _scrList2;

    protected UIButton _btnBg;
    protected UIButton _btnRetry;
    protected SpriteText _txtRetry;
    protected UIButton _btnOK;
    protected SpriteText _txtOK;
    protected UIButton _btnNext;
    protected SpriteText _txtNext;

    protected PackedSprite _discount_img;
    protected SpriteText _dis_txt;
    protected PackedSprite _imgPrice;

    /// <summary>
    /// _tableCode keys both the relay_discount lookup and GetPriceInfo.
    /// </summary>
    private int _tableCode;
    private int _ticketIndex;

    //상자 구하는데 사용됨
    private float _price;
    /// <summary>
    /// _price and _priceType are filled by GetPriceInfo in SetPageBtnState and drive the retry
    /// label.
    /// </summary>
    private UICashShopSlotBase.PriceType _priceType;
    private bool _isRetryEnable;
    
    /// <summary>
    /// Pages hold ten results: _lastPage is the result count divided by 10, at least 1.
    /// </summary>
    private int _currPage;
    private int _lastPage;
    /// <summary>
    /// Position of _scrList1 recorded by Setup; Clear moves both lists back to it after the two-row
    /// layout has shifted them.
    /// </summary>
    private Vector3 _scrInitLocalPosition;

    OBTARIX.Audio _normalAudio;
    OBTARIX.Audio _legendAudio;
    /// <summary>
    /// Static, so one handler is shared by every instance; outside code assigns it, and
    /// OnClickRetry calls it when set.
    /// </summary>
    public static System.Action _retryAction;

    /// <summary>
    /// Holds PetInfo and ItemBase entries; InsertSlot(object) sorts them by runtime type.
    /// </summary>
    private List<object> _Items = new List<object>();
    public UIResultBuyPet() { }

    /// <summary>
    /// Slot width used to size the single row: four results give an 800-wide viewable area.
    /// </summary>
    private static readonly float _SlotW = 200f;

    public static string GetDefaultName()
    {
        return "UIResultBuyPet";
    }

    /// <summary>
    /// Reuses a registered container of this name when one exists, so repeated purchases refill one
    /// popup; Setup then restarts its contents.
    /// </summary>
    public static UIResultBuyPet Create(int tableCode, List<object> items, int ticketIndex = 0, bool isRetryEnable = false)
    {
        UIResultBuyPet uiContainer;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            uiContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIResultBuyPet;
            uiContainer.Setup(tableCode, items, ticketIndex, isRetryEnable);
        }
        else
        {
            uiContainer = Create<UIResultBuyPet>(GetDefaultName(), (int)UIResource.Panel_Result_BuyRuneBox);
            uiContainer.Setup(tableCode, items, ticketIndex, isRetryEnable);
        }
        return uiContainer;
    }

    #region FrameProc

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        OnClickOK();
    }

    /// <summary>
    /// Destroys the container by name after the base close work, so a later Create builds a fresh
    /// one.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }


    /// <summary>
    /// Lookups are nested: _imgBg first, then the frame, lists and buttons under it; the price
    /// sprite sits inside the retry button and the discount text inside the discount image. Both
    /// buttons are wired to pointer handlers.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();


        _imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");

        _btnFrame = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_btnFrame");

		_imgTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnFrame.transform, "_imgTitle");

        _scrList1 = UIContainerRoot.FindChildComponent<UIScrollList>(_btnFrame.transform, "_scrList1");
        _scrList2 = UIContainerRoot.FindChildComponent<UIScrollList>(_btnFrame.transform, "_scrList2");


		_btnRetry = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnRetry", OnClickRetry);
        _txtRetry = UIContainerRoot.FindChildComponent<SpriteText>(_btnRetry.transform, "_txtRetry");
		_imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_btnRetry.transform, "_imgPrice");

		_discount_img = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBg.transform, "discount_img");
		_dis_txt = UIContainerRoot.FindChildComponent<SpriteText>(_discount_img.transform, "_dis_txt");

        _btnOK = UIContainerRoot.AddInputDelegate<UIButton>(_imgBg.transform, "_btnOK", OnClickOK);
        _txtOK = UIContainerRoot.FindChildComponent<SpriteText>(_btnOK.transform, "_txtOK");
    }

	#endregion



	/// <summary>
	/// Clear(true) runs before the new list is stored, removing old slots and the previous list's
	/// contents. The retry button is enabled, and the discount text filled, only when isRetryEnable
	/// is true.
	/// </summary>
	public void Setup(int tableCode, List<object> items, int ticketIndex, bool isRetryEnable) 
    {
        Clear(true);

        _Items = items;
        _tableCode = tableCode;
        _ticketIndex = ticketIndex;
		_isRetryEnable = isRetryEnable;

		// Recorded before InsertSlots shifts the lists, so its Clear call can put them back.
		_scrInitLocalPosition = _scrList1.transform.localPosition;

        _currPage = 1;
        _lastPage = 1;

        _btnRetry.controlIsEnabled = _isRetryEnable;

        if (_isRetryEnable) {
            _dis_txt.Text = LocalizationUtil.GetMent(920241007);
        }
        else {
            _dis_txt.Text = string.Empty;
        }

        _imgTitle.Text = LocalizationUtil.GetMent(920254803);
        
        CreateRandomRune();

        Open();
    }


    /// <summary>
    /// The result count sets the page range: 25 results give _lastPage 2, and 7 results give 0,
    /// raised to 1. The loading indicator is hidden once the coroutine starts, not when it ends.
    /// </summary>
    void CreateRandomRune()
    {
        gameObject.SetActive(false);

        UILoadingIndicator.Show();

        _currPage = 1;
        _lastPage = _Items.Count / 10;

        if (_lastPage == 0)
        {
            _lastPage = 1;
        }

        gameObject.SetActive(true);

        SetPageBtnState();

        // Filling always starts from the first result.
        SetScrList(0);

        UILoadingIndicator.Hide();
    }

    void SetScrList(int startIndex)
    {
        StopCoroutine("InsertSlots");
        StartCoroutine(InsertSlots(startIndex));
    }


    /// <summary>
    /// Hides OK, retry and the discount badge until every slot is revealed. Fewer than six
    /// remaining results go in a single row; otherwise the rows split five and five.
    /// </summary>
    IEnumerator InsertSlots(int startIndex)
    {
        Clear(false);
        _discount_img.gameObject.SetActive(false);

        _btnOK.gameObject.SetActive(false);
        _btnRetry.gameObject.SetActive(false);

        //뽑은만큼 슬롯 만들어줌
		if(_Items.Count - startIndex < 6)
		{
			// Single row: the viewable width becomes count times _SlotW, so 3 results give 600,
			// and the one-frame yield lets the list take that size before slots are added. This
			// branch inserts from index 0.
			_scrList1.viewableArea = new Vector2(_Items.Count * _SlotW, _scrList1.viewableArea.y);
            yield return null;

            for (int i = 0; i < _Items.Count; i++)
            {
                InsertSlot(_Items[i], _scrList1, i == 0);
                yield return new WaitForSeconds(0.2f);
            }
		}
       	else
       	{
			// The rows move apart by half the visible height plus 5: a height of 300 moves
			// _scrList1 up 155 and _scrList2 down 155.
			float scrPositionMovementY = (_scrList1.viewableArea.y / 2) + 5; //OrderedColumns는 padding 만큼 리스트를 더늘린다.

			_scrList1.transform.localPosition = new Vector2(_scrList1.transform.localPosition.x, _scrList1.transform.localPosition.y + scrPositionMovementY);
			_scrList2.transform.localPosition = new Vector2(_scrList2.transform.localPosition.x, _scrList2.transform.localPosition.y - scrPositionMovementY);

           yield return null;
           
            int idx = startIndex;
            // The first five go to the top row; this branch is only taken with at least six
            // results left, so indexes up to startIndex + 4 exist.
            for(;  idx < startIndex + 5; idx++ )
            {
                InsertSlot(_Items[idx], _scrList1, idx == 0);
                yield return new WaitForSeconds(0.2f);
            }
           
            // The rest go to the bottom row, stopping at ten from startIndex or at the end of the
            // list: 8 results put 3 here.
            for (; idx < (startIndex + 10) && idx < _Items.Count; idx++)
            {
                InsertSlot(_Items[idx], _scrList2, idx == 0);
                yield return new WaitForSeconds(0.2f);
            }
       	}

        _btnOK.gameObject.SetActive(true);
        _btnRetry.gameObject.SetActive(true);

		// The discount badge follows the table: any relay_discount above 0 shows it.
		int dis_count = (int)OBTARIX.DataTable.Instance.GetData(_tableCode, "relay_discount");
		if(dis_count > 0)
		{
			_discount_img.gameObject.SetActive(true);
		}
		else
		{
			_discount_img.gameObject.SetActive(false);
		}
    }


    /// <summary>
    /// Shows OK and retry only on the last page, applies a 0.9 price factor when relay_discount is
    /// positive, and writes the retry label according to the price type.
    /// </summary>
    void SetPageBtnState()
    {
        //뽑은만큼 OK 버튼이 보여짐
        if (_lastPage <= _currPage)
        {
			_btnOK.gameObject.SetActive(true);
			_btnRetry.gameObject.SetActive(true);
        }
        else
        {
            _btnOK.gameObject.SetActive(false);
			_btnRetry.gameObject.SetActive(false);
        }

        int dis_count = (int)OBTARIX.DataTable.Instance.GetData(_tableCode, "relay_discount");
		// temp stays 1.0 without a discount, so the retry price is unchanged.
		float temp = 1.0f;
		if(dis_count > 0)
		{
			temp = 0.9f;
			_discount_img.gameObject.SetActive(true);
		}
		else
		{
			_discount_img.gameObject.SetActive(false);
		}

		_txtOK.Text = LocalizationUtil.GetMent(920266301);

		//다시뽑기
        UICashShopSlotBase.GetPriceInfo(_tableCode, ref _priceType, ref _price);
        // With no price type the retry label is text only and the price sprite is hidden.
        if (UICashShopSlotBase.PriceType.None == _priceType)
        {
			_imgPrice.gameObject.SetActive(false);
			_txtRetry.Text = LocalizationUtil.GetMent(920266303);
        }
        else if (UICashShopSlotBase.PriceType.Cash == _priceType)
        {
			// The discount applies only when retry is enabled, and it rounds up: 99 becomes 89.1,
			// then 90.
			int convertValue;
			if (_isRetryEnable == true)
			{
				//다시뽑기가 활성화되면 다시뽑기에 적용된 할인율을 적용한다
				convertValue = Mathf.CeilToInt(_price * temp);
			}
			else
			{
				convertValue = Mathf.CeilToInt(_price);
			}

            _imgPrice.gameObject.SetActive(false);
            // The currency prefix length is passed as stopIndex so grouping commas never land
            // inside the prefix; 12345 becomes the prefix plus 12,345.
            string price = "￥ " + convertValue.ToString();

            SetPriceText(price, "￥ ".Length);
        }
        else
        {

			int convertValue;
			if (_isRetryEnable == true)
			{
				//다시뽑기가 활성화되면 다시뽑기에 적용된 할인율을 적용한다
				convertValue = Mathf.CeilToInt(_price * temp);
			}
			else
			{
				convertValue = Mathf.CeilToInt(_price);
			}

            // Other price types show sprite frame (type value minus one) beside the plain grouped
            // number.
            _imgPrice.PlayAnim((int)_priceType - 1);
            SetPriceText(convertValue.ToString(), 0);
        }
    }

    /// <summary>
    /// Inserts a comma every 3 digits from the right, stepping 3 since earlier positions stay put. For
    /// 1234567, commas go in at 4 and then 1, giving 1,234,567. No comma goes at or before
    /// stopIndex.
    /// </summary>
    protected void SetPriceText(string price, int stopIndex = 0)
    {
        // With a prefix, for ￥ 1234 (length 6, stopIndex 2) the comma goes in at 3, and the next
        // step, 0, ends the loop.
        int start = price.Length - 3;
        for (int i = start; stopIndex < i; i -= 3)
        {
            price = price.Insert(i, ",");
        }

        _txtRetry.Text = price;
    }

    /// <summary>
    /// Ranks above 3 play the legend effect, stopping any held legend handle first; other ranks
    /// play the normal effect.
    /// </summary>
    void PlayRuneSound(PetInfo item, bool isPlayNormalSound)
    {
        if (item._petRank > 3)
        {
            if(_legendAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_legendAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend);
        }
        else
        {
            if (_normalAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_normalAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
        }
    }

    /// <summary>
    /// Item ranks come from the item table; a null rank plays the normal effect.
    /// </summary>
    void PlayRuneSound(ItemBase item, bool isPlayNormalSound)
    {
        if (item._ItemTableInfo.GetRank != null && (int)item._ItemTableInfo.GetRank.RankValue > 3)
        {
            if (_legendAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_legendAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_legend);
        }
        else
        {
            if (_normalAudio != null)
            {
                OBTARIX.SoundManager.Instance.Stop(_normalAudio);
            }

            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
        }
    }
    
    /// <summary>
    /// Anything that is neither a PetInfo nor an ItemBase, including null, adds no slot.
    /// </summary>
    void InsertSlot(object item, UIScrollList scrList, bool isPlayNormalSound)
    {
        PetInfo petInfo = item as PetInfo;
        ItemBase itemInfo = item as ItemBase;

        if (petInfo != null)
        {
            InsertSlot(petInfo, scrList, isPlayNormalSound);
        }
        else if (itemInfo != null)
        {
            InsertSlot(itemInfo, scrList, isPlayNormalSound);
        }
    }

    /// <summary>
    /// Each result gets its own UIResultBuyItemRoot in the given list, and the sound plays before
    /// the slot is filled.
    /// </summary>
    void InsertSlot(PetInfo item, UIScrollList scrList, bool isPlayNormalSound)
    {
        if (item == null) return;

        PlayRuneSound(item, isPlayNormalSound);
        UIResultBuyItemRoot root = UIResultBuyItemRoot.Create(scrList);
        UIResultBuyItemBase slot =  root.GetEmptySlot();
        slot.InsertResultItemSlot(item);
    }

    void InsertSlot(ItemBase item, UIScrollList scrList, bool isPlayNormalSound)
    {
        if (item == null) return;

        PlayRuneSound(item, isPlayNormalSound);
        UIResultBuyItemRoot root = UIResultBuyItemRoot.Create(scrList);
        UIResultBuyItemBase slot = root.GetEmptySlot();
        slot.InsertResultItemSlot(item);
    }

    /// <summary>
    /// Removes all slots from both lists and moves both lists back to the recorded _scrList1
    /// position, undoing the two-row shift; passing true also empties _Items.
    /// </summary>
    private void Clear(bool clearResultRuneList)
    {
        if (clearResultRuneList == true)
        {
            _Items.Clear();
        }
        
        if (0 < _scrList1.Count)
        {
            _scrList1.ClearList(true);
        }

        if (0 < _scrList2.Count)
        {
            _scrList2.ClearList(true);
        }

        _scrList1.transform.localPosition = _scrInitLocalPosition;
        _scrList2.transform.localPosition = _scrInitLocalPosition;


    }

    /// <summary>
    /// Acts on taps only. The loading indicator is shown around the retry handler; if no handler is
    /// set, the tap only plays its feedback.
    /// </summary>
    protected void OnClickRetry(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, delegate()
            {
            });

            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            UILoadingIndicator.Show();

            if (_retryAction != null)
            {
                _retryAction();
            }

			UILoadingIndicator.Hide();
        }
    }



    protected void OnClickOK(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOK();
        }
    }

    /// <summary>
    /// Shared by the OK button and the back key; Close is called right after starting the click
    /// animation rather than from its empty callback.
    /// </summary>
    void OnClickOK()
    {
        UIContainerRoot.PlayClickAction(_btnOK.transform, delegate()
        {
        });

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        Close();
    }
}
