/// <summary>
/// And is 0 and Or is 1, the reverse of QuestTriggerOperatorType.
/// </summary>
public enum OperatorType : int
    {
        And,
        Or,
    }
