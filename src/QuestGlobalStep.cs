/*
 * Step with no number that QuestBase drives alongside the current step.
 */
using UnityEngine;


[ExecuteInEditMode]
public class QuestGlobalStep : QuestStepBase
{

}
