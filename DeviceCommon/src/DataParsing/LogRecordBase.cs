/*
 * Base for parsed log records: a subclass supplies EpochType and Parse, which reads RawRecord's
 * payload through GetPayloadStream and GetReader and fills the nullable sensor values.
 */
using System.IO;
using System;

namespace DeviceCommon.DataParsing
{
    public abstract class LogRecordBase : ILogRecord
    {
        #region ILogRecord implementation

        public abstract Type EpochType { get; }

        public abstract bool Parse();

        public virtual DeviceLogRecord RawRecord { get; set; }

        /// <summary>
        /// These stay null unless a subclass's Parse assigns them, since the setters are protected.
        /// </summary>
        public virtual uint? Y { get; protected set; }
        public virtual uint? X { get; protected set; }
        public virtual uint? Z { get; protected set; }
        public virtual uint? G { get; protected set; }
        public virtual uint? Lux { get; protected set; }
        public virtual uint? Steps { get; protected set; }
        public virtual uint? HeartRate { get; protected set; }
        public virtual double? DownY { get; protected set; }
        public virtual double? DownX { get; protected set; }
        public virtual double? DownZ { get; protected set; }
        public virtual uint? WearDetection { get; protected set; }

        /// <summary>
        /// Null when there is no raw record or payload; otherwise each call wraps the payload in a
        /// new stream positioned at zero.
        /// </summary>
        public virtual MemoryStream GetPayloadStream()
        {
            if (RawRecord == null || RawRecord.Payload == null)
                return null;
            return new MemoryStream(RawRecord.Payload);
        }

        public virtual BinaryReader GetReader(MemoryStream stream)
        {
            // A null stream throws NullReferenceException with "stream" as its message, not
            // ArgumentNullException.
            if (stream == null)
                throw new System.NullReferenceException("stream");

            return new BinaryReader(stream);
        }

        #endregion

    }
}
