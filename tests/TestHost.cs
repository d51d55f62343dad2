using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Studio.Extensibility;
using VALRELIO.Studio.Metadata.Engine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALRELIO.StudioAddin.Publish.Tests
{
    /// <summary>Does the studio's part: the sample project, the add-in's commands and the dialogs they show.</summary>
    internal class TestHost
    {
        public readonly ProjectFileEngine Engine;
        public readonly StudioHostEnviroment Env;

        public TestHost()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "example")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            Engine = ProjectFileEngine.Load(Path.Combine(dir, "example", "Demo", "Demo.Metadata", "Demo.project.xml"));
            Env = new StudioHostEnviroment(Engine);
        }

        public PublishContext Context
        {
            get { return Engine.StudioConfig.PublishContext; }
        }

        public IRootMetadataObject[] Objects(params string[] fullNames)
        {
            return fullNames.Select(n => Engine.Objects.First(o => o.FullName == n && !(o is PackageInfo))).ToArray<IRootMetadataObject>();
        }

        /// <summary>The texts the studio was given under that command name, in order.</summary>
        public string[] Texts(string commandName)
        {
            return Env.Calls.Where(c => c.Key == commandName).Select(c => c.Value[0] as string).ToArray();
        }

        /// <summary>
        /// Runs a command of the add-in as the studio does; dialog handles each form the command shows. With
        /// wait, it waits for the command's ExecuteCompleted, which the publish command raises from its worker.
        /// </summary>
        public ExecuteCommandResult Run<TAddin>(string id, ExtenMetadataNodeType nodeType, IRootMetadataObject[] objects,
            Action<Form> dialog = null, bool wait = false) where TAddin : StudioAddinBase, new()
        {
            IStudioNodeCommand command = new TAddin().QueryCommands().Single(c => c.ID == id);
            ExecuteCommandResult result = null;
            command.ExecuteCompleted += (sender, e) => result = e;
            command.StudioEnviroment = Env;
            command.ExecuteNodeType = nodeType;
            var handled = new HashSet<Form>();
            Exception failure = null;
            Action handleNewForms = () =>
            {
                Form[] forms;
                try
                {
                    forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible && handled.Add(f)).ToArray();
                }
                catch (InvalidOperationException)
                {
                    return; // The list changed while it was read; the next round reads it again.
                }
                foreach (var form in forms)
                {
                    form.Invoke((Action)(() =>
                    {
                        try
                        {
                            dialog(form);
                        }
                        catch (Exception ex)
                        {
                            failure = ex;
                            form.DialogResult = DialogResult.Cancel;
                        }
                    }));
                }
            };
            if (wait)
            {
                // The publish command shows its dialogs on its worker. Under Mono only one thread may pump
                // the window system's events, so this thread polls instead, and the completion is not
                // posted back to it.
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                command.Execute(objects, Engine);
                SynchronizationContext.SetSynchronizationContext(context);
                var watch = Stopwatch.StartNew();
                while (result == null && watch.Elapsed.TotalSeconds < 30)
                {
                    if (dialog != null)
                    {
                        handleNewForms();
                    }
                    Thread.Sleep(20);
                }
            }
            else
            {
                // The other commands show their dialogs modally on this thread, where a timer handles them.
                using (var timer = new System.Windows.Forms.Timer { Interval = 50, Enabled = dialog != null })
                {
                    timer.Tick += (sender, e) => handleNewForms();
                    command.Execute(objects, Engine);
                }
            }
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
            return result;
        }

        /// <summary>The values that a GSql script gives to that parameter, statement by statement.</summary>
        public static string[] Values(string script, string parameter)
        {
            return XElement.Parse(script).Descendants("param").Where(p => (string)p.Attribute("name") == parameter)
                .Select(p => (string)p.Attribute("value")).ToArray();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
