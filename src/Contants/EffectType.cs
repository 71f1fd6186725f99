namespace Contants
{
    //이펙트 타입
    public enum EffectType
    {
        /// <summary>
        /// 0 means no effect and is the default.
        /// </summary>
        None = 0,           //없음
        MeshAnimation = 1,  //메시 애니매이션
        Particle = 2        //파티클
    }
}
