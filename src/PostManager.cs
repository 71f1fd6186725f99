using System.Collections.Generic;

/// <summary>
/// The mailbox: the mails of the list type shown (game mails or stamina gifts), the requests that
/// fetch and accept them, and the mailbox window's refresh.
/// </summary>
public class PostManager : SingletonGameObjectBase<PostManager>
{
    public PostProtocol.ListType _CurPostType = PostProtocol.ListType.None;

    public List<PostInfo> _PostInfoList = new List<PostInfo>();

    /// <summary>
    /// Keeps the mail; a mail already held (same sequence) is replaced.
    /// </summary>
    public void AddPost(PostInfo post)
    {
        if (post == null)
        {
            return;
        }
        RemovePost(post._PostSeq);
        _PostInfoList.Add(post);
    }

    private void RemovePost(int postSeq)
    {
        _PostInfoList.RemoveAll((PostInfo info) => info._PostSeq == postSeq);
    }

    /// <summary>
    /// Opens the mailbox on the game mails.
    /// </summary>
    public void EnterPostBox()
    {
        if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPostBox.GetDefaultName()))
        {
            UIPostBox.Create();
        }
        InformsPost(PostProtocol.ListType.Game);
    }

    /// <summary>
    /// Fetches the mails of the list type; they replace the ones held.
    /// </summary>
    public void InformsPost(PostProtocol.ListType listType)
    {
        _CurPostType = listType;
        _PostInfoList.Clear();
        ProtocolManager.Instance.postProtocol.RequestInforms(listType, (bool isSuccess) =>
        {
            UIRefresh();
        });
    }

    /// <summary>
    /// Asks whether unread mails wait; the callback gets the request's result.
    /// </summary>
    public void CheckUnReadPost(System.Action<bool> afterEvent)
    {
        ProtocolManager.Instance.postProtocol.RequestUnReadCount(afterEvent);
    }

    /// <summary>
    /// Takes the mail: once the server pays it out, it leaves the list.
    /// </summary>
    public void AcceptPost(int postSeq, System.Action<bool> afterEvent)
    {
        ProtocolManager.Instance.postProtocol.RequestAccept(_CurPostType, postSeq, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                RemovePost(postSeq);
                UIRefresh();
            }
            if (afterEvent != null)
            {
                afterEvent(isSuccess);
            }
        });
    }

    /// <summary>
    /// Takes every mail of the list type shown.
    /// </summary>
    public void AcceptAllPosts(System.Action<bool> afterEvent)
    {
        ProtocolManager.Instance.postProtocol.RequestAcceptAllPosts(_CurPostType, (bool isSuccess) =>
        {
            if (isSuccess)
            {
                _PostInfoList.Clear();
                UIRefresh();
            }
            if (afterEvent != null)
            {
                afterEvent(isSuccess);
            }
        });
    }

    /// <summary>
    /// Shows the mails held in the open mailbox, on the tab of the list type.
    /// </summary>
    public void UIRefresh()
    {
        UIPostBox ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPostBox.GetDefaultName()) as UIPostBox;
        if (ui == null)
        {
            return;
        }

        ui.ClearPosts();
        for (int i = 0; i < _PostInfoList.Count; i++)
        {
            ui.InsertPost(_PostInfoList[i]);
        }
        if (_CurPostType != PostProtocol.ListType.None)
        {
            ui.SwitchTap(_CurPostType, false);
        }
        else
        {
            ui.CompleteInsert();
        }
    }
}
