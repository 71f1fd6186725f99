/*
 * Spawns special pickup objects at marked spawn points on a random timer and reacts when a player
 * picks one up. Setup must run before the first Update, since it creates the ball and spawn-point
 * lists and reads the minimum and maximum delay from the data table. Enter starts the countdown
 * and End stops it. Each time the countdown expires, Update restarts it, shuffles the spawn points
 * and spawns at most one ball at a point no live ball occupies. The pickup handler shows a buff
 * notice and runs the callback passed to Setup.
 */
#region import
using UnityEngine;
using System;
using System.Collections.Generic;
#endregion

class ModeSpeicalBallManager : MonoBehaviour
{
    #region Private
    List<SpecialObject> _balls;
    List<Transform> _specialSpawnTrans;

    float _ballSpawnTimeMin = 0;
    float _ballSpawnTimeMax = 0;
    float _ballSpawnTime = 0;

    bool _ballSpawnUpdate = false;

    Action _eatCallback = null;
    int _ballCode;
    #endregion

    void Update()
    {
        // Walks backwards so removals do not shift entries not yet visited. Destroyed or used
        // balls drop out, which frees their spawn point.
        for (int i = _balls.Count - 1; i >= 0; --i)
        {
            if (_balls[i] == null || _balls[i]._IsUsed)
            {
                _balls.Remove(_balls[i]);
            }
        }

        if (_ballSpawnUpdate)
        {
            if (0 < _ballSpawnTime)
            {
                _ballSpawnTime -= Time.deltaTime;
            }
            
            if (_ballSpawnTime <= 0)
            {
                SetBallSpawnTime();

                // Rebuilds _specialSpawnTrans in random order by repeatedly moving a random
                // element out of a copy. Random.Range with ints excludes the upper bound, so
                // randidx stays inside copyTrans.
                List<Transform> copyTrans = new List<Transform>();
                for (int i = 0; i < _specialSpawnTrans.Count; i++)
                {
                    copyTrans.Add(_specialSpawnTrans[i]);
                }
                _specialSpawnTrans.Clear();

                while (copyTrans.Count > 0)
                {
                    int randidx = UnityEngine.Random.Range(0, copyTrans.Count);
                    _specialSpawnTrans.Add(copyTrans[randidx]);
                    copyTrans.RemoveAt(randidx);
                }

                // Takes the first shuffled point whose position matches no tracked ball, using
                // Unity's approximate Vector3 equality. If every point is taken, nothing spawns
                // and the next wait has already been chosen.
                for (int i = 0; i < _specialSpawnTrans.Count; i++)
                {
                    bool issame = true;
                    for (int j = 0; j < _balls.Count; j++)
                    {
                        if (_balls[j].transform.position == _specialSpawnTrans[i].position)
                        {
                            issame = false;
                            break;
                        }
                    }

                    if (issame)
                    {
                        Spawn(_specialSpawnTrans[i]);
                        break;
                    }
                }
            }
        }
    }

    #region Public
    public void Setup(int ballCode, Action eatCallback)
    {
        _ballCode = ballCode;
        _balls = new List<SpecialObject>();
        _specialSpawnTrans = new List<Transform>();
        _ballSpawnTimeMin = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303001, "value");
        _ballSpawnTimeMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303002, "value");

        GameObject ballSpawnPosition = GameObject.Find("BallSpawnPosition");
        GameUtil.FindTransformsByName(ballSpawnPosition.transform, "specialSpawnPosition", _specialSpawnTrans);

        _eatCallback = eatCallback;
    }

    public void Enter()
    {
        SetBallSpawnTime();
        _ballSpawnUpdate = true;
    }

    public void SetBallSpawnTime()
    {
        // Random.Range on floats includes both ends, so the wait lies in [min, max].
        _ballSpawnTime = UnityEngine.Random.Range(_ballSpawnTimeMin, _ballSpawnTimeMax);
    }

    public void End()
    {
        _ballSpawnUpdate = false;
    }
    #endregion

    void Spawn(Transform spawnTransform)
    {
        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_buff, 1, false);

        SpecialObject item = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject((int)ObjectManager.ObjectType.Special, _ballCode, spawnTransform.position, Quaternion.identity, false, false, 0) as SpecialObject;
        _balls.Add(item);
        item.AttachApplyAction((applyObj, playerCode) =>
        {
            // Any buff that is not beneficial turns the notice red; only all-beneficial buffs give
            // a green notice.
            bool isDebuff = false;
            List<BuffEvent> copyBuff = GameUtil.CloneBuffList(applyObj._BuffEvents);
            for (int i = 0; i < copyBuff.Count; i++)
            {
                if (!Buff.IsBeneficialBuff(copyBuff[i]._BuffCode))
                {
                    isDebuff = true;
                    break;
                }
            }

            UIModeNotice.NoticeType type = isDebuff == true ? UIModeNotice.NoticeType.PlayerBuffRed : UIModeNotice.NoticeType.PlayerBuffGreen;
            UIModeNotice.Create(type, 1, null, applyObj._BuffCode);
            UIPlayerStateBar.CallAddModeBuff(applyObj._BuffCode);

            if (_eatCallback != null)
            {
                _eatCallback();
            }
        });
    }
}
