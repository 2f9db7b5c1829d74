namespace XPlaneConnector
{
    /// <summary>
    /// Protocol
    /// </summary>
    public enum Protocol
    {
        /// <summary>
        /// Unknown is -1, outside the valid protocol number range. The other members use the IP
        /// protocol numbers: TCP is 6 and UDP is 17 (0x11).
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Transmission Control Protocol
        /// </summary>
        TCP = 0x06,

        /// <summary>
        /// User Datagram Protocol
        /// </summary>
        UDP = 0x11,
    }
}
