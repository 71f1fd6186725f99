/*
 * Base for intro states, holding the IntroMain that owns and drives them.
 */
using OBTARIX;

public class IntroStateBase : State<object>
{
    protected IntroMain _owner;

    public IntroStateBase(IntroMain owner)
    {
        _owner = owner;
    }
}
