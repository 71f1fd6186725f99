/*
 * Trigger combine operators: Or is 0 and And is 1, the reverse of OperatorType.
 */
using UnityEngine;

public enum QuestTriggerOperatorType
{
    Or,
    And,
}
