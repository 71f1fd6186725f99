/*
 * Actor kinds as distinct powers of two from 1 to 2048, so kinds can be OR-combined. Undefined is
 * 0.
 */
namespace Constants
{
    public enum ActorExistType : int
    {
        Undefined = 0,
        Normal = 1,
        Elite = 2,
        MediumBoss = 4,
        Boss = 8,
        AI = 16,
        Player = 32,
        Monster = 64,
        Trap = 128,
        Puppet = 256,
        Pet = 512,
        Npc = 1024,
        Rover = 2048,
    }
}
