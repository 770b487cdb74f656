// Stand-in for the MoPub SDK (MoPubMediationSetting): settings passed to a mediated network.
using System.Collections.Generic;

public class MoPubMediationSetting : Dictionary<string, object>
{
	public MoPubMediationSetting(string adVendor)
	{
		Add("adVendor", adVendor);
	}
}
