// Stand-in for the OpenIAB billing plug-in's init options (the stand-in reads none of them).
using System.Collections.Generic;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING,
		SKIP_VERIFICATION,
		VERIFY_ONLY_KNOWN
	}

	public class Options
	{
		public OptionsVerifyMode verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
	}
}
