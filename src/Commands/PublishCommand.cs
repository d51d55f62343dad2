/*
 * Publishes a metadata project, or one business form, to an application install directory and to
 * the database behind it. Execute checks the environment and the project on the calling thread,
 * then passes the metadata objects to a BackgroundWorker. The worker's DoWork runs InnerExecute,
 * and its completion handler reports the outcome. InnerExecute builds the module tree, then either
 * publishes directly or lets a wizard dialog pick nodes and files. Both paths run ProcessPublish
 * (code generation, deploy-project build, module tree, permissions, portal, tables) and then
 * deploy files. A failing step either throws through FatalError, which ends the run, or is logged
 * through NormalError, which sets _hasError and lets later steps continue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using VALRELIO.Integration;
using VALRELIO.Integration.Common;
using VALRELIO.Runtime.Metadata;
using VALRELIO.Runtime.Metadata.CodeGen;
using VALRELIO.Runtime.Metadata.CodeGen.Table;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.BizForm;
using VALRELIO.Runtime.Metadata.Model.BizComponent;
using VALRELIO.Runtime.Metadata.Model.Table;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.Studio.Extensibility;
using VALRELIO.Studio.Metadata.Engine;
using VALRELIO.StudioAddin.Publish.Common;
using VALRELIO.StudioAddin.Publish.Controls;

namespace VALRELIO.StudioAddin.Publish.Commands
{
    internal class PublishCommand : PublishCommandBase
    {
        /// <summary>
        /// Times the whole run. It is stopped while a modal dialog or warning waits for the user,
        /// so the total in the final message leaves out that wait.
        /// </summary>
        private readonly Stopwatch _globalStopwatch = new Stopwatch();
        /// <summary>
        /// Restarted at the start of each step and stopped at its end, so each step's log line
        /// shows only that step's duration.
        /// </summary>
        private readonly Stopwatch _tempStopwatch = new Stopwatch();

        private BackgroundWorker _backgroundWorker;
        /// <summary>
        /// Set by FatalError and NormalError. The completion handler reads it to choose the
        /// "finished with errors" message.
        /// </summary>
        private bool _hasError;
        /// <summary>
        /// Set only by Cancel when the wizard is dismissed. It suppresses the completion message,
        /// although the command still reports a success result.
        /// </summary>
        private bool _publishCanceled;
        /// <summary>
        /// Assigned only on the single-business-form path. PublishByBizForm, PublishByWizard and
        /// GetIStudioDeployDirs read it on that path.
        /// </summary>
        private IBizFormInfo _currBizForm;

        public override string ID
        {
            get
            {
                return 339.ToString();
            }
        }

        public override string Text
        {
            get { return "发布...";}
        }

        public override uint Priority
        {
            get { return AddinMenuPriorityList.Publish; }
        }

        public override bool AccessNodeType(ExtenMetadataNodeType nodeType)
        {
            return nodeType == ExtenMetadataNodeType.BizForm || nodeType == ExtenMetadataNodeType.Project;
        }

        /// <summary>
        /// Visible for Invalid and BizForm nodes. bw_DoWork treats an Invalid ExecuteNodeType as a
        /// whole-project publish.
        /// </summary>
        public override bool IsVisable(ExtenMetadataNodeType nodeType)
        {
            return nodeType == ExtenMetadataNodeType.Invalid || nodeType == ExtenMetadataNodeType.BizForm;
        }

        /// <summary>
        /// Runs the checks and setup on the calling thread and returns as soon as the worker
        /// starts. Completion is reported later through InvokeExecuteCompleted in
        /// bw_RunWorkerCompleted. An early return from either check starts no worker and makes no
        /// InvokeExecuteCompleted call.
        /// </summary>
        public override void Execute(IRootMetadataObject[] metadataObjects, IMetadataEngine engine, params object[] args)
        {
            if (VerifyEnvironment(metadataObjects) == false) return;

            PublishContext = StudioEnviroment.StudioConfig.PublishContext;
            StudioEnviroment.StudioShowPromptInStatusBar("开始发布...");
            WriteLine("开始发布...", true);
            string address = IntegrationBase.CombineUrl(Address, Port);
            WriteLine(string.Format("发布地址：[{0}]", address));
            string appDir = Path.Combine(StudioEnviroment.StudioConfig.AppInstallPath, @"applications\valrelio-default\");
            WriteLine(string.Format("部署目录：[{0}]{1}", appDir, Environment.NewLine));

            // The outcome flags are reset here, so values left from an earlier Execute on this
            // instance do not change the completion message.
            _globalStopwatch.Restart();
            _hasError = false;
            _publishCanceled = false;
            Engine = engine as IMetadataDesigntimeEngine;
            // Saving happens before ValidateMetaProj and before the worker reads any metadata.
            StudioEnviroment.SaveAll();
            if (ValidateMetaProj() == false) return;

            // A new worker is created for each run. metadataObjects travel to it as the DoWork
            // argument.
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.WorkerReportsProgress = true;
            _backgroundWorker.DoWork += bw_DoWork;
            _backgroundWorker.RunWorkerCompleted += bw_RunWorkerCompleted;
            _backgroundWorker.RunWorkerAsync(metadataObjects);
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, each with its own prompt. Both
        /// install-path failures also open the Tools options page.
        /// </summary>
        private bool VerifyEnvironment(IRootMetadataObject[] metadataObjects)
        {
            if (metadataObjects == null || metadataObjects.Length == 0)
            {
                StudioEnviroment.StudioShowPrompt("无法发布: 工程中没有元数据信息。");
                return false;
            }

            if(CurrMetaProjInfo == null)
            {
                StudioEnviroment.StudioShowPrompt("无法发布: 没有选中元数据工程。");
                return false;
            }

            if(string.IsNullOrWhiteSpace(StudioEnviroment.StudioConfig.AppInstallPath))
            {
                StudioEnviroment.StudioShowPrompt("无法发布：App安装路径为空。");
                StudioEnviroment.ShowOptionPage(StudioOptionType.Tools);
                return false;
            }

            if (Directory.Exists(StudioEnviroment.StudioConfig.AppInstallPath) == false)
            {
                StudioEnviroment.StudioShowPrompt("无法发布：App安装路径不存在或无法访问。");
                StudioEnviroment.ShowOptionPage(StudioOptionType.Tools);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A failed validation is always logged. It blocks publishing only when
        /// IgnoreValidateFailed is false; otherwise the run continues despite the errors.
        /// </summary>
        private bool ValidateMetaProj()
        {
            var result = StudioEnviroment.ValidateCurrMetaProj();
            if (!result.Success)
            {
                string message = "元数据工程校验失败，无法发布。详细信息: " + result.ErrorMessage;
                WriteLine(message);
                if (PublishContext.IgnoreValidateFailed == false)
                {
                    StudioEnviroment.StudioShowPrompt(message);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses the publish scope from ExecuteNodeType. Invalid means the whole project; BizForm
        /// means the first metadata object, which must be a business form. Any other node type does
        /// nothing. Every exception, including one thrown by FatalError inside the try, is wrapped
        /// again by FatalError in the catch. It therefore reaches the completion handler as
        /// e.Error, with the inner text in its message.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var metadataObjects = e.Argument as IRootMetadataObject[];

                if (ExecuteNodeType == ExtenMetadataNodeType.Invalid)
                {
                    PublishNodeType = PublishNodeType.Project;
                    InnerExecute();
                }
                else if (ExecuteNodeType == ExtenMetadataNodeType.BizForm)
                {
                    // FatalError throws, so the cast below runs only when the first object is a
                    // business form.
                    if(metadataObjects == null || metadataObjects.Length==0 || metadataObjects[0] is IBizFormInfo == false)
                    {
                        FatalError("发布失败，没有找到合适的业务表单");
                    }
                    _currBizForm = metadataObjects[0] as IBizFormInfo;
                    PublishNodeType = PublishNodeType.BizForm;
                    InnerExecute();
                }
            }
            catch (Exception ex)
            {
                FatalError(ex.ToString());
            }
        }

        /// <summary>
        /// Runs after DoWork ends. An exception from DoWork produces a failed result. Otherwise the
        /// result is success, even when NormalError logged errors or the user cancelled; only the
        /// message differs.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _globalStopwatch.Stop();
            if(e.Error != null)
            {
                WriteLine("发布失败，详细信息："+e.Error.Message+Environment.NewLine);
                StudioEnviroment.StudioShowError("发布失败，详细信息请查看输出窗口。");
                InvokeExecuteCompleted(ExecuteCommandResult.FailResult(e.Error.Message));
                return;
            }

            // This is reached with _hasError set only through NormalError, because FatalError
            // throws and lands in the branch above.
            if(_hasError)
            {
                WriteLine(string.Format("发布结束，但有错误发生，用时 [{0:F2}] 秒{1}",
                                            _globalStopwatch.Elapsed.TotalSeconds, Environment.NewLine));
                StudioEnviroment.StudioShowPrompt("发布结束，但有错误发生，详细信息请查看输出窗口。");
            }
            else if(!_publishCanceled)
            {
                WriteLine(string.Format("发布完成，用时 [{0:F2}] 秒{1}",
                                            _globalStopwatch.Elapsed.TotalSeconds, Environment.NewLine));
                StudioEnviroment.StudioShowPrompt("发布完成，详细信息请查看输出窗口。");
            }

            InvokeExecuteCompleted(ExecuteCommandResult.SuccessResult(null));
        }

        #region 发布步骤

        /// <summary>
        /// Marks the run as failed and throws. This ends the current step and every step after it,
        /// and the exception ends up in e.Error.
        /// </summary>
        private void FatalError(string errorMsg)
        {
            _hasError = true;
            throw new Exception(errorMsg);
        }

        /// <summary>
        /// Logs the message and marks the run as having errors, but publishing continues with the
        /// next step.
        /// </summary>
        private void NormalError(string errorMsg)
        {
            _hasError = true;
            WriteLine(errorMsg + Environment.NewLine);
        }

        /// <summary>
        /// Only logs and sets the flag; no further publishing happens after the wizard returns.
        /// </summary>
        private void Cancel()
        {
            _publishCanceled = true;
            WriteLine("用户取消了发布" + Environment.NewLine);
        }

        /// <summary>
        /// In an IStudio environment the module tree is built without metadata validation, and a
        /// null tree is fatal. With HideWizard set, the scope decides what is published, and
        /// deployment covers the Common directory plus the page directories. Otherwise the wizard
        /// decides both.
        /// </summary>
        private void InnerExecute()
        {
            bool validateMetadata = true;
            if (PublishContext.IsIStudioEnv)
            {
                validateMetadata = false;
            }
            var moduleTree = ModuleTreeBuilder.BuildModuleTree(Engine, true, validateMetadata, RootObjectType.BizFormInfo);
            if (moduleTree == null)
                FatalError("构造模块树失败，请确保在 \"元数据工程节点右键->维护包信息->预览模块树\" 中能正确显示出当前工程的模块树，然后重新发布。");

            if (PublishContext.HideWizard)
            {
                var nodes = moduleTree.GetAllNodes();
                if (PublishNodeType == PublishNodeType.Project)
                {
                    PublishByProject(nodes);
                }
                else if (PublishNodeType == PublishNodeType.BizForm)
                {
                    PublishByBizForm(moduleTree);
                }
                // Deployment runs even when ProcessPublish returned early because code generation
                // failed.
                var iStudioDeployDirs = GetIStudioDeployDirs(nodes);
                DeployFiles(iStudioDeployDirs);
            }
            else
            {
                PublishByWizard(moduleTree);
            }
        }

        /// <summary>
        /// Copies the dialog's choices into PublishContext, publishes the selected Package and
        /// BizForm nodes, then deploys files. When code is generated, it finds the page directories
        /// of the selected forms that are not among the dialog's directory nodes and adds all their
        /// files. The method returns false on cancel, but InnerExecute ignores the return value.
        /// </summary>
        private bool PublishByWizard(IModelTree moduleTree)
        {
            using (var dialog = new PublishDialog())
            {
                dialog.PublishContext = PublishContext;
                dialog.BuildSelectFileTree(WebSiteProjDir, CurrMetaProjInfo.RootNamespace);

                if(PublishNodeType == PublishNodeType.Project)
                {
                    dialog.CheckSelectFileCommonNode();
                    dialog.CheckMetaProjDirAllNodes(CurrMetaProjInfo.RootNamespace);
                    dialog.BuildSelectMetaTreeByProject(moduleTree, Engine);
                }else if(PublishNodeType == PublishNodeType.BizForm)
                {
                    dialog.BuildSelectMetaTreeByBizForm(moduleTree, Engine, _currBizForm.FullName);
                }

                // The global timer pauses while the modal dialog is open and resumes only on OK.
                // On cancel it stays stopped, and the completion handler stops it again.
                _globalStopwatch.Stop();
                var dr = dialog.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    _globalStopwatch.Start();
                    PublishContext.GenerateCode = dialog.GenerateCode;
                    PublishContext.PublishAuth = dialog.PublishAuth;
                    PublishContext.CreateTable = dialog.CreateTable;
                    PublishContext.PublishPortalMenu = dialog.PublishPortalMenu;
                    UpdatePublishContext();

                    // Package and BizForm nodes feed the module tree script; BizForm nodes alone
                    // feed permissions, portal and tables.
                    var moduleTreeNodes = ModelTreeUtils.FindNodes(dialog.SelectedModelTreeNodes, "Package", "BizForm");
                    var bizFormNodes = ModelTreeUtils.FindNodes(dialog.SelectedModelTreeNodes, "BizForm");
                    ProcessPublish(moduleTreeNodes, bizFormNodes);

                    if (dialog.GenerateCode)
                    {
                        var bizPageBaseDirs = GetPageDirs(bizFormNodes);
                        var allDirs = dialog.AllDirNodes;
                        // Keeps the page directories that the dialog's directory tree does not
                        // already list, so their files are not left out.
                        var otherDirs = GetDiff(bizPageBaseDirs, allDirs);

                        //深度抓取
                        var iStudioDeployFiles = new List<FileInfo>();
                        iStudioDeployFiles.AddRange(dialog.SelectedFiles);
                        foreach (var dirInfo in otherDirs)
                        {
                            iStudioDeployFiles.AddRange(dirInfo.GetFiles("*.*", SearchOption.AllDirectories));
                        }
                        DeployFiles(iStudioDeployFiles);
                    }
                    else
                    {
                        DeployFiles(dialog.SelectedFiles);
                    }
                }
                else
                {
                    Cancel();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Every Package and BizForm node goes into the module tree. Only forms whose IsPublish()
        /// is true get permissions, portal entries and tables.
        /// </summary>
        private void PublishByProject(IModelTreeNode[] nodes)
        {
            var moduleTreeNodes = ModelTreeUtils.FindNodes(nodes, "Package", "BizForm");
            var bizFormNodes = ModelTreeUtils.FindNodes(nodes, "BizForm");
            //过滤不发布的BizForm
            bizFormNodes = ModelTreeUtils.Select(bizFormNodes, n =>
                                                                   {
                                                                       var bizForm = Engine.GetObject<IBizFormInfo>(n.FullName);
                                                                       return bizForm.IsPublish();
                                                                   }, true);
            ProcessPublish(moduleTreeNodes, bizFormNodes);
        }

        /// <summary>
        /// The form's own node is the only form used for permissions, portal and tables. The nodes
        /// returned by GetNodes go to the module tree step.
        /// </summary>
        private void PublishByBizForm(IModelTree moduleTree)
        {
            var currBizFormNode = ModelTreeUtils.GetNode(moduleTree, _currBizForm.FullName);
            var childNodes = ModelTreeUtils.GetNodes(currBizFormNode, true, false);
            ProcessPublish(childNodes, new[] { currBizFormNode });
        }

        /// <summary>
        /// The steps run in this order: code generation, deploy-project build, module tree,
        /// permissions if enabled, portal always, then tables if enabled. A build or module tree
        /// failure is fatal, while permission and portal failures are only logged. An exception
        /// from table creation has no catch here and ends the run. If code generation fails and the
        /// failure is not ignored, none of these steps runs.
        /// </summary>
        private void ProcessPublish(IEnumerable<IModelTreeNode> moduleTreeNodes, IEnumerable<IModelTreeNode> bizFormNodes)
        {
            if (GenerateCode() == false) return;

            var result = StudioEnviroment.BuildDeployProjects();
            if (!result.Success)
            {
                FatalError(result.ErrorMessage);
            }

            PublishModuleTree(moduleTreeNodes);
            if (PublishContext.PublishAuth)
            {
                PublishAuth(bizFormNodes);
            }
            PublishPortal(bizFormNodes);
            if (PublishContext.CreateTable)
            {
                CreateTable(bizFormNodes);
            }
        }

        /// <summary>
        /// Returns false only when generation was requested, failed, and IgnoreGenerateCodeFailed
        /// is false. A skipped generation or an ignored failure returns true, and an ignored
        /// failure logs no duration.
        /// </summary>
        private bool GenerateCode()
        {
            if (PublishContext.GenerateCode)
            {
                _tempStopwatch.Restart();
                WriteLine("开始生成代码...");
                var result = StudioEnviroment.GenerateCode(true);
                if (result.Success == false)
                {
                    WriteLine("生成代码失败，详细信息：" + result.ErrorMessage);
                    if (PublishContext.IgnoreGenerateCodeFailed == false)
                    {
                        StudioEnviroment.StudioShowPrompt("生成代码失败，无法发布。详细信息: " + result.ErrorMessage);
                        return false;
                    }
                }
                else
                {
                    _tempStopwatch.Stop();
                    WriteLine(string.Format("生成代码结束，用时 [{0:F2}] 秒{1}",
                                            _tempStopwatch.Elapsed.TotalSeconds, Environment.NewLine));
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one script for all nodes and runs it in a single ExecuteGSql call. Per-node
        /// success lines are written only after the whole script has run.
        /// </summary>
        public void PublishModuleTree(IEnumerable<IModelTreeNode> moduleTreeNodes)
        {
            try
            {
                _tempStopwatch.Restart();
                WriteLine("开始发布模块树...");
                var script = ModuleTreeFacade.GetPublishScript(moduleTreeNodes);
                ExecuteGSql(script);
                foreach (var node in moduleTreeNodes)
                {
                    WriteLine(string.Format("[{0}] 发布模块树成功", node.FullName));
                }
                _tempStopwatch.Stop();
                WriteLine(string.Format("发布模块树结束，用时 [{0:F2}] 秒{1}",
                                            _tempStopwatch.Elapsed.TotalSeconds, Environment.NewLine));
            }
            catch (Exception ex)
            {
                //模块树发布失败必定导致后续都会失败
                FatalError("发布模块树失败。详细信息：" + ex);
            }
        }

        /// <summary>
        /// Converts the nodes to business forms, runs one permission script for all of them, then
        /// logs each auth item of each form.
        /// </summary>
        private void PublishAuth(IEnumerable<IModelTreeNode> bizFormNodes)
        {
            try
            {
                _tempStopwatch.Restart();
                WriteLine("开始发布权限...");
                var bizForms = BizFormUtils.ConvertToBizForm(bizFormNodes, Engine);
                var script = AuthFacade.GetPublishScript(bizForms, Engine);
                ExecuteGSql(script);
                foreach (var bizForm in bizForms)
                {
                    foreach (var authItem in bizForm.AuthItems)
                    {
                        WriteLine(string.Format("[{0}.{1}] 发布权限项成功", bizForm.FullName, authItem.Name));
                    }
                }
                _tempStopwatch.Stop();
                WriteLine(string.Format("发布权限结束，用时 [{0:F2}] 秒{1}",
                                            _tempStopwatch.Elapsed.TotalSeconds, Environment.NewLine));
            }
            catch (Exception ex)
            {
                NormalError("发布权限失败。详细信息：" + ex);
            }
        }

        /// <summary>
        /// Whether portal menu entries are included depends on PublishPortalMenu. Each published
        /// page of each form is logged after the single script runs.
        /// </summary>
        private void PublishPortal(IEnumerable<IModelTreeNode> bizFormNodes)
        {
            try
            {
                _tempStopwatch.Restart();
                WriteLine("开始发布门户...");
                var bizForms = BizFormUtils.ConvertToBizForm(bizFormNodes, Engine);
                var script = PortalFacade.GetPublishScript(bizForms, PublishContext.PublishPortalMenu);
                ExecuteGSql(script);
                foreach (var bizForm in bizForms)
                {
                    var bizPageBases = bizForm.GetPublishPages();
                    foreach (var bizPageBase in bizPageBases)
                    {
                        WriteLine(string.Format("[{0}] 发布门户成功", bizPageBase.FullName));
                    }
                }
                _tempStopwatch.Stop();
                WriteLine(string.Format("发布门户结束，用时 [{0:F2}] 秒{1}",
                                            _tempStopwatch.Elapsed.TotalSeconds, Environment.NewLine));
            }
            catch (Exception ex)
            {
                NormalError("发布门户失败。详细信息：" + ex);
            }
        }

        /// <summary>
        /// With the warning enabled, the user must confirm. Cancel, which is also the default
        /// button, skips table creation, but the run goes on. The global timer pauses during the
        /// prompt in both outcomes.
        /// </summary>
        private void CreateTable(IEnumerable<IModelTreeNode> bizFormNodes)
        {
            if(PublishContext.ShowCreateTableWarning)
            {
                _globalStopwatch.Stop();
                var dr = MessageBox.Show(@"重新创建数据库表，将导致原有数据库表中的数据丢失，是否仍然继续？","警告",MessageBoxButtons.OKCancel,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2);
                if(dr == DialogResult.OK)
                {
                    _globalStopwatch.Start();
                    ProcessCreateTable(bizFormNodes);
                }
                else
                {
                    _globalStopwatch.Start();
                }
            }
            else
            {
                ProcessCreateTable(bizFormNodes);
            }
        }

        /// <summary>
        /// Opens the connection first so the server and database names can be logged. The generated
        /// script is allowed to drop columns, constraints and tables, which matches the data-loss
        /// warning above. With no tables, only the timing line is written. There is no catch here,
        /// so any exception ends the whole run through bw_DoWork.
        /// </summary>
        private void ProcessCreateTable(IEnumerable<IModelTreeNode> bizFormNodes)
        {
            _tempStopwatch.Restart();
            InitConnection();
            WriteLine(string.Format("开始创建数据库表 服务器名称：[{0}] 数据库名称：[{1}]",
                                    AppDefaultDbConn.DataSource, AppDefaultDbConn.Database));
            var dataTables = BizFormUtils.GetAllTables(bizFormNodes, Engine);
            if (dataTables != null && dataTables.Length > 0)
            {
                var script = new GSqlCodeGenerator().Generate(dataTables,
                                                              GenerateGSqlFlag.DropColumn |
                                                              GenerateGSqlFlag.DropConstraint |
                                                              GenerateGSqlFlag.DropTable);
                ExecuteGSql(script);
                foreach (var dataTable in dataTables)
                {
                    WriteLine(string.Format("[{0}] 创建数据库表成功", dataTable.FullName));
                }
            }
            _tempStopwatch.Stop();
            WriteLine(string.Format("创建数据库表结束，用时 [{0:F2}] 秒{1}",
                                    _tempStopwatch.Elapsed.TotalSeconds, Environment.NewLine));
        }
        #endregion

        /// <summary>
        /// Starts with WebSiteProjDir\Common when that directory exists, then adds page
        /// directories. For a project these come from every BizForm node whose form is published;
        /// for a single form they come from that form regardless of IsPublish.
        /// </summary>
        private List<DirectoryInfo> GetIStudioDeployDirs(IModelTreeNode[] nodes)
        {
            var iStudioDeployDirs = new List<DirectoryInfo>();
            var commonDir = Path.Combine(WebSiteProjDir, "Common");
            if (Directory.Exists(commonDir))
            {
                iStudioDeployDirs.Add(new DirectoryInfo(commonDir));
            }

            if (PublishNodeType == PublishNodeType.Project)
            {
                var bizFormNodes = ModelTreeUtils.FindNodes(nodes, "BizForm");
                iStudioDeployDirs.AddRange(GetPageDirs(bizFormNodes));
            }
            else if (PublishNodeType == PublishNodeType.BizForm)
            {
                iStudioDeployDirs.AddRange(GetPageDirs(_currBizForm));
            }
            return iStudioDeployDirs;
        }

        /// <summary>
        /// Skips forms whose IsPublish() is false and concatenates the page folders of the
        /// remaining forms.
        /// </summary>
        private DirectoryInfo[] GetPageDirs(IModelTreeNode[] bizFormNodes)
        {
            var dirInfos = new List<DirectoryInfo>();
            foreach (var node in bizFormNodes)
            {
                var bizForm = Engine.GetObject<IBizFormInfo>(node.FullName);
                if (bizForm.IsPublish())
                {
                    dirInfos.AddRange(GetPageDirs(bizForm));
                }
            }
            return dirInfos.ToArray();
        }

        /// <summary>
        /// Maps each page's full name to a folder under WebSiteProjDir by turning dots into
        /// directory separators. For example, "Sales.Order.EditPage" becomes
        /// WebSiteProjDir\Sales\Order\EditPage on Windows. Missing folders are skipped and are
        /// logged unless the page is a custom page.
        /// </summary>
        private DirectoryInfo[] GetPageDirs(IBizFormInfo bizForm)
        {
            var dirInfos = new List<DirectoryInfo>();
            foreach (var pageBase in bizForm.Pages)
            {
                var subDir = pageBase.FullName.Replace('.', Path.DirectorySeparatorChar);
                var webDir = Path.Combine(WebSiteProjDir, subDir);
                if (Directory.Exists(webDir))
                {
                    dirInfos.Add(new DirectoryInfo(webDir));
                }
                else
                {
                    if (pageBase is IBizCustomPageInfo == false)
                        WriteLine(string.Format("业务表单 [{0}] 下的页面模型 [{1}] WebSite项目下对应的目录不存在",
                                                bizForm.FullName, pageBase.FullName));
                }
            }
            return dirInfos.ToArray();
        }

        /// <summary>
        /// A deployment failure is logged, not thrown, so the run can still finish with the "errors
        /// occurred" message.
        /// </summary>
        private void DeployFiles(IEnumerable<DirectoryInfo> deployDirs)
        {
            _tempStopwatch.Restart();
            var result = StudioEnviroment.DeployFileToApp(deployDirs, true);
            if (!result.Success)
            {
                NormalError("部署文件失败:" + result.ErrorMessage);
            }
            _tempStopwatch.Stop();
            WriteLine(string.Format("部署文件结束，用时 [{0:F2}] 秒{1}",
                                            _tempStopwatch.Elapsed.TotalSeconds, Environment.NewLine));
        }

        /// <summary>
        /// Behaves like the directory overload but takes an explicit file list, as built by the
        /// wizard path.
        /// </summary>
        private void DeployFiles(IEnumerable<FileInfo> deployFiles)
        {
            _tempStopwatch.Restart();
            var result = StudioEnviroment.DeployFileToApp(deployFiles, true);
            if (!result.Success)
            {
                NormalError("部署文件失败:" + result.ErrorMessage);
            }
            _tempStopwatch.Stop();
            WriteLine(string.Format("部署文件结束，用时 [{0:F2}] 秒{1}",
                                            _tempStopwatch.Elapsed.TotalSeconds, Environment.NewLine));
        }

        /// <summary>
        /// Returns the entries of source whose FullName has no culture-sensitive, case-sensitive
        /// match in dest. Example: source {C:\a, C:\b} and dest {C:\b, C:\c} give {C:\a}. An empty
        /// source gives an empty array; an empty dest returns all of source.
        /// </summary>
        private DirectoryInfo[] GetDiff(IEnumerable<DirectoryInfo> source, IEnumerable<DirectoryInfo> dest)
        {
            if (source == null || source.Count() == 0)
            {
                return new DirectoryInfo[] {};
            }
            if (dest == null || dest.Count() == 0)
            {
                return source.ToArray();
            }

            var resultList = new List<DirectoryInfo>();
            foreach (var dir in source)
            {
                if (dest.FirstOrDefault(c => string.Compare(c.FullName, dir.FullName) == 0) == null)
                {
                    resultList.Add(dir);
                }
            }
            return resultList.ToArray();
        }
    }
}
