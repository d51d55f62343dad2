// Stand-in for the studio's extensibility API (the studio can't be had): only the members the add-in calls.
using System;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;

namespace VALRELIO.Studio.Extensibility
{
    /// <summary>Marks a class that the studio loads as an add-in.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StudioAddinAttribute : Attribute
    {
    }

    public abstract class StudioAddinBase
    {
        public abstract IStudioNodeCommand[] QueryCommands();
    }

    public enum ExtenMetadataNodeType
    {
        Invalid, Project, Folder, ModelPackage, BizForm, DataDictPublishFolder, DataDictInfo
    }

    public enum StudioOptionType
    {
        Tools
    }

    public interface IStudioNodeCommand
    {
        string ID { get; }
        string Text { get; }
        uint Priority { get; }
        IStudioEnviroment StudioEnviroment { get; set; }
        ExtenMetadataNodeType ExecuteNodeType { get; set; }
        event EventHandler<ExecuteCommandResult> ExecuteCompleted;
        bool IsVisable(ExtenMetadataNodeType nodeType);
        bool AccessNodeType(ExtenMetadataNodeType nodeType);
        void Execute(IRootMetadataObject[] metadataObjects, IMetadataEngine engine, params object[] args);
    }

    public abstract class StudioNodeCommandBase : IStudioNodeCommand
    {
        public abstract string ID { get; }
        public abstract string Text { get; }
        public abstract uint Priority { get; }
        public IStudioEnviroment StudioEnviroment { get; set; }
        public ExtenMetadataNodeType ExecuteNodeType { get; set; }
        public event EventHandler<ExecuteCommandResult> ExecuteCompleted;
        public abstract bool IsVisable(ExtenMetadataNodeType nodeType);
        public abstract bool AccessNodeType(ExtenMetadataNodeType nodeType);
        public abstract void Execute(IRootMetadataObject[] metadataObjects, IMetadataEngine engine, params object[] args);

        protected void InvokeExecuteCompleted(ExecuteCommandResult result)
        {
            ExecuteCompleted?.Invoke(this, result);
        }
    }

    public interface IStudioEnviroment
    {
        StudioConfig StudioConfig { get; }
        ExecuteCommandResult ExecuteOpenCommand(string name, params object[] args);
    }

    public class StudioConfig
    {
        public string AppAddress { get; set; }
        public string AppPort { get; set; }
        public string AppInstallPath { get; set; }
        public PublishContext PublishContext { get; set; }
    }

    public class PublishContext
    {
        public bool HideWizard { get; set; }
        public bool HideOutputWinPane { get; set; }
        public bool IgnoreValidateFailed { get; set; }
        public bool IgnoreGenerateCodeFailed { get; set; }
        public bool IsIStudioEnv { get; set; }
        public bool GenerateCode { get; set; }
        public bool PublishAuth { get; set; }
        public bool CreateTable { get; set; }
        public bool PublishPortalMenu { get; set; }
        public bool ShowCreateTableWarning { get; set; }
    }

    public class ExecuteCommandResult : EventArgs
    {
        public bool Success { get; private set; }
        public string ErrorMessage { get; private set; }
        public object ReturnValue { get; private set; }

        public static ExecuteCommandResult SuccessResult(object value)
        {
            return new ExecuteCommandResult { Success = true, ReturnValue = value };
        }

        public static ExecuteCommandResult FailResult(string message)
        {
            return new ExecuteCommandResult { Success = false, ErrorMessage = message };
        }
    }

    public class MetadataProjectInfo
    {
        public string Path { get; set; }
        public string RootNamespace { get; set; }
    }

    /// <summary>The names of the studio commands reachable through ExecuteOpenCommand.</summary>
    public static class StudioOpenCmdNames
    {
        public const string MessageBoxShowErrorCmdName = "MessageBoxShowError";
        public const string MessageBoxShowPromptCmdName = "MessageBoxShowPrompt";
        public const string MessageBoxShowWarnCmdName = "MessageBoxShowWarn";
        public const string ShowPromptInStatusBarCmdName = "ShowPromptInStatusBar";
        public const string OpenGSqlEditorCmdName = "OpenGSqlEditor";
        public const string WriteOutputWindowPaneCmdName = "WriteOutputWindowPane";
        public const string DeployToFolderCmdName = "DeployToFolder";
        public const string GetCurrentMeatadataProjectInfoCmdName = "GetCurrentMeatadataProjectInfo";
        public const string ValidateCurrMetaProjCmdName = "ValidateCurrMetaProj";
        public const string GetActiveConfigurationNameCmdName = "GetActiveConfigurationName";
        public const string ShowOptionPageCmdName = "ShowOptionPage";
        public const string GetAppDefaultDbConnCmdName = "GetAppDefaultDbConn";
        public const string ExecuteGSqlCmdName = "ExecuteGSql";
        public const string SaveAllCmdName = "SaveAll";
        public const string CurrProjGnrCodeCmdName = "CurrProjGnrCode";
        public const string BuildDeployProjectsCmdName = "BuildDeployProjects";
        public const string DeployFileToAppCmdName = "DeployFileToApp";
    }
}
