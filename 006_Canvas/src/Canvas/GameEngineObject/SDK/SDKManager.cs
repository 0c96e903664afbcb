/// <summary>
/// 渠道 SDK 管理
/// </summary>
public class SDKManager
{
	private static SDKManager _instance;
	public static SDKManager instance
	{
		get
		{
			if (_instance == null) _instance = new SDKManager();
			return _instance;
		}
	}

	public ChannelSDK.SdkInstance sdkInstance = new ChannelSDK.SdkInstance();
}
