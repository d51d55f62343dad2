// Stand-in for the studio's environment (the studio can't be had): it answers the commands the add-in
// sends by writing what it is given, and keeps every call in order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VALRELIO.Runtime.GSql.Client.ADO;
using VALRELIO.Studio.Metadata.Engine;

namespace VALRELIO.Studio.Extensibility
{
    public class StudioHostEnviroment : IStudioEnviroment
    {
        private readonly ProjectFileEngine _project;
        private readonly List<KeyValuePair<string, object[]>> _calls = new List<KeyValuePair<string, object[]>>();

        public StudioHostEnviroment(ProjectFileEngine project)
        {
            _project = project;
            StudioConfig = project.StudioConfig;
        }

        public StudioConfig StudioConfig { get; private set; }

        /// <summary>Set only by a test: gives the error message of a command that is to fail, else null.</summary>
        public Func<string, object[], string> Failure { get; set; }

        /// <summary>Every command asked for, in order, with its arguments.</summary>
        public KeyValuePair<string, object[]>[] Calls
        {
            get { lock (_calls) return _calls.ToArray(); }
        }

        public ExecuteCommandResult ExecuteOpenCommand(string name, params object[] args)
        {
            lock (_calls)
            {
                _calls.Add(new KeyValuePair<string, object[]>(name, args));
            }
            string failure = Failure == null ? null : Failure(name, args);
            if (failure != null)
            {
                Console.WriteLine("[{0}] 失败：{1}", name, failure);
                return ExecuteCommandResult.FailResult(failure);
            }
            switch (name)
            {
                case StudioOpenCmdNames.MessageBoxShowErrorCmdName:
                    Console.WriteLine("[错误] " + args[0]);
                    break;
                case StudioOpenCmdNames.MessageBoxShowPromptCmdName:
                    Console.WriteLine("[提示] " + args[0]);
                    break;
                case StudioOpenCmdNames.MessageBoxShowWarnCmdName:
                    Console.WriteLine("[警告] " + args[0]);
                    break;
                case StudioOpenCmdNames.ShowPromptInStatusBarCmdName:
                    Console.WriteLine("[状态栏] " + args[0]);
                    break;
                case StudioOpenCmdNames.OpenGSqlEditorCmdName:
                    Console.WriteLine("[GSql编辑器]" + Environment.NewLine + args[0]);
                    break;
                case StudioOpenCmdNames.WriteOutputWindowPaneCmdName:
                    Console.WriteLine(((string)args[0]).TrimEnd('\r', '\n'));
                    break;
                case StudioOpenCmdNames.ExecuteGSqlCmdName:
                    Console.WriteLine("[执行GSql]" + Environment.NewLine + args[0]);
                    break;
                case StudioOpenCmdNames.DeployFileToAppCmdName:
                    var items = ((IEnumerable)args[0]).Cast<FileSystemInfo>().Select(f => "  " + f.FullName);
                    Console.WriteLine("[部署]" + Environment.NewLine + string.Join(Environment.NewLine, items));
                    break;
                case StudioOpenCmdNames.ShowOptionPageCmdName:
                    Console.WriteLine("[选项页] " + args[0]);
                    break;
                case StudioOpenCmdNames.GetCurrentMeatadataProjectInfoCmdName:
                    return ExecuteCommandResult.SuccessResult(new MetadataProjectInfo { Path = _project.ProjectPath, RootNamespace = _project.RootNamespace });
                case StudioOpenCmdNames.GetAppDefaultDbConnCmdName:
                    return ExecuteCommandResult.SuccessResult(new GSqlConnection(_project.DataSource, _project.Database));
                case StudioOpenCmdNames.ValidateCurrMetaProjCmdName:
                case StudioOpenCmdNames.SaveAllCmdName:
                case StudioOpenCmdNames.CurrProjGnrCodeCmdName:
                case StudioOpenCmdNames.BuildDeployProjectsCmdName:
                    break;
                default:
                    return ExecuteCommandResult.FailResult("未知的命令：" + name);
            }
            return ExecuteCommandResult.SuccessResult(null);
        }
    }
}
