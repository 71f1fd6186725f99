/// <summary>
/// The guild chat connection. The code only releases it when the character select scene starts;
/// nothing in it connects yet.
/// </summary>
public class GuildNetClient : SingletonGameObjectBase<GuildNetClient>
{
}
