/// <summary>
/// Frame indexes shared by the item frame sprites: each sprite's frames start at these indexes.
/// </summary>
public class HS_AnimData
{
	public enum DEFAULT_ANIM_IDX
	{
		START_ANIM_IDX_0 = 0,
		START_ANIM_IDX_1 = 1,
	}
}
