/*
 * Studio add-in, marked by the StudioAddin attribute, whose QueryCommands returns two new
 * commands: publishing data dictionaries and generating their GSql.
 */
using VALRELIO.StudioAddin.Publish.Commands;
using VALRELIO.Studio.Extensibility;

namespace VALRELIO.StudioAddin.Publish.Addins
{
    [StudioAddin]
    public class DataDictStudioAddin : StudioAddinBase
    {
        public override IStudioNodeCommand[] QueryCommands()
        {
            return new IStudioNodeCommand[] { new PublishDataDictCommand(), new GenerateDataDictGSqlCommand() };
        }
    }
}
