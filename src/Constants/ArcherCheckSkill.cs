/*
 * Four consecutive skill codes, MultiShot_1 through MultiShot_4, ending in 001 to 004.
 */
namespace Constants
{
    public enum ArcherCheckSkill : int
    {
        MultiShot_1 = 322103001,
        MultiShot_2 = 322103002,
        MultiShot_3 = 322103003,
        MultiShot_4 = 322103004,
    }
}
