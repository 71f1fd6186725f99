/*
 * Slows the game for quick-time events by lowering Time.timeScale and sound pitch for a delay,
 * then restores the scale saved when the slowdown began. While a player critical is reserved,
 * StartQTE is ignored and only StartPlayerCriticalQTE can start one. Neither starts in the PvP
 * field scene.
 */
using OBTARIX;
using UnityEngine;

public class QTEManager : SingletonGameObjectBase<QTEManager> 
{
    private bool _bQTE = false;
    private float _orgTimeScale = 0.0f;
    private float _qteTimeScale = 0.0f;
    private float _qteDelayTime = 0.0f;

    private bool _reservePlayerCritical = false;

    public void ReservePlayerCritical()
    {
        _reservePlayerCritical = true;
    }

    /// <summary>
    /// The reservation is cleared only here; StartPlayerCriticalQTE leaves it set.
    /// </summary>
    public void ResetPlayerCriticalReserved()
    {
        if(_reservePlayerCritical)
        {
            _reservePlayerCritical = false;
        }
    }

    public void StartQTE(float qteTimeScale, float delay)
    {
        if (_reservePlayerCritical)
            return;

        if (SceneManager.Instance._CurrentSceneType == SceneType.PvpField)
            return;

        // The original scale is saved only on the first start, so overlapping calls restore the
        // pre-QTE scale; later calls replace the scale and the remaining delay.
        if (_bQTE == false)
        {
            _bQTE = true;
            _orgTimeScale = Time.timeScale;
        }

        _qteTimeScale = qteTimeScale;
        _qteDelayTime = delay;

        Time.timeScale = _qteTimeScale;
        SoundManager.Instance.SetPitch(_qteTimeScale);
    }

    public bool StartPlayerCriticalQTE(float qteTimeScale, float delay)
    {
        if (_reservePlayerCritical == false)
            return false;

        if (SceneManager.Instance._CurrentSceneType == SceneType.PvpField)
            return false;

        if (_bQTE == false)
        {
            _bQTE = true;
            _orgTimeScale = Time.timeScale;
        }

        _qteTimeScale = qteTimeScale;
        _qteDelayTime = delay;

        Time.timeScale = _qteTimeScale;
        SoundManager.Instance.SetPitch(_qteTimeScale);

        return true;
    }

    // Update is called once per frame
    void Update()
    {
        if(_bQTE)
        {
            // Time.deltaTime is scaled, so the delay runs in slowed time; for example, 0.5 at
            // scale 0.2 lasts about 2.5 real seconds.
            _qteDelayTime -= Time.deltaTime;
            if(_qteDelayTime <= 0.0f)
            {
                Reset();
            }
        }
	}

    private void Reset()
    {
        _bQTE = false;

        // The scale is restored only if nothing else changed it during the QTE, while pitch is
        // always reset to 1.
        if (Time.timeScale == _qteTimeScale)
            Time.timeScale = _orgTimeScale;

        SoundManager.Instance.SetPitch(1.0f);

        _orgTimeScale = 0.0f;
        _qteTimeScale = 0.0f;
        _qteDelayTime = 0.0f;
    }

    public override void Release()
    {
        // Forces normal speed whatever scale was saved.
        Time.timeScale = 1.0f;
        SoundManager.Instance.SetPitch(1.0f);

        base.Release();
    }
}
