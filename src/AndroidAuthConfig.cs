// ReSharper disable once CheckNamespace
public enum AuthModeOption
{
    Auth,
    AuthOnce,
    AuthOnceWss
}

// ReSharper disable once CheckNamespace
public enum EncryptionMode
{
    PayloadEncryption = 0,
    DatagramEncryption = 10
}

// ReSharper disable once CheckNamespace
public static class EncryptionDataParameters
{
    /// <summary>
    /// Byte keys of the encryption parameter set, which must stay distinct.
    /// </summary>
    public const byte Mode = 0;
    public const byte Secret1 = 1;
    public const byte Secret2 = 2;
}
