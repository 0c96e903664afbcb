using System;

/// <summary>
/// 字节和文本之间的转换: DataSerializer 序列化出来的数据 (物品参数, 编辑器里的数据) 以 Base64 文本保存.
/// </summary>
public static class StringUtil
{
    public static string EncodeTo64(byte[] data)
    {
        return Convert.ToBase64String(data);
    }

    public static byte[] DecodeFrom64ToByteArray(string encodedData)
    {
        return Convert.FromBase64String(encodedData);
    }
}
