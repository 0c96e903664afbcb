/// <summary>
/// 按密钥逐字节异或的简单加密 (启动消息存到本地前用); 同一个密钥再异或一次就还原, 所以解密和加密是同一个运算.
/// </summary>
public static class XOREncryption
{
    public static byte[] Encrypt(byte[] data, string key)
    {
        return Xor(data, key);
    }

    public static byte[] Decrypt(byte[] data, string key)
    {
        return Xor(data, key);
    }

    private static byte[] Xor(byte[] data, string key)
    {
        byte[] result = new byte[data.Length];
        // A null or empty key returns an unchanged copy. The data itself must not be null.
        if (string.IsNullOrEmpty(key))
        {
            System.Array.Copy(data, result, data.Length);
            return result;
        }
        for (int i = 0; i < data.Length; i++)
        {
            // Each key character is cut to its low byte and the key repeats, so applying this
            // twice with the same key restores the input.
            result[i] = (byte)(data[i] ^ (byte)key[i % key.Length]);
        }
        return result;
    }
}
