/*
 * Holds one event log entry as bindable properties for display. Each value property keeps a
 * private backing field and sends every write through the inherited SetValue, passing its own
 * property name as a string, the field by reference and the new value. The descriptive tooltips
 * are getter-only and return fixed text. TypeTooltip and MessageTooltip are stored and settable
 * per entry, alongside a WPF Style in TypeStyle, so the code that fills a record sets those too.
 */
namespace Prisarex.AstronomyV2.UI.Controls.Events.Models
{
    using System;
    using System.Windows;

    using Prisarex.Extensions.MVVM.Models;

    public class EventsModel : ModelBase
    {
        #region Model Properties
        #region RecordNumber
        private int _recordNumber;

        public int RecordNumber
        {
            get
            {
                return _recordNumber;
            }

            set
            {
                // The name is a plain string literal that the compiler does not tie to the
                // property, so renaming the property means editing this string as well; every
                // setter in this class follows the same pattern.
                SetValue("RecordNumber", ref _recordNumber, ref value);
            }
        }
        /// <summary>
        /// Getter-only with no backing field: the text is fixed, so nothing can set it per record
        /// and a binding to it never changes.
        /// </summary>
        public string RecordNumberTooltip
        {
            get
            {
                return "Identifies the event within the Windows NT event log file. This is specific to the log file and is used together with the log file name to uniquely identify an instance of this class.";
            }
        }
        #endregion

        #region LogFile
        private string _logFile;

        public string LogFile
        {
            get
            {
                return _logFile;
            }

            set
            {
                SetValue("LogFile", ref _logFile, ref value);
            }
        }
        public string LogFileTooltip
        {
            get
            {
                return "Name of Windows NT event log file. Together with RecordNumber, this is used to uniquely identify an instance of this class.";
            }
        }
        #endregion

        #region Type
        private int _type;

        public int Type
        {
            get
            {
                return _type;
            }

            set
            {
                SetValue("Type", ref _type, ref value);
            }
        }

        /// <summary>
        /// A WPF Style stored per record, so each entry can carry its own look; it is set through
        /// SetValue like the data values.
        /// </summary>
        private Style _typeStyle;

        public Style TypeStyle
        {
            get
            {
                return _typeStyle;
            }

            set
            {
                SetValue("TypeStyle", ref _typeStyle, ref value);
            }
        }

        /// <summary>
        /// Settable per record, unlike TypeDescriptionTooltip below, which always returns the same
        /// fixed description of the field.
        /// </summary>
        private string _typeTooltip;

        public string TypeTooltip
        {
            get
            {
                return _typeTooltip;
            }

            set
            {
                SetValue("TypeTooltip", ref _typeTooltip, ref value);
            }
        }
        public string TypeDescriptionTooltip
        {
            get
            {
                return "Type of event. This is an enumerated string. It is preferable to use the EventType property rather than the Type property.";
            }
        }
        #endregion

        #region TimeGenerated
        /// <summary>
        /// Until set this holds default(DateTime), which is DateTime.MinValue; the int properties
        /// likewise start at zero and the strings at null.
        /// </summary>
        private DateTime _timeGenerated;

        public DateTime TimeGenerated
        {
            get
            {
                return _timeGenerated;
            }

            set
            {
                SetValue("TimeGenerated", ref _timeGenerated, ref value);
            }
        }
        public string TimeGeneratedTooltip
        {
            get
            {
                return "Date and time event was generated.";
            }
        }
        #endregion

        #region EventCode
        private int _eventCode;

        public int EventCode
        {
            get
            {
                return _eventCode;
            }

            set
            {
                SetValue("EventCode", ref _eventCode, ref value);
            }
        }
        public string EventCodeTooltip
        {
            get
            {
                return "Value of the lower 16-bits of the EventIdentifier property. It is present to match the value displayed in the Windows NT\u2002Event Viewer.";
            }
        }
        #endregion

        #region SourceName
        private string _sourceName;

        public string SourceName
        {
            get
            {
                return _sourceName;
            }

            set
            {
                SetValue("SourceName", ref _sourceName, ref value);
            }
        }

        public string SourceNameTooltip
        {
            get
            {
                return "Name of the source (application, service, driver, or subsystem) that generated the entry. It is used, together with EventIdentifier to uniquely identify a Windows NT event type.";
            }
        }
        #endregion

        #region InsertionStrings
        /// <summary>
        /// Stored as one string, not as a collection, and unlike most values here it has no tooltip
        /// property.
        /// </summary>
        private string _insertionStrings;

        public string InsertionStrings
        {
            get
            {
                return _insertionStrings;
            }

            set
            {
                SetValue("InsertionStrings", ref _insertionStrings, ref value);
            }
        }
        #endregion

        #region Message
        private string _message;

        public string Message
        {
            get
            {
                return _message;
            }

            set
            {
                SetValue("Message", ref _message, ref value);
            }
        }

        /// <summary>
        /// Like TypeTooltip, this is stored and settable, so whoever fills Message sets its tooltip
        /// separately; nothing here derives one from the other.
        /// </summary>
        private string _messageTooltip;

        public string MessageTooltip
        {
            get
            {
                return _messageTooltip;
            }

            set
            {
                SetValue("MessageTooltip", ref _messageTooltip, ref value);
            }
        }
        #endregion
        #endregion
    }
}
