// Stand-in for the AndroidProtector Java plug-in (licence check): it always refuses, so no reply ever equals the SHA-256 of "true" plus the salt.
namespace com.imperialpenguin.androidprotector
{
	public static class AndroidProtect
	{
		private const string Refused = "false";

		public static string checkBundle(string bundle, string mainKey, string returnKey)
		{
			return Refused;
		}

		public static string checkStore(string store, string returnKey)
		{
			return Refused;
		}

		public static string checkInstaller(string store, string returnKey)
		{
			return Refused;
		}
	}
}
