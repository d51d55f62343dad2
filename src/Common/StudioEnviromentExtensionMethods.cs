/*
 * Extension methods on IStudioEnviroment that wrap ExecuteOpenCommand: each one sends a single
 * StudioOpenCmdNames command name with its arguments packed into an object array, so callers get
 * typed calls instead of building command arrays. The display helpers return nothing and silently
 * do nothing when the environment or the text is null. The result helpers hand back the studio's
 * ExecuteCommandResult. Most of them turn a null environment into a FailResult, and the build and
 * deploy helpers also turn a thrown exception into a FailResult carrying its message.
 */
using VALRELIO.Studio.Extensibility;
using System;
using System.Collections.Generic;
using System.IO;

namespace VALRELIO.StudioAddin.Publish.Common
{
    internal static class StudioEnviromentExtensionMethods
    {
        /// <summary>
        /// A null environment or message is ignored without any error; the display helpers below
        /// use the same guard.
        /// </summary>
        public static void StudioShowError(this IStudioEnviroment studioEnviroment, string msg)
        {
            if (studioEnviroment == null || msg == null)
            {
                return;
            }
            studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.MessageBoxShowErrorCmdName, new object[] { msg });
        }

        public static void StudioShowPrompt(this IStudioEnviroment studioEnviroment, string msg)
        {
            if (studioEnviroment == null || msg == null)
            {
                return;
            }
            studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.MessageBoxShowPromptCmdName, new object[] { msg });
        }

        public static void StudioShowWarn(this IStudioEnviroment studioEnviroment, string msg)
        {
            if (studioEnviroment == null || msg == null)
            {
                return;
            }
            studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.MessageBoxShowWarnCmdName, new object[] { msg });
        }

        public static void StudioShowPromptInStatusBar(this IStudioEnviroment studioEnviroment, string msg)
        {
            if (studioEnviroment == null || msg == null)
            {
                return;
            }
            studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.ShowPromptInStatusBarCmdName, new object[] { msg });
        }

        /// <summary>
        /// The script is passed unchanged to the studio's GSql editor command; a null script opens
        /// nothing.
        /// </summary>
        public static void StudioOpenGSqlEditor(this IStudioEnviroment studioEnviroment, string script)
        {
            if (studioEnviroment == null || script == null)
            {
                return;
            }
            studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.OpenGSqlEditorCmdName, new object[] { script });
        }

        /// <summary>
        /// A newline is appended so each call writes one line; clear and autoHide are forwarded in
        /// that order after the text.
        /// </summary>
        public static void WriteLineOutputWindowPane(this IStudioEnviroment studioEnviroment, string msg, bool clear = false, bool autoHide = false)
        {
            if (studioEnviroment == null || msg == null)
            {
                return;
            }
            studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.WriteOutputWindowPaneCmdName, new object[] { string.Concat(msg, Environment.NewLine), clear, autoHide });
        }

        /// <summary>
        /// deployFolders and publishProject are forwarded unchecked; only a null environment is
        /// turned into a FailResult.
        /// </summary>
        public static ExecuteCommandResult DeployToFolder(this IStudioEnviroment studioEnviroment, List<DirectoryInfo> deployFolders, bool publishProject)
        {
            if (studioEnviroment == null)
            {
                return ExecuteCommandResult.FailResult("studioEnviroment参数不能为空");
            }
            return studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.DeployToFolderCmdName, new object[] { deployFolders, publishProject });
        }

        public static MetadataProjectInfo GetCurrentMetadataProjectInfo(this IStudioEnviroment studioEnviroment)
        {
            if (studioEnviroment == null)
            {
                return null;
            }
            // The as cast yields null when the command's ReturnValue is not a MetadataProjectInfo,
            // just as a null environment does.
            return studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.GetCurrentMeatadataProjectInfoCmdName, new object[0]).ReturnValue as MetadataProjectInfo;
        }

        public static ExecuteCommandResult ValidateCurrMetaProj(this IStudioEnviroment studioEnviroment)
        {
            if (studioEnviroment == null)
            {
                return ExecuteCommandResult.FailResult("studioEnviroment参数不能为空");
            }
            return studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.ValidateCurrMetaProjCmdName, new object[0]);
        }

        public static ExecuteCommandResult GetActiveConfigurationName(this IStudioEnviroment studioEnviroment)
        {
            if (studioEnviroment == null)
            {
                return ExecuteCommandResult.FailResult("studioEnviroment参数不能为空");
            }
            return studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.GetActiveConfigurationNameCmdName, new object[0]);
        }

        /// <summary>
        /// A null arg returns the same failure result as a null environment.
        /// </summary>
        public static ExecuteCommandResult ShowOptionPage(this IStudioEnviroment studioEnviroment, object arg)
        {
            if (studioEnviroment == null || arg == null)
            {
                return ExecuteCommandResult.FailResult("studioEnviroment参数不能为空");
            }
            return studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.ShowOptionPageCmdName, new object[] { arg });
        }

        /// <summary>
        /// There is no null guard here, so calling this on a null environment throws
        /// NullReferenceException when ExecuteOpenCommand is invoked.
        /// </summary>
        public static ExecuteCommandResult GetAppDefaultDbConn(this IStudioEnviroment studioEnviroment)
        {
            return studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.GetAppDefaultDbConnCmdName, new object[0]);
        }

        /// <summary>
        /// arg is sent as the only command argument; a null arg or environment returns a FailResult
        /// without reaching the studio.
        /// </summary>
        public static ExecuteCommandResult ExecuteGSql(this IStudioEnviroment studioEnviroment, object arg)
        {
            if (studioEnviroment == null || arg == null)
            {
                return ExecuteCommandResult.FailResult("执行GSql脚本方法参数不能为空。");
            }
            return studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.ExecuteGSqlCmdName, new object[] { arg });
        }

        public static ExecuteCommandResult SaveAll(this IStudioEnviroment studioEnviroment)
        {
            return studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.SaveAllCmdName, new object[0]);
        }

        /// <summary>
        /// The bool is the only argument of the current-project code generation command; like
        /// SaveAll, this has no null guard.
        /// </summary>
        public static ExecuteCommandResult GenerateCode(this IStudioEnviroment studioEnviroment, bool arg)
        {
            return studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.CurrProjGnrCodeCmdName, new object[] { arg });
        }

        /// <summary>
        /// Exceptions thrown by the studio during the build are caught and returned as a FailResult
        /// holding only the exception message, so callers check the result instead of catching.
        /// </summary>
        public static ExecuteCommandResult BuildDeployProjects(this IStudioEnviroment studioEnviroment)
        {
            ExecuteCommandResult executeCommandResult;
            try
            {
                executeCommandResult = studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.BuildDeployProjectsCmdName, new object[0]);
            }
            catch (Exception exception)
            {
                executeCommandResult = ExecuteCommandResult.FailResult(exception.Message);
            }
            return executeCommandResult;
        }

        /// <summary>
        /// Deploys individual files; the overload below sends the same command name with
        /// directories instead, and deployDll defaults to true in both.
        /// </summary>
        public static ExecuteCommandResult DeployFileToApp(this IStudioEnviroment studioEnviroment, IEnumerable<FileInfo> deployFiles, bool deployDll = true)
        {
            ExecuteCommandResult executeCommandResult;
            try
            {
                executeCommandResult = studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.DeployFileToAppCmdName, new object[] { deployFiles, deployDll });
            }
            catch (Exception exception)
            {
                executeCommandResult = ExecuteCommandResult.FailResult(exception.Message);
            }
            return executeCommandResult;
        }

        public static ExecuteCommandResult DeployFileToApp(this IStudioEnviroment studioEnviroment, IEnumerable<DirectoryInfo> deployDirs, bool deployDll = true)
        {
            ExecuteCommandResult executeCommandResult;
            try
            {
                executeCommandResult = studioEnviroment.ExecuteOpenCommand(StudioOpenCmdNames.DeployFileToAppCmdName, new object[] { deployDirs, deployDll });
            }
            catch (Exception exception)
            {
                executeCommandResult = ExecuteCommandResult.FailResult(exception.Message);
            }
            return executeCommandResult;
        }
    }
}
