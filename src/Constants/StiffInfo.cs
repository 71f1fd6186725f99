namespace Constants
{
    /// <summary>
    /// A target a skill's hit holds still for a moment: the target, its animation speed before,
    /// and whether it was moving (it then thinks its next action once released).
    /// </summary>
    public class StiffInfo
    {
        public ObjectBase _targetObj;
        public float _orgAniSpeed;
        public bool _prevMove;
    }
}
