using System;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
	/// <summary>
	/// Factory to construct an IPlayGamesClient.
	/// </summary>
    class PlayGamesClientFactory
    {
		/// <summary>
		/// Returns a dummy client in the editor and the Android client otherwise.
		/// </summary>
		internal static IPlayGamesClient GetPlatformPlayGamesClient()
		{
            // The editor has no Android runtime to talk to, so it gets a client that does nothing
            // and play mode still runs.
            if(Application.isEditor)
            {
                return new DummyClient();
            }
			return new AndroidClient();
		}
    }

	/// <summary>
	/// Version file.
	/// </summary>
	public class PluginVersion
	{
		/// <summary>
		/// The version of this plugin.
		/// </summary>
		public const int VersionInt = 2306;

		/// <summary>
		/// The string version of the plugin.
		/// </summary>
		public const string VersionString = "0.9.02";

		/// <summary>
		/// The minimum version code of Google Play Game Services core that
		/// this SDK works with.
		/// </summary>
		public const long MinGmsCoreVersionCode = 4452000L;
	}
}
