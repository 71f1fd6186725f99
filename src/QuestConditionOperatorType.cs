/// <summary>
/// How a quest's complete conditions combine.
/// </summary>
public enum QuestConditionOperatorType
{
    And = 0,
    Or,
}
