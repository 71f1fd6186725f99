using System;
using UnityEngine;


namespace Proj
{
    /// <summary>
    ///  HitType : 한 번 충돌했다면 파괴, 한 번 충돌한 대상에 대해 계속 충돌할 수 있게 해야 한다면 Overlap                          
    /// </summary>
    public enum HitType { Overlap, Once };
    
    /// <summary>
    /// Length and Time select which limit ends a projectile's life.
    /// </summary>
    public enum LifeType { Length, Time, None };

    public enum LifeCountType { NonCount, Count };


    public enum MoveType
    {  
        None,
        Straight,
        Induce,
    }
    
    /// <summary>
    /// The values start at 1, so default(Type)=0 is not a valid projectile type.
    /// </summary>
    public enum Type
    {
        Normal = 1,
        Effect = 2,
    }
 }
