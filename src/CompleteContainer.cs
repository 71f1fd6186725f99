/// <summary>
/// Pairs a completion condition with the functor that CompleteFunctor.Construct builds for it, and
/// SetConditon replaces both together so the pair stays matched.
/// </summary>
public class CompleteContainer
{
	public CompleteCondition _CompleteCondition
	{
		get; protected set;
	}

	public CompleteFunctor _CompleteFunctor
	{
		get; protected set;
	}


	public CompleteContainer(CompleteCondition condition)
	{
		SetConditon(condition);
	}

	/// 완료 조건 세팅.
	public void SetConditon(CompleteCondition condition)
	{
		_CompleteCondition = condition;
		_CompleteFunctor = CompleteFunctor.Construct(condition);
	}
}
