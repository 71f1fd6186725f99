/*
 * Numbered step adding two step fields, both defaulting to 100.
 */
using UnityEngine;

using Constants;

[ExecuteInEditMode]
public class QuestStep : QuestStepBase
{
	public int Step_InEditorParam = 100;

	[HideInInspector]
	public int _Step = 100;
}
