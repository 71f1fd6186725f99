/*
 * Holds every loaded character in a dictionary keyed by its info sequence and updates each of them
 * every frame. Each Create* method goes through CreateCharacter, which builds the type, sets its
 * info and registers it. The typed variants then add vip and forge data and start actor creation,
 * passing the typed object to the caller's callback. The hero is found through _HeroSeq and cached
 * in _hero. SetHeroSeq clears the cache, and AddCharacter refreshes it when the hero's entry is
 * replaced.
 */
using UnityEngine;

public class CharacterManager : SingletonGameObjectBase<CharacterManager>
{
    public int _HeroSeq { get; protected set; }
    private Hero _hero;
    /// <summary>
    /// Looked up lazily: the first read after SetHeroSeq fetches the hero from the dictionary. The
    /// result is null if no character has that sequence or it is not a Hero.
    /// </summary>
    public Hero _Hero
    {
        get
        {
            if (_hero == null && IsExistCharacter(_HeroSeq))
            {
                _hero = GetCharacter(_HeroSeq) as Hero;
            }
            return _hero;
        }
    }

    private System.Collections.Generic.Dictionary<int, CharacterBase> _characterList = new System.Collections.Generic.Dictionary<int, CharacterBase>();

    #region 메모리 할당 및 컴포넌트 초기화
    /// <summary>
    /// SetInfo must run before AddCharacter, because the dictionary key is read from
    /// _Info._Sequence.
    /// </summary>
    public CharacterBase CreateCharacter(CharacterInfo info, CharacterType heroType)
    {
        CharacterBase character = null;
        switch (heroType)
        {
            case CharacterType.Hero:
                character = new Hero();
                break;
            case CharacterType.FakePartyHero:
                character = new FakePartyHero();

                break;
            case CharacterType.Puppet:
                character = new Puppet();
                break;
            case CharacterType.P2PPuppet:
                character = new P2PPuppet();
                break;
            case CharacterType.AsyncPvpHero:
                character = new AsyncPvpHero();
                break;
        }
        character.SetInfo(info);
        AddCharacter(character);
        return character;
    }

    public Hero CreateHero(CharacterInfo info)
    {
        return CreateCharacter(info, CharacterType.Hero) as Hero;
    }

    public FakePartyHero CreateFakePartyHero(CharacterInfo info, int charSeq, Vector3 position,
                                                Vector3 look, int vipLevel, int weaponeForgeLevel,
                                                System.Action<FakePartyHero> completeAction)
    {
        FakePartyHero FakePartyHero = CreateCharacter(info, CharacterType.FakePartyHero) as FakePartyHero;
        // The weaponeForgeLevel argument is replaced by the value from GameUtil for this
        // character's sequence.
        weaponeForgeLevel = GameUtil.GetWeaponForgeLevel(info._Sequence);
        FakePartyHero.SetOtherInfo(vipLevel, weaponeForgeLevel);
        FakePartyHero.CreateActor(charSeq, position, look, completeAction);
        return FakePartyHero;
    }

    public Puppet CreatePuppet(CharacterInfo info, bool isOnlyDummy, int userSeq,
        Vector3 position, Vector3 look, int vipLevel, int weaponeForgeLevel, System.Action<Puppet> completeAction)
    {
        Puppet puppet = CreateCharacter(info, CharacterType.Puppet) as Puppet;
        puppet.SetOtherInfo(vipLevel, weaponeForgeLevel);
        // The wrapper lets callers pass a null callback. isOnlyDummy passes straight through to
        // the puppet.
        puppet.CreateActor(isOnlyDummy, userSeq, position, look, delegate
        {
            if (completeAction != null)
            {
                completeAction(puppet);
            }
        });
        return puppet;
    }

    public P2PPuppet CreateP2PPuppet(CharacterInfo info, int userSeq,
        Vector3 position, Vector3 look, int vipLevel, int weaponeForgeLevel, System.Action<P2PPuppet> completeAction)
    {
        P2PPuppet puppet = CreateCharacter(info, CharacterType.P2PPuppet) as P2PPuppet;
        puppet.SetOtherInfo(vipLevel, weaponeForgeLevel);
        puppet.CreateActor(userSeq, position, look, delegate
        {
            if (completeAction != null)
            {
                completeAction(puppet);
            }
        });
        return puppet;
    }

    public AsyncPvpHero CreateAsyncPvpHero(CharacterInfo info, int userSeq,
        Vector3 position, Vector3 look, int vipLevel, int weaponeForgeLevel, System.Action<AsyncPvpHero> completeAction)
    {
        AsyncPvpHero asyncPvpHero = CreateCharacter(info, CharacterType.AsyncPvpHero) as AsyncPvpHero;
        asyncPvpHero.SetOtherInfo(vipLevel, weaponeForgeLevel);
        // The callback's argument is ignored; the caller always receives the instance created
        // here.
        asyncPvpHero.CreateActor(userSeq, position, look, delegate (AsyncPvpHero a)
        {
            if (completeAction != null)
            {
                completeAction(asyncPvpHero);
            }
        });
        return asyncPvpHero;
    }

    #endregion

    #region 캐릭터 정보를 가져오는 함수들
    /// <summary>
    /// 해당 시퀀스를 가진 캐릭터가 있는 지 확인
    /// </summary>
    /// <param name="charSeq">캐릭터 시퀀스</param>
    /// <returns>true: 있음, false: 없음</returns>
    public bool IsExistCharacter(int charSeq)
    {
        if (_characterList.ContainsKey(charSeq) == false)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 캐릭터를 얻어옴
    /// </summary>
    /// <param name="charSeq">캐릭터 시퀀스</param>
    /// <returns>null: 실패, 그외:성공</returns>
    public CharacterBase GetCharacter(int charSeq)
    {
        if (IsExistCharacter(charSeq) == false)
        {
            return null;
        }
        return _characterList[charSeq];
    }

    /// <summary>
    /// 캐릭터를 얻어옴
    /// </summary>
    /// <param name="name">캐릭터의 닉네임</param>
    /// <returns>null: 실패, 그외:성공</returns>
    public CharacterBase GetCharacter(string name)
    {
        System.Collections.Generic.Dictionary<int, CharacterBase>.Enumerator character = _characterList.GetEnumerator();
        while (character.MoveNext())
        {
            CharacterBase target = character.Current.Value;
            if (target._Info._Name == name)
            {
                return target;
            }
        }
        return null;
    }

    /// <summary>
    /// 가지고 있는 캐릭터의 수
    /// </summary>
    /// <returns>캐릭터의 수</returns>
    public int GetCharacterCount()
    {
        return _characterList.Count;
    }

    /// <summary>
    /// 인덱스로 캐릭터 포인터 얻기
    /// iterator 를 위한 함수
    /// </summary>
    /// <param name="index">리스트 내에서 index</param>
    /// <returns>캐릭터 포인터</returns>
    public CharacterBase GetCharacterByIndex(int index)
    {
        int i = 0;
        System.Collections.Generic.Dictionary<int, CharacterBase>.Enumerator character = _characterList.GetEnumerator();
        while (character.MoveNext())
        {
            if (i == index)
                return character.Current.Value;
            i++;
        }
        return null;
    }

    /// <summary>
    /// 해당 시퀀스를 가진 캐릭터를 찾음
    /// </summary>
    /// <param name="seq">캐릭터 시퀀스</param>
    /// <returns>없으면 널</returns>
    public CharacterBase FindCharacter(int seq)
    {
        System.Collections.Generic.Dictionary<int, CharacterBase>.Enumerator character = _characterList.GetEnumerator();
        while (character.MoveNext())
        {
            CharacterBase info = character.Current.Value;
            if (info._Info._Sequence == seq)
            {
                return info;
            }
        }
        return null;
    }
    #endregion

    #region 캐릭터 추가/삭제
    /// <summary>
    /// 캐릭터 추가
    /// </summary>
    /// <param name="character">캐릭터 오브젝트 포인터</param>
    public void AddCharacter(CharacterBase character)
    {
        // A character with an existing sequence replaces the old entry. If that entry is the hero,
        // the cached _hero is refreshed to point at the new object.
        if (IsExistCharacter(character._Info._Sequence))
        {
            _characterList[character._Info._Sequence] = character;

            if (character._Info._Sequence == _HeroSeq)
            {
                _hero = GetCharacter(_HeroSeq) as Hero;
            }
        }
        else
        {
            _characterList.Add(character._Info._Sequence, character);
        }
    }

    /// <summary>
    /// 캐릭터 메모리에서 제거
    /// </summary>
    /// <param name="charSeq">캐릭터 시퀀스</param>
    public void RemoveCharacter(int charSeq)
    {
        if (IsExistCharacter(charSeq) == false)
        {
            return;
        }

        _characterList.Remove(charSeq);
    }
    #endregion

    private void Update()
    {
        // Characters must not be added or removed during their Update, since changing a dictionary
        // while it is being enumerated throws InvalidOperationException.
        System.Collections.Generic.Dictionary<int, CharacterBase>.Enumerator character = _characterList.GetEnumerator();
        while (character.MoveNext())
        {
            character.Current.Value.Update();
        }
    }


    #region Hero
    public void SetHeroSeq(int charSeq)
    {
        _HeroSeq = charSeq;
        _hero = null;
    }
    #endregion

    #region Character
    /// <summary>
    /// Destroys the actors of every character except the hero but leaves their entries in the
    /// dictionary. Keys are collected first so the dictionary is not enumerated while actors are
    /// torn down.
    /// </summary>
    public void DestroyOtherCharacters()
    {
        System.Collections.Generic.List<int> temp = new System.Collections.Generic.List<int>();
        System.Collections.Generic.Dictionary<int, CharacterBase>.Enumerator character = _characterList.GetEnumerator();
        while (character.MoveNext())
        {
            if (character.Current.Value._Info._Sequence != _HeroSeq)
            {
                temp.Add(character.Current.Value._Info._Sequence);
            }
        }

        for (int i = 0; i < temp.Count; ++i)
        {
            _characterList[temp[i]].DestroyActor();
        }
    }
    #endregion

    #region Actor

    /// <summary>
    /// 캐릭터 로컬 액터 생성
    /// </summary>
    public void CreateActor(int charSeq)
    {
        CharacterBase character = GetCharacter(charSeq);
        if (character == null)
        {
            return;
        }
        character.CreateActor();
    }

    /// <summary>
    /// Hero Actor의 생성
    /// </summary>
    /// <param name="position">위치</param>
    public void CreateHeroActor(Vector3 position)
    {
        // Spawns the hero facing a rotation of -45 degrees around the up axis. Requires _Hero to
        // exist.
        _Hero.CreateActor(position, Quaternion.AngleAxis(-45, Vector3.up), null);
    }

    /// <summary>
    /// Hero Actor의 완성 여부
    /// </summary>
    /// <returns>Actor의 생성 완료 여부, Actor가 없으면 false</returns>
    public bool IsCompleteHeroActorCreate()
    {
        if (_Hero != null && _Hero._ActorRoot != null)
        {
            return _Hero._ActorRoot._IsCompleteCreate;
        }
        return false;
    }
    #endregion
}
