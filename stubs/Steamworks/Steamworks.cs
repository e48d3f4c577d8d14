// Stand-in for the Steamworks.NET sign-in and achievements service and its SteamManager
// component: the service is never initialised here, so every call answers nothing (empty name,
// false) and the game's own "not initialised" branches run.
using UnityEngine;

namespace Steamworks
{
	public static class SteamFriends
	{
		public static string GetPersonaName()
		{
			return string.Empty;
		}
	}

	public static class SteamUserStats
	{
		public static bool GetAchievement(string name, out bool achieved)
		{
			achieved = false;
			return false;
		}

		public static bool SetAchievement(string name)
		{
			return false;
		}

		public static bool StoreStats()
		{
			return false;
		}
	}
}

// Found by name on the "STEAM API" object; MainMenu reads Initialized by reflection.
public class SteamManager : MonoBehaviour
{
	public bool Initialized
	{
		get { return false; }
	}
}
