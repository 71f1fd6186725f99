using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////////////////////
// State
/// <summary>
/// 상태 머신은 특정 상태(affair)에 대기중이다가
/// 입력(input) 이벤트가 발생하면
/// 출력(output) 이벤트를 일으키고
/// 상태-천이(state-drift)를 일으킨다
/// </summary>
/////////////////////////////////////////////////////////////////////////////////////////////////
public class State<T> where T : class
{
	/// <summary>
	/// Enter and Leave bracket the time a state is active; Update and LateUpdate run while it is
	/// current.
	/// </summary>
	public virtual void Enter(){}
	public virtual void Update (){}
	public virtual void LateUpdate(){}
	public virtual void Leave(){}
	
	/// <summary>
	/// Lets a state refuse a transition; the default always allows it.
	/// </summary>
	public virtual bool IsAbleChange(){ return true; }
	/// <summary>
	/// Returns true when the state handled the event; the default handles nothing.
	/// </summary>
	public virtual bool OnMessage( T sender, BaseEvent evt ) { return false; }
	public virtual void SetActionValue( params object[] args ) {}
}
