/*
 * Singleton between the UI and the CharacterSelectNew controller that registers itself in its
 * Start; most public methods forward one call. StartCharacter builds a two-step StepController.
 * The first step sends the login-character request, retrying up to five attempts in all, and on
 * success its completion action bumps the step's _CurrentStep. The second step's enter action
 * changes scene. Update runs the step controller until it reports complete.
 */
using System;
using UnityEngine;

public class CharacterSelector : SingletonGameObjectBase<CharacterSelector>
{
    private CharacterSelectNew _controller;

    private int _startCharacterSequence;
    private int _retryStartCount;

    private int _stepCount;

    private bool _isStartCharacter;

    private StepController _stepController;
    private Action _requestCompleteAction;

    private int _completeStep;
    private int _failStep;

    protected override void _Start()
    {
        base._Start();
        _startCharacterSequence = 0;
        _retryStartCount = 5;
        _isStartCharacter = false;

        _stepController = null;
        _requestCompleteAction = null;
    }

    private void Update()
    {
        if (_isStartCharacter == true && _stepController != null)
        {
            if (_stepController._IsComplete == true)
            {
                _isStartCharacter = false;
            }
            else
            {
                _stepController.Update();
            }
        }
    }

    public void SetController(CharacterSelectNew controller)
    {
        _controller = controller;
    }

    public void PreviewEquipSet(int classCode, int equipSetCode)
    {
        _controller.SetPreviewEquip(classCode, equipSetCode);
    }

    public void RotateCharacter(float rotateDelta)
    {
        _controller.RotateCharacter(rotateDelta);
    }

    public void SelectCharacter(int index)
    {
        _controller.Rotate(index);
    }

    public void SetCharacters(bool isSelectMode)
    {
        _controller.SetSelectMode(isSelectMode);
    }

    /// <summary>
    /// Order matters: an archer is hidden first, then CreateComplete shows the slot and schedules
    /// the animation that restores it.
    /// </summary>
    public void CharacterCreateComplete(int characterSequence)
    {
        _controller.SelectPrepareAnimation(characterSequence);
        _controller.CreateComplete(characterSequence);
    }

    public void StartCharacter(int characterSequence)
    {
        _startCharacterSequence = characterSequence;
        
        _retryStartCount = 5;

        _stepController = new StepController();

        Step step_1 = new Step();
        step_1.EnterAction = () =>
        {
            step_1._CompleteStep++;

            // Stored here and run by RequestComplete only after a fully successful reply, then
            // cleared.
            _requestCompleteAction = () =>
            {
                step_1._CurrentStep++;
            };

            RequestStartCharacter();
        };
        step_1.UpdateAction = () =>
        {
        };

        _stepController.AddStep(step_1);

        #region [ 화면 전환 ]
        Step step_4 = new Step
        {
            EnterAction = () =>
            {
                TryChangeScene();
            }
            ,
            UpdateAction = () =>
            {
            }
        };

        _stepController.AddStep(step_4);
        #endregion

        _isStartCharacter = true;

        _stepController.StartStep();
    }

    protected void RequestItemAndCostumeInfo()
    {
    }

    protected void RetryStartCharacter()
    {
        // Five attempts in all: the first request plus four retries, and the fifth failure reports
        // a network failure instead.
        _retryStartCount--;

        if (_retryStartCount > 0)
        {
            RequestStartCharacter();
        }
        else
        {
            ProtocolManager.Instance.NETWORK_FAILURE();
        }
    }

    protected void RequestStartCharacter()
    {
        // Counters reset for each attempt; _stepCount ends at 1, so one reply settles the attempt.
        _stepCount = 0;

        _completeStep = 0;
        _failStep = 0;

        _stepCount++;

        ProtocolManager.Instance.characterProtocol.RequestInformLoginCharacter(_startCharacterSequence, this.RequestComplete);
    }

    protected void RequestComplete(bool isSuccess)
    {
        if (isSuccess == true)
        {
            _completeStep++;
        }
        else
        {
            _failStep++;
        }

        // Once every expected reply has arrived, any failure retries. Otherwise the completion
        // action runs once and is nulled, so a further reply finds nothing to run.
        if (_stepCount <= _completeStep + _failStep)
        {
            if (_failStep > 0)
            {
                RetryStartCharacter();
            }
            else
            {
                if (_requestCompleteAction != null)
                {
                    _requestCompleteAction();

                    //액션 초기화
                    _requestCompleteAction = null;
                }
            }
        }
    }

    protected void TryChangeScene()
    {
        // A pending first tutorial starts its quest and goes to the tutorial field; otherwise the
        // scene changes to the village.
        if (SingletonGameObjectBase<QuestManager>.Instance.IsExistFirstTutorial() == true)
        {
            Quest tutorialQeust = SingletonGameObjectBase<QuestManager>.Instance.FindTutorial((int)HeroesHamburger.TableEnum.QuestCode.FirstQuest);
            tutorialQeust.StartQuest();
            SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.TutorialField);
        }
        else
        {
            SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
        }
    }

    /// <summary>
    /// Hides the loading indicator and removes the started hero's preview model before the
    /// singleton's own release.
    /// </summary>
    public override void Release()
    {
        UILoadingIndicator.Hide();

        if (_controller != null)
        {
            _controller.DestroyCharacterModel(_startCharacterSequence);
        }

        base.Release();
    }
}
