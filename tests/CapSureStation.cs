/*
 * Shared fixture for the CapSure collection. It points this process's XDG_CONFIG_HOME at a unique
 * temp folder before the first CapSureForm is built, and exposes that form's data folder. It also
 * offers reflection helpers to read private fields and raise OnKeyDown, and Dispose deletes the
 * folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CapSure;
using Xunit;

namespace VelsaVia.Tests
{
    // One fresh, unverified station for the in-process CapSure tests: CapSureConfig reads it once per process.
    public class CapSureStation : IDisposable
    {
        public readonly string Home = Path.Combine(Path.GetTempPath(), "CapSureStation_" + Guid.NewGuid().ToString("N"));

        public CapSureStation()
        {
            // This is set before the form below is created, so the form's data folder falls under
            // Home.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
            CapSure.CapSureForm.Ref = new CapSureForm();
        }

        public string Folder { get { return CapSureForm.Ref.AppDataFolderPath; } }

        public void Dispose()
        {
            Directory.Delete(Home, true);
        }

        public static T Field<T>(object owner, string name)
        {
            // Throws when no non-public instance field has this name.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Key(Form dialog, Keys keys)
        {
            dialog.GetType().GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { new KeyEventArgs(keys) });
        }
    }

    [CollectionDefinition("CapSure")]
    public class CapSureCollection : ICollectionFixture<CapSureStation>
    {
    }
}
