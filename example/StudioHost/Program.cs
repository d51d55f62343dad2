// The studio's part in this example (the studio can't be had): it loads the stand-in project file, finds
// the [StudioAddin] classes in the add-in assembly and lists or runs their commands as the studio does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.BizForm;
using VALRELIO.Runtime.Metadata.Model.DataDict;
using VALRELIO.Studio.Extensibility;
using VALRELIO.Studio.Metadata.Engine;

namespace VALRELIO.StudioHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("用法：StudioHost <工程文件> <节点类型> [<命令ID> [<全名>...]]");
                return 2;
            }
            var engine = ProjectFileEngine.Load(args[0]);
            var nodeType = (ExtenMetadataNodeType)Enum.Parse(typeof(ExtenMetadataNodeType), args[1]);
            var addinAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VALRELIO.StudioAddin.Publish.dll"));
            var commands = addinAssembly.GetTypes()
                .Where(t => t.IsDefined(typeof(StudioAddinAttribute), false))
                .SelectMany(t => ((StudioAddinBase)Activator.CreateInstance(t)).QueryCommands())
                .Where(c => c.IsVisable(nodeType))
                .OrderBy(c => c.Priority)
                .ToList();
            if (args.Length == 2)
            {
                if (commands.Count == 0)
                {
                    Console.WriteLine("节点类型 {0} 上没有命令。", nodeType);
                }
                foreach (var c in commands)
                {
                    Console.WriteLine("{0}\t{1}", c.ID, c.Text);
                }
                return 0;
            }
            var command = commands.FirstOrDefault(c => c.ID == args[2]);
            if (command == null)
            {
                Console.Error.WriteLine("节点类型 {0} 上没有命令 {1}。", nodeType, args[2]);
                return 1;
            }
            // Named objects, or else every business form, or every data dictionary on dictionary nodes and for
            // commands that apply to them.
            bool dictNode = new[] { ExtenMetadataNodeType.DataDictInfo, ExtenMetadataNodeType.DataDictPublishFolder }
                .Any(t => t == nodeType || command.AccessNodeType(t));
            string[] names = args.Skip(3).ToArray();
            IRootMetadataObject[] objects = engine.Objects
                .Where(o => (dictNode ? o is IDataDictInfo : o is IBizFormInfo) && (names.Length == 0 || names.Contains(o.FullName)))
                .ToArray<IRootMetadataObject>();

            // No window and no message loop of its own: under Mono, WinForms pumped by two threads at once loses
            // the events of the dialogs that the publish command shows from its worker. The command runs on this
            // thread, and the host waits until the work it started (a BackgroundWorker reports to the context)
            // has ended.
            var context = new CountingSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(context);
            command.StudioEnviroment = new StudioHostEnviroment(engine);
            command.ExecuteNodeType = nodeType;
            command.Execute(objects, engine);
            context.WaitUntilIdle();
            return 0;
        }

        /// <summary>Counts the operations started in it and the callbacks posted to it, which run on the thread pool.</summary>
        private sealed class CountingSynchronizationContext : SynchronizationContext
        {
            private int _pending;

            public override void OperationStarted()
            {
                Interlocked.Increment(ref _pending);
            }

            public override void OperationCompleted()
            {
                Interlocked.Decrement(ref _pending);
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                OperationStarted();
                ThreadPool.QueueUserWorkItem(s =>
                {
                    try
                    {
                        d(s);
                    }
                    finally
                    {
                        OperationCompleted();
                    }
                }, state);
            }

            public void WaitUntilIdle()
            {
                while (Volatile.Read(ref _pending) > 0)
                {
                    Thread.Sleep(50);
                }
            }
        }
    }
}
