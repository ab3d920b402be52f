/*
 * Holds settable string details that identify a base board, such as its maker, product, serial
 * number and version.
 */
using System.Text.Json.Serialization;

namespace Prisarex.Models.V2.SystemInformation;

public interface IBaseBoardInfo
{
    public string Manufacturer { get; set; }
    public string Product { get; set; }
    public string SerialNumber { get; set; }
    public string Version { get; set; }
}
