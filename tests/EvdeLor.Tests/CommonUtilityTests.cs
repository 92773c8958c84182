/*
 * Checks two helpers from the common utility library. SerializationHelper's XML methods should
 * reject null with ArgumentNullException and fail on empty text. RestoLogManager's loggers should
 * pass formatted warnings and exceptions to the Common.Logging adapter at the matching level.
 */
using System;
using Common.Logging;
using Common.Logging.Simple;
using CommonUtility.Logging;
using GarbeRel.CommonUtility.Helper;
using Xunit;

namespace EvdeLor.Tests
{
    public class Sample
    {
        public string Name { get; set; }
        public int Count { get; set; }
    }

    public class CommonUtilityTests
    {
        [Fact]
        public void SerializationHelper_RejectsNullAndFailsOnEmptyText()
        {
            Assert.Throws<ArgumentNullException>(() => SerializationHelper.SerializeObjectByXmlSerializer<Sample>(null));
            Assert.Throws<ArgumentNullException>(() => ((string)null).DeserializeObjectByXmlSerializer<Sample>());
            // Empty text is not null, so it is expected to reach XmlSerializer, which throws
            // InvalidOperationException for a document with no root element.
            Assert.Throws<InvalidOperationException>(() => "".DeserializeObjectByXmlSerializer<Sample>());
        }

        [Fact]
        public void LogExtensions_ReachTheCommonLoggingAdapterAtTheirLevel()
        {
            var adapter = new CapturingLoggerFactoryAdapter();
            // LogManager.Adapter is process-wide, so finally swaps in a no-op adapter and later
            // tests do not write into this one.
            LogManager.Adapter = adapter;
            try
            {
                var log = RestoLogManager.GetLogger("test");
                // The arguments are expected to be applied before the event is stored, so its
                // rendered text reads "2 of 5".
                log.Warn("{0} of {1}", 2, 5);
                // An exception passed alone is expected to log at Error level with the exception
                // attached and its message kept.
                log.Error(new InvalidOperationException("boom"));

                // Only this logger's events: other tests may log at the same time.
                var events = ((CapturingLogger)adapter.GetLogger("test")).LoggerEvents;
                Assert.Equal(2, events.Count);
                Assert.Equal(Common.Logging.LogLevel.Warn, events[0].Level);
                Assert.Equal("2 of 5", events[0].RenderedMessage);
                Assert.Equal(Common.Logging.LogLevel.Error, events[1].Level);
                Assert.Equal("boom", events[1].Exception.Message);
            }
            finally
            {
                LogManager.Adapter = new NoOpLoggerFactoryAdapter();
            }
        }
    }
}
