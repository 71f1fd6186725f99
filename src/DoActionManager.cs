using UnityEngine;

public class DoActionManager : SingletonGameObjectBase<DoActionManager>
{

    //------------------------------------------------------------------
    // Function
    // ex) commonly used operation
    //------------------------------------------------------------------

    public void AddDoAction()
    {
    }

    //------------------------------------------------------------------
    // Message
    // etc) MonoBehaviour, System related works.
    //------------------------------------------------------------------
}
