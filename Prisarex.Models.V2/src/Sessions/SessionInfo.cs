using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Sessions;

/// <summary>
/// Represents Current Session IInformation
/// </summary>
[DataContract]
public class SessionInfo : ISessionInfo
{
    /// <inheritdoc cref="ISessionInfo.SessionId"/>
    [DataMember]
    public int SessionId { get; set; }

    /// <inheritdoc cref="ISessionInfo.ProtocolType"/>
    [DataMember]
    public string? ProtocolType { get; set; }
    
    /// <inheritdoc cref="ISessionInfo.IsLocal"/>
    [DataMember]
    public bool IsLocal { get; set; }

    /// <inheritdoc cref="ISessionInfo.ClientName"/>
    [DataMember]
    public string? ClientName { get; set; }

    /// <inheritdoc cref="ISessionInfo.DomainName"/>
    [DataMember]
    public string? DomainName { get; set; }

    /// <inheritdoc cref="ISessionInfo.UserName"/>
    [DataMember]
    public string? UserName { get; set; }

    /// <inheritdoc cref="ISessionInfo.UserAccount"/>
    [DataMember]
    public string? UserAccount { get; set; }

    /// <inheritdoc cref="ISessionInfo.WindowStationName"/>
    [DataMember]
    public string? WindowStationName { get; set; }

    /// <inheritdoc cref="ISessionInfo.ConnectionState"/>
    [DataMember]
    public string? ConnectionState { get; set; }

    /// <inheritdoc cref="ISessionInfo.LogonTime"/>
    [DataMember]
    public DateTime LogonTime { get; set; }

    /// <inheritdoc cref="ISessionInfo.ConnectTime"/>
    [DataMember]
    public DateTime ConnectTime { get; set; }

    /// <inheritdoc cref="ISessionInfo.LastInputTime"/>
    [DataMember]
    public DateTime LastInputTime { get; set; }

    /// <inheritdoc cref="ISessionInfo.DisconnectTime"/>
    [DataMember]
    public DateTime? DisconnectTime { get; set; }

    /// <inheritdoc cref="ISessionInfo.IdleTime"/>
    [DataMember]
    public TimeSpan IdleTime { get; set; }

    /// <inheritdoc cref="ISessionInfo.IncomingBytes"/>
    [DataMember]
    public uint IncomingBytes { get; set; }

    /// <inheritdoc cref="ISessionInfo.OutgoingBytes"/>
    [DataMember]
    public uint OutgoingBytes { get; set; }

    /// <inheritdoc cref="ISessionInfo.IncomingFrames"/>
    [DataMember]
    public uint IncomingFrames { get; set; }

    /// <inheritdoc cref="ISessionInfo.OutgoingFrames"/>
    [DataMember]
    public uint OutgoingFrames { get; set; }

    /// <inheritdoc cref="ISessionInfo.IncomingCompressedBytes"/>
    [DataMember]
    public uint IncomingCompressedBytes { get; set; }

    /// <inheritdoc cref="ISessionInfo.OutgoingCompressedBytes"/>
    [DataMember]
    public uint OutgoingCompressedBytes { get; set; }
}
