/// <summary>
/// The game's terms as the scripts show them.
/// </summary>
public static class ScriptLocalization {
	/// <summary>
	/// Each property returns one fixed English literal; nothing here looks up a language, so every
	/// read gives the same text.
	/// </summary>
	public static string pleaseconfirm { get { return "Please confirm"; } }
	public static string areyousuretorestart { get { return "Are you sure you want to restart?"; } }
	public static string cancel { get { return "Cancel"; } }
	public static string yes { get { return "Yes"; } }
	/// <summary>
	/// These three are in capitals, unlike the four above.
	/// </summary>
	public static string highspeed { get { return "HIGH SPEED"; } }
	public static string seconds { get { return "SECONDS"; } }
	public static string wronglane { get { return "WRONG LANE"; } }
}
