/*
 * Holds one special attendance record: its type (None, New or Comeback), a count, and start and
 * end dates stored as raw strings. Anyone can read the values, but only the setters or subclasses
 * write them; UserInfo creates the object when it is first needed.
 */
using UnityEngine;

public class SpecialAttend
{
	public enum AttendType
	{
		None,
		New,
		Comeback
	}

	public SpecialAttend.AttendType _AttendType
	{
		get;
		protected set;
	}

	public int _Count
	{
		get;
		protected set;
	}

	public string _StartDate
	{
		get;
		protected set;
	}

	public string _EndDate
	{
		get;
		protected set;
	}

	public void SetAttendType(SpecialAttend.AttendType attendType)
	{
		this._AttendType = attendType;
	}

	public void SetCount(int count)
	{
		this._Count = count;
	}

	public void SetStartDate(string date)
	{
		this._StartDate = date;
	}

	public void SetEndDate(string date)
	{
		this._EndDate = date;
	}
}
