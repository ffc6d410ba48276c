/// <summary>
/// Game system of the baseball game; the background reads its hit count and fever level.
/// </summary>
public class BaseballGameSystem : GameSystemBase
{
	public static BaseballGameSystem Instance { get { return (BaseballGameSystem)m_instance; } }

	/// <summary>
	/// Balls hit in this play; the batting adds to it and the background reacts to each change.
	/// </summary>
	public int HitCount { get; set; }

	protected override void OnInit()
	{
		HitCount = 0;
	}
}
