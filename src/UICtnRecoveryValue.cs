/*
 * Floating recovery number: sets _linearHeight to 150 and shows the value with a leading plus
 * sign.
 */
using UnityEngine;

public class UICtnRecoveryValue : UICtnCombatValueBase
{
	public UICtnRecoveryValue() : base()
	{

	}

	protected override void SetParameter()
	{
		_linearHeight = 150f;
	}
	
	protected override void Setting(string value)
	{
        _txtCount.Text = "+" + value;
	}
}
