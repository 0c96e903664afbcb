/// <summary>
/// 渠道 SDK 管理
/// </summary>
public class SDKManager : DortanorInstanceEasy<SDKManager>
{
	public ChannelSDK.SdkInstance sdkInstance = new ChannelSDK.SdkInstance();
}
