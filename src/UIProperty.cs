/*
 * Builds the top currency bar. Create makes the container, opens it and then calls Setup, which
 * spawns the hero coin, gem, gold and stamina title buttons at fixed local offsets and refreshes
 * them. OpenProccess registers the bar in UIControlManager's property list, and CloseProccess
 * removes it and destroys the container, so other code reaches a live bar through that manager.
 * Refresh, PropertyLock and PlayPropertyAnim each pass one call on to whichever buttons exist.
 */
using UnityEngine;

/// <summary>
/// 재화 property ui class
/// </summary>
public class UIProperty : UIContainerBase, 
										IUIProperty
{
	#region member variable
	protected UIBtnTitleHeroCoin _heroCoin = null;
	protected UIBtnTitleGem _gem = null;
	protected UIBtnTitleGold _gold = null;
	protected UIBtnTitleStamina _stamina = null;
	protected GameObject _parentUIObj = null;
	#endregion

	public static string GetDefaultName() { return "UIProperty"; }
	#region member function
	public static UIProperty Create()
	{
		// Open comes before Setup, so until Setup runs all four button fields are still null,
		// which is why each method that loops over the buttons checks them first.
		UIProperty ui = UIContainerBase.Create<UIProperty>(GetDefaultName (), 351158, false, null);
		ui.Open ();
		ui.Setup ();
		return ui;
	}

	override protected void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	override protected void OpenProccess ()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.AddPropertyList ( this);
	}

	public void Setup()
	{
		_heroCoin = UIBtnTitleHeroCoin.Create (this.transform, new Vector3( 40f, -35f, -10f), _parentUIObj);
		_gem = UIBtnTitleGem.Create (this.transform, new Vector3( 235f, -35f, -10f), _parentUIObj);
		_gold = UIBtnTitleGold.Create (this.transform, new Vector3( 450f, -35f, -10f), _parentUIObj);
		_stamina = UIBtnTitleStamina.Create (this.transform, new Vector3( -191f, -35f, -10f), _parentUIObj);
		Refresh ();
	}

	override public void Refresh()
	{
		if (_heroCoin != null) {
			_heroCoin.Refresh ();
		}

		if (_gem != null) {
			_gem.Refresh ();
		}

		if (_gold != null) {
			_gold.Refresh ();
		}

		if (_stamina != null) {
			_stamina.Refresh ();
		}
	}

	public void IRefreshProperty()
	{
		Refresh ();
	}

	public void PlayPropertyAnim(bool playGem, bool playGold, bool playCoin, bool playStamina, bool playPowder, bool playPremiumPowder, bool playAsyncLeagueCoin, bool playSyncCoin)
	{
		// Only the gem, gold, coin and stamina flags have a button in this class. Unity's object
		// truth test also skips buttons that were destroyed.
		if (playGem && _gem) _gem.PlayAnim();
		if (playGold && _gold) _gold.PlayAnim();
		if (playCoin && _heroCoin) _heroCoin.PlayAnim();		
		if (playStamina && _stamina) _stamina.PlayAnim();
	}

	public static void CallPropertyLock(bool isLock)
	{
		// Finds the live bar by its default name; when none exists the call does nothing.
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIProperty.GetDefaultName()))
		{
			UIProperty ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIProperty.GetDefaultName()) as UIProperty;
			
			if(ui != null)
				ui.PropertyLock(isLock);
		}
	}

	public void PropertyLock(bool isLock)
	{
		if(_heroCoin != null)
			_heroCoin.BlockState(isLock);
		
		if(_gem != null)
			_gem.BlockState(isLock);
		
		if(_gold != null)
			_gold.BlockState(isLock);
		
		if(_stamina != null)
			_stamina.BlockState(isLock);
	}

	override protected void CloseProccess ()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.RemovePropertyList ( this);
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
	}

	#endregion
}
