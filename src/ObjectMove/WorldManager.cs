using UnityEngine;
using ObjectMove;

namespace ObjectMove
{
    /// <summary>
    /// ObjectMove.MoveType shares its name with Proj.MoveType. A file that imports both namespaces
    /// must qualify the name.
    /// </summary>
    public enum MoveType
    {
        /// <summary> 움직이지 않는다 </summary>
        None,
        /// <summary> 타겟 오브젝트 좌표로 움직인다 </summary>
        MoveToTargetObject,
        /// <summary> 해당 좌표로 움직인다 </summary>
        MoveToTargetPosition,
        /// <summary> 해당 좌표를 바라본다(이동하지 않는다) </summary>
        RotateToTargetPosition,
        /// <summary> 해당 타겟 오브젝트를 바라본다(이동하지 않는다). </summary>
        RotateToTargetObject,
        /// <summary> 해당 방향으로 움직인다. </summary>
        MoveToDirectionConstVel,
        /// <summary> 해당 방향으로 지속적으로 움직인다 </summary>
        MoveToPostionConstVel,
    }

    /// <summary>
    /// 해당 객체의 이동 컴포넌트
    /// - 기능 1 : 해당 Object의 이동 or 회전 처리
    /// </summary>
    public interface ISelfMove
    {
        /// <summary>
        /// This is read-only through the interface. It is set only by the implementing class.
        /// </summary>
        bool _IsMoving { get; }

        /// <summary>
        /// 해당 방향으로 이동한다.
        /// </summary>
        /// <param name="moveDir">The move dir.</param>
        /// <param name="speed">Speed.</param>
        void MoveToDirectionConstVel(Vector3 moveDir, float? speed = null);

        /// <summary>
        /// 목표 위치로 상수 이동한다.
        /// </summary>
        /// <param name="targetPos">The target position.</param>
        /// <param name="completeDistance">Complete distance.</param>
        /// <param name="speed">Speed.</param>
        void MoveToTargetPositionConstVel(Vector3 targetPos, float completeDistance, float? speed = null );
        
        /// <summary>
        /// 추격 대상 설정
        /// </summary>
        /// <param name="targetObject">Target object.</param>
        /// <param name="completeDistance">Move complete distance(Unit)</param>
        /// <param name="speed">Speed.</param>
        void MoveToTargetObject(ObjectBase targetObject, float completeDistance, float? speed = null);
        
        /// <summary>
        /// 타겟 포지션으로 스스로를 이동한다.
        /// </summary>
        /// <param name="targetPos">Target pos.</param>
        /// <param name="completeDistance">Complete distance.</param>
        /// <param name="speed">Speed.</param>
        /// <param name="isLookAt">Is look at.</param>
        void MoveToTargetPosition(Vector3 targetPos, float completeDistance, float? speed = null, bool isLookAt = true);

        /// <summary>
        /// Look at the specified target position, angularSpeed, completeAngle.
        /// </summary>
        /// <param name="targetPos">Target pos.</param>
        /// <param name="angularSpeed">Angular speed.</param>
        /// <param name="completeAngle">Complete angle.</param>
        void RotateToTargetPosition(Vector3 targetPos, float angularSpeed, float completeAngle);

        /// <summary>
        ///  타겟 오브젝트를 바라본다.
        /// </summary>
        /// <param name="targetObject">Target object.</param>
        /// <param name="angularSpeed">Angular speed.</param>
        /// <param name="completeAngle">Complete angle.</param>
        void RotateToTargetObject(ObjectBase targetObject, float angularSpeed, float completeAngle);

        /// <summary>
        /// 이동 또는 회전할 타겟정보 밀고, 상태를 초기화한다.
        /// </summary>
        void Stop();

        /// <summary>
        /// Update 할 Self를 업데이트 한다.
        /// </summary>
        void Update();
    }
}
