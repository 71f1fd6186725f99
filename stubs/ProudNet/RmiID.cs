// Stands in for ProudNet's RmiID (Nettention.Proud): the number that names one remote method;
// the generated Common classes declare their own values as constants of this type.
namespace Nettention.Proud
{
    public enum RmiID
    {
        RmiID_None = 0,
    }
}
