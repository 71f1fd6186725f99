using UnityEngine;

/// <summary>
/// Object에 Toon Shader를 이용하여 Cube Map을 적용시키는 스크립트...
/// 일정한 파일명을 사용하여 부착된 Object에게 일정한 명령을 내리는 방식은
/// 유연성이 떨어지기 때문에, 최대한 구조로 해결할 수 있도록 유도하나..
/// 부하를 많이 차지하게 되를 경우는 다른 방식을 선택해야 할 수도..
/// </summary>
public class AttachToonCubeMap : MonoBehaviour
{
    void Start ()
    {
        // Only materials that expose _ToonShade get the cube map. Reading renderer.material gives
        // this renderer its own instance.
        if( renderer.material.HasProperty("_ToonShade") )
        {
            renderer.material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
        }
    }
}
