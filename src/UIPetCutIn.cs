/*
 * Plays a pet cut-in. Create destroys any existing container with the same default name, creates a
 * new one and calls Setup. Setup starts the root Animation, swaps in the pet's silhouette and
 * slide-icon sprites, and shows the active skill name read from the data table. The container
 * opens itself in _Awake and destroys itself when closed.
 */
using OBTARIX;
using UnityEngine;

public class UIPetCutIn
    : UIContainerBase
{
	protected PackedSprite _imgBg;

	protected SpriteText _txtSkill;

	protected SimpleSprite _imgSilhouette;

	protected SimpleSprite _imgPet;

	public static string GetDefaultName()
	{
		return "UIPetCutIn";
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = false;
	}

	protected override void _Awake()
	{
		base.Open();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
	}

	public static UIPetCutIn Create(int petCode)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPetCutIn.GetDefaultName()))
		{
			// Replacing the container rather than reusing it keeps at most one cut-in under this
			// name.
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIPetCutIn.GetDefaultName(), null);
		}
		UIPetCutIn uIPetCutIn = UIContainerBase.Create<UIPetCutIn>(UIPetCutIn.GetDefaultName(), 351153, false, null);
		uIPetCutIn.Setup(petCode);
		return uIPetCutIn;
	}

	protected override void SetChild()
	{
        base.SetChild();
		this._imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(base.transform, "_imgBg");
		// _txtSkill and _imgSilhouette are looked up under _imgBg and _imgPet, so those parents
		// must be resolved first.
		this._txtSkill = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBg.transform, "_txtSkill");
		this._imgPet = UIContainerRoot.FindChildComponent<SimpleSprite>(base.transform, "_imgPet");
		this._imgSilhouette = UIContainerRoot.FindChildComponent<SimpleSprite>(this._imgPet.transform, "_imgSilhouette");
	}

	public void Setup(int petCode)
	{
		Animation component = base.transform.GetComponent<Animation>();
		component.Play();
		this.ChangeSimpleSprite(this._imgSilhouette, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCode, "silhouette"), 386, 134, false, null, true);
		this.ChangeSimpleSprite(this._imgPet, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCode, "icon_slideIcon"), 386, 134, false, null, true);
		int num = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCode, "active_skill_code");
		// The skill label is written only when the pet's active skill code exists in the table,
		// and otherwise it keeps its prefab text.
		if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(num))
		{
			this._txtSkill.Text = LocalizationUtil.FindName(num);
		}
	}
}
