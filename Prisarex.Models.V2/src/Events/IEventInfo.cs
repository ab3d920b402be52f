/*
 * Describes one event-log record: its log file, record number, source, code, type, time generated,
 * message and insertion strings.
 */
namespace Prisarex.Models.V2.Events
{
  public interface IEventInfo
  {
    int RecordNumber { get; set; }
    string LogFile { get; set; }
    string Type { get; set; }
    System.DateTime TimeGenerated { get; set; }
    int EventCode { get; set; }
    string[] InsertionStrings { get; set; }
    string SourceName { get; set; }
    string Message { get; set; }
  }
}
