/*
 * Feeds INI-style text to Import.ImportEvents and Import.ImportActions, then checks the elements
 * they add to the event file and the names they report as failed. Each run writes the lines to a
 * unique temp file, calls the importer through the Importer delegate and deletes the file
 * afterwards, even when the import throws. Sections name devices by title, and each value is a
 * type keyword followed by comma-separated arguments. Imported events are told apart from seeded
 * ones by their ids, and mappings are read from the file's eventMap element.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Ralsavel.DVRClient.EventConfigurator.Tests
{
    public class ImportTests : TestSupport
    {
        /// <summary>
        /// Matches the signature of both importers; the failed names come back through the out
        /// parameter.
        /// </summary>
        private delegate void Importer(string path, out string[] failed);

        private static string[] Run(Importer import, params string[] lines)
        {
            // A Guid in the name keeps runs from sharing one temp file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(path, lines);
            try
            {
                string[] failed;
                import(path, out failed);
                return failed;
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The device's event of that type made by the import; seeded ids start with the device id.
        /// </summary>
        private XElement NewEvent(string device, int type)
        {
            // SingleOrDefault gives null when the import made no such event and throws if it made
            // two.
            return Stored(device).Elements("event").SingleOrDefault(e => (int) e.Attribute("type") == type && !((string) e.Attribute("id")).StartsWith(device));
        }

        /// <summary>
        /// The action last mapped to the event.
        /// </summary>
        private XElement Mapped(string eventId)
        {
            // Finds the event's entry in eventMap, then the stored element of its last mapped
            // action; Single throws when the event has no entry.
            var map = XElement.Load(EventFile).Element("eventMap").Elements("event").Single(e => (string) e.Attribute("id") == eventId);
            return Stored((string) map.Elements("action").Last().Attribute("id"));
        }

        [Fact]
        public void ImportsEventSources()
        {
            // The config key sets the device's own settings. In Camera 2 the other keys are only
            // labels, and the keyword after = picks the event. The existing camera2.motion and
            // camera2.lost elements take the delays 3 and 7.
            var failed = Run(Import.ImportEvents, "[Test sequence]", "config = TEST_SEQUENCE, 500", "Night =", "Day =",
                "[Camera 2]", "config = SERVER_DEVICE", "m = MOTION_DETECTED, 3", "l = VIDEO_LOST, 7", "r = VIDEO_RESTORED",
                "d = DIGITAL_INPUT, 1, open", "e = DEVICE_ERROR");
            Assert.Empty(failed);
            var test = Stored("test");
            // The number after TEST_SEQUENCE becomes the device delay, and the empty-valued keys
            // Night and Day become events after the seeded Test 1.
            Assert.Equal("500", (string) test.Attribute("delay"));
            Assert.Equal(new[] { "Test 1", "Night", "Day" }, test.Elements("event").Select(e => (string) e.Attribute("title")));
            Assert.Equal("3", (string) Stored("camera2.motion").Attribute("delay"));
            Assert.Equal("7", (string) Stored("camera2.lost").Attribute("delay"));
            // The DIGITAL_INPUT line made a new type-2 event carrying input 1 and mode open.
            var input = NewEvent("camera2", 2);
            Assert.Equal("1", (string) input.Attribute("input"));
            Assert.Equal("open", (string) input.Attribute("mode"));
            Assert.NotNull(NewEvent("camera2", 5));
        }

        [Fact]
        public void ReportsFailedSourcesAndStopsEachAtItsFirstFailingEvent()
        {
            // Camera 9 is not a known device and NO_SUCH_TYPE is not a known config. In Camera 2,
            // VIDEO_LOST without a delay fails and stops that section before DEVICE_ERROR is
            // reached.
            var failed = Run(Import.ImportEvents, "[Camera 9]", "config = SERVER_DEVICE",
                "[Camera 1]", "config = NO_SUCH_TYPE",
                "[Camera 2]", "config = SERVER_DEVICE", "l = VIDEO_LOST", "e = DEVICE_ERROR",
                "[Test sequence]", "config = TEST_SEQUENCE, 250");
            Assert.Equal(new[] { "Camera 9", "Camera 1", "Camera 2" }, failed);
            Assert.Null(NewEvent("camera2", 5));
            // Failures in other sections do not stop Test sequence from taking the delay 250.
            Assert.Equal("250", (string) Stored("test").Attribute("delay"));
            // Numbers with a unit suffix such as 3s are rejected in all three sections.
            failed = Run(Import.ImportEvents, "[Camera 1]", "config = SERVER_DEVICE", "m = MOTION_DETECTED, 3s",
                "[Camera 2]", "config = SERVER_DEVICE", "l = VIDEO_LOST, 7s", "[Test sequence]", "config = TEST_SEQUENCE, 1s");
            Assert.Equal(new[] { "Camera 1", "Camera 2", "Test sequence" }, failed);
        }

        [Fact]
        public void ImportsActionsAndMapsThemToTheirEvents()
        {
            // Keys are event titles of the section's device. The arguments decide the action's
            // device, so the PTZ_PRESET action lands under Camera 2, while EVENT_LOG and
            // EXECUTE_PROGRAM land under applog and runprogram.
            var failed = Run(Import.ImportActions, "[Camera 1]", "Motion detected = PTZ_PRESET, Camera 2, 2",
                "Video lost = SHOW_VIDEO, Camera 1, Camera 2", "Video restored = EMERGENCY_REC, Camera 1, 60",
                "[Camera 2]", "Motion detected = EVENT_LOG, some text, with commas",
                "Video lost = EXECUTE_PROGRAM, minimize, app.exe, -x");
            Assert.Empty(failed);
            var ptz = Mapped("camera1.motion");
            Assert.Equal("camera2", (string) ptz.Parent.Attribute("id"));
            Assert.Equal("2", (string) ptz.Attribute("preset"));
            Assert.Equal("Camera 2", (string) Mapped("camera1.lost").Attribute("videoSource"));
            // SHOW_VIDEO and EMERGENCY_REC on Camera 1 are mapped to the existing ids
            // camera1.popup and camera1.record, with the source and delay filled in.
            Assert.Equal("camera1.popup", (string) Mapped("camera1.lost").Attribute("id"));
            Assert.Equal("60", (string) Mapped("camera1.restored").Attribute("delay"));
            Assert.Equal("camera1.record", (string) Mapped("camera1.restored").Attribute("id"));
            var log = Mapped("camera2.motion");
            Assert.Equal("applog", (string) log.Parent.Attribute("id"));
            // Everything after the keyword's comma stays as the log text, commas included.
            Assert.Equal("some text, with commas", (string) log.Attribute("text"));
            var run = Mapped("camera2.lost");
            Assert.Equal("runprogram", (string) run.Parent.Attribute("id"));
            // minimize becomes runFlags 6, app.exe the file path, and the rest the parameters.
            Assert.Equal(new[] { "app.exe", "-x", "6" }, new[] { "filePath", "parameters", "runFlags" }.Select(a => (string) run.Attribute(a)));
        }

        [Fact]
        public void ReportsActionLinesItCannotApplyAndImportsTheRest()
        {
            // Each failure is reported as section : key, in file order. A failing line does not
            // stop later lines in its section, as the Fence line still maps with delay 45.
            var failed = Run(Import.ImportActions, "[Camera 9]", "Motion detected = EVENT_LOG, x",
                "[Camera 1]", "Motion detected = SHOW_VIDEO, Application log, Camera 2", "Video lost = EMERGENCY_REC",
                "[Camera 2]", "Motion detected = PTZ_PRESET, Camera 9, 1", "Video lost = SHOW_VIDEO, Camera 1",
                "No such event = EVENT_LOG, x", "Door contact = EXECUTE_PROGRAM, app.exe", "Fence = EMERGENCY_REC, Camera 2, 45");
            Assert.Equal(new[] { "Camera 9 : Motion detected", "Camera 1 : Motion detected", "Camera 1 : Video lost",
                "Camera 2 : Motion detected", "Camera 2 : Video lost", "Camera 2 : No such event", "Camera 2 : Door contact" }, failed);
            Assert.Equal("45", (string) Mapped("camera2.fence").Attribute("delay"));
        }

        [Fact]
        public void ReadsExecuteProgramOptionWordsInAnyCaseWithSpacesTrimmed()
        {
            // Option words are trimmed and matched in any case: hide gives 0, normal gives 2, an
            // unknown word also gives 2, and minimize gives 6.
            Run(Import.ImportActions, "[Camera 2]", "Motion detected = EXECUTE_PROGRAM,  Hide , a.exe", "Video lost = EXECUTE_PROGRAM, NORMAL, b.exe",
                "Fence = EXECUTE_PROGRAM, other, c.exe", "Door contact = EXECUTE_PROGRAM, MiniMize , d.exe");
            Assert.Equal(new[] { "0", "2", "2", "6" }, new[] { "camera2.motion", "camera2.lost", "camera2.fence", "camera2.door" }
                .Select(id => (string) Mapped(id).Attribute("runFlags")));
        }
    }
}
