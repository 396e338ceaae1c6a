/// <summary>
/// The tutorial's flag; a level clears it when it starts.
/// </summary>
public class Tut1_Script {
	public static bool waitForEvent;
}
