/*
 * Sort priorities for the add-in's menu commands; PublishCommand uses Publish. Within each group,
 * the values rise in steps of 16.
 */
namespace VALRELIO.StudioAddin.Publish.Common
{
    internal static class AddinMenuPriorityList
    {
        public const uint Publish = 272u;
        public const uint PublishDataDict = 288u;
        public const uint GenerateModuleTreeGSql = 528u;
        public const uint GenerateAuthGSql = 544u;
        public const uint GeneratePortalGSql = 560u;
        public const uint GenerateDataDictGSql = 576u;
    }
}
