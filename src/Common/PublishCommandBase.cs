/*
 * Base for publish commands, giving access to studio settings: app address and port, the current
 * metadata project and the website folder derived from it. It also provides a lazily fetched
 * default data source connection, GSql execution that throws on failure, and output-window
 * logging. PublishContext is a local value that UpdatePublishContext writes back into the studio
 * configuration, where other commands read it.
 */
using System;
using VALRELIO.Runtime.GSql.Client.ADO;
using VALRELIO.Runtime.Metadata.Model;
using VALRELIO.Studio.Extensibility;
using VALRELIO.Studio.Metadata.Engine;

namespace VALRELIO.StudioAddin.Publish.Common
{
	public abstract class PublishCommandBase : StudioNodeCommandBase
    {
        #region 字段变量
        private PublishContext _publishContext;
        private PublishNodeType _publishNodeType;
        private GSqlConnection _appDefaultDbConn;
        #endregion

        #region 属性
        /// <summary>
        /// 部署地址
        /// </summary>
        protected string Address
        {
            get
            {
                return StudioEnviroment.StudioConfig.AppAddress;
            }
        }

        /// <summary>
        /// 端口
        /// </summary>
        protected uint Port
        {
            get
            {
                // A blank port setting yields 0; otherwise Convert.ToUInt32 parses it, so 8080
                // gives 8080, while non-numeric or negative text throws.
                if (string.IsNullOrWhiteSpace(StudioEnviroment.StudioConfig.AppPort))
                {
                    return 0;
                }
                return Convert.ToUInt32(StudioEnviroment.StudioConfig.AppPort);
            }
        }

        /// <summary>
        /// 元数据引擎
        /// </summary>
        protected IMetadataDesigntimeEngine Engine
        {
            get;
            set;
        }

        /// <summary>
        /// 发布配置
        /// </summary>
        protected PublishContext PublishContext
        {
            get { return _publishContext; }
            set { _publishContext = value; }
        }

        /// <summary>
        /// 发布文件夹类型
        /// </summary>
        public PublishNodeType PublishNodeType
        {
            get { return _publishNodeType; }
            set { _publishNodeType = value; }
        }

        protected MetadataProjectInfo CurrMetaProjInfo
        {
            get
            {
                return StudioEnviroment.GetCurrentMetadataProjectInfo();
            }
        }

        /// <summary>
        /// 工程项目目录
        /// </summary>
        protected string WebSiteProjDir
        {
            get
            {
                // Cuts the path at the last .Metadata, ignoring case, and appends .WebSite, so
                // D:\Work\Shop.Metadata becomes D:\Work\Shop.WebSite. A path without .Metadata
                // gives index -1, and Remove throws ArgumentOutOfRangeException.
                int index = CurrMetaProjInfo.Path.LastIndexOf(".Metadata", System.StringComparison.CurrentCultureIgnoreCase);
                return CurrMetaProjInfo.Path.Remove(index) + ".WebSite";
            }
        }

        /// <summary>
        /// Default数据源连接
        /// </summary>
        protected GSqlConnection AppDefaultDbConn
        {
            get
            {
                // A double-checked lock on this instance makes concurrent first reads fetch the
                // connection once. InitConnection throws if the studio does not return a
                // GSqlConnection.
                if (_appDefaultDbConn == null)
                {
                    lock (this)
                    {
                        if (_appDefaultDbConn == null)
                        {
                            InitConnection();
                        }
                    }
                }
                return _appDefaultDbConn;
            }
        }

        #endregion

        #region 方法
        protected void InitConnection()
        {
            ExecuteCommandResult getDbConnResult = StudioEnviroment.GetAppDefaultDbConn();
            if (getDbConnResult.ReturnValue == null || !(getDbConnResult.ReturnValue is GSqlConnection))
                throw new System.Exception("获取App默认数据源连接失败。");
            _appDefaultDbConn = getDbConnResult.ReturnValue as GSqlConnection;
        }

        protected void ExecuteGSql(string gsql)
        {
            // A blank script is a no-op; a failed execution throws with the studio's error
            // message.
            if (string.IsNullOrWhiteSpace(gsql))
            {
                return;
            }
            ExecuteCommandResult result = StudioEnviroment.ExecuteGSql(gsql);
            if (!result.Success)
            {
                throw new System.Exception("执行GSql脚本发生错误，详细信息：" + result.ErrorMessage);
            }
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        protected void CloseConnection()
        {
            // The field keeps the closed connection, so AppDefaultDbConn afterwards returns that
            // same object instead of fetching a new one.
            if (_appDefaultDbConn != null && _appDefaultDbConn.State != System.Data.ConnectionState.Closed)
            {
                _appDefaultDbConn.Close();
            }
        }

        public void SetStudioEnviroment(IStudioEnviroment studioEnviroment)
        {
            StudioEnviroment = studioEnviroment;
        }

        /// <summary>
        /// 输出信息到输出框
        /// </summary>
        protected void WriteLine(string msg, bool clear = false)
        {
            // PublishContext must be set before logging, since HideOutputWinPane is read from it.
            StudioEnviroment.WriteLineOutputWindowPane(msg, clear, PublishContext.HideOutputWinPane);
        }

        /// <summary>
        /// 更新部署上下文
        /// </summary>
        protected void UpdatePublishContext()
        {
            // Makes this command's context the one that other readers of
            // StudioConfig.PublishContext, such as the portal command, see.
            StudioEnviroment.StudioConfig.PublishContext = _publishContext;
        }
        #endregion
    }
}
