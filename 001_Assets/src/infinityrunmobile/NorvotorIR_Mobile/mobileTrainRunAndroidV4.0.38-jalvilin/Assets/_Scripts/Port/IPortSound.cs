/// <summary>
/// 声音一方的接口 (PortSound): 界面通过它播放声音和修改音量, 声音编号是 SndIdMenu / SndIdInGame
/// </summary>
public interface IPortSound
{
    float GetMusicVolume();

    void SetFxVolume(float val);

    void SetMusicVolume(float val);

    void PlayGui<T>(T sndId);

    void PlayFx<T>(T sndId);
}
