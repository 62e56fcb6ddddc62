using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

// Windows Forms wants one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ralsavel.DVRClient.EventConfigurator.Tests
{
    /// <summary>
    /// Each test gets its own event-manager file, made anew from the seed, and reads back what was
    /// committed to it.
    /// </summary>
    public abstract class TestSupport : IDisposable
    {
        protected readonly string EventFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

        protected TestSupport()
        {
            Environment.SetEnvironmentVariable("DVR_EVENT_MANAGER_FILE", EventFile);
        }

        public void Dispose()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            File.Delete(EventFile);
        }

        protected XElement Stored(string id)
        {
            return XElement.Load(EventFile).Descendants().FirstOrDefault(e => (string) e.Attribute("id") == id);
        }

        /// <summary>
        /// A private field of the object or of one of its base classes.
        /// </summary>
        protected static T Field<T>(object owner, string name)
        {
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T) field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        protected static void Click(object owner, string button)
        {
            Field<Button>(owner, button).PerformClick();
        }

        /// <summary>
        /// Answers the next dialog of type T once it is shown.
        /// </summary>
        protected static void WhenShown<T>(Action<T> answer) where T : Form
        {
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form == null)
                    return;
                Application.Idle -= idle;
                answer(form);
            };
            Application.Idle += idle;
        }
    }
}
