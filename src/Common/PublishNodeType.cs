/*
 * Publish scope: the whole metadata project or a single business form.
 */
namespace VALRELIO.StudioAddin.Publish.Common
{
    public enum PublishNodeType
    {
        Project, BizForm
    }
}
