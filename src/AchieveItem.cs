/*
 * Drives one achievement row in a UI hierarchy: a description text, an optional count text, a
 * completion image and a progress bar used as a strike line over failed text. SetChild looks up
 * the row's child components and blanks them. SetInfo fills the texts and fixes whether the row is
 * a counting row, which UpdateInfo relies on. SetAchieveState recolours the texts, plays the image
 * frame and sizes the strike line for the given state.
 */
using UnityEngine;

public class AchieveItem
{
	public UnityEngine.Transform	_container;

	private SpriteText				_txtAchieveMent;
	private SpriteText				_txtAchieveCount;
	private PackedSprite			_imgComplete;
	private UIProgressBar			_pbFailLine;

	/// <summary>
	/// Stays at eOnlyMent, the enum's default, until SetInfo runs, so UpdateInfo ignores count
	/// updates before then.
	/// </summary>
	private AchieveItem.eAchieveType			_eItemType;

	private UnityEngine.Color		_txtNoneColor		= new Color( 1f, 1f, 1f );
	private UnityEngine.Color		_txtFailColor		= new Color( 0.4f, 0.4f, 0.4f );
	private UnityEngine.Color		_txtCompleteColor	= new Color( 0.0f, 1f, 0f );

	private const int				_MentDefaultMaxWidth	= 260;
	private const int				_MentOnlyMaxWidth		= 330;

	public AchieveItem()
	{
	}

	public AchieveItem( UnityEngine.Transform parent ,string name )
	{
		SetChild( parent, name );
	}

	public void SetChild( UnityEngine.Transform parent, string name )
	{
		// If the named child is missing, every component field stays null and SetInfo later
		// returns early.
		_container   		= parent.FindChild( name );

		if( _container != null )
		{
			_txtAchieveMent		= UIContainerRoot.FindChildComponent<SpriteText>( _container, "_txtAchieveMent" );
			_txtAchieveCount	= UIContainerRoot.FindChildComponent<SpriteText>( _container, "_txtAchieveCount" );
			_imgComplete		= UIContainerRoot.FindChildComponent<PackedSprite>( _container, "_imgComplete" );
			_pbFailLine			= UIContainerRoot.FindChildComponent<UIProgressBar>( _container, "_imgFailProgressBar" );

			ResetData();
		}
	}

	private void ResetData()
	{
		_txtAchieveMent.Text	= string.Empty;
		_txtAchieveCount.Text	= string.Empty;
		_pbFailLine.Value		= 0f;
		_imgComplete.PlayAnim( (int)eIMG_TYPE.eNONE );
	}

	public void SetInfo( string ment, string count = "" )
	{
		if( _txtAchieveMent == null || _txtAchieveCount == null ) return;

		_txtAchieveMent.Text	= ment;
		_txtAchieveCount.Text	= count;

		int iMaxWidth			= 0;

		// An empty count marks a description-only row, which gets the wider 330 limit and hides
		// the count text; any other count gives a counting row limited to 260.
		bool isShowCountingText = ( count != string.Empty ) ? true : false;

		if( isShowCountingText == false )
		{
			_eItemType = eAchieveType.eOnlyMent;
			iMaxWidth = _MentOnlyMaxWidth;
		}
		else
		{
			_eItemType = eAchieveType.eCounting;
			iMaxWidth = _MentDefaultMaxWidth;
		}

		_txtAchieveMent.maxWidth = 0;
		GameUtil.AutoChangeSpriteText( _txtAchieveMent, iMaxWidth, 22f, 16f );

		_txtAchieveCount.gameObject.SetActive( isShowCountingText );
	}

	public void UpdateInfo( string strUpdate, AchiveState state )
	{
		if( _eItemType == eAchieveType.eCounting )
		{
			_txtAchieveCount.Text = strUpdate;
		}

		SetAchieveState( state );
	}

	public void SetAchieveState( AchiveState state )
	{
		Color setColor	= _txtNoneColor;
		int iImg		= (int)eIMG_TYPE.eNONE;
		bool isFail		= false;
		float txtLen	= 0f;

		switch( state )
		{
		case AchiveState.eState_Complete:
			setColor = _txtCompleteColor;
			iImg = (int)eIMG_TYPE.eCOMPLETE;
			break;
		case AchiveState.eState_Failed:
			setColor = _txtFailColor;
			isFail = true;
			break;
		case AchiveState.eState_AlreadyCompleted:
			setColor = _txtCompleteColor;
			iImg = (int)eIMG_TYPE.eCOMPLETE;
			break;
		}

		if( _txtAchieveMent != null )
		{
			_txtAchieveMent.SetColor( setColor );
			// Estimates the drawn width as the character count times the character size truncated
			// to an int.
			txtLen = _txtAchieveMent.Text.Length * (int)_txtAchieveMent.characterSize;
		}
		
		if( _pbFailLine != null )
		{
			_pbFailLine.gameObject.SetActive( isFail );

			if( isFail == true )
			{
				// The strike covers the estimated text width as a fraction of the bar, clamped to
				// 0..1; for example 20 characters at size 10 over a 400-wide bar give 0.5.
				float failLine	= txtLen / _pbFailLine.width;

				if( failLine > 1.0f )
				{
					failLine = 1f;
				}
				else if( failLine < 0f )
				{
					failLine = 0f;
				}
				
				_pbFailLine.Value = failLine;
			}
		}

		if( _txtAchieveCount != null )
		{
			_txtAchieveCount.SetColor( setColor );
		}

		if( _imgComplete != null )
		{
			_imgComplete.PlayAnim( iImg );
		}
	}

	public bool IsCompleteItem()
	{
		return true;
	}

	public enum eAchieveType : int
	{
		eOnlyMent,
		eCounting,
	}

	private enum eIMG_TYPE : int
	{
		eNONE,
		eCOMPLETE,
	}
}
