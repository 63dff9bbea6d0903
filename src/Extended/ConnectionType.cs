namespace ZallaDor.Framework.Common.Extended
{
    /// <summary>
    /// The way the connection is made.
    /// </summary>
    public enum ConnectionType
    {
        Automatic
    }
}
