/// <summary>
/// UI object contract: visibility and enable flags, open and close, show and hide tweens, and
/// refresh.
/// </summary>
public interface IUIObjectBase
{
	bool IsVisible { get; set; }

	bool ControlIsEnable { get; set; }

	void Open();

	void Close();

	void ShowTween();

	void HideTween();

	void Refresh();
}
