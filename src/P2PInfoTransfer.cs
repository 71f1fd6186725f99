/*
 * Exchanges player profiles between the peers of a P2P group and loads the assets those peers
 * need. The constructor snapshots the local hero's data into _myInfo, and Open must come next: it
 * creates the remote list, stores the send callback and sends _myInfo to the group with response
 * false. RecvInfo records each new peer once and answers a non-response message by sending _myInfo
 * straight back to that peer with response true, so both sides learn of each other. LoadAssets
 * prepares skills and pets for the recorded peers and calls back when two asynchronous loads
 * finish. RecvLeave marks a peer as left without removing it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Nettention.Proud;

public class P2PInfoTransfer
{
    /// <summary>
    /// How many asynchronous loads in LoadAssets must report before its callback runs.
    /// </summary>
    private const int closeAsyncLoadCount = 2;
    
    private HostID _localHostId;
    private int _maxCount;
    private P2PUserInfo _myInfo;
    private List<P2PUserInfo> _remoteInfos;
    private Action<HostID, P2PUserInfo, bool> _sendInfoCallback;
    
    public P2PInfoTransfer( HostID localHostId )
    {
        _localHostId = localHostId;
        SetMyInfo();
    }

    public List<P2PUserInfo> _RemoteInfos
    {
        get
        {
            return _remoteInfos;
        }
    }

    public P2PUserInfo _MyInfo
    {
        get
        {
            return _myInfo;
        }
    }

    private int FindInfoIndex(HostID hostID)
    {
        for( int i = 0; i < _remoteInfos.Count; ++i )
        {
            if (hostID == _remoteInfos[i]._HostID)
                return i;
        }
        return -1;
    }

    private void SetMyInfo()
    {
        int currentHeroSeq = CharacterManager.Instance._HeroSeq;
        // The int overload of Range excludes its upper bound, so the seed is 1 to 9999.
        _myInfo = new P2PUserInfo(CharacterManager.Instance._Hero._Info, GameInfo.Instance._userInfo._Sequence, VipBenefitInfo.Instance._VipLevel, CharacterSkillManager.Instance.GetEquipSkillCodeList(currentHeroSeq), PetManager.Instance.GetEquipedPetCodes(), UnityEngine.Random.Range(1, 10000));
    }

    public void Open( int maxCount, HostID p2pGroupID, Action<HostID, P2PUserInfo, bool> sendInfoCallback)
    {
        if (sendInfoCallback == null)
        {
            Debug.LogError("must sendInfoCallback");
            return;
        }

        _remoteInfos = new List<P2PUserInfo>();
        _maxCount = maxCount;
        _sendInfoCallback = sendInfoCallback;
        _sendInfoCallback(p2pGroupID, _myInfo, false);
    }

    public void LoadAssets( Action<List<P2PUserInfo>> callback )
    {
        foreach( var iter in _remoteInfos )
        {
            var skills = iter._SkillCodes;
            for( int i = 0; i < skills.Count; ++i )
            {
                if (skills[i] <= 0) continue;

                var skill = P2PPuppetSkillMaker.MakeSkillByScript(skills[i]);
                skill.SetEffectLevel(skills[i]);
                skill.PrepareAssets();

                var cskill = new CharacterSkill(i, skills[i], 1, i);
                CharacterSkillManager.Instance.AddSkill(iter._CharInfo._Sequence, cskill);
            }

            var pets = iter._PetCodes;
            for( int i = 0; i < pets.Count; ++i )
            {
                if (pets[i] <= 0) continue;

                SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePlayerPetAssets(pets[i]);
            }
        }

        int asyncLoadComplete = 0;
        // The lambda captures the counter. The first completion makes it 1 and returns, and the
        // second makes it 2 and fires the callback once.
        Action completedAssetLoad = () =>
        {
            asyncLoadComplete++;

            if (asyncLoadComplete != closeAsyncLoadCount)
                return;

            if (callback != null)
                callback(_remoteInfos);
        };

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadSharingCombatAssets(completedAssetLoad);
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerPetAssets(completedAssetLoad);

    }
    
	public bool RecvInfo(HostID remote, P2PUserInfo info, bool response)
    {
        if (remote == _localHostId)
            return false;

        // The check is strict: with _maxCount 4, a peer arriving while 4 are stored is still
        // added.
        if (_maxCount < _remoteInfos.Count)
        {
            Debug.LogError("_maxCount < _remoteInfos.Count");
            return false;
        }

        int index = FindInfoIndex(remote);
        // A host already stored gets no reply, which stops the exchange after one round trip.
        if (0 <= index)
            return false;

        info.SetHostID(remote);
        _remoteInfos.Add(info);
        if ( false == response && null != _sendInfoCallback )
            _sendInfoCallback(remote, _myInfo, true);
        
        return true;
    }

    public P2PUserInfo RecvLeave( HostID remote )
    {
        int index = FindInfoIndex(remote);
        if (index < 0)
        {
            Debug.LogError("not contains hostID : " + remote);
            return null;
        }

        // The entry stays in the list with its leave flag set, so counts and lookups still include
        // it.
        _remoteInfos[index].Leave();
        return _remoteInfos[index];
    }
}
