using System.Runtime.Serialization;

namespace Prisarex.Models.V2.Processes;

/// <summary>
/// Represents a DLL info.
/// </summary>
[DataContract]
public class ModuleInfo : ProcessInfoBase, IModuleInfo
{
    /// <inheritdoc cref="IModuleInfo.FilePath"/>
    [DataMember]
    public string? FilePath { get; set; }

    /// <inheritdoc cref="IModuleInfo.BaseAddress"/>
    [DataMember]
    public ulong BaseAddress { get; set; }

    /// <inheritdoc cref="IModuleInfo.Handle"/>
    [DataMember]
    public int Handle { get; set; }

    /// <inheritdoc cref="IModuleInfo.ProcessId"/>
    [DataMember]
    public int ProcessId { get; set; }
}
