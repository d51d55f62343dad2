/*
 * Studio command that publishes the selected data-dictionary metadata as one GSql script and
 * reports progress and timing in the studio output pane. Execute converts the selected root
 * objects to data dictionaries and hands them to PublishDataDict, which builds the script through
 * DataDictFacade and runs it with ExecuteGSql. PublishModuleTree and ProcessPublishModuleTree do
 * the same for the module-tree nodes under one data dictionary, building that tree from the engine
 * first.
 */
using VALRELIO.Integration;
using VALRELIO.Integration.Common;
using VALRELIO.Runtime.Metadata.Engine;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Runtime.Metadata.Model.DataDict;
using VALRELIO.Runtime.Metadata.ModelTree;
using VALRELIO.StudioAddin.Publish.Common;
using VALRELIO.Studio.Extensibility;
using System;
using System.Diagnostics;
using System.Linq;

namespace VALRELIO.StudioAddin.Publish.Commands
{
    public class PublishDataDictCommand : PublishCommandBase
    {
        public override string ID
        {
            get
            {
                return 340.ToString();
            }
        }

        public override uint Priority
        {
            get
            {
                return AddinMenuPriorityList.PublishDataDict;
            }
        }

        public override string Text
        {
            get
            {
                return "发布数据字典";
            }
        }

        /// <summary>
        /// Shown only for DataDictInfo nodes; AccessNodeType below applies the same single-type
        /// test.
        /// </summary>
        public override bool IsVisable(ExtenMetadataNodeType nodeType)
        {
            return nodeType == ExtenMetadataNodeType.DataDictInfo;
        }

        public override bool AccessNodeType(ExtenMetadataNodeType nodeType)
        {
            return nodeType == ExtenMetadataNodeType.DataDictInfo;
        }

        public override void Execute(IRootMetadataObject[] metadataObjects, IMetadataEngine engine, params object[] args)
        {
            // Any failure, including one from the conversion, is written to the output pane rather
            // than propagating to the studio.
            try
            {
                IDataDictInfo[] dataDicts = DataDictFacade.ConvertToDataDict(metadataObjects).ToArray();
                PublishDataDict(dataDicts);
            }
            catch (Exception exception)
            {
                StudioEnviroment.WriteLineOutputWindowPane("发布数据字典失败，详细信息：" + exception);
            }
        }

        public void PublishDataDict(IDataDictInfo[] dataDicts)
        {
            // Null or empty input shows an error dialog and returns before the output pane is
            // cleared or any script runs.
            if (dataDicts == null || dataDicts.Length == 0)
            {
                StudioEnviroment.StudioShowError("发布数据字典失败: 数据字典元数据为空。");
                return;
            }
            Stopwatch time = new Stopwatch();
            time.Start();
            // The true argument clears the output pane, so each publish run starts with a fresh
            // log.
            StudioEnviroment.WriteLineOutputWindowPane("开始发布数据字典...", true);
            // All dictionaries go into one script that runs once; if ExecuteGSql throws, none of
            // the success lines below are written.
            string gsqlScript = DataDictFacade.GetPublishScript(dataDicts);
            ExecuteGSql(gsqlScript);
            foreach (IDataDictInfo dataDict in dataDicts)
            {
                StudioEnviroment.WriteLineOutputWindowPane(string.Format("[{0}] 发布数据字典成功", dataDict.FullName));
            }
            time.Stop();
            // F2 rounds the elapsed seconds to two decimals, e.g. 3.456 seconds prints as 3.46.
            StudioEnviroment.WriteLineOutputWindowPane(string.Format("发布数据字典结束，用时 [{0:F2}] 秒", time.Elapsed.TotalSeconds));
        }

        public void PublishModuleTree(IDataDictInfo dataDict, IMetadataEngine engine)
        {
            // Builds the module tree restricted to PackageInfo root objects; the dictionary's node
            // is then looked up by its full name.
            IModelTree moduleTree = ModuleTreeBuilder.BuildModuleTree(engine, true, new RootObjectType[] { RootObjectType.PackageInfo });
            IModelTreeNode dataDictNode = moduleTree.GetNode(dataDict.FullName);
            if (dataDictNode == null)
            {
                throw new Exception(string.Format("构造模块树出错，模块树中没有包含 [{0}] 的节点。请确保在 \"元数据工程节点右键->维护包信息\"中该节点的包节点能显示在模块树中。", dataDict.FullName));
            }
            // GetNodes(true, false) collects nodes from the dictionary node; the filter removes
            // the dictionary node itself, so only the other nodes are published.
            IModelTreeNode[] publishNodes = (from c in dataDictNode.GetNodes(true, false)
                                             where c.FullName != dataDict.FullName
                                             select c).ToArray();
            ProcessPublishModuleTree(publishNodes);
        }

        public void ProcessPublishModuleTree(IModelTreeNode[] moduleTreeNodes)
        {
            try
            {
                Stopwatch time = new Stopwatch();
                time.Start();
                // Address and Port are combined into the target host URL, which is logged while
                // clearing the output pane.
                string url = IntegrationBase.CombineUrl(Address, Port);
                StudioEnviroment.WriteLineOutputWindowPane(string.Format("发布到主机 [{0}]", url), true);
                StudioEnviroment.WriteLineOutputWindowPane("开始发布模块树...");
                string gsqlScript = ModuleTreeFacade.GetPublishScript(moduleTreeNodes);
                ExecuteGSql(gsqlScript);
                foreach (IModelTreeNode moduleTreeNode in moduleTreeNodes)
                {
                    StudioEnviroment.WriteLineOutputWindowPane(string.Format("[{0}] 发布模块树成功", moduleTreeNode.FullName));
                }
                time.Stop();
                StudioEnviroment.WriteLineOutputWindowPane(string.Format("发布模块树结束，用时 [{0:F2}] 秒", time.Elapsed.TotalSeconds));
            }
            catch (Exception exception)
            {
                // Any failure is rethrown as a new Exception whose message embeds the full text of
                // the original one, so callers must handle it.
                throw new Exception("发布模块树失败。详细信息：" + exception);
            }
        }
    }
}
