// The studio's part in this example (the studio can't be had): it loads the stand-in project file, finds
// the [StudioAddin] classes in the add-in assembly and lists or runs their commands as the studio does.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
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

            var env = new StudioHostEnviroment(engine);
            var form = new Form { Text = "StudioHost - " + command.Text, Width = 900, Height = 600 };
            var output = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            form.Controls.Add(output);
            // Text is replaced rather than appended: under Mono, scrolling the box while a command's dialog
            // runs on its worker thread can hang both threads.
            env.Written += text => form.BeginInvoke((Action)(() => output.Text = env.Output));
            form.Shown += (sender, e) =>
            {
                command.StudioEnviroment = env;
                command.ExecuteNodeType = nodeType;
                command.Execute(objects, engine);
            };
            Application.Run(form);
            return 0;
        }
    }
}
